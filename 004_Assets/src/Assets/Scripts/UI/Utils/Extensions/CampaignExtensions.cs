/*
 * Queries the campaign catalog: finds campaigns, missions and locations by id, builds lists sorted
 * by sortIndex, and reports unlock state from profile entitlements, shop bundles and local
 * storage. Catalog-level lookups loop over campaigns and call the per-campaign overloads. Those
 * overloads scan each MissionsAtLocation group and match missions by baseName.
 * FixLocalStorageSeenMissionProgression relies on GetSortedMissionList to decide which mission in
 * each campaign comes first. Unlock checks read the StateManager, LocalStorage and Main
 * singletons, so those must exist before any of these methods is called.
 */
using Database;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class CampaignExtensions
    {
        #region Public Methods

        /// <summary>
        /// Scans in catalog order and returns the first campaign whose id equals _campaignId, or
        /// null.
        /// </summary>
        public static CampaignCatalog.Campaign GetCampaignById(this CampaignCatalog _campaigns, string _campaignId)
        {
            foreach (var campaign in _campaigns.campaigns)
            {
				if(campaign.id.Equals(_campaignId))
                {
                    return campaign;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first campaign, in catalog order, that holds a mission whose baseName equals
        /// _missionId, or null.
        /// </summary>
        public static CampaignCatalog.Campaign GetCampaignByMissionId(this CampaignCatalog _campaigns, string _missionId)
        {
            foreach (var campaign in _campaigns.campaigns)
            {
                var mission = GetMissionById(campaign, _missionId);
                if (mission != null)
                {
                    return campaign;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the shop table returns at least one bundle for the campaign's required
        /// entitlements.
        /// </summary>
        public static bool CanUnlockByShopItems( this CampaignCatalog.Campaign _campaign )
        {
            var shopItems = _campaign.GetShopItemsByCampaignId();
            return shopItems.Count > 0;
        }

        public static BBList<ShopBundle> GetShopItemsByCampaignId(this CampaignCatalog.Campaign _campaign)
        {
            var shopTable = State.StateManager.Instance.TemplateManager.ShopTable;
            return shopTable.GetShopBundleByEntitlementsPayout(_campaign.reqEntitlements);
        }

        /// <summary>
        /// Appends the visible campaigns to the caller's list, then sorts that whole list by
        /// sortIndex, including any entries it already held. List.Sort is not stable, so campaigns
        /// with equal sortIndex may come out in any order.
        /// </summary>
        public static void GetSortedCampaigns(this CampaignCatalog _campaigns, ref List<CampaignCatalog.Campaign> _campaignList )
        {
            foreach(CampaignCatalog.Campaign campaign in _campaigns.campaigns )
            {
                if(!campaign.hidden)
                {
                    _campaignList.Add(campaign);
                }
            }
            _campaignList.Sort( ( _campaignA, _campaignB ) => _campaignA.sortIndex.CompareTo( _campaignB.sortIndex ) );
        }

        /// <summary>
        /// Uses the same search as GetCampaignByMissionId, but returns the mission itself instead
        /// of its campaign.
        /// </summary>
        public static MissionInfo GetMissionById(this CampaignCatalog _campaigns, string _missionId )
        {
            foreach(CampaignCatalog.Campaign campaign in _campaigns.campaigns )
            {
                MissionInfo mission = GetMissionById( campaign, _missionId );
                if ( mission != null )
                {
                    return mission;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the location of the group that holds the mission, searching campaigns in catalog
        /// order; null when no campaign has it.
        /// </summary>
        public static LocationSet GetLocationByMissionInfo(this CampaignCatalog _campaigns, string _missionId)
        {
            for (int i = 0; i < _campaigns.campaigns.Length; ++i )
            {
                CampaignCatalog.Campaign campaign = _campaigns.campaigns[i];
                LocationSet mission = GetLocationByMissionInfo(campaign, _missionId);
                if (mission != null)
                {
                    return mission;
                }
            }
            return null;
        }
        /// <summary>
        /// For each campaign, the mission with the lowest sortIndex is marked unlocked in local
        /// storage, and each later tutorial mission is marked both completed and unlocked. Other
        /// missions keep their stored state. A new list for each campaign keeps missions from
        /// different campaigns apart.
        /// </summary>
        public static void FixLocalStorageSeenMissionProgression(this CampaignCatalog _campaigns)
        {
            for(int i = 0; i < _campaigns.campaigns.Length; ++i)
            {
                List<MissionInfo> missions = new List<MissionInfo>();
                GetSortedMissionList(_campaigns.campaigns[i], ref missions);
                for(int j = 0; j < missions.Count; ++j )
                {
                    MissionInfo mission = missions[j];
                    // This case is checked first, so a first mission that is also a tutorial is
                    // only unlocked, not completed.
                    if (j == 0)
                    {
                        LocalStorage.Instance.SetMissionProgressUnlocked(mission.baseName, true);
                    }
                    else if (mission.IsTutorialMission())
                    {
                        LocalStorage.Instance.SetMissionProgressCompleted(mission.baseName, true);
                        LocalStorage.Instance.SetMissionProgressUnlocked(mission.baseName, true);
                    }
                }
            }
        }

        /// <summary>
        /// True only when every required entitlement has been marked shown in local storage; a
        /// campaign with no required entitlements counts as played.
        /// </summary>
        public static bool HasUnlockAnimationBeenPlayed(this CampaignCatalog.Campaign _campaign)
        {
            bool wasAllEntitlementShown = true;
            
            for (int i = 0; i < _campaign.reqEntitlements.Length; ++i)
            {
                if (!LocalStorage.Instance.WasEntitlementShown(_campaign.reqEntitlements[i]))
                {
                    wasAllEntitlementShown = false;
                    break;
                }
            }            

            return wasAllEntitlementShown;
        }

        /// <summary>
        /// The tutorial campaign also needs the tutorials-visible entitlement. Apart from that, a
        /// campaign is unlocked when the profile holds all of its required entitlements.
        /// </summary>
        public static bool IsCampaignUnlocked( this CampaignCatalog.Campaign _campaign )
        {
            if( _campaign.id == TutorialHelper.TutorialCampaignId &&
                !State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement( StaticEntitlementIds.AnimusCampaignVisibleTutorialsGUID ) )
            {
                return false;
            }

            return State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlements( _campaign.reqEntitlements );
        }

        /// <summary>
        /// Resolves the campaign's GUID id to a GameID, then fetches the CampaignDefinition for
        /// that GameID from the game database.
        /// </summary>
        public static CampaignDefinition GetCampaignDefinition(this CampaignCatalog.Campaign _campaign)
        {
			GameID campaignGameId = Main.Instance.GameDB.FindGameIdFromGuid( _campaign.id );
            return Main.Instance.GameDB.GetItem<CampaignDefinition>( campaignGameId );
        }

        /// <summary>
        /// Takes the region from the location of the first mission group; a campaign without
        /// mission groups gives null.
        /// </summary>
        public static RegionDefinition GetRegionDefinitionForCampaign(this CampaignCatalog.Campaign _campaign )
        {
            if (_campaign.missions.Length > 0)
            {
                LocationSet location = _campaign.missions[0].location;
                return location.GetRegionDefinition();
            }

            return null;
        }

        /// <summary>
        /// Flattens all location groups into the caller's list and sorts it by mission sortIndex;
        /// entries already in the list take part in the sort.
        /// </summary>
        public static void GetSortedMissionList(this CampaignCatalog.Campaign _campaign, ref List<MissionInfo> _missionList)
        {
            foreach(MissionsAtLocation missionsAtLocation in _campaign.missions )
            {
                for(int i = 0; i < missionsAtLocation.missions.Length; ++i )
                {
                    _missionList.Add(missionsAtLocation.missions[i]);
                }
            }
            _missionList.Sort( ( _missionInfoA, _missionInfoB ) => _missionInfoA.sortIndex.CompareTo( _missionInfoB.sortIndex ) );
        }

        /// <summary>
        /// Returns the first mission whose baseName equals _missionId, scanning groups in order;
        /// null when none matches.
        /// </summary>
        public static MissionInfo GetMissionById( this CampaignCatalog.Campaign _campaign, string _missionId )
        {
            foreach (MissionsAtLocation missionsAtLocation in _campaign.missions)
            {
                for (int i = 0; i < missionsAtLocation.missions.Length; ++i)
                {
                    MissionInfo mission = missionsAtLocation.missions[i];

                    if(mission.baseName == _missionId )
                    {
                        return mission;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works like GetMissionById, but returns the location of the group that holds the match.
        /// </summary>
        public static LocationSet GetLocationByMissionInfo(this CampaignCatalog.Campaign _campaign, string _missionId)
        {
            foreach (MissionsAtLocation missionsAtLocation in _campaign.missions)
            {
                for (int i = 0; i < missionsAtLocation.missions.Length; ++i)
                {
                    MissionInfo mission = missionsAtLocation.missions[i];

                    if (mission.baseName == _missionId)
                    {
                        return missionsAtLocation.location;
                    }
                }
            }
            return null;
        }
        #endregion Public Methods

    }
}
