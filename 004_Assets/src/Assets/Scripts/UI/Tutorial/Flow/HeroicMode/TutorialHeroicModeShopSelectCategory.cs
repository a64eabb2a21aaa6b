/*
 * Heroic mode shop step that points the player at the heroic shop category. The category base does
 * the selection work from the value GetShopCategory returns. It shares the heroic-without-rank
 * condition with the shop tab, select-rank and buy-rank steps.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.HeroicMode
{
	using Assets.Scripts.UI.Tutorial.Flow.ShopBases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialHeroicModeShopSelectCategory : TutorialShopSelectCategoryBase
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

		public override string				Name { get { return "TutorialHeroicModeShopSelectCategory"; } }

		public override Boolean				ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowHeroicWithoutRank(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26HeroicMode; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		protected override EShopCategory	GetShopCategory()
		{
			return EShopCategory.Shopcat_Heroic;
		}

		public override Int32	GetHeaderText()
		{
			return 7312;
		}

		public override Int32	GetDescriptionText()
		{
			return 7309;
		}
	}
}
