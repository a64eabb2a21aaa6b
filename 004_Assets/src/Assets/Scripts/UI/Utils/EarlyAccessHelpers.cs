/*
 * Answers lock and unlock questions for an era, region and mood location from RegionDefinition
 * entries in the game database, which are cached in a static list on first use.
 * IsLockedByDefinition is the check that most helpers build on, and GetFirstUnlockCost goes
 * through GetUnlockCosts. GetMapping instead searches the template manager's location unlock
 * mappings.
 */
using SolraDor.Utils;
using Assets.Scripts.Database;
using Assets.Scripts.UI.State;
using AcierProtocol;
using System.Collections.Generic;
using Database;

namespace Assets.Scripts.UI.Utils
{
    public static class EarlyAccessHelpers
    {
        /// <summary>
        /// Filled lazily by RegionDefs and never refreshed, so region definitions loaded later are
        /// not seen.
        /// </summary>
        private static List<KeyValuePair<GameID, DBEntry>> m_regionDef;

        private static List<KeyValuePair<GameID, DBEntry>> RegionDefs
        {
            get
            {
                // The first access requires Main.Instance.GameDB to be ready; later accesses reuse
                // the cached list.
                return m_regionDef ?? (m_regionDef = Main.Instance.GameDB.GetItems<RegionDefinition>());
            }
        }

        public static bool IsLockedByDefinition(EEra _era, ERegion _region, EMood _mood)
        {
            // Linear scan that stops at the first matching locked definition, so duplicate
            // definitions for a location count as locked if any one of them is locked.
            foreach (KeyValuePair<GameID, DBEntry> regionDef in RegionDefs)
            {
                // Entries that are not RegionDefinition become null through the as cast and are
                // skipped.
                RegionDefinition regionDefinition = regionDef.Value as RegionDefinition;
                if (regionDefinition != null && regionDefinition.Age == _era && regionDefinition.Region == _region && regionDefinition.Mood == _mood && regionDefinition.Locked)
                {
                    return true;
                }
            }
            return false;
        }

        public static EResourceType GetFirstUnlockCost(EEra _era, ERegion _region, EMood _mood)
        {
            Resources unlockCosts = GetUnlockCosts(_era, _region, _mood);
            // Null or empty costs fall through to SoftCurrency.
            if (unlockCosts != null && unlockCosts.resources.Length > 0)
            {
                // Sorts the cost array in place with UIUtil.SortResourcesByType, so element 0 is
                // the type that this comparer orders first.
                System.Array.Sort(unlockCosts.resources, UIUtil.SortResourcesByType);
                return unlockCosts.resources[0].type;
            }
            return EResourceType.SoftCurrency;
        }

        public static LocationUnlockMappings.Entry GetMapping(EEra _era, ERegion _region, EMood _mood)
        {
            // Searches the template manager's unlock mapping entries for one whose location
            // matches era, region and mood together.
            LocationUnlockMappings.Entry entry = AcierProtocolExtensions.Find(Singleton<StateManager>.Instance.TemplateManager.LocationUnlockMappings.entries, (LocationUnlockMappings.Entry x) => x.location.era == _era && x.location.region == _region && x.location.mood == _mood);
            return entry;
        }

        public static bool VisibleToUser(EEra _era, ERegion _region, EMood _mood)
        {
            if (!IsLockedByDefinition(_era, _region, _mood))
            {
                return true;
            }
            return true;
        }

        public static bool EarlyAccessActive(EEra _era, ERegion _region, EMood _mood)
        {
            if (IsLockedByDefinition(_era, _region, _mood))
            {
                return false;
            }
            return false;
        }

        public static Resources GetUnlockCosts(EEra _era, ERegion _region, EMood _mood)
        {
            if (IsLockedByDefinition(_era, _region, _mood))
            {
                return new Resources();
            }
            return null;
        }

        /// <summary>
        /// This is the inverse of IsLockedByDefinition: a location with no locked definition counts
        /// as unlocked.
        /// </summary>
        public static bool UnlockedByUser(EEra _era, ERegion _region, EMood _mood)
        {
            if (IsLockedByDefinition(_era, _region, _mood))
            {
                return false;
            }
            return true;
        }

        public enum EEarlyAccesFlowState
        {
            Invalid,
            Inactive,
            EarlyAccess,
            Locked,
            Available,
            ComingSoon
        }
    }
}
