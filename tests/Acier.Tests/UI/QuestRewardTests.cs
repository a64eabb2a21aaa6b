using AcierProtocol;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.MVC.Controllers.Events;
using Assets.Scripts.UI.MVC.Models.DailyQuest;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;
using Quest = AcierProtocol.ProgressionQuests.RankQuests.Quest;

namespace Acier.Tests.UI
{
	/// <summary>A rank quest's row on the events screen claims the finished quest's reward.</summary>
	public class QuestRewardTests : UITestBase
	{
		private readonly UIEventItemController m_row;

		public QuestRewardTests()
		{
			UISceneData sceneData = OpenUI();
			Set(sceneData, "m_recivedItemMgr", Child<UIRecivedItemManager>(sceneData.gameObject, "RecivedItems", 1));
			// The quest's row: its view (a widget, the anchor root of its parts) and its controller.
			GameObject row = new GameObject("QuestRow");
			row.SetActive(false);
			GameObject view = new GameObject("View");
			view.transform.parent = row.transform;
			view.AddComponent<UIWidget>();
			m_row = row.AddComponent<UIEventItemController>();
			Set(m_row, "m_itemView", Wire(view.AddComponent<Assets.Scripts.UI.MVC.UIView.Events.UIEventItemViewPresenter>(), 1));
			Wire(m_row);
			row.SetActive(true);
		}

		/// <summary>The rank's quest chain the server keeps for the player (one quest of 3 kills, its reward 100 coins); the next reply brings it.</summary>
		private Quest GiveQuest(uint _progress)
		{
			UserProfile mine = Me.Profile;
			var quest = new Quest
			{
				progress = _progress, numberOfTimesToPerform = 3, status = _progress < 3 ? EQuestStatus.InProgress : EQuestStatus.Finished,
				reward = new MissionGoalLoot { resources = new[] { new ResourceFromTemplate { resource = new Resource { type = EResourceType.SoftCurrency, amount = 100 } } } },
			};
			mine.progressionQuests = new ProgressionQuests { rankQuests = new[] { new ProgressionQuests.RankQuests { rankIdx = 0, questChain = new[] { quest }, expiresAtTimeStamp = (ulong)System.DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeMilliseconds() } } };
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			return Profiles.Profile.progressionQuests.rankQuests[0].questChain[0];
		}

		[Fact]
		public void AFinishedQuestsRewardIsClaimedIntoTheWallet()
		{
			m_row.Initialize(new UIDailyQuestItemModel { Quest = GiveQuest(3) });
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);

			m_row.OnClaimClick(); // what the row's claim button calls
			Pump(() => m_row.IsClaimed && !UIEventScreenChild.IsWaitingForItemClaim);

			Assert.Equal(coins + 100, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
			Assert.Equal(EQuestStatus.Claimed, Profiles.Profile.progressionQuests.rankQuests[0].questChain[0].status);
		}

		[Fact]
		public void AnUnfinishedQuestIsNotClaimed()
		{
			m_row.Initialize(new UIDailyQuestItemModel { Quest = GiveQuest(1) });
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);

			m_row.OnClaimClick();
			EngineHost.RunFrames(10);

			Assert.False(m_row.IsClaimed);
			Assert.Equal(coins, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}
	}
}
