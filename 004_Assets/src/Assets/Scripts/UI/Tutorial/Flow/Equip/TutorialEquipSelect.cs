/*
 * Item-selection step of the equip tutorial: TutorialInventorySelectBase does the selection work,
 * and this class names the item to pick by returning TutorialHelper.TutorialEquipItem from
 * GetItemTechnicalName. That is the name TutorialEquipGotoInventory pre-sorts. Header text 4299 is
 * the same in every equip step here that sets a header.
 */
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.InventoryScreenBases;

namespace Assets.Scripts.UI.Tutorial.Flow.Equip
{
    public class TutorialEquipSelect : TutorialInventorySelectBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);

        public override string Name
        {
            get { return "Inventory Item Select"; }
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

        protected override string GetItemTechnicalName()
        {
            return TutorialHelper.TutorialEquipItem;
        }

        public override int GetHeaderText()
        {
            return 4299; 
        }

        public override int GetDescriptionText()
        {
            return 4302;
        }
    }
}
