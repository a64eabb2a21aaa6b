/*
 * Drives the main card of a shop item: the preview texture and quality overlay, the locked state
 * with one missing unlock condition, the item count badge, the discount and happy hour struck-out
 * prices, the product label, the price bar and the owned checkbox. UpdateData caches the node,
 * bundle and flags, then refreshes the label, lock, colours and lock reason before UpdateItemData
 * lays out counts, prices and currency. The two time-left setters toggle their banners at once.
 * UpdateItemData reads those timers, so their values at that moment decide whether old prices are
 * drawn.
 */
using SolraDor.Utils;
using System.Collections;
using System.Text;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Shop;
using Assets.Scripts.UI.MVC.Models.Shop;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Assets.Scripts.UI.Utils.Development;
using AcierProtocol;
using Database;
using UnityEngine;
using EntitlementDefinition = Assets.Scripts.Database.EntitlementDefinition;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopItemMainDetails : MonoBehaviour
    {
        [SerializeField, CheckAssigned]
        private UISprite m_itemOverlaySprite;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UISprite m_heroicOverlaySprite;

        [SerializeField, CheckAssigned]
        private UIPortraitTexture m_itemTexture;

        [SerializeField, CheckAssigned]
        private UIWidget m_bottomBar;

        [SerializeField, CheckAssigned]
        private UISprite m_bottomBarSprite;

        /// <summary>
        /// Alpha 65 of 255 for the normal price bar, against 128 for heroic shops.
        /// UpdateBasicLayout raises either one to 204 when the preview item asks for a dark price
        /// background.
        /// </summary>
        private static readonly Color32 s_normalPriceBarColor = new Color32(0, 0, 0, 65);

        private static readonly Color32 s_heroicPriceBarColor = new Color32(0, 0, 0, 128);

        [SerializeField, CheckAssigned]
        private UIWidget m_currencyContainer;

        [SerializeField, CheckAssigned]
        private UISprite m_currencySprite;

        [SerializeField, CheckAssigned]
        private UIExtendedLabel m_currencyValue;

        [SerializeField, CheckAssigned]
        private UISprite m_numOfItemCurrencyIcon;

        [SerializeField, CheckAssigned]
        private UIExtendedLabel m_numOfItems;

        [SerializeField, CheckAssigned]
        private UISprite m_numOfItemsBackground;

        [SerializeField, CheckAssigned]
        private UIAlignmentBox m_numOfItemsBox;

        [SerializeField, CheckAssigned]
        private UIWidget m_discountContainer;

        [SerializeField, CheckAssigned]
        private UIExtendedLabel m_discountTimer;

        /// <summary>
        /// Set through DiscountTimeLeftLeft. UpdateItemData reads it, so a change affects the
        /// struck-out old cost only on the next UpdateData.
        /// </summary>
        private double m_discountTimeLeft;
        public double DiscountTimeLeftLeft
        {
            get { return m_discountTimeLeft; }

            set
            {
                m_discountTimeLeft = value;

                // Seconds are truncated to a whole long before formatting, so 59.9 shows as 59
                // seconds.
                m_discountTimer.SetLocalizationKey(StringId.UI_DURATION_DISCOUNT_TIME_LEFT,
                    new StringMapper { { "Shop_Discount_Time_Left", UIDuration.FromSeconds((long) m_discountTimeLeft) } });

                // Any value of zero or below hides the discount container.
                m_discountContainer.gameObject.SetActive(m_discountTimeLeft > 0);
                
                if (m_lockIcon != null)
                {
                    // With a discount showing, both lock icon anchors move up by 84 (from -141 and
                    // 63 to -57 and 147). The icon keeps its 204-unit height.
                    m_lockIcon.bottomAnchor.absolute = m_discountTimeLeft > 0 ? -57 : -141;
                    m_lockIcon.topAnchor.absolute = m_discountTimeLeft > 0 ? 147 : 63;
                }
            }
        }

        [SerializeField, CheckAssigned]
        private UIExtendedLabel m_discountValue;

        [SerializeField, CheckAssigned]
        private UISprite m_discountLine;

        [SerializeField, CheckAssigned]
        private UILabel m_oldCost;

        [SerializeField, CheckAssigned]
        private UISprite m_checkboxContainer;

        [SerializeField, CheckAssigned]
        private UISprite m_checkboxMarker;

        [SerializeField, CheckAssigned]
        private UIExtendedLabel m_lockedLabel;

        [SerializeField, CheckAssigned]
        private UIWidget m_lockedBackground;

        [SerializeField, CheckAssigned]
        private UIWidget m_lockedContainer;

        [SerializeField, CheckAssigned]
        private UISprite m_lockIcon;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UIWidget m_shortInfoContainer;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UIExtendedLabel m_shortInfoText;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private GameObject m_happyHourBanner;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UIExtendedLabel m_happyHourValueLabel;

        /// <summary>
        /// Set through HappyHourTimeLeft. A positive value shows the banner and hides the product
        /// label. Happy hour prices in UpdateItemData are drawn only while it is positive.
        /// </summary>
        private double m_happyHourTimeLeft;
        public double HappyHourTimeLeft
        {
            get { return m_happyHourTimeLeft; }

            set
            {
                m_happyHourTimeLeft = value;

                if (m_happyHourBanner != null)
                {
                    m_happyHourBanner.SetActive(m_happyHourTimeLeft > 0);
                }

                // Only visibility is re-evaluated here. The label's content is filled in
                // UpdateShopProductLabel, which skips filling it while a happy hour runs.
                UpdateShopProductLabelVisibility();
            }
        }

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UILabel m_oldHappyHourCost;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UISprite m_happyHourBackground;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UISprite m_happyHourResourceIcon;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UISprite m_happyHourDiscountLine;

        [SerializeField, CheckAssigned(NullAllowed = true)]
        private UIShopProductLabelController m_shopProductLabelController;

        /// <summary>
        /// A single model is reused for every update. When no label description matches, its fields
        /// and the controller keep their previous values.
        /// </summary>
        private readonly UIShopProductLabelModel m_shopProductLabelModel = new UIShopProductLabelModel();

        public GameObject ItemTextureObject { get { return m_itemTexture.gameObject; } }

        private ShopItemNode ItemNodeData
        {
            get; set;
        }

        private ShopBundle ShopBundle
        {
            get; set;
        }

        private bool IsAlreadyOwned
        {
            get; set;
        }

        private bool IsUnlocked
        {
            get; set;
        }

        private bool IsHeroicShop { get; set; }


        public void UpdateData(ShopItemNode _itemNodeData)
        {
            if (_itemNodeData == null)
            {
                return;
            }

            // The texture reloads on the first call or when the bundle id changes. Updating the
            // same bundle again only adjusts desaturation in UpdateItemData.
            bool shouldUpdateTexture = ItemNodeData == null || ItemNodeData.ShopBundle.id != _itemNodeData.ShopBundle.id;

            ItemNodeData = _itemNodeData;
            ShopBundle = _itemNodeData.ShopBundle;

            IsHeroicShop = ShopBundle.IsHeroicBundle();
            IsUnlocked = ShopBundle.IsUnlocked();
            IsAlreadyOwned = ShopBundle.IsAlreadyOwned();

            // The label is refreshed before the layout so that heroic backgrounds follow the newly
            // read IsHeroicShop flag.
            UpdateShopProductLabel();

            if (m_lockedContainer != null)
            {
                m_lockedContainer.gameObject.SetActive(!IsUnlocked);
            }

            UpdateBasicLayout();

            // show the locked reason if the item is locked
            if (IsUnlocked == false)
            {
                // Only the first required entitlement the profile lacks is shown, as one
                // UNLOCK_CONDITION line holding its localized name. If every listed entitlement is
                // already held, the label is set to an empty string. With no guids the label is
                // left unchanged.
                string[] entitlementGuids = ShopBundle.reqEntitlementGuids;
                if (entitlementGuids.Length > 0)
                {
                    State.ProfileManager.EntitlementManager entitlementManager = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager;

                    StringBuilder entitlementsToUnlock = new StringBuilder();
                    LocalizationManager localizationManager = LocalizationManager.Instance;
                    for (int i = 0; i < entitlementGuids.Length; ++i)
                    {
                        if (!entitlementManager.HasEntitlement(entitlementGuids[i]))
                        {
                            EntitlementDefinition entitlementToUnlock = EntitlementExtensions.GetEntitlementByGUID(entitlementGuids[i]);
                            entitlementsToUnlock.AppendLine(localizationManager.Get(StringId.UNLOCK_CONDITION, new StringMapper
                                                                                                { {
                                    "name", new UINGUIFormattedText(localizationManager.Get((StringId)entitlementToUnlock.NameLocaKey.Key))
                                }
                            }));


                            // just one can be shown. Getting 2 lines should not be neccessary
                            break;
                        }
                    }
                    m_lockedLabel.text = entitlementsToUnlock.ToString();
                }
            }

            // This runs last because it reads every flag and the bundle set above.
            UpdateItemData(shouldUpdateTexture);
        }
        

        private void Awake()
        {

        }

        private void OnDestroy()
        {
            ShopBundle = null;
            ItemNodeData = null;
        }

        /// <summary>
        /// Returns early when no controller is assigned (the field may be null) or no bundle is
        /// cached yet. The bundle's label enum, cast to int, keys the description table.
        /// </summary>
        private void UpdateShopProductLabel()
        {
            if (m_shopProductLabelController == null || ShopBundle == null)
            {
                return;
            }

            bool isHappyHour = m_happyHourTimeLeft > 0;
            ShopProductLabelDescription labelDescription = null;
            var labelDescriptions = UIDataMapper.Instance.ShopProductLabelDescriptions;

            // During a happy hour the model is not refreshed. Heroic shops use the description's
            // heroic background.
            if (!isHappyHour && labelDescriptions.TryGetValue((int)ShopBundle.shopProductLabel, out labelDescription))
            {
                m_shopProductLabelModel.LocaKey = labelDescription.LocaKey;
                m_shopProductLabelModel.Icon = labelDescription.Icon;
                m_shopProductLabelModel.Background = IsHeroicShop ? labelDescription.HeroicBackground : labelDescription.Background;

                m_shopProductLabelController.UpdateByModel(m_shopProductLabelModel);
            }
            
            UpdateShopProductLabelVisibility();
        }

        /// <summary>
        /// The label is shown only when no happy hour is running and the bundle's label is not
        /// None. For example, a happy hour with 30 seconds left hides it whatever the label is.
        /// </summary>
        private void UpdateShopProductLabelVisibility()
        {
            if (m_shopProductLabelController == null || ShopBundle == null)
            {
                return;
            }

            bool isHappyHour = m_happyHourTimeLeft > 0;

            if(!isHappyHour && ShopBundle.shopProductLabel != EShopProductLabel.None)
            {
                m_shopProductLabelController.Show();
            }
            else
            {
                m_shopProductLabelController.Hide();
            }
        }

        /// <summary>
        /// Starts from the bright old-price colours and the normal or heroic bar colour. The
        /// bundle's preview item definition can switch to the dark old-price colours and set the
        /// bar alpha to 204, keeping it black. Without a matching item the defaults remain.
        /// </summary>
        private void UpdateBasicLayout()
        {
            Color32 oldPriceLineColor = UIDataMapper.UITextColors.DiscountCrossOutLineColorBright;
            Color32 oldPriceColor = UIDataMapper.UITextColors.DiscountOldPriceColorBright;
            Color32 priceBarColor = IsHeroicShop ? s_heroicPriceBarColor : s_normalPriceBarColor;

            GameID assetId = ShopBundle.GetPreviewImageGameID();
            GameDB gameDB = Main.Instance.GameDB;
            ItemDef item = gameDB.GetItem<ItemDef>(assetId);
            if ( item != null )
            {
                if ( item.UseDarkOldPriceColor != false )
                {
                    oldPriceLineColor = UIDataMapper.UITextColors.DiscountCrossOutLineColorDark;
                    oldPriceColor = UIDataMapper.UITextColors.DiscountOldPriceColorDark;
                }

                if ( item.UseDarkPriceBackground != false )
                {
                    priceBarColor.a = 204;
                }
            }

            m_discountLine.color = oldPriceLineColor;
            m_oldCost.color = oldPriceColor;
            m_bottomBarSprite.color = priceBarColor;
        }

        private void UpdateItemData(bool _updateTexture)
        {
            Color32 qualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;
            Color32 uncommonColor = UIDataMapper.UITextColors.ShopMundaneOverideColor;
            // The quality colours are passed by ref, so UpdateShopItemQuality may change them.
            // qualityColor then goes to the texture coroutine.
            UIUtil.UpdateShopItemQuality(ShopBundle, ref qualityColor, ref uncommonColor, m_itemOverlaySprite);
            if ( m_heroicOverlaySprite != null )
            {
                // The heroic overlay appears only for unlocked heroic bundles that are not solo
                // outfits.
                m_heroicOverlaySprite.gameObject.SetActive(IsHeroicShop && !ShopBundle.IsSoloOutFit() && IsUnlocked);
            }

            if (!IsUnlocked)
            {
                // limited color items might have a weird color,  but if it's locked we don't want that. we want it gray.
                m_itemOverlaySprite.color = Color.white;
            }

            // For a new bundle the texture widget is reset to its original size and a zero
            // position. The load is then started as a coroutine on Main.Instance rather than on
            // this component.
            if (_updateTexture)
            {
                m_itemTexture.IsResizeWidgetToOrgSize = true;
                m_itemTexture.transform.localPosition = Vector3.zero;

                Main.Instance.StartCoroutine(UpdateTexture(qualityColor));
            }
            else
            {
                // For the same bundle only desaturation changes: 1 for locked, 0 for unlocked.
                m_itemTexture.Desaturation = IsUnlocked ? 0 : 1;
            }

            // show short description if possible
            if (m_shortInfoContainer != null)
            {
                // The short info is shown only when the key object exists and its neutral id is a
                // valid StringId.
                bool hasShortInfo = ShopBundle.shortDescLangKey != null && StringId.ValidStringId(ShopBundle.shortDescLangKey.neutral);
                m_shortInfoContainer.gameObject.SetActive(hasShortInfo);
                if (hasShortInfo)
                {
                    m_shortInfoText.SetLocalizationKey((StringId)ShopBundle.shortDescLangKey.neutral);
                }
            }

            bool itemsCountIsSet = false;
            bool hasCurrency = false;

            var hasHeroicRankPayout = ShopBundle.HasHeroicRankPayout();
			var firstCurrencyPayout = ShopBundle.GetFirstResourcePayout();

            // First case, a currency package: no heroic rank payout, a bundle value of 0, and a
            // first resource payout above 1. For example, a payout of 500 shows "500", with the
            // currency's small icon when a description exists for its type.
            if (!hasHeroicRankPayout && (ShopBundle.bundleValue == 0) && (firstCurrencyPayout != null) && (firstCurrencyPayout.amount > 1))
            {
                // we are dealing with a currency package. show the item count, and currency
                m_numOfItems.SetLocalizationKey(StringId.UI_SHOP_ITEMS_LEFT, new StringMapper
                                                                             {{"Items_Current", firstCurrencyPayout.amount}});
                itemsCountIsSet = true;
	            CurrencyDescription currencyDescription = null;
	            hasCurrency = UIDataMapper.Instance.CurrencyDescriptions.TryGetValue((int) firstCurrencyPayout.type, out currencyDescription);
	            if (hasCurrency)
	            {
		            m_numOfItemCurrencyIcon.spriteName = currencyDescription.SmallIconName;
	            }
            }	
            else if (ShopBundle.payout.lootTemplates.GetFirstModuleTemplate() != null && ShopBundle.category == EShopCategory.Shopcat_Modules)
            {
                itemsCountIsSet = true;
                m_numOfItems.UseLocalizedText = false;
                m_numOfItems.text = new UIShopModuleQuality(ShopBundle.payout.lootTemplates.GetFirstModuleTemplate(), true).ToString();
            }
            else if (!hasHeroicRankPayout && (ShopBundle.bundleValue == 0))
            {
                // check if we have more than one box/blueprint
                int numItems = 0;
                for (int i = 0; i < ShopBundle.payout.lootTemplates.Length; ++i )
                {
                    LootTemplate lootTemplate = ShopBundle.payout.lootTemplates[i];
                    if (lootTemplate.mysteryBoxTemplate != null)
                    {
                        numItems += (int)lootTemplate.mysteryBoxTemplate.maxAmount;
                    }
                    else if (lootTemplate.blueprintTemplate != null)
                    {
                        numItems += (int)lootTemplate.blueprintTemplate.maxAmount;
                    }
                    else if (lootTemplate.customTemplate != null)
                    {
                        numItems += (int)lootTemplate.customTemplate.maxAmount;
                    }
                }

                if (numItems > 1)
                {
                    itemsCountIsSet = true;
                    m_numOfItems.SetLocalizationKey(StringId.UI_SHOP_ITEMS_LEFT, new StringMapper { { "Items_Current", numItems } });
                }

            }

            // The badge, its background and its box are active only if one case set a count. The
            // currency icon needs the first case and a found description.
            m_numOfItemCurrencyIcon.gameObject.SetActive(hasCurrency);
            m_numOfItemsBackground.gameObject.SetActive(itemsCountIsSet);
            m_numOfItemsBox.gameObject.SetActive(itemsCountIsSet);
            m_numOfItemsBox.RepositionNow = itemsCountIsSet;

            // The old price is drawn only while a discount is running and the bundle costs a
            // resource. It shows the first resource cost amount, with the display discount value
            // in a separate label.
            if (DiscountTimeLeftLeft > 0 && ShopBundle.HasResourceCost())
            {
                Resource firstResourceCost = ShopBundle.GetFirstResourceCost();
                m_oldCost.text = LocalizationManager.Instance.GetInteger(firstResourceCost.amount);

                int discountValue = ShopBundle.GetDisplayDiscountvalue();
                m_discountValue.LocalizedText = LocalizationManager.Instance.Get(StringId.UI_FB_DISCOUNT_NORMAL, new StringMapper
                                                                                                    { { "value", LocalizationManager.Instance.GetInteger(discountValue) }});

                // The strike line spans the diagonal between opposite corners 0 and 2 of the old
                // cost label. A 100 by 40 label gives a line width of int(sqrt(11600)) = 107 and
                // an x offset of -50. Integer division makes a width of 101 also give -50.
                Vector3[] corners = m_oldCost.localCorners;
                Vector2 diagonal = corners[0] - corners[2];
                float angle = Mathf.Atan2(diagonal.y, diagonal.x) * 180 / Mathf.PI;

                m_discountLine.width = (int)Mathf.Sqrt((m_oldCost.width * m_oldCost.width) + (m_oldCost.height * m_oldCost.height));
                m_discountLine.transform.localRotation = Quaternion.Euler(0, 0, angle);
                m_discountLine.transform.localPosition = new Vector3((-m_oldCost.width / 2), 0);
            }

            // The happy hour price applies only to bundles without a resource cost. It compares
            // the payout amount of the first payout's type (hard currency if there is none) with
            // the final happy hour payout.
            if (HappyHourTimeLeft > 0 && !ShopBundle.HasResourceCost())
            {
                EResourceType resourceType = firstCurrencyPayout != null ? firstCurrencyPayout.type : EResourceType.HardCurrency;
                long amount = ShopBundle.payout.lootTemplates.GetResourceAmountByType(resourceType);
                if (m_oldHappyHourCost != null)
                {
                    m_oldHappyHourCost.text = LocalizationManager.Instance.GetInteger(amount);
                }
                if (m_happyHourValueLabel != null)
                {
                    m_happyHourValueLabel.text = LocalizationManager.Instance.GetInteger(ShopBundle.GetFinalHappyHourPayout());
                }
                
                CurrencyDescription currencyDescription = null;
                if (m_happyHourResourceIcon != null && UIDataMapper.Instance.CurrencyDescriptions.TryGetValue((int) resourceType, out currencyDescription))
                {
                    m_happyHourResourceIcon.spriteName = currencyDescription.SmallIconName;
                }
                if (m_happyHourBackground != null)
                {
                    m_happyHourBackground.spriteName = IsHeroicShop ? "aUI_fra_label_happy_hour_heroic" : "aUI_fra_label_happy_hour";
                }
                
                // This uses the same diagonal strike-through as the discount above, drawn only
                // when both optional widgets are assigned.
                if (m_oldHappyHourCost != null && m_happyHourDiscountLine != null)
                {
                    Vector3[] corners = m_oldHappyHourCost.localCorners;
                    Vector2 diagonal = corners[0] - corners[2];
                    float angle = Mathf.Atan2(diagonal.y, diagonal.x) * 180 / Mathf.PI;

                    m_happyHourDiscountLine.width = (int)Mathf.Sqrt((m_oldHappyHourCost.width * m_oldHappyHourCost.width) + (m_oldHappyHourCost.height * m_oldHappyHourCost.height));
                    m_happyHourDiscountLine.transform.localRotation = Quaternion.Euler(0, 0, angle);
                    m_happyHourDiscountLine.transform.localPosition = new Vector3((-m_oldHappyHourCost.width / 2), 0);
                }
            }

            // This must run before showBar, which reads the currency container's active state that
            // UpdateCurrency sets.
            UpdateCurrency();

            m_checkboxContainer.gameObject.SetActive(IsAlreadyOwned);

            // The bar shows for owned items (beside the checkbox) or when a price is visible. When
            // it is hidden, the locked background's bottom anchor moves down by the bar's height,
            // for example -60 for a 60-high bar.
            bool showBar = IsAlreadyOwned || m_currencyContainer.gameObject.activeSelf;
            m_lockedBackground.bottomAnchor.absolute = showBar ? 0 : -m_bottomBar.height;
            m_bottomBar.gameObject.SetActive(showBar);
        }

        /// <summary>
        /// Loading waits until the end of the frame and reads ShopBundle only then. If UpdateData
        /// runs again within the same frame, the newer bundle is loaded. Locked items load fully
        /// desaturated.
        /// </summary>
        private IEnumerator UpdateTexture(Color32 _qualityColor)
        {
            yield return new WaitForEndOfFrame();
            UIItemUtil.UpdateShopItem(ShopBundle, _qualityColor, true, m_itemTexture, 
                UIItemUtil.ItemUVCoordType.EShopItem, IsUnlocked ? 0 : 1f);
        }

        /// <summary>
        /// Owned items hide the price container. Direct purchase nodes show their own text with the
        /// sprite hidden. Other nodes show the final discounted resource cost.
        /// </summary>
        private void UpdateCurrency()
        {
            bool hasCurrency = false;

            if (IsAlreadyOwned == false)
            {
                if (ItemNodeData.DataType == EShopDataType.DirectPurchasItem)
                {
                    hasCurrency = true;
                    ShopDirectPurchasItemNode itemNode = ItemNodeData as ShopDirectPurchasItemNode;
                    if (itemNode != null)
                    {
                        m_currencySprite.gameObject.SetActive(false);
                        m_currencyValue.ClearFormatFlags();
                        m_currencyValue.text = itemNode.ItemCurrencyText;
                    }
                }
                else
                {
                    hasCurrency = true;
                    Resource forstFBDiscountCost = ShopBundle.GetFinalDiscountedResourceCost();
                    UIUtil.SetupCurrencyWidgets(forstFBDiscountCost, m_currencyValue, m_currencySprite, false, false);
                }

                // The anchors are set after the widgets are configured because the right inset
                // depends on the sprite's state: 75 when the icon is visible, 10 when it is
                // hidden.
                m_currencyValue.leftAnchor.Set(m_currencyContainer.transform, 0f, 0f);
                m_currencyValue.rightAnchor.Set(m_currencyContainer.transform, 1f, m_currencySprite.gameObject.activeSelf ? -75 : -10);
            }

            m_currencyContainer.gameObject.SetActive(hasCurrency);
        }
    }
}
