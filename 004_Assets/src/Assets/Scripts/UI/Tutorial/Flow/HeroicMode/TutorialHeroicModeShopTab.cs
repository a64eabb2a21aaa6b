/*
 * Heroic mode step that starts on the mission screen and leads to the shop screen through the root
 * navigation base. It is gated by the heroic-without-rank condition. Its index is built from the
 * same flow id that the shop select-rank step returns from GetGotoShopStep.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.HeroicMode
{
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	internal class TutorialHeroicModeShopTab : TutorialRootGotoBase
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);
		public override string				Name { get { return "TutorialHeroicModeShopTab"; } }

		public override Boolean				ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowHeroicWithoutRank(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26HeroicMode; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		public override EScreenID	GetScreenId()
		{
			return EScreenID.Mission;
		}

		protected override EScreenID GetNextScreenId()
		{
			return EScreenID.ShopScreen;
		}

		public override Int32	GetHeaderText()
		{
			return 7141;
		}

		public override Int32	GetDescriptionText()
		{
			return 7142;
		}
	}
}
