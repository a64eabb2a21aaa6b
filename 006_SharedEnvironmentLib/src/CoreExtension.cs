/*
 * Clamp returns min when val compares below min, max when above, otherwise val.
 */
using System;

internal static class CoreExtension
{
    // Range
    public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
    {
        if (val.CompareTo(min) < 0) return min;
        if (val.CompareTo(max) > 0) return max;
        return val;
    }
}
