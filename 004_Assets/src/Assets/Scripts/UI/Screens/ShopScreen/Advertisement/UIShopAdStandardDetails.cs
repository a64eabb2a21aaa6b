/*
 * Fills a shop advertisement banner from an event's template: colours, localized title and
 * subtitle, a preview texture, and the cost and discount labels. The discount comes from the
 * template's bundle or, when there is no bundle, from the shop category, and in the category case
 * the cost widgets are hidden. UpdateDetails must run first, because it stores the event data,
 * layout type, bundle and discount end time that UpdateDynamicData reads. UpdateDynamicData
 * re-reads the discount data on every call, rebuilds the banner when HasDiscountDataChanged
 * reports a change, and refreshes the countdown. The texture loads asynchronously, and its
 * MaterialUpdated event resizes and moves it for the current layout.
 */
using System;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using UnityEngine;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using AcierProtocol;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Database;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.ShopScreen.Advertisement
{
	/// <summary>
	/// Support class to update advertisement details
	/// </summary>
	public class UIShopAdStandardDetails : MonoBehaviour, IShopAdBaseDetails
	{
		#region Public
		#region Public const

		#endregion
		#region Public member

		/// <summary>
		/// Is active 
		/// </summary>
		public bool IsActive { get { return m_isActive; } set { m_isActive = value; gameObject.SetActive(m_isActive); } }

		#endregion
		#region Public methods

		/// <summary>
		/// Update current advertisement with a new value
		/// </summary>
		/// <param name="_shopEventData">shop event data to update</param>
		/// <param name="_layoutType">type of banner to update</param>
		public void UpdateDetails(EventShopAdvertisement _shopEventData, EBannerType _layoutType)
		{
			// The layout type is kept because IsBigBanner and the rebuild from UpdateDynamicData
			// read it later.
			m_shopEventData = _shopEventData;
			m_layoutType = _layoutType;
			EventShopBannerTemplate shopDataTemplate = m_shopEventData.Template;
			UIItemUtil.UpdateWidgetColor(shopDataTemplate.TitleColorGameId, m_title);
			UIItemUtil.UpdateWidgetColor(shopDataTemplate.SubTitleColorGameId, m_subTitle);
			UIItemUtil.UpdateWidgetColor(shopDataTemplate.DiscountColorGameId, m_discountValue);
			UIItemUtil.UpdateWidgetColor(shopDataTemplate.RemainingColorGameId, m_discountTopText);
			UIItemUtil.UpdateWidgetColor(shopDataTemplate.RemainingTimeLabelColorGameId, m_discountTimer);
			UIItemUtil.UpdateWidgetColor(shopDataTemplate.OldPriceColorGameId, m_oldCost);
			UIItemUtil.UpdateWidgetColor(shopDataTemplate.NewPriceColorGameId, m_newCost);
			// The bundle may be null, and the else branch below handles that case through the shop
			// category.
			m_shopBundle = shopDataTemplate.GetShopProductShopBundle();

			// Without a bundle, the title and subtitle are localized with no replacement values.
			StringMapper textReplaced = m_shopBundle != null ? m_shopBundle.GetShopBundleTitleStringMapper() : null;
			m_title.SetLocalizationKey(shopDataTemplate.GetTitleLocaKey(m_layoutType), textReplaced);
			m_subTitle.SetLocalizationKey(shopDataTemplate.GetSubTitleLocaKey(m_layoutType), textReplaced);
			bool isCurrenciesDataInvalid = false;
			ShopBundle shopBundle = m_shopBundle != null ? m_shopBundle  : null;
			// The template's glow colour is passed on as the quality colour, which only the
			// unmasked texture path uses.
			Color glowColor = UIItemUtil.GetWidgetColor(shopDataTemplate.GlowLayerColorGameId);
			UpdateAdTexture(shopBundle, glowColor);
			if (m_shopBundle != null)
			{
				// This fills the end time and integer value fields that HasDiscountDataChanged
				// later compares against.
				bool hasDiscount = m_shopBundle.GetDiscountData(out m_discountEndTime, out m_discountIntValue);
				Resource firstResourceCost = shopBundle.GetFirstResourceCost();
				// A bundle with no first resource cost counts as invalid currency data, so the
				// cost labels are not written and the main cost is hidden further down.
				isCurrenciesDataInvalid = firstResourceCost == null;
				if (!isCurrenciesDataInvalid)
				{
					if (hasDiscount)
					{
						m_discountEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_discountEndTime);
						// The old price is the first cost amount before discount, while the new
						// price below uses the final discounted cost.
						m_oldCost.LocalizedText = LocalizationManager.Instance.GetInteger(firstResourceCost.amount);
						int discountvalue = m_shopBundle.GetDisplayDiscountvalue();
						m_discountValue.LocalizedText = LocalizationManager.Instance.Get(StringId.Shop_ComboOffers_Instruction1, new StringMapper
						{
							{"value", LocalizationManager.Instance.GetInteger(discountvalue)}
						});
						// UpdateLine reads m_oldCost.width, so it must run after the old cost text
						// has been set.
						UpdateLine();
					}
					m_oldCostContainer.gameObject.SetActive(hasDiscount);
					m_discountValue.gameObject.SetActive(hasDiscount);
					string iconName = string.Empty;
					CurrencyDescription currencyDescription;
					// A currency type missing from the mapper leaves the icon name empty.
					if (Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)firstResourceCost.type, out currencyDescription))
					{
						iconName = currencyDescription.SmallIconName;
					}

					Resource finalResourceCost = m_shopBundle.GetFinalDiscountedResourceCost();
					m_newCost.LocalizedText = LocalizationManager.Instance.GetInteger(finalResourceCost.amount);
					m_costIcon.spriteName = iconName;
					m_costIcon.gameObject.SetActive(true);
				}
			}
			else
			{
				// There is no per-bundle price here, so the new-cost label is reused to show the
				// category discount text.
				bool hasDiscount2 = ShopBundleExtension.GetShopCategoryDiscountData(
					m_shopEventData.Template.ShopCategory, out m_discountEndTime, out m_discountIntValue);
				m_oldCostContainer.gameObject.SetActive(false);
				m_discountValue.gameObject.SetActive(false);
				m_costIcon.gameObject.SetActive(false);
				// The label is cleared so that no earlier price stays visible when the category
				// has no discount.
				m_newCost.text = string.Empty;
				if (hasDiscount2)
				{
					m_discountEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_discountEndTime);

					m_newCost.LocalizedText = LocalizationManager.Instance.Get(StringId.Shop_ComboOffers_Instruction1, new StringMapper
					{
						{
							"value", LocalizationManager.Instance.GetInteger(m_discountIntValue)
						}
					});
				}
			}

			bool showMainCost = true;
			// An end time of long.MaxValue with a value of 0 means there is no discount, so the
			// countdown falls back to the event's own end time. The main cost is shown only when
			// the currency data is valid and a bundle exists, so the category path always hides it
			// here.
			if ((isCurrenciesDataInvalid) ||
				(m_discountEndTime == long.MaxValue && m_discountIntValue == 0))
			{
				m_oldCostContainer.gameObject.SetActive(false);
				m_discountValue.gameObject.SetActive(false);
				m_discountEndTime = m_shopEventData.Event.endTimeUTC;
				m_discountEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_discountEndTime);
				showMainCost = (!isCurrenciesDataInvalid) && m_shopBundle != null;
			}

			m_newCostLabelIconBox.RepositionNow = true;
			// Alpha hides the box without deactivating it, and the box is repositioned only when
			// it is shown.
			m_mainCostAlignmentBox.GetComponent<UIWidget>().alpha = showMainCost ? 1 : 0;
			m_mainCostAlignmentBox.RepositionNow = showMainCost;

		}

		/// <summary>
		/// Used to update dynamic UI items
		/// </summary>
		public void UpdateDynamicData()
		{
			// A rebuild also resets m_discountEndTimeInDateTime, which the countdown below reads.
			if (HasDiscountDataChanged())
			{
				UpdateDetails(m_shopEventData, m_layoutType);
			}

			double totalSeconds = 0;
			DateTime currentUtcDate = StateManager.Instance.ServerTimeManager.UtcNow;
			// For example, an end time 90 seconds ahead gives totalSeconds = 90 and the label
			// shows that duration. At or past the end, the label keeps its last text and the
			// container is hidden.
			totalSeconds = (m_discountEndTimeInDateTime - currentUtcDate).TotalSeconds;

			if (totalSeconds > 0)
			{
				m_discountTimer.SetLocalizationKey(StringId.Shop_Discount_Time_Left, new StringMapper
				{
					{"Shop_Discount_Time_Left", UIDuration.FromSeconds((long)totalSeconds)}
				});
			}

			m_discountContainer.gameObject.SetActive(totalSeconds > 0);
		}

		#endregion
		#region Public event

		#endregion
		#endregion

		#region Protected
		#region Protected member

		#endregion
		#region Protected methods

		#endregion
		#region Protected event

		#endregion
		#endregion

		#region Private
		#region Private const

		#endregion
		#region Private member

		[SerializeField][CheckAssigned] private UIExtendedLabel m_title;
		[SerializeField][CheckAssigned] private UIExtendedLabel m_subTitle;

		[SerializeField][CheckAssigned] private UIPortraitTexture m_adTexture;
		[SerializeField][CheckAssigned] private UIEventBannerTexture m_maskedAdTexture;

		[SerializeField] [CheckAssigned] private UIWidget m_discountContainer;
		[SerializeField] [CheckAssigned] private UIExtendedLabel m_discountTopText;
		[SerializeField] [CheckAssigned] private UIExtendedLabel m_discountTimer;
		[SerializeField] [CheckAssigned] private UIExtendedLabel m_discountValue;

		[SerializeField] [CheckAssigned] private UISprite m_oldCostLine;
		[SerializeField][CheckAssigned] private UIExtendedLabel m_oldCost;
		[SerializeField] [CheckAssigned] private UIWidget m_oldCostContainer;

		[SerializeField] [CheckAssigned] private UISprite m_costIcon;
		[SerializeField] [CheckAssigned] private UIExtendedLabel m_newCost;
		[SerializeField] [CheckAssigned] private UIAlignmentBox m_newCostLabelIconBox;
		[SerializeField] [CheckAssigned] private UIAlignmentBox m_mainCostAlignmentBox;
		
		/// <summary>
		/// OnTextureMaterialUpdated applies these pairs: the 1X1 pairs for layouts that are not
		/// big, chosen by custom UV coords, and the 1X2 pairs for big layouts.
		/// </summary>
		private static readonly Vector2 s_advertisement1X1OriginalSize = new Vector2(308, 308);
		private static readonly Vector2 s_advertisement1X1ScaledSize = new Vector2(530, 530);
		private static readonly Vector3 s_advertisement1X1OriginalPos = new Vector3(-99, -17, 0);
		private static readonly Vector3 s_advertisement1X1ScaledPos = Vector3.zero;

		private static readonly Vector2 s_advertisement1X2OriginalSize = new Vector2(512, 512);
		private static readonly Vector2 s_advertisement1X2ScaledSize = new Vector2(768, 768);
		private static readonly Vector3 s_advertisement1X2OriginalPos =  Vector3.zero;
		private static readonly Vector3 s_advertisement1X2ScaledPos = new Vector3(-40, -20, 0);

		private bool m_isActive;

		/// <summary>
		/// This tracks the MaterialUpdated subscription, so the handler is added only once and
		/// removed only if it was added.
		/// </summary>
		private bool m_eventAdded;

		private EBannerType m_layoutType;

		private ShopBundle m_shopBundle;
		private EventShopAdvertisement m_shopEventData;

		/// <summary>
		/// This is the raw server time value, and ServerTimeManager.ToUtcTime converts it into the
		/// DateTime below.
		/// </summary>
		private long m_discountEndTime;
		private int m_discountIntValue;
		private DateTime m_discountEndTimeInDateTime;

		#endregion
		#region Private methods

		private void Awake()
		{
		}

		private void OnDestroy()
		{
			if (m_eventAdded && m_adTexture != null)
			{
				m_adTexture.MaterialUpdated -= OnTextureMaterialUpdated;
			}
			m_eventAdded = false;
		}

		//layout types are checked that are IsBigBanner returns true
		//in this case texture size is adjusted because it's layout type has increased size with 1x1 
		private bool IsBigBanner()
		{
			return m_layoutType == EBannerType.EventBanner2X2 || m_layoutType == EBannerType.EventBanner1X2;
		}
		
		/// <summary>
		/// Gets and updates the main content of the popup. Given the condition, the ad sets the icon of the item,
		/// when there is no overriden texture.
		/// </summary>
		private void UpdateAdTexture(ShopBundle _bundle, Color _qualityColor)
		{
			// An override icon on the template wins, and otherwise the bundle's preview image is
			// used.
			GameID previewImage = m_shopEventData.Template.IconOverrideGameId;
			if (!previewImage.Valid())
			{
				previewImage = _bundle.GetPreviewImageGameID();
			}

			if (!m_eventAdded)
			{
				m_eventAdded = true;
				m_adTexture.MaterialUpdated += OnTextureMaterialUpdated;
			}

			//Only one texture can be displayed at a time, so we need to decide which one we want to use
			//Define a mask texture where the alpha channel defines where the material should be visible
			m_maskedAdTexture.gameObject.SetActive(false);
			// Both textures are hidden first, and the load callback turns on only the one it
			// picks, so a failed load leaves neither visible.
			m_adTexture.gameObject.SetActive(false);
			DBEntry def = Main.Instance.GameDB.GetItem<DBEntry>(previewImage);
			
			if (def != null)
			{
				// The callback runs when the asset bundle load finishes. The texture code runs
				// only if the load succeeded.
				def.AssetBundleInfo.Provide(_success =>
				{
					if (!_success)
					{
						return;
					}
					var banner = def as ItemDef;

					// Banners flagged for an alpha mask use the masked texture, and big layouts
					// ignore the banner's mask offset.
					if(banner != null && banner.BannerUseAlphaMask)
					{
						m_maskedAdTexture.gameObject.SetActive(true);
						if(IsBigBanner())
						{
							m_maskedAdTexture.SetTextureOffset(Vector2.zero);
						}
						else
						{
							m_maskedAdTexture.SetTextureOffset(banner.AlphaMaskOffset);
						}
						// new masks has black material color, so it can not be colorized using glow code below
						UIItemUtil.UpdateUITexture(previewImage, m_maskedAdTexture);
					}
					else
					{
						m_adTexture.gameObject.SetActive(true);
						var type = IsBigBanner() ? UIItemUtil.ItemUVCoordType.EBanner : UIItemUtil.ItemUVCoordType.EBGRpg;
						// This passes the template's override id, not previewImage, and the UV
						// type follows the layout. The resulting MaterialUpdated event then sizes
						// the texture.
						UIItemUtil.UpdateShopAdItem(m_shopEventData.Template.IconOverrideGameId, _bundle, _qualityColor, true, m_adTexture, type);
					}
				});
			}
		}

		[ContextMenu("UpdateLine")]
		private void UpdateLine()
		{
			const float offset = 46;
			// This draws a diagonal strike-through that rises 46 units across the old price. For a
			// width of 100, the angle is atan2(46, 100) ≈ 24.7°, the length is (int)sqrt(100² +
			// 46²) = 110, and x = -50.
			float angle = Mathf.Atan2(offset, m_oldCost.width) * 180 / Mathf.PI;
			m_oldCostLine.width = (int) Mathf.Sqrt(m_oldCost.width * m_oldCost.width + offset * offset);
			m_oldCostLine.transform.localRotation = Quaternion.Euler(0, 0, angle);
			m_oldCostLine.transform.localPosition = new Vector3(-m_oldCost.width / 2, 0);
		}

		private bool HasDiscountDataChanged()
		{
			// HasDiscountDataChanged need to be called before other remaining time update logic of HappyHour. 
			// Otherwise, it will not update the discount data and druing happy hour false positive change would happen.
			bool hasDataChanged = false;
			// The previous values are copied before the discount lookup overwrites the fields.
			var shopBundleEndTime = m_discountEndTime;
			var lastIntValue = m_discountIntValue;

			if (m_shopBundle != null)
			{
				hasDataChanged = m_shopBundle.GetDiscountData(out m_discountEndTime, out m_discountIntValue);
			}
			else
			{
				hasDataChanged = ShopBundleExtension.GetShopCategoryDiscountData(m_shopEventData.Template.ShopCategory, out m_discountEndTime, out m_discountIntValue);
			}
			// A change is reported when a discount exists and its end time moved, or when the
			// integer value differs at all.
			bool newDataChanged = (hasDataChanged && shopBundleEndTime != m_discountEndTime) ||
				Math.Abs(lastIntValue-m_discountIntValue) > 0;

			// With no discount data, the end time UpdateDetails fell back to is the event end. An
			// end time of MaxValue is therefore treated as already equal to the event end, which
			// gives no change.
			if (m_discountEndTime == long.MaxValue && !hasDataChanged)
			{
				shopBundleEndTime = m_shopEventData.Event.endTimeUTC;
			}
			if (!hasDataChanged)
			{
				// This overrides the check above: with no discount data, the result only depends
				// on whether the saved end time differs from the event's end time.
				newDataChanged = shopBundleEndTime != (m_shopEventData.Event.endTimeUTC);
			}
			return newDataChanged;
		}

		private void OnTextureMaterialUpdated()  {
			//layout types are checked that are IsBigBanner returns true
			//in this case texture size is adjusted because it's layout type has increased size with 1x1 
			if (IsBigBanner())
			{
				// A big layout is scaled to 768 only for a solo-outfit bundle with no override
				// icon, and otherwise uses 512 at the origin.
				if (m_shopBundle != null &&
				    !m_shopEventData.Template.IconOverrideGameId.Valid() &&
				    m_shopBundle.IsSoloOutFit())
				{
					m_adTexture.width = (int) s_advertisement1X2ScaledSize.x;
					m_adTexture.height = (int) s_advertisement1X2ScaledSize.y;
					m_adTexture.transform.localPosition = s_advertisement1X2ScaledPos;
				}
				else
				{
					m_adTexture.width = (int) s_advertisement1X2OriginalSize.x;
					m_adTexture.height = (int) s_advertisement1X2OriginalSize.y;
					m_adTexture.transform.localPosition = s_advertisement1X2OriginalPos;
				}
			}
			else
			{
				// A small layout uses 530 at the origin when the texture has custom UV coords, and
				// otherwise 308 at (-99, -17).
				if (m_adTexture.HasCustomUVCoords)
				{
					m_adTexture.width = (int) s_advertisement1X1ScaledSize.x;
					m_adTexture.height = (int) s_advertisement1X1ScaledSize.y;
					m_adTexture.transform.localPosition = s_advertisement1X1ScaledPos;
				}
				else
				{
					m_adTexture.width = (int) s_advertisement1X1OriginalSize.x;
					m_adTexture.height = (int) s_advertisement1X1OriginalSize.y;
					m_adTexture.transform.localPosition = s_advertisement1X1OriginalPos;
				}
			}
		}

		#endregion
		#region Private event

		#endregion
		#endregion
	}
}
