using SolraDor.Utils;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.Shop
{
	// Token: 0x02001882 RID: 6274
	public class TutorialShopTab : TutorialGotoBase
	{
		// Token: 0x06005838 RID: 22584 RVA: 0x001C8F9C File Offset: 0x001C719C
		public override void Activate()
		{
			// The shop header button is fetched from the menu bars on every activation and
			// assigned before base.Activate runs.
			this.m_buttonWidget = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.Shop).GetComponent<UIWidget>();
			base.Activate();
		}

		// Token: 0x17001868 RID: 6248
		// (get) Token: 0x0600583A RID: 22586 RVA: 0x001C8FD0 File Offset: 0x001C71D0
		public override string Name
		{
			get
			{
				return "TutorialShopTab";
			}
		}

		// Token: 0x0600583B RID: 22587 RVA: 0x001C8FD8 File Offset: 0x001C71D8
		public override bool ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideShop(this);
		}

		// Token: 0x1700186A RID: 6250
		// (get) Token: 0x0600583C RID: 22588 RVA: 0x001C8FE0 File Offset: 0x001C71E0
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatGuideShop;
			}
		}

		// Token: 0x1700186B RID: 6251
		// (get) Token: 0x0600583D RID: 22589 RVA: 0x001C8FE4 File Offset: 0x001C71E4
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x0600583E RID: 22590 RVA: 0x001C8FEC File Offset: 0x001C71EC
		public override EScreenID GetScreenId()
		{
			// Starts on TabUnlockScreen, the same screen TutorialShopTabUnlock reports.
			return EScreenID.TabUnlockScreen;
		}

		// Token: 0x0600583F RID: 22591 RVA: 0x001C8FF0 File Offset: 0x001C71F0
		protected override EScreenID GetNextScreenId()
		{
			// Leads to ShopScreen, the screen every shop base step checks for.
			return EScreenID.ShopScreen;
		}

		// Token: 0x06005840 RID: 22592 RVA: 0x001C8FF4 File Offset: 0x001C71F4
		public override int GetHeaderText()
		{
			return 7149;
		}

		// Token: 0x06005841 RID: 22593 RVA: 0x001C8FF8 File Offset: 0x001C71F8
		public override int GetDescriptionText()
		{
			return 7150;
		}

		// Token: 0x06005842 RID: 22594 RVA: 0x001C9000 File Offset: 0x001C7200
		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();
			// Drops the menu-bar button reference so the destroyed step no longer holds it.
			this.m_buttonWidget = null;
		}

		// Token: 0x04004481 RID: 17537
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);
	}
}
