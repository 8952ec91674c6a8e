/*
 * Unit movement layers as distinct single bits, 1, 2 and 4, the same bit values as the
 * single-layer ETargetType members.
 */
using UnityEngine;
using ProtoBuf;

#region enum
public enum EUnitType
{
    eSurfaceUnit = 1,
    eSkyUnit = 2,
    eUnderWaterUnit = 4
}
#endregion
