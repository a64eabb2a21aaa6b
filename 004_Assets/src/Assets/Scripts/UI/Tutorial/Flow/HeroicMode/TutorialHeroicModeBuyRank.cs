using System;

namespace Assets.Scripts.UI.Tutorial.Flow.HeroicMode
{
	using Assets.Scripts.UI.Tutorial.Flow.ShopBases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	/// <summary>
	/// Shop step that buys the heroic rank 1 item. It uses the heroic-without-rank condition, and a
	/// completed purchase moves the guide on.
	/// </summary>
	public class TutorialHeroicModeBuyRank : TutorialShopBuyItemBase
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);

		public override string		Name { get { return "TutorialHeroicModeBuyRank"; } }

		public override Boolean		ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowHeroicWithoutRank(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.GuideHeroicMode; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		protected override String	GetItemToBuy()
		{
			return TutorialHelper.TutorialShopHeroicRank1Item;
		}

		/// <summary>
		/// Called once the purchase completes.
		/// </summary>
		protected override void		OnPurchasedInternal()
		{
			Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
		}

		public override Int32	GetHeaderText()
		{
			return 7143;
		}

		public override Int32	GetDescriptionText()
		{
			return 7336;
		}
	}
}
