/*
 * Heroic mode shop step that has the player select the heroic rank item, the same item the buy
 * step later purchases. It is gated by the heroic-without-rank condition.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.HeroicMode
{
	using Assets.Scripts.UI.Tutorial.Flow.ShopBases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialHeroicModeShopSelectRank : TutorialShopSelectItemBase
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);

		public override string		Name { get { return "TutorialHeroicModeShopSelectRank"; } }

		public override Boolean		ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowHeroicWithoutRank(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26HeroicMode; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		protected override String	GetItemToSelect()
		{
			return TutorialHelper.TutorialShopHeroicRank1Item;
		}

		/// <summary>
		/// Returns the same flow id that TutorialHeroicModeShopTab uses as its index.
		/// </summary>
		public override EFlowId		GetGotoShopStep()
		{
			return EFlowId.IntroMission;
		}

		public override Int32	GetHeaderText()
		{
			return 7312;
		}

		public override Int32	GetDescriptionText()
		{
			return 7310;
		}
	}
}
