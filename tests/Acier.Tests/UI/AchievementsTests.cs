using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.AchievementsScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The achievements screen, opened, lists the reached rank of an achievement, and its Claim claims it.</summary>
	public class AchievementsTests : UITestBase
	{
		public AchievementsTests()
		{
			global::Player.Scenes.AchievementsScreen();
			OpenUI(Screen<UIScreen>(new GameObject("Scenes"), EScreenID.ShopScreen)); // a screen the player leaves it for
		}

		/// <summary>The achievements screen (the host's scene) opened as the social hub opens it: its list's first row.</summary>
		private UIAchievementsItemDetails OpenAchievements()
		{
			UIScreenManager.Instance.ChangeScreen(EScreenID.AchievementsScreen);
			Pump(() => UIScreenManager.Instance.GetScreen(EScreenID.AchievementsScreen).IsActivated);
			EngineHost.Step(); // the rows take their data late in the frame
			return Object.FindObjectOfType<UIAchievementsItemsDetails>().GetComponentsInChildren<UIAchievementsItemDetails>().First(_i => _i.Index == 0);
		}

		/// <summary>A tap on the row's Claim button.</summary>
		private static void TapClaim(UIAchievementsItemDetails _item)
		{
			Tap(Get<Assets.Scripts.UI.Utils.UIButtonProxy>(_item, "m_claimButton").Button);
		}

		private Achievement FirstAssassin { get { return Profiles.Profile.achievements.entries.Single(); } }

		[Fact]
		public void ClaimingAReachedRankMarksItClaimedAndARankReachedLaterShowsOnTheNextOpening()
		{
			// The player's first assassin reached the first rank of the achievement.
			Assert.Equal(EAchievementState.AchievementClaimable, FirstAssassin.ranks.Single().state);
			UIAchievementsItemDetails item = OpenAchievements();
			Assert.Equal("Assassin created", Get<UILabel>(item, "m_headerLabel").text); // the row shows the achievement
			TapClaim(item);
			Pump(() => FirstAssassin.ranks.Single().state == EAchievementState.AchievementClaimed);

			// The screen left, a second assassin made in a free slot reaches the second rank; the screen opened again offers its claim.
			UIScreenManager.Instance.ChangeScreen(EScreenID.ShopScreen);
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.ShopScreen);
			FreeAssassinSlot();
			var berserker = StateManager.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(Assassin.EClassTypeId.Berserker);
			Assert.False(Call(_cb => Profiles.CreateAssassin(Assassin.EClassTypeId.Berserker, berserker.heads.headGuid, "Second", 1, 34, _cb)).IsError());
			item = OpenAchievements();
			Assert.True(Get<GameObject>(item, "m_buttonContainer").activeSelf); // claimable
			TapClaim(item);
			Pump(() => FirstAssassin.ranks.All(_r => _r.state == EAchievementState.AchievementClaimed) && FirstAssassin.ranks.Length == 2);
		}
	}
}
