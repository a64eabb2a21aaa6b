/*
 * Turns a progression event into an EventProgression record. Loot properties fill the item of up
 * to three main rewards. Ordinary properties fill the event id, the header text keys, each
 * reward's multiplier and score marker, and the layout theme's image and colour ids. Both passes
 * go through GetMainRewardByIndex, which creates a reward slot the first time any key touches it,
 * so the two passes fill the same slot objects. Property names are matched case-insensitively
 * against the constants below, and unknown names are skipped.
 */
using System;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;


namespace Assets.Scripts.UI.State.EventManager.Data
{
    public class EventProgressionChallenges : EventBase
    {
        #region Constructors

        public EventProgressionChallenges(Event _event) : base(_event)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// OnProcessEvent replaces this with a fresh record on each call, and the public setter
        /// lets callers replace it afterwards.
        /// </summary>
        public EventProgression EventProgressionData { get; set; } 

        protected override void OnProcessEvent(Event _event)
        {
            // Starting from an empty record means a reprocessed event keeps no values from an
            // earlier pass. MainRewards begins as three null slots.
            EventProgressionData = new EventProgression { };

            // process loot table
            if (Event.lootProperties != null)
            {
                // Event and _event are the same object here, because the base constructor assigns
                // Event before calling this hook. A null loot array is skipped, and so are null
                // entries.
                for (int i = 0; i < Event.lootProperties.Length; ++i)
                {
                    var lootProperty = Event.lootProperties[i];
                    if (lootProperty == null)
                    {
                        continue;
                    }

                    // Loot key "reward.N" stores the value as the item of slot N-1. For example,
                    // "REWARD.2" sets MainRewards[1].RewardItem.
                    if (string.Compare(lootProperty.name, c_progressionEventReward1, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        GetMainRewardByIndex(0).RewardItem = lootProperty.value;
                    }
                    else if (string.Compare(lootProperty.name, c_progressionEventReward2, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        GetMainRewardByIndex(1).RewardItem = lootProperty.value;
                    }
                    else if (string.Compare(lootProperty.name, c_progressionEventReward3, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        GetMainRewardByIndex(2).RewardItem = lootProperty.value;
                    }
                }
            }

            // Null entries are skipped. Each match continues to the next property, so one property
            // sets at most one field, and a repeated name keeps its last value.
            for (int i = 0; i < _event.properties.Length; i++)
            {
                var property = _event.properties[i];
                if (property == null)
                {
                    continue;
                }

                // main stuff
                if (string.Compare(property.name, c_progressionEventId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.MainEventId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_progressionEventHeader, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The "h" and "sh" values are parsed as integers and stored as title and
                    // description keys, not as text.
                    EventProgressionData.MainHeaderTitleKey = property.GetIntValue();
                    continue;
                }

                if (string.Compare(property.name, c_progressionEventSubHeader, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.MainHeaderDescriptionKey = property.GetIntValue();
                    continue;
                }

                // reward multiplier count
                if (string.Compare(property.name, c_eventCountReward1, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // "reward.mu.N" sets the multiplier of slot N-1. Whole-string comparison keeps
                    // it apart from "reward.m.N", so "reward.mu.1" never matches a score-marker
                    // key.
                    GetMainRewardByIndex(0).RewardMultiplier = property.GetIntValue();
                    continue;
                }

                if (string.Compare(property.name, c_eventCountReward2, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    GetMainRewardByIndex(1).RewardMultiplier = property.GetIntValue();
                    continue;
                }

                if (string.Compare(property.name, c_eventCountReward3, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    GetMainRewardByIndex(2).RewardMultiplier = property.GetIntValue();
                    continue;
                }

                // reward score markers
                if (string.Compare(property.name, c_eventScoreMarkerReward1, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // "reward.m.N" sets the score marker of slot N-1. A marker without a matching
                    // "reward.N" loot entry still creates the slot, leaving its RewardItem null.
                    GetMainRewardByIndex(0).EventScoreMarker = property.GetIntValue();
                    continue;
                }

                if (string.Compare(property.name, c_eventScoreMarkerReward2, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    GetMainRewardByIndex(1).EventScoreMarker = property.GetIntValue();
                    continue;
                }

                if (string.Compare(property.name, c_eventScoreMarkerReward3, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    GetMainRewardByIndex(2).EventScoreMarker = property.GetIntValue();
                    continue;
                }

                // event theme data
                if (string.Compare(property.name, c_themeNotificationImageGuiId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Image and colour ids are copied as strings, without parsing.
                    EventProgressionData.LayoutTheme.NotificationImageGuiId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeScreenImageGuiId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.ScreenImageGuiId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeBannerBannerImageGuiId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerImageGuiId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeBannerBackgroundLargeGuId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerBackgroundLargeGuId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeBannerBackgroundSmallGuId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerBackgroundSmallGuId = property.GetStringValue();
                    continue;
                }

                // The numbered colour keys map in order: 1 to header, 2 to description, 3 to timer
                // header, 4 to timer.
                if (string.Compare(property.name, c_themeBannerFontColorHeaderGuId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerFontColorHeaderGuId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeBannerFontColorDescriptionGuId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerFontColorDescriptionGuId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeBannerFontColorTimerHeaderGuId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerFontColorTimerHeaderGuId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeBannerFontColorTimerGuId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerFontColorTimerGuId = property.GetStringValue();
                    continue;
                }

                if (string.Compare(property.name, c_themeBannerTintingColorGuId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    EventProgressionData.LayoutTheme.BannerTintingColorGuId = property.GetStringValue();
                }
            }
        }
        #endregion

        #region Private also protected

        /// <summary>
        /// Property-name keys. Their casing does not matter because every comparison ignores case.
        /// </summary>
        private const string c_themeNotificationImageGuiId = "notificationImageGuId";
        private const string c_themeScreenImageGuiId = "screenImageGuiId";

        private const string c_themeBannerBannerImageGuiId = "bannerImageGuiId";
        private const string c_themeBannerBackgroundLargeGuId = "bannerBackgroundLargeGuId";
        private const string c_themeBannerBackgroundSmallGuId = "bannerBackgroundSmallGuId";
        private const string c_themeBannerFontColorHeaderGuId = "bannerFontColor1GuId";
        private const string c_themeBannerFontColorDescriptionGuId = "bannerFontColor2GuId";
        private const string c_themeBannerFontColorTimerHeaderGuId = "bannerFontColor3GuId";
        private const string c_themeBannerFontColorTimerGuId = "bannerFontColor4GuId";
        private const string c_themeBannerTintingColorGuId = "bannerTintingColorGuId";

        /// <summary>
        /// Short keys: "id" is the event id, "h" the header title key and "sh" the header
        /// description key. The "reward.N" keys are read from loot properties, and the rest from
        /// ordinary properties.
        /// </summary>
        private const string c_progressionEventId = "id";
        private const string c_progressionEventHeader = "h";
        private const string c_progressionEventSubHeader = "sh";
        private const string c_progressionEventReward1 = "reward.1";
        private const string c_progressionEventReward2 = "reward.2";
        private const string c_progressionEventReward3 = "reward.3";

        private const string c_eventScoreMarkerReward1 = "reward.m.1";
        private const string c_eventScoreMarkerReward2 = "reward.m.2";
        private const string c_eventScoreMarkerReward3 = "reward.m.3";

        private const string c_eventCountReward1 = "reward.mu.1";
        private const string c_eventCountReward2 = "reward.mu.2";
        private const string c_eventCountReward3 = "reward.mu.3";

        /// <summary>
        /// Returns the reward at _index, whose valid range is 0 to 2 (the length of MainRewards).
        /// It creates and stores the reward on first use, so later keys for the same slot update
        /// one object. For example, "reward.mu.2" followed by "reward.m.2" both land in
        /// MainRewards[1].
        /// </summary>
        private EventProgression.EventProgressionReward GetMainRewardByIndex(int _index)
        {
            EventProgression.EventProgressionReward tmpReward = EventProgressionData.MainRewards[_index];
            if (tmpReward == null)
            {
                tmpReward = new EventProgression.EventProgressionReward();
            }
            EventProgressionData.MainRewards[_index] = tmpReward;
            return tmpReward;
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// Parsed view of a progression event. Reward slots that no key references stay null, so
        /// readers of MainRewards must allow null entries.
        /// </summary>
        public class EventProgression
        {
            /// <summary>
            /// Each field comes from one numbered key: RewardItem from loot "reward.N",
            /// RewardMultiplier from "reward.mu.N" and EventScoreMarker from "reward.m.N". Unset
            /// fields keep their defaults (null, 0, 0).
            /// </summary>
            public class EventProgressionReward
            {
                public LootTemplate RewardItem;
                public int RewardMultiplier;
                public int EventScoreMarker;
            }

            public class EventProgressionChallenge
            {
                public string ChallengeId;
                public ECounterType ChallengeCounterType;
                public int SortIndex;
            }

            /// <summary>
            /// Holds image and colour ids for the event's notification, screen and banner layout.
            /// Each id stays null when its key is absent.
            /// </summary>
            public class EventProgressionTheme
            {
                public string NotificationImageGuiId;
                public string ScreenImageGuiId;

                public string BannerImageGuiId;
                public string BannerBackgroundLargeGuId;
                public string BannerBackgroundSmallGuId;
                public string BannerFontColorHeaderGuId;
                public string BannerFontColorDescriptionGuId;
                public string BannerFontColorTimerHeaderGuId;
                public string BannerFontColorTimerGuId;
                public string BannerTintingColorGuId;
            }
            
            /// <summary>
            /// The id stays null and both keys stay 0 when "id", "h" or "sh" is missing.
            /// </summary>
            public string MainEventId;
            public int MainHeaderTitleKey;
            public int MainHeaderDescriptionKey;
            /// <summary>
            /// Created together with the record, so theme keys can be written without a null check.
            /// </summary>
            public EventProgressionTheme LayoutTheme = new EventProgressionTheme();
            /// <summary>
            /// Fixed at three slots, matching the three numbered key sets.
            /// </summary>
            public EventProgressionReward[] MainRewards = new EventProgressionReward[3];
        }
        #endregion
    }
}
