using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.AssassinNamingScreen;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The naming screen creates an assassin of the class chosen before it.</summary>
	public class AssassinTests : UITestBase
	{
		private UICreateAssassinDetails m_details;
		private UIScreen m_screen;

		/// <summary>The class step's button stores the class, then the naming screen opens.</summary>
		private void OpenNamingScreen(Assassin.EClassTypeId _class)
		{
			m_screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.AssassinCreation);
			m_screen.gameObject.SetActive(false);
			m_details = Child<UICreateAssassinDetails>(m_screen.gameObject, "Details", 2);
			// One head sprite per head option of the class, as the scene lays them out.
			Set(m_details, "m_headIndex", Enumerable.Range(0, 6).Select(_i => Child<UISprite>(m_details.gameObject, "Head" + _i, 0)).ToList());
			// ScreenInit is hooked to onInit as the scene hooks it, so the details read the stored
			// class when the screen opens.
			EventDelegate.Add(m_screen.onInit, m_details.ScreenInit);
			OpenUI(m_screen);
			DataSenderNamingScreen sender = new GameObject("ClassButton").AddComponent<DataSenderNamingScreen>();
			// m_type is private and set by reflection, as the button's inspector value would be.
			Set(sender, "m_type", _class);
			sender.SendData();
			UIScreenManager.Instance.ChangeScreen(EScreenID.AssassinCreation);
			Pump(() => m_screen.IsActivated);
		}

		private void TapCreate()
		{
			EventDelegate.Execute(Get<UIButton>(m_details, "m_createButton").onClick);
		}

		[Fact]
		public void CreatingNamesTheNewAssassinAndSelectsIt()
		{
			FreeAssassinSlot(); // the first assassin took the new player's slot
			OpenNamingScreen(Assassin.EClassTypeId.Shadowblade);
			UIInput name = Get<UIInput>(m_details, "m_inputField");
			name.value = "Aldo";

			TapCreate();
			// Pump waits for the server's reply to add the second assassin to the profile.
			Pump(() => Profiles.Profile.assassins.assassins.Length == 2);

			Assassin created = Profiles.Profile.assassins.assassins[1];
			Assert.Equal(Assassin.EClassTypeId.Shadowblade, created.classTypeId);
			Assert.Equal("Aldo", created.assassinName.overrideName);
			// The new assassin becomes the selected one, and the slot freed above is used up.
			Assert.Equal(created.id, (string)Profiles.SelectedAssassin);
			Assert.Equal(0, Profiles.FreeAssassinSlots);
		}

		[Fact]
		public void ASecondAssassinWithoutAFreeSlotIsRefused()
		{
			OpenNamingScreen(Assassin.EClassTypeId.Shadowblade);

			TapCreate();
			Pump(ErrorPopupShown);

			// Both profiles must still hold only the first assassin after the refusal.
			Assert.Single(Me.Profile.assassins.assassins);
			Assert.Single(Profiles.Profile.assassins.assassins);
		}

		[Fact]
		public void AnEmptyNameDisablesCreate()
		{
			OpenNamingScreen(Assassin.EClassTypeId.Shadowblade);
			UIButton create = Get<UIButton>(m_details, "m_createButton");
			Assert.True(create.isEnabled);

			// Clearing the name disables Create at once, with no pump needed.
			Get<UIInput>(m_details, "m_inputField").value = "";

			Assert.False(create.isEnabled);
		}
	}
}
