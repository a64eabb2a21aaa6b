using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Extensions on number types.
    /// </summary>
    public static class NumberExtensions
    {
        private const int c_fixedOne = 1000;

        #region Public Methods

        /// <summary>
        /// Each pass clears the lowest set bit, so there is one pass per set bit. Example: 0b1011
        /// gives 3.
        /// </summary>
        public static int GetActiveBitCount(long _lValue)
        {
            int count = 0;
            while (_lValue != 0)
            {
                _lValue &= _lValue - 1;
                count++;
            }

            return count;
        }

        public static bool IsBitSet(this int _value, int _pos)
        {
            // _pos is ANDed as a mask, not a shift count. Passing 4 tests bit 2.
            return (_value & _pos) != 0;
        }

        /// <summary>
        /// To fixed point (three decimals), rounded up; float noise below a hundredth of a unit is
        /// not rounded up, so 60.000004 gives 60000.
        /// </summary>
        public static int FloatToCeilFixed(this float _value)
        {
            return (int)System.Math.Ceiling((double)_value * c_fixedOne - 0.01);
        }

        /// <summary>
        /// From fixed point (three decimals) to a whole number, rounded up: 20500 gives 21.
        /// </summary>
        public static int FixedToIntCeil(this int _value)
        {
            return (int)System.Math.Ceiling((double)_value / c_fixedOne);
        }

        #endregion
    }
}
