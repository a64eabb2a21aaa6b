/*
 * Builds display data for progression-event challenges: whether the profile's progress belongs to
 * a given event, localized header and description text, and counts for progress display. Challenge
 * text is looked up in the counter-type loca mapping by the challenge's counter type, and the
 * description fills its placeholders from CreateProgressionMappings. Counts pass through
 * UIAchievementGoal so they come out in display form. They are produced only while the
 * progression-challenge event manager reports a valid event.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using ProfileManager = Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Types;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class EventProgressionExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// False when the profile has no events progress; otherwise true only if its main event id
        /// matches this event's.
        /// </summary>
        public static bool HasProgressDataForEvent(this EventProgressionChallenges.EventProgression _progression )
        {
            EventsProgress progression = State.StateManager.Instance.ProfileManager.Profile.eventsProgress;
            return progression != null && progression.mainEventId == _progression.MainEventId;
        }

        /// <summary>
        /// Returns the goal count in display form, converted through UIAchievementGoal for the
        /// challenge's counter type.
        /// </summary>
        public static long GetFormatedTimesToCompleteVaule( this EventsProgress.ChallengeEvent _challenge )
        {
            var goal = new UIAchievementGoal( _challenge.timesToComplete, _challenge.challengeCounter );
            return goal.DisplayValue;
        }

        /// <summary>
        /// When there is no loca mapping for the counter type, a fixed error string is returned
        /// instead of throwing.
        /// </summary>
        public static String GetChallengeHeaderText( this EventsProgress.ChallengeEvent _challenge )
        {
            CounterTypeLocaKeyMapping.CounterTypeLocaKeyEntry locaKey = State.StateManager.Instance.TemplateManager.CounterTypeLocaKeyMapping.GetCounterTypeLocaKey( _challenge.challengeCounter );
            if( locaKey == null )
            {
                return "Error Missing loca mapping";
            }
            string challengeHeader = LocalizationManager.Instance.Get((StringId)locaKey.titleLocaKey);
            return challengeHeader;
        }

        public static String GetChallengeDescriptionText( this EventsProgress.ChallengeEvent _challenge )
        {
            CounterTypeLocaKeyMapping.CounterTypeLocaKeyEntry locaKey = State.StateManager.Instance.TemplateManager.CounterTypeLocaKeyMapping.GetCounterTypeLocaKey( _challenge.challengeCounter );
            if( locaKey == null )
            {
                return "Error Missing loca mapping";
            }
            string challengeDescr = LocalizationManager.Instance.Get((StringId)locaKey.descriptionLocaKey, _challenge.CreateProgressionMappings());
            return challengeDescr;
        }

        /// <summary>
        /// Fills event_amount with the display goal, and event_type_0, event_type_1 and so on with
        /// the localized placeholder keys in order. GetChallengeDescriptionText calls it only after
        /// its own null check on the mapping.
        /// </summary>
        public static StringMapper CreateProgressionMappings( this EventsProgress.ChallengeEvent _challenge )
        {
            var progressionMapping = new StringMapper()
            {
                {"event_amount", _challenge.GetFormatedTimesToCompleteVaule()}
            };

            CounterTypeLocaKeyMapping.CounterTypeLocaKeyEntry locaKey = State.StateManager.Instance.TemplateManager.CounterTypeLocaKeyMapping.GetCounterTypeLocaKey( _challenge.challengeCounter );

            for (int i = 0; i < locaKey.placeholderLocaKeys.Length; ++i)
            {
                progressionMapping.Add( "event_type_"+i, LocalizationManager.Instance.Get((StringId)locaKey.placeholderLocaKeys[i]) );
            }

            return progressionMapping;
        }

        /// <summary>
        /// Progress is the profile counter minus the value at challenge start, capped at
        /// timesToComplete. For example, with start 5 and goal 10, a counter of 12 gives 7 and a
        /// counter of 20 gives 10. Returns -1 when there is no valid event.
        /// </summary>
        public static long GetChallengeCount( this EventsProgress.ChallengeEvent _challenge )
        {
            EventProgressionChallengesManager eventManager = (EventProgressionChallengesManager)StateManager.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges);
            EventProgressionChallenges currentEvent = eventManager.GetFirstValidEventProgressionEvent();
            if ( currentEvent != null)
            {
                long counter = StateManager.Instance.ProfileManager.Profile.GetCounterAmountByType(_challenge.challengeCounter);
                long counterAmount = Math.Min((long)_challenge.timesToComplete, counter - _challenge.startCounterValue);
		        var goal = new UIAchievementGoal(counterAmount, _challenge.challengeCounter);
                return goal.DisplayValue;
            }
            return -1;    
        }

        /// <summary>
        /// Uses the same calculation as GetChallengeCount, but reads the counter from _lastData
        /// instead of the live profile.
        /// </summary>
        public static long GetPreviousChallengeCount( this EventsProgress.ChallengeEvent _challenge, ProfileManager.LastProfileData _lastData )
        {
            EventProgressionChallengesManager eventManager = (EventProgressionChallengesManager)StateManager.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges);
            EventProgressionChallenges currentEvent = eventManager.GetFirstValidEventProgressionEvent();
            if ( currentEvent != null)
            {
                long counter = _lastData.GetCounterAmountByType(_challenge.challengeCounter);
                long counterAmount = Math.Min((long)_challenge.timesToComplete, counter - _challenge.startCounterValue);
		        var goal = new UIAchievementGoal(counterAmount, _challenge.challengeCounter);
                return goal.DisplayValue;
            }
            return -1;      
        }

        #endregion Public Methods and Operators
    }
}
