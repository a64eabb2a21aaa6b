/*
 * Shows one mission reward in a slot, filled from an inventory element, a shop bundle, a resource,
 * a loot template, or a game ID with a quality and loot filter. Each Update method first calls
 * ResetValues so data from the previous fill does not leak into the new one. It then stores its
 * source in the matching property, draws the icon through UIItemUtil, sets the amount badge and
 * makes the slot visible. For inventory items, the reward is compared with the current assassin's
 * equipped item to set a better, worse or neutral marker. Empty-slot helpers hide the item
 * container and show a category or module placeholder, and clicks are passed on to OnClickCallback
 * with the slot itself.
 */
using System;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.UI.Screens.AssassinInventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.State;
using Database;

namespace Assets.Scripts.UI.Ingame.Behaviours.MissionResult
{
    using Animation = UnityEngine.Animation;
    public class UIMissionRewardItemBehaviour : MonoBehaviour
    {
        #region Member Variables

        [SerializeField] private UIWidget m_container;
        [SerializeField] private UIExtendedLabel m_amount;
        [SerializeField] private UIWidget m_itemAmountContainer;
        [SerializeField] private UIPortraitTexture m_itemTexture;
        [SerializeField] private GameObject m_selectionHighlight;
        [SerializeField] private Animation m_rewardAnimation;
        [SerializeField] private CompareItemHandler m_compareItemHandler;
        [SerializeField] private UISprite m_backgroundIconSprite;
        [SerializeField] private UISprite m_newIconSprite;

        #endregion

        #region Events

        /// <summary>
        /// Raised by OnClick with the sender, so one handler can serve a whole row of reward slots
        /// and tell them apart.
        /// </summary>
        public event Action<UIMissionRewardItemBehaviour> OnClickCallback;

        #endregion

        /// <summary>
        /// These hold the source of the last fill. ResetValues clears InventoryElement, Resource,
        /// LootTemplate and the quality pair, while ShopBundle, ItemDef, ItemCategory and
        /// LootFilter are only assigned by the method that sets them.
        /// </summary>
        public LootTemplate LootTemplate { get; private set; }
        public InventoryElement InventoryElement { get; private set; }
        public Resource Resource { get; private set; }
        public ItemDef ItemDef { get; private set; }
        public ShopBundle ShopBundle { get; private set; }
        public Quality.EQuality ItemQuality { get; private set; }
        public Boolean UseItemQuality { get; private set; }
        public Item.EItemCategory ItemCategory { get; private set; }
        public LootFilter LootFilter { get; private set; }

        /// <summary>
        /// Write-only: it toggles the new badge directly and keeps no state of its own.
        /// </summary>
        public Boolean New
        {
            set
            {
                UpdateNewIcon(value);
            }
        }

        public Animation RewardAnimation
        {
            get { return m_rewardAnimation; }
        }

        /// <summary>
        /// Starts with the new badge and the category background hidden; Item.EItemCategory.None
        /// means no background sprite.
        /// </summary>
        private void Awake()
        {
            UpdateNewIcon(false);
            UpdateItemBackgroundIcon(Item.EItemCategory.None);
        }

        /// <summary>
        /// A null element is accepted: the icon is not redrawn, the amount becomes 0 and the slot
        /// is hidden by the final SetVisibility call.
        /// </summary>
        public void UpdateRewardByItem(InventoryElement _element)
        {
            ResetValues();

            InventoryElement = _element;
            if (_element != null)
            {
                UIItemUtil.UpdateItem(_element, false, m_itemTexture);
            }
            // Runs after InventoryElement is assigned because the comparison reads that property
            // rather than the parameter.
            CompareItemToEquipedItem();

            int amount = _element != null ? _element.stackSize : 0;
            m_amount.text = LocalizationManager.Instance.GetInteger(amount);
            // The badge shows only for stacks above one; a stack of 1 shows just the icon, a stack
            // of 5 shows the localized "5".
            m_itemAmountContainer.gameObject.SetActive(amount > 1);
            SetVisibility(_element != null);
        }

        public void UpdateRewardByShopBundle(ShopBundle _shopBundle)
        {
            ResetValues();

            this.ShopBundle = _shopBundle;

            GameID gameID = _shopBundle.GetPreviewColorGameID();
            Color32 defaultColor = UIDataMapper.UITextColors.ShopNoQualityColor;
            Color32 foundColor = UIDataMapper.UITextColors.ShopMundaneOverideColor;
            // Both colors are passed by ref, so the quality lookup may replace the defaults before
            // the overrides below.
            UIUtil.UpdateShopItemQuality(_shopBundle, ref defaultColor, ref foundColor);

            // Blueprint and lock-pick colors take precedence over the quality color, and blueprint
            // is checked first, so a bundle matching both gets the blueprint color.
            if (_shopBundle.IsBluePrint(true))
            {
                defaultColor = UIDataMapper.UITextColors.BluePrintQualityColor;
            }
            else if (_shopBundle.IsCustomLootItemType(ECustomLootTemplateType.LockPick, true))
            {
                defaultColor = UIDataMapper.UITextColors.LockPickQualityColor;
            }

            UIItemUtil.UpdateShopItem(_shopBundle.GetPreviewImageGameID(), gameID, false, m_itemTexture, defaultColor, UIItemUtil.ItemUVCoordType.EShopItem);
            // Shop bundles never show an amount badge.
            m_itemAmountContainer.gameObject.SetActive(false);
            SetVisibility(true);
        }

        public void UpdateRewardByResource(EResourceType _resourceType, Int64 _amount, Quality.EQuality _quality = Quality.EQuality.Mundane, Boolean _useItemQuality = false)
        {
            ResetValues();

            // Builds a new Resource from the type and amount, so callers can later read the reward
            // back through the Resource property.
            Resource = new Resource { amount = _amount, type = _resourceType};
            ItemQuality = _quality;
            UseItemQuality = _useItemQuality;

            Color iconColor = UIItemUtil.s_defaultShopItemColor;
            // The quality color is used only when asked for; otherwise the icon uses the default
            // shop item color, even if a quality was passed.
            if (_useItemQuality)
            {
                iconColor = UIItemUtil.GetItemQualityColor(_quality);
            }

            UIItemUtil.UpdateResourceItem(_resourceType, iconColor, false, m_itemTexture, false);

            m_amount.text = LocalizationManager.Instance.GetInteger(_amount);
            m_itemAmountContainer.gameObject.SetActive(_amount > 1);
            SetVisibility(true);
        }
        
        /// <summary>
        /// Same as the type-and-amount overload, but it keeps the given Resource reference instead
        /// of creating one.
        /// </summary>
        public void UpdateRewardByResource(Resource _resource, Quality.EQuality _quality = Quality.EQuality.Mundane, Boolean _useItemQuality = false)
        {
            ResetValues();

            Resource = _resource;
            ItemQuality = _quality;
            UseItemQuality = _useItemQuality;

            Color iconColor = UIItemUtil.s_defaultShopItemColor;
            if (_useItemQuality)
            {
                iconColor = UIItemUtil.GetItemQualityColor(_quality);
            }

            UIItemUtil.UpdateResourceItem(_resource.type, iconColor, false, m_itemTexture, false);

            m_amount.text = LocalizationManager.Instance.GetInteger(_resource.amount);
            m_itemAmountContainer.gameObject.SetActive(_resource.amount > 1);
            SetVisibility(true);
        }
        
        public void UpdateRewardByTemplate(LootTemplate _template)
        {
            ResetValues();

            // A resource template is shown at its maximum amount with the default Mundane quality
            // and no quality color. An entitlement template matches neither branch, so the slot is
            // only reset and its icon is not redrawn.
            if(_template.resourceTemplate != null) //show resource template
            {
                UpdateRewardByResource(_template.resourceTemplate.maxResource);
            }
            else if(_template.entitlementTemplate == null) //unknown if it's ItemTemplate
            {
				InventoryElement element = _template.GetItemFromLootTemplate();
                UpdateRewardByItem(element);
            }
            // Assigned last because both delegated Update calls start with ResetValues, which sets
            // LootTemplate to null; assigning it earlier would be lost.
            LootTemplate = _template;
        }

        public void UpdateRewardByGameID(GameID _gameId, Quality.EQuality _quality, LootFilter _lootFilter)
        {
            ResetValues();

            LootFilter = _lootFilter;
            // The category comes from the filter, and the ItemDef is looked up in the game
            // database by ID.
            ItemCategory = LootFilter.GetItemCategory();
            ItemDef = Main.Instance.GameDB.GetItem<ItemDef>(_gameId);
            ItemQuality = _quality;
            ColorDef colorDef = UIItemUtil.GetColorDefForQuality(_quality);

            // Consumables are drawn without a shadow; every other item type gets one. The icon is
            // tinted with the first color of the quality's ColorDef.
            bool useShadow = ItemDef.ItemType != ItemDef.EItemType.Consumables;
            UIItemUtil.UpdateItemByColorDef(_gameId, colorDef.Color0, false, null, m_itemTexture, false, UIItemUtil.ItemUVCoordType.ENone, useShadow);
            m_itemAmountContainer.gameObject.SetActive(false);
            SetVisibility(true);
        }

        public void ShowEmptyItemContainer(Item.EItemCategory _category = Item.EItemCategory.None)
        {
            // PrepareEmptyIcon resets the slot, hides the item container and keeps the slot itself
            // visible, so only the placeholder remains.
            PrepareEmptyIcon();
            UpdateItemBackgroundIcon(_category);
        }

        public void ShowEmptyModulesContainer()
        {
            PrepareEmptyIcon();
            UpdateEmptyModulesIcon();
        }

        public void SetVisibility(Boolean _visible)
        {
            gameObject.SetActive(_visible);
        }

        /// <summary>
        /// No separate field backs this; the highlight object's active state is the selection.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_selectionHighlight.activeSelf;
            }
            set
            {
                m_selectionHighlight.SetActive(value);
            }
        }

        #region Callback

        /// <summary>
        /// Receives the NGUI click message and passes the slot on to the subscribers, if there are
        /// any.
        /// </summary>
        private void OnClick()
        {
            if (OnClickCallback != null)
            {
                OnClickCallback(this);
            }
        }

        #endregion

        private void PrepareEmptyIcon()
        {
            ResetValues();
            m_container.gameObject.SetActive(false);
            SetVisibility(true);
        }

        #region Update Icon

        private void UpdateEmptyModulesIcon()
        {
            UIItemUtil.UpdateModuleImage(UIDataMapper.Instance.EmptyModuleGUID, false, m_itemTexture);
        }

        /// <summary>
        /// None hides the background. A category with no description entry leaves the sprite as it
        /// was, which may still be visible from an earlier call.
        /// </summary>
        private void UpdateItemBackgroundIcon(Item.EItemCategory _category)
        {
            if (_category == Item.EItemCategory.None)
            {
                m_backgroundIconSprite.gameObject.SetActive(false);
            }
            else
            {
                ItemCategoryDescription itemCategoryDescription;
                if (UIDataMapper.Instance.ItemCategoryDescriptions.TryGetValue((int)_category, out itemCategoryDescription))
                {
                    // Category icons are taken from the Animus atlas.
                    m_backgroundIconSprite.atlas = UIScreenManager.Instance.GetAtlasByType(UIScreenManager.EAtlasType.Animus);
                    m_backgroundIconSprite.spriteName = itemCategoryDescription.IconName;
                    m_backgroundIconSprite.gameObject.SetActive(true);
                }
            }
        }

        private void UpdateNewIcon(bool _new)
        {
            m_newIconSprite.gameObject.SetActive(_new);
        }

        /// <summary>
        /// UseItemQuality resets to true, although the resource overloads default it to false and
        /// set it explicitly. Reactivating m_container undoes an earlier PrepareEmptyIcon.
        /// </summary>
        private void ResetValues()
        {
            InventoryElement = null;
            Resource = null;
            LootTemplate = null;
            ItemQuality = Quality.EQuality.Mundane;
            UseItemQuality = true;
            m_compareItemHandler.State = CompareItemHandler.EState.Neutral;
            m_container.gameObject.SetActive(true);
        }

        #endregion

        #region Item Comparision

        /// <summary>
        /// With no equipped item in the category the reward counts as Better. If the categories
        /// differ the result is Neutral. Otherwise CompareTo decides: a positive result gives
        /// Better, a negative one Worse, and zero Neutral. Non-item elements are always Neutral.
        /// </summary>
        void CompareItemToEquipedItem()
        {
            if(InventoryElement.IsItem())
            {
                Assassin m_currentAssassin = StateManager.Instance.ProfileManager.CurrentAssassin;
                InventoryElement myElement = m_currentAssassin.GetElementForCategory(InventoryElement.itemData.category);
                if(myElement == null)
                {
                    m_compareItemHandler.State = CompareItemHandler.EState.Better;
                }
                else
                {
                    int compareResult = InventoryElement.CompareTo(myElement);
                    // This guards against GetElementForCategory returning an element whose
                    // category differs, which would make the CompareTo result meaningless.
                    if (InventoryElement.itemData.category != myElement.itemData.category )
                    {
                        m_compareItemHandler.State = CompareItemHandler.EState.Neutral;
                    }
                    else if(compareResult == 0)
                    {
                        m_compareItemHandler.State = CompareItemHandler.EState.Neutral;
                    }
                    else
                    {
                        m_compareItemHandler.State = compareResult > 0 ? CompareItemHandler.EState.Better : CompareItemHandler.EState.Worse;
                    }
                }
            }
            else
            {
                m_compareItemHandler.State = CompareItemHandler.EState.Neutral;
            }
        }

        #endregion
    }
}
