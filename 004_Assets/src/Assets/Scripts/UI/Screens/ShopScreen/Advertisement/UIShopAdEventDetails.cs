/*
 * Fills an event shop advertisement banner from its template by applying colors and localized
 * texts, looking up the advertised shop item by product id, and loading a preview texture on
 * demand. The layout type chosen by the caller selects the title and subtitle keys and the texture
 * offset. The texture stays hidden unless its database entry loads and is an item definition that
 * uses an alpha mask.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Database;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen.Advertisement
{
	public class UIShopAdEventDetails : MonoBehaviour, IShopAdBaseDetails
	{
		[CheckAssigned]
		[SerializeField]
		private UIExtendedLabel m_title;

		/// <summary>
		/// The subtitle is optional, so every use of it is guarded by a null check.
		/// </summary>
		[CheckAssigned(NullAllowed = true)]
		[SerializeField]
		private UIExtendedLabel m_subTitle;

		[CheckAssigned]
		[SerializeField]
		private UIExtendedLabel m_bottomText;

		[CheckAssigned]
		[SerializeField]
		private UIEventBannerTexture m_maskedAdTexture;

		private Utils.Extensions.EBannerType m_layoutType;

		private ShopItemNode m_itemNodeData;

		private EventShopAdvertisement m_shopEventData;

		private bool m_isActive;

		/// <summary>
		/// Setting it also activates or deactivates the whole object.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return this.m_isActive;
			}
			set
			{
				this.m_isActive = value;
				base.gameObject.SetActive(this.m_isActive);
			}
		}

		public void UpdateDetails(EventShopAdvertisement _shopEventData, Utils.Extensions.EBannerType _layoutType)
		{
			this.m_shopEventData = _shopEventData;
			this.m_layoutType = _layoutType;
			EventShopBannerTemplate template = this.m_shopEventData.Template;
			UIItemUtil.UpdateWidgetColor(template.TitleColorGameId, this.m_title);
			if (this.m_subTitle != null)
			{
				UIItemUtil.UpdateWidgetColor(template.SubTitleColorGameId, this.m_subTitle);
			}
			UIItemUtil.UpdateWidgetColor(template.SecondSubtitleColorGameId, this.m_bottomText);
			UIShopDetails shopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
			// Null when the product isn't in the shop tree; titles then get no mapper, and the
			// texture relies on the icon override alone.
			this.m_itemNodeData = shopDetails.CategoryRootNode.GetShopItemById(template.ShopProductId);
			StringMapper titleMapper = this.m_itemNodeData != null ? this.m_itemNodeData.ShopBundle.GetShopBundleTitleStringMapper() : null;
			this.m_title.SetLocalizationKey(template.GetTitleLocaKey(this.m_layoutType), titleMapper);
			if (this.m_subTitle != null)
			{
				this.m_subTitle.SetLocalizationKey(template.GetSubTitleLocaKey(this.m_layoutType), titleMapper);
			}
			// The bottom text always uses the same key, whatever the template.
			this.m_bottomText.SetLocalizationKey(StringId.shop_still_free, null);
			ShopBundle bundle = (this.m_itemNodeData != null) ? this.m_itemNodeData.ShopBundle : null;
			this.UpdateAdTexture(bundle);
		}

		public void UpdateDynamicData()
		{
		}

		private void OnAwake()
		{
		}

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		/// <summary>
		/// The EventBanner1X and EventBanner1X2 layouts count as big; they draw the masked texture
		/// with a zero offset.
		/// </summary>
		private bool IsBigBanner()
		{
			return this.m_layoutType == Utils.Extensions.EBannerType.EventBanner1X
				|| this.m_layoutType == Utils.Extensions.EBannerType.EventBanner1X2;
		}

		private void UpdateAdTexture(ShopBundle _bundle)
		{
			// The template's icon override wins; the bundle preview is used only when the override
			// is not valid, and with neither the texture is hidden.
			GameID previewImage = this.m_shopEventData.Template.IconOverrideGameId;
			if (!previewImage.Valid())
			{
				if (_bundle == null)
				{
					this.m_maskedAdTexture.gameObject.SetActive(false);
					return;
				}
				previewImage = _bundle.GetPreviewImageGameID();
			}
			// Hidden before the asynchronous load so the previous image isn't shown meanwhile;
			// only the success callback can make it visible again.
			this.m_maskedAdTexture.gameObject.SetActive(false);
			DBEntry entry = Main.Instance.GameDB.GetItem<DBEntry>(previewImage);
			if (entry != null)
			{
				entry.AssetBundleInfo.Provide(delegate(bool _success)
				{
					// On a failed load the texture remains hidden.
					if (!_success)
					{
						return;
					}
					ItemDef itemDef = entry as ItemDef;
					// Entries that aren't item definitions, or that don't use the alpha mask,
					// leave the texture hidden.
					if (itemDef != null && itemDef.BannerUseAlphaMask)
					{
						this.m_maskedAdTexture.gameObject.SetActive(true);
						if (this.IsBigBanner())
						{
							this.m_maskedAdTexture.SetTextureOffset(Vector2.zero);
						}
						else
						{
							this.m_maskedAdTexture.SetTextureOffset(itemDef.AlphaMaskOffset);
						}
						UIItemUtil.UpdateUITexture(previewImage, this.m_maskedAdTexture, null);
					}
				});
			}
		}
	}
}
