using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.AchievementsScreen;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J30: the achievements screen, opened, lists the reached rank of an achievement, and its Claim claims it.</summary>
	public class AchievementsTests : UITestBase
	{
		/// <summary>The achievements screen (the host's scene) opened as the social hub opens it: its list's first row.</summary>
		private UIAchievementsItemDetails OpenAchievements()
		{
			global::Player.Scenes.AchievementsScreen();
			OpenUI();
			UIScreenManager.Instance.ChangeScreen(EScreenID.AchievementsScreen);
			Pump(() => UIScreenManager.Instance.GetScreen(EScreenID.AchievementsScreen).IsActivated);
			EngineHost.Step(); // the rows take their data late in the frame
			return Object.FindObjectOfType<UIAchievementsItemsDetails>().GetComponentsInChildren<UIAchievementsItemDetails>().First(_i => _i.Index == 0);
		}

		private Achievement FirstAssassin { get { return Profiles.Profile.achievements.entries.Single(); } }

		[Fact]
		public void ClaimingAReachedRankMarksItClaimed()
		{
			// The player's first assassin reached the first rank of the achievement.
			Assert.Equal(EAchievementState.AchievementClaimable, FirstAssassin.ranks.Single().state);
			UIAchievementsItemDetails item = OpenAchievements();
			Assert.Equal("Assassin created", Get<UILabel>(item, "m_headerLabel").text); // the row shows the achievement

			item.OnClaimTap(); // its Claim button's click, as the row's prefab links it
			Pump(() => FirstAssassin.ranks.Single().state == EAchievementState.AchievementClaimed);
		}
	}
}
