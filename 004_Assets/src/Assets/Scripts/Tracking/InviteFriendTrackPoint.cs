/*
 * Tracks a friend-invite message. The message name is stored with the timed base data, persisted
 * through the serializer and reported as an InviteFriend event.
 */
using AcierProtocol;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class InviteFriendTrackPoint : TimedTrackPoint
    {
        /// <summary>
        /// Leaves MessageType null until Serialize fills it.
        /// </summary>
        public InviteFriendTrackPoint()
        {
        }

        public InviteFriendTrackPoint(string _messageType)
        {
            MessageType = _messageType;
        }

        /// <summary>
        /// Name of the message that was seen and is now closed.
        /// </summary>
        public string MessageType { get; private set; }

        /// \copydoc TrackPoint::Serialize()
        public override void Serialize(DataSerializerBase _ser)
        {
            // Base timed fields are handled before MessageType, as in the other timed track
            // points.
            base.Serialize(_ser);
            MessageType   = _ser.SerializeString("MessageType", MessageType);

        }

        /// \copydoc TrackPoint::Report()
        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter, _id);
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.InviteFriend);
            // Sent as a string parameter under the "message_type" key.
            _reporter.Add(_id, "message_type", MessageType);
        }
    }
}
