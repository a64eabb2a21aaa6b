/*
 * Fills the info panel of a shop detail view for one shop item: the description text, the price
 * widgets, the bottom bar and the buy button. UpdateData caches the item node, its bundle and the
 * bundle's unlocked and owned flags. UpdateItemInfo then rebuilds the description, runs
 * UpdateCurrency to show or hide the price, and sets the bar and button visibility from that
 * result. Update copies the bundle's disabled delay onto the buy button; as a Unity message it
 * also runs every frame.
 */
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Assets.Scripts.UI.Utils.Development;
using AcierProtocol;


using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopItemInfoDetails : MonoBehaviour
    {
        [SerializeField]
        private UIExtendedLabel m_infoDescriptionText;

        [SerializeField]
        private UIAlignmentBox m_infoCurrencyAlignmentBox;

        [SerializeField]
        private GameObject m_bottomBar;

        [SerializeField]
        private UIWidget m_infoCurrencyIconContainer;

        [SerializeField]
        private UISprite m_infoCurrencySprite;

        [SerializeField]
        private UIExtendedLabel m_infoCurrencyValue;

        [SerializeField]
        private UIAlignmentBox m_buttonAlignmentBox;

        [SerializeField]
        private UIButtonProxy m_buyButton;

        [SerializeField]
        private GameObject m_giftButton;

        private ShopItemNode ItemNodeData { get; set; }
        private ShopBundle ShopBundle { get; set; }
        private bool IsAlreadyOwned { get; set; }
        private bool IsUnlocked { get; set; }

        /// <summary>
        /// Mapper built for the bundle whose id is held in m_stringMapperBundleId. It is rebuilt
        /// only when that id changes, so entries written into it stay between calls for the same
        /// bundle.
        /// </summary>
        private StringMapper m_bundleStringMapper;
        private string m_stringMapperBundleId;

        public GameObject BuyButton { get { return m_buyButton.gameObject; } }

        /// <summary>
        /// A null node returns at once and leaves the panel showing the previous item. The unlocked
        /// and owned flags are read only here, so UpdateItemInfo and UpdateCurrency see them as
        /// they were at this call.
        /// </summary>
        public void UpdateData(ShopItemNode _itemNodeData)
        {
            if (_itemNodeData == null)
            {
                return;
            }

            ItemNodeData = _itemNodeData;
            ShopBundle = _itemNodeData.ShopBundle;

            IsUnlocked = ShopBundle.IsUnlocked();
            IsAlreadyOwned = ShopBundle.IsAlreadyOwned();

            UpdateItemInfo();
        }

        private void Awake()
        {
            
        }

        /// <summary>
        /// Drops the cached node and bundle references when the component is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            ShopBundle = null;
            ItemNodeData = null;
        }

        private void UpdateItemInfo()
        {
            // The mapper is rebuilt on the first call or when the bundle id differs. Two calls
            // with the same bundle reuse one mapper, including any "amount_credits" value set
            // earlier.
            if (m_bundleStringMapper == null || m_stringMapperBundleId != ShopBundle.id)
            {
                m_stringMapperBundleId = ShopBundle.id;
                m_bundleStringMapper = ItemNodeData.ShopBundle.GetShopBundleStringMapper();
            }

            // Only bundles with a non-empty houstonId get "amount_credits" overwritten with the
            // happy hour payout before the description is localized.
            if (!string.IsNullOrEmpty(ShopBundle.houstonId))
            {
                m_bundleStringMapper["amount_credits"] = ShopBundle.GetFinalHappyHourPayout();
            }
            m_infoDescriptionText.text = ShopBundle.LocaDescription(m_bundleStringMapper);

            // This must run before the bottom bar line below, because that line mirrors the active
            // state that UpdateCurrency gives the currency alignment box.
            UpdateCurrency();

            m_infoCurrencyAlignmentBox.RepositionNow = true;
            m_bottomBar.SetActive(m_infoCurrencyAlignmentBox.gameObject.activeSelf);

            m_giftButton.SetActive(false);

            // The buy button shows only for an unlocked bundle the player does not own. For
            // example, an owned and unlocked bundle hides it.
            m_buyButton.gameObject.SetActive(!IsAlreadyOwned && IsUnlocked);
            m_buttonAlignmentBox.RepositionNow = true;

            // Calling Update directly applies the disabled delay now, without waiting for the next
            // frame.
            Update();
        }
        

        private void UpdateCurrency()
        {
            bool hasCurrency = false;

            // Owned items show no price: hasCurrency stays false and the currency box is hidden.
            if (IsAlreadyOwned == false)
            {
                // Direct purchase nodes show their own currency text with the format flags cleared
                // and both icon objects hidden. Other nodes show the bundle's final discounted
                // resource cost.
                if (ItemNodeData.DataType == EShopDataType.DirectPurchasItem)
                {
                    hasCurrency = true;
                    ShopDirectPurchasItemNode itemNode = ItemNodeData as ShopDirectPurchasItemNode;
                    if (itemNode != null)
                    {
                        m_infoCurrencyValue.ClearFormatFlags();
                        m_infoCurrencyValue.text = itemNode.ItemCurrencyText;
                        m_infoCurrencySprite.gameObject.SetActive(false);
                        m_infoCurrencyIconContainer.gameObject.SetActive(false);
                    }
                }
                else
                {
                    hasCurrency = true;
                    Resource forstFBDiscountCost = ItemNodeData.ShopBundle.GetFinalDiscountedResourceCost();
                    UIUtil.SetupCurrencyWidgets(forstFBDiscountCost, m_infoCurrencyValue, m_infoCurrencySprite, false, true);
                }
            }
            
            m_infoCurrencyAlignmentBox.gameObject.SetActive(hasCurrency);
        }

        // this might need to be moved to some more abstract class, 
        // but only to be used in this case ATM so I just put it here.
        private void Update()
        {
            // The delay defaults to 0 when the shop details hold no disabled entry for this bundle
            // id.
            float disabledDelay = 0f;
            UIShopDetails.DisabledShopItems disabledItems = UIScreenManager.Instance.SceneData.ShopDetails.GetDisabledShopItems(ShopBundle.id);
            if (disabledItems != null)
            {
                disabledDelay = disabledItems.DisabledDelay;
            }

            m_buyButton.Button.DisabledDelay = disabledDelay;
        }
    }

}
