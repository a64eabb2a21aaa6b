/*
 * Drives the loading screen from the SceneLoader's step and progress events. Open shows it,
 * deferring until the shared UI root exists. The LoadMission coroutines prepare the scene, wait
 * until the screen is fully visible, then shut down MissionManager, unload and load the next
 * scene. When loading is all done in the Animus, the selected assassin is preloaded and the screen
 * closes. Otherwise the screen waits for the mission to reach WaitingForGo, switches to
 * WaitForTap, and a tap or gamepad press closes it and starts the mission. Asset bundle
 * auto-unloading is off from OpenNow until Close.
 */
using SharedBaseLib.System;
using System.Collections;
using SolraDor.Utils;
using UnityEngine;
using SolraDor.Messenger;
using Assets.Scripts.UI.State;
using AcierProtocol;
using Assets.Scripts.Database;
using SharedBaseLib.Serialization;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using SharedBaseLib.Core;
using Database;
using SolraDor;
using FensaZa;
using FensaZa.AssetBundles;
using FensaZa.Communication;
using FensaZa.Provider;
using AssetBundleData;
using Assets.Scripts.Audio;
using Humanoids;
using Assets.Scripts.UI.LoadingScreen;
using Assets.Scripts.Network.Missions;
using System.Collections.Generic;

namespace Assets.Scripts.Mission.UI
{
    public class UILoadingScreen : UIBase
    {
        /// <summary>
        /// Hide is the first value, so State starts as Hide.
        /// </summary>
        public enum EState
        {
            Hide,
            Open,
            WaitForTap,
            FadeOut,
        }

        /// <summary>
        /// Set by Open when the shared root is not yet available; UpdateFrame performs the open
        /// once initialisation succeeds.
        /// </summary>
        private bool m_openAfterSharedUILoaded;
        private GameObject m_preloadedAssassin;
        /// <summary>
        /// These remember the last mission opened outside the Animus, so the Animus loading screen
        /// can still show that mission.
        /// </summary>
        private bool m_wasLastMissionElite;
        private MissionDescExt m_lastPlayedMissionDesc;

        public static UILoadingScreen Instance { get; private set; }
        public EState State { get; private set; }

        private UILoadingScreenDetails m_screenDetails;

        /// <summary>
        /// Reports hidden while no details widget has been bound yet.
        /// </summary>
        public bool IsHidden { get { return m_screenDetails == null || !m_screenDetails.gameObject.activeInHierarchy; } }
        /// <summary>
        /// Values are clamped to 0..1, so 1.5 is stored as 1. Writes made before the widget is
        /// bound are dropped, and reads return 0.
        /// </summary>
        public float Progress { get { return m_screenDetails != null ? m_screenDetails.Progress : 0.0f; } set { if (m_screenDetails != null) m_screenDetails.Progress = Mathf.Clamp01(value); } }
        public override Assets.Scripts.UI.UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return Assets.Scripts.UI.UIScreenWidgetManager.EUiScreenWidget.LoadingScreen; } }
        public override UIBaseBehaviour Details { get { return m_screenDetails; } }
        /// <summary>
        /// Uses the shared root instead of the layer search, so Open defers the actual opening
        /// while this is null.
        /// </summary>
        public override UIRoot UIMainRoot { get { return Singleton<UiMain>.Instance.UISharedRoot; } }

        /// <summary>
        /// Each construction overwrites Instance, so the static points at the most recently created
        /// loading screen.
        /// </summary>
        public UILoadingScreen()
        {
            Instance = this;
        }

        /// <summary>
        /// Init is retried every frame until the widget exists. A pending open runs only after
        /// that, and its flag is cleared so it fires once.
        /// </summary>
        public override void UpdateFrame(float _deltaTime)
        {
            if (!IsInitialized)
            {
                Init();
            }

            if (IsInitialized)
            {
                CheckInput();

                if (m_openAfterSharedUILoaded)
                {
                    OpenNow();
                    m_openAfterSharedUILoaded = false;
                }
            }
        }

        /// <summary>
        /// Visibility is controlled only through Open and Close, so generic SetVisible calls are
        /// ignored.
        /// </summary>
        public override void SetVisible(bool _value)
        {
        }

        /// <summary>
        /// Left empty so IsInitialized stays true. Clearing it would make Init run with the widget
        /// already bound, which never sets IsInitialized again.
        /// </summary>
        public override void OnMissionUnloaded()
        {
        }

        /// <summary>
        /// Any non-hidden state swallows taps and reports the pointer as over UI, so input does not
        /// reach the game while loading.
        /// </summary>
        public override bool Tap(TapEvent _gesture)
        {
            return State != EState.Hide;
        }

        public override bool IsOnUi(Vector2 _position)
        {
            return State != EState.Hide;
        }

        /// <summary>
        /// Ignored while the download screen is open or this screen is already showing. IsActive is
        /// set even when the open is deferred.
        /// </summary>
        public void Open()
        {
            if (UIDownloadScreen.Instance.State == UIDownloadScreen.EState.Open)
            {
                return;
            }

            if (State != EState.Hide)
            {
                return;
            }

            if (UIMainRoot != null)
            {
                OpenNow();
            }
            else
            {
                m_openAfterSharedUILoaded = true;
            }
            IsActive = true;
        }

        /// <summary>
        /// Opening is abandoned if the widget still cannot be found, leaving State unchanged.
        /// </summary>
        private void OpenNow()
        {
            if (!IsInitialized)
                Init();

            if (!IsInitialized)
                return;

            State = EState.Open;

            //Disable the auto-unloading of bundles
            AssetBundleManager.Instance.AutoUnloadEnabled = false;

            if (m_screenDetails != null)
            {
                m_screenDetails.Open();
                UpdateDetailScreen();
            }
        }

        /// <summary>
        /// In the Animus the current description is replaced by the remembered last mission, but
        /// only when a current description exists. Before any mission has been played, the
        /// remembered values are null and false.
        /// </summary>
        private void UpdateDetailScreen()
        {
            MissionDescExt missionDesc = Main.Instance.SceneLoader.CurrentMissionDescription;

            bool isElite = Main.Instance.SceneLoader.LoadedMissionData != null && Main.Instance.SceneLoader.LoadedMissionData.IsEliteMission;

            if (missionDesc != null)
            {
                if (Main.Instance.SceneLoader.InAnimus)
                {
                    missionDesc = m_lastPlayedMissionDesc;
                    isElite = m_wasLastMissionElite;
                }
                else
                {
                    m_lastPlayedMissionDesc = missionDesc;
                    m_wasLastMissionElite = isElite;
                }
            }

            if (m_screenDetails != null)
            {
                m_screenDetails.UpdateScreen(missionDesc, isElite, Main.Instance.SceneLoader.InAnimus);
            }
        }

        public void Close(bool _delayed)
        {
            AssetBundleManager.Instance.AutoUnloadEnabled = true;
            State = EState.Hide;

            if (m_screenDetails != null)
            {
                m_screenDetails.Close(_delayed);
            }
        }

        /// <summary>
        /// The end-of-frame wait comes before PrepareScene, and CurrentMissionDescription is polled
        /// until the loader fills it. Waiting for FullyVisible before the unload keeps the teardown
        /// behind the screen.
        /// </summary>
        public IEnumerator LoadMission(MissionFile _contentProto, MissionGoals _missionGoals, bool _eliteMission, bool _isQuickRestart, bool _isSceneSwitch)
        {
            yield return new WaitForEndOfFrame();
            Main.Instance.SceneLoader.PrepareScene(_contentProto, _missionGoals, _eliteMission, _isQuickRestart);
            while (Main.Instance.SceneLoader.CurrentMissionDescription == null)
                yield return 0;

            // The screen is skipped when the download screen is active and not hidden, so the two
            // screens do not overlap.
            if (!UIDownloadScreen.Instance.IsActive || UIDownloadScreen.Instance.State == UIDownloadScreen.EState.Hide)
            {
                if (Instance.State == EState.Hide)
                    Instance.Open();

                while (!Instance.Details.FullyVisible)
                    yield return 0;
            }

            yield return Main.Instance.StartCoroutine(UnloadAndLoadNextScene(_isQuickRestart, _isSceneSwitch));
        }

        public IEnumerator LoadMission(string _missionUrl, bool _isQuickRestart)
        {
            yield return new WaitForEndOfFrame();
            Main.Instance.SceneLoader.PrepareScene(_missionUrl, _isQuickRestart);
            while (Main.Instance.SceneLoader.CurrentMissionDescription == null)
                yield return 0;

            // Unlike the overload above, this one checks only the download screen's IsActive, not
            // its state.
            if (!UIDownloadScreen.Instance.IsActive)
            {
                if (Instance.State == EState.Hide)
                    Instance.Open();

                while (!Instance.Details.FullyVisible)
                    yield return 0;
            }

            // A URL load is always treated as a scene switch.
            yield return Main.Instance.StartCoroutine(UnloadAndLoadNextScene(_isQuickRestart, true));
        }

        /// <summary>
        /// Restarts with no content or goals, as a quick restart without a scene switch.
        /// </summary>
        public IEnumerator RetryMission()
        {
            yield return Main.Instance.StartCoroutine(LoadMission(null, null, false, true, false));
        }

        /// <summary>
        /// The preloaded Animus assassin, the timer and MissionManager are torn down before the
        /// scene unloads, and MissionManager is initialised again afterwards. The unload flag is
        /// true unless this is a plain scene switch: for example quick restart false and scene
        /// switch true gives false.
        /// </summary>
        private IEnumerator UnloadAndLoadNextScene(bool _isQuickRestart, bool _isSceneSwitch)
        {
            UnityEngine.Object.Destroy(m_preloadedAssassin);
            m_preloadedAssassin = null;

            Singleton<Timer>.Instance.Reset();
            Singleton<MissionManager>.Shutdown();
            yield return Main.Instance.StartCoroutine(Main.Instance.SceneLoader.UnloadScene(_isQuickRestart || !_isSceneSwitch));

            Singleton<MissionManager>.Initialize();
            // Mission preparation is skipped in the Animus, which has no mission to start.
            if (!Main.Instance.SceneLoader.InAnimus)
            {
                Singleton<MissionManager>.Instance.PrepareMissionLoad(_isQuickRestart);
            }

            Main.Instance.SceneLoader.LoadScene();
        }

        /// <summary>
        /// Finds the profile's assassin whose id matches the current assassin id and loads its
        /// humanoid asset bundle. It then prepares the portraits, preloads and creates the humanoid
        /// with the player Animus animator, and prepares the head materials. If no assassin
        /// matches, nothing is loaded.
        /// </summary>
        public IEnumerator PreloadForAnimus()
        {
            // Preload the selected assassin
            UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
            for (int i = 0; i < profile.assassins.assassins.Length; ++i)
            {
                Assassin assassin = profile.assassins.assassins[i];
                if (assassin.id == (string)Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId)
                {
                    global::Database.GameDB db = Main.Instance.GameDB;
                    HeadDef _headDef = db.GetItem<HeadDef>(db.FindGameIdFromGuid(assassin.headGuid));
                    global::Database.HumanoidDef def = db.GetItem<global::Database.HumanoidDef>(db.FindGameIdFromGuid(assassin.humanoidGuid));
                    var appearance = new CharacterAppearance(def, _headDef);

                    AssetBundleProviderInput bundleProviderInput = new AssetBundleProviderInput { AssetBundles = new BBHashSet<AssetBundleInfo>() };
                    bundleProviderInput.AssetBundles.Add(def.AssetBundleInfo);
                    QueryResult result = null;
                    // The callback stores the query result, and the loop below polls it each frame
                    // until it reports completion.
                    NetworkProvider.Instance.Request<AssetBundleProviderResult>((_result, _type) => { result = _result; }, bundleProviderInput);
                    while (result == null || !result.IsCompleted)
                        yield return 0;

                    yield return Main.Instance.StartCoroutine(def.BodyPortrait.PrepareAsync());
                    yield return Main.Instance.StartCoroutine(def.BodyPortraitMask.PrepareAsync());

                    yield return Main.Instance.StartCoroutine(Singleton<HumanoidFactory>.Instance.PreloadHumanoidFromDefinitionAsync(def, appearance));

                    var animDef = Main.SafeGameDb.GetItem<AnimatorDef>(Singleton<GlobalGameIDs>.Instance.m_animatorPlayerAnimus);
                    GameObject prefab = animDef.AnimatorPrefab.GetObject<GameObject>();
                    // The animator prefab is cached under its GameID before
                    // CreateHumanoidFromDefinition uses that animator.
                    HumanoidFactoryHelpers.AddGoToCache(animDef.GameID, prefab);

                    m_preloadedAssassin = Singleton<HumanoidFactory>.Instance.CreateHumanoidFromDefinition(def, true, appearance, null, Singleton<GlobalGameIDs>.Instance.m_animatorPlayerAnimus);

                    // The humanoid is created active and deactivated only after the end of the
                    // frame. It is kept until the next UnloadAndLoadNextScene destroys it.
                    yield return new WaitForEndOfFrame();
                    m_preloadedAssassin.SetActive(false);

                    var headMat = appearance.HeadMaterials;
                    if (headMat != null)
                    {
                        yield return Main.Instance.StartCoroutine(headMat.Material.PrepareAsync());
                        yield return Main.Instance.StartCoroutine(headMat.Portrait.PrepareAsync());
                    }

                    // Only the first matching assassin is loaded.
                    break;
                }
            }
        }

        private IEnumerator PreloadAnimusAndClose()
        {
            yield return Main.Instance.StartCoroutine(PreloadForAnimus());
            // Closes with a delay only after the preload finishes, so the screen stays up during
            // it.
            Close(true);
        }

        /// <summary>
        /// Every accept or close press is forwarded, and OnTapScreen ignores it unless the screen
        /// is waiting for a tap.
        /// </summary>
        private void CheckInput()
        {
            // Check input...
            GamepadWrapper gamePad = AcierInputHandler.Instance.Gamepad;
            bool user_input = gamePad.AcceptDown || gamePad.CloseDown;
            if (user_input)
            {
                OnTapScreen();
            }
        }

        /// <summary>
        /// Closes immediately and, outside the Animus, starts the mission with Go. The same handler
        /// is wired to the widget's tap event in Init.
        /// </summary>
        private void OnTapScreen()
        {
            if (State == EState.WaitForTap)
            {
                Close(false);
                if (!Main.Instance.SceneLoader.InAnimus)
                {
                    AudioManager.Instance.EventManager.OnTapStartMission();
                    Singleton<MissionManager>.Instance.Go();
                }
            }
        }

        /// <summary>
        /// Raised by the widget when it finishes closing. Control passes to UiMain for either the
        /// Animus or the mission.
        /// </summary>
        private void OnScreenClosed()
        {
            IsActive = false;

            if (Main.Instance.SceneLoader.InAnimus)
            {
                Singleton<UiMain>.Instance.OnEnterAnimus(false);
            }
            else
            {
                Singleton<UiMain>.Instance.OnEnterMission();
            }
        }

        /// <summary>
        /// The loader reports whole percent, so 45 becomes 0.45.
        /// </summary>
        private void OnSceneLoaderProgress(int _progress)
        {
            Progress = _progress / 100.0f;
        }

        /// <summary>
        /// LoadingMissionDone opens the screen, which does nothing if it is already showing.
        /// LoadingFailed closes it at once.
        /// </summary>
        private void OnSceneLoaderStep(SceneLoader.ELoadingStep _step)
        {
            switch(_step)
            {
            case SceneLoader.ELoadingStep.LoadingMissionDone:
                Open();
                break;

            case SceneLoader.ELoadingStep.LoadingFailed:
                Close(false);
                break;

            case SceneLoader.ELoadingStep.AllDone:
                if (Main.Instance.SceneLoader.InAnimus)
                {
                    Main.Instance.StartCoroutine(PreloadAnimusAndClose());
                }
                else
                {
                    // This handler is removed again in OnMissionStateChanged once WaitingForGo is
                    // reached.
                    Singleton<MissionManager>.Instance.OnMissionStateChanged += OnMissionStateChanged;
                }
                break;
            }
        }

        private void OnMissionStateChanged(global::Mission.EMissionState _state)
        {
            if (_state == global::Mission.EMissionState.WaitingForGo)
            {
                ActivateWaitForTap();
                // Unsubscribing keeps later state changes, and later AllDone steps, from stacking
                // handlers or re-entering WaitForTap.
                Singleton<MissionManager>.Instance.OnMissionStateChanged -= OnMissionStateChanged;
            }
        }

        private void ActivateWaitForTap()
        {
            // The tap prompt plays and the widget shows its wait state. Input is accepted from now
            // on.
            State = EState.WaitForTap;
            AudioManager.Instance.EventManager.OnTapToStartMission();

            if(m_screenDetails != null)
            {
                m_screenDetails.CurrentState = UILoadingScreenDetails.EState.WaitForTap;
            }
        }

        /// <summary>
        /// Only the call that binds the widget subscribes to the SceneLoader events, so they are
        /// subscribed once. If the widget exists but is not a UILoadingScreenDetails, nothing is
        /// bound and the next call retries.
        /// </summary>
        private void Init()
        {
            bool haveEverythingBeenInitialized = false;
            if (m_screenDetails == null)
            {
                haveEverythingBeenInitialized = false;

                UIBaseBehaviour uiLoadingBehaviour = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
                if (uiLoadingBehaviour != null)
                {
                    m_screenDetails = uiLoadingBehaviour as UILoadingScreenDetails;
                    if(m_screenDetails != null)
                    { 
                        m_screenDetails.OnTapScreen += OnTapScreen;

                        m_screenDetails.OnScreenClosed += OnScreenClosed;

                        haveEverythingBeenInitialized = true;
                    }
                }
            }

            if (haveEverythingBeenInitialized == true)
            {
                Main.Instance.SceneLoader.OnStep += OnSceneLoaderStep;
                Main.Instance.SceneLoader.OnProgress += OnSceneLoaderProgress;

                IsInitialized = true;
            }
        }
    }
}
