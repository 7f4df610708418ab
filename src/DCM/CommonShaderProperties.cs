/*
 * A serializable enum of common Unity shader texture properties, with Other for anything else.
 */
using DCM;
using System;
using UnityEngine;

namespace DCM
{
    [Serializable]
    public enum CommonShaderProperties
    {
        _MainTex,
        _BumpMap,
        _Cube,
        _DecalTex,
        _Detail,
        _ParallaxMap,
        Other
    }
}
