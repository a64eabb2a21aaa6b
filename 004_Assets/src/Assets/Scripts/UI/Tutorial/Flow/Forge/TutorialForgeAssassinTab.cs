/*
 * Forge-tutorial goto step that uses TutorialRootGotoBase on the mission screen to lead the player
 * to assassin selection. From there, TutorialForgeOpenForge applies, since its screen is assassin
 * selection and its next screen is the inventory.
 */
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    internal class TutorialForgeAssassinTab : TutorialRootGotoBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

        public override string Name { get { return "TutorialForgeAssassinTab"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideForge(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25Forge; }
        }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override EScreenID GetScreenId()
        {
            // Starting screen of this step; GetNextScreenId gives the target.
            return EScreenID.Mission;
        }

        protected override EScreenID GetNextScreenId()
        {
            return EScreenID.AssassinSelection;
        }

        public override int GetHeaderText()
        {
            return 6923;
        }

        public override int GetDescriptionText()
        {
            return 6922;
        }
    }
}
