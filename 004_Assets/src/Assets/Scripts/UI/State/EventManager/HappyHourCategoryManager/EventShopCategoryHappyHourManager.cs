/*
 * Collects incoming hard-currency-payout-increase events as EventShopCategoryHappyHour entries for
 * the shop's happy-hour display. ProcessEvent appends each entry and ORs the changed flag when the
 * entry was not in the old events. Two lookups filter the stored entries by bundle name or by shop
 * category, and Update fires OnChanged once when any entry's validity has flipped since its last
 * check.
 */
using Assets.Scripts.UI.State.EventManager.HappyHourCategoryManager;
using Assets.Scripts.UI.State.EventManager.Data;
using AcierProtocol;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.UI.State.EventManager.HappyHourCategoryManager {
    public class EventShopCategoryHappyHourManager : EventManagerBase {

        #region Methods

        public override EEventType ManagerType { get { return EEventType.Event_Shop_Hard_Currency_Payout_Increase ; } }

        #endregion

        #region Public Functions

        public override void ProcessEvent(Event _event) {
            EventShopCategoryHappyHour eventShopCategoryHappyHour = new EventShopCategoryHappyHour(_event);
            bool containsInOldEvents = HasInOldEvents(eventShopCategoryHappyHour);
            m_hasChanged |= !containsInOldEvents;
            
            m_Events.Add(eventShopCategoryHappyHour);
        }
        
        /// <summary>
        /// Matches on ShopBundleName and returns every match, valid or not, in list order; an empty
        /// list means no match.
        /// </summary>
        public BBList<EventShopCategoryHappyHour> GetHappyHourEvents(string _shopBundleName) {
            BBList<EventShopCategoryHappyHour> results = new BBList<EventShopCategoryHappyHour>();
            for(int i = 0; i < m_Events.Count; i++) {
                var e = (EventShopCategoryHappyHour)m_Events[i];
                if(e.ShopBundleName == _shopBundleName)
                    results.Add(e);
            }
            
            return results;
        }
        /// <summary>
        /// Same as the bundle-name lookup but keyed on ShopCategory; validity is not checked here
        /// either.
        /// </summary>
        public BBList<EventShopCategoryHappyHour> GetHappyHourEventsbyByCategory(EShopCategory _category) {
            BBList<EventShopCategoryHappyHour> results = new BBList<EventShopCategoryHappyHour>();
            for(int i = 0; i < m_Events.Count; i++) {
                var e = (EventShopCategoryHappyHour)m_Events[i];
                if(e.ShopCategory == _category)
                    results.Add(e);
            }
            
            return results;
        }


        public override void Update()
        {
            // A single flag for the whole pass, so listeners get one OnChanged per Update no
            // matter how many entries flipped.
            bool hasChanged = false;
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventBase eventBase = m_Events[i];
                bool oldState = eventBase.LastValidState;
                if (oldState != eventBase.Validate())
                    hasChanged = true;

            }

            if (hasChanged)
                OnChanged.Trigger(this);
        }
     

        #endregion
    }
}
