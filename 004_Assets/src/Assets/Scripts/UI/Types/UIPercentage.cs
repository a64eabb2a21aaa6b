/*
 * Formats a 0–100 percentage as localized text. The value is turned into an integer by
 * UIUtil.FormatPercentValue, localized, and inserted under the value key of either a default
 * template or one supplied by the caller.
 */
using System;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Types
{
    public class UIPercentage : IFormattable
    {
        private static readonly StringId s_percentageId = new StringId(1902);
        public UIPercentage(float _value, StringId _optionalStringId = null)
        {
            Value = _value;
            OptionalStringId = _optionalStringId;
        }   

        /// <summary>
        /// Percentage from 0 - 100
        /// </summary>
        public float Value { get; set; }
        public StringId OptionalStringId { get; set; }

        /// <summary>
        /// Hashes only Value, so the chosen template does not affect the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return ToString(string.Empty, null);
        }

        public string ToString(string _format)
        {
            return ToString(_format, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A null OptionalStringId falls back to the default template, so a caller's own
            // wording must use the same value key.
            var id = OptionalStringId ?? s_percentageId;

            int value = UIUtil.FormatPercentValue(Value);
           
            return LocalizationManager.Instance.Get(id, new StringMapper
            {
                {"value", LocalizationManager.Instance.GetInteger(value)},
            });
        }
    }
}
