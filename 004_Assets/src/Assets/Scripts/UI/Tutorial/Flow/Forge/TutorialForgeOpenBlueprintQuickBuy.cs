/*
 * Forge-tutorial step that points at the inventory's buy-blueprint slot and advances when the item
 * bundle preview opens. Setup attaches OnPreviewOpen to the preview's OnPreviewOpenCallback before
 * base setup runs. The handler detaches itself and asks the tutorial manager for the next forge
 * step, so it reacts to one opening. Deactivate and OnDestroyBase remove the same handler; the
 * destroy path does so only when scene data and the preview still exist. The button delegate hooks
 * and click handling are overridden with empty bodies, so advancing comes from the preview event.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.InventoryScreenBases;
using Assets.Scripts.Mission.UI;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    public class TutorialForgeOpenBlueprintQuickBuy : TutorialForgeSelectItemBase
    {
        private long m_addedVirtualHardCurrency = 0;

        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxClaim);
        public override string Name { get { return "TutorialForgeOpenBlueprintQuickBuy"; } }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideForge(this);
        }

        protected override void OnSetupInternal()
        {
            // Attached before base.OnSetupInternal, so the handler is in place once base setup
            // runs.
            Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewOpenCallback += OnPreviewOpen;
            base.OnSetupInternal();
        }

        private void OnPreviewOpen()
        {
            // Self-removal comes first, so a later preview opening does not request another step
            // of the category.
            Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewOpenCallback -= OnPreviewOpen;
            bool test = SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
        }

        public override void Deactivate()
        {
            if (!IsActive) return;

            // Also removed here in case the preview never opened while the step was active.
            Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewOpenCallback -= OnPreviewOpen;

            base.Deactivate();
        }


        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            // Scene data or its preview may already be gone during teardown; the null checks keep
            // the removal from touching a missing object.
            if (Singleton<UIScreenManager>.Instance.SceneData != null &&
                Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.ItemBundlePreview.OnPreviewOpenCallback -= OnPreviewOpen;
            }
        }


        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {            
        }

        protected override void RemoveButtonFromEventDelegate()
        {
        }

        protected override void OnClickInternal()
        {
        }

        public override int GetHeaderText()
        {
            return 7768;
        }

        /// <summary>
        /// Returns StringId.Invalid as an int; the text comes from the GetDescription override
        /// below.
        /// </summary>
        public override int GetDescriptionText()
        {
            return (int)StringId.Invalid.Value;
        }

        public override string GetDescription()
        {
            // Text 7767 with the hard-currency resource filled in by
            // TutorialHelper.ExchangeCurrencyInString.
            return TutorialHelper.ExchangeCurrencyInString(7767, EResourceType.HardCurrency);
        }

        protected override UIInventoryItemView GetItemViewToSelect()
        {
            // The buy-blueprint slot index from the inventory handler is turned into a view among
            // the item container's child transforms by TutorialHelper.GetInventoryItemView.
            int indexOfItem = m_inventoryHandler.GetItemIndexOfBuyBluePrintSlot();
            List<Transform> container = m_itemContainer.Children;
            return TutorialHelper.GetInventoryItemView(container, indexOfItem);
        }
    }
}
