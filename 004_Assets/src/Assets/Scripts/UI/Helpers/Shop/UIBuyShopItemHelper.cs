/*
 * Runs the purchase of one shop bundle at a time. BuyItem resets state, records the bundle and
 * cost, and then chooses a path in TryBuyProduct. A direct-purchase bundle sends a blocked product
 * purchase at once. Any other bundle asks UIBuyHelper whether the purchase is allowed, with
 * callbacks to proceed, go to the shop or cancel. The allowed path can pass through a
 * PurchaseEvent subscriber before the in-game purchase request is sent. Both completion handlers
 * clear the in-progress flag, update the shop or wallet, raise events, call OnBuyProcessEnded, and
 * finally Reset. Init must run first for OnPurchasedEvent to exist.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Helpers.Shop
{
    public class UIBuyShopItemHelper
    {
        /// <summary>
        /// Non-null from BuyItem until Reset, so IsShopHelperPopupOpen is true for the whole flow.
        /// </summary>
        private ShopBundle m_shopBundleRef;
        private bool m_wasSentToInventory;
        private Resource m_productCost;
        /// <summary>
        /// Set only once a request is about to be sent and cleared by the completion handlers;
        /// Reset leaves it untouched.
        /// </summary>
        private bool m_isInProgressOfBuyingItem;
        private bool m_isBuyingFromShop;


        public Action OnBuyProcessEnded;
        public Action OnGotoShopEnded;
        public SimpleDelegate OnPurchasedEvent;
        public event PurchaseEventHandler PurchaseEvent;

        public ShopBundle LastShopBundleBeforeShop { get; set; }

        public bool IsBuyingItem
        {
            get { return m_isInProgressOfBuyingItem; }
        }

        public bool IsShopHelperPopupOpen
        {
            get
            {
                return m_shopBundleRef != null;    
            }
        }

        public Resource ProductCost
        {
            get { return m_productCost; }
        }

        public ShopBundle ShopBundleRef
        {
            get { return m_shopBundleRef; }
        }

        public bool WasLastPurchesSentToInventory
        {
            get { return m_wasSentToInventory; }
        }

        public void Init()
        {
            // The argument types match the Trigger call after a successful in-game purchase:
            // bundle id, whether it went to inventory, and whether it was bought from the shop.
            OnPurchasedEvent = new SimpleDelegate(this, typeof(string), typeof(bool), typeof(bool));
        }

        public void Destroy()
        {
            OnPurchasedEvent = null;
            LastShopBundleBeforeShop = null;
        }

        public void BuyItem(ShopBundle _shopBundle, Resource _cost, bool _isBuyingFromShop = true)
        {
            Reset();
            m_isBuyingFromShop = _isBuyingFromShop;
            m_shopBundleRef = _shopBundle;
            m_productCost = _cost;

            TryBuyProduct();
        }

        public void Reset()
        {
            m_shopBundleRef = null;
            m_productCost = null;
            m_wasSentToInventory = false;
        }

        private void TryBuyProduct()
        {
            // Inventory space is checked before sending the purchase, so the flag reflects space
            // as it was at buy time.
            m_wasSentToInventory = m_shopBundleRef.HasInventorySpaceForBundle();

            // Direct-purchase bundles skip the allowance check: the open popup is hidden and the
            // purchase goes straight to the server by the bundle's houstonId.
            if (m_shopBundleRef.IsDirectPurchasesBundle())
            {
                OnClosePopup();
                m_isInProgressOfBuyingItem = true;
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_buy);

                UINetworkAdaptor.BlockedNetworkRequest(_result =>
                {
                    StateManager.Instance.ProfileManager.PurchaseProductFromShop(m_shopBundleRef.houstonId, _result);
                }, null, OnShopHCItemPurchased);
            }
            else
            {
                UIBuyHelper.DetermineAllowPurchaseShopBundle(m_productCost, m_shopBundleRef, OnPurchaseAllowedCallback, OnGoToShopOnClose, OnPopupCanceled);
            }
        }

        private void OnPopupCanceled()
        {
            Reset();
        }
        
        private void OnClosePopup()
        {
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
        }

        /// <summary>
        /// The bundle is kept in LastShopBundleBeforeShop, which Reset does not clear, so a caller
        /// can resume it after visiting the shop.
        /// </summary>
        private void OnGoToShopOnClose()
        {
            LastShopBundleBeforeShop = m_shopBundleRef;
            
            if (OnGotoShopEnded != null)
            {
                OnGotoShopEnded();
            }
        }

        private void OnPurchaseAllowedCallback()
        {
            m_isInProgressOfBuyingItem = true;
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_buy);

            // A subscriber receives OnPurchase and must call it to continue; until it does, no
            // purchase request is sent.
            if (PurchaseEvent != null)
            {
                PurchaseEvent(OnPurchase);
            }
            else
            {
                OnPurchase();
            }
        }

        private void OnPurchase()
        {
            // Wallet profile sync is turned off for bundles that pay out wallet resources. This
            // lets OnShopItemPurchased subtract the cost locally instead; an error turns sync back
            // on.
            if (m_shopBundleRef.HasWalletPayoutResource())
            {
                UIScreenManager.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;
            }

            var cost = new AcierProtocol.Resources();
            // The single cost is wrapped in a Resources container, and the result of Add is
            // assigned back.
            cost.resources = cost.resources.Add(m_productCost);
            
            UINetworkAdaptor.BlockedNetworkRequest(_result =>
            {
                StateManager.Instance.ProfileManager.PurchaseInGameShopItem(cost, m_shopBundleRef.id, _result);
            }, null, OnShopItemPurchased);
        }

        private void OnShopHCItemPurchased(IAsyncResult _asyncResult)
        {
            m_isInProgressOfBuyingItem = false;

            if (!_asyncResult.IsError())
            {
                // After a successful direct purchase, this bundle's shop item is disabled, with 3
                // passed as the duration argument.
                UIScreenManager.Instance.SceneData.ShopDetails.SetDisabledShopItems(m_shopBundleRef.id, 3f);
            }

            if (OnBuyProcessEnded != null)
            {
                OnBuyProcessEnded();
            }

            Reset();
        }

        private void OnShopItemPurchased(IAsyncResult _asyncResult)
        {
            m_isInProgressOfBuyingItem = false;

            UIWalletHandler walletHandler = UIScreenManager.Instance.SceneData.UIMenuBars.WalletHandler;

            if (!_asyncResult.IsError())
            {
                // The cost is subtracted locally only while profile sync is off, which avoids
                // deducting it twice.
                if (m_productCost != null && !walletHandler.ProfileSyncEnabled)
                {
                    walletHandler.SubtractAmount(m_productCost.type, m_productCost.amount);
                }

                if (OnPurchasedEvent != null)
                {
                    OnPurchasedEvent.Trigger(m_shopBundleRef.id, m_wasSentToInventory, m_isBuyingFromShop);
                }
            }
            else
            {
                walletHandler.ProfileSyncEnabled = true;
            }

            if (OnBuyProcessEnded != null)
            {
                OnBuyProcessEnded();
            }
            
            Reset();
        }

        /// <summary>
        /// A PurchaseEvent subscriber receives a PurchaseHandler and invokes it to let the purchase
        /// proceed.
        /// </summary>
        public delegate void PurchaseHandler();
        public delegate void PurchaseEventHandler(PurchaseHandler e);
    }

}
