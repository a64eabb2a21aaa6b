/*
 * Modules step on the inventory screen that waits for a module change, reported through the info
 * popup helper's static callback, and then advances the category. AddActionCallback and
 * RemoveActionCallback, overrides of the popup base, attach and detach OnEquip on that static
 * event. OnDestroyBase detaches it too, because a static event would otherwise keep a reference to
 * the destroyed step.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow.Modules
{
	using Assets.Scripts.UI.Helpers.InfoPopup;
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialModulesEquip : TutorialInfoPopUpBase
	{
		private readonly STutorialFlowId	m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);

		protected override void AddActionCallback()
		{
			ModuleInfoPopupHelper.OnModuleChangedCallback += OnEquip;
		}

		protected override void RemoveActionCallback()
		{
			ModuleInfoPopupHelper.OnModuleChangedCallback -= OnEquip;
		}

		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();

			ModuleInfoPopupHelper.OnModuleChangedCallback -= OnEquip;
		}

		/// <summary>
		/// The event arguments are ignored, so any module change advances the step.
		/// </summary>
		private void OnEquip(params object[] _params)
		{
			Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
		}

		public override string				Name { get { return "TutorialModulesEquip"; } }

		public override Boolean				ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideModules(this);
		}

		public override ETutorialCategory Category {get { return ETutorialCategory.TutCatMs26Modules; }}
		public override STutorialFlowId		Index { get { return m_index; } }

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
			return 7323;
		}
	}
}
