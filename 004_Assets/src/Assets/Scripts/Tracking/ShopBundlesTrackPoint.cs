/*
 * Records the shop bundles view being opened, with two strings: where it was triggered from and a
 * bundle id. It is reported as a ShopBundles event after the base timestamp.
 */
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public class ShopBundlesTrackPoint : TimedTrackPoint
    {
        public ShopBundlesTrackPoint()
        {
        }

        public ShopBundlesTrackPoint(string _triggeredFrom, string _id)
        {
            TriggeredFrom = _triggeredFrom;
            Id = _id;
        }

        public string Id { get; private set; }
        public string TriggeredFrom { get; private set; }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _ser)
        {
            // Stored order is timestamp, TriggeredFrom, then Id. Report emits the two strings
            // under the keys triggered_from and shop_bundle_id.
            base.Serialize(_ser);
            
            TriggeredFrom = _ser.SerializeString("TriggeredFrom", TriggeredFrom);
            Id = _ser.SerializeString("Id", Id);
        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter, _id);
            
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.ShopBundles);
            _reporter.Add(_id, "triggered_from", TriggeredFrom);
            _reporter.Add(_id, "shop_bundle_id", Id);
        }
    }
}
