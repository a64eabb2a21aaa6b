/*
 * Shows a flag icon on the shop header button while a shop event is active and the shop screen is
 * not the current screen. Awake finds the shop header button and subscribes to event manager
 * changes, profile updates and screen change and pop events. It then computes the initial state.
 * Two cached flags, one for the shop screen being current and one for an active shop event, are
 * combined in UpdateIconVisibility. That method shows or hides the icon through its alpha.
 * OnDestroy removes the same four subscriptions.
 */
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using UnityEngine;

namespace Assets.Scripts.UI.Notifications
{
    public class UIShopEventEvaluator : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_shopHeaderFlagIcon = null;

        #region Variables 

        /// <summary>
        /// Stays null when no header manager exists; UpdateIconVisibility then always hides the
        /// icon.
        /// </summary>
        private UIButtonHeader m_shopMenuButton = null;
        private bool m_isShopButtonSelected = false;
        private bool m_hasShopEventActive = false;

        #endregion
        #region Lifecycle


        private void Awake()
        {
            var headerMenu = UIScreenManager.Instance.SceneData.UIMenuBars.ButtonHeaderManager;
            if (headerMenu != null)
                m_shopMenuButton = headerMenu.GetButtonByHeaderType(UIButtonHeader.EHeaderType.Shop);     

            EventManager eventManager = StateManager.Instance.EventManager;
            eventManager.OnChanged += OnEventManagerChanged;
            StateManager.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;
            EventDelegate.Add(UIScreenManager.Instance.onScreenChanged, OnScreenUpdate);
            EventDelegate.Add(UIScreenManager.Instance.onScreenPopped, OnScreenUpdate);
            m_hasShopEventActive = HasShopEvent();

            // The icon object is kept active and shown or hidden only through alpha, starting
            // fully transparent.
            m_shopHeaderFlagIcon.alpha = 0.0f;
            m_shopHeaderFlagIcon.gameObject.SetActive(true);

            OnScreenUpdate();
        }

        private void OnDestroy()
        {
            StateManager.Instance.ProfileManager.OnProfileUpdate -= OnProfileUpdate;
            StateManager.Instance.EventManager.OnChanged -= OnEventManagerChanged;
            EventDelegate.Remove(UIScreenManager.Instance.onScreenChanged, OnScreenUpdate);
            EventDelegate.Remove(UIScreenManager.Instance.onScreenPopped, OnScreenUpdate);
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// The shop event state is re-checked only when there is no previous profile data or the
        /// entitlement entry count differs. For example, 12 entries before and 12 after skips the
        /// check even if the entries changed.
        /// </summary>
        private void OnProfileUpdate(params object[] _params)
        {
            var profileManager = StateManager.Instance.ProfileManager;
            var entitlementInventory = profileManager.Profile.entitlementInventory;
            var previousEntitlementInventory = profileManager.PreviousProfileData != null ? profileManager.PreviousProfileData.EntitlementInventory : null;
            if (previousEntitlementInventory == null || entitlementInventory.entries.Length != previousEntitlementInventory.entries.Length)
            {
                m_hasShopEventActive = HasShopEvent();
                UpdateIconVisibility();
            }
        }


        private void OnEventManagerChanged(params object[] _params)
        {
            m_hasShopEventActive = HasShopEvent();
            UpdateIconVisibility();
        }

        private void OnScreenUpdate()
        {
            // Selected means the shop button's screen is the current screen; the flag is hidden
            // there.
            m_isShopButtonSelected = m_shopMenuButton != null && m_shopMenuButton.ScreenID == UIScreenManager.Instance.CurrentScreenId;
            UpdateIconVisibility();
        }

        #endregion
        #region Methods

        private void UpdateIconVisibility()
        {
            // All four conditions are needed: a button exists, it is unlocked, its screen is not
            // current, and a shop event is active.
            bool show = m_shopMenuButton != null && m_shopMenuButton.IsUnlocked && m_isShopButtonSelected == false && m_hasShopEventActive;
            m_shopHeaderFlagIcon.alpha = show ? 1.0f : 0.0f;
        }

        /// <summary>
        /// Checks the ad banner manager first, then three shop event managers, and returns true at
        /// the first hit. The direct cast throws InvalidCastException if the ad banner manager is
        /// not an EventShopAdvertisementsManager.
        /// </summary>
        private bool HasShopEvent()
        {
            EventManager eventManager = StateManager.Instance.EventManager;
            //Get the EventShopAdvertisementsManager
            EventShopAdvertisementsManager shopAdvertisementManager   = (EventShopAdvertisementsManager)eventManager.GetEventManger(EEventType.Event_Shop_Ad_Banner);
            if (shopAdvertisementManager.HasActiveShopAdvertisements()) { return true; }
                
            //Get the event managers
            EventManagerBase manager = eventManager.GetEventManger(EEventType.Event_Shop_Category_Payout_Increase);
            if (manager.HasValidEvent()) return true;
            
            manager = eventManager.GetEventManger(EEventType.Event_Shop_Hard_Currency_Payout_Increase);
            if (manager.HasValidEvent()) return true;

            manager = eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage);
            if (manager.HasValidEvent()) return true;

            return false;          
        }
        #endregion
    }
}
