/*
 * Codex step on the codex screen that shows header, description and button text ids. A press of
 * the proxied button is handled by the inherited proxy click logic.
 */
using AcierProtocol;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Codex
{
	internal class TutorialCodexInfo : TutorialButtonProxyClickBase
	{
		#region Fields

		/// <summary>
		/// Flow id built once per instance from the enum value and exposed through Index.
		/// </summary>
		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);

		#endregion

		public override string Name { get { return "Codex Information"; } }

		public override bool ConditionAllowShow()
		{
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
			return 7188;
		}

		#region protected methods

		protected override int GetButtonText()
		{
			// Positive id, so the popup's button text is replaced with this localized string.
			return 3791;
		}

		#endregion
	}
}
