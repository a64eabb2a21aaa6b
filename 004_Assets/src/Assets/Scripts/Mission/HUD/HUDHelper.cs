/*
 * Screen directions as bit flags and screen anchors built from them.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.HUD
{
    [System.FlagsAttribute]
    public enum Direction {
        Top     = 1 << 0, 
        Bottom  = 1 << 1, 
        Left    = 1 << 2,
        Right   = 1 << 3, 
        Middle  = 1 << 4, 
        Center  = 1 << 5
    }

    /// <summary>
    /// Each anchor is the OR of two Direction flags: TopLeft 5 is Top 1 plus Left 4, and
    /// CenterMiddle 48 is Middle 16 plus Center 32.
    /// </summary>
    public enum ScreenAnchor
    {
        TopLeft         = 5, 
        TopMiddle       = 17, 
        TopRight        = 9, 
        BottomLeft      = 6, 
        BottomMiddle    = 18, 
        BottomRight     = 10, 
        CenterLeft      = 36, 
        CenterMiddle    = 48, 
        CenterRight     = 40
    }
}
