/*
 * Central registry that owns one sub-manager per event type and drives their refresh cycle.
 * Sub-managers are created lazily by GetEventManger and stored at the index of their enum value,
 * and their OnChanged is forwarded through this class's OnChanged. The Timer's reset hook
 * registers UpdateFrame. Each frame call rebuilds all events from the template data when a refresh
 * has been requested, then lets every sub-manager re-check validity. ForceUpdate runs the same
 * step immediately.
 */
using AcierProtocol;
using SharedBaseLib.Core;
using System;
using SolraDor.Utils;
using Assets.Scripts.UI.State.EventManager.HappyHourCategoryManager;

namespace Assets.Scripts.UI.State.EventManager
{
    public class EventManager
    {
        /// <summary>
        /// Indexed by (int)EEventType; a slot holds null when its type has no manager yet or has
        /// none at all.
        /// </summary>
        private readonly BBSimpleList<EventManagerBase> m_eventManagers = new BBSimpleList<EventManagerBase>(0);
        
        /// <summary>
        /// Set by OnUpdateEvents and consumed by the next UpdateFrame, so several requests between
        /// frames cause only one rebuild.
        /// </summary>
        private bool m_updateEventsOnTimerReset;

        /// <summary>
        /// Raised with the sub-manager that changed as its single argument.
        /// </summary>
        public SimpleDelegate OnChanged;               // EventManagerBase

        

        public EventManager()
        {
            Timer timer = Singleton<Timer>.Instance;
            timer.OnReset = timer.OnReset + OnTimerReset;

            OnChanged = new SimpleDelegate(this, new Type[] { typeof(EventManagerBase) });

            // Requests an initial rebuild, which only runs once UpdateFrame is called, either by
            // the timer after a reset or by ForceUpdate.
            OnUpdateEvents();
        }

        /// <summary>
        /// Seven shop types return true; progression challenge and flavor events are not shop types
        /// here.
        /// </summary>
        public static bool IsShopEventType(EEventType _type)
        {
            if (_type == EEventType.Event_Shop_Category_Visibility || _type == EEventType.Event_Shop_Item_Visibility
                || _type == EEventType.Event_Shop_Item_Percentage  || _type == EEventType.Event_Shop_Category_Percentage
                || _type == EEventType.Event_Shop_Ad_Banner || _type == EEventType.Event_Shop_Hard_Currency_Payout_Increase || _type == EEventType.Event_Shop_Category_Payout_Increase)
            {
                return true;
            }
            return false;
        }

        public void ForceUpdate()
        {
            // Passes 0f as the delta, which UpdateFrame does not read, so this runs a pending
            // rebuild, if any, plus a validity check.
            UpdateFrame(0f);
        }

        public EventManagerBase GetEventManger(EEventType _type)
        {
            EventManagerBase eventManagerFound = null;
            // Pads with nulls so the enum value can serve as an index. Example: with 2 entries and
            // a type whose value is 5, four nulls are added and the list then holds 6 entries.
            if (m_eventManagers.Count <= (int)_type)
            {
                while (m_eventManagers.Count <= (int)_type)
                {
                    m_eventManagers.Add(null);
                }
            }

            eventManagerFound = m_eventManagers[(int)_type];
            if (eventManagerFound == null)
            {
                switch (_type)
                {
                    case EEventType.Event_Shop_Category_Visibility:
                        eventManagerFound = new EventCategoryVisibilityManager();
                        break;
                    case EEventType.Event_Shop_Item_Visibility:
                        eventManagerFound = new EventShopBundleVisibilityManager();
                        break;
                    case EEventType.Event_Shop_Item_Percentage:
                        eventManagerFound = new EventShopBundlePercentageManager();
                        break;
                    case EEventType.Event_Shop_Category_Percentage:
                        eventManagerFound = new EventCategoryPercentageManager();
                        break;
                    case EEventType.Event_Shop_Ad_Banner:
                        eventManagerFound = new EventShopAdvertisementsManager();
                        break;
                    case EEventType.Event_Shop_Hard_Currency_Payout_Increase:
                        eventManagerFound = new EventShopBundleHappyHourManager();
                        break;
                    case EEventType.Event_Shop_Category_Payout_Increase:
                        eventManagerFound = new EventShopCategoryHappyHourManager();
                        break;
                    case EEventType.Event_Progression_Challenges:
                        eventManagerFound = new EventProgressionChallengesManager();
                        break;
                    case AcierProtocol.EEventType.Event_Flavor:
                        eventManagerFound = new EventFlavorThemeManager();
                        break;
                    default:
                        // Unknown types return null without caching, so their slot stays null,
                        // although the padding added above remains.
                        return null;
                }

                // Subscribed once, at creation, so each sub-manager's changes reach listeners of
                // this class.
                eventManagerFound.OnChanged += this.OnBaseManagerChanged;

                m_eventManagers[(int)_type] = eventManagerFound;
            }
            return eventManagerFound;
        }

        private void OnBaseManagerChanged(params object[] _params)
        {
            // _params[0] is the EventManagerBase that raised the event, matching the parameter
            // type declared for both delegates.
            this.OnChanged.Trigger(_params[0]);
        }

        public void OnUpdateEvents()
        {
            m_updateEventsOnTimerReset = true;
        }

        private void OnTimerReset()
        {
			// Runs each time the timer resets and registers UpdateFrame with the arguments 1.0f
			// and true.
			Singleton<Timer>.Instance.AddCallback(this.UpdateFrame, 1.0f, true);

        }

        private bool UpdateFrame(float _deltaTime)
        {
            // Cleared before UpdateEvents runs, so a request made during the rebuild is kept for
            // the next frame.
            if (m_updateEventsOnTimerReset)
            {
                m_updateEventsOnTimerReset = false;
                UpdateEvents();
            }

            for (int i = 0; i < m_eventManagers.Count; i++)
            {
                EventManagerBase eventManager = m_eventManagers[i];
                if (eventManager != null)
                    eventManager.Update();
            }

            // Every call hands true back to the timer callback.
            return true;
        }

        private void UpdateEvents()
        {
            // Each existing manager moves its current list into its old list before new events
            // arrive; this order lets ProcessEvent compare against the previous pass.
            for (int i = 0; i < m_eventManagers.Count; i++)
            {
                EventManagerBase eventManager = m_eventManagers[i];
                if (eventManager != null)
                    eventManager.StartProcessEvents();
            }

            Events events = Singleton<StateManager>.Instance.TemplateManager.Events;
            // Without template events, every manager ends its pass empty, so any manager that had
            // events reports a change.
            if (events != null && events.events != null)
            {
                for (int i = 0; i < events.events.Length; i++)
                {
                    Event eventToProcess = events.events[i];

                    // May create a manager mid-pass. That manager missed StartProcessEvents but
                    // starts with empty lists, and the final loop still ends its pass, so its
                    // events count as a change.
                    EventManagerBase manager = GetEventManger(eventToProcess.type);
                    if (manager != null)
                        manager.ProcessEvent(eventToProcess);
                }
            }

            // Ending every pass, including managers created above, compares counts, clears the old
            // lists and raises OnChanged where needed.
            for (int i = 0; i < m_eventManagers.Count; i++)
            {
                EventManagerBase eventManager = m_eventManagers[i];
                if (eventManager != null)
                    eventManager.EndProcessEvents();
            }
        }

    }

}
