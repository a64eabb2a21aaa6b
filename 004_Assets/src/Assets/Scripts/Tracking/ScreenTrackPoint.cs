using System;
using AcierProtocol;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class ScreenTrackPoint : TrackPoint
    {
        #region Properties

        /// <summary>
        /// Screen name.
        /// </summary>
        public string Name{ get; private set;}

        /// <summary>
        /// Time the screen was open.
        /// </summary>
        public DateTime OpenTime{ get; private set;}

        /// <summary>
        /// Time the screen was/will be closed.
        /// </summary>
        public DateTime CloseTime{ get; private set;}

        /// <summary>
        /// Is this screen currently closed ?
        /// </summary>
        public bool Closed{ get; private set;}

        /// <summary>
        /// Getter on screen duration.
        /// </summary>
        public TimeSpan Duration
        {
            // Zero while the screen is open. For example, open at 12:00:00 and closed at 12:00:30
            // gives 30 s.
            get{ return (Closed)?(CloseTime - OpenTime): TimeSpan.Zero;}
        }

        #endregion

        #region Construction

        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public ScreenTrackPoint()
        {}

        /// <summary>
        /// Constructor with a name for the screen and an open time set to now.
        /// </summary>
        /// <param name="_name">Screen name.</param>
        public ScreenTrackPoint(string _name)
        {
            Name     = _name;
            // OpenTime is in UTC, matching CloseScreen.
            OpenTime = DateTime.UtcNow;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Sets Close to DateTime.UtcNow, and Closed to true.
        /// </summary>
        public void CloseScreen()
        {
            // Calling this again moves CloseTime to the later call.
            CloseTime = DateTime.UtcNow;
            Closed    = true;
        }

        /// \copydoc TrackPoint::Serialize()
        public override void Serialize(DataSerializerBase _ser)
        {
            Name     = _ser.SerializeString("Name", Name);
            // Stored as ticks, so the value reads back with DateTimeKind.Unspecified rather than
            // Utc.
            OpenTime =new System.DateTime(_ser.SerializeInt64("OpenTime", OpenTime.Ticks));
            CloseTime=new System.DateTime(_ser.SerializeInt64("CloseTime", CloseTime.Ticks));
            Closed   = _ser.SerializeBool("Closed", Closed);
        }

        /// \copydoc TrackPoint::Report()
        public override void Report(ITrackReporter _reporter, long _id)
        {
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.Screen);
            _reporter.Add(_id, TrackParamaterNames.NAME_NAME, Name);
            _reporter.Add(_id, TrackParamaterNames.OPEN_NAME, OpenTime);
            // An open screen reports default(DateTime) as its close time and a zero duration.
            _reporter.Add(_id, TrackParamaterNames.CLOSE_NAME, (Closed) ? CloseTime : default(DateTime));
            _reporter.Add(_id, "duration", (Closed)?(CloseTime - OpenTime): new TimeSpan());
        }

        #endregion

    }
}
