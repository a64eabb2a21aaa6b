/*
 * Forge-tutorial goto step that leads from assassin selection to the inventory screen through
 * TutorialGotoBase. After base activation it passes both forge tutorial items to
 * TutorialHelper.PreInitInventorySorting. These are the names TutorialForgeSelectItem and
 * TutorialForgeSelectItemTwo later look up by technical name in the inventory.
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    internal class TutorialForgeOpenForge : TutorialGotoBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

        public override string Name { get { return "TutorialForgeOpenForge"; } }

        public override void Activate()
        {
            base.Activate();

            // Called after base.Activate, as in the equip goto step; here two items are prepared,
            // one for each select step.
            string[] items = { TutorialHelper.TutorialForgeItemOne, TutorialHelper.TutorialForgeItemTwo };
            TutorialHelper.PreInitInventorySorting(items);
        }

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
            return EScreenID.AssassinSelection;
        }

        protected override EScreenID GetNextScreenId()
        {
            return EScreenID.InventoryScreen;
        }

        public override int GetHeaderText()
        {
            return 6923;
        }

        public override int GetDescriptionText()
        {
            return 6925;
        }
    }
}
