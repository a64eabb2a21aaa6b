using SolraDor.Utils;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.QuestIntro
{
	// Token: 0x02001879 RID: 6265
	internal class TutorialQuestIntroEventTab : TutorialGotoBase
	{
		// Token: 0x060057E6 RID: 22502 RVA: 0x001C86E0 File Offset: 0x001C68E0
		protected void Start()
		{
			// OnScreenInit and OnScreenDestroy are tied to this component's Unity Start and
			// OnDestroy, so the step's screen hooks live and die with the component.
			this.OnScreenInit();
		}

		// Token: 0x060057E7 RID: 22503 RVA: 0x001C86E8 File Offset: 0x001C68E8
		protected void OnDestroy()
		{
			this.OnScreenDestroy();
		}

		// Token: 0x1700184B RID: 6219
		// (get) Token: 0x060057E9 RID: 22505 RVA: 0x001C8708 File Offset: 0x001C6908
		public override string Name
		{
			get
			{
				return "TutorialQuestIntroEventTab";
			}
		}

		// Token: 0x060057EA RID: 22506 RVA: 0x001C8710 File Offset: 0x001C6910
		public override bool ConditionAllowShow()
		{
			return TutorialHelper.ConditionDefaultCheck(this, false, false);
		}

		// Token: 0x1700184D RID: 6221
		// (get) Token: 0x060057EB RID: 22507 RVA: 0x001C8730 File Offset: 0x001C6930
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatMs26QuestIntro;
			}
		}

		// Token: 0x1700184E RID: 6222
		// (get) Token: 0x060057EC RID: 22508 RVA: 0x001C8734 File Offset: 0x001C6934
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x060057ED RID: 22509 RVA: 0x001C873C File Offset: 0x001C693C
		public override EScreenID GetScreenId()
		{
			// Reports whatever screen is current instead of a fixed id, unlike the other steps in
			// this flow, which each name one screen.
			return Singleton<UIScreenManager>.Instance.CurrentScreenId;
		}

		// Token: 0x060057EE RID: 22510 RVA: 0x001C8748 File Offset: 0x001C6948
		public override int GetHeaderText()
		{
			return 7145;
		}

		// Token: 0x060057EF RID: 22511 RVA: 0x001C874C File Offset: 0x001C694C
		public override int GetDescriptionText()
		{
			return 7146;
		}

		// Token: 0x060057F0 RID: 22512 RVA: 0x001C8754 File Offset: 0x001C6954
		protected override EScreenID GetNextScreenId()
		{
			// The player is sent to EventProgressionScreen, which is the screen
			// TutorialQuestIntroInfo reports as its own.
			return EScreenID.EventProgressionScreen;
		}

		// Token: 0x04004466 RID: 17510
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);
	}
}
