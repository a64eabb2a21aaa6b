/*
 * Manages progression challenge events and exposes the first one the player may take part in.
 * ProcessEvent flags a change when an event from the previous pass with the same time window now
 * validates differently, and Update raises OnChanged on validity flips.
 * GetFirstValidEventProgressionEvent combines an entitlement check, cached validity and progress
 * data to choose the event that UI models receive.
 */
using System.Security.Policy;
using AcierProtocol;
using Assets.Scripts.UI.MVC.Models.Events;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;

namespace Assets.Scripts.UI.State.EventManager
{
    public class EventProgressionChallengesManager : EventManagerBase
    {
        /// <summary>
        /// Resolved through the StateManager's EventManager on every access, which creates the
        /// manager on first use; no separate instance is stored here.
        /// </summary>
        public static EventProgressionChallengesManager Instance {
            get {
                return ((EventProgressionChallengesManager)(Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges)));
            }
        }
        public override EEventType ManagerType
        {
            get { return EEventType.Event_Progression_Challenges; }
        }

        public override void ProcessEvent(Event _event)
        {
            var eventProgressionChallenges = new EventProgressionChallenges(_event);

            if (IsContainingChangedEvent(m_oldEvents, eventProgressionChallenges))
            {
                m_hasChanged = true;
            }

            m_Events.Add(eventProgressionChallenges);
        }

        public override void Update()
        {
            bool hasValidityChanged = false;
            for (int i = 0; i < m_Events.Count; i++)
            {
                EventProgressionChallenges eventProgressionChallengesEvent = (EventProgressionChallenges)m_Events[i];

                // OnChanged is raised at most once per call, after every event has been
                // re-validated.
                bool validity = eventProgressionChallengesEvent.LastValidState;
                if (validity != eventProgressionChallengesEvent.Validate())
                {
                    hasValidityChanged = true;
                }
            }

            if (hasValidityChanged)
                OnChanged.Trigger(this);
        }

        /// <summary>
        /// The model carries null when no event qualifies.
        /// </summary>
        public UIEventModel GetEventModel()
        {
            return new UIEventModel()
            {
                EventProgressionChallenges = GetFirstValidEventProgressionEvent(),
            };
        }

        /// <summary>
        /// Runs the full lookup, including the entitlement check, on each call.
        /// </summary>
        public bool HasValidProgressionEvent()
        {
            return (GetFirstValidEventProgressionEvent() != null);
        }

        public EventProgressionChallenges GetFirstValidEventProgressionEvent()
        {
            // Without the weekly events entitlement no event is returned, whatever the events'
            // validity.
            bool hasEntitlementForProgressionChallenge = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.FeatureAvailableWeeklyEventsGUID);
            if (!hasEntitlementForProgressionChallenge)
            {
                return null;
            }

            for (int i = 0; i < m_Events.Count; i++)
            {
                EventProgressionChallenges eventProgressionChallengesEvent = (EventProgressionChallenges)m_Events[i];
                // Uses the cached LastValidState rather than calling Validate, and skips events
                // without progress data; list order decides among several qualifying events.
                if (eventProgressionChallengesEvent.LastValidState && eventProgressionChallengesEvent.EventProgressionData.HasProgressDataForEvent())
                {
                    return eventProgressionChallengesEvent;
                }
            }

            return null;
        }

        private bool IsContainingChangedEvent(BBList<EventBase> _events, EventProgressionChallenges _event)
        {
            if (_events == null)
                return false;

            for (int i = 0; i < _events.Count; i++)
            {
                EventProgressionChallenges eventFound = (EventProgressionChallenges)_events[i];
                // Unlike the category managers there is no key to match on, so any previous event
                // with the same start and end times and a different Validate result counts.
                // Example: same window, previously true and now false, returns true.
                if (eventFound.Event.startTimeUTC == _event.Event.startTimeUTC 
                    && eventFound.Event.endTimeUTC == _event.Event.endTimeUTC
                    && eventFound.Validate() != _event.Validate())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
