/*
 * Records that the event progression screen was opened, along with a string saying where it was
 * triggered from. It is reported as an EventProgression event after the base timestamp.
 */
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public class EventProgressionChallengeTrackPoint : TimedTrackPoint
    {
        public EventProgressionChallengeTrackPoint()
        {
        }

        public EventProgressionChallengeTrackPoint(string _triggeredFrom)
        {
            TriggeredFrom = _triggeredFrom;
        }

        public string TriggeredFrom { get; private set; }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _ser)
        {
            // The base timestamp comes before TriggeredFrom in stored data, and existing saves
            // depend on that order.
            base.Serialize(_ser);
            
            TriggeredFrom = _ser.SerializeString("TriggeredFrom", TriggeredFrom);
        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter, _id);
            
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.EventProgression);
            _reporter.Add(_id, "triggered_from", TriggeredFrom);
        }
    }
}
