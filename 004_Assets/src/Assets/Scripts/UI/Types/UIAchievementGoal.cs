/*
 * Wraps an achievement counter target so it can be shown to the player. Counter types measured in
 * seconds are converted to whole minutes, and all formatting goes through the localization
 * manager's integer formatter using the caller's format string.
 */
using System;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Types
{
    public class UIAchievementGoal : IFormattable
    {
        private readonly long m_Value;
        private readonly AcierProtocol.ECounterType m_CounterType;

        public UIAchievementGoal(long _value, AcierProtocol.ECounterType _counterType)
        {
            m_Value = _value;
            m_CounterType = _counterType;
        }

        /// <summary>
        /// Integer division truncates toward zero, so for the listed time counters 150 seconds
        /// displays as 2 and 59 seconds as 0; every other counter type is returned unchanged.
        /// </summary>
        public long DisplayValue
        {
            get
            {
                // show time values in minutes
                switch (m_CounterType)
                {
                    case AcierProtocol.ECounterType.CT_SECONDS_IN_TITLE_SCREEN:
                    case AcierProtocol.ECounterType.CT_SECONDS_IN_GADGETS_SCREEN:
                    case AcierProtocol.ECounterType.CT_SECONDS_IN_HOME_SCREEN:
                    case AcierProtocol.ECounterType.CT_SECONDS_IN_STORE_SCREEN:
                    case AcierProtocol.ECounterType.CT_SECONDS_PLAYING_TIME:
                    case AcierProtocol.ECounterType.CT_SECONDS_SOLO_PLAYING_TIME:
                    case AcierProtocol.ECounterType.CT_SECONDS_MULTI_PLAYING_TIME:
                        return m_Value / 60;
                }

                return m_Value;
            }
        }

        /// <summary>
        /// Formats DisplayValue rather than the raw value, so time goals come out in minutes.
        /// </summary>
        public string ToString(string format,IFormatProvider formatProvider)
        {
            return LocalizationManager.Instance.GetInteger(DisplayValue, format);
        }
    }
}
