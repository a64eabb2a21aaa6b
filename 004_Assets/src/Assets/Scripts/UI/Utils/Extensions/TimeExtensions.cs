using System;

using Assets.Scripts.UI.State;

using UnityEngine;

using FensaZa;
using AcierProtocol;
using AcierProtocol.Client;
using AcierProtocol.Server;

using Assets.Scripts.AcierInfra;
using Assets.Scripts.AcierInfra.Data;
using Assets.Scripts.AcierInfra.Net;
using Assets.Scripts.FensaZaWrapper;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.TournamentBase;
using Assets.Scripts.UI.Behaviours.TownView;
using Assets.Scripts.Mission.Player;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class TimeExtensions
    {
        public static TimeSpan ToTimeStamp(this DateTime _time)
        {
            // Offset from the server's Unix reference. Earlier times give a negative span.
            return _time - ServerTimeManager.UnixTimeReference;
        }

        public static long ToJavaTimeStamp(this DateTime _time)
        {
            // The cast truncates fractional milliseconds toward zero.
            return (long)_time.ToTimeStamp().TotalMilliseconds;
        }
    }
}
