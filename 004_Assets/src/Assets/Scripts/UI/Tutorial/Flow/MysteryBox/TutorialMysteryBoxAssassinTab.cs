/*
 * Mystery-box tutorial step on the tab unlock screen that points at the assassin header button and
 * leads on to the assassin selection screen. Activate finds the header button of type Assassin
 * through the screen manager's menu bars and uses its widget as the target before handing over to
 * the go-to base. The widget reference is dropped when the base is destroyed.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxAssassinTab : Bases.TutorialGotoBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

        public override void Activate()
        {
            // Must be set before base.Activate, so the base runs with m_buttonWidget already
            // pointing at the header button's UIWidget.
            m_buttonWidget = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(UIButtonHeader.EHeaderType.Assassin).GetComponent<UIWidget>();
            base.Activate();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            // Cleared after the base teardown, so the next activation looks the button up again.
            m_buttonWidget = null;
        }

        public override string Name
        {
            get { return "TutorialMysteryBoxAssassinTab"; }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideMysteryBox(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25MysteryBox; }
        }


        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override ScreenManager.EScreenID GetScreenId()
        {
            return ScreenManager.EScreenID.TabUnlockScreen;
        }

        protected override ScreenManager.EScreenID GetNextScreenId()
        {
            return ScreenManager.EScreenID.AssassinSelection;
        }

        public override int GetHeaderText()
        {
            return 6956;
        }

        public override int GetDescriptionText()
        {
            return 6957;
        }
    }
}
