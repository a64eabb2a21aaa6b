/*
 * Edits the player's push notification preferences through one global switch plus one switch row
 * per notification group. The rows are rebuilt each time the screen activates and removed on exit.
 * Per-group values live in the profile's user settings array, read at init, while the global
 * switch value is kept in PlayerPrefs. Moving the global switch, or resetting, sets every group to
 * the same value, with some groups always forced off, and refreshes the rows. Flags skip switch
 * events raised during the screen's own setup, and the static IsChanged decides whether leaving
 * sends the settings through a blocking network request before returning.
 */
using SolraDor.Utils;
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission;
using AcierProtocol;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.GeneralSettingsScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

public class GeneralSettingsNavigation : UIScreenChild
{
	[SerializeField]
	private UIButton m_backButton;

	[SerializeField]
	private UIButtonProxy m_resetButton;

	[SerializeField]
	private UITable m_vBox;

	[SerializeField]
	private UIRect m_alignTarget;

	[SerializeField]
	private GameObject m_globalSwitchPrefab;

	[SerializeField]
	private GameObject m_switchPrefab;

	[SerializeField]
	private UIExtendedLabel m_optionsHeader;

	/// <summary>
	/// Holds the profile's own array, so changing an element's value changes the profile's settings
	/// even before SaveSettings runs.
	/// </summary>
	private PushNotificationSetting[] m_pushNotificationSettings;

	private GlobalPushNotificationSection m_globalSection;

	/// <summary>
	/// 1 means on and 0 off; defaults to on when PlayerPrefs has no value.
	/// </summary>
	private float m_globalValue = 1f;

	/// <summary>
	/// Static, so it outlives this instance; set by user changes and cleared only after a save
	/// response.
	/// </summary>
	public static bool IsChanged;

	/// <summary>
	/// Set on activation so the first global switch event is skipped and row events are not counted
	/// as changes until that happens.
	/// </summary>
	private bool isOnScreenActivate;

	/// <summary>
	/// Set when activation had to move the new global switch to the stored value, so one extra
	/// global event is skipped.
	/// </summary>
	private bool isGlobalPrefabValueChanged;

	protected override void OnScreenInit()
	{
		ReadSettings();
		EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
		EventDelegate.Add(m_screen.onExit, OnScreenExit);
		EventDelegate.Add(m_backButton.onClick, GoBackToPreviousScreen);
		EventDelegate.Add(m_resetButton.onClick, ResetDefault);
		GlobalPushNotificationSection.OnGlobalSwitchDelegate += OnGlobalSliderUpdate;
		PushNotificationSwitchSection.OnSingleSwitchDelegate += OnSingleSwitchUpdate;
	}

	protected override void OnScreenDestroy()
	{
		if (m_screen != null)
		{
			EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
			EventDelegate.Remove(m_screen.onExit, OnScreenExit);
		}
		EventDelegate.Remove(m_backButton.onClick, GoBackToPreviousScreen);
		EventDelegate.Remove(m_resetButton.onClick, ResetDefault);
		GlobalPushNotificationSection.OnGlobalSwitchDelegate -= OnGlobalSliderUpdate;
		PushNotificationSwitchSection.OnSingleSwitchDelegate -= OnSingleSwitchUpdate;
	}

	private void OnScreenExit()
	{
		// Removing the rows here keeps the next activation from adding duplicates.
		m_vBox.transform.ClearChildren();
	}

	private void OnScreenActivate()
	{
		isOnScreenActivate = true;
		m_optionsHeader.text = LocalizationManager.Instance.Get(StringId.NOTIFICATIONS_WANT_TO_RECEIVE);
		GameObject gameObject = NGUITools.AddChild(m_vBox.gameObject, m_globalSwitchPrefab);
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		UIUtil.UpdateLeftAndRightAnchorsForTarget(widget, m_alignTarget);
		m_globalSection = gameObject.GetComponent<GlobalPushNotificationSection>();
		if (m_globalSection.m_switchSlider.value != m_globalValue)
		{
			m_globalSection.m_switchSlider.value = m_globalValue;
			isGlobalPrefabValueChanged = true;
		}
		// Visits every enum value but skips five groups, which get no row. Each row is tagged with
		// its group so UpdateSliders and SaveSettings can match it to a setting.
		Array values = Enum.GetValues(typeof(EPushNotificationGroup));
		foreach (object item in values)
		{
			EPushNotificationGroup ePushNotificationGroup = (EPushNotificationGroup)(int)item;
			if (ePushNotificationGroup != EPushNotificationGroup.NEW_ASSASSIN_PROFILE_ENTITLEMENT && ePushNotificationGroup != EPushNotificationGroup.NEW_CONTRACT_ALLATTEMPTS && ePushNotificationGroup != EPushNotificationGroup.NEW_CONTRACT_NORMAL && ePushNotificationGroup != EPushNotificationGroup.EXCLUSIVE_CONTENT && ePushNotificationGroup != EPushNotificationGroup.MASTERY)
			{
				GameObject switchRow = NGUITools.AddChild(m_vBox.gameObject, m_switchPrefab);
				UIWidget switchWidget = switchRow.GetComponent<UIWidget>();
				UIUtil.UpdateLeftAndRightAnchorsForTarget(switchWidget, m_alignTarget);
				PushNotificationSwitchSection switchSection = switchRow.GetComponent<PushNotificationSwitchSection>();
				switchSection.PushNotificationGroup = ePushNotificationGroup;
			}
		}
		// Asks the table to lay out the newly added rows.
		m_vBox.repositionNow = true;
		UpdateSliders();
	}

	private void ResetDefault()
	{
		// Reset turns everything on: global is stored as 1 and each group is enabled, except the
		// forced-off ones. ResetDefault itself does not set IsChanged.
		OnGlobalSliderValueChange(true);
		UpdateAllSettings(true);
	}

	private void OnGlobalSliderUpdate()
	{
		// When activation moved the switch, the first global event clears this flag and the next
		// one clears isOnScreenActivate. Only the events after those count as user changes.
		if (isGlobalPrefabValueChanged)
		{
			isGlobalPrefabValueChanged = false;
			return;
		}
		if (isOnScreenActivate)
		{
			isOnScreenActivate = false;
			return;
		}
		IsChanged = true;
		// Only exactly 1 counts as enabled.
		bool isEnabled = m_globalSection.m_switchSlider.value == 1f;
		OnGlobalSliderValueChange(isEnabled);
		UpdateAllSettings(isEnabled);
	}

	private void OnGlobalSliderValueChange(bool isEnabled)
	{
		m_globalValue = (isEnabled ? 1f : 0f);
		PlayerPrefs.SetFloat("GlobalNotificationSectionValue", m_globalValue);
		m_globalSection.SetSliderValue(m_globalValue);
	}

	private void OnSingleSwitchUpdate()
	{
		if (!isOnScreenActivate)
		{
			IsChanged = true;
		}
	}

	private void UpdateAllSettings(bool isEnabled)
	{
		PushNotificationSetting[] pushNotificationSettings = m_pushNotificationSettings;
		foreach (PushNotificationSetting pushNotificationSetting in pushNotificationSettings)
		{
			// Three groups are forced off whatever isEnabled is. NEW_CONTRACT_NORMAL and MASTERY
			// have no row but still take isEnabled here.
			if (pushNotificationSetting.pushNotificationGroup == EPushNotificationGroup.NEW_ASSASSIN_PROFILE_ENTITLEMENT || pushNotificationSetting.pushNotificationGroup == EPushNotificationGroup.NEW_CONTRACT_ALLATTEMPTS || pushNotificationSetting.pushNotificationGroup == EPushNotificationGroup.EXCLUSIVE_CONTENT)
			{
				pushNotificationSetting.value = false;
			}
			else
			{
				pushNotificationSetting.value = isEnabled;
			}
		}
		UpdateSliders();
	}

	private void UpdateSliders()
	{
		// Matches each row to settings by group; children without a PushNotificationSwitchSection,
		// such as the global switch, are skipped.
		List<Transform> childList = m_vBox.GetChildList();
		foreach (Transform item in childList)
		{
			PushNotificationSwitchSection section = item.GetComponent<PushNotificationSwitchSection>();
			if (!(section != null))
			{
				continue;
			}
			PushNotificationSetting[] pushNotificationSettings = m_pushNotificationSettings;
			foreach (PushNotificationSetting pushNotificationSetting in pushNotificationSettings)
			{
				if (section.PushNotificationGroup == pushNotificationSetting.pushNotificationGroup)
				{
					section.SetSliderValue(pushNotificationSetting.value ? 1f : 0f);
				}
			}
		}
	}

	public override void OnBackKey()
	{
		GoBackToPreviousScreen();
	}

	private void GoBackToPreviousScreen()
	{
		// With no changes, returns to the previous screen at once; with changes, SaveSettings
		// returns only from its response callback.
		if (IsChanged)
		{
			SaveSettings();
		}
		else
		{
			Singleton<UIScreenManager>.Instance.PopScreen();
			Singleton<UIScreenManager>.Instance.PushScreen(Singleton<UIScreenManager>.Instance.GetScreen(m_screen.m_previousScreen));
		}
	}

	private void ReadSettings()
	{
		m_globalValue = PlayerPrefs.GetFloat("GlobalNotificationSectionValue", 1f);
		m_pushNotificationSettings = Singleton<StateManager>.Instance.ProfileManager.Profile.userSettings.pushNotificationSettings;
	}

	private void SaveSettings()
	{
		// Takes the global value from the switch itself, so the stored value follows what is
		// shown.
		m_globalValue = m_globalSection.m_switchSlider.value;
		PlayerPrefs.SetFloat("GlobalNotificationSectionValue", m_globalValue);
		List<Transform> childList = m_vBox.GetChildList();
		foreach (Transform item in childList)
		{
			PushNotificationSwitchSection section = item.GetComponent<PushNotificationSwitchSection>();
			if (!(section != null))
			{
				continue;
			}
			PushNotificationSetting[] pushNotificationSettings = m_pushNotificationSettings;
			foreach (PushNotificationSetting pushNotificationSetting in pushNotificationSettings)
			{
				// Forced-off groups are set false on every row pass. Other groups take their row's
				// slider value, where only exactly 1 means on, and groups without a row keep their
				// current value.
				if (pushNotificationSetting.pushNotificationGroup == EPushNotificationGroup.NEW_ASSASSIN_PROFILE_ENTITLEMENT || pushNotificationSetting.pushNotificationGroup == EPushNotificationGroup.NEW_CONTRACT_ALLATTEMPTS || pushNotificationSetting.pushNotificationGroup == EPushNotificationGroup.EXCLUSIVE_CONTENT)
				{
					pushNotificationSetting.value = false;
				}
				else if (pushNotificationSetting.pushNotificationGroup == section.PushNotificationGroup)
				{
					pushNotificationSetting.value = ((section.GetSliderValue() == 1f) ? true : false);
				}
			}
		}
		Singleton<StateManager>.Instance.ProfileManager.Profile.userSettings.pushNotificationSettings = m_pushNotificationSettings;
		// Sends the user settings through a blocking network request. Clearing IsChanged and
		// navigating back happen only in the response callback.
		UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncResult)
		{
			Singleton<StateManager>.Instance.ProfileManager.ModifyUserSettings(Singleton<StateManager>.Instance.ProfileManager.Profile.userSettings, _asyncResult);
		}, null, delegate(IAsyncResult _response)
		{
			IsChanged = false;
			Singleton<UIScreenManager>.Instance.PopScreen();
			Singleton<UIScreenManager>.Instance.PushScreen(Singleton<UIScreenManager>.Instance.GetScreen(m_screen.m_previousScreen));
		});
	}
}
