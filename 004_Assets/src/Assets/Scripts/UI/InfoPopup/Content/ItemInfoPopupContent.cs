/*
 * Renders the detail panel for an inventory entry that is an item, a resource or a mystery box.
 * When the entry is none of these, the main container is hidden and a help text for the data's
 * category is shown instead. Items show their power, a stat list compared against an optional
 * second item, and a portrait. Resources hide the power and stat box and show their amount,
 * resource stats and an icon. Mystery boxes get a description built from type and quality
 * placeholders. The data class derives the item views of its elements and picks the content type.
 */
#region

using System;
using AcierProtocol;
using Assets.Scripts.UI.InfoPopup.Misc;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using SolraDor.Utils;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.InfoPopup.Content
{
    public class ItemInfoPopupContent : InfoPopUpContentView<ItemInfoPopupContent.ItemInfoPopUpData>
    {
        public override UIPortraitTexture GetPortraitTexture()
        {
            return m_imageTexture;
        }

        private void Awake()
        {
        }

        protected override void Render(ItemInfoPopupContent.ItemInfoPopUpData _data)
        {
            // Item is non-null only when Element is an item, so this is true for a resource, an
            // item element or an element carrying mystery box data.
            var hasInventoryElem = _data.Resource != null || _data.Item != null || (_data.Element != null && _data.Element.mysteryBoxData != null);

            m_mainDataContainer.SetActive(hasInventoryElem);
            m_helpTextLabel.gameObject.SetActive(!hasInventoryElem);


            if (hasInventoryElem)
            {
                m_qualityLabel.gameObject.SetActive(_data.ShowItemQuality);

                if (_data.ShowItemQuality)
                {
                    m_qualityLabel.text = LocalizationManager.Instance.Get(_data.ItemQualityDescription.NameId);
                }

                // The alignment box is optional in the prefab. It is shown by default here and
                // hidden again only in the resource branch.
                if (m_powerStatAlignmentBox != null)
                {
                    m_powerStatAlignmentBox.gameObject.SetActive(true);
                }

                if (_data.Item != null)
                {
                    // A positive override wins. Zero or a negative value falls back to the
                    // computed power, so an override of 0 still shows, for example, a computed
                    // 350.
                    var power = _data.ItemPowerOverride;
                    if (power <= 0)
                    {
                        power = _data.Item.CalculateItemPower();
                    }

                    // The unit label uses a fixed localization id; only the item branch sets it.
                    m_unitLabel.text = LocalizationManager.Instance.Get((StringId)6565);
                    m_valueLabel.text = LocalizationManager.Instance.GetInteger(power);

                    // CompareToItem is null unless CompareToElement is itself an item, so a
                    // non-item comparison shows no comparison.
                    m_itemStatsListHandler.Init(_data.Item, _data.CompareToItem, _data.Assassin);
                    UIItemUtil.UpdateItem(_data.Element, true, m_imageTexture, _data.IsOutFit, _data.ItemColorOverride);
                }
                else
                {
                    // Branch order decides precedence: item first, then resource, then mystery
                    // box.
                    if (_data.Resource != null)
                    {
                        if (m_powerStatAlignmentBox != null)
                        {
                            m_powerStatAlignmentBox.gameObject.SetActive(false);
                        }

                        ResourceDescription resourceDescription = null;
                        // When the type has no entry, TryGetValue leaves resourceDescription null,
                        // and Init receives null.
                        Singleton<UIDataMapper>.Instance.ResourceDescriptions.TryGetValue((int)_data.Resource.type, out resourceDescription);


                        m_valueLabel.text = LocalizationManager.Instance.GetInteger(_data.Resource.amount);
                        m_itemStatsListHandler.Init(_data.Resource.type, resourceDescription);
                        

                        // Only with quality shown is the icon tinted by the quality color;
                        // otherwise the overload without a color is used.
                        if (_data.ShowItemQuality)
                        {
                            var quality = UIItemUtil.GetItemQualityColor(_data.ItemQualityDescription.Quality);
                            UIItemUtil.UpdateResourceItem(_data.Resource.type, quality, true, m_imageTexture, false, UIItemUtil.ItemUVCoordType.ENone, _data.ItemColorOverride);
                        }
                        else
                        {
                            UIItemUtil.UpdateResourceItem(_data.Resource.type, true, m_imageTexture, false, UIItemUtil.ItemUVCoordType.ENone, _data.ItemColorOverride);

                        }

                    }
                    else if (_data.Element.mysteryBoxData != null)
                    {
                        var type = _data.Element.mysteryBoxData.mysteryBoxType;
                        var mapper = new StringMapper();
                        MysteryBoxExtensions.FillMysteryBoxStringMapper(type, _data.Element.quality, ref mapper);

                        // Precedence: SKIN_SPECIAL always uses its fixed id, even when the element
                        // has its own key. Other types use the element's neutral key when present,
                        // then a per-type fixed id. Any type not listed keeps 0.
                        int desc = 0;
                        if (type == EMysteryBoxType.SKIN_SPECIAL)
                        {
                            desc = 6730;
                        }
                        else if (_data.Element.descriptionlangKey != null)
                        {
                            desc = _data.Element.descriptionlangKey.neutral;
                        }
                        else
                        {
                            switch (type)
                            {
                                case EMysteryBoxType.SKIN_SPECIAL:
                                    desc = 6730;
                                    break;
                                case EMysteryBoxType.RESOURCE:
                                    desc = 6732;
                                    break;
                                case EMysteryBoxType.ITEM:
                                    desc = 6731;
                                    break;
                            }
                        }

                        // The mapper built above fills the type and quality placeholders in the
                        // chosen text.
                        m_descriptionLabel.text = LocalizationManager.Instance.Get(desc, mapper);

                        UIItemUtil.UpdateMysteryBoxElement(_data.Element, true, m_imageTexture, false, UIItemUtil.ItemUVCoordType.ENone, string.Empty);
                    }
                }

                // Repositioning is requested only while the box is active, so it is skipped after
                // the resource branch hides it.
                if (m_powerStatAlignmentBox != null && m_powerStatAlignmentBox.gameObject.activeSelf)
                {
                    m_powerStatAlignmentBox.RepositionNow = true;
                }
            }
            else
            {
                // Category defaults to Sword, so data that never sets it shows the sword help
                // text.
                m_helpTextLabel.text = LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.ItemCategoryDescriptions[(int)_data.Category].HelpTextId);
            }

            // Runs on every path, including the help-text path.
            m_scrollview.ResetPosition();
        }


        [SerializeField]
        private GameObject m_mainDataContainer;

        [SerializeField]
        private UIExtendedLabel m_qualityLabel;

        [SerializeField]
        private UIExtendedLabel m_helpTextLabel;

        [SerializeField]
        private UIExtendedLabel m_valueLabel;

        [SerializeField]
        private UIExtendedLabel m_unitLabel;

        [SerializeField]
        private UIExtendedLabel m_descriptionLabel;

        [SerializeField]
        private UIScrollView m_scrollview;

        [SerializeField]
        private UIPortraitTexture m_imageTexture;

        [SerializeField]
        private UIAlignmentBox m_powerStatAlignmentBox;

        [SerializeField]
        private ItemStatsListHandler m_itemStatsListHandler;

        public class ItemInfoPopUpData : InfoPopUpContentData
        {
            /// <summary>
            /// Also passed to UpdateItem, and it takes precedence in Type.
            /// </summary>
            public bool IsOutFit;

            /// <summary>
            /// Affects only the reported Type; rendering branches on mysteryBoxData instead.
            /// </summary>
            public bool IsMysteryBox;

            public Item.EItemCategory Category = AcierProtocol.Item.EItemCategory.Sword;

            /// <summary>
            /// Passed to the item and resource image updates; the mystery box branch always passes
            /// an empty string.
            /// </summary>
            public string ItemColorOverride = string.Empty;

            public Resource Resource;

            public Assassin Assassin;

            public InventoryElement Element;

            public InventoryElement CompareToElement;

            public int ItemPowerOverride;

            /// <summary>
            /// Dereferenced whenever ShowItemQuality is true, so it must be set in that case.
            /// </summary>
            public ItemQualityDescription ItemQualityDescription;

            public bool ShowItemQuality = true;

            /// <summary>
            /// Outfit wins over mystery box, and anything else is an inventory item.
            /// </summary>
            public override UIInfoPopup.EContentType Type
            {
                get
                {
                    if (IsOutFit)
                    {
                        return UIInfoPopup.EContentType.Outfits;
                    }

                    if (IsMysteryBox)
                    {
                        return UIInfoPopup.EContentType.MysteryBox;
                    }

                    return UIInfoPopup.EContentType.InventoryItem;
                }
            }

            /// <summary>
            /// Null for a null Element or a non-item element, which makes Render fall through to
            /// the resource or mystery box branch.
            /// </summary>
            public ItemData Item
            {
                get
                {
                    return Element != null && Element.IsItem()
                        ? Element.itemData
                        : null;
                }
            }

            public ItemData CompareToItem
            {
                get
                {
                    return CompareToElement != null && CompareToElement.IsItem()
                        ? CompareToElement.itemData
                        : null;
                }
            }
        }
    }
}
