// Stand-in for the Unity Standard Assets namespace UnityStandardAssets.CrossPlatformInput, which
// AudioManagerScript imports and uses nothing from.
namespace UnityStandardAssets.CrossPlatformInput
{
}
