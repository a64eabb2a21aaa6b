/*
 * Records an app launch as a tracking event: the timed base data is reported first, then the event
 * is tagged as AppLaunch.
 */
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class AppLaunchTrackPoint : TimedTrackPoint
    {
        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public AppLaunchTrackPoint()
        {
        }

        /// \copydoc TrackPoint::Report()
        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter, _id);
            // With ProtoBufReporter, an ETrackingEventType value sets the event's type instead of
            // adding a parameter.
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.AppLaunch);
        }
    }
}
