/*
 * Mystery-box tutorial step on the assassin selection screen that leads to the inventory screen
 * through the go-to base. After the base activates, it gives the inventory handler a
 * TutorialMysteryBoxItemCompare as its pre-initialised sorting comparer. Whether it shows depends
 * on the shared guide-mystery-box condition.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxGotoInventory : Bases.TutorialGotoBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);

        public override string Name
        {
            get
            {
                return "TutorialMysteryBoxGotoInventory";
            }
        }

        public override void Activate()
        {
            base.Activate();
            // Runs after base.Activate and creates a new comparer instance on every activation.
            TutorialHelper.GetInventoryHandler().PreInitSortingComparer(new TutorialHelper.TutorialMysteryBoxItemCompare());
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
            return ScreenManager.EScreenID.AssassinSelection;
        }

        protected override ScreenManager.EScreenID GetNextScreenId()
        {
            return ScreenManager.EScreenID.InventoryScreen;
        }

        public override int GetHeaderText()
        {
            return 6956;
        }

        public override int GetDescriptionText()
        {
            return 6897;
        }
    }
}
