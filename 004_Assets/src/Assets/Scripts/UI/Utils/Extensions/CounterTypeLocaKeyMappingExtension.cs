/*
 * Looks up, in a counter-type mapping, the first entry whose counter equals the given type, and
 * returns null when no entry matches.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class CounterTypeLocaKeyMappingExtension
    {
        public static CounterTypeLocaKeyMapping.CounterTypeLocaKeyEntry GetCounterTypeLocaKey(this CounterTypeLocaKeyMapping _mapping, ECounterType _type)
        {
            // A null mapping yields null instead of throwing.
            if (_mapping == null)
            {
                return null;
            }
            var result = _mapping.counterTypeLocaKeyEntries.Find(_entry => _entry != null && _entry.counter == _type);
            if (result != null)
            {
                return result;
            }
            return null;
        }
    }
}
