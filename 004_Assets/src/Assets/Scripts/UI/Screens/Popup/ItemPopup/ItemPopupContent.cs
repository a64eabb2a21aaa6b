/*
 * Shows a popup listing items or shop bundles with their amounts, along with a description and a
 * resource cost. Render sets the description and cost, then ConfigurateItems fills the items box
 * with widgets. It reuses existing child widgets, instantiates the item prefab for any extra
 * entries, and hides surplus children. UpdateLayout repositions the items box when it is active,
 * or finishes at once when there are no items. Purge clears the box's children after the base
 * purge.
 */
using Assets.Scripts.UI.NGUIExtensions;
using UnityEngine;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.ScreenManager.Popup.Widgets;
using System.Collections.Generic;
using AcierProtocol;
using UiPopupResources = Assets.Scripts.UI.Screens.Popup.UIPopupResourcesContent;

namespace Assets.Scripts.UI.Screens.Popup.ItemPopup
{
    public class ItemPopupContent : PopUpContentView<ItemPopupContent.ItemPopupData>
    {
        /// <summary>
        /// Holds either a ShopBundle or an InventoryElement, depending on which constructor was
        /// used; the other stays null. Amount defaults to 1, but both constructors overwrite it.
        /// </summary>
        public class PopupItemConfiguration
        {
            public readonly InventoryElement Item;
            public readonly ShopBundle ShopBundle;
            public readonly long Amount = 1;


            public PopupItemConfiguration(ShopBundle _shopBundle, long _amount)
            {
                ShopBundle = _shopBundle;
                Amount = _amount;
            }

            public PopupItemConfiguration(InventoryElement _item, long _amount)
            {
                Item = _item;
                Amount = _amount;
            }
        }

        public class ItemPopupData : PopUpContentData
        {
            #region Properties
            #region PopUpContentData
            public override UIPopup.EContentType Type { get { return UIPopup.EContentType.Item; } }
            #endregion

            public override bool HasResourceContentDisplay
            {
                get
                {
                    return true;
                }
            }

            public PopupItemConfiguration[] Items;
            public List<UiPopupResources.ResourceConfiguration> ResourcesCost;
            public bool ResourceSymbolAdditive;
            public string Description;
            #endregion
        }

        #region Prefabs
        [SerializeField]
        UIAlignmentBox m_itemsBox;

        [SerializeField]
        GameObject m_itemPrefab;
        #endregion

        [SerializeField]
        UIExtendedLabel m_description;

        [SerializeField]
        private UIPopupResourcesContent m_uiPopupResources;

        #region Getters
        /// <summary>
        /// Follows the items box, so it reflects the item row rather than the description or cost.
        /// </summary>
        public override Vector2 Size
        {
            get
            {
                return m_itemsBox.Size;
            }
        }
        #endregion

        #region unity callbacks
        private void Awake()
        {
            // supportEncoding lets the description use NGUI colour and formatting tags.
            m_description.supportEncoding = true;
        }
        #endregion	

        #region Set assassin
        protected override void Render(ItemPopupData _data)
        {
            m_description.text = _data.Description;

            m_uiPopupResources.ConfigurateItemsCost(_data.ResourcesCost, _data.ResourceSymbolAdditive);

            ConfigurateItems(_data.Items);
        }

        public override void UpdateLayout()
        {
            // With no items the box is inactive, so no reposition is requested and completion is
            // signalled directly.
            if (m_itemsBox.gameObject.activeSelf)
            {
                EventDelegate.Add(m_itemsBox.OnReposition, OnAlignmentUpdate, true);

                m_itemsBox.RepositionNow = true;
            }
            else
            {
                OnAlignmentUpdate();
            }
        }

        public override void Purge()
        {
            base.Purge();

            if (m_itemsBox != null)
            {
                m_itemsBox.transform.ClearChildren();
            }
        }
        #endregion

        private void OnAlignmentUpdate()
        {
            EventDelegate.Execute(this.onLayoutFinished);
        }

        #region Item handling
        private void ConfigurateItems(PopupItemConfiguration[] _items)
        {
            // An empty array hides the whole box, which UpdateLayout then treats as nothing to lay
            // out.
            m_itemsBox.gameObject.SetActive(_items.Length > 0);
            for (int i = 0; i < _items.Length; ++i)
            {
                UIPopupItemImageWidget itemImage = null;
                // Example: with 3 existing children and 5 items, children 0–2 are reconfigured and
                // two prefab copies are added for items 3 and 4; with 3 children and 2 items,
                // child 2 is hidden by the loop below.
                if (i < m_itemsBox.Children.Count)
                {
                    itemImage = m_itemsBox.Children[i].GetComponent<UIPopupItemImageWidget>();
                }
                else
                {
                    itemImage = NGUITools.AddChild(m_itemsBox.gameObject, m_itemPrefab).GetComponent<UIPopupItemImageWidget>();
                }

                itemImage.Configure(_items[i]);
                // Reactivated because an earlier render may have hidden this child.
                itemImage.gameObject.SetActive(true);
            }

            for (int i = _items.Length; i < m_itemsBox.Children.Count; ++i)
            {
                m_itemsBox.Children[i].gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
