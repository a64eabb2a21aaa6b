using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.SkillPoints
{
	// Token: 0x02001887 RID: 6279
	internal class TutorialSkillPointsAssassinTab : TutorialRootGotoBase
	{
		// Token: 0x06005861 RID: 22625 RVA: 0x001C91BC File Offset: 0x001C73BC
		public override string Name
		{
			get
			{
				return "TutorialSkillPointsAssassinTab";
			}
		}

		// Token: 0x06005862 RID: 22626 RVA: 0x001C91C4 File Offset: 0x001C73C4
		public override bool ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideSkillPointsNotInAssassinSelection(this);
		}

		// Token: 0x17001877 RID: 6263
		// (get) Token: 0x06005863 RID: 22627 RVA: 0x001C91CC File Offset: 0x001C73CC
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatMs25SkillPoints;
			}
		}

		// Token: 0x17001878 RID: 6264
		// (get) Token: 0x06005864 RID: 22628 RVA: 0x001C91D0 File Offset: 0x001C73D0
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x06005865 RID: 22629 RVA: 0x001C91D8 File Offset: 0x001C73D8
		public override EScreenID GetScreenId()
		{
			// Starts on the Mission screen. It derives from TutorialRootGotoBase, not the
			// TutorialGotoBase used by the quest and shop tab steps.
			return EScreenID.Mission;
		}

		// Token: 0x06005866 RID: 22630 RVA: 0x001C91DC File Offset: 0x001C73DC
		protected override EScreenID GetNextScreenId()
		{
			// The player is sent on to AssassinSelection.
			return EScreenID.AssassinSelection;
		}

		// Token: 0x06005867 RID: 22631 RVA: 0x001C91E0 File Offset: 0x001C73E0
		public override int GetHeaderText()
		{
			return 6834;
		}

		// Token: 0x06005868 RID: 22632 RVA: 0x001C91E4 File Offset: 0x001C73E4
		public override int GetDescriptionText()
		{
			return 6835;
		}

		// Token: 0x0400448F RID: 17551
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);
	}
}
