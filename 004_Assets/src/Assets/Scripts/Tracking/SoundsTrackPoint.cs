using AcierProtocol;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class SoundsTrackPoint : TimedTrackPoint
    {
        #region Properties
        /// <summary>
        ///  Is Animus sounds and music activated
        /// </summary>
        public bool IsGlobalSoundOn { get; private set; }

        /// <summary>
        ///  Is Animus ui sound activated
        /// </summary>
        public bool IsUISoundOn { get; private set; }

        /// <summary>
        ///  Is Animus music activated
        /// </summary>
        public bool IsMusicOn { get; private set; }

        /// <summary>
        ///  Is main theme music activated
        /// </summary>
        public bool IsThemeOn { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Empty constructor for Serialization.
        /// </summary>
        public SoundsTrackPoint()
        {
        }

        /// <summary>
        /// Constructor with all parameters.
        /// </summary>
        /// <param name="_isGlobalSoundOn">Is global sound activated.</param>
        /// <param name="_isUISoundOn">Is ui sound activated.</param>
        /// <param name="_isMusicOn">Is music activated.</param>
        /// <param name="_isThemeOn">Is main theme activated.</param>
        public SoundsTrackPoint(bool _isGlobalSoundOn, bool _isUISoundOn,bool _isMusicOn, bool _isThemeOn)
        {
            // Stores the four sound settings as they were when the point was created.
            IsGlobalSoundOn = _isGlobalSoundOn;
            IsUISoundOn     = _isUISoundOn;
            IsMusicOn       = _isMusicOn;
            IsThemeOn       = _isThemeOn;
        }
        #endregion

        #region Public functions

        /// \copydoc TrackPoint::Serialize()
        public override void Serialize(DataSerializerBase  _ser)
        {
            // Base fields first, then the four flags in this fixed order, which reading must
            // follow.
            base.Serialize(_ser);
            IsGlobalSoundOn = _ser.SerializeBool("IsGlobalSoundOn", IsGlobalSoundOn);
            IsUISoundOn     = _ser.SerializeBool("IsUISoundOn", IsUISoundOn);
            IsMusicOn       = _ser.SerializeBool("IsMusicOn", IsMusicOn);
            IsThemeOn       = _ser.SerializeBool("IsThemeOn", IsThemeOn);
        }

        /// \copydoc TrackPoint::Report()
        public override void Report(ITrackReporter _reporter, long _id)
        {
            base.Report(_reporter, _id);
            // The report keys are not the property names. For example, IsUISoundOn goes out as
            // "is_animus_ui_sound_on" and IsThemeOn as "is_main_theme_on".
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.Sounds);
            _reporter.Add(_id, "is_global_sound_on", IsGlobalSoundOn);
            _reporter.Add(_id, "is_animus_ui_sound_on", IsUISoundOn);
            _reporter.Add(_id, "is_music_on", IsMusicOn);
            _reporter.Add(_id, "is_main_theme_on", IsThemeOn);

        }

        #endregion
    }
}
