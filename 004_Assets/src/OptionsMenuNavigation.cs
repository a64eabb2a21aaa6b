/*
 * Drives the options overlay. GetActivated wires the back, tab, restart and return-to-Animus
 * buttons, shows the first tab and hides the others, and OnScreenDestroy unhooks the same
 * handlers. One tab is visible at a time and is tracked through m_lastTab. Closing restores the
 * saved pause state, returns to the last valid screen when the Animus is left empty, and fires the
 * static OverlayMenuClosed callback. Restart and abort each open a confirmation popup whose OK
 * button carries out the action.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup;
using ErrorPopup = Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.ScreenManager;
using SharedBaseLib.System.Extensions;
using SolraDor.Utils;
using UnityEngine;

public class OptionsMenuNavigation : UIScreenChild
{
	public delegate void OptionsMenuClosed();

	[SerializeField]
	private UIButton m_backButton;

	[SerializeField]
	private UIButton m_restartMission;

	[SerializeField]
	private UIButton m_backToAnimus;

	[SerializeField]
	private UISprite m_background;

	private List<GenericOptionsTab> m_allTabs;

	private GenericOptionsTab m_currentTab;

	private GenericOptionsTab m_lastTab;

	/// <summary>
	/// Static, so one callback is shared by every instance. It is invoked at the end of Deactivate.
	/// </summary>
	public static OptionsMenuClosed OverlayMenuClosed;

	[HideInInspector]
	public bool InGame;

	/// <summary>
	/// The pause state to return to on close. Deactivate resets it to NONE afterwards.
	/// </summary>
	public Timer.EPauseState PreviousPauseState { get; set; }

	public void GetActivated(List<GenericOptionsTab> getTabs, UIGrid _getGrid)
	{
		// Alpha is 1 when InGame is false and 0.8 when it is true.
		m_background.alpha = ((!InGame) ? 1f : 0.8f);
		EventDelegate.Add(m_backButton.onClick, Deactivate);
		m_allTabs = getTabs;
		for (int i = 0; i < m_allTabs.Count; i++)
		{
			EventDelegate.Add(m_allTabs[i].m_tabTrigger.onClick, OnClickedTab);
		}
		// Requires a non-empty tab list. The first tab is shown and remembered as m_lastTab so
		// that the first tab click hides it.
		m_allTabs[0].GetActivated();
		m_lastTab = m_allTabs[0];
		for (int j = 1; j < m_allTabs.Count; j++)
		{
			m_allTabs[j].GetDeactivated();
		}
		// Visibility of the return-to-Animus button is decided by the tutorial manager.
		m_backToAnimus.gameObject.SetActive(SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsSettingsReturnToAnimusButtonVisible());
		EventDelegate.Add(m_restartMission.onClick, OnRestartMission);
		EventDelegate.Add(m_backToAnimus.onClick, OnAbortMission);
	}

	public override void OnBackKey()
	{
		Deactivate();
	}

	public void Deactivate()
	{
		Singleton<UIScreenManager>.Instance.PopScreen();
		// The saved state is only restored if the timer is still in the overlay-menu pause. Any
		// other pause state is left as it is.
		if (SolraDor.Utils.Singleton<Timer>.Instance.PauseState == Timer.EPauseState.PauseOverlayMenu)
		{
			SolraDor.Utils.Singleton<Timer>.Instance.Pause(PreviousPauseState);
		}
		PreviousPauseState = Timer.EPauseState.NONE;
		// In the Animus, popping can leave no current screen, so the last valid screen is shown
		// again.
		if (Main.Instance.SceneLoader.InAnimus && Singleton<UIScreenManager>.Instance.CurrentScreen == null)
		{
			Singleton<UIScreenManager>.Instance.ChangeScreen(Singleton<UIScreenManager>.Instance.LastValidScreenId);
		}
		if (OverlayMenuClosed != null)
		{
			OverlayMenuClosed();
		}
	}

	protected override void OnScreenInit()
	{
	}

	protected override void OnScreenDestroy()
	{
		EventDelegate.Remove(m_backButton.onClick, Deactivate);
		// The tab list is null if the screen is destroyed before GetActivated ran.
		if (m_allTabs != null)
		{
			for (int i = 0; i < m_allTabs.Count; i++)
			{
				EventDelegate.Remove(m_allTabs[i].m_tabTrigger.onClick, OnClickedTab);
			}
		}
		EventDelegate.Remove(m_restartMission.onClick, OnRestartMission);
		EventDelegate.Remove(m_backToAnimus.onClick, OnAbortMission);
	}

	private void OnClickedTab()
	{
		if (m_lastTab != null)
		{
			m_lastTab.GetDeactivated();
		}
		// The clicked tab is located through the trigger that raised the event, whose parent
		// carries the GenericOptionsTab.
		GenericOptionsTab component = UIEventTrigger.current.transform.parent.GetComponent<GenericOptionsTab>();
		m_currentTab = component;
		m_currentTab.GetActivated();
		m_lastTab = m_currentTab;
	}

	private void OnRestartMission()
	{
		PopUpButtonConfiguration[] buttons = new PopUpButtonConfiguration[1]
		{
			new PopUpButtonConfiguration
			{
				ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
				Label = LocalizationManager.Instance.Get(StringId.OK),
				OnButtonPressed = delegate
				{
					// OK retries the mission directly, while the close button only hides the
					// popup.
					UIMissionHelper.RetryMission();
				}
			}
		};
		PopUpConfiguration.CloseButtonPressHandler onCloseButtonClicked = delegate
		{
			Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
		};
		PopUpConfiguration item = new PopUpConfiguration
		{
			Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
			ShowCloseButton = true,
			OnCloseButtonClicked = onCloseButtonClicked,
			Data = new ErrorPopup.ErrorContent.ErrorData
			{
				Description = LocalizationManager.Instance.Get(StringId.RestartMissionQuestion)
			},
			Heading = LocalizationManager.Instance.Get(StringId.ImportantNotice),
			Buttons = buttons
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(item);
	}

	private void OnAbortMission()
	{
		PopUpButtonConfiguration[] buttons = new PopUpButtonConfiguration[1]
		{
			new PopUpButtonConfiguration
			{
				ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
				Label = LocalizationManager.Instance.Get(StringId.OK),
				OnButtonPressed = delegate
				{
					// The popup is hidden before the switch to the Animus starts.
					Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
					UIMissionHelper.GoToAnimus();
				}
			}
		};
		PopUpConfiguration.CloseButtonPressHandler onCloseButtonClicked = delegate
		{
			Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
		};
		PopUpConfiguration item = new PopUpConfiguration
		{
			Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
			ShowCloseButton = true,
			OnCloseButtonClicked = onCloseButtonClicked,
			Data = new ErrorPopup.ErrorContent.ErrorData
			{
				Description = LocalizationManager.Instance.Get(StringId.ReturnToAnimusMissionAbortedQuestion)
			},
			Heading = LocalizationManager.Instance.Get(StringId.ImportantNotice),
			Buttons = buttons
		};
		Singleton<UIScreenManager>.Instance.ShowPopUpScreen(item);
	}
}
