/*
 * Shows a shop banner popup described by an event banner template and routes its clicks to the
 * shop. Both OpenPreviewByEvent overloads set the end time, the template, the shop item node
 * looked up by product id and the template's bundle. They then either close the popup, when the
 * bundle is not unlocked, or open it. UpdatePreview applies template colours, then the header and
 * action button, then the texture. It then picks the direct-purchase or the resource-cost layout,
 * and finally resolves the countdown end time. The action button opens the unlock mission preview,
 * buys through the shop's buy helper, or focuses the shop category. State is cleared on disable.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Helpers.Shop;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Database;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.ShopBundlePreview
{
	public class UIBannerBundlePreview : UIBaseBundlePreview
	{
		#region Serialized Fields

		[SerializeField]
		[CheckAssigned]
		private UITexture m_bannerBackground;

		// The banner's bundle item texture.
		[CheckAssigned]
        [SerializeField]
        private UIPortraitTexture m_bundleTexture;

		#endregion

		#region Private Fields

		// The time the event runs out.
		private long m_endTime;

		// The current event's banner template.
		private EventShopBannerTemplate m_bannerTemplate;

		// The root item node the banner links too.
		private ShopItemNode m_shopItemNode;

		// The selected shop bundle for the banner (could be null!).
		private ShopBundle m_shopBundle;

		/// <summary>
		/// Written by the discount lookups in UpdateResourceCost and reset to 0 for direct
		/// purchases. UpdatePreview compares it with zero to decide whether to fall back to
		/// m_endTime.
		/// </summary>
		private int m_discountIntValue;

		#endregion

		#region Localization constant strings ids.
		/// <summary>
		/// Header ids are chosen in UpdateHeaderAndActionButton, and the body id formats the
		/// category description.
		/// </summary>
		private static readonly StringId s_singleItemHeaderId = StringId.Banner_bundle_single_item_header;
		private static readonly StringId s_categoryHeaderId = StringId.Banner_bundle_category_header;
        private static readonly StringId s_categoryBodyId = StringId.Banner_bundle_category_desc;
		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the banner with information of the given global event banner.
		/// </summary>
		/// <param name="_event">The event that holds the banner information.</param>
		public void OpenPreviewByEvent(EventShopAdvertisement _event)
		{
			// Set the end time
			m_endTime = _event.Event.endTimeUTC;

			m_bannerTemplate = _event.Template;

			UIShopDetails shopDetails = UIScreenManager.Instance.SceneData.ShopDetails;
			// May be null. OnBannerClicked then returns without doing anything.
			m_shopItemNode = shopDetails.CategoryRootNode.GetShopItemById(m_bannerTemplate.ShopProductId);

			// Get the shop bundle.
			m_shopBundle = m_bannerTemplate.GetShopProductShopBundle();

			OpenPreviewIfPossible();
		}

		/// <summary>
		/// Opens the banner with the information of the given banner template
		/// </summary>
		/// <param name="_bannerTemplate">The banner template to get the information from.</param>
		public void OpenPreviewByEvent(EventShopBannerTemplate _bannerTemplate)
		{
			// banner without time
			m_endTime = -1;

			m_bannerTemplate = _bannerTemplate;

			UIShopDetails shopDetails = UIScreenManager.Instance.SceneData.ShopDetails;
			m_shopItemNode = shopDetails.CategoryRootNode.GetShopItemById(m_bannerTemplate.ShopProductId);

			// Get the shop bundle.
			m_shopBundle = m_bannerTemplate.GetShopProductShopBundle();

			// m_endTime is -1 here. If UpdatePreview falls back to it, the end value stays -1 or
			// becomes 0, and both leave m_availableEndTimeInDateTime null.
			OpenPreviewIfPossible();
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Called when the banner was clicked.
		/// </summary>
		public void OnBannerClicked()
		{
			if (m_shopItemNode == null)
			{
				return;
			}
			// On the shop screen itself the click only closes the popup. Elsewhere it focuses the
			// product node when a product id is set, or else the template's category.
			if (UIScreenManager.Instance.CurrentScreenId != EScreenID.ShopScreen)
			{
				if (!string.IsNullOrEmpty(m_bannerTemplate.ShopProductId))
				{
					UIShopDetails shopDetails = UIScreenManager.Instance.SceneData.ShopDetails;
					shopDetails.OpenAndSetFocusOnItem(m_shopItemNode);
				}
				else
				{
					UIShopDetails.OpenAndSetFocusOnItem(m_bannerTemplate.ShopCategory);
				}
			}

			OnClosePopup();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Opens a banner if it is possible. This means:
		/// -> The shop bundle is not null and bought fully, this happens right after buying all bundle items
		/// -> The shop bundle is null
		/// </summary>
		private void OpenPreviewIfPossible()
		{
			// A null bundle, as on category banners, always opens. An existing bundle opens only
			// when IsUnlocked returns true.
			if (m_shopBundle != null && !m_shopBundle.IsUnlocked())
			{
				OnClosePopup();
			}
			else
			{
				OpenPreview();
			}
		}

		/// <summary>
		/// Called when the popup was disabled with NGUI, this means it was closed.
		/// </summary>
		protected override void OnUnityDisable()
		{
			base.OnUnityDisable();

			// After this, OnActionButton returns early, and UpdatePreview needs a new
			// OpenPreviewByEvent call to set the fields again.
			m_bannerTemplate = null;
			m_shopItemNode = null;
			m_shopBundle = null;
		}

        /// <summary>
        /// Called when the action button was clicked and this bundle is not sent as an item to the inventory.
        /// </summary>
        protected override void OnActionButton()
        {
            base.OnActionButton();

            if (m_bannerTemplate == null) return;

	        // IsAnUnlockCampaignBundle fills campaignUnlock through the ref. It is used only when
	        // the bundle is also a direct purchase.
	        CampaignCatalog.Campaign campaignUnlock = null;
	        bool isCompaingBudle = m_shopBundle != null && m_shopBundle.IsAnUnlockCampaignBundle(ref campaignUnlock);
	        if (isCompaingBudle && m_shopBundle.IsDirectPurchasesBundle())
	        {
		        OnClosePopup();
		        UIScreenManager.Instance.SceneData.UnlockMissionBundlePreview.OpenPreviewByEvent(campaignUnlock);
	        }                    
	        // If the shop ite has an link to the shop.
	        else if (!string.IsNullOrEmpty(m_bannerTemplate.ShopProductId))
            {
                // Buy/Go to shop
                UIBuyShopItemHelper helper = UIScreenManager.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                // OnGotoShopEnded removes this handler from the shared helper again and closes the
                // popup.
                helper.OnGotoShopEnded += OnGotoShopEnded;
                helper.BuyItem(m_shopBundle, m_shopBundle.GetFinalDiscountedResourceCost());
            }
            else
            {
                UIShopDetails.OpenAndSetFocusOnItem(m_bannerTemplate.ShopCategory);
                OnClosePopup();
            }
        }

	    private void OnGotoShopEnded()
	    {
		    UIBuyShopItemHelper helper = UIScreenManager.Instance.SceneData.ShopDetails.BuyShopItemHelper;
		    if (helper != null)
		    {
			    helper.OnGotoShopEnded -= OnGotoShopEnded;
			    OnClosePopup();
		    }
	    }

        /// <summary>
        /// Called when the user has bought the item, we can start the flying animation
        /// if it is an nonsent to inventory shop bundle.
        /// </summary>
        protected override void OnStartShopItemPurchased(bool _wasSentToInventory)
        {
            base.OnStartShopItemPurchased(_wasSentToInventory);

            // Banners with no bundle or with a direct-purchase bundle get only the base handling:
            // no reward animation and no close here.
            if (m_shopBundle == null || m_shopBundle.IsDirectPurchasesBundle())
            {
                return;
            }

			base.OnStartShopItemPurchased(_wasSentToInventory);

            // Spawn the reward animation
            EventDelegate.Callback onFinish = null;
            EventDelegate.Callback onStart = null;
            // Bundles that pay out a wallet resource call OnAnimationFinished when the animation
            // ends. All others call it when the animation starts.
            if (m_shopBundle.HasWalletPayoutResource())
            {
                onFinish = OnAnimationFinished;
            }
            else
            {
                onStart = OnAnimationFinished;
            }
            UIRecivedItemManager mgr = UIScreenManager.Instance.SceneData.RecivedItemMgr;

            // The reward animation starts from the bundle texture's object.
            mgr.StartReciveItemAnimation(m_shopBundle, m_bundleTexture.gameObject, null, onStart, true, onFinish, _wasSentToInventory);

            OnClosePopup();    
        }

		protected override void UpdatePreview()
		{
			base.UpdatePreview();

            // A null bundle marks a category banner, which also gets a null string mapper.
            bool isShopBundleItem = m_shopBundle != null;

            StringMapper stringMapper = isShopBundleItem ? m_shopBundle.GetShopBundleTitleStringMapper() : null;

            // Both descriptions share the subtitle colour. The background colours may be
            // overwritten below when the template uses a tintable background.
            UIItemUtil.UpdateWidgetColor(m_bannerTemplate.CTATitleColorColorGameId, m_headline);
            UIItemUtil.UpdateWidgetColor(m_bannerTemplate.CTASubTitleColorGameId, m_description);
            UIItemUtil.UpdateWidgetColor(m_bannerTemplate.CTASubTitleColorGameId, m_categoryDescription);
            UIItemUtil.UpdateWidgetColor(m_bannerTemplate.CTABackgroundColorGameId, m_background);
            UIItemUtil.UpdateWidgetColor(m_bannerTemplate.CTATitleBackgroundColorGameId, m_headerBackground);

            UpdateHeaderAndActionButton();
            UpdateBannerTexture();

            // Must run after UpdateBannerTexture, which sets the m_bannerBackground colour copied
            // here.
            if (m_bannerTemplate.IsUsingTintableBackground())
            {
                m_background.color = m_bannerBackground.color;
                m_headerBackground.color = m_bannerBackground.color;
            }

            if (isShopBundleItem && m_shopBundle.IsDirectPurchasesBundle())
            {
                UpdateDirectPurchaseItem(stringMapper);
            }
            else
            {
                UpdateResourceCost(isShopBundleItem, stringMapper);
            }

		    // This pair is what UpdateDirectPurchaseItem writes. In that case the banner's own end
		    // time becomes the countdown target.
		    if (m_availableEndTimeValue == Int64.MaxValue && m_discountIntValue == 0)
		    {
				m_availableEndTimeValue = m_endTime;
		    }

		    DateTime targetDateTime = ServerTimeManager.ToUtcTime(m_availableEndTimeValue);
		    DateTime utcNow = StateManager.Instance.ServerTimeManager.UtcNow;

		    // Example: a target 30 s in the past gives -30, so the value becomes 0 and the
		    // DateTime below becomes null.
		    double totalCdSeconds = (targetDateTime - utcNow).TotalSeconds;
		    if (totalCdSeconds <= 0)
		    {
			    m_availableEndTimeValue = 0;
		    }       

		    if (m_availableEndTimeValue > 0)
		    {
			    m_availableEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_availableEndTimeValue);
		    }
		    else
		    {
			    m_availableEndTimeInDateTime = null;
		    }
            
            Update();

			OnAlignmentBoxReposition();
		}

        private void UpdateHeaderAndActionButton()
        {
            bool isShopBundleItem = m_shopBundle != null;

            // Defaults are the single-item header and shop button. A campaign-unlock bundle
            // switches the header, and also the button when it is a direct purchase. A null bundle
            // gets the category header and button.
            StringId header = s_singleItemHeaderId;
            int actionButtonId = (int) StringId.Banner_bundle_shop_button;

            if (m_shopBundle != null && m_shopBundle.HasCampaignUnlock())
            {
                header = StringId.Banner_bundle_unlock_mission_header;
				if (m_shopBundle.IsDirectPurchasesBundle())
                {
                    actionButtonId = (int) StringId.Banner_bundle_campaign_action_button;
                }
            }
            else if(!isShopBundleItem)
            {
                header = s_categoryHeaderId;
                actionButtonId = (int) StringId.Banner_bundle_category_action_button;
            }

            m_headline.text =
                LocalizationManager.Instance.StripNGUIAndNewLineFormat(
                    LocalizationManager.Instance.Get(header), null);

            m_actionButton.TranslationKey = actionButtonId;

            UIButtonLabelHandler buttonLabel = m_actionButton.Button.GetComponent<UIButtonLabelHandler>();
            // Only category banners show the shop icon on the action button.
            if (!isShopBundleItem && buttonLabel != null)
            {
                buttonLabel.SetIcon(UIScreenManager.Instance.GetAtlasByType(UIScreenManager.EAtlasType.Animus),
                    "aUI_icon_shop");
            }

            m_actionButton.ShowIcon = !isShopBundleItem;
            m_actionButton.isEnabled = true;
        }

        private void UpdateDirectPurchaseItem(StringMapper _stringMapper)
        {
            // These values make UpdatePreview fall back to the banner's end time.
            m_availableEndTimeValue = Int64.MaxValue;
            m_discountIntValue = 0;

            m_prePriceText.gameObject.SetActive(false);
            m_oldPriceContainer.gameObject.SetActive(false);
            m_categoryDescription.gameObject.SetActive(false);
            m_discountContainer.gameObject.SetActive(false);

            // A direct-purchase node shows the bundle name with the node's price text and hides
            // the currency icon. Any other node puts the name in the category description slot and
            // hides the price box.
            ShopDirectPurchasItemNode directPurchaseNode = m_shopItemNode as ShopDirectPurchasItemNode;
            if (directPurchaseNode != null)
            {
                m_description.gameObject.SetActive(true);
                m_description.text =
                    LocalizationManager.Instance.StripNGUIAndNewLineFormat(m_shopBundle.LocaName(_stringMapper), _stringMapper);
                m_newPrice.text = directPurchaseNode.ItemCurrencyText;
                m_newPriceCurrencyIcon.gameObject.SetActive(false);
                m_alignmentBoxNewPrice.gameObject.SetActive(true);
                m_resourceContainer.gameObject.SetActive(true);
                m_alignmentBoxNewPrice.RepositionNow = true;
                m_resourceCostBox.RepositionNow = true;
            }
            else
            {
                m_categoryDescription.text =
                    LocalizationManager.Instance.StripNGUIAndNewLineFormat(m_shopBundle.LocaName(_stringMapper), _stringMapper);
                m_alignmentBoxNewPrice.gameObject.SetActive(false);
                m_description.gameObject.SetActive(false);
                m_resourceContainer.gameObject.SetActive(true);
                m_resourceCostBox.RepositionNow = true;
                m_categoryDescription.gameObject.SetActive(true);
            }
        }

        private void UpdateResourceCost(bool _isShopBundleItem, StringMapper _stringMapper)
        {
            m_prePriceText.gameObject.SetActive(true);
            m_prePriceText.LocalizationKey = StringId.General_Previously;

            // oldPriceValue stays 0 unless a discount exists. It is then the first resource cost's
            // amount, passed to UpdateCurrency with the final discounted cost.
            int oldPriceValue = 0;
            Resource oldResource = null;
            string newCurrencyName = string.Empty;

            if (_isShopBundleItem)
            {
                // Writes the discount end time and value straight into the fields that
                // UpdatePreview reads next.
                bool hasDiscount = m_shopBundle.GetDiscountData(out m_availableEndTimeValue, out m_discountIntValue);
                Resource firstResource = m_shopBundle.GetFirstResourceCost();
                if (firstResource != null && hasDiscount)
                {
                    oldPriceValue = (int) firstResource.amount;
                }

                oldResource = m_shopBundle.GetFinalDiscountedResourceCost();

                m_description.text =
                    LocalizationManager.Instance.StripNGUIAndNewLineFormat(m_shopBundle.LocaName(_stringMapper), _stringMapper);
                m_description.gameObject.SetActive(true);
                m_categoryDescription.gameObject.SetActive(false);
            }
            else
            {
                // Category banners take their discount from the category and show it through the
                // offer string's value placeholder.
                bool hasDiscount = ShopBundleExtension.GetShopCategoryDiscountData(m_bannerTemplate.ShopCategory, out m_availableEndTimeValue, out m_discountIntValue);
                if(hasDiscount)
                {
                    m_discountContainer.gameObject.SetActive(true);
                    m_discountValue.LocalizedText = LocalizationManager.Instance.Get(StringId.Huddle_hh_banner_offer,
                                                                                    new StringMapper { { "value", LocalizationManager.Instance.GetInteger(m_discountIntValue) } });
                }

                ShopCategoryDescription desc;
                // Without a description entry, the category text keeps its previous value but is
                // still shown.
                if (UIDataMapper.Instance.ShopCategoryDescriptions.TryGetValue((int) m_bannerTemplate.ShopCategory, out desc))
                {
                    m_categoryDescription.text =
                        LocalizationManager.Instance.StripNGUIAndNewLineFormat(s_categoryBodyId,
                                                                new StringMapper { { "Category_Name", LocalizationManager.Instance.Get(desc.CategoryNameId) } });
                }
                m_categoryDescription.gameObject.SetActive(true);
                m_description.gameObject.SetActive(false);
            }

            // On category banners, oldResource is null and oldPriceValue is 0.
            UpdateCurrency(oldPriceValue, oldResource, newCurrencyName);

            if (!_isShopBundleItem)
            {
                m_resourceCostBox.RepositionNow = true;
                m_resourceContainer.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Updates the banner's texture.
        /// </summary>
        private void UpdateBannerTexture()
        {
            // Set the banner background texture.
            ShopBundle shopBundle = m_shopBundle;
			Color itemColor = UIItemUtil.GetWidgetColor(m_bannerTemplate.GlowLayerColorGameId);

			// Without a valid background id, the texture and colour stay as they were.
			if (m_bannerTemplate.CTABackgroundGameId.Valid())
            {
                UIItemUtil.UpdateUITexture(m_bannerTemplate.CTABackgroundGameId, m_bannerBackground);

				// Starts as opaque white. Tintable backgrounds use the glow colour instead,
				// adjusted by bundle quality when a bundle exists.
				Color32 quality = new Color32(255, 255, 255, 255);
				if (m_bannerTemplate.IsUsingTintableBackground())
				{
					// NOTE: Technically the background is another color than the original glow color. Because the background holds all four corner glows (or handled as such)
					// so in that case the itemColor needs re-lighting.
					quality = itemColor;

					bool shopBundleIsNotNull = shopBundle != null;
					if (shopBundleIsNotNull)
					{
						UIUtil.UpdateShopItemBannerQuality(shopBundle, ref quality);
					}
				}

				m_bannerBackground.color = quality;
            }

	        // Happy-hour and campaign-unlock banners hide the bundle texture.
	        bool showBundleTexture = !(m_bannerTemplate.IsHappyHourBanner() ||
	                                 (m_shopBundle != null && m_shopBundle.HasCampaignUnlock()));
	        if (showBundleTexture)
	        {
				UIItemUtil.UpdateShopAdItem(m_bannerTemplate.IconOverrideGameId, shopBundle, itemColor, true, m_bundleTexture);
			}

			m_bundleTexture.gameObject.SetActive(showBundleTexture);
		}

		#endregion
	}
}
