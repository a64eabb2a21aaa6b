/*
 * Keeps a registry of UI screens keyed by their screen id and drives two UIScreenStack instances:
 * a base stack for full screens and a modal stack for popups and overlays layered above it.
 * Initialize must run first: it scans every UIRoot for screens, creates the popup, bare popup and
 * loading overlay from prefabs when the scene lacks them, wires the stacks' events to this
 * manager's listener lists, and calls Init on every registered screen. Screen changes pass a lock
 * check tied to tutorial progress and are recorded in the screen history, which
 * ActivateStartupScreen reads to return to the last screen of a group. PurgeManager resets that
 * state and clears IsInitialized.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Screens.Popup;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    public class UIScreenManager : Singleton<UIScreenManager>, IManager
    {
        #region Prefab Paths

        /// <summary>
        /// Resources paths of the prefabs that Initialize instantiates when the scan finds no
        /// popup, bare popup or loading overlay screen.
        /// </summary>
        const string s_PopupPath = "UI/Animus/Screens/UIPopup";
        const string s_PopupBarePath = "UI/Animus/Screens/UIPopupBare";
        const string s_LoadingOverlayPath = "UI/Animus/Screens/LoadingOverlay";
        
        #endregion

        #region Enums
        /// <summary>
        /// UI has the same value as InGame, so GetAtlasByType treats both alike.
        /// </summary>
        public enum EAtlasType
        {
            Shared,
            Animus,
            InGame,
            UI = InGame,
        }
        #endregion

        /// <summary>
        /// Relays the base stack's OnScreenChange with the from and to screen ids; it is subscribed
        /// in Initialize and unsubscribed in PurgeManager.
        /// </summary>
        public event UIScreenStack.OnScreenChangeDelegate OnScreenChange;
        /// <summary>
        /// Registered screens keyed by the int value of their screen id; only the first screen
        /// registered for an id is kept.
        /// </summary>
        private readonly BBDictionary<int, UIScreen> m_screens = new BBDictionary<int, UIScreen>(32);
        /// <summary>
        /// Default screen for ActivateStartupScreen when the screen history has no valid entry for
        /// its group.
        /// </summary>
        private EScreenID m_startScreenId = EScreenID.Mission;
        private UIScreenHistoryDetails m_lastScreenHistory = new UIScreenHistoryDetails();

        /// <summary>
        /// Cache filled by Initialize and refreshed by GetAtlasByType whenever a lookup misses.
        /// </summary>
        private UIAtlas[] m_atlases;

        /// <summary>
        /// Popups and overlays stack here above the base screen; while it holds anything, the base
        /// top screen has lost focus.
        /// </summary>
        private readonly UIScreenStack m_modalScreenStack = new UIScreenStack();
        private readonly UIScreenStack m_baseScreenStack = new UIScreenStack();

        /// <summary>
        /// Visibility of the assassin container saved by PushScreen and restored by PopScreen; it
        /// holds a single value, so a second push overwrites the state saved by the first.
        /// </summary>
        private bool m_assassinContainerLastState;

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// One-shot bypass of the lock check in ChangeScreen, which resets it as soon as the check
        /// passes, even if the stack then refuses the change.
        /// </summary>
        public bool OverrideLockedScreen { get; set; }

        /// <summary>
        /// Raised from the stack events through the relay callbacks wired in Initialize.
        /// </summary>
        public readonly List<EventDelegate> onScreenChanged = new List<EventDelegate>();
        public readonly List<EventDelegate> onScreenPopped = new List<EventDelegate>();
        public readonly List<EventDelegate> onScreenPushed = new List<EventDelegate>();
        public readonly List<EventDelegate> onModalScreenChanged = new List<EventDelegate>();
        public readonly List<EventDelegate> onModalScreenPopped = new List<EventDelegate>();
        public readonly List<EventDelegate> onScreenManagerInitialized = new List<EventDelegate>();

        /// <summary>
        /// Top of the modal stack, or null when no popup is shown.
        /// </summary>
        public UIScreen CurrentModalScreen
        {
			get 
			{
				if (m_modalScreenStack.Depth > 0)
				{
					return m_modalScreenStack.CurrentScreen;
				}
				return null;
			}
        }

        public UIScreen PreviousModalScreen
        {
            get { return m_modalScreenStack.PreviousScreen; }
        }

        public UIScreen CurrentScreen
        {
			get { return m_baseScreenStack.CurrentScreen; }
        }

        public UIScreen PreviousScreen
        {
            get { return m_baseScreenStack.PreviousScreen; }
        }

        public EScreenID LastValidScreenId
        {
            get { return m_baseScreenStack.LastValidScreenId; }
        }

        public EScreenID CurrentScreenId
        {
            // Invalid when the base stack is empty.
            get { return CurrentScreen != null ? CurrentScreen.ScreenId : EScreenID.Invalid; }
        }

        public bool HasStartedTutorial { get; set; }
        public UIScreenHistoryDetails LastScreenHistory
        {
            get
            {
                return m_lastScreenHistory;
            }
        }

        public UISceneData SceneData { get; set; }

		/// <summary>
		/// Maps the atlas type to a name and finds the atlas with that name, ignoring case. The
		/// cached array is searched first; on a miss the cache is replaced by every loaded UIAtlas
		/// and searched again, so each miss costs a full scan, and null is returned when nothing
		/// matches.
		/// </summary>
		public UIAtlas GetAtlasByType(EAtlasType _type)
		{
			// Shared is the fallback name; the switch overrides it for Animus and InGame, which
			// also covers UI.
			string atlasName = UIDataMapper.SHARED_ATLAS_NAME;

			switch (_type)
			{
				case EAtlasType.Animus:
					atlasName = UIDataMapper.ANIMUS_ATLAS_NAME;
					break;
				case EAtlasType.Shared:
					atlasName = UIDataMapper.SHARED_ATLAS_NAME;
					break;
				case EAtlasType.InGame:
					atlasName = UIDataMapper.INGAME_ATLAS_NAME;
					break;
			}

			UIAtlas atlas = null;
			if (m_atlases != null)
			{
				atlas = System.Array.Find(m_atlases, (UIAtlas _atlas) => { return string.Compare(_atlas.name, atlasName, System.StringComparison.OrdinalIgnoreCase) == 0; });
			}

			if (atlas == null)
			{
				m_atlases = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
				if (m_atlases != null)
				{
					atlas = System.Array.Find(m_atlases, (UIAtlas _atlas) => { return string.Compare(_atlas.name, atlasName, System.StringComparison.OrdinalIgnoreCase) == 0; });
				}
			}

			return atlas;
		}



        #region Modal screen (Popup)
        /// <summary>
        /// Only the first popup takes focus from the base screen; later popups take it from the
        /// popup beneath them inside the modal stack's PushScreen.
        /// </summary>
        public void ShowPopup(UIScreen _screen, UITweener _tween)
        {
            // Because if we are at the root there is no need to loose focus
            if (m_modalScreenStack.Depth == 0 && m_baseScreenStack.Depth > 0)
            {
                m_baseScreenStack.CurrentScreen.LooseFocus(m_baseScreenStack.CurrentScreen, _screen);
            }

            m_modalScreenStack.PushScreen(_screen, _tween);
        }

        /// <summary>
        /// Hides the top popup only when it is the standard UIPopUp screen showing the given
        /// content type; the bare popup and the loading overlay are left open.
        /// </summary>
        public void HidePopupIfPopupTypeIsOpend(UIPopup.EContentType _type)
        {
            if (m_modalScreenStack.Depth == 0)
            {
                return;
            }

            UIScreen screen = m_modalScreenStack.CurrentScreen;

            // Check if screen is not null 
            // Check if it is a popup
            // Check if the popup is the content type.
            
            if (screen != null && 
                screen.ScreenId == EScreenID.UIPopUp &&
                (screen as UIPopup).CurrentContentType == _type)
            {
                HideCurrentPopupScreen();
            }
        }
        
        /// <summary>
        /// Pops the top modal screen, playing _tween or, when it is null, that screen's OutTweener.
        /// When this empties the modal stack, focus returns to the base screen, mirroring
        /// ShowPopup.
        /// </summary>
        public void HideCurrentPopupScreen(UITweener _tween = null)
        {
			// No-op when no popup is open, since popping an empty stack would throw.
			if (m_modalScreenStack.Depth == 0)
				return;

            m_modalScreenStack.PopScreen(_tween);

            if (m_modalScreenStack.Depth == 0 && m_baseScreenStack.Depth > 0)
            {
                m_baseScreenStack.CurrentScreen.GainFocus();
            }
        }
        #endregion

        #region Screens

        /// <summary>
        /// The modal stack is purged without an out tween, while the base top screen is popped with
        /// _tween before the base stack is purged. PurgeStack then forces Exit on that popped
        /// screen if its out tween and deactivation have not both finished.
        /// </summary>
        public void ClearStack(UITweener _tween = null)
        {
            if (m_modalScreenStack.Depth > 0)
            {
                m_modalScreenStack.PurgeStack();
            }

            if (m_baseScreenStack.Depth > 0)
            {
                m_baseScreenStack.PopScreen(_tween);
                m_baseScreenStack.PurgeStack();
            }
        }

        /// <summary>
        /// Goes through ChangeScreen, so the lock check applies, and the previous screen recorded
        /// on the current screen replaces the whole base stack instead of being popped back to.
        /// </summary>
        public void GoToPreviousScreen()
        {
			if (CurrentScreen == null)
                return;
			
			ChangeScreen(CurrentScreen.m_previousScreen, new UITweenHandle(null, null));
        }

		/// <summary>
		/// Saves the assassin container's visibility, which PopScreen restores after popping.
		/// </summary>
		public void PushScreen(UIScreen _screen,  UITweener _tween = null)
		{
			if (SceneData != null && SceneData.AssassinContainer != null)
			{
				m_assassinContainerLastState = SceneData.AssassinContainer.IsVisible;
			}

			// Update the screen stack
			m_baseScreenStack.PushScreen(_screen, _tween);
		}

		/// <summary>
		/// Requires a non-empty base stack, because the stack pops without checking. Returns the
		/// popped screen.
		/// </summary>
		public UIScreen PopScreen(UITweener _tween = null)
		{
			UIScreen lastScreen = m_baseScreenStack.PopScreen(_tween);
			if (SceneData != null && SceneData.AssassinContainer != null)
			{
				SceneData.AssassinContainer.SetVisibility(m_assassinContainerLastState);
			}

			return lastScreen;
		}

        public void ChangeScreen(EScreenID _screenID) { ChangeScreen(_screenID, new UITweenHandle(null, null)); }

        /// <summary>
        /// Changes only when OverrideLockedScreen is set or the screen is unlocked. History is
        /// recorded only when the stack accepts the change; it refuses when the target is already
        /// on top or the top entry is null.
        /// </summary>
        public void ChangeScreen(EScreenID _screenID, UITweenHandle _tween)
        {
            if (OverrideLockedScreen || IsScreenUnlocked(_screenID))
            {
                OverrideLockedScreen = false;
                if (m_baseScreenStack.ChangeScreen(_screenID, _tween))
                {
                    LastScreenHistory.OnScreenChange(_screenID);
                }
            }
        }

        /// <summary>
        /// Until the tutorial's assassin creation is done every screen counts as unlocked; after
        /// that, a screen is unlocked when its matching header button type is.
        /// </summary>
        public bool IsScreenUnlocked(EScreenID _screenID)
        {
            if (UiMain.Instance.TutorialManager.HasCompletedAssassinCreation == false)
            {
                return true;
            }

            UIButtonHeader.EHeaderType _requiredButtonType = UIButtonHeaderUtil.GetButtonHeaderTypeByScreen(_screenID);

            return UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(_requiredButtonType);
        }
        #endregion

        /// <summary>
        /// Callers here check the result for null to tell whether a screen id is registered.
        /// </summary>
        public UIScreen GetScreen(EScreenID _id)
        {
            UIScreen screen;
            m_screens.TryGetValue((int)_id, out screen);

            return screen;
        }

        /// <summary>
        /// Duplicate ids are ignored entirely: the later screen is neither stored nor has its
        /// Active flag changed. New screens start inactive unless _enabled is true.
        /// </summary>
        public void RegisterScreen(UIScreen _screen, bool _enabled = false)
        {
            if (!m_screens.ContainsKey((int) _screen.ScreenId))
            {
                _screen.Active = _enabled;
                m_screens[(int) _screen.ScreenId] = _screen;
            }
        }

        /// <summary>
        /// Rebuilds the registry from scratch: every UIScreen under every UIRoot, inactive objects
        /// included, is registered inactive, and when two screens share an id the one found first
        /// wins.
        /// </summary>
        void UpdateScreenList()
        {
            m_screens.Clear();
            var roots = UIRoot.list.ToArray();
            for (int index = 0; index < roots.Length; index++) {
                UIScreen[] screens = roots[index].GetComponentsInChildren<UIScreen>(true);
                for (int screenIndex = 0; screenIndex < screens.Length; screenIndex++) {
                    RegisterScreen(screens[screenIndex], false);
                }
            }
        }

        public void Initialize()
        {
            UpdateScreenList();

			var sharedRootTransform = UiMain.Instance.UISharedRoot.transform;
            // Without these screens the ScreenExtensions helpers find nothing and do nothing, so
            // missing ones are instantiated under the shared root.
            if (GetScreen(EScreenID.UIPopUp) == null)
                CreateAndRegisterScreen(s_PopupPath, "__popup", sharedRootTransform);
            
            if (GetScreen(EScreenID.UIPopUpBare) == null)
                CreateAndRegisterScreen(s_PopupBarePath, "__popupbare", sharedRootTransform);

            if (GetScreen(EScreenID.LoadingOverlay) == null)
                CreateAndRegisterScreen(s_LoadingOverlayPath, "__LoadingOverlay", sharedRootTransform);

            m_baseScreenStack.IsScreenStacksModal = false;

            m_modalScreenStack.IsScreenStacksModal = true;

            // Relays each stack event to the manager's own listener lists, so outside code
            // subscribes here instead of to the stacks.
            EventDelegate.Add(m_modalScreenStack.onScreenChanged, OnModalScreenChanged);
            EventDelegate.Add(m_modalScreenStack.onScreenPopped, OnModalScreenPopped);
            EventDelegate.Add(m_baseScreenStack.onScreenChanged, OnScreenChanged);
            EventDelegate.Add(m_baseScreenStack.onScreenPopped, OnScreenPopped);
            EventDelegate.Add(m_baseScreenStack.onScreenPushed, OnScreenPushed);

            m_baseScreenStack.OnScreenChange += OnScreenChangeCallback;

            // Runs over a copy of the keys after the stacks are wired and the extra screens are
            // created, so every registered screen, found or created, gets Init.
            List<int> screenIds = new List<int>(m_screens.Keys);
            for (int i = 0; i < screenIds.Count; i++)
			{
				m_screens[screenIds[i]].Init();
			}

            m_atlases = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];

            // Listeners run only after IsInitialized is true and the atlases are cached.
            IsInitialized = true;
            EventDelegate.Execute(onScreenManagerInitialized);
        }

        /// <summary>
        /// Empties both stacks and the registry, clears four of the manager's listener lists,
        /// repairs the history after a mission, drops scene data and the atlas cache, and
        /// unsubscribes the base stack relay.
        /// </summary>
        public void PurgeManager()
        {
            m_baseScreenStack.PurgeStack();
            m_modalScreenStack.PurgeStack();

			m_screens.Clear();

            onScreenChanged.Clear();
            onModalScreenChanged.Clear();
            onModalScreenPopped.Clear();
            onScreenManagerInitialized.Clear();

            FixScreenAfterMission();

            SceneData = null;

			m_atlases = null;

            IsInitialized = false;
            HasStartedTutorial = false;

            if (UiMain.IsAvailable)
                UiMain.Instance.PurgeAnimusScreen();

            m_baseScreenStack.OnScreenChange -= OnScreenChangeCallback;
        }

        /// <summary>
        /// Hides every registered screen, then picks the start screen: the last valid screen
        /// recorded for the start screen's group, whose lookup also uses the current mission sub
        /// menu type, otherwise Mission. NewsFeedScreen overrides both once assassin creation is
        /// done and the startup screens should show.
        /// </summary>
        public void ActivateStartupScreen()
        {
            List<int> screenIds = new List<int>(m_screens.Keys);
            for (int i = 0; i < screenIds.Count; i++)
            {
                m_screens[screenIds[i]].Active = false;
            }

            EScreenID screenToActiveInGroup = m_startScreenId;
            UIScreenHistoryDetails.EUIScreenGroups currentGroupScreen = UIScreenHistoryDetails.GetGroupIdByScreenId(m_startScreenId, Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType);
            UIScreenHistoryDetails.ScreenHistory lastScreenGroup = LastScreenHistory.GetLastScreenByScreenGroup(currentGroupScreen);
            if (lastScreenGroup != null && lastScreenGroup.ScreenId != EScreenID.Invalid)
            {
                screenToActiveInGroup = lastScreenGroup.ScreenId;
            }

            if (UiMain.Instance.TutorialManager.HasCompletedAssassinCreation &&
                UiMain.Instance.ShouldShowAnimusStartupScreens)
            {
                screenToActiveInGroup = EScreenID.NewsFeedScreen;
            }
            else if (Main.Instance.IsNetworkEnabled && !UiMain.Instance.TutorialManager.IsTutorialFinished
                    && UiMain.Instance.TutorialManager.SetFirstAvailableStep() == true)
            {
                // Reached when online, the tutorial is unfinished and SetFirstAvailableStep
                // reports a step; the screen is then left unchanged. SetFirstAvailableStep is only
                // called when the two checks before it hold.
                return;
            }

            // The handle carries no tweens, so the target's InTweener and the current top's
            // OutTweener are used.
            ChangeScreen(screenToActiveInGroup, new UITweenHandle());
        }

        /// <summary>
        /// For non-campaign missions, restores the sub menu type and the screen recorded for the
        /// contract mission group, changing each only when it differs.
        /// </summary>
        public void ValidateMissionListOnError()
        {
            if (!Singleton<StateManager>.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
            {
                var data = m_lastScreenHistory.GetLastScreenByScreenGroup(UIScreenHistoryDetails.EUIScreenGroups.ContractMission);
                if (Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType != data.MenuType)
                {
                    Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType = data.MenuType;
                }
                if (CurrentScreenId != data.ScreenId)
                {
                    ChangeScreen(data.ScreenId, new UITweenHandle());
                }
            }
        }

        #region Callbacks
        /// <summary>
        /// Forwards only when the event has subscribers, since raising a null event throws.
        /// </summary>
        void OnScreenChangeCallback(EScreenID _from, EScreenID _to)
        {
			if (OnScreenChange != null)
			  OnScreenChange(_from, _to);
        }

        void OnModalScreenChanged()
        {
            EventDelegate.Execute(onModalScreenChanged);
        }

        void OnModalScreenPopped()
        {
            EventDelegate.Execute(onModalScreenPopped);
        }


        void OnScreenChanged()
        {
            EventDelegate.Execute(onScreenChanged);
        }

        void OnScreenPopped()
        {
            EventDelegate.Execute(onScreenPopped);
        }

        void OnScreenPushed()
        {
            EventDelegate.Execute(onScreenPushed);
        }
        #endregion

        #region Utils
        
        /// <summary>
        /// Instantiates the prefab at _path as a child of _parent, renames it, and anchors its
        /// UIPanel to the parent with zero offsets on every side. A UIScreen on the root is
        /// initialized and registered inactive. The prefab root must carry a UIPanel, because the
        /// result is used unchecked.
        /// </summary>
        void CreateAndRegisterScreen(UIPath _path, string _name, Transform _parent)
        {
            var screenGO = NGUITools.AddChild(_parent.gameObject, Resources.Load(_path) as GameObject);

            if (screenGO != null)
            {
                var uiScreen = screenGO.GetComponent<UIScreen>();
                if (uiScreen != null)
                {
                    uiScreen.Init();
                    RegisterScreen(uiScreen);
                }

                screenGO.name = _name;

                var panel = screenGO.GetComponent<UIPanel>();
                panel.SetAnchor(_parent.gameObject, 0, 0, 0, 0);
            }
        }
        #endregion
        /// <summary>
        /// Called from PurgeManager to repair the screen history and the mission screen state after
        /// the screens are gone.
        /// </summary>
        void FixScreenAfterMission()
        {
            LastScreenHistory.FixHistoryAfterMission();
            Singleton<StateManager>.Instance.MissionSelectionManager.FixMissionScreenOnClear();  
        }
    }
}
