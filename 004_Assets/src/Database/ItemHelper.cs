/*
 * Turns a GameID into a scene object. An item definition is instantiated from its prefab, and
 * weapons get per-renderer LOD culling plus the "Weapon" tag. An effect package is spawned through
 * EffectHelper. Any other entry gives null.
 */
using System;
using Database;
using UnityEngine;

namespace Database {
    public static class ItemHelper {
        public const string c_WeaponTag = "Weapon";
        /// <summary>
        /// Both checks compare exact runtime types, so a subclass of ItemDef or EffectPackage falls
        /// through. A missing entry also returns null. _nameAndTag is passed on to CreateItem,
        /// which does not use it.
        /// </summary>
        public static GameObject CreateItemOrEffectFromDB(GameID _gameID, string _nameAndTag = null) {
            var entry = Main.Instance.GameDB.GetItem<DBEntry>(_gameID);
            if (entry != null) {
                if (entry.GetType() == typeof(ItemDef)) {
                    return CreateItem((ItemDef)entry, _nameAndTag);
                }

                if (entry.GetType() == typeof(EffectPackage)) {
                    return EffectHelper.SpawnEffectInWorld(_gameID);
                }
            }

            return null;
        }

        public static GameObject CreateItem(ItemDef _def, string _nameAndTag = null) {
            GameObject go = UnityEngine.Object.Instantiate(_def.ItemPrefab.AccessObject<UnityEngine.Object>()) as GameObject;

            if (_def.ItemType == ItemDef.EItemType.Weapon) {
                // A weapon is culled once its on-screen height drops below 5% of the screen.
                SetupLOD(go, 0.05f);
                go.tag = c_WeaponTag;
            }

            return go;
        }

        /// <summary>
        /// Each renderer gets its own LODGroup with a single LOD, so it disappears when its height
        /// relative to the screen falls below _cullDistance.
        /// </summary>
        public static void SetupLOD(GameObject _go, float _cullDistance) {
            Renderer[] renderers = _go.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers) {
                LODGroup lodGroup = renderer.gameObject.AddComponent<LODGroup>();
                LOD[] lods = new LOD[1];
                lods[0].renderers = new Renderer[] { renderer };
                lods[0].screenRelativeTransitionHeight = _cullDistance;
                lodGroup.SetLODS(lods);
            }
        }
    }
}
