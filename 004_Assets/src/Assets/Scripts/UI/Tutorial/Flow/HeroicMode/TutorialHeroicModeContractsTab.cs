/*
 * Heroic mode step on the shop screen that sends the player to the contract missions sub menu
 * through the mission sub-menu base. Unity's Start and OnDestroy tie the step to screen setup and
 * teardown through OnScreenInit and OnScreenDestroy. It is gated by the heroic condition that
 * requires a rank, unlike the shop tab, category, select and buy steps, which use the without-rank
 * check.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.HeroicMode
{
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.State.MissionManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	internal class TutorialHeroicModeContractsTab : TutorialGotoMissionSubMenu
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideHirelingSelect);

		protected void	Start()
		{
			OnScreenInit();
		}

		protected void	OnDestroy()
		{
			OnScreenDestroy();
		}
		
		public override string		Name { get { return "TutorialHeroicModeContractsTab"; } }

		public override Boolean		ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowHeroicWithRank(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26HeroicMode; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		public override EScreenID	GetScreenId()
		{
			return EScreenID.ShopScreen;
		}

		protected override MissionSelectionManager.EMissionMenu GetNextSubMenu()
		{
			return MissionSelectionManager.EMissionMenu.ContractMissions;
		}

		public override Int32	GetHeaderText()
		{
			return 7312;
		}

		public override Int32	GetDescriptionText()
		{
			return 7311;
		}
	}
}
