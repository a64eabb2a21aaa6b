/*
 * Opens the inventory screen in its Forge state when the profile has the entitlement checked by
 * ShouldEnable; otherwise it shows a localized toast. The button's enabled state is set from that
 * entitlement each time the component is enabled. Both the button and the event trigger are routed
 * to OnTabClick.
 */
#region Using Directives

using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;

using SolraDor.Utils;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.Behaviours
{
    class UIForgeButtonUnlock : MonoBehaviour
    {
        #region Fields 

        [SerializeField]
        [CheckAssigned]
        private UIButtonProxy m_button;

        [SerializeField]
        [CheckAssigned]
        private UIEventTrigger m_trigger;

        #endregion //Fields

        #region Properties

        private bool ShouldEnable
        {
            get
            {
                return Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.FusionEntitlementGUID);
            }
        }

        #endregion //Properties

        #region Methods

        private void Awake()
        {
        }

        private void OnEnable()
        {
            // The entitlement is read only here, so a change while the component stays enabled is
            // not reflected until it is enabled again.
            m_button.isEnabled = ShouldEnable;
            EventDelegate.Add(m_button.onClick, OnTabClick);
            EventDelegate.Add(m_trigger.onClick, OnTabClick);
        }

        private void OnDisable()
        {
            EventDelegate.Remove(m_button.onClick, OnTabClick);
            EventDelegate.Remove(m_trigger.onClick, OnTabClick);
        }

        private void OnTabClick()
        {
            // Branches on the button's stored enabled state rather than rechecking the
            // entitlement; a click arriving through the trigger while the button is disabled leads
            // to the toast.
            if (m_button.isEnabled == true)
            {
                // The starting state is written before the screen change is requested.
                UIInventoryScreen.StartingState = UIInventoryScreenData.EScreenState.Forge;
                Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.InventoryScreen, new UITweenHandle());
            }
            else
            {
                string message = LocalizationManager.Instance.Get(StringId.CRAFTING_REWARD_NOT_YET_IMPLEMENTED_TOAST);
                Singleton<UiMain>.Instance
                    .GetSubSystemByType<UIOnScreenMessage>()
                    .ShowMessage(message, false, null);
            }
        }

        #endregion //Methods
    }
}
