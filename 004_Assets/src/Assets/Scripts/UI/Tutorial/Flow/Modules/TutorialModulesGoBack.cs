/*
 * Last step of the modules category. It highlights the campaign missions header button on the
 * inventory screen, and the screen change that follows finishes the modules category. Activate
 * looks the button up through the screen manager's menu bars before running the base activation.
 * ConditionAllowShow adds a check that the inventory screen is current to the default check.
 */
using SolraDor.Utils;
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.Modules
{
	using Assets.Scripts.UI.Behaviours.Buttons;
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	internal class TutorialModulesGoBack : TutorialGotoBase
	{
		public override void Activate()
		{
			m_buttonWidget = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.MissionsCampaign).GetComponent<UIWidget>();

			base.Activate();
		}

		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();
			m_buttonWidget = null;
		}

		protected override EScreenID GetNextScreenId()
		{
			return EScreenID.Mission;
		}

		public override Boolean	ConditionAllowShow()
		{
			return TutorialHelper.ConditionDefaultCheck(this, true, false)
			       && Singleton<UIScreenManager>.Instance.CurrentScreenId == EScreenID.InventoryScreen;
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26Modules; }}
		public override STutorialFlowId		Index { get { return FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideHirelingSelect); } }

		public override EScreenID	GetScreenId()
		{
			return EScreenID.InventoryScreen;
		}

		public override Int32	GetHeaderText()
		{
			return 7317;
		}

		public override Int32	GetDescriptionText()
		{
			return 7321;
		}

		/// <summary>
		/// Any screen change reported to this step ends the whole category instead of moving on to
		/// a next step.
		/// </summary>
		protected override void		OnScreenChangedInternal()
		{
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(Category, null);
		}
	}
}
