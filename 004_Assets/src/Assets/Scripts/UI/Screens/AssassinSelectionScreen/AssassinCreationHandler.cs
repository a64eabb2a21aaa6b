/*
 * Drives the class-selection panel for one assassin slot: it decides whether the slot must be
 * bought or can be filled, and it runs the slot purchase. EnableHandler compares the slot index
 * with the number of free slots plus existing assassins. Past that limit it shows the buy button
 * priced in the first affordable resource type; otherwise it enables the four class buttons. The
 * buy button opens a popup with one button per cost resource. Choosing one hides the popup, sends
 * a blocked network request and, on success, executes the static onAssassinSlotPurchased
 * delegates, which every instance shares.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.InventorySpace;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.AssassinSelectionScreen
{
    public class AssassinCreationHandler : MonoBehaviour
    {
        #region Member Fields
        
        [UnityEngine.SerializeField]
        private UIButton berserkButton;
        [UnityEngine.SerializeField]
        private UIButton shadowBladeButton;
        [UnityEngine.SerializeField]
        private UIButton thiefButton;
        [UnityEngine.SerializeField]
        private UIButton tricksterButton;

        [UnityEngine.SerializeField]
        private List<ClassChooseContainer> m_containerList;
        [UnityEngine.SerializeField]
        private UIExtendedButton m_buySlotButton;
        [UnityEngine.SerializeField]
        private UIButtonLabelHandler m_buySlotButtonLabelHandler;

        /// <summary>
        /// Static, so every handler shares these subscribers and they outlive any single instance.
        /// They run only after a purchase succeeds.
        /// </summary>
        public static List<EventDelegate> onAssassinSlotPurchased = new List<EventDelegate>();
        #endregion

        #region MonoBehaviour Methods
        private void Awake()
        {
        }

        void OnDestroy()
        {
            // Undoes the listener added in Start, so the buy button stops calling into this
            // handler once it is destroyed.
            if (m_buySlotButton != null)
            {
                EventDelegate.Remove(m_buySlotButton.onClick, ShowBuyAssassinSlotPopup);
            }
        }

        void Start()
        {
            if (m_buySlotButton != null)
            {
                EventDelegate.Add(m_buySlotButton.onClick, ShowBuyAssassinSlotPopup);
            }
        }
        #endregion

        #region Methods

        private void ShowBuyAssassinSlotPopup()
        {
            UserProfile profile = StateManager.Instance.ProfileManager.Profile;

			// The number of slots already bought picks the price tier, and the same number is sent
			// with the purchase request.
			int numAlreadyPurchasedSlots = (int) profile.GetCounterAmountByType(ECounterType.BoughtAssassinSlots);
			Resource[] costArray = StateManager.Instance.TemplateManager.AssassinSlotsCostsMapping.GetCost(numAlreadyPurchasedSlots);
            // Sorting fixes the order of the popup's cost buttons and resource entries.
            Array.Sort(costArray, UIUtil.SortResourcesByType);

            int resLength = costArray.Length;
            List<UIPopupResourcesContent.ResourceConfiguration> resourceList = new List<UIPopupResourcesContent.ResourceConfiguration>(resLength);
            List<PopUpButtonConfiguration> buttonConfigurationList = new List<PopUpButtonConfiguration>();

            // A single-resource price uses a different button label from a price with several
            // resources.
            StringId str_id = resLength == 1 ? StringId.UI_STRING_ID_1780 : StringId.UI_STRING_ID_692;
            for (int i = 0; i < resLength; i++)
            {
                // cost and resConfig are declared inside the loop body, so each button's lambda
                // captures its own iteration's values. Clicking the second button buys with the
                // second resource.
                Resource cost = costArray[i];
                UIPopupResourcesContent.ResourceConfiguration resConfig = new UIPopupResourcesContent.ResourceConfiguration
                {
                    HasEnoughResources = profile.HasEnoughResources(cost),
                    Resource = cost
                };

                PopUpButtonConfiguration bButton = UIBuyHelper.CreateResourceCostButton(resConfig,
                     str_id,
                     () => 
                     {
                         // The purchase and the buy sound run only through DetermineAllowPurches's
                         // callback.
                         UIBuyHelper.DetermineAllowPurches(resConfig.Resource,() => 
                         {
                             PurchaseAssassinSlot(numAlreadyPurchasedSlots, cost);
                             AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_buy);
                         });
                     }, false);

                buttonConfigurationList.Add(bButton);
                resourceList.Add(resConfig);
            }

            PopUpConfiguration detailsPopup = new PopUpConfiguration
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = () => Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(StringId.UI_STRING_ID_5212),
                Buttons = buttonConfigurationList.ToArray(),
                Data = new InventorySpacePopUpContent.InventoryPopUpData
                {
                    DisplayType = InventorySpacePopUpContent.InventoryPopUpData.EDisplayType.AssassinSlot,
                    Description = LocalizationManager.Instance.Get(StringId.UI_STRING_ID_5214),
                    ResourcesCost = resourceList,
                    ResourceSymbolAdditive = false
                }
            };
            
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(detailsPopup);
        }

        private void PurchaseAssassinSlot(int _numAlreadyPurchasedSlots, Resource _resource)
        {
            // Hides the buy button and unblocks the containers before the popup closes and the
            // request is sent.
            SetBuySlotInterface(false);
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();

            AsyncCallback callback = OnPurchaseAssassinSlot;
            UINetworkAdaptor.BlockedNetworkRequest(_asyncRequest =>
                                                   {
                                                       StateManager.Instance.ProfileManager.PurchaseAssassinSlot(_numAlreadyPurchasedSlots,
                                                                                                                 _resource.type, _asyncRequest);
                                                   },
                                                   null,
                                                   callback);
        }

        private void OnPurchaseAssassinSlot(IAsyncResult _result)
        {
            // Errors are ignored here, and no subscriber is notified.
            if (!_result.IsError())
            {
                EventDelegate.Execute(onAssassinSlotPurchased);
            }
        }

        private void SetBuySlotInterface(bool _value)
        {
            // Every container refreshes its locked state first, in both branches.
            for (int i = 0; i < m_containerList.Count; i++)
            {
                m_containerList[i].UpdateLockedStat();
            }
            if (_value)
            {
                m_buySlotButton.gameObject.SetActive(true);
                for (int i = 0; i < m_containerList.Count; i++)
                {
                    // Both branches pass each container's Active value to GetDeActivated. They
                    // differ only in whether the buy button is shown and in the value given to
                    // SetBlocked.
                    if (!m_containerList[i].Active)
                    {
                        m_containerList[i].GetDeActivated(false);
                    }
                    else
                    {
                        m_containerList[i].GetDeActivated(true);
                    }

                    m_containerList[i].SetBlocked(true);
                }
            }
            else
            {
                m_buySlotButton.gameObject.SetActive(false);
                for (int i = 0; i < m_containerList.Count; i++)
                {
                    if (!m_containerList[i].Active)
                    {
                        m_containerList[i].GetDeActivated(false);
                    }
                    else
                    {
                        m_containerList[i].GetDeActivated(true);
                    }
                    m_containerList[i].SetBlocked(false);
                }
            }
        }
        
        public void EnableHandler(bool _enable , int _index)
        {
            for (int i = 0; i < m_containerList.Count; i++)
            {
                m_containerList[i].Init();
            }

            ProfileManager profileMgr = StateManager.Instance.ProfileManager;

            long freeSlotCount = profileMgr.FreeAssassinSlots;

			//if there are more assassins than slots we have to buy more
            if (_index > freeSlotCount + (profileMgr.AssassinCount-1))
            {
                UserProfile profile = profileMgr.Profile;
                 
                // The buy button's label shows the first cost resource type the mapping finds
                // available for this profile.
                EResourceType available = StateManager.Instance.TemplateManager.AssassinSlotsCostsMapping.
                                                                    GetFirstAvailableResourceCostType(profile);

                m_buySlotButtonLabelHandler.ResourceType = available;

                SetBuySlotInterface(true);
            }
            else
            {
                SetBuySlotInterface(false);

                // Null checks let any of the four class buttons be left unassigned.
                if (berserkButton != null)
                {
                    berserkButton.isEnabled = _enable;
                }
                if (shadowBladeButton != null)
                {
                    shadowBladeButton.isEnabled = _enable;
                }
                if (thiefButton != null)
                {
                    thiefButton.isEnabled = _enable;
                }
                if (tricksterButton != null)
                {
                    tricksterButton.isEnabled = _enable;
                }
            }
        }

        /// <summary>
        /// Hiding deactivates the whole GameObject, so Start or OnDestroy may run later than the
        /// handler's use.
        /// </summary>
        public void HideHandler(bool _hide)
        {
            gameObject.SetActive(!_hide);
        }

        #endregion
    }
}
