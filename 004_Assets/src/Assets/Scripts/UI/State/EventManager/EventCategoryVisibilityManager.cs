/*
 * Tracks shop category visibility events and answers whether a category should be shown. Each pass
 * compares events with the previous pass by CRC32, and Update watches for validity flips between
 * template refreshes.
 */
using AcierProtocol;
using Assets.Scripts.UI.State.EventManager.Data;

namespace Assets.Scripts.UI.State.EventManager
{
    public class EventCategoryVisibilityManager : EventManagerBase
    {
        public override EEventType ManagerType
        {
            get { return EEventType.Event_Shop_Category_Visibility; }
        }

        public override void ProcessEvent(Event _event)
        {
            var categoryVisibilityEvent = new EventCategoryVisibility(_event);

            bool hasSameEvent = HasInOldEvents(categoryVisibilityEvent);

            // The |= keeps an earlier change flag set, and an event whose CRC32 is absent from the
            // previous pass marks the pass as changed.
            m_hasChanged |= !hasSameEvent;

            m_Events.Add(categoryVisibilityEvent);
        }

        public override void Update()
        {
            bool hasValidityChanged = false;
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventCategoryVisibility categoryEvent = (EventCategoryVisibility)m_Events[i];

                bool validity = categoryEvent.LastValidState;
                if (validity != categoryEvent.Validate())
                {
                    hasValidityChanged = true;
                }
            }

            if (hasValidityChanged)
                OnChanged.Trigger(this);
        }

        public EventCategoryVisibility GetCategoryVisibilityEvent(EShopCategory _category)
        {
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventCategoryVisibility eventFound = (EventCategoryVisibility)m_Events[i];
                // Only events that validate at call time qualify, and the first such match in list
                // order wins.
                if (eventFound.ShopCategory == _category && eventFound.Validate())
                {
                    return eventFound;
                }
            }
            return null;
        }

        public bool IsCategoryVisible(EShopCategory _category)
        {
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventCategoryVisibility eventFound = (EventCategoryVisibility)m_Events[i];
                if (eventFound.ShopCategory == _category && eventFound.Validate())
                {
                    return eventFound.IsVisible;
                }
            }
            // With no currently valid event for the category, the category counts as visible.
            // Example: a single matching event with IsVisible false that fails Validate leaves the
            // result true.
            return true;
        }
    }
}
