/*
 * Hirelings step on the mission hireling screen. Its click ends the hirelings category and,
 * through the finish callback, starts the selected mission with the tutorial popup.
 */
using System;

namespace Assets.Scripts.UI.Tutorial.Flow
{
	using Assets.Scripts.UI.Helpers;
	using Assets.Scripts.UI.ScreenManager;
	using Assets.Scripts.UI.Tutorial.Flow.Bases;
	using SolraDor.Utils;
	using Assets.Scripts.Mission.UI;
	using AcierProtocol;

	public class TutorialMissionHireling : TutorialButtonClickBase
	{
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

		public override Int32	GetHeaderText()
		{
			return 3781;
		}

		public override Int32	GetDescriptionText()
		{
			return 3778;
		}

		public override string			Name { get { return "Mission Hireling"; } }

		public override Boolean			ConditionAllowShow()
		{
			return TutorialHelper.ConditionAllowShowGuideHirelings(this);
		}

		public override ETutorialCategory Category { get { return ETutorialCategory.TutCatMs26Hirelings; } }
		public override STutorialFlowId		Index { get { return m_index; } }

		public override EScreenID		GetScreenId()
		{
			return EScreenID.MissionHireling;
		}

		protected override void		OnClickInternal()
		{
			// note : don't call next step because this will change screen and will cancel current category
			Singleton<UiMain>.Instance.TutorialManager.FinishCategory(Category, OnCategoryFinished);
		}

		/// <summary>
		/// Passed to FinishCategory as its completion callback; the async result argument is not
		/// read.
		/// </summary>
		private void	OnCategoryFinished(System.IAsyncResult _ar)
		{
			UIMissionHelper.OnStartCurrentSelectedMissionWithTutorialPopup();
		}
	}
}
