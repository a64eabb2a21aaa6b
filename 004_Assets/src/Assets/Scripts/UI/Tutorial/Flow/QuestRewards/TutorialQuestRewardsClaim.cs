using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.MVC.Controllers.Events;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SolraDor.Utils;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.QuestRewards
{
	// Token: 0x0200187B RID: 6267
	public class TutorialQuestRewardsClaim : TutorialButtonClickBase
	{
		// Token: 0x06005805 RID: 22533 RVA: 0x001C8A18 File Offset: 0x001C6C18
		public override string Name
		{
			get
			{
				return "TutorialQuestRewardsClaim";
			}
		}

		// Token: 0x06005806 RID: 22534 RVA: 0x001C8A20 File Offset: 0x001C6C20
		public override void Deactivate()
		{
			// Deactivate may be called more than once; the guard keeps the handler removal and
			// base teardown to the first call while active.
			if (!base.IsActive)
			{
				return;
			}
			// Unity's bool test is false for a destroyed object as well as for null, so the
			// unsubscribe is skipped once the quest item is gone.
			if (this.m_questItem)
			{
				this.m_questItem.OnItemClaimed -= new global::System.Action<UIEventItemController, bool>(this.OnClaimedEvent);
			}
			base.Deactivate();
		}

		// Token: 0x06005807 RID: 22535 RVA: 0x001C8A70 File Offset: 0x001C6C70
		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();
			// Destruction can happen without Deactivate, so the claim handler is removed here as
			// well. Removing a handler that is not attached leaves the delegate unchanged.
			if (this.m_questItem != null && this.m_questItem.OnItemClaimed != null)
			{
				UIEventItemController questItem = this.m_questItem;
				questItem.OnItemClaimed = (global::System.Action<UIEventItemController, bool>)global::System.Delegate.Remove(questItem.OnItemClaimed, new global::System.Action<UIEventItemController, bool>(this.OnClaimedEvent));
			}
			this.m_questItem = null;
		}

		// Token: 0x06005808 RID: 22536 RVA: 0x001C8AD8 File Offset: 0x001C6CD8
		protected override void OnSetupInternal()
		{
			// m_rank is filled in by ConditionAllowShow and applied before the daily quest list is
			// selected and its items are read.
			Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank = this.m_rank;
			this.m_eventScreenChild.SelectDailyQuestButton();
			UIEventItemController[] itemController = this.m_eventScreenChild.ItemController;
			// Takes the first claimable item in list order; any later claimable items are ignored.
			for (int i = 0; i < itemController.Length; i++)
			{
				if (itemController[i].IsClaimable)
				{
					this.m_questItem = itemController[i];
					break;
				}
			}
			UIEventItemController questItem = this.m_questItem;
			questItem.OnItemClaimed = (global::System.Action<UIEventItemController, bool>)global::System.Delegate.Combine(questItem.OnItemClaimed, new global::System.Action<UIEventItemController, bool>(this.OnClaimedEvent));
			// The step's target widget becomes this item's claim button, set before
			// base.OnSetupInternal runs.
			this.m_buttonWidget = this.m_questItem.ClaimButtonWidget;
			base.OnSetupInternal();
		}

		// Token: 0x06005809 RID: 22537 RVA: 0x001C8B80 File Offset: 0x001C6D80
		public override bool ConditionAllowShow()
		{
			// Also writes m_rank through the out parameter; it stays -1 until this has run.
			return TutorialHelper.ConditionAllowShowQuestRewards(this, out this.m_rank);
		}

		// Token: 0x0600580A RID: 22538 RVA: 0x001C8B94 File Offset: 0x001C6D94
		private void OnClaimedEvent(UIEventItemController _uiEventItemController, bool _b)
		{
			UIEventItemController questItem = this.m_questItem;
			// The handler removes itself first, so a second claim cannot finish the category
			// again.
			questItem.OnItemClaimed = (global::System.Action<UIEventItemController, bool>)global::System.Delegate.Remove(questItem.OnItemClaimed, new global::System.Action<UIEventItemController, bool>(this.OnClaimedEvent));
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(this.Category, null);
		}

		// Token: 0x17001858 RID: 6232
		// (get) Token: 0x0600580B RID: 22539 RVA: 0x001C8BDC File Offset: 0x001C6DDC
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatMs26QuestRewards;
			}
		}

		// Token: 0x17001859 RID: 6233
		// (get) Token: 0x0600580C RID: 22540 RVA: 0x001C8BE0 File Offset: 0x001C6DE0
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x0600580D RID: 22541 RVA: 0x001C8BE8 File Offset: 0x001C6DE8
		public override EScreenID GetScreenId()
		{
			return EScreenID.EventProgressionScreen;
		}

		// Token: 0x0600580E RID: 22542 RVA: 0x001C8BEC File Offset: 0x001C6DEC
		public override int GetHeaderText()
		{
			return 7147;
		}

		// Token: 0x0600580F RID: 22543 RVA: 0x001C8BF0 File Offset: 0x001C6DF0
		public override int GetDescriptionText()
		{
			return 7148;
		}

		// Token: 0x0400446E RID: 17518
		[SerializeField]
		private UIEventScreenChild m_eventScreenChild;

		// Token: 0x0400446F RID: 17519
		private UIEventItemController m_questItem;

		// Token: 0x04004470 RID: 17520
		private int m_rank = -1;

		// Token: 0x04004471 RID: 17521
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);
	}
}
