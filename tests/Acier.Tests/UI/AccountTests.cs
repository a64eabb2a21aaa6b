using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Tutorial.Flow;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A new player's first menu step, the account screen, takes the player's name from the on-screen keyboard.</summary>
	public class AccountTests : UITestBase
	{
		/// <summary>The account screen's scene (its tutorial step and the screen's object); the menu starts at the tutorial's first step.</summary>
		private TouchScreenKeyboard OpenAccountScreen()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.AccountCreation);
			screen.gameObject.SetActive(false);
			EventDelegate.Add(screen.onInit, Child<TutorialAccountCreationScreen>(screen.gameObject, "Tutorial").ScreenInit);
			AccountCreationScreen account = Child<AccountCreationScreen>(screen.gameObject, "Account", 2);
			Set(account, "m_lblTitle", Child<Assets.Scripts.UI.Localization.UILabelLocalizer>(account.gameObject, "Title")); // the title label's localizer
			OpenUI(screen);
			// The menu's scene, the Animus mission, is loaded.
			Set(Main.Instance.SceneLoader, "CurrentMissionDescription", new Assets.Scripts.Network.Missions.MissionDescExt(BuildDefinition.AnimusMission.RootNode.Components[0].MissionRootContent));
			UIScreenManager.Instance.ActivateStartupScreen();
			Pump(() => Get<TouchScreenKeyboard>(account, "m_keyboard") != null);
			return Get<TouchScreenKeyboard>(account, "m_keyboard");
		}

		[Fact]
		public void TheTypedNameBecomesTheProfilesName()
		{
			OpenAccountScreen().text = "Marco";
			Pump(() => Profiles.Profile.userName != "");

			Assert.Equal("Marco", Profiles.Profile.userName);
		}

		[Fact]
		public void ABlankNameIsNotSentAndShowsTheInvalidNamePopup()
		{
			OpenAccountScreen().text = "   ";
			Pump(() => UIScreenManager.Instance.IsPopupOpen());
			EngineHost.RunFrames(10);

			Assert.Equal("", Profiles.Profile.userName);
		}
	}
}
