/*
 * Wraps the Everyplay recording plugin behind one static class. Initialize turns on the plugin's
 * iOS and Android support settings, subscribes to the plugin's events and spawns the UI root
 * prefab, but it runs only once and only when both the backend flag and the quality settings allow
 * it. Uninitialize reverses each of these steps. The plugin's started, stopped and closed events
 * are re-raised as this class's static events, each gated by IsSupported, so UI code can listen
 * without touching the plugin. IsEnabledByBackend is set by HandleDiscoveryServiceResponse and is
 * read only when Initialize runs.
 */
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts
{
    public static class EveryplayManager
    {
        /// <summary>
        /// Instance of the UI root prefab created by Initialize and destroyed by Uninitialize; null
        /// before the first successful Initialize.
        /// </summary>
        private static GameObject m_everyplayRoot;
        /// <summary>
        /// Guards Initialize and Uninitialize so each does its work at most once per cycle and the
        /// plugin handlers are never subscribed twice.
        /// </summary>
        private static bool       m_isInitialized;

        public delegate void RecordingStartedDelegate();

        public delegate void RecordingStoppedDelegate();

        public delegate void OverlayClosedDelegate();

        public static event RecordingStartedDelegate RecordingStarted;

        public static event RecordingStoppedDelegate RecordingStopped;

        public static event OverlayClosedDelegate OverlayClosed;

        /// <summary>
        /// Loads the settings asset from Resources and sets the iOS and Android support flags
        /// together to the same value.
        /// </summary>
        public static void EnableEveryplaySettings(bool enable)
        {
            EveryplaySettings settings = (EveryplaySettings)Resources.Load("EveryplaySettings");
            settings.iosSupportEnabled = settings.androidSupportEnabled = enable;
        }

        /// <summary>
        /// Starts not ready to record but enabled by backend, so Initialize can proceed before any
        /// discovery response arrives.
        /// </summary>
        static EveryplayManager()
        {
            IsReadyForRecording = false;
            IsEnabledByBackend = true;
        }

        /// <summary>
        /// Read from the startup quality settings on each access, but Initialize checks it only
        /// once, so a later quality change has no effect until the next Initialize.
        /// </summary>
        private static bool IsSupportedByQualitySettings
        {
            get { return Main.Instance.Startup.QualitySettings.everyPlayEnabled; }
        }

        public static bool IsEnabledByBackend { get; private set; }

        /// <summary>
        /// The recording calls, the forwarded plugin events and IsRecording check this first and do
        /// nothing or report false when it is false.
        /// </summary>
        public static bool IsSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Set true by Initialize itself, then overwritten by the plugin's ReadyForRecording
        /// callback; ToggleRecording requires it.
        /// </summary>
        public static bool IsReadyForRecording { get; private set; }

        public static bool IsRecording
        {
            get
            {
                if (!IsSupported)
                    return false;

                return Everyplay.IsRecording();
            }
        }

        /// <summary>
        /// Returns early without setting m_isInitialized when the backend or the quality settings
        /// disallow recording, so a later call can still succeed once both allow it.
        /// </summary>
        public static void Initialize()
        {
            if (m_isInitialized)
                return;

            if( !IsEnabledByBackend || !IsSupportedByQualitySettings )
                return;
            
            EnableEveryplaySettings(true);

            Everyplay.ReadyForRecording += OnReadyForRecording;
            Everyplay.RecordingStopped += OnRecordingStopped;
            Everyplay.RecordingStarted += OnRecordingStarted;
            Everyplay.WasClosed += OnOverlayWasClosed;
            Everyplay.SetDisableSingleCoreDevices(false);
            Everyplay.SetLowMemoryDevice(false);

            m_everyplayRoot = Object.Instantiate(Resources.Load<GameObject>("UI/Animus/Screens/UIEveryplayRoot"));
            m_isInitialized = true;
            IsReadyForRecording = true;
        }

        /// <summary>
        /// Destroys the root prefab, switches platform support off in the settings asset, clears
        /// readiness and detaches the four handlers, so a later Initialize starts again with single
        /// subscriptions.
        /// </summary>
        public static void Uninitialize()
        {
            if (!m_isInitialized)
                return;

            if (m_everyplayRoot != null)
                Object.Destroy(m_everyplayRoot);

            EveryplaySettings settings = (EveryplaySettings)Resources.Load("EveryplaySettings");
            settings.iosSupportEnabled = settings.androidSupportEnabled = false;

            IsReadyForRecording = false;

            Everyplay.ReadyForRecording -= OnReadyForRecording;
            Everyplay.RecordingStopped -= OnRecordingStopped;
            Everyplay.RecordingStarted -= OnRecordingStarted;
            Everyplay.WasClosed -= OnOverlayWasClosed;

            m_isInitialized = false;
        }

        #region BACKEND
        /// <summary>
        /// Only stores the flag and neither initializes nor tears down, so a false value takes
        /// effect at the next Initialize and an already initialized manager keeps running.
        /// </summary>
        public static void HandleDiscoveryServiceResponse(AcierProtocol.DiscoveryServiceResponse _response)
        {
            IsEnabledByBackend = _response.everplayEnabled;
        }
       
        #endregion

        #region PUBLIC API

        /// <summary>
        /// Stops and opens the sharing modal when a recording is active; otherwise starts one and
        /// tags it with the current mission's localized name under the key level_name.
        /// </summary>
        public static void ToggleRecording()
        {
            if (IsSupported && IsReadyForRecording)
            {
                if (Everyplay.IsRecording())
                {
                    Everyplay.StopRecording();
                    Everyplay.ShowSharingModal();
                }
                else
                {
                    Everyplay.StartRecording();
                    Everyplay.SetMetadata("level_name", Main.Instance.SceneLoader.CurrentMissionDescription.LocaName());
                }
            }
        }

        /// <summary>
        /// Does nothing when no recording is active, so it can be called without checking first.
        /// </summary>
        public static void StopRecording(bool _showSharingDialog)
        {
            if (!IsSupported)
                return;

            if (Everyplay.IsRecording())
            {
                Everyplay.StopRecording();
                if (_showSharingDialog)
                    Everyplay.ShowSharingModal();
            }
        }


        /// <summary>
        /// Gathers the plugin's support, recording and pause state together with this class's two
        /// gating flags into one builder.
        /// </summary>
        public static void DumpInfos()
        {
            if (!IsSupported)
                return;

            System.Text.StringBuilder log = new System.Text.StringBuilder(string.Format("[Everyplay] IsSupported: {0}",Everyplay.IsSupported()));

            log.Append(string.Format("[Everyplay] IsRecordingSupported: {0}", Everyplay.IsRecordingSupported()));
            log.Append(string.Format("[Everyplay] IsSupportedByQualitySettings: {0}", IsSupportedByQualitySettings));
            log.Append(string.Format("[Everyplay] IsEnabledByBackend: {0}", IsEnabledByBackend));
            log.Append(string.Format("[Everyplay] IsRecording: {0}", Everyplay.IsRecording()));
            log.Append(string.Format("[Everyplay] IsPaused: {0}", Everyplay.IsPaused()));
        }

        #endregion

        #region CALLBACKS

        /// <summary>
        /// Not gated by IsSupported, unlike the other callbacks, so readiness follows the plugin's
        /// report even when support is off.
        /// </summary>
        public static void OnReadyForRecording(bool _isReady)
        {
            IsReadyForRecording = _isReady;
        }

        /// <summary>
        /// Re-raises the plugin event as RecordingStarted, and the null check skips the raise when
        /// nobody has subscribed; the stopped and overlay-closed handlers below follow the same
        /// pattern.
        /// </summary>
        static void OnRecordingStarted()
        {
            if (!IsSupported)
                return;

            if (RecordingStarted != null)
                RecordingStarted();
        }

        static void OnRecordingStopped()
        {
            if (!IsSupported)
                return;

            if (RecordingStopped != null)
                RecordingStopped();
        }

        static void OnOverlayWasClosed()
        {
            if (!IsSupported)
                return;

            if (OverlayClosed != null)
                OverlayClosed();
        }

        /// <summary>
        /// Button handler that only stops an active recording and opens the sharing modal; unlike
        /// ToggleRecording it never starts a recording and ignores IsReadyForRecording.
        /// </summary>
        public static void OnRecordButtonClicked()
        {
            if (!IsSupported)
                return;

            if (Everyplay.IsRecording())
            {
                Everyplay.StopRecording();
                Everyplay.ShowSharingModal();
            }
        }
        #endregion
    }
}
