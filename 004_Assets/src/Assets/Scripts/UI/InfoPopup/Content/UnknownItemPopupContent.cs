/*
 * Describes an item the player does not hold, using an item definition, a quality and a loot
 * filter. Render toggles the main container against the help label, optionally labels the quality,
 * and draws the icon by game id tinted with the quality color. It then asks GetDescriptionString
 * for the text. That text fills quality and type placeholders in a generic template. When the loot
 * filter names mystery box types, it instead uses the mystery box description for the first type
 * at that quality.
 */
#region

using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Database;
using SolraDor.Utils;
using UnityEngine;
using Quality = AcierProtocol.Quality;

#endregion

namespace Assets.Scripts.UI.InfoPopup.Content
{
    internal class UnknownItemPopupContent : InfoPopUpContentView<UnknownItemPopupContent.UnknownItemInfoPopUpData>
    {
        public override UIPortraitTexture GetPortraitTexture()
        {
            return m_imageTexture;
        }

        protected override void Render(UnknownItemPopupContent.UnknownItemInfoPopUpData _data)
        {
            var hasItem = _data.ItemDefinition != null;

            m_mainDataContainer.SetActive(hasItem);
            m_helpTextLabel.gameObject.SetActive(!hasItem);

            if (hasItem)
            {
                m_qualityLabel.gameObject.SetActive(_data.ShowItemQuality);

                if (_data.ShowItemQuality)
                {
                    m_qualityLabel.text = LocalizationManager.Instance.Get(_data.ItemQualityDescription.NameId);
                }

                // ItemQualityDescription is used unconditionally in this branch, so it must be
                // non-null even when ShowItemQuality is false.
                var quality = _data.ItemQualityDescription.Quality;
                var color = UIItemUtil.GetItemQualityColor(quality);
                // Consumables pass false as the final flag of UpdateItemByColorDef; every other
                // item type passes true.
                var isConsumable = _data.ItemDefinition.ItemType == ItemDef.EItemType.Consumables;

                if (_data.ItemDefinition != null)
                {
                    UIItemUtil.UpdateItemByColorDef(_data.ItemDefinition.GameID, color, true,
                        null, m_imageTexture, false, UIItemUtil.ItemUVCoordType.ENone, !isConsumable);
                }

                m_descriptionLabel.text = GetDescriptionString(_data.LootFilter, quality, _data.ItemCategory);
            }
        }

        private string GetDescriptionString(LootFilter _lootFilter, Quality.EQuality _quality, Item.EItemCategory _category)
        {
            var text = string.Empty;

            // The filter's mysteryBoxTypes array must be non-null. An empty array selects the
            // generic quality-and-type template.
            if (_lootFilter.lootTypes.mysteryBoxTypes.Length == 0)
            {
                var idString = new StringMapper();
                idString.Add("quality", LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)_quality].NameId));

                // The None category has no entry of its own here and uses a fixed generic type
                // text.
                if (_category == Item.EItemCategory.None)
                {
                    idString.Add("type", LocalizationManager.Instance.Get((StringId)7718));
                }
                else
                {
                    idString.Add("type", LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.ItemCategoryDescriptions[(int)_category].CategoryNameId));
                }

                text = LocalizationManager.Instance.Get((StringId)7708, idString);
            }
            else
            {
                // Only the first type counts; a filter listing ITEM then RESOURCE gets the item
                // description.
                var type = _lootFilter.lootTypes.mysteryBoxTypes[0];
                StringMapper idString = new StringMapper();
                Assets.Scripts.UI.Screens.MysteryBox.MysteryBoxExtensions.FillMysteryBoxStringMapper(type, _quality, ref idString);

                StringId id = null;
                MysteryBoxDescription desc = null;
                // ITEM reads the item table; every other type reads the resource table, keyed by
                // quality.
                if (type == EMysteryBoxType.ITEM)
                {
                    Singleton<UIDataMapper>.Instance.ItemMysteryBoxDescription.TryGetValue((int)_quality, out desc);
                }
                else
                {
                    Singleton<UIDataMapper>.Instance.ResourceMysteryBoxDescription.TryGetValue((int)_quality, out desc);
                }

                // With no entry for the quality, id stays null and Get is called with a null id.
                if (desc != null)
                {
                    id = desc.descriptionId;
                }

                text = LocalizationManager.Instance.Get(id, idString);
            }

            return text;
        }

        [SerializeField]
        private GameObject m_mainDataContainer;

        [SerializeField]
        private UIExtendedLabel m_qualityLabel;

        [SerializeField]
        private UIExtendedLabel m_helpTextLabel;
 
        [SerializeField]
        private UIExtendedLabel m_descriptionLabel;

        [SerializeField]
        private UIPortraitTexture m_imageTexture;

        public class UnknownItemInfoPopUpData : InfoPopUpContentData
        {
            /// <summary>
            /// Dereferenced in GetDescriptionString, so it must not be null.
            /// </summary>
            public LootFilter LootFilter;

            public ItemDef ItemDefinition;

            /// <summary>
            /// Left at None, the description uses the generic type text.
            /// </summary>
            public Item.EItemCategory ItemCategory = Item.EItemCategory.None;

            public ItemQualityDescription ItemQualityDescription;

            public bool ShowItemQuality = true;

            public override UIInfoPopup.EContentType Type
            {
                get { return UIInfoPopup.EContentType.UnknownItem; }
            }
        }
    }
}
