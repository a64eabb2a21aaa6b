/*
 * Looks up what the next assassin slot purchase costs, using a mapping from purchase indexes to
 * resource lists, and picks one resource type to show for that purchase.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class AassassinSlotCostsMappingExtensions
    {
        #region Public Methods

        /// <summary>
        /// Returns the resources of the first entry whose purchaseIndex equals _index, or an empty
        /// array when no entry matches.
        /// </summary>
        public static Resource[] GetCost(this AssassinSlotCostsMapping _mapping, int _index)
        {
            var entries = _mapping.entries;
            for (var i = 0; i < entries.Length; i++)
            {
                if (entries[i].purchaseIndex == _index)
                {
                    return entries[i].costs.resources;
                }
            }
            return new Resource[0];
        }

        public static EResourceType GetFirstAvailableResourceCostType(this AssassinSlotCostsMapping _mapping, UserProfile _profile)
        {
            var purchaseCount = _profile.GetCounterAmountByType(ECounterType.BoughtAssassinSlots);
            // The number of slots already bought is the index of the next purchase; for example,
            // two bought slots select the entry with purchaseIndex 2.
            var resource = _mapping.GetCost((int)purchaseCount);
            Array.Sort(resource, UIUtil.SortResourcesByType);
            if (resource.Length > 0)
            {
                return resource[0].type;
            }
            return EResourceType.SoftCurrency;
        }
        #endregion Public Methods
    }
}
