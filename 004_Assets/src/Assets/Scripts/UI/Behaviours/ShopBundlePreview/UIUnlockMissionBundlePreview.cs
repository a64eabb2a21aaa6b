/*
 * Shows a shop popup for the bundles that unlock a campaign, found by matching shop bundles
 * against the campaign's required entitlements. OpenPreviewByEvent loads the bundle list and
 * campaign definition, UpdatePreview draws the campaign texts and picks a default bundle, and
 * UpdatePriceInformation shows one of three states: a resource price, a store price from the
 * server, or a waiting state. Store prices arrive later: the request goes through the direct
 * purchases helper, and its OnPricingListUpdated event passes the result back into
 * UpdatePriceInformation. The selected bundle and its pricing are shared state that the action
 * button reads to buy. The popup closes when a resource purchase starts or a matching direct
 * purchase is verified.
 */
using System;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Helpers.Shop;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Utils;
using Database;
using SolraDor;
using AcierProtocol;

namespace Assets.Scripts.UI.Behaviours.ShopBundlePreview
{
    public class UIUnlockMissionBundlePreview : UIBaseBundlePreview
    {
        [CheckAssigned]
        [SerializeField]
        private UITexture m_previewBackground;

        /// <summary>
        /// Shown in place of the price while no bundle is selected, for example while store prices
        /// are still being fetched.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private GameObject m_waitingForServerContainer;

        [CheckAssigned]
        [SerializeField]
        private UIAlignmentBox m_waitForServerBox;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_unlockRewardTitle;

        [CheckAssigned]
        [SerializeField]
        private UIAlignmentBox m_unlockRewardVBox;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_unlockRewardLine1;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_unlockRewardLine2;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_unlockExtraRewardTitle;

        [CheckAssigned]
        [SerializeField]
        private UIAlignmentBox m_unlockExtraRewardVBox;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_unlockExtraRewardLine1;

        [CheckAssigned]
        [SerializeField]
        private UIExtendedLabel m_unlockExtraRewardLine2;

        /// <summary>
        /// Bundles that pay out the campaign's required entitlements. It is null after disable, and
        /// null or empty makes the action button and the purchase-started hook do nothing.
        /// </summary>
        private BBList<ShopBundle> m_shopBundleItems;

        private CampaignDefinition m_campaignDefinition;

        /// <summary>
        /// Store price for m_selectedItem when that item is a direct purchase bundle. It is set
        /// together with the selection in UpdateDirectPurchasesShopItemToDisplay.
        /// </summary>
        private ProductPricing m_productPricing;

        /// <summary>
        /// Bundle the action button buys: either the first enabled resource-cost bundle, or the
        /// bundle whose id matched a store price.
        /// </summary>
        private ShopBundle m_selectedItem;

        #region public methods
        public void OpenPreviewByEvent(CampaignCatalog.Campaign _campaign)
        {
            // A missing campaign cannot be previewed, so the popup closes at once.
            if (_campaign == null)
            {
                OnClosePopup();
                return;
            }

            // Clears the earlier campaign's selection and price so UpdatePreview picks a new
            // default instead of reusing a stale bundle.
            m_selectedItem = null;
            m_productPricing = null;
            m_campaignDefinition = _campaign.GetCampaignDefinition();
            ShopTable shopTable = StateManager.Instance.TemplateManager.ShopTable;
            m_shopBundleItems = shopTable.GetShopBundleByEntitlementsPayout(_campaign.reqEntitlements);
            // With no matching bundle there is nothing to sell, so the popup closes and an
            // on-screen error message is shown instead.
            if (m_shopBundleItems.Count > 0)
            {
                OpenPreview();
                return;
            }

            OnClosePopup();
            UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.UNLOCK_EVENT_BUNDLE_UNAVAILABLE_ERROR_MESSAGE), false);
        }
        #endregion

        protected override void OnUnityEnable()
        {
            base.OnUnityEnable();
            // Both handlers are removed again in OnUnityDisable, so the popup only reacts to
            // purchase and pricing events while it is enabled.
            StateManager.Instance.ProfileManager.onDirectPurchasedVerifyed += OnDirectPurchasedVerifyed;
            UiMain.Instance.DirectPurchasesShopHelper.OnPricingListUpdated += OnPricingListUpdated;
        }

        protected override void OnUnityDisable()
        {
            base.OnUnityDisable();
            // UiMain may no longer be available during shutdown, so the helper is only cleared and
            // unsubscribed when it still exists.
            if (UiMain.IsAvailable)
            {
                UiMain.Instance.DirectPurchasesShopHelper.Clear();
                UiMain.Instance.DirectPurchasesShopHelper.OnPricingListUpdated -= OnPricingListUpdated;
            }
            StateManager.Instance.ProfileManager.onDirectPurchasedVerifyed -= OnDirectPurchasedVerifyed;
            // Dropping the list makes OnActionButton and OnStartShopItemPurchased return early
            // until a new campaign is opened.
            m_shopBundleItems = null;
        }

        protected override void OnActionButton()
        {
            base.OnActionButton();
            if (m_shopBundleItems == null || m_shopBundleItems.Count == 0)
            {
                return;
            }

            // Buys only when the price is known: resource bundles always have their price, but
            // direct purchase bundles need m_productPricing first. Otherwise the price information
            // is requested or refreshed again.
            if (m_selectedItem != null && (!m_selectedItem.IsDirectPurchasesBundle() || m_productPricing != null))
            {
                ShopBundle shopBundleItem = m_selectedItem;
                // Only resource purchases close the popup here. A direct purchase keeps it open
                // until OnDirectPurchasedVerifyed sees the matching product id.
                if (!shopBundleItem.IsDirectPurchasesBundle())
                {
                    OnClosePopup();
                }

                UIBuyShopItemHelper buyShopItemHelper = UIScreenManager.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                buyShopItemHelper.BuyItem(shopBundleItem, shopBundleItem.GetFinalDiscountedResourceCost(), true);
            }
            else
            {
                UpdatePriceInformation();
            }
        }

        protected override void OnStartShopItemPurchased(bool _wasSentToInventory)
        {
            base.OnStartShopItemPurchased(_wasSentToInventory);
            if (m_shopBundleItems == null || m_shopBundleItems.Count == 0)
            {
                return;
            }

            OnClosePopup();
        }

        protected override void UpdatePreview()
        {
            base.UpdatePreview();
            // Every campaign text and background comes from the campaign definition, so a campaign
            // must have been opened before this runs.
            UIItemUtil.UpdateUITexture(m_campaignDefinition.BackgroundGameId, m_previewBackground);
            m_headline.SetLocalizationKey(StringId.STORE_BUNDLE_UNLOCK_MISSION_HEADLINE);
            m_background.color = UIDataMapper.UITextColors.CampaignUnlockBackgroundColor;
            m_unlockRewardTitle.color = UIDataMapper.UITextColors.CampaignUnlockTitleColor;
            m_unlockRewardLine1.SetLocalizationKey((StringId)m_campaignDefinition.UnlockRewardLocaLine1.Key);
            m_unlockRewardLine2.SetLocalizationKey((StringId)m_campaignDefinition.UnlockRewardLocaLine2.Key);
            m_unlockExtraRewardTitle.color = UIDataMapper.UITextColors.CampaignUnlockExtraTitleColor;
            m_unlockExtraRewardLine1.SetLocalizationKey((StringId)m_campaignDefinition.UnlockExtraRewardLocaLine1.Key);
            m_unlockExtraRewardLine2.SetLocalizationKey((StringId)m_campaignDefinition.UnlockExtraRewardLocaLine2.Key);
            m_unlockExtraRewardVBox.RepositionNow = true;
            m_unlockRewardVBox.RepositionNow = true;

            m_description.gameObject.SetActive(false);
            m_categoryDescription.gameObject.SetActive(false);
            m_availableEndTimeInDateTime = null;

            // Keeps an existing selection, such as a bundle already matched to a store price, and
            // otherwise defaults to a resource-cost bundle. If none exists, the selection stays
            // null and the direct purchase path below is used.
            if (m_selectedItem == null)
            {
                m_selectedItem = GetFirstNoneDirectPurchasesBundle();
            }

            UpdatePriceInformation();
        }

        private ShopBundle GetFirstNoneDirectPurchasesBundle()
        {
            // Scans in list order and returns the first enabled bundle that is not a direct
            // purchase. Returns null if there is none.
            for (int i = 0; i < m_shopBundleItems.Count; i++)
            {
                ShopBundle currShopBundle = m_shopBundleItems[i];
                if (!currShopBundle.IsDirectPurchasesBundle() && currShopBundle.IsEnabled())
                {
                    return currShopBundle;
                }
            }

            return null;
        }

        private void UpdatePriceInformation(ProductPricings _productPricings = null)
        {
            //default behaviours
            m_oldPriceContainer.gameObject.SetActive(false);
            m_resourceContainer.gameObject.SetActive(false);
            m_waitingForServerContainer.SetActive(false);
            m_actionButton.isEnabled = true;
            m_actionButton.TranslationKey = (int)StringId.STORE_BUNDLE_UNLOCK_MISION_BUTTON_TEXT;
            m_discountContainer.gameObject.SetActive(true);
            m_discountValue.text = LocalizationManager.Instance.Get(StringId.STORE_BUNDLE_UNLOCK_EVENT_DISCOUNT);
            // Computed before the direct purchase lookup, so a bundle matched during that lookup
            // is then shown through UpdateDirectPurchaseItem, not UpdateResourceCost.
            bool isResourceCostBundle = m_selectedItem != null && !m_selectedItem.IsDirectPurchasesBundle();
            if (!isResourceCostBundle)
            {
                UpdateDirectPurchasesShopItemToDisplay(_productPricings);
            }

            // Still no bundle, either because prices are being fetched or because none matched, so
            // the waiting box is shown and buying is disabled.
            if (m_selectedItem == null)
            {
                m_waitingForServerContainer.SetActive(true);
                m_waitForServerBox.RepositionNow = true;
                m_actionButton.isEnabled = false;
                OnAlignmentBoxReposition();
                return;
            }

            //Update Section            
            if (isResourceCostBundle)
            {
                UpdateResourceCost();
            }
            else
            {
                UpdateDirectPurchaseItem();
            }
            //Update the sale end time
            m_availableEndTimeInDateTime = null;
            // long.MaxValue means no end time. UpdateDirectPurchaseItem always sets it, so only
            // discounted resource bundles can show a countdown. Example: an end value already in
            // the past gives zero or fewer seconds left, is reset to 0, and no end date is shown.
            // A future end value is converted to a UTC DateTime.
            if (m_availableEndTimeValue != long.MaxValue)
            {
                    DateTime expireTime = ServerTimeManager.ToUtcTime(m_availableEndTimeValue);
                    DateTime currentTime = StateManager.Instance.ServerTimeManager.UtcNow;
                    double timeInSecondsUntilFreeDailyRewardCanBeRequested = (expireTime - currentTime).TotalSeconds;
                    if (timeInSecondsUntilFreeDailyRewardCanBeRequested <= 0)
                    {
                        m_availableEndTimeValue = 0;
                    }

                    if (m_availableEndTimeValue > 0)
                    {
                        m_availableEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_availableEndTimeValue);
                    }
            }

            Update();
            OnAlignmentBoxReposition();
        }

        private void UpdateDirectPurchaseItem()
        {
            // Direct purchase bundles never show a sale end time here.
            m_availableEndTimeValue = long.MaxValue;
            m_prePriceText.gameObject.SetActive(false);
            m_oldPriceContainer.gameObject.SetActive(false);
            m_categoryDescription.gameObject.SetActive(false);
            // Shows the server's price text as is, with no currency icon, because this price comes
            // from the store and not from a game resource.
            m_newPrice.text = m_productPricing.productPrice;
            m_newPriceCurrencyIcon.gameObject.SetActive(false);
            m_alignmentBoxNewPrice.gameObject.SetActive(true);
            m_resourceContainer.gameObject.SetActive(true);
            m_alignmentBoxNewPrice.RepositionNow = true;
            m_resourceCostBox.RepositionNow = true;
        }

        private void UpdateResourceCost()
        {
            int oldPrice = 0;
            Resource finalPrice = null;
            int editorDiscountAmount;
            // Also writes m_availableEndTimeValue, which UpdatePriceInformation reads right after
            // this method returns.
            bool isDiscounted = m_selectedItem.GetDiscountData(out m_availableEndTimeValue, out editorDiscountAmount);

            Resource firstResourceCost = m_selectedItem.GetFirstResourceCost();
            // The crossed-out old price is used only for a discount. Example: a first cost of 100
            // that is discounted gives oldPrice 100 next to the discounted final cost. Without a
            // discount, oldPrice stays 0 and the pre-price label is hidden.
            if (firstResourceCost != null && isDiscounted)
            {
                oldPrice = (int)firstResourceCost.amount;
            }

            finalPrice = m_selectedItem.GetFinalDiscountedResourceCost();

            //Description
            m_categoryDescription.gameObject.SetActive(false);

            // Old PrePrice ----------------------------
            string oldPriceText = LocalizationManager.Instance.Get(StringId.STORE_SALE_PREPRICE);
            m_prePriceText.gameObject.SetActive(oldPrice > 0);           
            //-------------------------------------------

            UpdateCurrency(oldPrice, finalPrice, oldPriceText);
            m_resourceCostBox.RepositionNow = true;
            m_resourceContainer.gameObject.SetActive(true);
            m_discountContainer.gameObject.SetActive(true);
        }

        private void UpdateDirectPurchasesShopItemToDisplay(ProductPricings _productPricings)
        {
            // try to grab and check the real shop items from the server
            UIDirectPurchasesShopHelper directPurchasesShopHelper = UiMain.Instance.DirectPurchasesShopHelper;
            // A request is already in progress, and its result will arrive through
            // OnPricingListUpdated, so nothing is changed now.
            if (directPurchasesShopHelper.IsWaitingForNetworkCall) //still waiting for the server response
            {
                return;
            }

            if (_productPricings == null)
            {
                // Asks the server for prices. The answer comes back through OnPricingListUpdated,
                // which calls UpdatePriceInformation with the list.
                directPurchasesShopHelper.UpdatePricingList(false, true);
            }
            else
            {
                // Compares every bundle with every price, ignoring case. If several match, the
                // last match in bundle order, then price order, is kept.
                for (int j = 0; j < m_shopBundleItems.Count; j++)
                {
                    ShopBundle shopItem = m_shopBundleItems[j];
                    for (int i = 0; i < _productPricings.prices.Length; i++)
                    {
                        ProductPricing productPricing = _productPricings.prices[i];
                        bool isEqual = String.Compare(productPricing.productId, shopItem.houstonId, StringComparison.InvariantCultureIgnoreCase) == 0;
                        if (isEqual)
                        {
                            m_selectedItem = shopItem;
                            m_productPricing = productPricing;
                        }
                    }
                }
            }
        }
        #region direct purchases

        private void OnDirectPurchasedVerifyed(string _productId)
        {
            // Closes only for the bundle this popup is selling, so a verified purchase of another
            // product leaves it open.
            if (m_selectedItem != null && m_selectedItem.houstonId == _productId)
            {
                OnClosePopup();
            }
        }
        private void OnPricingListUpdated(ProductPricings _productPricings)
        {
            // A null list means no prices were received, so the button switches to the download
            // text and the selection stays empty.
            if (_productPricings != null)
            {
                UpdatePriceInformation(_productPricings);
            }
            else
            {
                m_actionButton.TranslationKey = (int)StringId.STORE_SALE_BUTTON_DOWNLOAD;
            }
        }

        #endregion
    }
}
