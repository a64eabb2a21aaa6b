using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class AnimusOpenTrackPoint : TimedTrackPoint
    {
        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public AnimusOpenTrackPoint()
        {
        }
    }
}
