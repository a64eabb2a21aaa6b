/*
 * Attaches one shared info popup to the shop item card the player selects and closes it when that
 * selection no longer qualifies. Start subscribes to the scroller's selection callback, the
 * popup's before-close and closed callbacks, and the scroll view's drag and scroll events, and
 * OnDestroy removes them. A qualifying selection fills the popup from the item's bundle, places it
 * at the item's arrow target and listens for that item's view changes. Each frame, Update moves
 * the popup again while the same item id stays selected. A close first runs
 * OnBeforePopupCloseCallback, which flips the card back to its main view, then OnPopupClosed,
 * which clears the selection.
 */
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils;
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
    public class UIShopInfoPopupHandler : MonoBehaviour
    {
        [SerializeField]
        private UIInfoPopup m_infoPopup;
        [SerializeField]
        private UIShopScrollers m_scroller;

        /// <summary>
        /// ShopItemId is read from the card's current node, so if the same card object is rebound
        /// to another bundle the two ids differ and Update stops moving the popup.
        /// </summary>
        private string m_currentSelectedItemId = string.Empty;
        private UIShopItemDetails m_currentSelectedItem;
        private UIScrollView m_scrollview;
        /// <summary>
        /// Side chosen when the popup was first placed for this selection; Update reuses it so the
        /// popup keeps that side while it follows the card.
        /// </summary>
        private UIInfoPopup.EPlacementSide m_infoPopupPlacement = UIInfoPopup.EPlacementSide.Auto;

        private void Awake()
        {
        }

        // --------------------------------------------------------------------

        private void Start()
        {
            m_scroller.OnItemSelectedCallback += OnItemSelected;

             m_infoPopup.OnBeforePopupCloseCallback += OnBeforePopupCloseCallback;

            m_scrollview = m_scroller.ItemScroller.ItemWrapContainer.WrapScrollView;
            m_scrollview.onDragStarted += OnScrollViewDragStarted;
            // Scrolling also goes to the drag handler, so any scroll movement closes the popup,
            // not only the start of a drag.
            m_scrollview.onScrolling += OnScrollViewDragStarted;
            m_infoPopup.OnPopupClosedCallback += OnPopupClosed;
        }

        // --------------------------------------------------------------------

        private void OnDisable()
        {
            if (m_infoPopup != null)
            {
                m_infoPopup.Close();
            }
        }

        // --------------------------------------------------------------------

        private void OnDestroy()
        {
            if (m_scroller != null)
            {
                m_scroller.OnItemSelectedCallback -= OnItemSelected;
            }

            if (m_scrollview != null)
            {
                m_scrollview.onDragStarted -= OnScrollViewDragStarted;
                m_scrollview.onScrolling -= OnScrollViewDragStarted;
            }

            m_scrollview = null;

            m_infoPopup.OnBeforePopupCloseCallback -= OnBeforePopupCloseCallback;
            m_infoPopup.OnPopupClosedCallback -= OnPopupClosed;

            m_currentSelectedItem = null;
        }

        // --------------------------------------------------------------------

        private void OnBeforePopupCloseCallback()
        {
            // The card's display listener is removed before ResetItemContainer flips the card back
            // to ItemMain; otherwise the resulting ItemMain notification would call Close again on
            // a popup that is already closing.
            if (m_currentSelectedItem != null)
            {
                m_currentSelectedItem.OnDisplayChanged -= OnCurrentItemDisplayChanged;
                m_currentSelectedItem.ResetItemContainer();
            }
        }

        // --------------------------------------------------------------------

        private void OnPopupClosed()
        {
            // Clearing the reference stops Update from moving the popup and stops scroll events
            // from closing it again.
            m_currentSelectedItem = null;
        }

        // --------------------------------------------------------------------

        private bool ShowShopInfoPopup(UIShopItemDetails _detail)
        {
            // True only when the card is switching to its info view, the bundle has a preview that
            // is enabled, bundleValue is zero or less, and the payout has at least one loot
            // template. For example, a bundle with bundleValue 5 returns false and the popup
            // closes. The card sets NextShopItemViewType before it raises its selection, so this
            // check already sees the target view.
            if (_detail == null
                || _detail.NextShopItemViewType != UIShopBaseItem.EShopItemViewType.ItemInfo
                || _detail.ShopBundle.shopPreview == null
                || !_detail.ShopBundle.isShopPreviewEnabled
                || _detail.ShopBundle.bundleValue > 0
                || _detail.ShopBundle.payout.lootTemplates.Length == 0)
            {
                return false;
            }

            return true;
        }

        // --------------------------------------------------------------------

        private void OnItemSelected(UIShopBaseItem _new, UIShopBaseItem _old)
        {
            // Only item nodes can carry the popup; any other node type, or a null selection,
            // closes it.
            var isNewUIShopItemDetails = _new != null && _new.ShopDataNodeType == UIShopBaseItem.EShopNodeType.Item;
            UIShopItemDetails itemDetails = isNewUIShopItemDetails ? (UIShopItemDetails)_new : null;

            if (itemDetails == null || !ShowShopInfoPopup(itemDetails))
            {
                m_infoPopup.Close();
                return;
            }

            // The content is filled before the popup is placed.
            UIInfoPopupHelper.UpdateByShopBundle(m_infoPopup, itemDetails.ShopBundle, itemDetails.InfoPopupArrowTarget.transform);

            // Only the current card's view changes should close the popup, so the previous card's
            // listener is detached first.
            if (m_currentSelectedItem != null)
            {
                m_currentSelectedItem.OnDisplayChanged -= OnCurrentItemDisplayChanged;
            }

            m_currentSelectedItem = itemDetails;
            m_currentSelectedItemId = itemDetails.ShopItemId;
            m_currentSelectedItem.OnDisplayChanged += OnCurrentItemDisplayChanged;

            // Auto placement is resolved once here, and the side it returns is stored for Update.
            m_infoPopupPlacement = UIInfoPopupHelper.MovePopupToTarget(m_infoPopup, m_currentSelectedItem.InfoPopupArrowTarget, UIInfoPopup.EPlacementSide.Auto);
        }

        // --------------------------------------------------------------------

        private void OnScrollViewDragStarted()
        {
            // IsClosing prevents repeated Close calls while the popup is already closing, because
            // scroll events keep arriving.
            if (m_currentSelectedItem != null && !m_infoPopup.IsClosing)
            {
                m_infoPopup.Close();
            }
        }

        // --------------------------------------------------------------------

        private void OnCurrentItemDisplayChanged(params object[] _params)
        {
            // The first argument is the new view type passed by the card's NextShopItemViewType
            // setter. A card flipping back to its main view closes the popup.
            var viewType = (UIShopBaseItem.EShopItemViewType)(int)_params[0];

            if (viewType == UIShopBaseItem.EShopItemViewType.ItemMain)
            {
                m_infoPopup.Close();
            }
        }

        // --------------------------------------------------------------------

        private void Update()
        {
            // The popup follows the card only while a card is selected and that card still shows
            // the same bundle.
            if (m_currentSelectedItem == null || m_currentSelectedItem.ShopItemId != m_currentSelectedItemId)
            {
                return;
            }
            UIInfoPopupHelper.MovePopupToTarget(m_infoPopup, m_currentSelectedItem.InfoPopupArrowTarget, m_infoPopupPlacement);
        }
    }
}
