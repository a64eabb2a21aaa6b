using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    /// <summary>
    /// Flags for the axes a rotation can apply to
    /// </summary>
    [System.Flags]
    public enum RotationAxis
    {
        None = 0,
        /// <summary>
        /// The flag bits start at 2, so bit 1 is unused and All equals 14.
        /// </summary>
        XAxis = 2,
        X = XAxis,
        YAxis = 4,
        Y = YAxis,
        ZAxis = 8,
        Z = ZAxis,
        All = XAxis | YAxis | ZAxis,
        XYZ = All,
    }

    /// <summary>
    /// Definitions of the turn directions
    /// </summary>
    public enum TurnDirection
    {
        Invalid = -1,
        None = 0,
        /// <summary>
        /// Right is 1 and Left is 2, counting on from None.
        /// </summary>
        Right,
        Left
    }
}
