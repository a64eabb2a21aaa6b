/*
 * Holds a snapshot of profile data, including assassins, entitlements, missions, quests, event
 * progress and counters, along with lookups over it. The Counters setter builds a new array of new
 * Counter objects, so the snapshot does not share the source array. The entitlement and counter
 * lookups scan entries one by one and return false or 0 when the data was never set.
 * CurrrentRankMissions combines the stored missions with StateManager's current assassin and
 * selected contract heroic rank.
 */
using AcierProtocol;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using System;

namespace Assets.Scripts.UI.State.ProfileManager {
    public class LastProfileData {
        public bool MissionUpdateShownToUse;
        public Assassins Assassins;
        public EntitlementInventory EntitlementInventory;
        public MissionCollection MissionCollection;
        public ProgressionQuests ProgressionQuests;
        public EventsProgress EventsProgress;
        private Counters m_counters;
        public Counters Counters
        {
            get { return m_counters; }
            set
            {
                // Each counter's type ordinal and amount are copied into a freshly allocated
                // Counters.
                Counter[] counters = value.counters;
                m_counters = new Counters();
                m_counters.counters = new Counter[counters.Length];
                for (int i = 0; i < counters.Length; i++)
                {
                    Counter counter = counters[i];
                    m_counters.counters[i] = new Counter(){ECounterTypeOrdinal = counter.ECounterTypeOrdinal,num = counter.num};
                }
            }
        } 

        /// <summary>
        /// Returns null when the current assassin has no missions. Otherwise it returns that
        /// assassin's missions for the selected rank.
        /// </summary>
        public MissionCollection.RankMissions CurrrentRankMissions {
            get {
                UIAssasinId currentAssasinId = StateManager.Instance.ProfileManager.CurrentAssassinId;
                MissionCollection.AssassinMissions assassinMissions = MissionCollection.GetMissionsByAssassin(currentAssasinId);
                if(assassinMissions == null)
                {
                    return null;
                }
                int SelectedRank = StateManager.Instance.MissionSelectionManager.ContractHeroicMissionRank;
                return assassinMissions.GetMissionsByAssassinAndRank(currentAssasinId, SelectedRank);
            }
        }

        

        /// <summary>
        /// Uses an invariant-culture, case-insensitive comparison and returns true at the first
        /// matching entry.
        /// </summary>
        public bool HasEntitlement(string _entitlementGuidStr) {
            if (EntitlementInventory == null) return false;
            for (int i = 0; i < EntitlementInventory.entries.Length; ++i) {
                var entitlement = this.EntitlementInventory.entries[i];
                if (entitlement.gameIdGuid.Equals(_entitlementGuidStr, StringComparison.InvariantCultureIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the amount of the first counter whose ordinal equals the enum's integer value.
        /// It returns 0 if no counter matches or none were set, so a missing counter reads the same
        /// as a zero one.
        /// </summary>
        public long GetCounterAmountByType(ECounterType _type) {
            if (Counters != null) {
                for (int i = 0; i < this.Counters.counters.Length; ++i) {
                    var count = Counters.counters[i];
                    if (count.ECounterTypeOrdinal == (int)_type) {
                        return count.num;
                    }
                }
            }
            return 0; 
        }
    }
}
