/*
 * Wraps incoming shop-item-percentage events as EventShopBundlePercentage entries in the inherited
 * m_Events list, and raises the changed flag or OnChanged when their validity shifts. ProcessEvent
 * compares each new entry against m_oldEvents, Update re-checks every stored entry's validity, and
 * GetShopBundlePercentageEvents returns all entries for one bundle id.
 */
using Assets.Scripts.UI.State.EventManager.Data;
using AcierProtocol;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.UI.State.EventManager {

    public class EventShopBundlePercentageManager : EventManagerBase {

        #region Public Properties

        public override EEventType ManagerType { get { return EEventType.Event_Shop_Item_Percentage; } }

        #endregion

        #region Public Functions

        public override void ProcessEvent(Event _event) {
            EventShopBundlePercentage eventShopBundlePercentage = new EventShopBundlePercentage(_event);
            // m_hasChanged is set only when no old entry matches this bundle id, start time and
            // end time while giving a different Validate() result; otherwise the flag keeps its
            // earlier value.
            if(!IsContainingChangedEvent(m_oldEvents, eventShopBundlePercentage))
                m_hasChanged = true;

            m_Events.Add(eventShopBundlePercentage);
        }

        public override void Update() {
            // Collected over every entry so OnChanged fires at most once per Update call.
            bool hasChanged = false;
            for(int i = 0; i < m_Events.Count; i++) {
                var eventBase = m_Events[i];
                bool oldState = eventBase.LastValidState;
                if (oldState != eventBase.Validate())
                    hasChanged = true;

            }

            if(hasChanged)
                OnChanged.Trigger(this);
        }

        public BBList<EventShopBundlePercentage> GetShopBundlePercentageEvents(string _shopBundleId) {
            BBList<EventShopBundlePercentage> results = new BBList<EventShopBundlePercentage>();
            for(int i = 0; i < m_Events.Count; i++) {
                // The cast assumes every entry in m_Events is an EventShopBundlePercentage. The
                // result includes entries whether or not they are currently valid.
                var e = (EventShopBundlePercentage)m_Events[i];
                if(e.ShopBundleId == _shopBundleId)
                    results.Add(e);
            }

            return results;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Returns false for a null list; the casts require each old entry to be an
        /// EventShopBundlePercentage.
        /// </summary>
        private bool IsContainingChangedEvent(BBList<EventBase> _events, EventShopBundlePercentage _event) {
            if(_events == null)
                return false;

            for(int i = 0; i < _events.Count; i++) {
                EventShopBundlePercentage e = (EventShopBundlePercentage)_events[i];
                if(e.ShopBundleId == _event.ShopBundleId && e.Event.startTimeUTC == _event.Event.startTimeUTC && e.Event.endTimeUTC == _event.Event.endTimeUTC && e.Validate() != _event.Validate())
                    return true;
            }

            return false;
        }

        #endregion
    }
}
