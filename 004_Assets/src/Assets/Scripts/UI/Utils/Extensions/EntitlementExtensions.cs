/*
 * Resolves entitlement definitions from GUIDs or GameIDs and answers whether the current profile
 * holds feature, heroic rank and requirement entitlements. The feature checks share one rule
 * through IsProfileAvailable: without an initialized Main, enabled networking and a profile, every
 * feature reads as unlocked. The heroic rank helpers read the rank table from the template manager
 * and test each entry's entitlement against the profile's entitlement manager.
 */
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class EntitlementExtensions
    {
        #region Public Methods

        /// <summary>
        /// Converts the GUID string to a GameID first, then passes it to the GameID overload.
        /// </summary>
        public static EntitlementDefinition GetEntitlementByGUID(this string _guid)
        {
			global::Database.GameID gid = Main.Instance.GameDB.FindGameIdFromGuid( _guid );
            return GetEntitlementByGUID(gid);
        }

        public static EntitlementDefinition GetEntitlementByGUID(this global::Database.GameID _gameID)
        {
            return Main.Instance.GameDB.GetItem<EntitlementDefinition>(_gameID);
        }

        /// <summary>
        /// The conditions short-circuit in order, so the profile is only read once Main is
        /// initialized and networking is enabled.
        /// </summary>
        public static bool IsProfileAvailable()
        {
            return Main.IsInitialized && Main.Instance.IsNetworkEnabled && (State.StateManager.Instance.ProfileManager.Profile != null);
        }

        /// <summary>
        /// Returns true when no profile is available, so without a profile the intro mission counts
        /// as completed.
        /// </summary>
        public static bool HasCompletedIntroMission()
        {
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement( StaticEntitlementIds.CompletedTutorialIntroMission );
        }

        public static bool IsSkillTrainingUnlocked()
        {
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement( StaticEntitlementIds.SkillTreeEntitlementGUID );
        }

        public static bool IsHirelingUnlocked()
        {    
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.HirelingEntitlementGUID);
        }
        public static bool IsEagleVisionUnlocked()
        {    
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EagleVisionEntitlementGUID);
        }

        public static bool AreHidingSpotKillsUnlocked()
        {
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.HidingSpotKillsEntitlementGUID);
        }

        public static bool AreCourtesansUnlocked()
        {    
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.CourtesansEntitlementGUID);
        }

        public static bool AreMonksUnlocked()
        {    
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.MonkEntitlementGUID);
        }

        public static bool IsFusionUnlocked()
        {
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.FusionEntitlementGUID);
        }

        public static bool IsDoctorUnlocked()
        {
            return !IsProfileAvailable() || State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.DoctorEntitlementGUID);
        }

		/// <summary>
		/// Returns the ungranted entry with the lowest rankIdx. When every entry is granted, it
		/// returns the granted entry with the highest rankIdx, and it returns null for a null or
		/// empty array. For example, with ranks 0 to 3 and ranks 0 and 1 granted, the result is
		/// rank 2; with all ranks granted, it is rank 3.
		/// </summary>
		public static HeroicRankMapping.Entry GetNextHeroicRankToUnlock( this HeroicRankMapping.Entry[] _rankMapping )
        {
            HeroicRankMapping.Entry entryToBeUnlocked = null;
            HeroicRankMapping.Entry unlockedEntry = null;
            if( _rankMapping != null && _rankMapping.Length > 0 )
            {
                for( int i = 0; i < _rankMapping.Length; ++i )
                {
                    HeroicRankMapping.Entry entry = _rankMapping[i];
                    if( State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement( entry.entitlement ) )
                    {
                        if( unlockedEntry == null || unlockedEntry.rankIdx < entry.rankIdx )
                        {
                            unlockedEntry = entry;
                        }
                    }
                    else
                    {
                        if(entryToBeUnlocked == null || entryToBeUnlocked.rankIdx > entry.rankIdx)
                        {
                            entryToBeUnlocked = entry;
                        }
                    }
                }
            }
            return entryToBeUnlocked ?? unlockedEntry;
        }

        /// <summary>
        /// Scans from the end and returns the array position, not the rankIdx, of the last granted
        /// entry. It returns 0 when nothing is granted or the array is empty, the same result as
        /// when only the first entry is granted.
        /// </summary>
        public static int GetHighestGrantedRankIndex(this HeroicRankMapping.Entry[] _rankMapping)
        {
            if (_rankMapping != null && _rankMapping.Length > 0)
            {
                for (int i = _rankMapping.Length - 1; i >= 0; --i )
                {
                    HeroicRankMapping.Entry entry = _rankMapping[i];
                    if (State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(entry.entitlement))
                    {
                        return i;
                    }
                }
            }
            return 0;
        }

		/// <summary>
		/// Indexes the template manager's rank table directly; an index at or past its length gives
		/// null.
		/// </summary>
		public static HeroicRankMapping.Entry GetHeroicRankMapping( this int _rankIndex )
        {
            var dict = State.StateManager.Instance.TemplateManager.HeroicRankMapping;
            if( _rankIndex < dict.Length )
            {
                return dict[_rankIndex];   
            }
            return null;
        }

        /// <summary>
        /// An index past the end of the rank table counts as granted; otherwise the profile must
        /// hold that rank's entitlement.
        /// </summary>
        public static bool IsHeroicRankGranted( int _randIndex )
        {
            HeroicRankMapping.Entry heroicRanksDef = GetHeroicRankMapping( _randIndex );
            if( heroicRanksDef == null )
            {
                // treat it as unlocked entry 
                return true;
            }
            return State.StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement( heroicRanksDef.entitlement );
        }

        /// <summary>
        /// True when every required GameID of the definition matches some GUID in _entitlements
        /// after that GUID is resolved through the game database; a definition with no requirements
        /// gives true. Each GUID is resolved again for each requirement, so the cost grows with
        /// both list lengths.
        /// </summary>
        public static bool HasAllRequiredEntitlementInList(this EntitlementDefinition _entitlementDefinition, string[] _entitlements)
        {
            for (int j = 0; j < _entitlementDefinition.RequiredEntitlements.Count; j++)
            {
                global::Database.GameID reqEntGuid = _entitlementDefinition.RequiredEntitlements[j];
                bool found = false;
                for (int i = 0; i < _entitlements.Length; ++i)
                {
                    string entGuid = _entitlements[i];
                    global::Database.GameID gid = Main.Instance.GameDB.FindGameIdFromGuid(entGuid);
                    if (reqEntGuid == gid)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion Public Methods
    }
}
