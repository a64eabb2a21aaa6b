/*
 * Formats a DateTime as localized text in one of three shapes fixed at construction: a date, a
 * time, or both. A date within one calendar day of the current local date becomes a today,
 * yesterday or tomorrow string. Any other date fills a localized template with a two-digit day and
 * month and the year. A time uses either a 24-hour template or separate AM and PM templates. The
 * combined shape places both results inside a third template.
 */
using System;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Types
{
    public class UIDate : IFormattable
    {
        private readonly DateTime m_date;
        private readonly EDisplayType m_displayType;
        private readonly ETimeFormat m_timeFormat;

        public UIDate(DateTime _time, EDisplayType _displayType, ETimeFormat _format = ETimeFormat.Normal)
        {
            m_date = _time;
            m_displayType = _displayType;
            m_timeFormat = _format;
        }

        private static readonly StringId s_today = new StringId (4586);
        private static readonly StringId s_yesterday = new StringId (4589);
        private static readonly StringId s_tomorrow = new StringId (4590);

        private static readonly StringId s_date = new StringId (4591);
        private static readonly StringId s_am = new StringId (4592);
        private static readonly StringId s_pm = new StringId (4593);
        private static readonly StringId s_time = new StringId (4588);
        private static readonly StringId s_dateTime = new StringId (4587);

        public enum EDisplayType
        {
            Date,
            Time,
            DateTime
        }

        public enum ETimeFormat
        {
            Normal,
            AmPm
        }

        /// <summary>
        /// Sums the hashes of all three fields, so instances with the same date, display type and
        /// time format hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (m_date.GetHashCode () + m_displayType.GetHashCode () + m_timeFormat.GetHashCode ()).GetHashCode ();
        }

        public override string ToString()
        {
            return ToString(string.Empty, null);
        }

        public string ToString(string _format)
        {
            return ToString(_format, null);
        }

        /// <summary>
        /// Only the display type chosen in the constructor selects the output; a value outside the
        /// three enum members throws ArgumentOutOfRangeException.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            switch (m_displayType)
            {
                case EDisplayType.Date:
                    return FormatDate();
                case EDisplayType.Time:
                    return FormatTime();
                case EDisplayType.DateTime:
                    return FormatDateTime();
                default:
                    throw new ArgumentOutOfRangeException ();
            }
        }

        private string FormatDate()
        {
            var now = DateTime.Now;
            var timeSpan = (now.Date.Subtract(m_date.Date));
            // Only calendar dates are compared, so TotalDays is a whole number cut at midnight.
            // Example: any time on the previous calendar day shows "yesterday"; any time later
            // today shows "today".
            if (Convert.ToInt64(timeSpan.TotalDays) == 0)
            {
                return LocalizationManager.Instance.Get (s_today);
            }
            if (Convert.ToInt64(timeSpan.TotalDays) == 1)
            {
                return LocalizationManager.Instance.Get (s_yesterday);
            }
            if (Convert.ToInt64(timeSpan.TotalDays) == -1)
            {
                return LocalizationManager.Instance.Get (s_tomorrow);
            }

            // Reached when the day is two or more days away in either direction. Day and month are
            // padded to two digits, so 3 March gives "03" and "03", while the year is passed
            // unpadded.
            return LocalizationManager.Instance.Get (s_date, new StringMapper {
                {"days", String.Format("{0:00}", m_date.Day)},
                {"months", String.Format("{0:00}", m_date.Month)},
                {"years", m_date.Year}
            });
        }
        
        private string FormatTime()
        {
            if (m_timeFormat == ETimeFormat.Normal)
            {
                return LocalizationManager.Instance.Get (s_time, new StringMapper {
                    {"hours", m_date.Hour},
                    {"minutes", m_date.Minute},
                    {"seconds", m_date.Second}
                });
            }

            // Hours 12 through 23 use the PM template with 12 subtracted, so 15:05 passes hours 3.
            // Hours 0 through 11 use the AM template with the hour unchanged.
            var hoursBetween = m_date.Hour - 12;
            if (hoursBetween >= 0)
            {
                return LocalizationManager.Instance.Get (s_pm, new StringMapper {
                    { "hours", m_date.Hour - 12 },
                    { "minutes", m_date.Minute },
                    { "seconds", m_date.Second }
                });
            }
            return LocalizationManager.Instance.Get (s_am, new StringMapper {
                { "hours", m_date.Hour },
                { "minutes", m_date.Minute },
                { "seconds", m_date.Second }
            });
        }

        /// <summary>
        /// Each part is produced by its own method and placed under the date and time keys of a
        /// combined template, so the relative-day wording applies here too.
        /// </summary>
        private string FormatDateTime()
        {
            return LocalizationManager.Instance.Get (s_dateTime, new StringMapper {
                { "date", FormatDate () },
                { "time", FormatTime () }

            });
        }
    }
}
