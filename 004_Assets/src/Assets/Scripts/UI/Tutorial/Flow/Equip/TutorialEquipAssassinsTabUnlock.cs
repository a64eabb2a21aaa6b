/*
 * Equip-category tab-unlock step for the tab-unlock screen; its behaviour comes from
 * TutorialTabUnlockBase, and this class supplies the name, category, flow index and the shared
 * equip show condition.
 */
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;

namespace Assets.Scripts.UI.Tutorial.Flow.Equip
{
    public class TutorialEquipAssassinsTabUnlock : TutorialTabUnlockBase
    {
        /// <summary>
        /// Converted from an EFlowId once, when the object is built, and exposed through Index.
        /// </summary>
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

        public override string Name { get { return "TutorialEquipAssassinsTabUnlock"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideEquip(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25Equip; }
        }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.TabUnlockScreen;
        }
    }
}
