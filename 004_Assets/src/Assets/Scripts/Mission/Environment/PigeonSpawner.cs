/*
 * Places one pigeon prefab instance on every locator found under a fixed scene path. The previous
 * batch is destroyed before new ones are placed. OnMissionLoaded runs the whole flow: it clears
 * the static list, loads the prefab from the game database, collects locators recursively and then
 * instantiates one pigeon per locator and parents it there. The static list is the only state
 * shared between calls, so pigeons stay in the scene until the next call.
 */
using Assets.Scripts.Mission;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Mission.Environment
{
    /// <summary>
    /// Used to spawn NPC pigeons.
    /// </summary>
    public static class PigeonSpawner
    {
        /// <summary>
        /// Holds the spawned pigeons to delete when finishing the level.
        /// </summary>
        private static BBList<GameObject> m_vSpawnedPigeons = new BBList<GameObject>();

        /// <summary>
        /// Collects the locators where the pigeons need to be spawned.
        /// </summary>
        private static void CollectLocators(Transform _root, BBList<Transform> _data)
        {
            // Reading .transform on a Transform returns that same Transform, so tr is _root
            // itself.
            Transform tr = _root.transform;
            for (int i = 0, max = tr.childCount; max > i; i++)
            {
                Transform trChild = tr.GetChild(i);
                // Recursion stops at a match: a child whose name contains "Pigeon"
                // (case-sensitive) is collected and its own children are never searched, so for
                // Birds/Group/PigeonA/PigeonB only PigeonA is collected.
                if (trChild.name.Contains("Pigeon"))
                {
                    _data.Add(trChild);
                }
                else if (trChild.childCount > 0)
                {
                    CollectLocators(trChild, _data);
                }
            }
        }

        /// <summary>
        /// Spawn/planned updates should be done here.
        /// </summary>
        public static void OnMissionLoaded()
        {
            //Destroys existing spawned pigeons.
            for (int i = 0; i < m_vSpawnedPigeons.Count; i++)
            {
                Object.Destroy(m_vSpawnedPigeons[i].gameObject);
            }
            m_vSpawnedPigeons.Clear();

            //Fetch pigeon prefab.
            ItemDef itemDef = Main.Instance.GameDB.GetItem<ItemDef>(Singleton<GlobalGameIDs>.Instance.m_envInPigeonTrigger);
            Object objPigeon = itemDef.ItemPrefab.GetObject<Object>();

            //Fetch locators.
            BBList<Transform> vLocators = new BBList<Transform>();
            GameObject goLocators = GameObject.Find("EnvScenario/MoodScenario/Birds");
            // If the path is missing, no locators are collected and no pigeons spawn, but the
            // previous batch has already been destroyed above.
            if (goLocators != null)
            {
                CollectLocators(goLocators.transform, vLocators);
            }

            //Spawn locators.
            for (int i = 0; i < vLocators.Count; i++)
            {
                Transform trLocator = vLocators[i];
                GameObject goPigeon = Object.Instantiate(objPigeon) as GameObject;
                // The instance is recorded before the null check, so the list holds one entry per
                // locator.
                m_vSpawnedPigeons.Add(goPigeon);
                if (goPigeon != null)
                {
                    ItemHelper.SetupLOD(goPigeon, 0.05f);

                    //Customize the pigeons' lighting probes.
                    GameObject goAnimal = goPigeon.FindChildByName("animal_pigeon");
                    Rendering.ConfigureLightProbes(goAnimal);                        

                    Transform trPigeon = goPigeon.transform;
                    // The parent is set before the local values, so zero position, identity
                    // rotation and unit scale are relative to the locator and put the pigeon
                    // exactly on it; the Vector4 values convert implicitly to Vector3, dropping w.
                    trPigeon.parent = trLocator;
                    trPigeon.localPosition = Vector4.zero;
                    trPigeon.localRotation = Quaternion.identity;
                    trPigeon.localScale = Vector4.one;
                }
            }
        }
    }
}
