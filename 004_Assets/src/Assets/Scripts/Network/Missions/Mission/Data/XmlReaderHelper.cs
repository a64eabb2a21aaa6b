/*
 * Converts between DateTime and strings of the form "yyyy-MM-dd HH:mm:ss". FormatDateTime writes
 * that pattern and ParseDateTime reads it back.
 */
using System;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    public static class XmlReaderHelper
    {
        /// <summary>
        /// Any structural mismatch, meaning an empty input, a missing space, or the wrong number of
        /// parts, yields the current local time instead of an error.
        /// </summary>
        public static DateTime ParseDateTime(string _timeString)
        {
            if (string.IsNullOrEmpty(_timeString))
                return DateTime.Now;
            // Requires exactly one space, so the date part and the time-of-day part are the only
            // two pieces.
            var time = _timeString.Split(' ');
            if (time.Length != 2)
                return DateTime.Now;
            var timeStr = time[0];
            var dateStr = time[1];
            // The first piece, which is split on '-', holds year, month and day in that order.
            var timeParts = timeStr.Split('-');
            // The second piece is split on both ':' and '-', so either character works as the
            // separator between hour, minute and second.
            var dateParts = dateStr.Split(':', '-');
            if (timeParts.Length != 3)
                return DateTime.Now;
            if (dateParts.Length != 3)
                return DateTime.Now;
            // Parts that are not numeric make int.Parse throw rather than fall back to the current
            // time.
            var dateTimeHour = int.Parse(dateParts[0]);
            var dateTimeMinute = int.Parse(dateParts[1]);
            var dateTimeSecond = int.Parse(dateParts[2]);
            var year = int.Parse(timeParts[0]);
            var month = int.Parse(timeParts[1]);
            var day = int.Parse(timeParts[2]);

            // Values out of range, such as month 13 or hour 25, make the DateTime constructor
            // throw. The result has an unspecified Kind.
            var resultTime = new DateTime(year, month, day, dateTimeHour,
                                          dateTimeMinute, dateTimeSecond);
            return resultTime;
        }

        public static string FormatDateTime(DateTime _time)
        {
            // This pattern is the one ParseDateTime expects, so its output can be parsed back with
            // the same fields.
            return _time.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
