/*
 * Intro-mission tutorial step that switches to the account creation screen and hides the menu bars
 * and the back button while it runs. Deactivate shows the back button again, but only when the
 * step was active. Whether the step shows depends on the default check with both flags false.
 */
using AcierProtocol;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Tutorial.Flow
{
    public class TutorialAccountCreationScreen : TutorialFlowBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

        public override void Activate()
        {
            base.Activate();
            // The screen change happens after base.Activate and passes a UITweenHandle built with
            // two null arguments.
            Singleton<ScreenManager.UIScreenManager>.Instance.ChangeScreen(ScreenManager.EScreenID.AccountCreation, new ScreenManager.UITweenHandle(null, null));
            Singleton<ScreenManager.UIScreenManager>.Instance.SceneData.UIMenuBars.Exclude();
            // The back button is hidden only when both SceneData and its BackButton exist.
            if (Singleton<ScreenManager.UIScreenManager>.Instance.SceneData != null && Singleton<ScreenManager.UIScreenManager>.Instance.SceneData.BackButton != null)
            {
                Singleton<ScreenManager.UIScreenManager>.Instance.SceneData.BackButton.gameObject.SetActive(false);
            }
        }

        public override void Deactivate()
        {
            // An inactive step returns here, so base.Deactivate and the back-button restore run
            // only for an active step.
            if (!IsActive)
            {
                return;
            }
            base.Deactivate();
            if (Singleton<ScreenManager.UIScreenManager>.Instance.SceneData != null && Singleton<ScreenManager.UIScreenManager>.Instance.SceneData.BackButton != null)
            {
                Singleton<ScreenManager.UIScreenManager>.Instance.SceneData.BackButton.gameObject.SetActive(true);
            }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionDefaultCheck(this, false, false);
        }

        public override ETutorialCategory Category
        {
            get
            {
                return ETutorialCategory.TutCatIntroMission;
            }
        }

        public override STutorialFlowId Index
        {
            get
            {
                return m_index;
            }
        }

        public override string Name
        {
            get
            {
                return "Account Creation Screen";
            }
        }
    }
}
