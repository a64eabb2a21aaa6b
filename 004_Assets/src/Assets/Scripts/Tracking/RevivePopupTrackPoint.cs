/*
 * Marks a revive popup showing. Only the base timestamp is saved, and it is reported with the
 * RevivePopup event type.
 */
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public class RevivePopupTrackPoint : TimedTrackPoint
    {
        public RevivePopupTrackPoint()
        {

        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter, _id);
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.RevivePopup);
        }
    }
}
