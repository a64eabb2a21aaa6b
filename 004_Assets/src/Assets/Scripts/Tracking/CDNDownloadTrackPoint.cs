using AcierProtocol;
using Assets.Scripts.UI.State;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class CDNDownloadTrackPoint : TrackPoint
    {
        #region Properties


        /// <summary>
        /// Time of beginning of the download.
        /// </summary>
        public System.DateTime StartTime{ get; private set;}

        /// <summary>
        /// Time of the end of the DL.
        /// </summary>
        public System.DateTime EndTime{ get; private set;}

        /// <summary>
        /// Time of the install after DL.
        /// </summary>
        public System.DateTime InstallTime { get; private set; }

        /// <summary>
        /// DL Url.
        /// </summary>
        public string Url{ get; private set;}

        /// <summary>
        /// Bytes size of the downloaded file.
        /// </summary>
        public long FileSize{ get; private set;}

        #endregion

        #region Construction

        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public CDNDownloadTrackPoint()
        {
        }

        /// <summary>
        /// Constructor with all parameters.
        /// </summary>
        /// <param name="_url">DL Url.</param>
        /// <param name="_start">Time of Beginning of the DL.</param>
        /// <param name="_end">Time of the End of the DL.</param>
        /// <param name="_fileSize">Byte size of the downloaded file.</param>
        /// <param name="_install">Time of the install after the DL.</param>
        public CDNDownloadTrackPoint(string _url, System.DateTime _start, System.DateTime _end, long _fileSize, System.DateTime _install)
        {
            StartTime = _start;
            EndTime   = _end;
            InstallTime = _install;
            Url       = _url;
            FileSize  = _fileSize;
        }

        /// <summary>
        /// Without an install time, InstallTime is set to ServerTimeManager.UnixTimeReference
        /// instead of default(DateTime).
        /// </summary>
        public CDNDownloadTrackPoint(string _url, System.DateTime _start, System.DateTime _end, long _fileSize)
        {
            StartTime = _start;
            EndTime = _end;
            InstallTime = ServerTimeManager.UnixTimeReference;
            Url = _url;
            FileSize = _fileSize;
        }

        #endregion

        #region Public functions

        /// \copydoc TrackPoint::Serialize()
        public override void Serialize(DataSerializerBase _ser)
        {
            //serialize DateTimes as ticks
            StartTime =new System.DateTime(_ser.SerializeInt64("StartTime", StartTime.Ticks));
            // The same call writes or reads and returns the value to keep, so field names and
            // order must match on both sides. Ticks keep full precision, but the value reads back
            // with DateTimeKind.Unspecified.
            EndTime   =new System.DateTime(_ser.SerializeInt64("EndTime", EndTime.Ticks));
            InstallTime=new System.DateTime(_ser.SerializeInt64("InstallTime", InstallTime.Ticks));
            Url       =  _ser.SerializeString("Url"      , Url);
            FileSize  =  _ser.SerializeInt64 ("FileSize" , FileSize);
        }

        /// \copydoc TrackPoint::Report()
        public override void Report(ITrackReporter _reporter, long _id)
        {
            // An ETrackingEventType value sets the event type rather than adding a "type"
            // parameter.
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.AssetDownload);
            _reporter.Add(_id, TrackParamaterNames.URL_NAME, Url);
            _reporter.Add(_id, TrackParamaterNames.SIZE_NAME, FileSize);
            _reporter.Add(_id, TrackParamaterNames.START_NAME, StartTime);
            _reporter.Add(_id, TrackParamaterNames.END_NAME, EndTime);
            // Duration is derived, not stored. For example, start 10:00:00 and end 10:00:02.5 give
            // 2500 ms, and an end before the start gives a negative value.
            _reporter.Add(_id, "duration", (EndTime - StartTime));
        }
        #endregion
    }
}
