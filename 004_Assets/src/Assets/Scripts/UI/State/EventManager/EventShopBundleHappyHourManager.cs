/*
 * Collects hard-currency payout increase events, storing each as an EventShopCategoryHappyHour,
 * and lets the shop look them up by bundle name or by category. Change detection follows the base
 * class CRC32 scheme, and Update raises OnChanged when any event's validity flips.
 */
using Assets.Scripts.UI.State.EventManager.Data;
using AcierProtocol;
using SharedBaseLib.Core;


namespace Assets.Scripts.UI.State.EventManager
{
    public class EventShopBundleHappyHourManager : EventManagerBase
    {
        public override EEventType ManagerType
        {
            get { return EEventType.Event_Shop_Hard_Currency_Payout_Increase; }
        }

        public override void ProcessEvent(Event _event)
        {
            // Each event is wrapped as EventShopCategoryHappyHour, and both lookups below read
            // their keys from it.
            var shopBundleHappyHour = new EventShopCategoryHappyHour(_event);

            bool hasSameEvent = HasInOldEvents(shopBundleHappyHour);

            m_hasChanged |= !hasSameEvent;

            m_Events.Add(shopBundleHappyHour);
        }

        /// <summary>
        /// Returns a new list, empty when nothing matches, and includes events whatever their
        /// validity.
        /// </summary>
        public BBList<EventShopCategoryHappyHour> GetHappyHourEvents(string _shopBundleName)
        {
            BBList<EventShopCategoryHappyHour> result = new BBList<EventShopCategoryHappyHour>();

            for (int i = 0; i < m_Events.Count; i++)
            {
                EventShopCategoryHappyHour happyHourEvent = (EventShopCategoryHappyHour)m_Events[i];

                // String equality here is ordinal and case-sensitive, and a null name matches only
                // events whose ShopBundleName is null.
                if (happyHourEvent.ShopBundleName == _shopBundleName)
                {
                    result.Add(happyHourEvent);
                }
            }
            return result;
        }

        /// <summary>
        /// Works like the name lookup but is keyed on ShopCategory; each call returns a new list.
        /// </summary>
        public BBList<EventShopCategoryHappyHour> GetHappyHourEventsbyByCategory(EShopCategory _category)
        {
            BBList<EventShopCategoryHappyHour> result = new BBList<EventShopCategoryHappyHour>();
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventShopCategoryHappyHour happyHourEvent = (EventShopCategoryHappyHour)m_Events[i];

                if (happyHourEvent.ShopCategory == _category)
                {
                    result.Add(happyHourEvent);
                }
            }
            return result;
        }

        public override void Update()
        {
            bool hasValidityChanged = false;
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventBase happyHourEvent = m_Events[i];

                bool validity = happyHourEvent.LastValidState;
                // A single flip is enough to raise OnChanged once, after all events have been
                // checked.
                if (validity != happyHourEvent.Validate())
                {
                    hasValidityChanged = true;
                }
            }

            if (hasValidityChanged)
                OnChanged.Trigger(this);
        }
    }
}
