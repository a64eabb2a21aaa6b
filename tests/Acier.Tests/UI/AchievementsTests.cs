using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Screens.AchievementsScreen;
using Assets.Scripts.UI.State;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J30: the achievements list shows the reached rank of an achievement, and its Claim claims it.</summary>
	public class AchievementsTests : UITestBase
	{
		/// <summary>The achievements list (rows of achievement items) filled with every category's achievements, as the screen's category tab does.</summary>
		private UIAchievementsItemDetails ShowAchievements()
		{
			OpenUI();
			GameObject row = EngineHost.Prefab("AchievementItem");
			row.AddComponent<UIWidget>().height = 100;
			Wire(row.AddComponent<UIAchievementsItemDetails>(), 1);
			GameObject go = new GameObject("Achievements");
			go.SetActive(false);
			UIAchievementsItemsDetails list = go.AddComponent<UIAchievementsItemsDetails>();
			var content = ScrollList(list, row);
			Set(content.gameObject.AddComponent<Assets.Scripts.UI.Utils.UIFocusChildInScrollView>(), "m_scrollView", content.transform.parent.GetComponent<UIScrollView>()); // it scrolls to a new claimable row
			Set(list, "m_wraperContainer", content);
			Wire(list);
			list.gameObject.SetActive(true);
			list.UpdateAchievementList(StateManager.Instance.AchievementsManager.AchievementCategoryData);
			EngineHost.Step(); // the rows take their data late in the frame
			return list.GetComponentsInChildren<UIAchievementsItemDetails>().First(_i => _i.Index == 0);
		}

		private Achievement FirstAssassin { get { return Profiles.Profile.achievements.entries.Single(); } }

		[Fact]
		public void ClaimingAReachedRankMarksItClaimed()
		{
			// The player's first assassin reached the first rank of the achievement.
			Assert.Equal(EAchievementState.AchievementClaimable, FirstAssassin.ranks.Single().state);
			UIAchievementsItemDetails item = ShowAchievements();

			item.OnClaimTap(); // its Claim button's click, as the row's prefab links it
			Pump(() => FirstAssassin.ranks.Single().state == EAchievementState.AchievementClaimed);
		}
	}
}
