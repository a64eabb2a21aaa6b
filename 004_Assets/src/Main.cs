using LORNEREX.Mobile.Net;

using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;

using Assets.Scripts;
using Assets.Scripts.LicenseCheck;
using Assets.Scripts.Native;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.Network.Session;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.Popup;
using static Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.ThemeManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.Database;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.Utilities.AutoUpdating;
using Assets.Scripts.Network.Shop;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.Audio;

using SolraDor.Debug;
using SolraDor.Debug.UI;
using SolraDor.Logging;
using SolraDor.Mission.Loading;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using SolraDor.Mission;

using AcierProtocol;
using Database;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SharedBaseLib.System.Cache;
using Assets.Scripts.Network.Useable;
using Assets.Scripts.UI;
using Resources = UnityEngine.Resources;

public class Main : SharedMain, INativeShopMessageHandler
{
	private delegate System.Collections.IEnumerator CoRoutineFnc();

	public Startup Startup { get; private set; }
	public Database.GameDB GameDB { get; private set; }
	public BuildDefinition BuildDefinition { get; private set; }
	public SceneLoadingProvider SceneLoadingProvider { get; private set; }
	public MissionLoaderProvider MissionLoaderProvider { get; private set; }
	public Assets.Scripts.Mission.SceneLoader SceneLoader { get; private set; }
	public AcierProtocol.QualitySettings QualitySettings { get; private set; }
	public string SignedData { get; private set;}
	public string Signature { get; private set; }
	public bool LowMemoryDevice { get; private set; }
	public bool FacebookAchievementsEnabled { get; private set;}
	public bool ShowLowEndDeviceWarning { get; private set;}
	public bool FacebookEnabled { get; private set;}
	public bool SupportEnabled { get; private set;}
	public bool AdColonyEnabled { get; private set;}
	public bool UplayEnabled { get; private set; }
	public bool WeiboEnabled { get; private set; }
	
	private const string m_singletonName = "__Main";
	protected string m_StoreURL = @"http://backend.example:8330/rest-1.0-SNAPSHOT-ha-group-trunk/acier/v1/api";
	protected string m_LocalhostURL = @"http://localhost:8080/rest-1.2-SNAPSHOT/acier/v1/api";

	private bool m_HaveStoragePermission = false;
	private static bool m_ExternalStoragePopupShown = false;
	private ErrorState m_errorState = null;
	private LicenseCheckBase m_licenseCheckBase = null;
	protected bool m_UseLocalHost = false;
	private System.DateTime m_lastCheckedDateTime = System.DateTime.UtcNow;
	
	protected override void Awake()
	{
	}

	public bool VrEnabled { get { return false;}}

	public PerformanceTracker PerformanceTracker { get; private set; }

	private bool m_isInitializeStartupCompleted = false;

	private InterruptHandler m_interruptHandler = null;

	public CameraCustomAnimationHelper CameraCustomAnimationHelper { get; set; }

	private static Main _instance = null;

	public string BaseURL { get; private set; }

	public static bool ProfilingDetailed = false;
	public static bool ShowConfidentialWarning = false;
	public static bool OverwriteAnimusMissionLock = false; // force unlock animus missions

	protected System.DateTime m_StartTime = System.DateTime.UtcNow;
	public static Database.GameDB SafeGameDb 
	{
		get { return Instance.GameDB; }
	}

	public static bool IsInitialized
	{
		get { return _instance != null; }
	}
	
	public static Main Instance
	{
		get
		{
			if (_instance == null && !SharedMain.IsShuttingDown)
			{
				GameObject mainGameObject = GameObject.Find(m_singletonName);
				if (mainGameObject == null)
				{
					mainGameObject = new GameObject(m_singletonName);
				}
				_instance = mainGameObject.AddComponentIfNotExist<Main>();
			}
			return _instance;
		}
	}
	
	public static bool HasInstance
	{
		get { return (_instance != null);}
	}

	public LicenseCheckBase LicenseChecker
	{
		get
		{
			if (m_licenseCheckBase == null)
			{
				m_licenseCheckBase = new LicenseCheckIOS();
			}
			return m_licenseCheckBase;
		}
	}

	public MATManager MATManager { get; private set; }
	public ClientAchievementsManager ClientAchievementsManager { get; private set; }
	public FlurryAnalyticsManager FlurryManager { get; private set; }
	public IShopDataStore ShopDataStore { get; private set; }
	public bool IsNetworkEnabled { get; private set; }
	public global::LORNEREX.Mobile.Net.WebProxyMonitor WebProxyManager { get; private set; }

	private static string kExpectedUnityEditorVersion = "5.2.3p1";

	public void OnApplicationQuit()
	{
		saveSessionTrack();
		SharedMain.IsShuttingDown = true;
	}

	private void OnApplicationFocus(bool focus)
	{
		DevicePermissionHelper.OnApplicationPause(!focus);
		
		if (m_isInitializeStartupCompleted == false)
		{
			return;
		}

		InControl.InputManager.ClearInputState();


		OnApplicationPause(!focus);
	}
	
	public void OnApplicationPause(bool _pause)
	{
		if (m_isInitializeStartupCompleted == false)
		{
			return;
		}

		InControl.InputManager.ClearInputState();

		if (AdColonyManager.HasTriggeredAdColonyVideo == true)
		{
			return;
		}

		if (UIDownloadScreen.IsLoadedAndFullyVisible == false)
		{
			if (m_interruptHandler == null) 
			{
				m_interruptHandler = new InterruptHandler();
			}
			m_interruptHandler.OnPause(_pause);
		}
		
		if (_pause == true)
		{
			saveSessionTrack();
		}
		else
		{
			m_trackSend = false;
			m_StartTime = System.DateTime.UtcNow;
			if (PerformanceTracker != null)
			{
				PerformanceTracker.Restart();
			}
		}
	}

	#region DbAndIO

	protected bool m_trackSend = false;

	protected void saveSessionTrack()
	{
		if (m_trackSend == true)
		{
			return;
		}
		TrackingManager.AddSessionTrackPoint(m_StartTime, System.DateTime.UtcNow, true);
		m_trackSend = true;
	}

	#endregion	
	
	public void DisablePostprocessing()
	{
		GameObject PostprocessingGCnt = GameObject.Find("Postprocessing");
		if (PostprocessingGCnt != null)
		{
			PostprocessingSettings[] ppSettings = PostprocessingGCnt.GetComponentsInChildren<PostprocessingSettings>(true);
			foreach (PostprocessingSettings a_ppSettings in ppSettings)
			{
				a_ppSettings.gameObject.SetActive(false);
				Camera mainCamera = Camera.main;
				if (mainCamera != null)
				{
					Rendering.RefreshPostEffects(mainCamera);
				}
				CombinedPostEffect combinedPostEffect = mainCamera != null ? mainCamera.GetComponent<CombinedPostEffect>() : null;
				if (combinedPostEffect != null)
				{
					combinedPostEffect.Refresh(false);
				}
			}
		}
	}

	public void OnLevelWasLoaded(int _sceneIndex)
	{
		string sceneName = Application.loadedLevelName;
		SceneLoader.OnLevelWasLoaded(sceneName);
		
		UiMain.Instance.OnLevelWasLoaded();
	}
	
	#region ResourceUnloading
	private float m_resourceUnloadRequestedTime;
	private bool m_resourceUnloadedRequested = false;
	public void RequestResourceUnload()
	{
		m_resourceUnloadedRequested = true;
		m_resourceUnloadRequestedTime = Timer.Instance.realTime;
	}
	private IEnumerator ResourceUnloadAsynch()
	{
		AsyncOperation op = null;
		while(true)
		{
			if (m_resourceUnloadedRequested == false)
			{
				yield return StartCoroutine(Timer.WaitForSecondsUnscaled(2.1f));
			}
			else
			{
				float deltaRealTime = Timer.Instance.realTime - m_resourceUnloadRequestedTime;
				if (deltaRealTime > 2.1f)
				{
					m_resourceUnloadedRequested = false;
					op = Resources.UnloadUnusedAssets();
					while(op.isDone == false)
					{
						yield return 0;
					}
				}
			}
			yield return 0;
		}
	}
	#endregion
	public void OnDestroy()
	{
		SharedMain.IsShuttingDown = true;
		EveryplayManager.Uninitialize();
		MissionManager.Shutdown();
		UiMain.Shutdown();
		DefinitionManager.Shutdown();
		
		_instance = null; // Forget singleton on destroy to allow deleting/recreating it
	}

	#region Startup

	public static string LoadSavedDataPath()
	{
		return SharedBaseLib.Storage.SavedDataDir.GetPath();
	}

	public void Start()
	{
		StartCoroutine(Co_Initialize_Startup());
	}
	
	private IEnumerator Co_Initialize_Startup()
	{
		Timer.Initialize();
		Timer.Instance.smoothFactor = 0.17f;
		this.BuildDefinition = new BuildDefinition();
		Debug.Log(@"Starting up ACID - FRODO");

		yield return StartCoroutine(DevicePermissionHelper.Co_Initialize_Startup());

		base.AndroidExternalStorage = new AndroidExternalStorage();

		base.Awake();
		m_HaveStoragePermission = NativeTools.HaveStoragePermission;
		EveryplayManager.EnableEveryplaySettings(false);
		SetupNetwork();
		
		LowMemoryDevice = SystemInfo.systemMemorySize < 800 || SystemInfo.maxTextureSize < 4096;
		ValidateUnityEditorVersion();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Profiling.Start("Main::Start()", float.MaxValue);
		
		Rendering rendering = this.gameObject.AddComponentIfNotExist<Rendering>();
		
		SharedBaseLib.System.Main.InitOnDemand();
		
		LayerPresets.Init();
		
		SceneLoader = new Assets.Scripts.Mission.SceneLoader();
		
		BBCollectionsTracker.Enabled = BuildDefinition.EnableCollectionTracker;
		
		StatTypes.Initialize();
		DefinitionManager.Initialize();
		StateMachines.InitStateMachines();
		UiMain.Initialize();
		
		EffectManager.Instance.Init();
		
		Handheld.PlayFullScreenMovie("ValdemexLogo_AC4.mp4", Color.black, FullScreenMovieControlMode.Hidden); 			
		Startup = gameObject.AddComponentIfNotExist<Startup>();
		WebProxyManager = this.gameObject.AddComponentIfNotExist<global::LORNEREX.Mobile.Net.WebProxyMonitor>();

		PushNotificationsProvider.Init();
		FacebookManager.AutoInit();
		InputHandler.FindOrCreate<AcierInputHandler>(transform);

		Profiling.Stop();

		PerformanceTracker = this.gameObject.AddComponentIfNotExist<PerformanceTracker>();
		PerformanceTracker.Restart();

		StartCoroutine(ResourceUnloadAsynch());
		StartCoroutine(Co_Initialize_PrepareStartup());
		m_isInitializeStartupCompleted = true;

		yield return null;
	}
	
	private static void SetupNetwork()
	{
		using (Stream pinSetData = new MemoryStream(((TextAsset)Resources.Load("Pinsets")).bytes))
		{
			CertificateValidator.Enregister(new HostPinsetStore(pinSetData));
		}
		
		CertificateValidator.Enregister(new OverrideCertificatePolicyErrors((string hostname, X509Certificate certificate, X509Chain chain, CertificatePolicyErrors certificatePolicyErrors) =>
		{
			CertificatePolicyErrors errors = 0;

			if ((certificatePolicyErrors & CertificatePolicyErrors.RemoteCertificateChainErrors) != 0)
			{
				X509ChainStatusFlags status = 0;
				for (int i = 0, c = chain.ChainStatus.Length; i < c; ++i)
				{
					status |= chain.ChainStatus[i].Status;
				}

				if (status == 0) // no error at all, shouldn't happen since no policy error reported
				{
					errors |= CertificatePolicyErrors.RemoteCertificateChainErrors;
				}
				else if ((int)status == ((int)X509ChainStatusFlags.PartialChain | (int)X509ChainStatusFlags.RevocationStatusUnknown | (int)X509ChainStatusFlags.OfflineRevocation)) // error only on partial chain and revokation status
				{
					bool valid = true;
					foreach (X509ChainElement element in chain.ChainElements)
					{
						for (int i = 0, c = element.ChainElementStatus.Length; i < c; ++i)
						{
							switch (element.ChainElementStatus[i].Status)
							{
								case X509ChainStatusFlags.RevocationStatusUnknown:
								case X509ChainStatusFlags.OfflineRevocation:
									break;

								default:
									valid = false;
									break;
							}
							if (!valid) 
								break;
						}
						if (!valid) 
							break;
					}

					if (valid) // only revocation status errors for ALL certificates. we can accept it
					{
						errors |= CertificatePolicyErrors.RemoteCertificateChainErrors;
					}
				}
			}

			return errors;
		}));
	}
	#endregion
	
	#region Debugmenu creation
	private CoRoutineFnc m_currentStartupCo = null;

	private void SetAndStartCoroutine(CoRoutineFnc _fnc)
	{
		m_currentStartupCo = _fnc;
		if (m_currentStartupCo != null)
		{
			StartCoroutine(m_currentStartupCo());
		}
	}
	
	private DebugMenu m_debugMenu = null;
	private bool m_menusAdded = false;
	private int m_lastTouch = 0;

	#region Managment
	private void CreateDebugMenu()
	{
		// create debug menu
		m_debugMenu = DebugMenu.Create(transform);
		
		// add all the additional menus that should be shown all the time
		DebugMenuGeneral debugMenuGeneral = m_debugMenu.Register<DebugMenuGeneral>();
		m_debugMenu.Register<DebugMenuRendering>();
		
		List<string> defines = new List<string>();
		defines.Add("UNITY_SHIPPING");
		defines.Add("UNITY_PRO_LICENSE");
		debugMenuGeneral.RegisterModule("UnityAcier", defines.ToArray());
		
		debugMenuGeneral.RegisterToggleListener(DebugMenuGeneral.EExternalToggle.eNetworkLogState, delegate(bool value)
		{
			SharedNetworkDataStore.s_LogNetworkResults = value;
		});
	}
	
	/// <summary>
	/// A camera object set up as the game's cameras are: tagged as the main camera, with the
	/// vignette post effect the effects drive.
	/// </summary>
	public GameObject CreateSharedCamera()
	{
		GameObject cameraGO = new GameObject("SharedCamera");
		cameraGO.tag = "MainCamera";
		cameraGO.AddComponent<Camera>();
		cameraGO.AddComponent<Vignette>();
		return cameraGO;
	}

		override protected void FixFilePermissionsImpl(string _fn)
	{
		try
		{
			base.FixFilePermissionsImpl(_fn);
		}
		catch (System.Exception)
		{
		}
	}

	override protected ulong GetFreeDiskspaceImpl() 
	{
		return NativeTools.GetFreeDiskspace();
	}

	private void CreateAdditionalDebugMenus()
	{
		if (m_debugMenu != null && !m_menusAdded)
		{
			m_debugMenu.Register<DebugMenuInput>();
			m_debugMenu.Register<DebugMenuDisabler>();
			m_debugMenu.Register<DebugMenuCamera>();
			m_debugMenu.Register<SolraDor.Debug.UI.DebugMenuMission>();
			m_debugMenu.Register<SolraDor.Debug.UI.DebugMenuAnimation>();
			m_debugMenu.Register<SolraDor.Debug.UI.DebugMenuLogic>();
			m_debugMenu.Register<SolraDor.Debug.UI.DebugMenuCombat>();
			m_debugMenu.Register<SolraDor.Debug.UI.DebugMenuSystem>();
			m_debugMenu.Register<SolraDor.Debug.UI.DebugMenuVersion>().Initialize(BuildDefinition);
			m_debugMenu.Register<DebugMenuPlayerProfile>();
			m_debugMenu.Register<DebugMenuMail>();

			m_debugMenu.Register<DebugMenuGimpliEvents>();
			
			m_menusAdded = true;
		}
	}
	#endregion
	#endregion
	
	private IEnumerator Co_Initialize_PrepareStartup()
	{
		LocalStorage.Initialize();

		if (LocalStorage.Instance.VersionIncrease == true)
		{
			Manager.Instance.Clear();
		}

		WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
		if (TrackingManager.Initialized == false)
		{
			TrackingManager.InitAsync();
		}
		while (TrackingManager.Initialized == false)
		{
			yield return endOfFrame;
		}

		while (UiMain.Instance.UISharedRoot == null)
		{
			yield return endOfFrame;
		}
		UIDownloadScreen.Instance.Open();
		while (UIDownloadScreen.Instance.IsSceneLoaded == false || UIDownloadScreen.Instance.Details.FullyVisible == false)
		{
			yield return endOfFrame;
		}

		if (retinaProAtlasController.sharedInstance != null)
		{
			retinaProAtlasController.sharedInstance.refreshAll();
		}

		UIScreenManager.Instance.Initialize();
		
		while (UIDownloadScreen.Instance.IsInitialized == false)
		{
			yield return endOfFrame;
		}

		SetAndStartCoroutine(Co_PrepareStartup);
	}
	
	private IEnumerator Co_PrepareStartup()
	{
		m_errorState = null;
		
		yield return StartCoroutine(RetrieveDiscoveryService());
		if (m_errorState != null)
		{
			yield return StartCoroutine(ShowErrorPopup(m_errorState));
			yield break;
		}
		
		yield return StartCoroutine(DoStaticRequests());
		if (m_errorState != null)
		{
			yield return StartCoroutine(ShowErrorPopup(m_errorState));
			yield break;
		}
		
		yield return StartCoroutine(RetrieveQualitySettings());
		if (m_errorState != null)
		{
			yield return StartCoroutine(ShowErrorPopup(m_errorState));
			yield break;
		}
		
		if (QualitySettings != null)
		{
			if (LocalStorage.Instance.AssetBundlesQuality != null &&  LocalStorage.Instance.AssetBundlesQuality != QualitySettings.assetBundleQuality)
			{
				Manager.Instance.Clear();
			}
			LocalStorage.Instance.AssetBundlesQuality = QualitySettings.assetBundleQuality;
		}
		
		GameObject provider = new GameObject("AsyncProvider");
		provider.transform.parent = this.transform;
		FensaZa.NetworkProvider.Instance.Initialize(provider, BaseURL);
		SceneLoadingProvider = FensaZa.NetworkProvider.Instance.RegisterProvider<SceneLoadingProvider>(provider);
		MissionLoaderProvider = FensaZa.NetworkProvider.Instance.RegisterProvider<MissionLoaderProvider>(provider);
		
		yield return StartCoroutine(DoLicenseCheckRequest());
		if (m_errorState != null)
		{
			yield return StartCoroutine(ShowErrorPopup(m_errorState));
			yield break;
		}
		
		yield return StartCoroutine(DoAccountRequests());
		if (m_errorState != null)
		{
			yield return StartCoroutine(ShowErrorPopup(m_errorState));
			yield break;
		}

		yield return StartCoroutine(Co_SupiciousAppVersionCheck());

		WeiboManager.Init();
		SetAndStartCoroutine(Co_InitGameData);
	}

	private IEnumerator Co_SupiciousAppVersionCheck()
	{
		bool showPirateWarning = StateManager.Instance.ProfileManager.Profile.pirate;

		if (showPirateWarning)
		{
			bool wait = true;
			UIErrorHelper.ShowSupiciousAppVersionCheck(delegate()
				{
					wait = false;
				});
			while (wait)
			{
				yield return 0;
			}
		}
	}
	
	private IEnumerator Co_InitGameData()
	{
		if (!m_HaveStoragePermission)
		{
			ShowStoragePermissionMessage();
		}

		while (!m_HaveStoragePermission)
		{
			yield return null;
		}

		// Retrieve game data, translation, goodies and remote config
		yield return StartCoroutine(Startup.FetchData(BaseURL));
		
		if (string.IsNullOrEmpty(Startup.LastError) == false)
		{
			ErrorState errorState = new ErrorState
			{
				ErrorCode = ErrorCode.StartupDataFailed,
				ErrorGroup = ErrorCategory.AcierStartupErrors
			};
			
			if (Startup.PotentialConnectionIssue)
			{
				yield return StartCoroutine(errorState.DetermineReachabilityError(null));
			}

			yield return StartCoroutine(ShowErrorPopup(errorState));
			yield break;
		}

		ClientAchievementsManager = new ClientAchievementsManager(gameObject.name);

		if (MATManager.IsMATAvailable)
		{
			MATManager = gameObject.AddComponentIfNotExist<MATManager>();
		}

		if (AdColonyManager.IsAvailable) 
		{
			AdColonyManager.Instance.Init();
		}

		EveryplayManager.Initialize();
		
		GameDB = Startup.GameDB;
		
		//setup localization and game IDs
		SetAndStartCoroutine(Co_AsyncStartup);
	}
	
	private IEnumerator Co_AsyncStartup()
	{
		//we rely on these being singletons because several classes access them during their startup, so they have to be available at this time.
		
		// Create debug menu
		CreateAdditionalDebugMenus();

		yield return StartCoroutine(LocalizationManager.Instance.ChangeLanguageAsync(Startup.Translation));
		yield return new WaitForEndOfFrame(); // 1 more frame for IEnumerator Localize::InitAsync() to finish
		
		//setup game IDs
		if(!GlobalGameIDs.IsAvailable)
		{
			GlobalGameIDs.Initialize();
			GlobalGameIDs.Instance.InitializeIDs(GameDB);
		}
		
		//Build indices for local storage of items and missions
		if (LocalStorage.IsAvailable)
		{
			LocalStorage.Instance.BuildIndices();
		}

		StateManager.Instance.EventManager.ForceUpdate();

		EventFlavorThemeManager flavorMgr = (EventFlavorThemeManager)StateManager.Instance.EventManager.GetEventManger(EEventType.Event_Flavor);
		bool pirateThemActivated = flavorMgr.IsThemeEnabled(ThemesManager.EFlavorTheme.Pirate);
		StateManager.Instance.ThemesManager.ActiveTheme = pirateThemActivated ? ThemesManager.EFlavorTheme.Pirate : ThemesManager.EFlavorTheme.None;

		StateManager.Instance.AchievementsManager.InitStatics();

		StateManager.Instance.PersistentStateManager.Initialize();

		StateManager.Instance.CodexManager.Initialize();

		yield return new WaitForEndOfFrame(); // wait for ChangeOSTheme

		// show warning on low end devices
		if (ShowLowEndDeviceWarning)
		{
			if (LowMemoryDevice || QualitySettings.lowEndDeviceWarning)
			{
				bool wait = true;
				
				//wait for user interaction
				PopUpButtonConfiguration.ButtonPressHandler handler = delegate(object data)
				{
					wait = false;
					
					UIScreenManager.Instance.HideCurrentPopupScreen(null);
				};

				PopUpConfiguration cfg = new PopUpConfiguration
				{
					Heading = LocalizationManager.Instance.Get(StringId._5715),
					Aligntarget = UIPopup.EContentAlignTarget.Heading,
					ShowCloseButton = false,
					Data = new ErrorData
					{
						 Description = LocalizationManager.Instance.Get(StringId._8017)
					},
					Buttons = new PopUpButtonConfiguration[]
					{
						new PopUpButtonConfiguration
						{
							Label = LocalizationManager.Instance.Get(StringId._1780),
							OnButtonPressed = handler
						}
					}
				};

				UIScreenManager.Instance.ShowPopUpBareScreen(cfg);
				
				while (wait)
				{
					yield return 0;
				}
			}
		}
		
		if (!AudioManager.IsAvailable)
		{
		    //Initialize Audio Manager for MP game
		    AudioManager.Init();
		    AudioManager.Instance.EventManager.ConnectEvents();
		    AudioManager.Instance.Disabled = !BuildDefinition.AudioEnabled;
		}

		UiMain.Instance.SetUIReadyToUse();
		StateManager.Instance.NewsFeedManager.ProcessFetchedData();

		SetAndStartCoroutine(Co_DownloadData);
	}
	
	private IEnumerator Co_DownloadData()
	{
		BBList<AssetBundleData.AssetBundleInfo> bundles = UIDownloadScreen.Instance.GetPreloadBundles(GameDB);
		if (bundles != null)
		{
			yield return StartCoroutine(UIDownloadScreen.Instance.DownloadData(bundles, null));
			if (UIDownloadScreen.Instance.ErrorState != null)
			{
				yield return StartCoroutine(ShowErrorPopup(UIDownloadScreen.Instance.ErrorState));
				yield break;
			}
		}
		
		yield return StartCoroutine(UIDownloadScreen.Instance.PrepareBundles());
		
		UIScreenManager.Instance.PurgeManager();
		SetAndStartCoroutine(Co_LoadMission);
	}
	
	private IEnumerator Co_LoadMission()
	{
		while ((UIDownloadScreen.Instance.Details as UIDownloadScreenDetails).TweenActive)
		{
			yield return new WaitForSeconds(0.5f);
		}

		if (IsNetworkEnabled)
		{
			UiMain.Instance.TutorialManager.InitFromProfile();
			TutorialCategory tc = UiMain.Instance.TutorialManager.GetCategory(ETutorialCategory.TutCatIntroMission);
			if (tc != null && tc.Finished == false)
			{
				yield return StartCoroutine(UILoadingScreen.Instance.LoadMission("Missions/tutorial_0001.bin", false));
				yield break;
			}
		}

		yield return StartCoroutine(UILoadingScreen.Instance.LoadMission(BuildDefinition.AnimusMission, null, false, false, true));
	}
	
	private bool ShouldStartOnline()
	{
		return true;
	}
	
	private IEnumerator RetrieveDiscoveryService()
	{
		if (!m_UseLocalHost && ShouldStartOnline())
		{
			//discovery service is a static bundle, this is why we are using http instead of https
			string discoveryURL = BuildDefinition.Url;
			if(BuildDefinition.UriType == BuildDefinition.EUriType.LocalFileSystem || BuildDefinition.Url.IndexOf("file://", System.StringComparison.InvariantCultureIgnoreCase)>=0)
			{
				discoveryURL = @"http://backend.example:8330/discovery-1.0-SNAPSHOT-ha-group-trunk/acier/v1/api";
			}
			NetworkDataStore discoveryDataStore = new NetworkDataStore(discoveryURL);
			
			AsyncDataResult<DiscoveryServiceResponse> discoveryResponse = (AsyncDataResult<DiscoveryServiceResponse>) discoveryDataStore.GetDiscoveryService(BuildDefinition.ServerEnvironment);
			StateManager.Instance.NewsFeedManager.FetchNewDataFromServer(discoveryDataStore);


			while(!discoveryResponse.IsCompleted || !StateManager.Instance.NewsFeedManager.HasFinishedLoading()) 
			{
 				discoveryDataStore.Update();
				yield return new WaitForEndOfFrame();
			}

			if (discoveryResponse.Exception != null)
			{
				yield return StartCoroutine(HandleErrorException(discoveryResponse.Exception));
				yield break;
			}

			DiscoveryServiceResponse discoveryServiceResponse = discoveryResponse.Result();

			if (BuildDefinition.UriType == BuildDefinition.EUriType.LocalFileSystem || BuildDefinition.Url.IndexOf("file://", System.StringComparison.InvariantCultureIgnoreCase)>=0)
			{
				BaseURL = BuildDefinition.Url;
			}
			else
			{
				BaseURL = discoveryServiceResponse.cdnUrl;
			}
			ShowLowEndDeviceWarning = discoveryServiceResponse.showLowEndDeviceWarning;
			FacebookAchievementsEnabled = discoveryServiceResponse.fbAchievementsEnabled;
			FacebookEnabled = discoveryServiceResponse.fbEnabled;
			SupportEnabled = discoveryServiceResponse.supportEnabled;
			AdColonyEnabled = discoveryServiceResponse.adColonyEnabled;

			EveryplayManager.HandleDiscoveryServiceResponse(discoveryServiceResponse);

			m_StoreURL = discoveryServiceResponse.serverUrl;
			DeviceManager.UserCountry = discoveryServiceResponse.userGeoIPCountry;
			TrackingManager.AddAppLaunchTrackPoint(true);

			// Uplay
			UplayEnabled = discoveryServiceResponse.uplayEnabled;
			
			// Weibo
			WeiboEnabled = discoveryServiceResponse.weiboEnabled;
			
			// Flurry
			FlurryManager = FlurryAnalyticsManager.Initialize(BuildDefinition.FlurryAPIKey, gameObject);
		}
		else
		{
			BaseURL = BuildDefinition.Url;
		}
	}
	
	private IEnumerator HandleErrorException(System.Exception _exception)
	{
		if (_exception != null)
		{
			AcierErrorException acierErrorException = _exception as AcierErrorException;
			if (acierErrorException != null)
			{
				m_errorState = new ErrorState
				{
					ErrorCode = acierErrorException.Error.ErrorCode,
					ErrorGroup = acierErrorException.Error.ErrorCategory
				};
				yield return StartCoroutine(m_errorState.DetermineReachabilityError(acierErrorException));
			}
			else
			{
				m_errorState = new ErrorState
				{
					ErrorCode = ErrorCode.UnknownCode,
					ErrorGroup = ErrorCategory.UnknownCategory
				};
			}
		}
	}
	
	private IEnumerator RetrieveQualitySettings()
	{
		if (!ShouldStartOnline())
		{
			// in offline we want default quality settings
			yield break;
		}
		
		NetworkDataStore dataStore = StateManager.Instance.ProfileManager.DataStore;
		AsyncDataResult<GetQualitySettingsResponse> qualitySettingsResponse = (AsyncDataResult<GetQualitySettingsResponse>) dataStore.GetQualitySettings();


		while(!qualitySettingsResponse.IsCompleted) 
		{
			dataStore.Update();
			yield return new WaitForEndOfFrame();
		}
		
		if (qualitySettingsResponse.Exception != null)
		{
			yield return StartCoroutine(HandleErrorException(qualitySettingsResponse.Exception));
			yield break;
		}
		DeviceManager.QualitySettingsName = qualitySettingsResponse.Result().qualitySettingsName;
		QualitySettings = qualitySettingsResponse.Result().qualitySettings;
		QualitySettings.textureType = DeviceManager.GetMostOptimalTextureType();
		
	}
	
	private IEnumerator DoStaticRequests()
	{
		if (!ShouldStartOnline())
		{
			//in offline we do not require the static requests to load
			yield break;
		}
		System.Exception exceptionDuringVersionCheck = null;
		System.Action<System.Exception> onError = delegate(System.Exception e)
		{
			exceptionDuringVersionCheck = e;
		};
		
		NetworkDataStore dataStore = new NetworkDataStore(m_UseLocalHost?m_LocalhostURL:m_StoreURL, true, onError);
		ShopDataStore = dataStore;
		while (!dataStore.VersionChecked && exceptionDuringVersionCheck == null)
		{
			dataStore.Update();
			yield return new WaitForEndOfFrame();
		}
		
		if (exceptionDuringVersionCheck != null)
		{
			yield return StartCoroutine(HandleErrorException(exceptionDuringVersionCheck));
			yield break;
		}
		
		StateManager.Instance.ProfileManager.SetDataStore(dataStore);
		ProfileManager profileMgr = StateManager.Instance.ProfileManager;

        WaitForEndOfFrame waitForEnd = new WaitForEndOfFrame();

		bool staticsFinished = false;
		bool errorOccurred = false;
		
        profileMgr.GetStatics(delegate(System.IAsyncResult _result)
		{
			if (_result.IsError())
			{
				errorOccurred = true;
				m_errorState = _result.GetException() != null ? _result.GetException().Error.ErrorState : m_errorState;
			}
			
			staticsFinished = true;
            ShopDataStore.RecoverPurchases();
		});
		
		while (!staticsFinished && !errorOccurred)
		{
			dataStore.Update();
			yield return waitForEnd;
		}
	}
	
	private IEnumerator DoLicenseCheckRequest()
	{
		bool wait = true;
		WaitForEndOfFrame waitForEnd = new WaitForEndOfFrame();
		
		LicenseChecker.StartLicenseCheck(delegate(string _signedData, string _signature, ErrorState _errorState)
		{
			SignedData = _signedData;
			Signature = _signature;
			wait = false;
			m_errorState = _errorState;
		});
		
		while (wait)
		{
			yield return waitForEnd;
		}
	}
	
	private IEnumerator DoAccountRequests()
	{
		if (!ShouldStartOnline())
		{
			//in offline we do not require the account requests to load
			yield break;
		}

		WaitForEndOfFrame waitForEnd = new WaitForEndOfFrame();

		NetworkDataStore dataStore = StateManager.Instance.ProfileManager.DataStore;
		
		dataStore.FirstLogin();
		while (dataStore.State() == ESessionState.SessionStateOpening)
		{
			dataStore.Update();
			yield return waitForEnd;
		}

		if (dataStore.State() == ESessionState.SessionLcf)
		{
			m_errorState = new ErrorState
			{
				ErrorCode = ErrorCode.SessionLcf,
				ErrorGroup = ErrorCategory.SERVER_SESSION
			};
			yield break;
		}

		if (dataStore.State() != ESessionState.SessionStateOpen)
		{
			m_errorState = new ErrorState
			{
				ErrorCode = ErrorCode.SesssionNotOpen,
				ErrorGroup = ErrorCategory.GeneralCategory
			};
			yield break;
		}

		IsNetworkEnabled = true;
		ShopDataStore.SetGameObjectName(gameObject.name);
		ShopDataStore.SetApplicationUsername(StateManager.Instance.ProfileManager.Profile.id);

		StateManager.Instance.MailManager.Init();
	}
	
	private IEnumerator ShowErrorPopup(ErrorState _error)
	{
		if (_error != null)
		{
			bool wait = true;
			
			UIScreenManager.Instance.ShowPopUpScreen(UiMain.Instance.GetErrorPopUpConfiguration(_error.ErrorCode, _error.ErrorGroup, delegate(object a)
			{
				wait = false;
				
				UIScreenManager.Instance.HideCurrentPopupScreen(null);
			}));
			
			while (wait)
			{
				yield return 0;
			}
			
			yield return StartCoroutine(m_currentStartupCo());
		}
	}

	public void SwitchScene(string _missionUrl, bool _isQuickRestart)
	{
		StartCoroutine(UILoadingScreen.Instance.LoadMission(_missionUrl, _isQuickRestart));
	}

	public void LoadMission(MissionFile _contentProto, MissionGoals _missionGoals = null, bool _eliteMission = false)
	{
		StartCoroutine(UILoadingScreen.Instance.LoadMission(_contentProto, _missionGoals, _eliteMission, false, true));
	}
	
	public void FastLoadMission(MissionFile _contentProto, MissionGoals _missionGoals, bool _eliteMission)
	{
		StartCoroutine(UILoadingScreen.Instance.LoadMission(_contentProto, _missionGoals, _eliteMission, false, false));
	}

	public void RetryCurrentMission()
	{
		StartCoroutine(UILoadingScreen.Instance.RetryMission());
	}
	
	public void LateUpdate()
	{
		if (m_isInitializeStartupCompleted == false)
		{
			return;
		}
		
		if (IsNetworkEnabled)
		{
			StateManager.Instance.ProfileManager.Update();
		}
		
		Profiling.Start("Main::Update", 20f);

		TimeScaleManager.Step();
		
		Timer.Instance.Step();
		AutoUpdateManager.UpdateFrame(Timer.Instance.deltaTime);
		
		if (MissionManager.Instance != null)
		{
			MissionManager.Instance.Update();
		}

		Profiling.StopAndLogBreach(ChannelLogger.EVerbosity.DebugPerformance);

		CheckSupiciousAppVersionCheck();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Assets.Scripts.UI.GenericAndroidBackKey.HandleBackKey();
		}
	}

	private void CheckSupiciousAppVersionCheck()
	{
		// do it only in animus in domain of missions launched via map, then detect warning in fly on map
		if (this.SceneLoader.InAnimus)
		{
			if (UIScreenManager.Instance.CurrentModalScreen == null)
			{
				ProfileManager profileMgr = StateManager.Instance.ProfileManager;

				bool showPirateWarning = profileMgr.Profile.pirate;

				if (showPirateWarning)
				{
					if ((System.DateTime.UtcNow - m_lastCheckedDateTime).TotalSeconds > 300)
					{
						UIErrorHelper.ShowSupiciousAppVersionCheck(delegate()
							{
								m_lastCheckedDateTime = System.DateTime.UtcNow;
							});
					}
				}
			}
		}
	}

	#region Update/OnGUI
	[System.Diagnostics.Conditional("UNITY_RELEASE")]
	[System.Diagnostics.Conditional("UNITY_DEBUG")]
	private void DebugUpdate()
	{
		if (Input.GetKeyDown(KeyCode.F2) || (Input.touchCount == 4 && Input.touchCount != m_lastTouch))
		{
			if (DebugMenu.IsVisible == true)
			{
				m_debugMenu.CloseDebugMenu();
			}
			else
			{
				m_debugMenu.OpenDebugMenu();
			}
		}
		
		UICamera uiCam = UICamera.mainCamera != null ? UICamera.mainCamera.GetComponent<UICamera>() : null;
		if (uiCam != null)
		{
			uiCam.useTouch = uiCam.useMouse = !DebugMenu.IsVisible;
		}
		
		m_lastTouch = Input.touchCount;
	}
	protected override void OnGUI()
	{
		base.OnGUI();

		if (ShowConfidentialWarning)
		{
			GUIStyle awesomeStyle = new GUIStyle(GUI.skin.box);
			awesomeStyle.alignment = TextAnchor.MiddleCenter;
			awesomeStyle.fontSize = Mathf.RoundToInt(Mathf.Min(Screen.height, Screen.width) * 0.035f);
			awesomeStyle.normal.textColor = Color.white;
			GUILayout.BeginArea(new Rect(0, Screen.height * 0.03f, Screen.width, Screen.height * 0.05f));
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Confidential - do not distribute without permission", awesomeStyle, GUILayout.ExpandWidth(false));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
	}
	#endregion

	#region NativePlugin

	public void OnNativeShopMessage(string _jsonMessage)
	{
		if (ShopDataStore != null)
		{
			ShopDataStore.OnNativeShopMessage(_jsonMessage);
		}
	}
	
	public void OnNativeLicenseCheckResponse(string _jsonResponse)
	{
		LicenseChecker.ProcessResponse(_jsonResponse);
	}

	public void OnNativeGGPServicesCallback(string _message)
	{
		ClientAchievementsManager.OnNativeGGPServicesCallback(_message);
	}

	public void OnNativeStoragePermissionResponse(string _result)
	{
		DevicePermissionHelper.WaitForRequestPermissionResponse = false;
	}

	public void OnAppLifeCycleMessage(string _jsonMessage)
	{
	}

	#endregion
	
	private void ValidateUnityEditorVersion()
	{
	}

	public static void ShowStoragePermissionMessage()
	{
		PopUpConfiguration cfg = new PopUpConfiguration
		{
			Heading = string.Empty,
			Aligntarget = UIPopup.EContentAlignTarget.Heading,
			ShowCloseButton = false,
			Data = new ErrorData
			{
				Description = LocalizationManager.Instance.Get(StringId._8251)
			},
			Buttons = new PopUpButtonConfiguration[]
			{
				new PopUpButtonConfiguration
				{
					ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
					Label = LocalizationManager.Instance.Get(StringId._7272),
					OnButtonPressed = delegate (object _) 
					{
						UIUtil.QuitApplication();
					}
				}
			}
		}; 
		
		m_ExternalStoragePopupShown = true;
		
		UIScreenManager.Instance.ShowPopUpScreen(cfg);
	}
}
