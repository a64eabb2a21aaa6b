/*
 * Keeps the shop category percentage events from the latest template pass and reports when they
 * change. ProcessEvent wraps each raw event and appends it. It flags a change only when an event
 * from the previous pass, with the same category and time window, now validates differently; added
 * or removed events are caught by the base class count check. Update re-validates every event on
 * each tick and fires OnChanged once if any result differs from its cached state.
 */
using AcierProtocol;
using Assets.Scripts.UI.State.EventManager.Data;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.State.EventManager
{
    public class EventCategoryPercentageManager : EventManagerBase
    {
        public override EEventType ManagerType
        {
            get { return EEventType.Event_Shop_Category_Percentage; }
        }

        public override void ProcessEvent(Event _event)
        {
            var categoryPercentageEvent = new EventCategoryPercentage(_event);

            // m_oldEvents holds the previous pass's list here because StartProcessEvents swapped
            // it out before this call.
            if (IsContainingChangedEvent(m_oldEvents, categoryPercentageEvent))
            {
                m_hasChanged = true;
            }

            m_Events.Add(categoryPercentageEvent);
        }

        public override void Update()
        {
            bool hasValidityChanged = false;
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventCategoryPercentage categoryPercenageEvent = (EventCategoryPercentage)m_Events[i];

                bool validity = categoryPercenageEvent.LastValidState;
                // One mismatch is enough to raise the flag, but the loop still validates every
                // event, and OnChanged fires at most once per call.
                if (validity != categoryPercenageEvent.Validate())
                {
                    hasValidityChanged = true;
                }
            }

            if (hasValidityChanged)
                OnChanged.Trigger(this);
        }

        /// <summary>
        /// Returns a new list, empty when nothing matches, and includes events whether or not they
        /// are currently valid.
        /// </summary>
        public BBList<EventCategoryPercentage> GetCategoryPercentageEventsByCategory(EShopCategory _category)
        {
            BBList<EventCategoryPercentage> result = new BBList<EventCategoryPercentage>();
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventCategoryPercentage eventCategoryPercentage = (EventCategoryPercentage)m_Events[i];
                if (eventCategoryPercentage.ShopCategory == _category)
                {
                    result.Add(eventCategoryPercentage);
                }
            }
            return result;
        }

        private bool IsContainingChangedEvent(BBList<EventBase> _events, EventCategoryPercentage _event)
        {
            if (_events == null)
                return false;

            for (int i = 0; i < _events.Count; i++)
            {
                // The cast holds because ProcessEvent only ever adds EventCategoryPercentage to
                // these lists.
                EventCategoryPercentage eventFound = (EventCategoryPercentage)_events[i];
                if (eventFound.ShopCategory == _event.ShopCategory)
                {
                    // Example: an old and a new event share a category and time window, the old
                    // validating true and the new false, so this returns true; a differing window
                    // or category is passed over.
                    if (eventFound.Event.startTimeUTC == _event.Event.startTimeUTC
                        && eventFound.Event.endTimeUTC == _event.Event.endTimeUTC
                        && eventFound.Validate() != _event.Validate())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
