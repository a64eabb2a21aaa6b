/*
 * Shows a notification popup when a weekly event challenge counter has moved since an earlier
 * profile snapshot, at most once per new value. The handler listens to the profile manager's
 * counter updates only while the player is outside a mission. On each check it compares each
 * challenge's previous count (read from the given snapshot) with its current count. It also
 * remembers, per counter type, the last value a popup was shown for, so the same progress is not
 * announced twice. That memory is kept only for the current main event id and starts over when the
 * id changes.
 */
namespace Assets.Scripts.UI.Progression
{
    using System.Collections.Generic;
    using AcierProtocol;
    using Assets.Scripts.Mission.HUD;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.State.ProfileManager;
    using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;

    public class UIEventChallengeProgressionHandler
    {
        /// <summary>
        /// Per counter type, the progression value the last popup was raised for; LastValue starts
        /// at 0 for a counter not seen yet.
        /// </summary>
        private class LastProgressionStatus
        {
            public ECounterType CounterType;
            public long LastValue;
        }

        /// <summary>
        /// Main event id the cached statuses belong to; when the profile reports a different id,
        /// the cache is cleared.
        /// </summary>
        private string m_lastEventId = string.Empty;
        private readonly List<LastProgressionStatus> m_lastCheckedChanges = new List<LastProgressionStatus>();

        public void OnEnterMission()
        {
            // Counter updates during a mission are ignored; the after-mission entry point
            // re-subscribes and catches up on what changed meanwhile.
            EventDelegate.Remove(StateManager.Instance.ProfileManager.onCountersUpdate, OnEventProgressionChanged);
        }

        public void OnEnterAnimusFromStartUp()
        {
            EventDelegate.Add(StateManager.Instance.ProfileManager.onCountersUpdate, OnEventProgressionChanged);
        }

        public void OnEnterAnimusAfterMission()
        {
            EventDelegate.Add(StateManager.Instance.ProfileManager.onCountersUpdate, OnEventProgressionChanged);

            // Compares against the snapshot taken before the mission, so the whole mission's
            // progress is checked in one pass.
            CheckForChangedEvents(StateManager.Instance.ProfileManager.LastProfileDataBeforeMission);
        }

        private void OnEventProgressionChanged()
        {
            // Updates that arrive outside the Animus are dropped; only the Animus compares against
            // the profile data held just before this update.
            if (Main.Instance.SceneLoader.InAnimus)
            {
                CheckForChangedEvents(StateManager.Instance.ProfileManager.PreviousProfileData);
            }
        }

        /// <summary>
        /// Returns without doing anything when the profile has no event progress or the weekly
        /// events entitlement is missing, and makes no popup in either case.
        /// </summary>
        private void CheckForChangedEvents(LastProfileData _lastData)
        {
            ProfileManager profileManager = StateManager.Instance.ProfileManager;
            if (profileManager.Profile.eventsProgress == null)
            {
                return;
            }

            bool isEventFeatureAvailable = StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(
                StaticEntitlementIds.FeatureAvailableWeeklyEventsGUID);
            if (!isEventFeatureAvailable)
            {
                return;
            }

            string currentEventId = profileManager.Profile.eventsProgress.mainEventId;
            if (currentEventId != m_lastEventId)
            {
                m_lastCheckedChanges.Clear();
            }

            m_lastEventId = currentEventId;

            // For each challenge, a popup needs a valid previous total and a valid current count,
            // a current count that differs from that total, and one not already shown. Example:
            // previous 3, current 5, last shown 0 gives a popup built with 3, and 5 is stored. A
            // repeat check with the same data finds 5 already stored and skips.
            foreach (EventsProgress.ChallengeEvent challengeEvent in profileManager.Profile.eventsProgress.challengeEvents)
            {
                long challengeTotal = challengeEvent.GetPreviousChallengeCount(_lastData);
                long progression = challengeEvent.GetChallengeCount();

                // A negative count on either side skips the challenge, and its stored status is
                // left unchanged.
                if (challengeTotal < 0 || progression < 0)
                {
                    continue;
                }

                LastProgressionStatus lastTotal = GetLastShownEventChangeData(challengeEvent.challengeCounter);

                bool progressionIsNewAndNot0 = lastTotal.LastValue != progression && progression != challengeTotal;
                if (progressionIsNewAndNot0)
                {
                    UINotificationPopup batchablePopup = Singleton<UiMain>.Instance.GetSubSystemByType<UINotificationPopup>();
                    batchablePopup.CreateEventNotificatioPopup(challengeEvent, challengeTotal);
                    lastTotal.LastValue = progression;
                }
            }
        }

        /// <summary>
        /// Linear search with no early exit, so if two entries shared a counter type the later one
        /// would be returned. When no entry is found, a new one with LastValue 0 is added and
        /// returned, so callers never receive null.
        /// </summary>
        private LastProgressionStatus GetLastShownEventChangeData(ECounterType _challengeCounter)
        {
            LastProgressionStatus lastTotal = null;
            for (int i = 0; i < m_lastCheckedChanges.Count; i++)
            {
                if (m_lastCheckedChanges[i].CounterType == _challengeCounter)
                {
                    lastTotal = m_lastCheckedChanges[i];
                }
            }
            if (lastTotal == null)
            {
                lastTotal = new LastProgressionStatus
                                    {
                                        CounterType = _challengeCounter,
                                        LastValue = 0,
                                    };
                m_lastCheckedChanges.Add(lastTotal);
            }

            return lastTotal;
        }
    }
}
