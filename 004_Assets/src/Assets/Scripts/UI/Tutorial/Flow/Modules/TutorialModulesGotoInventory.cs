/*
 * Tutorial step in the modules category that runs on the assassin selection screen and sends the
 * player on to the inventory screen, using the assassin-selection go-to behaviour of its base.
 * Activating it also prepares the inventory's sorting around the tutorial equip module. Whether it
 * shows depends on the shared guide-modules condition.
 */
using AcierProtocol;

namespace Assets.Scripts.UI.Tutorial.Flow.Modules
{
    public class TutorialModulesGotoInventory : Bases.TutorialAssassinSelectionGotoBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.ProfileCreation);

        public override string Name
        {
            get { return "TutorialModulesGotoInventory"; }
        }

        public override void Activate()
        {
            base.Activate();
            // Runs after base activation, and passes a one-element array naming only the tutorial
            // equip module to the sorting setup.
            TutorialHelper.PreInitInventorySorting(new[] { TutorialHelper.TutorialEquipModule });
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideModules(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs26Modules; }
        }


        public override STutorialFlowId Index
        {
            get { return m_index; }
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
            return 7151;
        }

        public override int GetDescriptionText()
        {
            return 7152;
        }
    }
}
