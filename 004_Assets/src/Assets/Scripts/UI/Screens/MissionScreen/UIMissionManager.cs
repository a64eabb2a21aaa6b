/*
 * Coordinates the mission screen's sub-menus: campaign list, campaign missions, contract missions
 * and mission details, keeping at most one active. On init each sub-menu receives the shared
 * EarthPinManager and the screen's activate and deactivate events are hooked. Activation
 * subscribes to the back button and to MissionSelectionManager's state and rank events. Each state
 * change re-runs UpdateMissionScreen, which picks the sub-menu for SubMenuType, swaps it in and
 * copies its back-button flag to the screen. Back taps go to the active sub-menu, which may
 * consume them, and deactivation undoes the subscriptions and deactivates the current sub-menu.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.MissionDetailsScreen;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
	public class UIMissionManager : UIScreenChild
	{
		[SerializeField] private UIMissionListCampaigns m_missionListCampaigns;
		[SerializeField] private UIMissionListCampaignMissions m_missionListCampaignMissions;
		[SerializeField] private UIMissionListContractMissions m_missionListContractMissions;
		[SerializeField] private MissionDetailsData m_missionDetailsData;
		[SerializeField] private EarthPinManager m_earthPinManager;

		private UIMissionSubMenuBase m_currentMissionSubMenuBase;
		
		protected override void OnScreenInit()
		{
			m_earthPinManager.OnInit();
			m_missionListCampaigns.OnInit(m_earthPinManager);
			m_missionListCampaignMissions.OnInit(m_earthPinManager);
			m_missionListContractMissions.OnInit(m_earthPinManager);
			m_missionDetailsData.OnInit(m_earthPinManager);

			EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
			EventDelegate.Add(m_screen.onDeActivate, OnScreenDeactivate);
			
			Singleton<Assets.Scripts.UI.State.StateManager>.Instance.TemplateManager.CampaignCatalog.FixLocalStorageSeenMissionProgression();
		}

		protected override void OnScreenDestroy()
		{
			if (m_screen != null)
			{
				EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
				EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeactivate);
			}
			
			if (m_currentMissionSubMenuBase != null)
			{
				m_currentMissionSubMenuBase.OnDeactivate();
			}
			m_currentMissionSubMenuBase = null;
		}

		private void UpdateMissionScreen()
		{
			MissionSelectionManager missionPoolManager = StateManager.Instance.MissionSelectionManager;

			// Starts from whether heroic rank 1 is granted. Only contract missions keep it, the
			// other listed menu types clear it, and an unlisted type leaves newMenu null with the
			// flag unchanged.
			bool _showRankSwitch = EntitlementExtensions.IsHeroicRankGranted(1);
			
			// determine new list type 
			UIMissionSubMenuBase newMenu = null;
			switch(missionPoolManager.SubMenuType)
			{
				case MissionSelectionManager.EMissionMenu.Campaigns:
					newMenu = m_missionListCampaigns;
					_showRankSwitch = false;
					break;
				case MissionSelectionManager.EMissionMenu.CampaignMissions:
					newMenu = m_missionListCampaignMissions;
					_showRankSwitch = false;
					break;
				case MissionSelectionManager.EMissionMenu.ContractMissions:
					newMenu = m_missionListContractMissions;
					break;
				case MissionSelectionManager.EMissionMenu.CampaignDetails:
				case MissionSelectionManager.EMissionMenu.ContractDetails:
					// Both detail types share one component. Whether it is reactivated when moving
					// between them depends on what its ListType returns.
					newMenu = m_missionDetailsData;
					_showRankSwitch = false;
					break;
			}

			// activate if the new one is different again.
			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.CanSwitchRank = _showRankSwitch;
			// The assassin display is closed on every update, even when the sub-menu stays the
			// same.
			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Close();

			// Swaps only when nothing is active or the active ListType differs from the requested
			// type; the same type keeps the current menu without re-running OnActivate. A null
			// newMenu deactivates the old menu and leaves the field null.
			if(m_currentMissionSubMenuBase == null || m_currentMissionSubMenuBase.ListType != missionPoolManager.SubMenuType)
			{
				if(m_currentMissionSubMenuBase != null)
				{
					m_currentMissionSubMenuBase.OnDeactivate();
				}

				m_currentMissionSubMenuBase = newMenu;

				if(m_currentMissionSubMenuBase != null)
				{
					m_currentMissionSubMenuBase.OnActivate();
				}
			}

			// The screen's back button follows the active sub-menu; with none active the previous
			// setting stays.
			if (m_currentMissionSubMenuBase != null)
			{
				m_screen.ShowBackButton = m_currentMissionSubMenuBase.ShowBackButton;
			}
		}

		// events 
		private void OnScreenActivate()
		{
			// overrided to hide the switch asassins button - custom behaviour in mission screen.
			Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.ShowSwitchAssassins = false;

			// Removed again in OnScreenDeactivate, so back taps reach this screen only while it is
			// active.
			EventDelegate.Add(Singleton<UIScreenManager>.Instance.SceneData.BackButton.OnBeforeTapBack, OnBeforeTapBack);

			StateManager.Instance.MissionSelectionManager.OnMissionStateChanged += OnMissionStateChanged;
			StateManager.Instance.MissionSelectionManager.OnRankChanged += OnHeroicRankChanged;

			UpdateMissionScreen();
		}

		private void OnScreenDeactivate()
		{
			// Guarded so deactivation still works when scene data or the back button are already
			// gone; the BackButton test uses Unity's object-to-bool check.
			if(Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.BackButton)
			{
				EventDelegate.Remove(Singleton<UIScreenManager>.Instance.SceneData.BackButton.OnBeforeTapBack, OnBeforeTapBack);
			}

			StateManager.Instance.MissionSelectionManager.OnMissionStateChanged -= OnMissionStateChanged;
			StateManager.Instance.MissionSelectionManager.OnRankChanged -= OnHeroicRankChanged;

			// The earth zoom-out is skipped while the screen is being destroyed or when the bridge
			// was never initialised.
			if (!IsDestroyingScreen && BehaviourSingleton<EnvironmentBridgeMain>.IsInitialized)
			{
				BehaviourSingleton<EnvironmentBridgeMain>.Instance.CancelEarthTransitionAndZoomOut();
			}

			if(m_currentMissionSubMenuBase != null)
			{
				m_currentMissionSubMenuBase.OnDeactivate();
			}
			m_currentMissionSubMenuBase = null;
		}

		// overrides 
		public override void OnBackKey()
		{
			// The hardware back key takes the same path as the on-screen back button.
			OnBeforeTapBack();
		}

		// private -------------------------------
		private void OnBeforeTapBack()
		{
			// A sub-menu returns true to consume the tap. The result goes to StopBackTapEvent, and
			// when nothing consumes it, including when no sub-menu is active, the exit
			// confirmation is shown.
			bool stopBackEvent = false;
			if(m_currentMissionSubMenuBase != null)
			{
				stopBackEvent = m_currentMissionSubMenuBase.OnTapBack();
			}
			
			Singleton<UIScreenManager>.Instance.SceneData.BackButton.StopBackTapEvent = stopBackEvent;

			if(!stopBackEvent)
			{
				GenericAndroidBackKey.ShowExitConfirmation();
			}
		}
		
		private void OnMissionStateChanged(params object[] _params)
		{
			UpdateMissionScreen();
		}

		/// <summary>
		/// A rank change only refreshes the current sub-menu; it does not pick a different one.
		/// </summary>
		private void OnHeroicRankChanged(params object[] _params)
		{
			if (m_currentMissionSubMenuBase != null)
			{
				m_currentMissionSubMenuBase.Refresh();
			}
		}
	}
}
