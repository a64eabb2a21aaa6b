/*
 * Converts a DateTime to a span, and to a millisecond count, measured from
 * ServerTimeManager.UnixTimeReference.
 */
using System;

using Assets.Scripts.UI.State;

using UnityEngine;

using FensaZa;
using AcierProtocol;

using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class TimeExtensions
    {
        public static TimeSpan ToTimeStamp(this DateTime _time)
        {
            // DateTime subtraction ignores Kind, so the caller must pass a time in the same zone
            // as the reference.
            return _time - ServerTimeManager.UnixTimeReference;
        }

        public static long ToJavaTimeStamp(this DateTime _time)
        {
            // The cast truncates fractional milliseconds toward zero.
            return (long)_time.ToTimeStamp().TotalMilliseconds;
        }
    }
}
