/*
 * Records one asset bundle load as start and end times, a name and a success flag, saves them
 * through the shared serializer and reports them as an asset download event. The full constructor
 * supplies the values. The empty constructor lets the loader create an instance by type before
 * Serialize fills it in.
 */
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public class AssetBundleLoadTrackPoint : TrackPoint
    {
        public AssetBundleLoadTrackPoint()
        {

        }
        public AssetBundleLoadTrackPoint(System.DateTime _start, System.DateTime _end, string _name, bool _success)
        {
            StarTime = _start;
            EndTime = _end;
            Name = _name;
            Success = _success;
        }

        public System.DateTime StarTime { get; private set; }
        public System.DateTime EndTime { get; private set; }
        public string Name { get; private set; }
        public bool Success { get; private set; }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _ser)
        {
            // Times are stored as ticks, so a reloaded value has DateTimeKind.Unspecified. The
            // four fields must keep this order, because saved data is read back in the same
            // sequence.
            StarTime = new System.DateTime(_ser.SerializeInt64("StarTime", StarTime.Ticks));
            EndTime = new System.DateTime(_ser.SerializeInt64("EndTime", EndTime.Ticks));
            Name = _ser.SerializeString("Name", Name);
            Success = _ser.SerializeBool("Success", Success);
        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.AssetDownload);
            _reporter.Add(_id, TrackParamaterNames.START_NAME, StarTime);
            _reporter.Add(_id, TrackParamaterNames.END_NAME, EndTime);
            _reporter.Add(_id, TrackParamaterNames.NAME_NAME, Name);
            _reporter.Add(_id, "success", Success);
        }
    }
}
