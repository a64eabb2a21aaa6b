/*
 * Represents a length of time stored in milliseconds and renders it as localized text using the
 * largest nonzero unit. Factory methods convert seconds, minutes or hours into milliseconds, and
 * implicit conversions let plain numbers and this type stand in for each other. Two flags shape
 * the text: the short format drops the secondary unit, and the long name swaps the days-only
 * template. Equality, hashing and ordering compare only the millisecond value, so the flags never
 * affect them.
 */
using System;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Types
{
    public sealed class UIDuration : IFormattable, IComparable
    {
        private readonly bool m_shortFormat;
        private readonly bool m_longName;
        /// <summary>
        /// A negative value makes Valid false; the constructor overwrites this initial -1.
        /// </summary>
        private long m_value = -1;

        public UIDuration(long _value, bool _shortFormat = false, bool _longName = false)
        {
            m_value = _value;
            m_shortFormat = _shortFormat;
            m_longName = _longName;
        }

        private static readonly StringId s_DaysHoursLong = new StringId (5418);
        private static readonly StringId s_DaysMinutesLong = new StringId (7681);
        private static readonly StringId s_HoursLong = new StringId (2025);
        private static readonly StringId s_MinuteLong = new StringId (2026);
        private static readonly StringId s_SecondsLong = new StringId (2027);
        private static readonly StringId s_DaysShort = new StringId (2024);
        private static readonly StringId s_HoursShort = new StringId (4595);
        private static readonly StringId s_MinuteShort = new StringId (4594);
        private static readonly StringId s_SecondsShort = new StringId (2027);
        private static readonly StringId s_DaysLongName = new StringId (5706);

        public long Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public bool Valid
        {
            get { return Value >= 0; }
        }


        public static UIDuration FromMilliSeconds(long _milliSeconds,
            bool _shortFormat = false,
            bool _longName = false)
        {
            return new UIDuration(_milliSeconds, _shortFormat, _longName);
        }

        public static UIDuration FromSeconds(long _seconds,
            bool _shortFormat = false,
            bool _longName = false)
        {
            // Multiplies in long arithmetic, so 90 seconds becomes 90000 milliseconds.
            return new UIDuration(_seconds * 1000, _shortFormat, _longName);
        }

        public static UIDuration FromMinutes(long _minutes,
            bool _shortFormat = false,
            bool _longName = false)
        {
            return new UIDuration(_minutes * 60 * 1000, _shortFormat, _longName);
        }

        public static UIDuration FromHours(long _hours,
            bool _shortFormat = false,
            bool _longName = false)
        {
            // For example, 2 hours becomes 2*60*60*1000 = 7200000 milliseconds.
            return new UIDuration(_hours * 60 * 60 * 1000, _shortFormat, _longName);
        }

        public override string ToString()
        {
            return ToString(string.Empty, null);
        }

        public string ToString(string _format)
        {
            return ToString(_format, null);
        }

        public string ToString(string _format, IFormatProvider _provider)
        {
            if (string.IsNullOrEmpty(_format))
            {
                _format = "N";
            }

            _format = _format.Trim().ToUpperInvariant();

            if (_provider == null)
            {
                _provider = new BBTextFormatter();
            }

            // The Days, Hours, Minutes and Seconds used below are TimeSpan components, not totals:
            // 90061000 ms gives 1 day, 1 hour, 1 minute and 1 second.
            var timeSpan = TimeSpan.FromMilliseconds(Value);

            // Every component is localized up front, so whichever template is chosen can read any
            // of these keys.
            var mapper = new StringMapper()
            {
                {"Days", LocalizationManager.Instance.GetInteger(timeSpan.Days)},
                {"Hours", LocalizationManager.Instance.GetInteger(timeSpan.Hours)},
                {"Minutes", LocalizationManager.Instance.GetInteger(timeSpan.Minutes)},
                {"Seconds", LocalizationManager.Instance.GetInteger(timeSpan.Seconds)},
                {"MilliSeconds", LocalizationManager.Instance.GetInteger(timeSpan.Milliseconds)},
            };

            // At one day or more, the short format always keeps the days-only template, long-name
            // or short according to the flag. Otherwise an hours remainder selects days-and-hours,
            // failing that a minutes remainder selects days-and-minutes, and failing both the
            // days-only template stays. For example, 1 day 0 hours 30 minutes in long format uses
            // days-and-minutes.
            if (timeSpan.Days >= 1)
            {
                var id = m_longName ? s_DaysLongName : s_DaysShort;
                
                if (!m_shortFormat)
                {
                    if (timeSpan.Hours > 0)
                    {
                        id = s_DaysHoursLong;
                    }
                    else if (timeSpan.Minutes > 0)
                    {
                        id = s_DaysMinutesLong;
                    }
                }

                return LocalizationManager.Instance.Get(id, mapper);
            }

            // Under a day, the short hours template is used when requested or when minutes are
            // zero, so 2h0m always uses it and 2h15m in long format does not. Minutes then follow
            // the same rule with seconds.
            if (timeSpan.Hours >= 1)
            {
                return LocalizationManager.Instance.Get (m_shortFormat || timeSpan.Minutes == 0 ? s_HoursShort : s_HoursLong, mapper);
            }

            if (timeSpan.Minutes >= 1)
            {
                return LocalizationManager.Instance.Get (m_shortFormat || timeSpan.Seconds == 0 ? s_MinuteShort : s_MinuteLong, mapper);
            }

            // Anything under one minute reaches here, including zero and negative values.
            return LocalizationManager.Instance.Get (m_shortFormat ? s_SecondsShort : s_SecondsLong, mapper);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        /// <summary>
        /// Any argument that is not a UIDuration, including null, casts to null and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object _obj)
        {
            return Equals(_obj as UIDuration);
        }

        public bool Equals(UIDuration _other)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals (_other, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals (this, _other))
            {
                return true;
            }

            // Return true if the fields match.
            return m_value.Equals (_other.m_value);
        }

        /// <summary>
        /// A null argument returns 1, sorting it before this duration; a non-UIDuration object
        /// throws ArgumentException.
        /// </summary>
        public int CompareTo(object _obj)
        {
            if (_obj == null)
            {
                return 1;
            }

            UIDuration others = _obj as UIDuration;
            if (others != null)
            {
                return m_value.CompareTo (others.m_value);
            }
            throw new ArgumentException ("Right hand side must be UIDuration");
        }

        /// <summary>
        /// Reads the field directly, so converting a null duration throws NullReferenceException.
        /// </summary>
        public static implicit operator long(UIDuration _duration)
        {
            return _duration.m_value;
        }

        /// <summary>
        /// The cast truncates toward zero, so 1500.9 becomes 1500 milliseconds. The int and short
        /// conversions below also treat the number as milliseconds.
        /// </summary>
        public static implicit operator UIDuration(double _duration)
        {
            return new UIDuration((long) _duration);
        }

        public static implicit operator UIDuration(int _duration)
        {
            return new UIDuration(_duration);
        }

        public static implicit operator UIDuration(short _duration)
        {
            return new UIDuration(_duration);
        }

        /// <summary>
        /// Two nulls are equal and a null on one side only is unequal; otherwise the millisecond
        /// values decide.
        /// </summary>
        public static bool operator ==(UIDuration _lhs, UIDuration _rhs)
        {
            // If both are null, then return true
            if (Object.ReferenceEquals (_lhs, null))
            {
                if (Object.ReferenceEquals (_rhs, null))
                {
                    return true;
                }

                // Only the left hand side is null.
                return false;
            }
            return _lhs.Equals (_rhs);
        }

        public static bool operator !=(UIDuration _lhs, UIDuration _rhs)
        {
            return !(_lhs == _rhs);
        }
    }
}
