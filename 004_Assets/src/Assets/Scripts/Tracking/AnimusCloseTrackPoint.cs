using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class AnimusCloseTrackPoint : TimedTrackPoint
    {
        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public AnimusCloseTrackPoint()
        {
        }
    }
}
