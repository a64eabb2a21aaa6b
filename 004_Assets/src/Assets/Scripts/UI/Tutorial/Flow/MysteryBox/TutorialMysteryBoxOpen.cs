/*
 * Mystery-box tutorial step for the go-to base that names the inventory as its screen and the
 * mystery box screen as its next screen. Beyond that it adds only its name, category, flow index,
 * texts and the shared guide-mystery-box condition.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxOpen : Bases.TutorialGotoBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideHirelingSelect);

        public override string Name
        {
            get
            {
                return "Mystery Box Open";
            }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideMysteryBox(this);
        }
        
        public override ETutorialCategory Category
        {
            get
            {
                return ETutorialCategory.TutCatMs25MysteryBox;
            }
        }


        public override STutorialFlowId Index
        {
            get
            {
                return m_index;
            }
        }

        public override ScreenManager.EScreenID GetScreenId()
        {
            return ScreenManager.EScreenID.InventoryScreen;
        }

        /// <summary>
        /// Next screen handed to the go-to base, which is the mystery box screen reached from the
        /// inventory.
        /// </summary>
        protected override ScreenManager.EScreenID GetNextScreenId()
        {
            return ScreenManager.EScreenID.MysteryBox;
        }

        public override int GetHeaderText()
        {
            return 6956;
        }

        public override int GetDescriptionText()
        {
            return 6899;
        }
    }
}
