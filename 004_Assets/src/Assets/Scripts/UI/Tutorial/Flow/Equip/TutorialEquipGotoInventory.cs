/*
 * Equip-tutorial step that leads from the assassin selection screen to the inventory screen, using
 * the goto behaviour of TutorialAssassinSelectionGotoBase. After base activation it hands the
 * single tutorial equip item to TutorialHelper.PreInitInventorySorting. That is the same technical
 * name TutorialEquipSelect later asks for, so the inventory step works with the item prepared
 * here.
 */
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;

namespace Assets.Scripts.UI.Tutorial.Flow.Equip
{
    public class TutorialEquipGotoInventory : TutorialAssassinSelectionGotoBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);

        public override string Name
        {
            get { return "Assassin Inventory"; }
        }

        public override void Activate()
        {
            base.Activate();

            // One-element array; the forge goto step passes two item names to the same helper.
            string[] items = { TutorialHelper.TutorialEquipItem };
            TutorialHelper.PreInitInventorySorting(items);
        }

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
            return EScreenID.AssassinSelection;
        }

        protected override EScreenID GetNextScreenId()
        {
            return EScreenID.InventoryScreen;
        }

        public override int GetHeaderText()
        {
            return 4299;
        }

        public override int GetDescriptionText()
        {
            return 4301;
        }
    }
}
