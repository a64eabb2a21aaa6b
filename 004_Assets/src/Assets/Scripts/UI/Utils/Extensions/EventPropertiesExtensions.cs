/*
 * Reads typed values from an event property's string value, each with its own fallback when the
 * string is missing or does not parse.
 */
using System;
using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class EventPropertiesExtensions
    {
        #region Public Methods

        public static string GetStringValue(this Event.Property _property)
        {
            return string.IsNullOrEmpty(_property.value) ? string.Empty : _property.value;
        }

        /// <summary>
        /// An empty value, or one equal to the text of Guid.Empty, gives GameID.Invalid without a
        /// database lookup; any other value is resolved by FindGameIdFromGuid.
        /// </summary>
        public static global::Database.GameID GetGameIdValue(this Event.Property _property)
        {
            var db = Main.Instance.GameDB;
            string valueString = string.IsNullOrEmpty(_property.value) ? string.Empty : _property.value;

            if (!string.IsNullOrEmpty(valueString))
            {
                var emptyGUID = Guid.Empty;

                if (emptyGUID.ToString() != valueString)
                    return db.FindGameIdFromGuid(valueString);
            }

            return global::Database.GameID.Invalid;
        }

        /// <summary>
        /// Parsing ignores case. An empty value gives default(T), while a non-empty name that is
        /// not in the enum makes Enum.Parse throw.
        /// </summary>
        public static T ParseEnum<T>(this Event.Property _property)
        {
            return string.IsNullOrEmpty(_property.value)
                ? default(T)
                : (T) Enum.Parse(typeof(T), _property.value, true);
        }

        public static bool GetBoolValue(this Event.Property _property)
        {
            bool resultOut;
            return bool.TryParse(_property.value, out resultOut) ? resultOut : false;
        }

        /// <summary>
        /// A value that does not parse gives -1, just as GetFloatValue gives -1.0f and GetBoolValue
        /// gives false.
        /// </summary>
        public static int GetIntValue(this Event.Property _property)
        {
            int intResult;
            return int.TryParse(_property.value, out intResult) ? intResult : -1;
        }

        public static float GetFloatValue(this Event.Property _property)
        {
            float floatResult;
            return float.TryParse(_property.value, out floatResult) ? floatResult : -1.0f;
        }

        #endregion Public Methods
    }
}
