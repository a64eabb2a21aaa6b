using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.ShopBases;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.Shop
{
	// Token: 0x02001881 RID: 6273
	public class TutorialShopSelectItem : TutorialShopSelectItemBase
	{
		// Token: 0x06005832 RID: 22578 RVA: 0x001C8F5C File Offset: 0x001C715C
		public override string Name
		{
			get
			{
				return "TutorialShopSelectItem";
			}
		}

		// Token: 0x06005833 RID: 22579 RVA: 0x001C8F64 File Offset: 0x001C7164
		public override bool ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideShop(this);
		}

		// Token: 0x17001865 RID: 6245
		// (get) Token: 0x06005834 RID: 22580 RVA: 0x001C8F6C File Offset: 0x001C716C
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatGuideShop;
			}
		}

		// Token: 0x17001866 RID: 6246
		// (get) Token: 0x06005835 RID: 22581 RVA: 0x001C8F70 File Offset: 0x001C7170
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x06005836 RID: 22582 RVA: 0x001C8F78 File Offset: 0x001C7178
		protected override string GetItemToSelect()
		{
			// Shares TutorialHelper.TutorialShopSpecialItem with TutorialShopBuyItem. The base
			// compares it to bundle ids case-insensitively.
			return TutorialHelper.TutorialShopSpecialItem;
		}

		// Token: 0x06005837 RID: 22583 RVA: 0x001C8F80 File Offset: 0x001C7180
		public override EFlowId GetGotoShopStep()
		{
			// The base hooks the item only after IsShopTutorialBeyondGotoShop reports that the
			// GuideShop tutorial has passed this flow step.
			return EFlowId.ProfileCreation;
		}

		// Token: 0x06005838 RID: 22584 RVA: 0x001C8F84 File Offset: 0x001C7184
		public override int GetHeaderText()
		{
			return 4951;
		}

		// Token: 0x06005839 RID: 22585 RVA: 0x001C8F88 File Offset: 0x001C7188
		public override int GetDescriptionText()
		{
			return 4942;
		}

		// Token: 0x04004480 RID: 17536
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);
	}
}
