using System;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.GeneralSettingsScreen;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The general settings screen's push-notification switches, saved to the server on leaving.</summary>
	public class OptionsTests : UITestBase
	{
		/// <summary>A switch row's prefab: a widget with its section and a slider that carries its highlighter.</summary>
		private static GameObject SwitchPrefab<T>() where T : Component
		{
			// The prefab from the engine host gets a widget and its section, wired.
			GameObject prefab = EngineHost.Prefab(typeof(T).Name);
			prefab.AddComponent<UIWidget>();
			Wire(prefab.AddComponent<T>(), 1);
			UISlider slider = prefab.GetComponentInChildren<UISlider>(true);
			GenericToggleHighlighter highlighter = Wire(slider.gameObject.AddComponent<GenericToggleHighlighter>());
			// The highlighter follows this slider.
			highlighter.Slider = slider;
			return prefab;
		}

		[Fact]
		public void TurningAllNotificationsOffIsSavedOnTheWayBack()
		{
			GameObject scene = new GameObject("Scenes");
			UIScreen options = Screen<UIScreen>(scene, EScreenID.OptionsMenu);
			UIScreen settings = Screen<UIScreen>(scene, EScreenID.GeneralSettingsMenu);
			// The back button returns to the options menu.
			settings.m_previousScreen = EScreenID.OptionsMenu;
			// Inactive until it is pushed.
			settings.gameObject.SetActive(false);
			GeneralSettingsNavigation navigation = Child<GeneralSettingsNavigation>(settings.gameObject, "Settings", 0);
			Set(navigation, "m_globalSwitchPrefab", SwitchPrefab<GlobalPushNotificationSection>());
			Set(navigation, "m_switchPrefab", SwitchPrefab<PushNotificationSwitchSection>());
			Set(navigation, "m_alignTarget", Child<UIWidget>(navigation.gameObject, "AlignTarget", 0)); // the rows stretch to it
			Wire(navigation, 1);
			EventDelegate.Add(settings.onInit, navigation.ScreenInit);
			OpenUI(options, settings);
			UIScreenManager.Instance.PushScreen(settings); // the options menu's tab
			Pump(() => settings.IsActivated);
			EngineHost.Step();

			// The global switch turns every notification off.
			navigation.GetComponentInChildren<GlobalPushNotificationSection>().m_switchSlider.value = 0f;
			EventDelegate.Execute(Get<UIButton>(navigation, "m_backButton").onClick);
			// Me.Profile is the server's copy, so the wait ends only once the settings have been
			// saved there.
			UserProfile onServer = Me.Profile;
			Pump(() => onServer.userSettings.pushNotificationSettings.All(_s => !_s.value));
		}
	}
}
