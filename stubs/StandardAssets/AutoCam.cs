// Stand-in for the Unity Standard Assets camera rig script AutoCam: RaceManagerScript only
// disables it when the race ends, so it is a plain MonoBehaviour.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
    }
}
