using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class NotEnoughHCPopUpTrackPoint : TimedTrackPoint
    {
        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public NotEnoughHCPopUpTrackPoint()
        {
        }
    }
}
