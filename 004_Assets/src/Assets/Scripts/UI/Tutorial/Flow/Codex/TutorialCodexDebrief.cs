using Assets.Scripts.Mission.UI;
using AcierProtocol;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Codex
{
	/// <summary>
	/// Last codex step on the codex screen. It shows the header, description and button text ids,
	/// and a press of the proxied button finishes the codex category instead of advancing a step.
	/// </summary>
	internal class TutorialCodexDebrief : TutorialButtonProxyClickBase
	{
		#region Fields

		/// <summary>
		/// Flow id built once per instance from the enum value and exposed through Index.
		/// </summary>
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);

		#endregion

		public override string Name { get { return "TutorialCodexDebrief"; } }

		public override bool ConditionAllowShow()
		{
			// Shares the codex tab show condition with the other codex steps.
			return TutorialHelper.ConditionAllowShowGuideCodexTab(this);
		}

		public override ETutorialCategory Category
		{
			get { return ETutorialCategory.TutCatMs26Codex; }
		}

		public override STutorialFlowId Index { get { return m_index; } }

		public override EScreenID GetScreenId()
		{
			return EScreenID.CodexScreen;
		}

		public override int GetHeaderText()
		{
			return 7201;
		}

		public override int GetDescriptionText()
		{
			return 8405;
		}

		#region protected methods

		protected override void OnClickInternal()
		{
			// No completion callback is passed, so nothing else runs once the category finishes.
			UiMain.Instance.TutorialManager.FinishCategory(Category, null);
		}

		protected override int GetButtonText()
		{
			// Positive id, so TutorialPopupBase replaces the popup's button text with this
			// localized string.
			return 3791;
		}

		#endregion
	}
}
