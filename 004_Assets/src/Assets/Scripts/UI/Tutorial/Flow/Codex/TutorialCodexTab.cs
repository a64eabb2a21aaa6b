/*
 * Codex step on the tab unlock screen that highlights the codex header button. It advances the
 * codex category once the screen changes to CodexScreen.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;
using Assets.Scripts.UI.Tutorial;

namespace Assets.Scripts.UI.Tutorial.Flow.Codex
{
	internal class TutorialCodexTab : TutorialGotoBase
	{
		#region Fields

		private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

		#endregion

		public override void Activate()
		{
			// The header button is looked up on each activation and set before base.Activate, so
			// the highlight and blocker opening go on it.
			m_buttonWidget = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.Codex).GetComponent<UIWidget>();

			base.Activate();
		}

		protected override void OnDestroyBase()
		{
			base.OnDestroyBase();

			// Drops the reference to the shared header button.
			m_buttonWidget = null;
		}

		public override string Name { get { return "TutorialCodexTab"; } }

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
			return EScreenID.TabUnlockScreen;
		}

		protected override EScreenID GetNextScreenId()
		{
			// Only a change to this screen completes the step; other screen changes are ignored.
			return EScreenID.CodexScreen;
		}

		public override int GetHeaderText()
		{
			return 7134;
		}

		public override int GetDescriptionText()
		{
			return 7135;
		}
	}
}
