/*
 * Records the outcome of a call-to-action popup: its name, whether it was accepted and whether it
 * was closed. These sit on top of the timestamp kept by TimedTrackPoint.
 */
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public class CallToActionTrackPoint : TimedTrackPoint
    {
        public CallToActionTrackPoint()
        {
        }

        public CallToActionTrackPoint(string _name, bool _accept, bool _closed)
        {
            Name = _name;
            Accept = _accept;
            Closed = _closed;
        }

        public string Name { get; private set; }
        public bool Accept { get; private set; }
        public bool Closed { get; private set; }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _ser)
        {
            // The base timestamp is written first and read first, so base.Serialize must stay
            // ahead of these fields or saved data will be misread.
            base.Serialize(_ser);
            Name = _ser.SerializeString("Name", Name);
            Accept = _ser.SerializeBool("Accept", Accept);
            Closed = _ser.SerializeBool("Closed", Closed);
        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            // The base adds the time parameter, then this type adds its event type and flags under
            // the same id.
            base.Report(_reporter, _id);
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.CtaPopupResult);
            _reporter.Add(_id, TrackParamaterNames.NAME_NAME, Name);
            _reporter.Add(_id, "accept", Accept);
            _reporter.Add(_id, "closed", Closed);
        }
    }
}
