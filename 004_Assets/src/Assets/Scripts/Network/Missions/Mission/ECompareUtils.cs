/*
 * Evaluates a comparison mask of Less, Equal and Greater flags against two alert levels. Each flag
 * that is set contributes its own test, and the results are combined with OR.
 */
namespace Assets.Scripts.Network.Missions.Mission
{
    public static class ECompareUtils
    {
        /// <summary>
        /// True only when every bit of _flag is also set in _mask.
        /// </summary>
        public static bool HasFlag(this AcierProtocol.ECompare _mask, AcierProtocol.ECompare _flag)
        {
            return (_mask & _flag) == _flag;
        }

        /// <summary>
        /// Combined flags widen the test. For example, Less|Equal behaves as &lt;=: with a current
        /// level below the bound, the Less test makes the result true.
        /// </summary>
        public static bool IsTrue(this AcierProtocol.ECompare _comparer, AcierProtocol.EAlertLevel _currentAlertLevel, AcierProtocol.EAlertLevel _bound)
        {
            // Starting false means a mask with none of the three flags set always returns false.
            var comparison = false;

            if (_comparer.HasFlag(AcierProtocol.ECompare.Less))
                comparison |= _currentAlertLevel < _bound;

            if (_comparer.HasFlag(AcierProtocol.ECompare.Equal))
                comparison |= _currentAlertLevel == _bound;

            if (_comparer.HasFlag(AcierProtocol.ECompare.Greater))
                comparison |= _currentAlertLevel > _bound;

            return comparison;
        }
    }
}
