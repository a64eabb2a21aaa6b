/*
 * Runs the loading screen shown while a mission scene loads and while asset bundles are downloaded
 * into the cache. Its UI lives in a separate additive scene, so UpdateFrame keeps calling Init
 * until that scene has loaded and its details widget is found, then opens it once. Open subscribes
 * to the scene loader's step and progress events and disables bundle auto-unloading; Close
 * reverses both, and the widget's closed callback then tears the scene down. When loading ends,
 * the screen either preloads for the Animus and closes, or waits for WaitingForGo and a tap that
 * starts the mission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Audio;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using FensaZa;
using FensaZa.AssetBundles;
using FensaZa.Communication;
using FensaZa.Provider;
using AcierProtocol;
using AssetBundleData;
using SharedBaseLib.Core;
using SharedBaseLib.System.Cache;
using SolraDor;
using SolraDor.Helpers;
using SolraDor.Utils;
using UnityEngine;
using Application = UnityEngine.Application;
using Item = SharedBaseLib.System.Cache.Item;

namespace Assets.Scripts.Mission.UI
{
    /// <summary>
    /// The constructor stores itself in the static Instance, so the most recently constructed
    /// screen is the one every static accessor reaches.
    /// </summary>
    public class UIDownloadScreen : UIBase
    {
        private GameObject m_downloadScreenObject;
        private UIDownloadScreenDetails m_screenDetails;
        private AsyncOperation m_loadDownloadScreenOperation;
        private bool m_isAnimus;

        /// <summary>
        /// Screen-level state; any value other than Hide makes Tap and IsOnUi claim input, and
        /// Close only acts when the state is not Hide.
        /// </summary>
        public enum EState
        {
            Hide,
            Open,
            WaitForTap,
            FadeOut,
        }

        /// <summary>
        /// Starts true so the first frame on which Init succeeds opens the screen; ClearScene sets
        /// it false, so after a teardown nothing opens again until Open is called.
        /// </summary>
        private bool m_openAfterLoaded = true;
        public List<UIDownloadScreenDetails.ImagePackage> imagePackageList = new List<UIDownloadScreenDetails.ImagePackage>();

        public UIDownloadScreen()
        {
            Instance = this;
        }

        public bool ImageLoadingDone { get; set; }

        public override bool InitiallyVisible { get { return false; } }

        public static UIDownloadScreen Instance { get; private set; }

        public static bool IsLoadedAndFullyVisible { get { return Instance.IsSceneLoaded && Instance.Details.FullyVisible; } }

        public EState State { get; private set; }

        public string ProgressValue { get; set; }

        /// <summary>
        /// Also reports hidden before Init has found the details widget.
        /// </summary>
        public bool IsHidden { get { return m_screenDetails == null || !m_screenDetails.gameObject.activeInHierarchy; } }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.DownloadScreen; } }
        public override UIBaseBehaviour Details { get { return m_screenDetails; } }
        public override UIRoot UIMainRoot { get { return m_downloadScreenObject != null ? m_downloadScreenObject.GetComponent<UIRoot>() : null; } }

        /// <summary>
        /// Reached from OnMissionStateChanged once the mission is WaitingForGo; from here only
        /// OnTapScreen can start the mission.
        /// </summary>
        public void WaitForTap()
        {
            State = EState.WaitForTap;

            AudioManager.Instance.EventManager.OnLeaveDownloadScreen();
            AudioManager.Instance.EventManager.OnTapToStartMission();

            if (m_screenDetails != null)
                m_screenDetails.CurrentState = UIDownloadScreenDetails.EState.WaitForTap;
        }

        /// <summary>
        /// Init is retried every frame because it only succeeds once the additive UI scene has
        /// finished loading. OpenNow then runs on the first initialized frame and the flag is
        /// cleared so it isn't repeated.
        /// </summary>
        public override void UpdateFrame(float _deltaTime)
        {
            if (!IsInitialized)
                Init();

            if (IsInitialized)
            {
                if (!m_openAfterLoaded)
                    return;

                OpenNow();
                m_openAfterLoaded = false;
            }
        }

        public override void SetVisible(bool _value)
        {
        }

        public override void OnMissionLoaded()
        {
        }

        public override void OnMissionUnloaded()
        {
        }

        /// <summary>
        /// Whenever the screen is not hidden, every tap is reported as handled here.
        /// </summary>
        public override bool Tap(SolraDor.Messenger.TapEvent _gesture)
        {
            return (State != EState.Hide);
        }

        public override bool IsOnUi(Vector2 _position)
        {
            return (State != EState.Hide);
        }

        /// <summary>
        /// When the UI root already exists the screen opens at once; otherwise m_openAfterLoaded
        /// leaves opening to UpdateFrame once Init succeeds.
        /// </summary>
        public void Open()
        {
            if (State != EState.Open)
            {
                m_openAfterLoaded = true;
                if (UIMainRoot != null)
                    OpenNow();

                IsActive = true;

                // Auto-unloading stays off from here until Close turns it back on, and the two
                // scene loader handlers stay subscribed for the same span.
                AssetBundleManager.Instance.AutoUnloadEnabled = false;
                Main.Instance.SceneLoader.OnStep += OnSceneLoaderStep;
                Main.Instance.SceneLoader.OnProgress += OnSceneLoaderProgress;
            }
        }

        private void OnSceneLoaderProgress(int _progress)
        {
            ProgressValue = string.Format("{0}", _progress.ToString());
        }

        private void OnSceneLoaderStep(SceneLoader.ELoadingStep _step)
        {
            switch (_step)
            {
            case SceneLoader.ELoadingStep.LoadingMissionDone:
                ProgressValue = string.Empty;
                m_screenDetails.CurrentState = UIDownloadScreenDetails.EState.LoadingMission;
                // Recorded at this step so the AllDone case below can choose its path.
                m_isAnimus = Main.Instance.SceneLoader.CurrentMissionDescription != null && Main.Instance.SceneLoader.CurrentMissionDescription.MissionType == EMissionType.Animus;
                break;
            case SceneLoader.ELoadingStep.AllDone:
                ProgressValue = string.Empty;
                // Three outcomes. With no mission main, or in editor mode, the screen preloads for
                // the Animus and closes itself. For a normal mission it waits for WaitingForGo.
                // For an Animus mission nothing is subscribed here and the screen stays open.
                if (MissionManager.Instance.MissionMain == null || Main.Instance.BuildDefinition.EditorMode)
                {
                    Main.Instance.StartCoroutine(PreloadAnimusAndClose());
                }
                else if (!m_isAnimus)
                {
                    MissionManager.Instance.OnMissionStateChanged += OnMissionStateChanged;
                }
                break;
            }
        }

        private IEnumerator PreloadAnimusAndClose()
        {
            yield return Main.Instance.StartCoroutine(UILoadingScreen.Instance.PreloadForAnimus());
            Close(true);
        }

        private void OnMissionStateChanged(global::Mission.EMissionState _state)
        {
            if (_state == global::Mission.EMissionState.WaitingForGo)
            {
                WaitForTap();
                // The handler removes itself after the first WaitingForGo, so it fires at most
                // once per subscription.
                MissionManager.Instance.OnMissionStateChanged -= OnMissionStateChanged;
            }
        }

        /// <summary>
        /// Builds the list of bundles missing from the cache from two sources: every game database
        /// bundle, and each scene bundle at the current quality that is in the startup preload set.
        /// It returns null, not an empty list, when nothing is missing.
        /// </summary>
        public BBList<AssetBundleInfo> GetPreloadBundles(global::Database.GameDB _db)
        {
            HashSet<AssetBundleInfo> bundles = _db.GetAssetBundleInfos();
            BBList<AssetBundleInfo> infos = null;

            foreach (AssetBundleInfo toPreload in bundles)
            {
                string url = GameFolders.GetAcierDataURL(Main.Instance.BaseURL, toPreload.URL);
                // No cache entry exists at this bundle's build number. Every entry the cache still
                // returns for the URL under build number 0 is removed, one lookup at a time,
                // before the bundle is queued.
                if (Manager.Instance.GetEntry(url, (uint)toPreload.BuildNumber, true) == null)
                {
                    Item oldEntry = Manager.Instance.GetEntry(url, 0u, true);
                    while (oldEntry != null)
                    {
                        Manager.Instance.Remove(oldEntry);
                        oldEntry = Manager.Instance.GetEntry(url, 0u, true);
                    }
                    if (infos == null)
                        infos = new BBList<AssetBundleInfo>();

                    infos.Add(toPreload);
                }
            }

            BBDictionary<string, SceneAssetBundle> sceneDic = Main.Instance.Startup.SceneDictionary;
            foreach (KeyValuePair<string, SceneAssetBundle> item in sceneDic)
            {
                AssetBundleInfo info =
                    item.Value.GetAssetBundleInfos(Main.Instance.Startup.Quality);
                string url = GameFolders.GetAcierDataURL(Main.Instance.BaseURL, info.URL);
                bool toBePreloaded = Main.Instance.Startup.PreloadBundles.Contains(info);
                // Scene bundles outside the startup preload set are never added, even when they
                // are uncached.
                if (toBePreloaded && Manager.Instance.GetEntry(url, (uint) info.BuildNumber, false) == null)
                {
                    if (infos == null)
                        infos = new BBList<AssetBundleInfo>();

                    infos.Add(info);
                }
            }

            if (infos != null)
                infos.Sort((a, b) => b.Type.CompareTo(a.Type));

            return infos;
        }

        /// <summary>
        /// Resolves the location set to a scene name through the early access mapping. Returns a
        /// one-element list when that scene's bundle isn't cached at its build number, otherwise
        /// null.
        /// </summary>
        public BBList<AssetBundleInfo> GetSceneBundles(LocationSet _set)
        {
            LocationUnlockMappings.Entry mapping = EarlyAccessHelpers.GetMapping(_set.era, _set.region, _set.mood);
            string sceneToLoad = mapping.sceneName;

            BBList<AssetBundleInfo> infos = null;

            AssetBundleInfo sceneInfo = Main.Instance.Startup.GetSceneBundle(sceneToLoad);

            string url = GameFolders.GetAcierDataURL(Main.Instance.BaseURL, sceneInfo.URL);
            if (Manager.Instance.GetEntry(url, (uint)sceneInfo.BuildNumber, false) == null)
            {
                if (infos == null)
                    infos = new BBList<AssetBundleInfo>(1);

                infos.Add(sceneInfo);
            }

            return infos;
        }

        /// <summary>
        /// Sends every database bundle flagged EnforceLoading to the network provider in a single
        /// request. It then yields a frame at a time until the callback has delivered a result that
        /// reports completion.
        /// </summary>
        public IEnumerator PrepareBundles()
        {
            AssetBundleProviderInput input = new AssetBundleProviderInput
            {
                AssetBundles = new BBHashSet<AssetBundleInfo>()
            };

            HashSet<AssetBundleInfo> bundles = Main.Instance.GameDB.GetAssetBundleInfos();
            foreach (AssetBundleInfo toPreload in bundles)
            {
                if (toPreload.EnforceLoading)
                    input.AssetBundles.Add(toPreload);
            }

            QueryResult queryResult = null;

            NetworkProvider.Instance.Request<AssetBundleProviderResult>(
                (_result, _type) =>
                queryResult = _result,
                input
                );

            while (queryResult == null ||
                   !queryResult.IsCompleted)
                yield return 0;
        }

        /// <summary>
        /// Cached entries add their full size to the total and their unfinished bytes to the
        /// remainder; uncached bundles add their manifest file size to both. Example: a cached
        /// entry of 50 MB with 20 MB present and an uncached 10 MB bundle give a total of 60 MB and
        /// 40 MB remaining. _infos must not be null.
        /// </summary>
        public void GetTotalSizes(BBList<AssetBundleInfo> _infos, ref ulong _totalSize, ref ulong _remainingSize)
        {
            _totalSize = 0;
            _remainingSize = 0;

            for (int i = 0; i < _infos.Count; i++)
            {
                AssetBundleInfo bi = _infos[i];
                string url = GameFolders.GetAcierDataURL(Main.Instance.BaseURL, bi.URL);
                Item entry = Manager.Instance.GetEntryUnsafe(url, (uint)bi.BuildNumber);
                if (entry != null)
                {
                    _remainingSize += entry.Size - entry.CurrentSize;
                    _totalSize += entry.Size;
                }
                else
                {
                    _totalSize += (ulong)bi.AssetBundleFileSize;
                    _remainingSize += (ulong)bi.AssetBundleFileSize;
                }
            }
        }

        /// <summary>
        /// Downloads the bundles one after another, in list order, and stops at the first failure
        /// with ErrorState describing it. _onDoneCallback runs in every case, including the disk
        /// space error and an empty list.
        /// </summary>
        public IEnumerator DownloadData(BBList<AssetBundleInfo> _infos, Action _onDoneCallback = null)
        {
            ShowWidget(UIDownloadScreenDetails.EState.LoadingData);

            ErrorState = null;

            ulong totalSize = 0;
            ulong remainingSize = 0;

            GetTotalSizes(_infos, ref totalSize, ref remainingSize);

            // Free space is compared against the full total, not the remaining bytes, so partly
            // cached bundles still count in full.
            if (totalSize > SharedMain.GetFreeDiskSpace())
            {
                ErrorState = new ErrorState();
                ErrorState.ErrorCode = ErrorCode.NotEnoughDiskspace;
                ErrorState.ErrorGroup = ErrorCategory.BundleError;
            }
            else if (_infos.Count > 0)
            {
                AssetBundleInfo bundle = null;
                float currentSize = 0;

                SimpleDelegate.CallbackFunction handler =
                    _objects =>
                    {
                        ShowWidget(UIDownloadScreenDetails.EState.LoadingData);
                        // Shows whole megabytes left: total, minus the manifest sizes of finished
                        // bundles, minus _objects[1] cast to uint, divided by 1,000,000 and
                        // truncated. Example: a total of 30,000,000, 10,000,000 already finished
                        // and _objects[1] = 5,000,000 shows "15".
                        ProgressValue = string.Format("{0}", (int)(((float)totalSize - currentSize - (uint)_objects[1]) / 1000000f));
                    };
                Manager.Instance.ProgressDelegate.Add(handler);

                // Sound counts as ready unless the list holds a sound bundle. In that case it
                // becomes ready again once any non-sound bundle downloads without error.
                IsSoundReady = true;

                foreach (AssetBundleInfo bi in _infos)
                {
                    if (bi.Type == AssetBundleInfo.EType.Sound)
                    {
                        IsSoundReady = false;
                        break;
                    }
                }

                BBList<AssetBundleInfo> infos = _infos;
                for (int i = 0; i < infos.Count; i++)
                {
                    bundle = infos[i];

                    string url = GameFolders.GetAcierDataURL(Main.Instance.BaseURL, bundle.URL);

                    DateTime start = DateTime.UtcNow;

                    // Waits for the cache to prepare the file, passing whether the bundle's build
                    // number is 0 and its expected file size.
                    yield return Main.Instance.StartCoroutine(Manager.Instance.PrepareFile(url, (uint)bundle.BuildNumber,
                        bundle.BuildNumber == 0, Manager.GetCacheItemType(bundle),
                        (ulong)bundle.AssetBundleFileSize));

                    DateTime end = DateTime.UtcNow;

                    // Success is judged only by the cache manager's LastError being empty after
                    // PrepareFile.
                    if (string.IsNullOrEmpty(Manager.Instance.LastError))
                    {
                        if (!IsSoundReady && bundle.Type != AssetBundleInfo.EType.Sound)
                            IsSoundReady = true;

                        TrackingManager.AddCDNTrackPoint(start, end, DateTime.UtcNow, url, bundle.AssetBundleFileSize, true);
                    }
                    else
                    {
                        TrackingManager.AddCDNTrackPoint(start, end, url, bundle.AssetBundleFileSize, true);

                        ErrorState errorState;
                        // Maps the cache's error reason onto an error code; any reason other than
                        // disk space or an integrity failure becomes BundleDownloadFailed.
                        switch (Manager.Instance.ErrorReason)
                        {
                        case Manager.EErrorReason.NoDiskSpace:
                            errorState = new ErrorState
                            {
                                ErrorCode = ErrorCode.NotEnoughDiskspace,
                                ErrorGroup = ErrorCategory.BundleError
                            };
                            break;
                        case Manager.EErrorReason.IntegrityCheckFailed:
                            errorState = new ErrorState
                            {
                                ErrorCode = ErrorCode.BundleDownloadCRCFailed,
                                ErrorGroup = ErrorCategory.BundleError
                            };
                            break;
                        default:
                            errorState = new ErrorState
                            {
                                ErrorCode = ErrorCode.BundleDownloadFailed,
                                ErrorGroup = ErrorCategory.BundleError
                            };
                            break;
                        }

                        // When the cache flags a possible connection issue, the reachability check
                        // on the new error state runs before it is published.
                        if (Manager.Instance.PotentialConnectionIssue)
                        {
                            yield return Main.Instance.StartCoroutine(errorState.DetermineReachabilityError(null));
                        }
                        ErrorState = errorState;
                        // Leaves the loop, so the remaining bundles are skipped, but the widget
                        // reset and handler removal after the loop still run.
                        break;
                    }

                    uint crc;
                    // The manifest hash is parsed as hex; if it doesn't parse, the CRC check is
                    // skipped for this bundle.
                    if (uint.TryParse(bundle.AssetBundleHash, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out crc))
                    {
                        Item entry = Manager.Instance.GetEntry(url, (uint)bundle.BuildNumber, true);
                        // The comparison is done as int, so a hash of "FFFFFFFF" parses to
                        // 4294967295 and is compared as -1. On a mismatch the entry is removed
                        // from the cache.
                        if (entry.CRC != (int)crc)
                        {
                            ErrorState = new ErrorState
                            {
                                ErrorCode = ErrorCode.BundleDownloadCRCFailed,
                                ErrorGroup = ErrorCategory.BundleError
                            };

                            Manager.Instance.Remove(entry);
                            break;
                        }
                    }

                    // Adds the finished bundle's manifest size, which the progress handler
                    // subtracts from the total.
                    currentSize += bundle.AssetBundleFileSize;
                }
                // Runs whether the loop finished or was left by break.
                ShowWidget(UIDownloadScreenDetails.EState.None);
                     
                ProgressValue = "0";
                Manager.Instance.ProgressDelegate.Remove(handler);
            }

            if (_onDoneCallback != null)
                _onDoneCallback();
        }

        public ErrorState ErrorState { get; set; }

        /// <summary>
        /// Assigns only on change, and needs m_screenDetails to be set.
        /// </summary>
        public void ShowWidget(UIDownloadScreenDetails.EState state)
        {
            if (m_screenDetails.CurrentState != state)
                m_screenDetails.CurrentState = state;
        }

        /// <summary>
        /// Tries Init once more; while the UI scene is still loading it returns and leaves State
        /// unchanged.
        /// </summary>
        private void OpenNow()
        {
            if (!IsInitialized)
                Init();

            if (!IsInitialized)
                return;

            State = EState.Open;

            if (m_screenDetails != null)
                m_screenDetails.Open();
        }

        /// <summary>
        /// Does nothing when already hidden. If the widget exists, its closed callback,
        /// OnScreenClosed, later runs ClearScene; otherwise ClearScene runs at once.
        /// </summary>
        public void Close(bool _delayed)
        {
            if (State != EState.Hide)
            {
                AssetBundleManager.Instance.AutoUnloadEnabled = true;
                Main.Instance.SceneLoader.OnStep -= OnSceneLoaderStep;
                Main.Instance.SceneLoader.OnProgress -= OnSceneLoaderProgress;

                State = EState.Hide;
                if (m_screenDetails != null)
                    m_screenDetails.Close(_delayed);
                else ClearScene();
            }
        }

        /// <summary>
        /// Taps only act in WaitForTap: the mission is started and the screen closes without delay.
        /// </summary>
        private void OnTapScreen()
        {
            if (State == EState.WaitForTap)
            {
                MissionManager.Instance.Go();
                AudioManager.Instance.EventManager.OnTapStartMission();
                Close(false);

                TutorialHelper.TrackIntroMissionStep();
            }
        }
        
        /// <summary>
        /// Called by the details widget once it has finished closing; the UI scene is torn down
        /// and, when the loader is in the Animus, the main UI is told to enter it.
        /// </summary>
        private void OnScreenClosed()
        {
            ClearScene();

            if (Main.Instance.SceneLoader.InAnimus)
                UiMain.Instance.OnEnterAnimus(true);
        }

        /// <summary>
        /// IsInitialized becomes true only when the scene has loaded and the registered widget of
        /// this screen's type is a UIDownloadScreenDetails. The tap and close handlers are attached
        /// at that moment.
        /// </summary>
        private void Init()
        {
            if (!IsInitialized)
            {
                if (LoadScene())
                {
                    bool initialized = false;

                    if (m_screenDetails == null)
                    {
                        initialized = false;

                        UIBaseBehaviour baseBehaviour = UIScreenWidgetManager.Instance.GetWidgetByType(ScreenWidgetType);
                        if (baseBehaviour != null)
                        {
                            m_screenDetails = baseBehaviour as UIDownloadScreenDetails;
                            if (m_screenDetails != null)
                            {
                                m_screenDetails.OnTapScreen += OnTapScreen;
                                m_screenDetails.OnScreenClosed += OnScreenClosed;
                                initialized = true;
                            }
                        }
                    }

                    if (initialized)
                        IsInitialized = true;
                }
            }
        }

        /// <summary>
        /// The additive load of the UIDownloadScreen scene starts on the first call, and the
        /// operation is kept. The method returns false until the load is done, then finds the root
        /// by the UIDownloadRoot tag and registers the download screen behaviours under it.
        /// </summary>
        private bool LoadScene()
        {
            if (m_loadDownloadScreenOperation == null)
                m_loadDownloadScreenOperation = Application.LoadLevelAdditiveAsync("UIDownloadScreen");

            if (m_loadDownloadScreenOperation != null && m_loadDownloadScreenOperation.isDone)
            {
                m_downloadScreenObject = GameObject.FindGameObjectWithTag("UIDownloadRoot");
                Singleton<UIScreenWidgetManager>.Instance.RegisterAllDownloadScreenBehaviours(UIMainRoot);
                return true;
            }
            return false;
        }

        public bool IsSceneLoaded { get { return m_downloadScreenObject != null; } }

        public bool IsSoundReady { get; private set; }

        /// <summary>
        /// Resets the operation, widget, flags and registrations, so the next Init loads the UI
        /// scene again from the start.
        /// </summary>
        private void ClearScene()
        {
            NGUITools.DestroyImmediate(m_downloadScreenObject);
            Main.Instance.RequestResourceUnload();

            m_openAfterLoaded = false;
            m_screenDetails = null;
            m_loadDownloadScreenOperation = null;
            Singleton<UIScreenWidgetManager>.Instance.UnRegisterAllDownloadBehaviours();
            IsInitialized = false;
            IsActive = false;
        }
    }
}
