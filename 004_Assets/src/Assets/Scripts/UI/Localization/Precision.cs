using System;

namespace Assets.Scripts.UI.Localization
{
    public static class Precision
    {
        /// <summary>
        /// True when both values round to the same number at that many decimal places.
        /// </summary>
        public static bool AlmostEqualInDecimalPlaces(double _a, double _b, int _decimalPlaces)
        {
            return Math.Round(_a, _decimalPlaces) == Math.Round(_b, _decimalPlaces);
        }
    }
}
