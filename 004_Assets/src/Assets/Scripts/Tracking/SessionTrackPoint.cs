using System;
using AcierProtocol;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class SessionTrackPoint : TrackPoint
    {
        #region Properties
        /// <summary>
        /// Start of the session.
        /// </summary>
        public DateTime StartTime{ get; private set;}

        /// <summary>
        /// End of the session.
        /// </summary>
        public DateTime EndTime{ get; private set;}

        #endregion

        #region Construction

        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public SessionTrackPoint()
        {
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="_start">Start of the session.</param>
        /// <param name="_end">End of the session.</param>
        public SessionTrackPoint(DateTime _start, DateTime _end)
        {
            // The start and end are stored as given; nothing requires the end to follow the start.
            StartTime = _start;
            EndTime   = _end;
        }
        #endregion

        #region Public functions

        /// \copydoc TrackPoint::Serialize()
        public override void Serialize(DataSerializerBase _ser)
        {
            // Ticks round-trip exactly, but DateTimeKind is lost on reading.
            StartTime =new System.DateTime(_ser.SerializeInt64("StartTime", StartTime.Ticks));
            EndTime   =new System.DateTime(_ser.SerializeInt64("EndTime", EndTime.Ticks));
        }

        /// \copydoc TrackPoint::Report()
        public override void Report(ITrackReporter _reporter, long _id)
        {
            // Unlike screens and downloads, no duration is reported; it has to be derived from
            // start and end.
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.Session);
            _reporter.Add(_id, TrackParamaterNames.START_NAME, StartTime);
            _reporter.Add(_id, TrackParamaterNames.END_NAME, EndTime);
        }

        #endregion

    }
}
