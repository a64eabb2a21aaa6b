/*
 * Hotspot kinds with Invalid at -1; each uppercase name aliases a value.
 */
using UnityEngine;
using SharedBaseLib.Core;

public enum eHotspotType
{
    Invalid = -1,
    Bench = 0,
    BENCH = Bench,
    Haystack,
    HAYSTACK = Haystack,
    RoofGarden,
    ROOF_GARDEN = RoofGarden,
}
