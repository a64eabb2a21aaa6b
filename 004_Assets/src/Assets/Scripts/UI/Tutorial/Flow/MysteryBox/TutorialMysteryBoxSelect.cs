/*
 * Mystery-box tutorial step on the inventory screen that highlights the first available tutorial
 * mystery box in the scrolling item list. Activate asks the inventory handler for that item's
 * index, then searches the wrap content's children for the scroll item with the same index and
 * uses its widget and button as the target. If no such view is found, the tutorial is cancelled
 * instead of activated. The references are cleared after base teardown.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.Screens.InventoryScreen;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.MysteryBox
{
    internal class TutorialMysteryBoxSelect : Bases.TutorialButtonClickBase
    {
        [SerializeField] private UIInventoryHandler m_inventoryHandler;
        [SerializeField] private Interaction.UIExtendedWrapContent m_itemContainer;
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);
        private UIInventoryItemView m_mysteryBoxItemView;

        public override void Activate()
        {
            m_mysteryBoxItemView = GetMysteryBoxItemView();
            if (m_mysteryBoxItemView == null)
            {
                // Returns without calling base.Activate, so the step is not shown when no matching
                // mystery box view exists.
                CancelTutorial();
                return;
            }
            m_buttonWidget = m_mysteryBoxItemView.GetComponent<UIWidget>();
            // Both references come from the same item view, so the highlighted widget and the
            // clicked button belong to the same inventory entry.
            m_button = m_mysteryBoxItemView.GetComponent<UIExtendedButton>();
            base.Activate();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            m_buttonWidget = null;
            m_button = null;
            m_mysteryBoxItemView = null;
        }

        public override string Name
        {
            get
            {
                return "Mystery Box Select";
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

        public override int GetHeaderText()
        {
            return 6956;
        }

        public override int GetDescriptionText()
        {
            return 6898;
        }

        private UIInventoryItemView GetMysteryBoxItemView()
        {
            // A negative index means no tutorial mystery box is available, and null is returned at
            // once.
            int index = m_inventoryHandler.GetFirstAvailableTutorialMysteryBox();
            if (index >= 0)
            {
                // Children are matched by their scroll item Index. For example, index 12 is found
                // only if some child currently has Index 12; otherwise null is returned.
                List<Transform> sourceItems = m_itemContainer.Children;
                for (int i = 0; i < sourceItems.Count; i++)
                {
                    Transform existedItemContainer = sourceItems[i];
                    // Each child is expected to carry a UIInventoryScrollItem, because the result
                    // is dereferenced without a null check.
                    UIInventoryScrollItem existedItem = existedItemContainer.GetComponent<UIInventoryScrollItem>();
                    if (existedItem.Index == index)
                    {
                        return existedItemContainer.GetComponent<UIInventoryItemView>();
                    }
                }
            }
            return null;
        }
    }
}
