/*
 * Heroic mode step on the mission screen that highlights a button while the contract mission list
 * is locked. OnSetupInternal disables interaction on the current screen's
 * UIMissionListContractMissions and presets the heroic mission rank before running the base setup.
 * Deactivate re-enables that list and hides the optional panel blocker that Activate showed. Start
 * and OnDestroy tie the step to screen init and teardown.
 */
using SolraDor.Utils;
using System;

using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.HeroicMode
{
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Screens.MissionScreen;
	using Assets.Scripts.UI.State;
	using Assets.Scripts.UI.State.MissionManager;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialHeroicModeRankDropDown : TutorialButtonClickBase
	{
		[SerializeField]
		protected UIPanel			PanelBlocker;

		/// <summary>
		/// Rank index written into the mission selection manager during setup. It is 0 here, while
		/// TutorialHeroicModeSelectRank looks for rank 1.
		/// </summary>
		private const Int32			HeroicRankToSelect = 0;
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxLootAgain);

		public override void	Activate()
		{
			base.Activate();

			if (PanelBlocker != null)
			{
				PanelBlocker.gameObject.SetActive(true);
			}
		}

		protected void	Start()
		{
			OnScreenInit();
		}

		protected void	OnDestroy()
		{
			OnScreenDestroy();
		}

		public override string				Name { get { return "TutorialHeroicModeRankDropDown"; } }

		public override void				Deactivate()
		{
			// The inactive guard keeps an already stopped step from touching the current screen or
			// running the base teardown again.
			if (IsActive == false)
			{
				return;
			}

			//Enable back the right list
			UIMissionListContractMissions missionList = Singleton<UIScreenManager>.Instance.CurrentScreen.GetComponentInChildren<UIMissionListContractMissions>();
			missionList.IsInteractionDisabled = false;

			base.Deactivate();

			if (PanelBlocker != null)
			{
				PanelBlocker.gameObject.SetActive(false);
			}
		}

		protected override void OnSetupInternal()
		{
			//Disable the right list
			UIMissionListContractMissions	missionList = Singleton<UIScreenManager>.Instance.CurrentScreen.GetComponentInChildren<UIMissionListContractMissions>();
			missionList.IsInteractionDisabled = true;

			Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank = HeroicRankToSelect;

			base.OnSetupInternal();
		}

		public override Boolean			ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowHeroicWithRank(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26HeroicMode; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		public override EScreenID			GetScreenId()
		{
			return EScreenID.Mission;
		}

		public override Int32	GetHeaderText()
		{
			return 7143;
		}

		public override Int32	GetDescriptionText()
		{
			return 7144;
		}
	}
}
