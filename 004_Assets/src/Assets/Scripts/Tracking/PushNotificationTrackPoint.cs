/*
 * Tracks a push notification on top of the timed base data. It records whether the server
 * triggered it, keeps that flag through serialization, and reports it as a PushNotifications
 * event.
 */
using AcierProtocol;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    public class PushNotificationTrackPoint : TimedTrackPoint
    {
        public PushNotificationTrackPoint()
        {
        }

        public PushNotificationTrackPoint(bool _isServerTriggered)
        {
            IsServerTriggered = _isServerTriggered;
        }
        /// <summary>
        /// True if the notification was triggered by the server.
        /// </summary>
        public bool IsServerTriggered { get; private set; }

        public override void Serialize(DataSerializerBase _ser)
        {
            base.Serialize(_ser);
            // The same call writes the flag when saving and returns the stored value when loading.
            IsServerTriggered = _ser.SerializeBool("IsServerTriggered", IsServerTriggered);
        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter,_id);
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.PushNotifications);
            // The bool is sent as the invariant text "True" or "False".
            _reporter.Add(_id, "server_triggered", IsServerTriggered);
        }
    }
}
