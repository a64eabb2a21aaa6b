/*
 * Fills a popup that offers extra capacity for a cost. It shows either an inventory-space widget
 * with the increase amount or an assassin-slot widget, followed by the description and the
 * resource cost list. UpdateLayout repositions the vertical box and fires onLayoutFinished once
 * the box reports back.
 */
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils.Development;
using System.Collections.Generic;
using UiPopupResources = Assets.Scripts.UI.Screens.Popup.UIPopupResourcesContent;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Popup.InventorySpace
{
    public class InventorySpacePopUpContent : PopUpContentView<InventorySpacePopUpContent.InventoryPopUpData>
    {
        #region Inner Types
        public class InventoryPopUpData : PopUpContentData
        {
            /// <summary>
            /// Energy has no case in Render, so like Invalid it shows neither widget.
            /// </summary>
            public enum EDisplayType
            {
                Invalid,
                Inventory,
                AssassinSlot,
                Energy
            }

            public override UIPopup.EContentType Type
            {
                get { return UIPopup.EContentType.InventorySpace; }
            }

            public override bool HasResourceContentDisplay
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Passed along with ResourceSymbolAdditive to ConfigurateItemsCost at the end of
            /// Render.
            /// </summary>
            public List<UiPopupResources.ResourceConfiguration> ResourcesCost;
            public string Description;
            /// <summary>
            /// Read only for the Inventory display type; for example, 10 fills the inv_value
            /// placeholder with 10.
            /// </summary>
            public int Increase;
            public EDisplayType DisplayType;

            public bool ResourceSymbolAdditive;
        }
        #endregion

        [SerializeField]
        UIExtendedLabel m_spaceLabel;

        [SerializeField]
        UIExtendedLabel m_descriptionLabel;

        [SerializeField]
        UIAlignmentBox m_vBox;

        [SerializeField]
        UIWidget m_inventoryWidget;

        [SerializeField]
        UIWidget m_assassinSlotWidget;

        [SerializeField]
        UiPopupResources m_uiPopupResources;

        void Awake()
        {
        }

        protected override void Render(InventoryPopUpData _data)
        {
            // Both widgets are switched off first, so a reused popup keeps neither from an earlier
            // render; the switch then enables at most one.
            m_inventoryWidget.gameObject.SetActive(false);
            m_assassinSlotWidget.gameObject.SetActive(false);
            switch (_data.DisplayType)
            {
                case InventoryPopUpData.EDisplayType.Inventory:
                    m_inventoryWidget.gameObject.SetActive(true);
                    m_spaceLabel.text = LocalizationManager.Instance.Get(StringId.MODULE_POPUP_INVENTORY_SPACE_DESCRIPTION, new StringMapper
                    {
                        {"inv_value", _data.Increase}
                    });
                    break;
                case InventoryPopUpData.EDisplayType.AssassinSlot:
                    m_assassinSlotWidget.gameObject.SetActive(true);
                    break;
                case InventoryPopUpData.EDisplayType.Invalid:
                default:
                    break;
            }
            // Description and cost are set for every display type, including Invalid.
            m_descriptionLabel.text = _data.Description;

            m_uiPopupResources.ConfigurateItemsCost(_data.ResourcesCost,_data.ResourceSymbolAdditive);
        }

        public override void UpdateLayout()
        {
            // One-shot callback, so each layout pass raises onLayoutFinished once, after the box
            // has repositioned.
            EventDelegate.Add(m_vBox.OnReposition, () =>
            {
                EventDelegate.Execute(this.onLayoutFinished);
            }, true);

            m_vBox.RepositionNow = true;
        }
    }
}
