/*
 * Extension methods that turn a MissionInfo into data for the UI: localized name, objective,
 * description and lock text, its location set and region, its level requirement, its reward entry
 * and its completion state. Location lookups go from the mission's baseName through the campaign
 * catalog to a LocationSet, then through the game database to a RegionDefinition. Rewards are
 * found by name in the story reward mapping and then chosen by the current heroic mission rank.
 * Ownership checks go through the profile's entitlement manager, and the played-animation flags
 * come from local storage. Name matches are case-insensitive, and the searches return the first
 * hit or null.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class MissionInfoExtensions
    {
        /// <summary>
        /// Syntax sugar for accessing the mission name
        /// </summary>
        /// <param name="_missionInfo"></param>
        /// <returns></returns>
        public static string LocaName(this MissionInfo _missionInfo)
        {
            // Looks up the text with the neutral variant of the objective language key, cast to a
            // StringId.
            return LocalizationManager.Instance.Get((StringId)_missionInfo.objectiveLangKey.neutral);
        }

        /// <summary>
        /// Syntax sugar for accessing the mission objective text
        /// </summary>
        /// <param name="_missionInfo"></param>
        /// <returns></returns>
        public static String LocaObjectiveLang(this MissionInfo _missionInfo, RegionDefinition _def)
        {
            // Turns the mission's objective string into localized text through
            // LocalizationHelper.ParseStringToLocaKey.
            return LocalizationHelper.ParseStringToLocaKey(_missionInfo.objective);
        }

        /// <summary>
        /// Syntax sugar for accessing the mission description
        /// </summary>
        /// <param name="_missionInfo"></param>
        /// <returns></returns>
        public static string LocaMissionDescription(this MissionInfo _missionInfo, bool _removePlaceHolders = false)
        {
            // The description key is stored as a number and cast to StringId for the lookup.
            String desc = LocalizationManager.Instance.Get((StringId)_missionInfo.missionDescription);

            // A null lookup result is returned as it is. Placeholders are stripped only when the
            // caller asks for it.
            if (desc != null && _removePlaceHolders)
            {
                // Each match of the shared placeholder regex is replaced with an empty string.
                desc = MissionExtensions.s_placeholderRemoverRegex.Replace(desc, String.Empty);
            }

            return desc;
        }

        /// <summary>
        /// Syntax sugar for accessing the mission flavor text
        /// </summary>
        /// <param name="_missionInfo"></param>
        /// <returns></returns>
        public static string LocaMissionFlavorText(this MissionInfo _missionInfo)
        {
            return LocalizationManager.Instance.Get((StringId)_missionInfo.missionFlavorTextLoca);
        }

        /// <summary>
        /// Picks the lock message from which required entitlements the player owns. Example: with
        /// requirements A (profile level 0, owned) and B (level 10, not owned), the loop leaves
        /// hasLevelRequirement true and hasRequiredEntitlements false, so the level message is
        /// shown with 10 filled in.
        /// </summary>
        public static string LocaMissionLockedStatus(this MissionInfo _missionInfo)
        {
            // Both flags start true, so a mission with no required entitlements skips the level
            // message and falls through to the tutorial text or the generic text.
            bool hasLevelRequirement = true;
            bool hasRequiredEntitlements = true;

            // Stays true while each level-0 entitlement seen so far is owned. After the first one
            // that is missing, later level-0 entitlements go to the else branch.
            bool firstEntitlement = true;
            for (int i = 0; i < _missionInfo.reqEntitlements.Length; ++i)
            {
                if (EntitlementExtensions.GetEntitlementByGUID(_missionInfo.reqEntitlements[i]).RequiredProfileLevel == 0 && firstEntitlement)
                {
                    hasLevelRequirement = StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(_missionInfo.reqEntitlements[i]);
                    firstEntitlement = hasLevelRequirement;
                }
                else
                {
                    // Each pass overwrites the flag, so only the last entitlement that reaches
                    // this branch decides its value.
                    hasRequiredEntitlements = StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(_missionInfo.reqEntitlements[i]);
                }
            }

            // Locked: Level
            if (hasLevelRequirement && !hasRequiredEntitlements)
            {
                // Fills the player_lvl_required placeholder with the highest profile level among
                // the mission's required entitlements.
                return LocalizationManager.Instance.Get(StringId.LearnByKey, new StringMapper { { "player_lvl_required", _missionInfo.GetMissionLevelRequirement() } });
            }
            else if (_missionInfo.IsTutorialMission())
            {
                // Tutorial missions that are not in the level case get their own lock text instead
                // of the generic locked label.
                return LocalizationManager.Instance.Get(StringId.CampaignMissionLockedStatusTUT);
            }
            else
            {
                return LocalizationManager.Instance.Get(StringId.TargetingDisplayLabelLocked);
            }
        }

        public static LocationSet GetLocationSetFromMissionInfo(this MissionInfo _missionInfo)
        {
            var campaignCatalog = StateManager.Instance.TemplateManager.CampaignCatalog;

            // Campaigns are searched in catalog order. The first LocationSet that holds a mission
            // with the same baseName wins, and the result is null when no campaign holds it.
            foreach (var campaign in campaignCatalog.campaigns)
            {
                LocationSet set = campaign.missions.GetLocationSetFromMissionInfoId(_missionInfo);
                if (set != null)
                {
                    return set;
                }
            }

            return null;
        }

        public static RegionDefinition GetRegionDefinition(this MissionInfo _missionInfo)
        {
            // Goes from mission to LocationSet through the campaign catalog, then from LocationSet
            // to RegionDefinition by matching region, era and mood.
            var locSet = _missionInfo.GetLocationSetFromMissionInfo();
            return locSet.GetRegionDefinition();
        }

        public static long GetMissionLevelRequirement(this MissionInfo _missionInfo)
        {
            // Starts at 0, so a mission with no required entitlements, or only unknown ones, needs
            // level 0.
            long reqEntitlement = 0;

            for (int i = 0; i < _missionInfo.reqEntitlements.Length; i++)
            {
                EntitlementDefinition entDef = EntitlementExtensions.GetEntitlementByGUID(_missionInfo.reqEntitlements[i]);

                // Keeps the maximum: levels 5 then 12 give 12. GUIDs with no definition (null) are
                // skipped.
                if (entDef != null && reqEntitlement < entDef.RequiredProfileLevel)
                {
                    reqEntitlement = entDef.RequiredProfileLevel;
                }
            }

            return reqEntitlement;
        }

        public static StoryMissionRewardMapping.Entry GetMissionReward(string _storyMissionBaseName)
        {
            StoryMissionRewardMapping storyReward = StateManager.Instance.TemplateManager.StoryMissionRewardMapping;

            for (int i = 0; i < storyReward.entries.Length; i++)
            {
                StoryMissionRewardMapping.Entry entry = storyReward.entries[i];
                // Matches the entry name ignoring case. The first matching entry is returned, or
                // null when none matches.
                if (_storyMissionBaseName.Equals(entry.name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return entry;
                }
            }

            return null;
        }

        public static StoryMissionRewardMapping.Entry GetMissionReward(this MissionInfo _missionInfo)
        {
            // Reward entries are keyed by the mission's baseName.
            return GetMissionReward(_missionInfo.baseName);
        }

        public static bool HasUnlockAnimationBeenPlayed(this MissionInfo _missionInfo)
        {
            // The flags are stored per baseName in local storage. A mission with no stored
            // progress counts as not yet shown.
            LocalStorage.IMissionProgressData missionProgressData = SolraDor.Utils.Singleton<LocalStorage>.Instance.GetMissionProgressData(_missionInfo.baseName);
            return missionProgressData != null && missionProgressData.WasUnlockShown;
        }

        public static bool HasCompletedAnimationBeenPlayed(this MissionInfo _missionInfo)
        {
            LocalStorage.IMissionProgressData missionProgressData = SolraDor.Utils.Singleton<LocalStorage>.Instance.GetMissionProgressData(_missionInfo.baseName);

            return missionProgressData != null && missionProgressData.WasCompletedShown;
        }

        public static bool HasCompletedMission(this MissionInfo _missionInfo)
        {
            bool completed = false;

            // Completion is read from reward ownership. The entitlement manager is asked whether
            // the player holds the entitlements granted by the normal rewards at the current
            // heroic rank. The result is false when there is no reward entry or no reward for that
            // rank.
            StoryMissionRewardMapping.Entry reward = _missionInfo.GetMissionReward();

            if (reward != null)
            {
                StoryMissionRewardMapping.Entry.RankEntry normalRewardsRank = reward.GetCurrentRankNormalRewards();
                if (normalRewardsRank != null)
                {
                    completed = normalRewardsRank.lootTemplates.HasEntitlementsFomLootTemplates();
                }
            }

            return completed;
        }

        public static bool IsTutorialMission(this MissionInfo _missionInfo)
        {
            return _missionInfo.objectiveBaseType == EObjectiveType.EOT_COMPLETE_TUTORIAL;
        }

        public static bool IsUnlocked(this MissionInfo _missionInfo)
        {
            // The unlocked state comes from the entitlement manager checking the mission's whole
            // list of required entitlements.
            return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements(_missionInfo.reqEntitlements);
        }

        public static TutorialEntitlementDescription GetTutorialDescription(this MissionInfo _missionInfo)
        {
            // Returns the first tutorial description, in UIDataMapper order, whose entitlement is
            // known and accepted by HasAllRequiredEntitlementInList against the mission's required
            // list. Returns null otherwise.
            for (int i = 0; i < UIDataMapper.Instance.TutorialEntitlementDescription.Count; ++i)
            {
                TutorialEntitlementDescription desc = UIDataMapper.Instance.TutorialEntitlementDescription[i];
                EntitlementDefinition ent = EntitlementExtensions.GetEntitlementByGUID(desc.EntitlementGUID);
                if (ent != null && 
                    EntitlementExtensions.HasAllRequiredEntitlementInList(ent, _missionInfo.reqEntitlements))
                {
                    return desc;
                }
            }

            return null;
        }

        public static EntitlementHighlightDescription GetEntitlementHighlightDescription(this MissionInfo _missionInfo)
        {
            // Works like the tutorial lookup, but matches against the entitlements the mission
            // grants at the current heroic rank instead of those it requires.
            StoryMissionRewardMapping.Entry reward = _missionInfo.GetMissionReward();

            if (reward != null)
            {
                StoryMissionRewardMapping.Entry.RankEntry normalRewardsRank = reward.GetCurrentRankNormalRewards();

                if (normalRewardsRank != null)
                {
                    string[] entitlementList = normalRewardsRank.lootTemplates.GetEntitlementsFromLootTemplate();

                    // With no reward entitlements there is nothing to highlight, so the mapper
                    // list is not scanned.
                    if (entitlementList.Length > 0)
                    {
                        for (int i = 0; i < UIDataMapper.Instance.EntitlementHighlightDescription.Count; ++i)
                        {
                            EntitlementHighlightDescription desc = UIDataMapper.Instance.EntitlementHighlightDescription[i];
                            EntitlementDefinition ent = EntitlementExtensions.GetEntitlementByGUID(desc.EntitlementGUID);
                            // Descriptions whose entitlement has no required entitlements are
                            // skipped and never match.
                            if (ent != null &&
                                ent.RequiredEntitlements.Count > 0 &&
                                EntitlementExtensions.HasAllRequiredEntitlementInList(ent, entitlementList))
                            {
                                return desc;
                            }
                        }
                    }
                }
            }

            return null;
        }

        public static MissionInfo GetMissionInfoFromLocationSetById(this MissionsAtLocation[] _missionsAtLocations, string _missionId)
        {
            // Scans each location group and its missions in order. The first baseName match,
            // ignoring case, is returned, or null when there is none.
            for (int i = 0; i < _missionsAtLocations.Length; ++i)
            {
                MissionsAtLocation missionsAtLocation = _missionsAtLocations[i];

                for (int j = 0; j < missionsAtLocation.missions.Length; ++j)
                {
                    MissionInfo missionInfo = missionsAtLocation.missions[j];
                    if (_missionId.Equals(missionInfo.baseName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return missionInfo;
                    }
                }
            }

            return null;
        }

        public static LocationSet GetLocationSetFromMissionInfoId(this MissionsAtLocation[] _missionsAtLocations, MissionInfo _MissionInfo)
        {
            // Passes the mission's baseName on to the string overload.
            return GetLocationSetFromMissionInfoId(_missionsAtLocations, _MissionInfo.baseName);
        }

        public static LocationSet GetLocationSetFromMissionInfoId(this MissionsAtLocation[] _missionsAtLocations, string _missionId)
        {
            for (int i = 0; i < _missionsAtLocations.Length; ++i)
            {
                MissionsAtLocation missionsAtLocation = _missionsAtLocations[i];

                for (int j = 0; j < missionsAtLocation.missions.Length; ++j)
                {
                    MissionInfo missionInfo = missionsAtLocation.missions[j];
                    if (_missionId.Equals(missionInfo.baseName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Returns the location of the group that holds the match, not the mission
                        // itself.
                        return missionsAtLocation.location;
                    }
                }
            }

            return null;
        }

        public static RegionDefinition GetRegionDefinition(this LocationSet _location)
        {
            // Takes every RegionDefinition from the game database. The first one whose Region, Age
            // and Mood equal the location's region, era and mood is returned, or null when none
            // does.
            var regionItems = Main.Instance.GameDB.GetItems<RegionDefinition>();

            for (int i = 0; i < regionItems.Count; ++i)
            {
                RegionDefinition regionDef = regionItems[i].Value as RegionDefinition;
                if (regionDef.Region == _location.region
                    && regionDef.Age == _location.era
                    && regionDef.Mood == _location.mood)
                {
                    return regionDef;
                }
            }

            return null;
        }

        public static StoryMissionRewardMapping.Entry.RankEntry GetRankNormalRewards(this StoryMissionRewardMapping.Entry _entry, int _rank)
        {
            // The rank is an index into completionRewards. A rank past the end gives null; for
            // example, rank 2 with two entries.
            if (_entry.completionRewards.Length > _rank)
            {
                return _entry.completionRewards[_rank];
            }

            return null;
        }

        public static StoryMissionRewardMapping.Entry.RankEntry GetCurrentRankNormalRewards(this StoryMissionRewardMapping.Entry _entry)
        {
            // The rank is the mission selection manager's current heroic rank.
            int rank = StateManager.Instance.MissionSelectionManager.HeroicMissionRank;
            return _entry.GetRankNormalRewards(rank);
        }

        public static StoryMissionRewardMapping.Entry.RankEntry GetCurrentRankChallengesRewards(this StoryMissionRewardMapping.Entry _entry)
        {
            int rank = StateManager.Instance.MissionSelectionManager.HeroicMissionRank;

            // Uses the same bounds rule as the normal rewards, applied to challengeRewards.
            if (_entry.challengeRewards.Length > rank)
            {
                return _entry.challengeRewards[rank];
            }

            return null;
        }

        public static bool HasEntitlementsFomLootTemplates(this LootTemplate[] _lootTemplates)
        {
            // Collects the reward entitlement GUIDs and asks the entitlement manager about the
            // whole set at once.
            string[] entitlements = _lootTemplates.GetEntitlementsFromLootTemplate();
            return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements(entitlements);
        }

        public static string[] GetEntitlementsFromLootTemplate(this LootTemplate[] _lootTemplates)
        {
            // Starts empty. Templates without an entitlement template are skipped, so the array
            // keeps the order of those that have one and is empty when none do.
            BBSimpleList<string> entitlements = new BBSimpleList<string>(0);

            for (int i = 0; i < _lootTemplates.Length; ++i)
            {
                LootTemplate lootTemplate = _lootTemplates[i];
                if (lootTemplate.entitlementTemplate != null)
                {
                    entitlements.Add(lootTemplate.entitlementTemplate.gameIdGuid);
                }
            }

            return entitlements.ToArray();
        }
    }
}
