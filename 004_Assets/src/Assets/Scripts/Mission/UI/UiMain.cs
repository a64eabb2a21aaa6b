/*
 * Coordinates the game's UI by passing lifecycle events to two ordered lists of UI subsystems, a
 * legacy list and a newer list. The constructor builds both lists, finds or creates the icon
 * camera, starts finding or additively loading the shared UI scene, and registers UpdateFrame as a
 * per-frame Timer callback. A mission runs OnMissionLoad, OnMissionLoaded, OnMissionUnload and
 * OnMissionUnloaded in that order, and two flags let skipped unload steps still run later. When
 * the mission fails or succeeds, the result is sent to the server, and UpdateFrame calls
 * EndMission once MissionEnded is set and queued on-screen messages are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI.Combat;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Network;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Helpers.Shop;
using Assets.Scripts.UI.Ingame.Helpers;
using Assets.Scripts.UI.Ingame.Implementation;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Progression;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.NewsFeedScreen.Data;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using static Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent;
using Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.Screens.Popup.FriendHirelingPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.ThemeManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using SharedBaseLib.Core;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Mission.UI
{
	using Camera = UnityEngine.Camera;

	/// <summary>
	/// Singleton that owns both subsystem lists. Every broadcast below visits the legacy list
	/// before the newer one, except Tap and IsOnUi, which check the newer list first.
	/// </summary>
	public class UiMain : Singleton<UiMain>
	{
		/// <summary>
		/// Raised at the end of SetUIReadyToUse, after every subsystem in both lists has received
		/// OnUIReadyToUse.
		/// </summary>
		public event System.Action UIReadyToUse;

		/// <summary>
		/// Legacy subsystems. Only this list receives OnCameraCreated and Tap. InitUIScreens
		/// replaces both initial empty lists.
		/// </summary>
		private BBList<IUiSubSystem> m_subSystems = new BBList<IUiSubSystem>();
		/// <summary>
		/// Newer subsystems. Only this list receives OnSharedUILoaded and OnUIAlignmentChanged, and
		/// it is the only list GetSubSystemByType searches.
		/// </summary>
		private BBList<IUiSubSystem> m_newSubSystems = new BBList<IUiSubSystem>();

		/// <summary>
		/// Set in OnMissionLoad and cleared at the end of OnMissionUnload. If still set,
		/// OnMissionUnloaded or OnDestroy runs OnMissionUnload first, so the unload step is not
		/// skipped.
		/// </summary>
		private bool m_callUnload;
		/// <summary>
		/// Set in OnMissionLoad and cleared at the end of OnMissionUnloaded. OnDestroy uses it to
		/// run the final cleanup if a mission was still loaded.
		/// </summary>
		private bool m_callUnloaded;

		public bool ShowMissionSelectionAnimationAfterTutorial;

	    /// <summary>
	    /// Updated every frame in UpdateFrame. While its popup is visible, no subsystem gets a
	    /// frame update.
	    /// </summary>
	    private readonly UIRevivePlayerPopupHelper m_playerPopupHelper = new UIRevivePlayerPopupHelper();
	    private readonly UIBuyHelper m_buyHelper = new UIBuyHelper();
	    private readonly UIDirectPurchasesShopHelper m_directPurchasesShopHelper = new UIDirectPurchasesShopHelper();

		/// <summary>
		/// InitUIScreens must come before SetupCamera, because SetupCamera loops over m_subSystems
		/// to send OnCameraCreated.
		/// </summary>
		public UiMain()
		{
			Singleton<UIDataMapper>.Initialize();

		    ShouldShowAnimusStartupScreens = true;

			InitUIScreens();

			SetupCamera();

			// First attempt to find the shared UI root. If it is not in the scene yet, an additive
			// load starts and UpdateFrame keeps polling until the root appears.
			UpdateUISharedLoading();

			Timer t = Singleton<Timer>.Instance;
			t.OnReset += OnTimerReset;
			// Registers the UpdateFrame callback now. The OnReset subscription above registers it
			// again each time the Timer resets.
			OnTimerReset();

			Singleton<UIScreenWidgetManager>.Initialize();

		    // SceneLoader steps drive the scene-level notifications in SceneLoaderOnOnStep.
		    Main.Instance.SceneLoader.OnStep += SceneLoaderOnOnStep;
        }

	    /// <summary>
	    /// True while the UIShared scene is loading asynchronously. UpdateFrame calls
	    /// UpdateUISharedLoading only while this is true.
	    /// </summary>
	    private bool m_uiSharedRootScreenLoading;
		/// <summary>
		/// While this operation is not done, GetOrLoadeSharedUIRoot returns null without searching
		/// the scene.
		/// </summary>
		private AsyncOperation m_loadeSharedUIOperation;

		private UIRoot m_ingameUIRoot;
		/// <summary>
		/// Found lazily by game object name in UIRoot.list. If several roots match, the last one
		/// wins. If none match, the value stays null and the next access searches again.
		/// OnMissionUnloaded sets it to null so the next mission searches anew.
		/// </summary>
		public UIRoot IngameUIRoot
		{
			get
			{
				if (m_ingameUIRoot == null)
				{
					for (int i = 0; i < UIRoot.list.Count; ++i)
					{
						UIRoot root = UIRoot.list[i];
						if (root.gameObject.name == "UI InGame Root")
						{
							m_ingameUIRoot = root;
						}
					}
				}
				return m_ingameUIRoot;
			}

			set
			{
				m_ingameUIRoot = value;
			}
		}

		/// <summary>
		/// Reference resolution used by GetScale. Only the x component is read in this class.
		/// </summary>
		private static readonly Vector2 s_deviceResolution = new Vector2(2048, 1536);
		public static Vector2 DeviceResolution { get { return s_deviceResolution; } }

		private static bool s_uiAlignmentRightHanded;
		public static bool UIAlignmentRightHanded
		{
			get { return s_uiAlignmentRightHanded; }
			// Does nothing when the value does not change. Subsystems are notified only if the
			// singleton exists, but the input handler always receives the new value.
			set
			{
				if (s_uiAlignmentRightHanded == value)
					return;

				s_uiAlignmentRightHanded = value;

				// just if set when fully initialized or loaded
				if (UiMain.Instance != null)
				{
					UiMain.Instance.OnUIAlignmentChanged();
				}

				AcierInputHandler.Instance.LeftHandedMode = value;
			}
		}

		public static bool UIHideFleeOption
		{ get; set; }

		public static bool UIForceShowSkillWheelInAnimus
		{ get; set; }

		/// <summary>
		/// Order matters: mission selection is initialised first because many subsystems depend on
		/// it. Then both subsystem lists are notified, then the event is raised, then local storage
		/// is checked.
		/// </summary>
		public void SetUIReadyToUse()
		{
            // Init mission selection here, because it is needed in many places
		    Singleton<StateManager>.Instance.MissionSelectionManager.Init();

            for (int i = 0; i < m_subSystems.Count; ++i)
			{
				m_subSystems[i].OnUIReadyToUse();
			}

			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				m_newSubSystems[i].OnUIReadyToUse();
			}

		    // The handler list is copied to a local first, so a concurrent unsubscribe between the
		    // null check and the call cannot leave a null delegate.
		    var readyToUse = UIReadyToUse;
			if (readyToUse != null)
			    readyToUse ();

            // validate storage for old users
            // This information is needed for Tracking for older user
		    Singleton<LocalStorage>.Instance.ValidateStorageForOldUserOnStartUp();
        }

		/// <summary>
		/// Expects IngameUIRoot to be found and to carry a BBTweenAlpha. When hiding, health bars
		/// and icons are forced invisible right away while the root fades out.
		/// </summary>
		public void SetIngameUiVisibility(bool _visible)
		{
			HealthBar.ForceInvisible = !_visible;
			IconDisplay.ForceInvisible = !_visible;

			var tween = IngameUIRoot.GetComponent<BBTweenAlpha>();

			if (_visible)
			{
				tween.StartTweenPlayForward();
			}
			else
			{
				tween.StartTweenPlayReverse();
			}
		}

		/// <summary>
		/// Called when the mission state reaches InProgress. The alpha tween jumps straight to its
		/// end with no animation, and each subsystem returns to its InitiallyVisible state.
		/// </summary>
		public void SetIngameUIStartUpVisibility()
		{
			HealthBar.ForceInvisible = false;
			IconDisplay.ForceInvisible = false;

			var tween = this.IngameUIRoot.GetComponent<BBTweenAlpha>();
			tween.SetTweenToEnd();

			for (int i = 0; i < m_subSystems.Count; ++i)
			{
				IUiSubSystem system = m_subSystems[i];
				system.SetVisible(system.InitiallyVisible);
			}

			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				IUiSubSystem system = m_newSubSystems[i];

				UIBase systemAsUiBase = system as UIBase;
				// TutorialManager may sets visibility of some objects
				bool hideByTutorial = systemAsUiBase != null && systemAsUiBase.Details != null && TutorialManager.AdjustVisibility(systemAsUiBase.Details.gameObject);

				if (!hideByTutorial)
				{
					system.SetVisible(system.InitiallyVisible);
				}
			}
		}

		/// <summary>
		/// The two cases run in mirror order. In-game behaviours are registered before
		/// OnSceneLoaded, and they are unregistered only after OnSceneUnload. All other loading
		/// steps are ignored.
		/// </summary>
		private void SceneLoaderOnOnStep( SceneLoader.ELoadingStep step )
		{
		    switch (step)
		    {
                case SceneLoader.ELoadingStep.AllDone:
                    var containerManager = Singleton<UIScreenWidgetManager>.Instance;
                    containerManager.RegisterAllInGameBehaviours();
                    for (int i = 0; i < m_subSystems.Count; ++i)
                    {
                        m_subSystems[i].OnSceneLoaded();
                    }
                    for (int i = 0; i < m_newSubSystems.Count; ++i)
                    {
                        m_newSubSystems[i].OnSceneLoaded();
                    }
                    break;
                case SceneLoader.ELoadingStep.Unload:
                    for (int i = 0; i < m_subSystems.Count; ++i)
                    {
                        m_subSystems[i].OnSceneUnload();
                    }
                    for (int i = 0; i < m_newSubSystems.Count; ++i)
                    {
                        m_newSubSystems[i].OnSceneUnload();
                    }
                    var containerManager2 = Singleton<UIScreenWidgetManager>.Instance;
                    containerManager2.UnRegisterAllInGameBehaviours();
                    break;
		    }
		}

		/// <summary>
		/// Arms both unload flags and subscribes to mission state and pause changes.
		/// OnMissionUnloaded removes these subscriptions again.
		/// </summary>
		public void OnMissionLoad( EMissionType _missionType, ILogicInterface _logicInterface )
		{
			m_callUnload = true;
			m_callUnloaded = true;

			MissionType = _missionType;
			LogicInterface = _logicInterface;

		    Singleton<MissionManager>.Instance.OnMissionStateChanged += OnMissionStateChanged;

			Timer t = Singleton<Timer>.Instance;
			t.OnPauseChanged += OnPauseChanged;

			for (int i = 0; i < m_subSystems.Count; ++i)
			{
				m_subSystems[i].OnMissionLoad();
			}

			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				m_newSubSystems[i].OnMissionLoad();
			}

			// For every mission type except Animus, makes sure an icon pool child exists under the
			// camera created by GetOrCreateUiIconCamera.
			if (_missionType != EMissionType.EMISSIONTYPE_ANIMUS)
			{
				GameObject camera = GameObject.FindGameObjectWithTag("UiIconCamera");
				GameObject icPool = camera.FindDirectChildByName(global::Assets.Scripts.UI.Ingame.Constants.IconPoolTag);
				if (null == icPool)
				{
					icPool = new GameObject(global::Assets.Scripts.UI.Ingame.Constants.IconPoolTag);
					icPool.transform.parent = camera.transform;
				}
			}
		}

		/// <summary>
		/// Clears ShouldShowAnimusStartupScreens, so Animus startup screens appear only before the
		/// first mission loads. Resets the end-of-mission flags for the new run.
		/// </summary>
		public void OnMissionLoaded()
		{
			IsRunning = true;
		    ShouldShowAnimusStartupScreens = false;
            MissionEnded = false;
            MissionEndedProcessed = false;

			Singleton<IconManager>.Initialize();

			for (int i = 0; i < m_subSystems.Count; ++i)
			{
				m_subSystems[i].OnMissionLoaded();
			}

			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				m_newSubSystems[i].OnMissionLoaded();
                // Newer subsystems start hidden. SetIngameUIStartUpVisibility shows them again
                // when the mission state reaches InProgress.
                m_newSubSystems[i].SetVisible(false);
			}

			AcierInputHandler.Instance.OnMissionLoaded();

			AcierCameraController camController = AcierCameraController.Create();
			// The audio listener follows the newly created mission camera until OnMissionUnloaded
			// resets it.
			AudioManager.Instance.SetAudioListenerParent( camController.Camera.transform );
		}

		/// <summary>
		/// Can be called directly or from OnMissionUnloaded or OnDestroy. Clearing m_callUnload at
		/// the end keeps it from running twice for one mission.
		/// </summary>
		public void OnMissionUnload()
		{
			for (int i = 0; i < m_subSystems.Count; ++i)
			{
				m_subSystems[i].OnMissionUnload();
			}

			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				m_newSubSystems[i].OnMissionUnload();
			}

			GameObject camera = GameObject.FindGameObjectWithTag("UiIconCamera");
			// The camera can be missing here, so it is null-checked, unlike in OnMissionLoad.
			if (camera)
			{
				GameObject icPool = camera.FindDirectChildByName(global::Assets.Scripts.UI.Ingame.Constants.IconPoolTag);
				Object.Destroy(icPool);
			}

			AcierInputHandler.Instance.OnMissionUnload();

			//reset, so that the next animus scene resets correctly
			MissionType = EMissionType.EMISSIONTYPE_MAX;

			m_callUnload = false;
		}

		/// <summary>
		/// Runs OnMissionUnload first if it was skipped. Then it removes the subscriptions made in
		/// OnMissionLoad, shuts down the camera controller and IconManager, and clears the stored
		/// mission state.
		/// </summary>
		public void OnMissionUnloaded()
		{
			if (m_callUnload)
				OnMissionUnload();

			IsRunning = false;

            Singleton<MissionManager>.Instance.OnMissionStateChanged -= OnMissionStateChanged;

			Singleton<Timer>.Instance.OnPauseChanged -= OnPauseChanged;

			for (int i = 0; i < m_subSystems.Count; ++i)
			{
				m_subSystems[i].OnMissionUnloaded();
			}

			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				m_newSubSystems[i].OnMissionUnloaded();
			}

			AcierInputHandler.Instance.OnMissionUnloaded();

			AudioManager.Instance.ResetAudioListenerParent();

			AcierCameraController.Shutdown();
			Singleton<IconManager>.Shutdown();

			var at2ChannelCamera = GameObject.FindGameObjectWithTag( "UiIconCamera" );
			if (at2ChannelCamera != null)
			{
				// Unity's Object.Destroy takes effect at the end of the frame, so a pool destroyed
				// in OnMissionUnload earlier in the same frame can still be found here. Its
				// children are destroyed one by one before the pool is detached and destroyed.
				var iconPool = at2ChannelCamera.FindDirectChildByName(global::Assets.Scripts.UI.Ingame.Constants.IconPoolTag);
				if (iconPool != null)
				{
					for (int i = 0; i < iconPool.transform.childCount; ++i)
					{
						Object.Destroy(iconPool.transform.GetChild(i).gameObject);
					}
					iconPool.transform.parent = null;
					Object.Destroy(iconPool);
				}
            }

            if (LocalizationManager.Instance != null)
                LocalizationManager.Instance.PurgeManager();

		    if (Singleton<UIScreenManager>.Instance != null)
		    {
                Singleton<UIScreenManager>.Instance.ClearStack();
		    }
            
			// Nulling IngameUIRoot makes its getter search UIRoot.list again for the next mission.
			LogicInterface = null;
			IngameUIRoot = null;

		    m_callUnloaded = false;
		}

		/// <summary>
		/// Only the newer list receives alignment changes.
		/// </summary>
		public void OnUIAlignmentChanged()
		{
			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				m_newSubSystems[i].OnUIAlignmentChanged(UIAlignmentRightHanded);
			}
		}

		public UIBuyHelper BuyHelper
		{
			get 
			{
				return m_buyHelper;
			}
		}

		public UIDirectPurchasesShopHelper DirectPurchasesShopHelper
		{
			get 
			{
				return m_directPurchasesShopHelper;
			}
		}

		// Note: this is not the resolution that appears to be available from C#
		public float GetScale()
		{
			float scale = Screen.width / DeviceResolution.x;
			return scale;
		}

		/// <summary>
		/// If any active newer subsystem covers the tap position, the tap is consumed and goes
		/// nowhere. Otherwise, active legacy subsystems under the position get Tap in list order,
		/// stopping at the first one that returns true.
		/// </summary>
		public void Tap( TapEvent _event )
		{
			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				if( m_newSubSystems[i].IsActive && m_newSubSystems[i].IsOnUi(_event.Position) )
				{
					return;
				}
			}

			for (int i = 0; i < m_subSystems.Count; ++i)
			{
				if (m_subSystems[i].IsActive && m_subSystems[i].IsOnUi(_event.Position) )
				{
					if( m_subSystems[i].Tap( _event ) )
						break;
				}
			}
		}

		/// <summary>
		/// Always false while no mission is running, whatever the position.
		/// </summary>
		public bool IsOnUi( Vector2 _position )
		{
			if (IsRunning)
			{
				for (int i = 0; i < m_newSubSystems.Count; ++i)
				{
					if ( m_newSubSystems[i].IsActive && m_newSubSystems[i].IsOnUi(_position) )
					{
						return true;
					}
				}

				for (int i = 0; i < m_subSystems.Count; ++i)
				{
					if ( m_subSystems[i].IsActive && m_subSystems[i].IsOnUi(_position) )
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool IsRunning
		{ get; private set; }

		public EMissionType MissionType
		{ get; private set; }

		public ILogicInterface LogicInterface
		{ get; private set; }

		public Camera UICamera
		{ get; private set; }
		public UIRoot UISharedRoot
		{ get; private set; }
		public UILayoutManager LayoutManager
		{ get; private set; }

		public UITutorialManager TutorialManager
		{ get; private set; }

		/// <summary>
		/// MissionEnded is set only by StartMissionEndedSequence. MissionEndedProcessed makes sure
		/// EndMission runs only once per mission. OnMissionLoaded resets both.
		/// </summary>
		public bool MissionEnded { get; private set; }
		private bool MissionEndedProcessed { get; set; }

		/// <summary>
		/// Marks the mission as processed first, so UpdateFrame does not call this again. Health
		/// bars and icons are forced invisible again after the subsystems are notified.
		/// </summary>
		public void EndMission()
		{
		    MissionEndedProcessed = true;

            AudioManager.Instance.EventManager.OnResultScreenEnter();
			Singleton<UiMain>.Instance.SetIngameUiVisibility(false);

			for (int i = 0; i < m_subSystems.Count; ++i)
			{
				m_subSystems[i].OnMissionEnded();
			}

			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				m_newSubSystems[i].OnMissionEnded();
			}

			HealthBar.ForceInvisible = true;
			IconDisplay.ForceInvisible = true;
		}

	    /// <summary>
	    /// Passes the outro start to every subsystem in both lists.
	    /// </summary>
	    public void StartOutro()
	    {
            for (int i = 0; i < m_subSystems.Count; ++i)
            {
                m_subSystems[i].OnMissionOutroStarted();
            }

            for (int i = 0; i < m_newSubSystems.Count; ++i)
            {
                m_newSubSystems[i].OnMissionOutroStarted();
            }
	    }

		/// <summary>
		/// Searches only m_newSubSystems and returns the first entry that is the requested type or
		/// derives from it, or null. Legacy subsystems such as CombatUI are never returned. Callers
		/// here use the result without a null check, so they rely on InitUIScreens putting that
		/// type in the list.
		/// </summary>
		public T GetSubSystemByType<T>() where T : class, IUiSubSystem
		{
			for (int i = 0; i < m_newSubSystems.Count; ++i)
			{
				T subSystem = m_newSubSystems[i] as T;
				if (subSystem != null)
				{
					return subSystem;
				}
			}

			return null;
		}

		public UIFlowHandler FlowHandler { get; private set; }

		/// <summary>
		/// Set when the mission state becomes Failed or Success. HasSucceededMissionOnce collects
		/// successes with OR until OnEnterNextMission, or OnEnterAnimus after a mission, clears
		/// both.
		/// </summary>
		public bool WasLastMissionSuccessful { get; private set; }
		public bool HasSucceededMissionOnce { get; private set; }

	    public bool ShouldShowAnimusStartupScreens { get; private set; }

		/// <summary>
		/// Undoes the notification pause set in OnMissionStateChanged when the previous mission
		/// ended.
		/// </summary>
		public void OnEnterMission()
		{
			UINotificationPopup notificationUi = GetSubSystemByType<UINotificationPopup>();
			notificationUi.IsShowingNotificationPaused = false;

			this.FlowHandler.OnEnterMission();
		}

		public void OnEnterNextMission()
		{
			HasSucceededMissionOnce = false;
			WasLastMissionSuccessful = false;
		}

		/// <summary>
		/// Picks one of three flows. While startup screens are still pending, it subscribes to
		/// flavor event changes and runs the startup-screen flow. On a plain startup it runs the
		/// startup flow. After a mission, it clears the saved tutorial mission and resets the
		/// success flags.
		/// </summary>
		public void OnEnterAnimus( bool _isStartup )
		{
            if (ShouldShowAnimusStartupScreens)
            {
                var evm = Singleton<StateManager>.Instance.EventManager;

                evm.GetEventManger(EEventType.Event_Flavor).OnChanged += OnFlavorEventChanged;
				this.FlowHandler.OnEnterAnimusFromStartUp();
            }
			else if( _isStartup )
			{
		        this.FlowHandler.OnEnterAnimusAtStartup();
			}
			else
			{
				//Go to animus ui
			    this.FlowHandler.OnEnterAnimusAfterMission();

				//clear to start new saved mission after tuto
				Singleton<StateManager>.Instance.MissionSelectionManager.ClearMissionAfterTutorial();

				HasSucceededMissionOnce = false;
				WasLastMissionSuccessful = false;
			}
		}
        

        /// <summary>
        /// Acts only inside Animus. It compares whether the Pirate theme should be enabled with
        /// whether it is the active theme. On a mismatch, with no modal screen open, it shows a
        /// popup with no close button and only a quit button. If a modal screen is open, nothing is
        /// shown until the event fires again.
        /// </summary>
        private void OnFlavorEventChanged(object[] _params)
        {
            if (!Main.Instance.SceneLoader.InAnimus)
            {
                return;
            }

            var themeManager = Singleton<StateManager>.Instance.ThemesManager;
            var eventManging = Singleton<StateManager>.Instance.EventManager;
            var eventManager = (EventFlavorThemeManager) eventManging.GetEventManger(EEventType.Event_Flavor);

            bool eventShouldRun = eventManager.IsThemeEnabled(ThemesManager.EFlavorTheme.Pirate);
            bool piratesEventIsRunning = themeManager.ActiveTheme == ThemesManager.EFlavorTheme.Pirate;

            if (eventShouldRun != piratesEventIsRunning)
            {
                if (Singleton<UIScreenManager>.Instance.CurrentModalScreen == null)
                {
                    var buttonConfig = new[]
                    {
                        new PopUpButtonConfiguration
                        {
                            ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                            Label = LocalizationManager.Instance.Get(StringId.Game_Quit),
                            OnButtonPressed = _ => UIUtil.QuitApplication()
                        }
                    };

                    var popUpConfiguration = new PopUpConfiguration
                    {
                        Heading = LocalizationManager.Instance.Get(StringId.Flavor_Pirate_Anniversary),
                        Aligntarget = UIPopup.EContentAlignTarget.Heading,
                        ShowCloseButton = false,
                        Data = new ErrorContent.ErrorData
                        {
                            Description = LocalizationManager.Instance.Get(StringId.Animus_Restart)
                        },
                        Buttons = buttonConfig,
                    };

                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popUpConfiguration);
                }
            }
        }

		/// <summary>
		/// Clears tutorial state, shop helper data and flow handler screens for the Animus UI.
		/// </summary>
		public void PurgeAnimusScreen()
		{
			TutorialManager.PurgeTutorial();
			m_directPurchasesShopHelper.Clear();
		    FlowHandler.PurgeAnimusScreen();
		}

		/// <summary>
		/// Startup errors always get a quit button. STATICS_VERSION_OUTDATED adds an OK button with
		/// _handler, but only if _handler is not null. Any other startup code changes the heading
		/// and adds an install button that opens the app store URL when it is set. Other categories
		/// get an OK button with _handler, even if it is null, plus a browser button when
		/// ShowTwitterHint allows it.
		/// </summary>
		public PopUpConfiguration GetErrorPopUpConfiguration(ErrorCode _code, ErrorCategory _group, PopUpButtonConfiguration.ButtonPressHandler _handler)
		{
			string heading = string.Empty;
			List<PopUpButtonConfiguration> popUpButtonConfigs = new List<PopUpButtonConfiguration>();

			string buttonLabel;
			PopUpButtonConfiguration.ButtonPressHandler buttonHandler;

			if(_group == ErrorCategory.AcierStartupErrors)
			{
				heading = LocalizationManager.Instance.Get(StringId.Animus_VersionError);
				popUpButtonConfigs.Add(new PopUpButtonConfiguration() {
					ButtonType =  PopUpButtonConfiguration.EButtonType.eNormal,
					Data = true,
					Label = LocalizationManager.Instance.Get(StringId.ERROR_QUIT),
					OnButtonPressed = _ => { UIUtil.QuitApplication(); }
				});

				buttonLabel = LocalizationManager.Instance.Get(StringId.ERROR_OK);
				buttonHandler = _handler;

				if (_code != ErrorCode.STATICS_VERSION_OUTDATED)
				{
					heading = LocalizationManager.Instance.Get(StringId.Animus_VersionError_Available);
					buttonLabel = LocalizationManager.Instance.Get(StringId.Animus_VersionError_Install);
					buttonHandler = (x) => { string appStoreRedirect = UIErrorHelper.AppStoreUrl; if (!string.IsNullOrEmpty(appStoreRedirect)) Application.OpenURL(appStoreRedirect); };
				}

				if(buttonHandler != null)
				{
					popUpButtonConfigs.Add(new PopUpButtonConfiguration() {
						ButtonType =  PopUpButtonConfiguration.EButtonType.eSuggestedClick,
						Data = true,
						Label = buttonLabel,
						OnButtonPressed = buttonHandler,
					});
				};
			}
			else
			{
				popUpButtonConfigs.Add(new PopUpButtonConfiguration() {
					Data = true,
					Label = LocalizationManager.Instance.Get(StringId.ERROR_OK),
					OnButtonPressed = _handler				});

				if(UIErrorHelper.ShowTwitterHint(_code, _group))
				{
					popUpButtonConfigs.Add(new PopUpButtonConfiguration() {
						Data = true,
						Label = LocalizationManager.Instance.Get(StringId.ERROR_BROWSER),
						OnButtonPressed = _data => { string twitterUrl = NewsFeedTwitter.GetTwitterAccountUrl; if (!string.IsNullOrEmpty(twitterUrl)) Application.OpenURL(twitterUrl); }
					});
				}
				
			}

			PopUpConfiguration configuration = UIErrorHelper.GetDefaultErrorBody(_code, _group);

			// Only startup errors set a heading, so for other categories the default heading from
			// GetDefaultErrorBody stays.
			if (!string.IsNullOrEmpty(heading))
			{
				configuration.Heading = heading;
			}

			configuration.Buttons = popUpButtonConfigs.ToArray();
			configuration.DeactivateButtonsOnTap = false;
			return configuration;
		}

		/// <summary>
		/// Adds UpdateFrame as a Timer callback. Called once from the constructor and again on
		/// every Timer reset.
		/// </summary>
		private void OnTimerReset()
		{
			Singleton<Timer>.Instance.AddCallback(UpdateFrame, 0f, true);
		}

		/// <summary>
		/// List order decides the order of notifications, frame updates and hit tests.
		/// TutorialManager must be created before the newer list, because the same instance is
		/// placed in it and receives every lifecycle call.
		/// </summary>
		private void InitUIScreens()
		{
            m_subSystems = new BBList<IUiSubSystem>
			{
                new NpcInteractionUi(),
				new CombatUI(),
				new TouchFeedbackUI(),
				new MissionTargetIndicatorUI(),
			};

            //assigning to a property - do not modify the BBLists in here
			FlowHandler = new UIFlowHandler();
            TutorialManager = new UITutorialManager();

            // Note from ingame Ui
            // The order of disabling/enabling manually in ForceInvisible methods in HealthBar/IconDisplay is important!!!
            // also initial visibility flag is important here, because it is used on creation
            m_newSubSystems = new BBList<IUiSubSystem>
		    {
		        new UILoadingScreen(),

		        new UIPlayerUnitFrame(),
		        new UIEnemyUnitFrame(),
		        new UIObjectiveTracker(),
		        new UIMissionResult(),
		        new UISkills(),
		        new UIMiniMap(),
		        new UIMovement(),
		        new UIAction(),
		        new UIPause(),
				new UIOnScreenItemPreview(),
		        new UIOnScreenMessage(),
                new UIOnScreenTimer(),
				TutorialManager,
		        new UIDownloadScreen(),
		        new UIMissionIntroduction(),
				new UIMissionOutro(),
		        new UIKillTokenBar(),
		        new UINotificationPopup(),
		        new UIIngamePopup(),
		    };
		}

		/// <summary>
		/// Skipped during game shutdown. Otherwise it runs any pending unload steps.
		/// OnMissionUnload clears m_callUnload, so OnMissionUnloaded does not run it a second time.
		/// Last, it shuts down the two singletons that the constructor initialised.
		/// </summary>
		protected override void OnDestroy()
		{
            // Ignoring onDestroy calls on game shutdown.
            if(SharedMain.IsShuttingDown)
            {
                return;
            }

            if (m_callUnload)
            {
                OnMissionUnload();
            }

		    if(m_callUnloaded)
		    {
                OnMissionUnloaded();
		    }

            m_newSubSystems.Clear();

			base.OnDestroy();

            Singleton<UIScreenWidgetManager>.Shutdown();
		    Singleton<UIDataMapper>.Shutdown();
		}

		/// <summary>
		/// The objective tracker is paused for every pause state except Running.
		/// </summary>
		private void OnPauseChanged(Timer.EPauseState _pauseReason)
		{
			var locator = GetSubSystemByType<UIObjectiveTracker>();
			locator.SetPaused(_pauseReason != Timer.EPauseState.Running);
		}

		/// <summary>
		/// Ignored unless a mission is running. InProgress restores startup visibility. Failed and
		/// Success pause notifications, record the outcome and, when the network check passes,
		/// either restart the intro mission or send the result to the server.
		/// </summary>
		private void OnMissionStateChanged( global::Mission.EMissionState _state )
		{
			// we skip stuff if the mission is not even running
			if (IsRunning == false)
			{
				return;
			}

			// for now, Start is what we are interested in here
			if (_state == global::Mission.EMissionState.InProgress)
			{
				SetIngameUIStartUpVisibility();
			}


			bool missionEnded = ((_state == global::Mission.EMissionState.Failed) || (_state == global::Mission.EMissionState.Success));
			// the rest of this function is purely to handle when the mission ends (be it failure or success)
			if (missionEnded == false)
			{
				return;
			}


			UINotificationPopup notificationUi = GetSubSystemByType<UINotificationPopup>();
			notificationUi.IsShowingNotificationPaused = true;

			WasLastMissionSuccessful = (_state == global::Mission.EMissionState.Success);
			HasSucceededMissionOnce |= WasLastMissionSuccessful;

		    if (global::Assets.Scripts.Engine.Helpers.Verify(Main.Instance.IsNetworkEnabled, "No datastore - working offline?!"))
		    {
				// This placeholder token is sent when there is no mission ticket or the ticket is
				// not valid.
				string stringToken = "Invalid Token";
				UIMissionToken ticket = Singleton<StateManager>.Instance.ProfileManager.MissionTicket;
				if ((ticket != null) && (ticket.Valid))
                {
                    stringToken = ticket.Value;
                }

			    var category = TutorialManager.GetCategory(ETutorialCategory.TutCatIntroMission);
			    var animusTutorialNotComplete = (category != null && !category.Finished);

			    // While the intro tutorial category exists and is not finished, the result flow is
			    // skipped. Popups and the screen stack are cleared and the Animus mission loads
			    // right away.
			    if (animusTutorialNotComplete)
				{
					// play the first mission of animus right away
					Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
					Singleton<UIScreenManager>.Instance.PurgeManager();
					Singleton<StateManager>.Instance.ProfileManager.EnableUpdates = true;
					Main.Instance.LoadMission(BuildDefinition.AnimusMission, null, false);
				}
				else
				{
					Singleton<UIScreenManager>.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);

				    // Saves the profile from before the reward, so the result screen can compare
				    // old and new values once OnEndMission delivers the reward.
				    var subSystemByType = GetSubSystemByType<global::Assets.Scripts.Mission.HUD.UIMissionResult>();
				    subSystemByType.SetOldUserProfile(Singleton<StateManager>.Instance.ProfileManager.Profile);
				    UINetworkAdaptor.NetworkRequest(_asyncCallback => Singleton<StateManager>.Instance.ProfileManager.EndMission(LogicMain.MissionResult.ToProtobuf(), stringToken, WasLastMissionSuccessful, _asyncCallback, null), new RetryHandler(UIMissionHelper.GoToAnimusNoNetwork, 6543), OnEndMission);

		            LogicMain.MissionResult.ResetConsumedItems();
				}
		    }
		}

		/// <summary>
		/// Per-frame driver. It polls the shared UI load, refreshes blocked shop items, updates the
		/// flow handler in Animus only, fires logic events only while running, and updates active
		/// subsystems unless the revive popup is visible. It returns true every frame.
		/// </summary>
		bool UpdateFrame(float _deltaTime)
		{
			if(m_uiSharedRootScreenLoading)
			{
				UpdateUISharedLoading();
			}

	        if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.ShopDetails != null)
	        {
                Singleton<UIScreenManager>.Instance.SceneData.ShopDetails.UpdateBlockedShopItems();
			}

			if (MissionType == EMissionType.EMISSIONTYPE_ANIMUS)
			{
				FlowHandler.Update();
			}

			Profiling.Start("UiMain::UpdateFrame()");

			if (IsRunning)
			{
				Profiling.Start("LogicMain.LogicInterface.FireEvents()");
				LogicMain.LogicInterface.FireEvents();
				Profiling.Stop();
			}

            m_playerPopupHelper.Update();
			if (!m_playerPopupHelper.IsVisible)
			{
				if (Main.ProfilingDetailed)
				{
					for (int i = 0; i < m_subSystems.Count; ++i)
					{
						if (m_subSystems[i].IsActive)
						{
							m_subSystems[i].UpdateFrame(_deltaTime);
						}
					}

					for (int i = 0; i < m_newSubSystems.Count; ++i)
					{
						if (m_newSubSystems[i].IsActive)
						{
							m_newSubSystems[i].UpdateFrame(_deltaTime);
						}
					}
				}
				else
				{
					for (int i = 0; i < m_subSystems.Count; ++i)
					{
						if (m_subSystems[i].IsActive)
						{
							m_subSystems[i].UpdateFrame(_deltaTime);
						}
					}

					for (int i = 0; i < m_newSubSystems.Count; ++i)
					{
						if (m_newSubSystems[i].IsActive)
						{
							m_newSubSystems[i].UpdateFrame(_deltaTime);
						}
					}
				}
			}

			Profiling.Stop();

            // EndMission waits until the server reply has set MissionEnded and all on-screen
            // messages have been shown, so results never appear over queued messages.
            if (MissionEnded && !MissionEndedProcessed && GetSubSystemByType<UIOnScreenMessage>().IsQueueEmpty)
            {
                EndMission();
            }

			return true;
		}

		/// <summary>
		/// Returns null while a load is pending, or right after starting the additive UIShared load
		/// when no object has the UISharedRoot tag. A later call finds the tagged object once the
		/// scene is in.
		/// </summary>
		private UIRoot GetOrLoadeSharedUIRoot()
		{
			UIRoot root = null;
			if(m_loadeSharedUIOperation != null && !m_loadeSharedUIOperation.isDone)
			{
				return root;
			}

			GameObject rootObj = GameObject.FindGameObjectWithTag("UISharedRoot");
			if(rootObj == null)
			{
				m_loadeSharedUIOperation = Application.LoadLevelAdditiveAsync("UIShared");
				m_uiSharedRootScreenLoading = true;
			}
			else
			{
				root = rootObj.GetComponent<UIRoot>();
			}

			return root;
		}

		/// <summary>
		/// Does nothing once the root is known. On the first call that finds it, it stops polling,
		/// registers shared behaviours, finds the layout manager and sends OnSharedUILoaded to the
		/// newer subsystems, once in total.
		/// </summary>
		private void UpdateUISharedLoading()
		{
			if(UISharedRoot != null)
				return;

			UISharedRoot = GetOrLoadeSharedUIRoot();

			if(UISharedRoot != null)
			{
                m_uiSharedRootScreenLoading = false;

                var containerManager = Singleton<UIScreenWidgetManager>.Instance;
				containerManager.RegisterAllSharedBehaviours(UISharedRoot);

				LayoutManager = UISharedRoot.GetComponentInChildren<UILayoutManager>();

				for (int i = 0; i < m_newSubSystems.Count; ++i)
				{
					m_newSubSystems[i].OnSharedUILoaded();
				}
			}
		}

		/// <summary>
		/// Passes the level-loaded notice on to the download screen, but only if the download
		/// screen and its Details exist.
		/// </summary>
		public void OnLevelWasLoaded()
		{
		    if (UIDownloadScreen.Instance != null)
		    {
		        if(UIDownloadScreen.Instance.Details!=null)
					((UIDownloadScreenDetails)UIDownloadScreen.Instance.Details).OnLevelWasLoaded();
		    }
		}

		/// <summary>
		/// Only legacy subsystems receive OnCameraCreated.
		/// </summary>
		private void SetupCamera()
		{
			UICamera = GetOrCreateUiIconCamera();

			for( int i = 0; i < m_subSystems.Count; ++i )
			{
				m_subSystems[i].OnCameraCreated();
			}
		}

		/// <summary>
		/// Reuses an object with the UiIconCamera tag if one exists. A newly created object
		/// survives scene loads and sits at the screen centre. The camera is set up only when it is
		/// first added, so an existing camera keeps its settings.
		/// </summary>
		public Camera GetOrCreateUiIconCamera()
		{
			GameObject go = GameObject.FindGameObjectWithTag("UiIconCamera");
			if (go == null)
			{
				go = new GameObject("Camera Icon UI");
				Object.DontDestroyOnLoad(go);
				go.tag = "UiIconCamera";
				go.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -2f);
			}

			Camera camera = go.GetComponent<Camera>();
			if (camera == null)
			{
				camera = go.AddComponent<Camera>();
				go.AddComponent<GUILayer>();
				camera.nearClipPlane = 1f;
				camera.farClipPlane = 1000f;
				camera.orthographic = true;
				// Half the screen height, so one world unit equals one pixel. For example, a
				// 1536-pixel-high screen gives size 768, covering 1536 units vertically.
				camera.orthographicSize = Screen.height * 0.5f;
				camera.aspect = (float)Screen.width / Screen.height;
                camera.cullingMask = (int) SharedBaseLib.System.Layers.UILayersMaskPreset;
				// A high depth and a depth-only clear draw this camera on top of lower-depth
				// cameras without erasing what they drew.
				camera.depth = 80; //load at last
				camera.clearFlags = CameraClearFlags.Depth;
			}
			return camera;
		}

        /// <summary>
        /// On an error this returns early, so MissionEnded stays false and UpdateFrame never calls
        /// EndMission for this reply. The cast expects the reply to be an EndMissionResponse
        /// result.
        /// </summary>
        private void OnEndMission(IAsyncResult _asyncResult)
        {
            if (_asyncResult.IsError())
                return;
            
            var missionResultUi = GetSubSystemByType<UIMissionResult>();
            var endMission = (Assets.Scripts.Network.AsyncDataResult<EndMissionResponse>)_asyncResult;
            var missionResult = endMission.Result();
            missionResultUi.SetMissionReward( missionResult.missionReward);

            FriendHirelingPopup.RecordMissionData();
            CallToActionPopup.RecordMissionReward(missionResult.missionReward);

            OnMissionFinished();
        }

		/// <summary>
		/// Hides the loading overlay shown in OnMissionStateChanged. A successful mission while the
		/// intro tutorial category is current and unfinished sets MissionEnded only after
		/// FinishCategory calls back. In every other case it is set at once. The two conditions are
		/// exact opposites, so exactly one path runs.
		/// </summary>
		private void OnMissionFinished()
		{
            //hide loadingscreen
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();

            //check tutorial
		    var category = this.TutorialManager.GetCategory(ETutorialCategory.TutCatIntroMission);
		    var currentCategoryIsOutro =
		        category != null &&
		        TutorialManager.CurrentCategory == category &&
		        !category.Finished;

			//finish outro category if needed
		    if (WasLastMissionSuccessful && currentCategoryIsOutro)
			{
				TutorialManager.FinishCategory(ETutorialCategory.TutCatIntroMission, OnFinishCategory);
			}

            if(!currentCategoryIsOutro || !WasLastMissionSuccessful)
                StartMissionEndedSequence();
		}

		void OnFinishCategory(IAsyncResult _ar)
		{
            StartMissionEndedSequence();
		}

        void StartMissionEndedSequence()
        {
            MissionEnded = true;
        }

	}
}
