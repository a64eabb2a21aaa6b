using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.ShopBases;
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.Shop
{
	// Token: 0x02001880 RID: 6272
	public class TutorialShopSelectCategory : TutorialShopSelectCategoryBase
	{
		// Token: 0x0600582A RID: 22570 RVA: 0x001C8F18 File Offset: 0x001C7118
		public override string Name
		{
			get
			{
				// This Name string differs from the class name, so anything keyed on Name has to
				// use this value.
				return "TutorialSelectShopDecryption";
			}
		}

		// Token: 0x0600582B RID: 22571 RVA: 0x001C8F20 File Offset: 0x001C7120
		public override bool ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideShop(this);
		}

		// Token: 0x17001862 RID: 6242
		// (get) Token: 0x0600582C RID: 22572 RVA: 0x001C8F28 File Offset: 0x001C7128
		public override ETutorialCategory Category
		{
			get
			{
				return ETutorialCategory.TutCatGuideShop;
			}
		}

		// Token: 0x17001863 RID: 6243
		// (get) Token: 0x0600582D RID: 22573 RVA: 0x001C8F2C File Offset: 0x001C712C
		public override STutorialFlowId Index
		{
			get
			{
				return this.m_index;
			}
		}

		// Token: 0x0600582E RID: 22574 RVA: 0x001C8F34 File Offset: 0x001C7134
		protected override EShopCategory GetShopCategory()
		{
			// The base scrolls to and unblocks this category. A ShopCategoryNode with it must be
			// among the shop's category items.
			return EShopCategory.Shopcat_Decryption;
		}

		// Token: 0x0600582F RID: 22575 RVA: 0x001C8F38 File Offset: 0x001C7138
		public override int GetHeaderText()
		{
			return 4950;
		}

		// Token: 0x06005830 RID: 22576 RVA: 0x001C8F3C File Offset: 0x001C713C
		public override int GetDescriptionText()
		{
			return 4941;
		}

		// Token: 0x0400447F RID: 17535
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);
	}
}
