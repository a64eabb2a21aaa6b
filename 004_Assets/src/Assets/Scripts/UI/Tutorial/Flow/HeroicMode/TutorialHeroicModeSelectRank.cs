/*
 * Heroic mode step that makes the player pick rank 1 in a drop-down and then finishes the heroic
 * mode category. OnSetupInternal scans the table's rows for the drop-down item whose data equals 1
 * and takes that row's button as the highlighted target. It then raises the optional panel blocker
 * to just under the button's panel. Activate locks the contract mission list, and Deactivate
 * unlocks it, hides the blocker and restores the blocker's saved depth.
 */
using SolraDor.Utils;
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.HeroicMode
{
	using Assets.Scripts.UI.ScreenManager;
	using Behaviours;
	using Assets.Scripts.UI.Screens.MissionScreen;
	using State;
	using State.MissionManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialHeroicModeSelectRank : TutorialButtonClickBase
	{
		[SerializeField]
		private UIAssassinRankDisplay	m_rankDisplay;

		[SerializeField]
		protected UITable m_table;
		[SerializeField]
		protected UIPanel			PanelBlocker;

		/// <summary>
		/// The blocker's depth is saved in OnSetupInternal so that Deactivate can put it back.
		/// </summary>
		private Int32						m_panelBockerDepth;

		private const Int32					HeroicRankToSelect = 1;
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxClaim);

		protected void	Start()
		{
			OnScreenInit();
		}

		protected void	OnDestroy()
		{
			OnScreenDestroy();
		}

		public override void	Activate()
		{
			//Disable the right list
			UIMissionListContractMissions missionList = Singleton<UIScreenManager>.Instance.CurrentScreen.GetComponentInChildren<UIMissionListContractMissions>();
			missionList.IsInteractionDisabled = true;

			base.Activate();
		}

		public override void				Deactivate()
		{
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
				PanelBlocker.depth = m_panelBockerDepth;
			}
		}

		public override string				Name { get { return "TutorialHeroicModeSelectRank"; } }

		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();
			m_button = null;
		}

		protected override void OnSetupInternal()
		{
			//check if this button item is the right one
			List<Transform> list = m_table.Children;
			foreach (Transform itemTransform in list)
			{
				UIDropDownItem item = itemTransform.GetComponentInChildren<UIDropDownItem>();
				
				// If no row matches, m_button keeps whatever value it held before setup.
				if (item.Data.Data.Equals(HeroicRankToSelect))
				{
					m_button = itemTransform.GetComponentInChildren<UIExtendedButton>();
					break;
				}
			}

			base.OnSetupInternal();

			// The blocker is placed after the base setup. Its depth is set one below the button
			// widget's panel: a panel depth of 10 gives the blocker a depth of 9, so under NGUI
			// ordering the blocker draws beneath the highlighted row.
			if (PanelBlocker != null)
			{
				PanelBlocker.gameObject.SetActive(true);
				m_panelBockerDepth = PanelBlocker.depth;
				PanelBlocker.depth = m_buttonWidget.panel.depth - 1;
				
			}
		}

		protected override void		OnClickInternal()
		{
			// Clicking the chosen rank ends the whole category rather than moving on to a next
			// step.
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(Category, null);
		}

		public override Boolean			ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowHeroicWithRank(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26HeroicMode; }}
		public override STutorialFlowId		Index { get { return m_index; } }

		/// <summary>
		/// Returns the current screen id, so the step matches whichever screen is open.
		/// </summary>
		public override EScreenID			GetScreenId()
		{
			return Singleton<UIScreenManager>.Instance.CurrentScreenId;
		}

		public override Int32	GetHeaderText()
		{
			return 7143;
		}

		public override Int32	GetDescriptionText()
		{
			return 7337;
		}

		protected override Boolean	OptionsButtonClickable
		{
			get
			{
				return false;
			}
		}
	}
}
