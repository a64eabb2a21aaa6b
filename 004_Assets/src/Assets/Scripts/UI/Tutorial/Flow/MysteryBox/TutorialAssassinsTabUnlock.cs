/*
 * Mystery-box tutorial step shown on the tab unlock screen, built on the tab-unlock base and gated
 * by the shared guide-mystery-box condition. It only supplies its name, category, flow index and
 * screen.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    public class TutorialAssassinsTabUnlock : Bases.TutorialTabUnlockBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

        public override string Name
        {
            get { return "TutorialAssassinsTabUnlock"; }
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
    }
}
