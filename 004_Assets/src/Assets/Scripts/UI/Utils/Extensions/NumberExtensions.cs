using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Extensions on integer types.
    /// </summary>
    public static class NumberExtensions
    {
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

        #endregion
    }
}
