/*
 * Wraps incoming shop-item-visibility events as EventShopBundleVisibility entries and raises the
 * changed flag for entries not found among the old events. Update fires OnChanged once if any
 * entry's validity flipped. The lookups return the currently valid entry for a bundle and a
 * bundle-id-to-position map used to override sort order.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.State.EventManager.Data;
using AcierProtocol;

namespace Assets.Scripts.UI.State.EventManager {

    public class EventShopBundleVisibilityManager : EventManagerBase {

        #region Methods

        public override EEventType ManagerType { get { return EEventType.Event_Shop_Item_Visibility; } }

        #endregion

        #region Public Functions

        public override void ProcessEvent(Event _event) {
            EventShopBundleVisibility eventShopBundleVisibility = new EventShopBundleVisibility(_event);
            bool containsInOldEvents = HasInOldEvents(eventShopBundleVisibility);
            // OR-assignment keeps a true flag set by an earlier call in the same batch.
            m_hasChanged |= !containsInOldEvents;
            
            m_Events.Add(eventShopBundleVisibility);
        }
        
        public override void Update() {
            bool hasChanged = false;
            for (int i = 0; i < m_Events.Count; i++) {
                EventShopBundleVisibility eventBase = (EventShopBundleVisibility)m_Events[i];
                bool oldState = eventBase.LastValidState;
                if (oldState != eventBase.Validate())
                    hasChanged = true;
                
            }
            
            if (hasChanged)
                OnChanged.Trigger(this);
        }
        
        /// <summary>
        /// Returns the first entry in list order for the bundle whose Validate() is true right now,
        /// or null if none is.
        /// </summary>
        public EventShopBundleVisibility GetShopBundleVisibilityEvent(string _shopBundleId) {
            for(int i = 0; i < m_Events.Count; i++) {
                var e = (EventShopBundleVisibility)m_Events[i];
                if(e.ShopBundleId == _shopBundleId && e.Validate())
                    return e;
            }
            
            return null;
        }

        /// <summary>
        /// Only entries with a non-zero Position whose LastValidState is true are included, and the
        /// first such entry per bundle wins. Example: (A,3,valid), (A,5,valid), (B,0,valid) gives
        /// {A:3}.
        /// </summary>
        public Dictionary<string, int> GetItemOverrideSortIds() {
            Dictionary<string, int> sortedBundles = new Dictionary<string, int>();
            for(int i = 0; i < m_Events.Count; i++) {
                var e = (EventShopBundleVisibility)m_Events[i];
                if(e.Position != 0 && e.LastValidState && !sortedBundles.ContainsKey(e.ShopBundleId))
                    sortedBundles.Add(e.ShopBundleId, e.Position);
            }

            return sortedBundles;
        }

        #endregion
    }
}
