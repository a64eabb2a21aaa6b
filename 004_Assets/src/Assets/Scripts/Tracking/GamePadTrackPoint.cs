using AcierProtocol;
using Assets.Scripts.Native;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class GamePadTrackPoint : TimedTrackPoint
    {

        #region Properties
        /// <summary>
        /// Location this gamepad was used.
        /// </summary>
        public string UsedIn { get; private set; }

        /// <summary>
        /// The device ID.
        /// </summary>
        public string DeviceID { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public GamePadTrackPoint()
        {
        }
        /// <summary>
        /// Constructor with all parameters.
        /// </summary>
        /// <param name="_usedIn">Location this gamepad was used.</param>
        public GamePadTrackPoint(string _usedIn)
        {
            UsedIn = _usedIn;
            // DeviceID is read from the device when the point is constructed.
            DeviceID = NativeTools.DeviceUniqueId;
        }

        #endregion

        #region Public functions

        /// \copydoc TrackPoint::Serialize()
        public override void Serialize(DataSerializerBase _ser)
        {
            base.Serialize(_ser);
            // UsedIn follows the base fields; reading uses the same order.
            UsedIn = _ser.SerializeString("UsedIn", UsedIn);
        }

        /// \copydoc TrackPoint::Report()
        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter, _id);
            // Only the type and UsedIn are added to the base fields here.
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.Gamepad);
            _reporter.Add(_id, "used_in", UsedIn);
        }

        #endregion

    }
}
