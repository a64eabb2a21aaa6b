/*
 * Forge-tutorial step that asks the player to select an inventory item to forge, using
 * TutorialForgeSelectItemBase. GetItemViewToSelect takes the technical name from the virtual
 * GetItemToForge and asks the inventory handler for that item's index. It then resolves the view
 * among the item container's children. TutorialForgeSelectItemTwo overrides GetItemToForge to
 * target the second forge item.
 */
using AcierProtocol;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.InventoryScreenBases;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    public class TutorialForgeSelectItem : TutorialForgeSelectItemBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideLoadout);

        public override string Name { get { return "TutorialForgeSelectItem"; } }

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

        protected override UIInventoryItemView GetItemViewToSelect()
        {
            string itemInInventory = GetItemToForge();
            // Index lookup by technical name; the item was put in place for sorting by
            // TutorialForgeOpenForge.
            int indexOfItem = m_inventoryHandler.GetItemIndexByTechnicalName(itemInInventory);
            var container = m_itemContainer.Children;
           return TutorialHelper.GetInventoryItemView(container, indexOfItem);
        }

        public override int GetHeaderText()
        {
            return 6923;
        }

        public override int GetDescriptionText()
        {
            return 6927;
        }

        /// <summary>
        /// Virtual hook: returning another technical name retargets the selection without changing
        /// GetItemViewToSelect.
        /// </summary>
        public virtual string GetItemToForge()
        {
            return TutorialHelper.TutorialForgeItemOne;
        }
    }
}
