using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.Shop
{
	// Token: 0x02001883 RID: 6275
	public class TutorialShopTabUnlock : TutorialTabUnlockBase
	{
		// Token: 0x06005844 RID: 22596 RVA: 0x001C9028 File Offset: 0x001C7228
		public override string Name
		{
			get
			{
				return "TutorialShopTabUnlock";
			}
		}

		// Token: 0x06005845 RID: 22597 RVA: 0x001C9030 File Offset: 0x001C7230
		public override bool ConditionAllowShow()
		{
			// Same GuideShop condition as the other shop steps.
			return TutorialHelper.ConditionAllowShowGuideShop(this);
		}

		// Token: 0x1700186E RID: 6254
		// (get) Token: 0x06005846 RID: 22598 RVA: 0x001C9038 File Offset: 0x001C7238
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatGuideShop;
			}
		}

		// Token: 0x1700186F RID: 6255
		// (get) Token: 0x06005847 RID: 22599 RVA: 0x001C903C File Offset: 0x001C723C
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x06005848 RID: 22600 RVA: 0x001C9044 File Offset: 0x001C7244
		public override EScreenID GetScreenId()
		{
			// Same screen as TutorialShopTab, which then leads on to ShopScreen.
			return EScreenID.TabUnlockScreen;
		}

		// Token: 0x04004482 RID: 17538
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);
	}
}
