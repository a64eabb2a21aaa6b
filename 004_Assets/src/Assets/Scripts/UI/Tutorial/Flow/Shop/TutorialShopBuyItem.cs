using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.ShopBases;
using SolraDor.Utils;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.Shop
{
	// Token: 0x0200187F RID: 6271
	public class TutorialShopBuyItem : TutorialShopBuyItemBase
	{
		// Token: 0x06005822 RID: 22562 RVA: 0x001C8ED0 File Offset: 0x001C70D0
		public override string Name
		{
			get
			{
				return "TutorialShopBuyItem";
			}
		}

		// Token: 0x06005823 RID: 22563 RVA: 0x001C8ED8 File Offset: 0x001C70D8
		public override bool ConditionAllowShow()
		{
			// Same show condition as every other GuideShop step.
			return TutorialHelper.ConditionAllowShowGuideShop(this);
		}

		// Token: 0x1700185F RID: 6239
		// (get) Token: 0x06005824 RID: 22564 RVA: 0x001C8EE0 File Offset: 0x001C70E0
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatGuideShop;
			}
		}

		// Token: 0x17001860 RID: 6240
		// (get) Token: 0x06005825 RID: 22565 RVA: 0x001C8EE4 File Offset: 0x001C70E4
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x06005826 RID: 22566 RVA: 0x001C8EEC File Offset: 0x001C70EC
		protected override string GetItemToBuy()
		{
			// Same item id that TutorialShopSelectItem selects, so both steps act on one shop
			// item.
			return TutorialHelper.TutorialShopSpecialItem;
		}

		// Token: 0x06005827 RID: 22567 RVA: 0x001C8EF4 File Offset: 0x001C70F4
		public override int GetHeaderText()
		{
			return 4952;
		}

		// Token: 0x06005828 RID: 22568 RVA: 0x001C8EF8 File Offset: 0x001C70F8
		public override int GetDescriptionText()
		{
			return 4943;
		}

		// Token: 0x0400447D RID: 17533
		private long m_addedVirtualHardCurrency;

		// Token: 0x0400447E RID: 17534
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideHirelingSelect);
	}
}
