using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.MVC.Controllers.Events;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SolraDor.Utils;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.QuestIntro
{
	// Token: 0x0200187A RID: 6266
	internal class TutorialQuestIntroInfo : TutorialButtonProxyClickBase
	{
		// Token: 0x060057F7 RID: 22519 RVA: 0x001C8898 File Offset: 0x001C6A98
		public override string Name
		{
			get
			{
				return "TutorialQuestIntroInfo";
			}
		}

		// Token: 0x060057F8 RID: 22520 RVA: 0x001C88A0 File Offset: 0x001C6AA0
		protected override void OnSetupInternal()
		{
			// Selects the daily quest list and sets HeroicMissionRank to 1 before
			// base.OnSetupInternal runs, so the base setup works on that screen state.
			this.m_eventScreenChild.SelectDailyQuestButton();
			Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank = 1;
			base.OnSetupInternal();
		}

		// Token: 0x060057F9 RID: 22521 RVA: 0x001C88C4 File Offset: 0x001C6AC4
		public override bool ConditionAllowShow()
		{
			return TutorialHelper.ConditionDefaultCheck(this, false, false);
		}

		// Token: 0x17001855 RID: 6229
		// (get) Token: 0x060057FA RID: 22522 RVA: 0x001C88E4 File Offset: 0x001C6AE4
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.QuestIntro;
			}
		}

		// Token: 0x17001856 RID: 6230
		// (get) Token: 0x060057FB RID: 22523 RVA: 0x001C88E8 File Offset: 0x001C6AE8
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x060057FC RID: 22524 RVA: 0x001C88F0 File Offset: 0x001C6AF0
		public override EScreenID GetScreenId()
		{
			return EScreenID.EventProgressionScreen;
		}

		// Token: 0x060057FD RID: 22525 RVA: 0x001C88F4 File Offset: 0x001C6AF4
		public override int GetHeaderText()
		{
			return 7145;
		}

		// Token: 0x060057FE RID: 22526 RVA: 0x001C88F8 File Offset: 0x001C6AF8
		public override int GetDescriptionText()
		{
			// Uses the same header text id as TutorialQuestIntroEventTab; only the description
			// differs.
			return 8411;
		}

		// Token: 0x060057FF RID: 22527 RVA: 0x001C8900 File Offset: 0x001C6B00
		protected override void OnClickInternal()
		{
			// Clicking the proxy button finishes the whole QuestIntro category, not just this
			// step.
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(this.Category, null);
		}

		// Token: 0x06005800 RID: 22528 RVA: 0x001C8918 File Offset: 0x001C6B18
		protected override int GetButtonText()
		{
			return 3791;
		}

		// Token: 0x0400446A RID: 17514
		[SerializeField]
		protected UIEventScreenChild m_eventScreenChild;

		// Token: 0x0400446B RID: 17515
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);
	}
}
