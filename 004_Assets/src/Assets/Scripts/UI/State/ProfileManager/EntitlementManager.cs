/*
 * Keeps the granted entitlements both as lower-cased GUID strings and as GUID hashes. Both sets
 * are rebuilt together from an entitlement inventory, then queried by string, by hash, or by a
 * list in which every entry must be granted.
 */
using Database;
using SharedBaseLib.Core;
using System.Collections.Generic;

namespace Assets.Scripts.UI.State.ProfileManager {
    public class EntitlementManager {
        private readonly BBHashSet<string> m_grantedEntitlementsGuidString = new BBHashSet<string>();
        private readonly BBHashSet<int> m_grantedEntitlementsGuidHash = new BBHashSet<int>();

        /// <summary>
        /// Both sets are cleared first, so any entitlement missing from the new inventory stops
        /// counting as granted.
        /// </summary>
        public void UpdatGrantedeEntitlements(AcierProtocol.EntitlementInventory _entitlements) {
            m_grantedEntitlementsGuidString.Clear();
            m_grantedEntitlementsGuidHash.Clear();
            for (int i = 0; i < _entitlements.entries.Length; ++i) {
                var entitlement = _entitlements.entries[i];
                var guidStr = entitlement.gameIdGuid;
                m_grantedEntitlementsGuidString.Add(guidStr.ToLower());
                // The hash is computed from the GUID as received, not the lower-cased copy. The
                // string is passed by ref, so it is added to the string set beforehand.
                var hash = GameID.ComputeGuidHash(ref guidStr);
                m_grantedEntitlementsGuidHash.Add(hash);
            }
        }

        /// <summary>
        /// Returns false at the first GUID that is not granted. An empty array returns true.
        /// </summary>
        public bool HasEntitlements(string[] _entitlements) {
            for (int i = 0; i < _entitlements.Length; ++i) {
                if (HasEntitlement(_entitlements[i]) == false) return false;
            }
            return true;
        }

        public bool HasEntitlements(List<GameID> _entitlements) {
            for (int i = 0; i < _entitlements.Count; ++i) {
                if (HasEntitlement(_entitlements[i].Guid) == false) return false;
            }
            return true;
        }


        /// <summary>
        /// Lower-casing the input makes the match case-insensitive against the stored lower-cased
        /// strings, so "ABC" matches a stored "abc".
        /// </summary>
        public bool HasEntitlement(string _entitlementGuidStr) {
            return m_grantedEntitlementsGuidString.Contains(_entitlementGuidStr.ToLower());
        }


        /// <summary>
        /// Matches only hashes produced by GameID.ComputeGuidHash during the update.
        /// </summary>
        public bool HasEntitlement(int _entitlementGuidHash) {
            return m_grantedEntitlementsGuidHash.Contains(_entitlementGuidHash);

        }
    }
}
