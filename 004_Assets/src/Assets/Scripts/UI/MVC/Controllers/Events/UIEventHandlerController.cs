/*
 * Sets, once on awake, whether the wallet shows the event button. The button is shown when the
 * profile holds either the weekly events feature entitlement or the daily quests entitlement. A
 * click on it only records a tracking event for opening the event progression screen.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.Tracking;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.Events
{
    public class UIEventHandlerController : UIControllerBase
    {
        [SerializeField]
        [CheckAssigned]
        private UIWalletHandler m_wallet;

        public void OnEventButtonClicked()
        {
            TrackingManager.OpenEventProgressionScreen("EventButton", true);
        }

        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();

            EntitlementManager entitlementManager = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager;
            
            bool canSeeEventButton = entitlementManager.HasEntitlement(StaticEntitlementIds.FeatureAvailableWeeklyEventsGUID) || entitlementManager.HasEntitlement(StaticEntitlementIds.DailyQuestsEntitlementGUID);
            m_wallet.ShowEventButton = canSeeEventButton;
        }
    }
}
