using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The social hub's delete-profile popups, from the warning to the server's reset and the restart.</summary>
	public class SocialHubTests : UITestBase
	{
		[Fact]
		public void DeletingTheProfileResetsItOnTheServerAndAsksForARestart()
		{
			UIScreen social = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.SocialSelectionScreen);
			OpenUI(social);
			GameServer.Player me = Me;
			string id = me.Profile.id;

			UIResetProfileHelper.OpenResetProfilePopup();
			TapPopupButton(0); // delete
			TapPopupButton(1); // not linked to a social account: delete anyway
			TapPopupButton(0); // delete for good
			Pump(() => PopupHeader() == "Restart");

			Assert.NotEqual(id, me.Profile.id);
			TapPopupButton(0); // restart
			Assert.False(UIScreenManager.Instance.IsPopupOpen());
		}

		[Fact]
		public void AProfileNotLinkedToASocialAccountIsOfferedTheSocialHubFirst()
		{
			UIScreen social = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.SocialSelectionScreen);
			OpenUI(social);
			string id = Me.Profile.id;

			UIResetProfileHelper.OpenResetProfilePopup();
			TapPopupButton(0); // delete
			Assert.Equal("Reset profile", PopupHeader());
			TapPopupButton(0); // link the profile first
			Pump(() => social.IsActivated);

			Assert.False(UIScreenManager.Instance.IsPopupOpen());
			Assert.Equal(id, Me.Profile.id);
		}
	}
}
