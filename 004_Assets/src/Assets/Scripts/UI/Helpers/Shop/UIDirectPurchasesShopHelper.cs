/*
 * Requests prices for the direct-purchase products, keeping at most one request open, and reports
 * the result through OnPricingListUpdated, which receives null on error. A request token marks an
 * open call, and Clear or a replacing request marks it abandoned. A caller who asks for a
 * non-silent update while an identical request is running gets a loading overlay instead of a new
 * request. That overlay is hidden when the response arrives, when Clear runs, or when a different
 * request replaces it.
 */
using Assets.Scripts.UI.Network;
using AcierProtocol;
using System;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;

namespace Assets.Scripts.UI.Helpers.Shop
{
    public class UIDirectPurchasesShopHelper
    {
        private bool m_isCheckingItemsShownInShopOnly;
        private bool m_isWaitingforPriceingList;
        private bool m_isExtraBlockerUsed;
        /// <summary>
        /// Non-null exactly while a request is outstanding, which is what IsWaitingForNetworkCall
        /// reports.
        /// </summary>
        private UIRequestToken m_productPricingsRequestToken;

        public Action<ProductPricings> OnPricingListUpdated;

        public bool IsWaitingForNetworkCall
        {
            get { return m_productPricingsRequestToken != null; }
        }

        public void Clear()
        {
            if (m_productPricingsRequestToken != null)
            {
                m_productPricingsRequestToken.Abandoned = true;
            }

            if (m_isExtraBlockerUsed)
            {
                UIScreenManager.Instance.HideCurrentPopupScreen();
            }

            m_isExtraBlockerUsed = false;
            m_isWaitingforPriceingList = false;
            m_productPricingsRequestToken = null;
        }

        public void UpdatePricingList(bool _checkItemsShownInShopOnly, bool _updateSilently = true, IUIErrorHandler _errorHandler = null)
        {
            // A request already in flight with the same filter is joined rather than resent. For
            // example, a silent request followed by a non-silent one with the same flag shows the
            // overlay once and sends nothing new.
            if (m_isWaitingforPriceingList && m_isCheckingItemsShownInShopOnly == _checkItemsShownInShopOnly)
            {
                if (!_updateSilently && !m_isExtraBlockerUsed)
                {
                    m_isExtraBlockerUsed = true;
                    UIScreenManager.Instance.ShowLoadingOverlay(LoadingOverlayConfiguration.Default);
                }

                return;
            }

            // Reaching here means no request is running or its filter differs, so any overlay from
            // the old request is hidden before the state is replaced.
            if (m_isExtraBlockerUsed)
            {
                UIScreenManager.Instance.HideCurrentPopupScreen();
            }

            m_isExtraBlockerUsed = false;
            m_isWaitingforPriceingList = true;
            m_isCheckingItemsShownInShopOnly = _checkItemsShownInShopOnly;
            
            ShopTable directPurchasesShopComponent = StateManager.Instance.TemplateManager.DirectPurchasesShopTable;
            string[] productIds = directPurchasesShopComponent.GetAllDirectPurchaseProductIds(m_isCheckingItemsShownInShopOnly);

            // The earlier request is marked abandoned and the current popup screen is hidden
            // before the replacement is sent.
            if (m_productPricingsRequestToken != null)
            {
                m_productPricingsRequestToken.Abandoned = true;
                UIScreenManager.Instance.HideCurrentPopupScreen();
            }

            // A silent update uses a plain network request; otherwise a blocked request is used.
            // Both store their token so later calls can detect and abandon it.
            if (_updateSilently)
            {
                m_productPricingsRequestToken = UINetworkAdaptor.NetworkRequest(_result =>
                {
                    StateManager.Instance.ProfileManager.GetProductPricings(productIds, _result);
                }, _errorHandler, OnProductPricingsReceived);
            }
            else
            {
                m_productPricingsRequestToken = UINetworkAdaptor.BlockedNetworkRequest(_result =>
                {
                    StateManager.Instance.ProfileManager.GetProductPricings(productIds, _result);
                }, _errorHandler, OnProductPricingsReceived);
            }
        }

        private void OnProductPricingsReceived(IAsyncResult _asyncResult)
        {
            if (m_isExtraBlockerUsed)
            {
                UIScreenManager.Instance.HideCurrentPopupScreen();
            }

            // All state is cleared before the listener runs, so a listener that calls
            // UpdatePricingList starts a fresh request instead of joining this one.
            m_isCheckingItemsShownInShopOnly = false;
            m_isExtraBlockerUsed = false;
            m_isWaitingforPriceingList = false;
            m_productPricingsRequestToken = null;

            ProductPricings pricings = null;
            if (!_asyncResult.IsError())
            {
                // On success, the result is cast to AsyncDataResult<ProductPricings> to read the
                // pricings; on error the listener receives null.
                Assets.Scripts.Network.AsyncDataResult<ProductPricings> productPricingsResult = (Assets.Scripts.Network.AsyncDataResult<ProductPricings>)_asyncResult;
                pricings = productPricingsResult.Result();
            }

            if (OnPricingListUpdated != null)
            {
                OnPricingListUpdated(pricings);
            }
        }
    }
}
