/*
 * Extension methods that find and compare missions in a MissionCollection, which groups missions
 * by assassin and then by rank index. Lookups walk assassinMissions, then each assassin's
 * rankMissions, then the mission arrays, and stop at the first hit. Checking whether a story
 * mission was won before uses the reward mapping from MissionInfoExtensions together with the
 * profile data saved before the mission.
 */
using System;
using AcierProtocol;
using System.Collections.Generic;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Utils.Extensions
{
    using Mission = AcierProtocol.Mission;
    /// <summary>
    /// Extensions on missions
    /// </summary>
    public static class MissionsExtensions
    {
        #region Public Methods

        /// <summary>
        /// Two rank groups are equal when they share rankIdx, hold the same number of missions and
        /// compare pairwise in order with !=. Order matters, so the same missions in a different
        /// order compare unequal.
        /// </summary>
        public static bool IsEqual(this MissionCollection.RankMissions _rankMissions, MissionCollection.RankMissions _otherRankMissions)
        {
            if (_rankMissions.rankIdx == _otherRankMissions.rankIdx)
            {
                int missionCount = _rankMissions.missions.Length;
                if (missionCount == _otherRankMissions.missions.Length)
                {
                    for (int i = 0; i < missionCount; ++i)
                    {
                        if (_rankMissions.missions[i] != _otherRankMissions.missions[i])
                        {
                            return false;
                        }
                    }

                    return true;
                }

            }

            return false;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so repeated calls add up missions from
        /// several ranks.
        /// </summary>
        public static void GetMissionsByHeroicRank(this MissionCollection.RankMissions _rankMissions, ref List<Mission> _missionList)
        {
            for (int i = 0; i < _rankMissions.missions.Length; ++i)
            {
                _missionList.Add(_rankMissions.missions[i]);
            }
        }

        public static Mission GetMissionByID(this MissionCollection.RankMissions _rankMissions, string _missionId)
        {
            if (_rankMissions != null)
            {
                // The id comparison ignores case by lowering both sides. A null rank group gives
                // null before any search.
                return AcierProtocolExtensions.Find<Mission>(_rankMissions.missions, x => x.id.ToLower() == _missionId.ToLower());
            }
            else
            {
                return null;
            }
        }

        public static Mission GetMissionByBaseName(this MissionCollection.RankMissions _rankMissions, string _baseName)
        {
            if (_rankMissions != null)
            {
                // Same as the id lookup, but compares baseName, also ignoring case.
                return AcierProtocolExtensions.Find<Mission>(_rankMissions.missions, x => x.baseName.ToLower() == _baseName.ToLower());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// True only for an id that matches exactly, case included, in any rank of any assassin. A
        /// null or empty id, a null collection or a collection without assassin missions gives
        /// false.
        /// </summary>
        public static bool IsValidMissionId(this MissionCollection _missionCollection, string _missionId)
        {
            if (!string.IsNullOrEmpty(_missionId) && _missionCollection != null && _missionCollection.assassinMissions != null)
            {
                for (int i = 0; i < _missionCollection.assassinMissions.Length; i++)
                {
                    MissionCollection.AssassinMissions assassinMission = _missionCollection.assassinMissions[i];
					
                    for (int j = 0; j < assassinMission.rankMissions.Length; j++)
                    {
                        Mission[] missions = assassinMission.rankMissions[j].missions;
						
                        for (int k = 0; k < missions.Length; k++)
                        {
                            if (missions[k].id == _missionId)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the id of the first mission in the first non-empty rank group, walking assassins
        /// and then ranks in array order. Returns string.Empty when there is none.
        /// </summary>
        public static string GetFirstAvailableMissionFromCollection(this MissionCollection _missionCollection)
        {
            if (_missionCollection != null && _missionCollection.assassinMissions != null)
            {
                for (int i = 0; i < _missionCollection.assassinMissions.Length; i++)
                {
                    MissionCollection.AssassinMissions assassinMission = _missionCollection.assassinMissions[i];
					
                    for (int j = 0; j < assassinMission.rankMissions.Length; j++)
                    {
                        Mission[] missions = assassinMission.rankMissions[j].missions;
						
                        if (missions.Length > 0)
                        {
                            return missions[0].id;
                        }
                    }
                }
            }

            return string.Empty;
        }

        public static MissionCollection.AssassinMissions GetMissionsByAssassin(this MissionCollection _missionCollection, string _assassinId)
        {
            // Picks the assassin group whose assassinId equals the given id exactly, case
            // included.
            return AcierProtocolExtensions.Find<MissionCollection.AssassinMissions>(_missionCollection.assassinMissions, x => x.assassinId == _assassinId);
        }

        public static MissionCollection.RankMissions GetMissionsByAssassinAndRank(this MissionCollection.AssassinMissions _assassinMissions, string _assassinId, int _rank)
        {
            // Searches only the rank groups of the assassin group it is called on, matching
            // rankIdx to the given rank.
            return AcierProtocolExtensions.Find<MissionCollection.RankMissions>(_assassinMissions.rankMissions, x => x.rankIdx == _rank);
        }

        /// <summary>
        /// Checks the profile's LastProfileDataBeforeMission, not its current data, for any
        /// entitlement granted by the mission's completion rewards at any rank.
        /// </summary>
        public static bool HasStoryMissionBeenWonBefore(string _baseName)
        {
            bool hasBeenWon = false;
            ProfileManager profile = StateManager.Instance.ProfileManager;

            StoryMissionRewardMapping.Entry reward = MissionInfoExtensions.GetMissionReward(_baseName);
            if (reward != null)
            {
                // The flag in the loop condition ends the outer loop once the inner break has
                // found a held entitlement. No reward entry means false.
                for (int i = 0; i < reward.completionRewards.Length && hasBeenWon == false; i++)
                {
                    StoryMissionRewardMapping.Entry.RankEntry rank = reward.completionRewards[i];

                    for (int j = 0; j < rank.lootTemplates.Length; j++)
                    {
                        LootTemplate lootTemp = rank.lootTemplates[j];
                        if (lootTemp.entitlementTemplate != null
                            && profile.LastProfileDataBeforeMission.HasEntitlement(lootTemp.entitlementTemplate.gameIdGuid))
                        {
                            hasBeenWon = true;
                            break;
                        }
                    }
                }
            }
            return hasBeenWon;
        }

        #endregion
    }
}
