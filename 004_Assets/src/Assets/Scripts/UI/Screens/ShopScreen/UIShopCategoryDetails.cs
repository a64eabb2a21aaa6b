/*
 * Renders one shop category tile, either a real category or the AdColony entry, and drives its
 * press and selection animations. UpdateData first resets the headers and the sale banner, because
 * pooled tiles are reused for different categories. It then sets the sale banner from active
 * discount events and, for the hard-currency package and heroic categories, from payout-increase
 * checks. Those two categories also get their own header, label and banner styling. The node type
 * is stored last so the scroller can tell AdColony tiles from category tiles when sorting and
 * tweening.
 */
namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopCategoryDetails : UIShopBaseItem
    {
        #region SerializeFields
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_onSelectedTweensGameObject;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_onFadeOutTweensGameObject;
        [UnityEngine.SerializeField]
        private Assets.Scripts.UI.NGUIExtensions.Tweens.BBTargetedTween m_categoryPressedTween;
        [UnityEngine.SerializeField]
        private UIExtendedLabel m_categoryName;
        [UnityEngine.SerializeField]
        private UIExtendedLabel m_specialCategoryName;
        [UnityEngine.SerializeField]
        private UISprite m_categoryBackground;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_standardHeader;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_specialHeader;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_saleBanner;
        [UnityEngine.SerializeField]
        private UISprite m_saleBackgroundSprite;
        #endregion
        
        /// <summary>
        /// Sprite names for the sale banner; the heroic variant replaces the normal one only for
        /// heroic categories.
        /// </summary>
        private static string s_normalSaleBackground = "aUI_fra_label_sale";
        private static string s_heroicSalebackground = "aUI_fra_label_heroic_shop";
        private const string m_hcHeaderSpriteName = "aUI_fra_adcolony_bandolier";
        private const string m_heroicHeaderSpriteName = "aUI_fra_heroic_bandolier";
        /// <summary>
        /// Node type of the last data shown; drives ShopDataNodeType and stays at its default until
        /// UpdateData runs.
        /// </summary>
        private EShopDataType m_dataType;

        #region Properties

        public Assets.Scripts.UI.NGUIExtensions.Tweens.BBTargetedTween[] SelectItemTweens { get; private set; }

        public Assets.Scripts.UI.NGUIExtensions.Tweens.BBTargetedTween[] FadeOutItemTweens { get; private set; }

        public override EShopNodeType ShopDataNodeType
        {
            get
            {
                return m_dataType == EShopDataType.AdColony ? EShopNodeType.AdColony : EShopNodeType.Category;
            }
        }
        #endregion

        #region Methods and Functions

        public override void UpdateData(ShopBaseNode _baseNode)
        {
            base.UpdateData(_baseNode);
            m_standardHeader.SetActive(false);
            m_specialHeader.SetActive(false);
            m_saleBanner.SetActive(false);
            // Resets the state left by the previous category shown on this pooled tile.
            m_saleBackgroundSprite.spriteName = s_normalSaleBackground;

            // Null for the AdColony node, which is not a ShopCategoryNode, so it never shows a
            // discount banner.
            var item = _baseNode as ShopCategoryNode;
            if (item != null && item.HasDiscount())
            {
                m_saleBanner.SetActive(true);
            }

            if (_baseNode.DataType == EShopDataType.AdColony)
            {
                UpdateSubCategoryData(_baseNode as FakeCategoryNode);
                m_standardHeader.SetActive(true);
            }
            else
            {
                UpdateSubCategoryData(item);

                if (item.Category == AcierProtocol.EShopCategory.Shopcat_HcPackage)
                {
                    bool bonoactive = Assets.Scripts.UI.Utils.Extensions.Shop.ShopBundleExtension.IsPayoutIncreaseActForCategory(AcierProtocol.EShopCategory.Shopcat_HcPackage);
                    // Replaces the discount result: the hard-currency tile shows the banner only
                    // while a payout increase is active for its category.
                    m_saleBanner.SetActive(bonoactive);

                    m_specialHeader.GetComponent<UISprite>().spriteName = m_hcHeaderSpriteName;
                    m_specialHeader.SetActive(true);
                }
                else if (item.Category == AcierProtocol.EShopCategory.Shopcat_Heroic)
                {
                    bool bonoactive = Assets.Scripts.UI.Utils.Extensions.Shop.ShopBundleExtension.IsPayoutIncreaseActForCategory(AcierProtocol.EShopCategory.Shopcat_Heroic);
                    // Heroic keeps a discount banner that is already shown and adds the
                    // payout-increase case on top.
                    m_saleBanner.SetActive(m_saleBanner.activeSelf || bonoactive );
                    m_saleBackgroundSprite.spriteName = s_heroicSalebackground;
                    m_standardHeader.SetActive(true);
                }
                else
                {
                    m_standardHeader.SetActive(true);
                }
            }
            // Set after the header logic so ShopDataNodeType matches the node now shown.
            m_dataType = _baseNode.DataType;            
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Tween lists are read from child objects at awake and later picked by the scroller's
            // StartTweenForNewCategorySelected.
            SelectItemTweens = m_onSelectedTweensGameObject.GetComponents<Assets.Scripts.UI.NGUIExtensions.Tweens.BBTargetedTween>();
            FadeOutItemTweens = m_onFadeOutTweensGameObject.GetComponents<Assets.Scripts.UI.NGUIExtensions.Tweens.BBTargetedTween>();
        }

        protected override void OnDestroyItem()
        {
            FadeOutItemTweens = null;
            SelectItemTweens = null;
        }

        /// <summary>
        /// Press plays the pressed tween forward, and release snaps it back to the start.
        /// </summary>
        protected override void OnItemPress(bool _pressed)
        {
            if (_pressed)
            {
                m_categoryPressedTween.StartTweenPlayForward();
            }
            else
            {
                m_categoryPressedTween.SetTweenToBeginning();
            }
        }

        /// <summary>
        /// Reverses the press effect when a drag starts on the selected tile, so scrolling does not
        /// leave it looking pressed.
        /// </summary>
        protected override void OnItemDragStart()
        {
            if (IsSelected)
            {
                m_categoryPressedTween.StartTweenPlayReverse();
            }
        }

        /// <summary>
        /// Fires OnSelected, which the scroller wires to the parent's OnItemSelected, only when
        /// IsSelected is set.
        /// </summary>
        protected override void OnItemClicked()
        {
            if (IsSelected)
            {
                EventDelegate.Execute(OnSelected);
            }
        }

        /// <summary>
        /// Updates the item details with the current category item.
        /// </summary>
        /// <param name="_categoryNode">container containing all needed information for the
        /// classcategory</param>
        private void UpdateSubCategoryData(ShopCategoryNode _categoryNode)
        {
            // The hard-currency package uses the separate special label and keeps that label's
            // colour; every other category uses the standard label coloured by type.
            if(_categoryNode.Category == AcierProtocol.EShopCategory.Shopcat_HcPackage)
            {
                m_specialCategoryName.LocalizationKey = _categoryNode.NameKey;
            }
            else
            {
                m_categoryName.LocalizationKey = _categoryNode.NameKey;
                if (_categoryNode.Category == AcierProtocol.EShopCategory.Shopcat_Heroic)
                {
                    m_categoryName.color = Assets.Scripts.UI.Utils.UIDataMapper.UITextColors.HeroicShopCategoryNameColor;
                }
                else
                {
                    m_categoryName.color = Assets.Scripts.UI.Utils.UIDataMapper.UITextColors.ShopCategoryNameColor;
                }
            }            
            m_categoryBackground.spriteName = _categoryNode.ItemIconName;
        }

        /// <summary>
        /// The AdColony entry uses the standard label with whatever colour was last applied to it.
        /// </summary>
        private void UpdateSubCategoryData(FakeCategoryNode _categoryNode)
        {
            m_categoryName.LocalizationKey = _categoryNode.NameKey;
            m_categoryBackground.spriteName = _categoryNode.ItemIconName;
        }
        #endregion
    }
}
