/*
 * Keeps one header button's locked and enabled state in line with the player's profile, the
 * mission selection and the current screen. Start applies the pre-mission unlock state and
 * subscribes to profile, mission and screen events, which all route to OnEvaluateButton. The
 * evaluator starts inactive and becomes active only once the button reports unlocked. While
 * active, it recomputes the unlock state and then disables the button whose screen is already
 * showing.
 */
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	public class UIButtonHeaderEvaluator : MonoBehaviour
	{
		#region Fields
		[CheckAssigned][SerializeField] private UIButtonHeader m_buttonHeader;
		private bool m_isActive;
		#endregion

		#region Properties
		public bool IsActive
		{
			get { return m_isActive; }
			set
			{
				m_isActive = value;
				if (m_isActive)
				{
					OnEvaluateButton();
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Unlike OnEvaluateButton, this never activates the evaluator; it reevaluates only when
		/// the evaluator is already active.
		/// </summary>
		public void ForceEvaluat()
		{
			if (m_isActive)
			{
				OnEvaluateButton();
			}
		}
		#endregion

		private void Start()
		{
			// Setting false skips evaluation, so the locked-state change below is the only initial
			// update.
			IsActive = false;
		
			var isUnlocked = UIButtonHeaderUtil.WasHeaderButtonUnlockedBeforeMission(m_buttonHeader.HeaderType);
			m_buttonHeader.ChangeLockedState(isUnlocked, true, true);
		
			Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;
			Singleton<StateManager>.Instance.MissionSelectionManager.OnMissionStateChanged += OnMissionStateChanged;

			EventDelegate.Add(UIScreenManager.Instance.onScreenChanged, OnEvaluateButton);
			EventDelegate.Add(UIScreenManager.Instance.onScreenPopped, OnEvaluateButton);
		}


		private void OnDestroy()
		{
			if(Singleton<StateManager>.Instance.ProfileManager != null)
			{
				Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate -= OnProfileUpdate;
			}
			
			Singleton<StateManager>.Instance.MissionSelectionManager.OnMissionStateChanged -= OnMissionStateChanged;
			EventDelegate.Remove(UIScreenManager.Instance.onScreenChanged, OnEvaluateButton);
			EventDelegate.Remove(UIScreenManager.Instance.onScreenPopped, OnEvaluateButton);
		}

		private void OnMissionStateChanged(object[] _params)
		{
			OnEvaluateButton();
		}

		private void OnProfileUpdate(object[] _params)
		{
			OnEvaluateButton();
		}

		private void OnEvaluateButton()
		{
			if (IsActive)
			{
				EvaluateButtonUnlockedState();
				EvaluateButtonActiveStatus();
			}
			else if (m_buttonHeader.IsUnlocked)
			{
				IsActive = true;
			}
		}

		private void EvaluateButtonActiveStatus()
		{
			// A locked button keeps whatever enabled state it already had.
			if (!m_buttonHeader.IsUnlocked)
			{
				return;
			}

			var currentScreenId = UIScreenManager.Instance.CurrentScreenId;
			// This starts as "the button's own screen is showing"; the switch below narrows it for
			// some header types.
			var headerButtonIsInactive = m_buttonHeader.ScreenID == currentScreenId;
			var missionMenuType = Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType;
		
			switch (m_buttonHeader.HeaderType)
			{
				case UIButtonHeader.EHeaderType.MissionsCampaign:
					// Example: if both mission headers target the current screen and the submenu
					// is ContractMissions, Campaign stays enabled and Contracts is disabled.
					headerButtonIsInactive = headerButtonIsInactive && missionMenuType == MissionSelectionManager.EMissionMenu.Campaigns;
					break;
				case UIButtonHeader.EHeaderType.MissionsContracts:
					headerButtonIsInactive = headerButtonIsInactive && missionMenuType == MissionSelectionManager.EMissionMenu.ContractMissions;
					break;
				case UIButtonHeader.EHeaderType.Shop:
                    if (headerButtonIsInactive)
                    {
                        var screenController = UIScreenManager.Instance.GetScreen(currentScreenId);
                        if (screenController != null)
                        {
                            // On its own screen the Shop button stays enabled while that screen
                            // shows a back button.
                            headerButtonIsInactive = !screenController.ShowBackButton;
                        }
                    }
					break;
				case UIButtonHeader.EHeaderType.Assassin:
				case UIButtonHeader.EHeaderType.Social:
				case UIButtonHeader.EHeaderType.Codex:
					break;
			}
			m_buttonHeader.IsEnabled = !headerButtonIsInactive;
		}

		private void EvaluateButtonUnlockedState()
		{
			var lastProfile = Singleton<StateManager>.Instance.ProfileManager.LastProfileDataBeforeMission;
			var actualButtonStateIsUnlocked = UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(m_buttonHeader.HeaderType);
			// Without pre-mission entitlement data, the previous state is taken to equal the
			// current one, so the change is applied instantly.
			var previousStateUnlocked = lastProfile.EntitlementInventory != null ? UIButtonHeaderUtil.WasHeaderButtonUnlockedBeforeMission(m_buttonHeader.HeaderType) : actualButtonStateIsUnlocked;

			// The change is instant only when the unlock state matches the state before the
			// mission; a difference is passed with changeInstantly false.
			m_buttonHeader.ChangeLockedState(actualButtonStateIsUnlocked, actualButtonStateIsUnlocked == previousStateUnlocked,
										   false);
		}
	}
}
