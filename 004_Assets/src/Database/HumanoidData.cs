/*
 * Sets up one prefab record per character type and, on each scene load, fills caches of prefabs,
 * materials and meshes that character spawning reads from. The static constructor builds the Data
 * table, and OnSceneLoad rebuilds it, preloads the player, courtesan, doctor and crowd/enemy
 * prefabs, then walks every HumanoidDef in the game database to cache its body, head and accessory
 * materials under CRC32 keys of their lowercased names. OnSceneUnload tears all of this down so
 * that the next OnSceneLoad runs the full sequence again. HumanoidInfo resolves and instantiates
 * prefabs through the shared game-object cache, and HumanoidMeshCache stores meshes by name.
 */
using System;
using System.Collections.Generic;
using Database;
using Humanoids;
using FensaZa.AssetBundles;
using AssetBundleData;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Utils;
using UnityEngine;

namespace Database
{
    /// <summary>
    /// Loads main character materials
    /// </summary>
    [ExecuteInEditMode]
    public static class HumanoidData
    {
        /// <summary>
        /// Combined, the three constants give "Assets/RuntimeAssets/Character/Atlases" and
        /// "Assets/RuntimeAssets/Character/Atlases/Materials".
        /// </summary>
        public const string CharacterAtlasFolderInAssets = "/RuntimeAssets/Character/Atlases";
        public const string CharacterAtlasFolder = "Assets" + HumanoidData.CharacterAtlasFolderInAssets;
        public const string CharacterAtlasMaterialFolder = HumanoidData.CharacterAtlasFolder + "/Materials";

        /// <summary>
        /// Set at the end of OnSceneLoad and cleared by OnSceneUnload; it gates both so that each
        /// runs at most once per load/unload cycle.
        /// </summary>
        private static bool ms_Initialized;
        private static bool ms_Preloaded;
        /// <summary>
        /// Holds the era passed to the last OnSceneLoad, after America has been mapped to
        /// Caribbean.
        /// </summary>
        private static AcierProtocol.EEra ms_PreloadedEra = AcierProtocol.EEra.EEra_None;
        /// <summary>
        /// Created by OnSceneLoad and set to null by OnSceneUnload, so mesh caching only works
        /// between the two calls.
        /// </summary>
        private static HumanoidMeshCache ms_MeshCache;
        /// <summary>
        /// Keyed by StringCRC32.ComputeLowerCase of a material name, so lookups ignore case; the
        /// first material stored under a key is kept.
        /// </summary>
        private static BBDictionary<uint, Material> ms_OverrideMatCache;

        #region static constructor

        /// <summary>
        /// The static constructor runs on first use of the class, so the GlobalGameIDs singleton
        /// must already be able to supply the animator ids at that point.
        /// </summary>
        static HumanoidData()
        {
            Initialize();
        }

        #endregion

        #region Public Getter/Setters
        
        public static HumanoidInfo[] Data { get; private set; }

        #endregion

        #region Private Functions
        
        //////////////////////////////////////////////////////////////////////////
        // This is the static data info for the humanoids
        //////////////////////////////////////////////////////////////////////////
        private static void Initialize()
        {
            // Each enum value gets its own slot, and every slot is created before any init call so
            // that GetInfo never returns a missing entry.
            int[] values = (int[])Enum.GetValues(typeof(HumanoidDef.ECharType));
            Data = new HumanoidInfo[values.Length];

            int len = values.Length;
            Data = new HumanoidInfo[len];

            for (int k = 0; k < len; ++k )
            {
                Data[k] = new HumanoidInfo();
            }
            
            for (int k = 0; k < len; ++k)
            {
                // Each branch only sets the animator prefab id; SpecialNPC goes through
                // InitDataEnemy and so shares the enemy animator.
                switch ((HumanoidDef.ECharType)values[k])
                {
                    case HumanoidDef.ECharType.Player:
                        InitDataPlayer(GetInfo((HumanoidDef.ECharType)values[k]));
                        break;

                    case HumanoidDef.ECharType.Enemy:
                        InitDataEnemy(GetInfo((HumanoidDef.ECharType)values[k]));
                        break;

                    case HumanoidDef.ECharType.Male:
                        InitDataMale(GetInfo((HumanoidDef.ECharType)values[k]));
                        break;

                    case HumanoidDef.ECharType.Female:
                        InitDataFemale(GetInfo((HumanoidDef.ECharType)values[k]));
                        break;

                    case HumanoidDef.ECharType.Doctor:
                        InitDataDoctor(GetInfo((HumanoidDef.ECharType)values[k]));
                        break;

                    case HumanoidDef.ECharType.Courtesan:
                        InitDataCourtesan(GetInfo((HumanoidDef.ECharType)values[k]));
                        break;

                    case HumanoidDef.ECharType.SpecialNPC:
                        InitDataEnemy(GetInfo((HumanoidDef.ECharType)values[k]));
                        break;
                }
            }
        }

        /// <summary>
        /// The slot index comes from this switch rather than the enum's numeric value, so Doctor
        /// (enum 5) uses Data[4] and Courtesan (enum 4) uses Data[5]; Initialize also fills slots
        /// through this method, so both stay in step. Any value not listed returns null.
        /// </summary>
        public static HumanoidInfo GetInfo(HumanoidDef.ECharType _type)
        {
            switch (_type)
            {
                case HumanoidDef.ECharType.Player: return Data[0];
                case HumanoidDef.ECharType.Enemy: return Data[1];
                case HumanoidDef.ECharType.Male: return Data[2];
                case HumanoidDef.ECharType.Female: return Data[3];
                case HumanoidDef.ECharType.Doctor: return Data[4];
                case HumanoidDef.ECharType.Courtesan: return Data[5];
                case HumanoidDef.ECharType.SpecialNPC: return Data[6];
            }
            return null;
        }

        /// <summary>
        /// Clears the pre-loaded data.
        /// </summary>
        public static void ClearAllPreloads()
        {

            // Data is set to null afterwards, so GetInfo must not be called until Initialize runs
            // again, which OnSceneLoad does.
            int[] values = (int[])Enum.GetValues(typeof(HumanoidDef.ECharType));
            foreach (int value in values)
            {
                HumanoidData.GetInfo((HumanoidDef.ECharType)value).ClearPreloads();
            }

            HumanoidFactoryHelpers.ClearGoCache();
         
            Data = null;
        }

        /// <summary>
        /// Loads the prefab of the given animator definition and adds it to the shared game-object
        /// cache under that id, so a later HumanoidInfo.GetPrefab with the same id skips the
        /// database load.
        /// </summary>
        public static void PreloadAdditionalPrefab(GameID _animatorPrefab)
        {
            Assets.Scripts.Database.AnimatorDef animatorDef = Main.SafeGameDb.GetItem<Assets.Scripts.Database.AnimatorDef>(_animatorPrefab);
            GameObject prefab = animatorDef.AnimatorPrefab.GetObject<GameObject>();
            HumanoidFactoryHelpers.AddGoToCache(_animatorPrefab, prefab);
        }

        /// <summary>
        /// Only the first call after start-up or after OnSceneUnload does any work; later calls
        /// return at once until an unload resets ms_Initialized.
        /// </summary>
        public static void OnSceneLoad(AcierProtocol.EEra _era)
        {
            if (!HumanoidData.ms_Initialized)
            {
                HumanoidData.ms_Preloaded = true;

                // America reuses the Caribbean assets, so the cached era and every era check below
                // use Caribbean.
                if (_era == AcierProtocol.EEra.America)
                {
                    _era = AcierProtocol.EEra.Caribbean;
                }

                HumanoidData.ms_PreloadedEra = _era;

                // AnimationMain must exist before PreloadPrefab, which calls its Instance, and
                // Initialize must run first because ClearAllPreloads may have nulled Data.
                SolraDor.Utils.Singleton<AnimationMain>.Initialize();
                HumanoidData.Initialize();
                HumanoidData.GetInfo(HumanoidDef.ECharType.Player).PreloadPrefab();

                // Both caches are created before the material preloads below, which add to
                // ms_OverrideMatCache.
                HumanoidData.ms_MeshCache = new HumanoidMeshCache();
                ms_OverrideMatCache = new BBDictionary<uint, Material>();

                // With no era, only the player prefab is preloaded and the material cache stays
                // empty.
                if (_era != AcierProtocol.EEra.EEra_None) 
                {
                    GameDB instance = Main.SafeGameDb;
                    HumanoidDef _female = instance.GetItem<HumanoidDef>(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_femaleCrowd);
                    HumanoidDef _male = instance.GetItem<HumanoidDef>(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_maleCrowd);
                    HumanoidDef _enemy = instance.GetItem<HumanoidDef>(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_enemy);
                
                    // Preload Courtesan prefab
                    HumanoidData.GetInfo(HumanoidDef.ECharType.Courtesan).PreloadPrefab();

                    HumanoidData.GetInfo(HumanoidDef.ECharType.Doctor).PreloadPrefab();

                    // Preload currently only caches the prefab; the bundle, atlas page and era
                    // arguments are not used by it. SpecialNPC is given the enemy's bundle and
                    // atlas page.
                    HumanoidData.GetInfo(HumanoidDef.ECharType.Female).Preload(_female.AssetBundleInfo, HumanoidDef.EAtlasPage.Female, _era);
                    HumanoidData.GetInfo(HumanoidDef.ECharType.Male).Preload(_male.AssetBundleInfo, HumanoidDef.EAtlasPage.Male, _era);
                    HumanoidData.GetInfo(HumanoidDef.ECharType.Enemy).Preload(_enemy.AssetBundleInfo, HumanoidDef.EAtlasPage.Enemy, _era);
                    HumanoidData.GetInfo(HumanoidDef.ECharType.SpecialNPC).Preload(_enemy.AssetBundleInfo, HumanoidDef.EAtlasPage.Enemy, _era);
                
                    // iterate and preload bodyy materials
                    BBDictionary<GameID, DBEntry> humanoids = instance.GetSubDB(typeof(HumanoidDef)).Data;
                    // Only humanoids that use a body atlas page and whose Age includes the loaded
                    // era have their materials cached.
                    foreach (GameID key in humanoids.Keys)
                    {
                        HumanoidDef hd = humanoids[key] as HumanoidDef;
                        if (hd != null)
                        {
                            if (hd.AtlasPage != HumanoidDef.EAtlasPage.None && Era.Contains(hd.Age, _era))
                            {
                                PreloadBodyMaterials(hd);
                                PreloadHeadMaterials(hd);
                                PreloadAccessoryMaterials(hd);
                            }
                        }
                    }
                }

                ms_Initialized = true;
            }
        }

        /// <summary>
        /// Accessory materials are loaded from the accessory definition's own asset bundle using
        /// the lowercased name, and are keyed by the CRC of that name.
        /// </summary>
        private static void PreloadAccessoryMaterials(HumanoidDef hd)
        {
            //accessory materials
            AccessoryDef accDef = hd.GetAccessoryDef();
            if (accDef != null)
            {
                foreach(string accMaterialStr in accDef.AccessoryMaterials)
                {
                    Material mat = LookupMaterial(accDef, accMaterialStr.ToLower());
                    uint key = StringCRC32.ComputeLowerCase(accMaterialStr);
                    // A material that fails to load is skipped, and an existing key is never
                    // overwritten.
                    if (mat != null && !ms_OverrideMatCache.ContainsKey(key))
                    {
                        ms_OverrideMatCache.Add(key, mat);
                    }
                }               
            }
        }

        /// <summary>
        /// Heads are only cached for humanoids that pick head materials at random and have a Head
        /// id set.
        /// </summary>
        private static void PreloadHeadMaterials(HumanoidDef hd)
        {
            if (hd.RandomHeadMaterial && hd.Head != null)
            {
                HeadDef headDef = Main.SafeGameDb.GetItem<HeadDef>(hd.Head);
                if (headDef != null)
                {
                    // add head materials
                    int numMaterials = headDef.MaterialVariations.Count;
                    for (int j = 0; j < numMaterials; ++j)
                    {
                        // The helper's result is ignored here; only the cache side effect matters.
                        PreloadMaterialHelper(headDef.MaterialVariations[j].Material.GetObject<Material>(), hd);
                    }
                }
            }
        }

        /// <summary>
        /// Each listed atlas material is loaded by its lowercased name from the humanoid's bundle
        /// and stored under the CRC of that name.
        /// </summary>
        private static void PreloadBodyMaterials(HumanoidDef hd)
        {
            foreach (string matName in hd.BodyAtlasMaterials)
            {
                Material mat = LookupMaterial(hd, matName.ToLower());
                uint key = StringCRC32.ComputeLowerCase(matName);
                if (mat != null && !ms_OverrideMatCache.ContainsKey(key))
                {
                    ms_OverrideMatCache.Add(key, mat);
                }
            }
        }

        /// <summary>
        /// Builds an override name from the material, the atlas page and the fixed age, then loads
        /// that name from the humanoid's bundle, not the head's. It returns the name only when the
        /// load fails, and an empty string when the material was cached, was already present, or
        /// the name was empty.
        /// </summary>
        private static string PreloadMaterialHelper(Material _mat, HumanoidDef _hd)
        {
            string name = HumanoidFactoryHelpers.MaterialOverrideSafeName(_mat, _hd.AtlasPage, EnumExtensions.Fix(_hd.Age));
            uint key = StringCRC32.ComputeLowerCase(name);
            if (!string.IsNullOrEmpty(name) && 
                !ms_OverrideMatCache.ContainsKey(key))
            {
                Material _mat2 = LookupMaterial(_hd, name);
                if (_mat2 != null)
                {
                    ms_OverrideMatCache.Add(key, _mat2);
                }
                else
                {
                    return name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The material is looked up through AssetBundleManager in the bundle that the entry was
        /// defined in.
        /// </summary>
        private static Material LookupMaterial(DBEntry _dbe, string _materialName)
        {
            AssetBundleInfo assetBundle = _dbe.AssetBundleInfo;
           return AssetBundleManager.Instance.LoadAsset<Material>(assetBundle, _materialName);
        }

        /// <summary>
        /// Releases the static system resources.
        /// </summary>
        public static void OnSceneUnload()
        {
            // Shuts down AnimationMain, clears Data and the game-object cache, and drops both
            // caches. The mesh cache is released without HumanoidMeshCache.Clear, so its meshes
            // are not destroyed here.
            if (HumanoidData.ms_Initialized)
            {
                SolraDor.Utils.Singleton<AnimationMain>.Shutdown();
                HumanoidData.ClearAllPreloads();
                HumanoidData.ms_MeshCache = null;
                HumanoidData.ms_Initialized = false;
                ms_OverrideMatCache = null;
                HumanoidData.ms_Preloaded = false;
            }
        }



        #endregion

        #region Mesh Cache

        /// <summary>
        /// Relies on OnSceneLoad having created ms_MeshCache.
        /// </summary>
        public static Mesh FindCachedMesh(string _name)
        {
            return ms_MeshCache.Find(_name);
        }

        /// <summary>
        /// Calls made before OnSceneLoad or after OnSceneUnload are ignored.
        /// </summary>
        public static void AddMeshToCache(string _name, Mesh _mesh)
        {
            if( ms_MeshCache != null)
            { 
                ms_MeshCache.Add(_name, _mesh);
            }
        }
        #endregion

        #region Override Material Cache
        /// <summary>
        /// The name is hashed the same way as the stored keys, so "Body_A" and "body_a" find the
        /// same entry.
        /// </summary>
        public static bool TryFindMaterial(string _name, out Material _outMat)
        {
             return ms_OverrideMatCache.TryGetValue(StringCRC32.ComputeLowerCase(_name), out _outMat);
        }
        #endregion

        public static bool Preloaded
        {
            get { return ms_Preloaded; }
        }

        public static AcierProtocol.EEra PreloadedEra
        {
            get { return ms_PreloadedEra; }
        }

        #region Character Config

        //Animus
        private static void InitDataPlayer(HumanoidInfo _info)
        {
            // The player uses its own animator prefab id, taken from GlobalGameIDs.
            _info.GamePrefabGameID = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorPlayer;
        }

        //Courtesan, Doctor, Female, Male, Enemy

        private static void InitDataCourtesan(HumanoidInfo _info)
        {
            _info.GamePrefabGameID = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorCourtesan;
        }

        private static void InitDataDoctor(HumanoidInfo _info)
        {
            _info.GamePrefabGameID = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorDoctor;
        }

        private static void InitDataFemale(HumanoidInfo _info)
        {
            _info.GamePrefabGameID = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorFemale;
        }

        private static void InitDataMale(HumanoidInfo _info)
        {
            // Forwards to the overload that takes an explicit prefab id.
            InitDataMale(_info, SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorMale);
        }
        private static void InitDataMale(HumanoidInfo _info, GameID animusPrefabGameId)
        {
            _info.GamePrefabGameID = animusPrefabGameId;
        }

        private static void InitDataEnemy(HumanoidInfo _info)
        {
            _info.GamePrefabGameID = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_animatorEnemy;
        }

        #endregion

        #region internal helpers

        /// <summary>
        /// Gets whether the initialized function has been called.
        /// </summary>
        internal static bool IsInitialized
        {
            get
            {
                return ms_Initialized;
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds the prefab information of one character type.
    /// </summary>
    public class HumanoidInfo
    {
        /// <summary>
        /// The animator definition used to spawn this character type.
        /// </summary>
        public GameID GamePrefabGameID;

        /// <summary>
        /// Initializes a new instance of the HumanoidInfo class.
        /// </summary>
        public HumanoidInfo()
        {
        }

        /// <summary>
        /// Instantiates the character prefab, loading and caching it if needed.
        /// </summary>
        /// <param name="_overridePrefab">An optional prefab to use instead of the default one.</param>
        /// <returns>The new instance, or null if no prefab could be found.</returns>
        public GameObject GetPrefab(GameID _overridePrefab = null)
        {
            GameObject prefab = null;
            // An override id replaces the type's default id for this call only.
            GameID prefabGameID = _overridePrefab ?? GamePrefabGameID;

            // On a cache miss the prefab is loaded from its animator definition and cached, so
            // later calls for the same id skip the database.
            if (!HumanoidFactoryHelpers.TryGetCachedGo(prefabGameID, out prefab))
            {
                Assets.Scripts.Database.AnimatorDef animatorDef = Main.SafeGameDb.GetItem<Assets.Scripts.Database.AnimatorDef>(prefabGameID);
                prefab = animatorDef.AnimatorPrefab.GetObject<GameObject>();
                HumanoidFactoryHelpers.AddGoToCache(prefabGameID, prefab);
            }

            if (prefab != null)
            {
                GameObject instance = UnityEngine.Object.Instantiate<GameObject>(prefab);
                if (instance != null)
                {
                    // Copies the prefab's name so the clone does not carry Unity's "(Clone)"
                    // suffix.
                    instance.name = prefab.name;
                }
                return instance;
            }

            return null;
        }

        /// <summary>
        /// Clears the pre-loaded data of this character type.
        /// </summary>
        public void ClearPreloads()
        {
        }

        /// <summary>
        /// Loads the prefab into the cache and prepares its animator and fade.
        /// </summary>
        public void PreloadPrefab()
        {
            // Needs AnimationMain to be initialized, which OnSceneLoad does before any call here.
            Assets.Scripts.Database.AnimatorDef animatorDef = Main.SafeGameDb.GetItem<Assets.Scripts.Database.AnimatorDef>(GamePrefabGameID);
            GameObject prefab = animatorDef.AnimatorPrefab.GetObject<GameObject>();
            HumanoidFactoryHelpers.AddGoToCache(GamePrefabGameID, prefab);

            // Passes the prefab's Animator to AnimationMain, which looks up its static state
            // machine during preloading.
            SolraDor.Utils.Singleton<AnimationMain>.Instance.GetAnimatorStateMachineStatic(prefab.GetComponent<Animator>());

            // The fade component is added to the prefab itself if it is missing, so instances made
            // from it by GetPrefab inherit it.
            ObjectFade fade = SolraDor.Utils.Extensions.GameObjectExtensions.AddComponentIfNotExist<ObjectFade>(prefab);
            fade.FadeIn();
        }

        /// <summary>
        /// Pre-loads the data of this character type.
        /// </summary>
        public void Preload(AssetBundleInfo _info, HumanoidDef.EAtlasPage _atlasPage, AcierProtocol.EEra _age)
        {
            // Every character type is preloaded the same way, by caching its prefab.
            PreloadPrefab();
        }
    }
}

/// <summary>
/// Holds meshes by name for reuse across characters in the current scene.
/// </summary>
public class HumanoidMeshCache
{
    private BBDictionary<string, Mesh> m_MeshDatabase;

    public HumanoidMeshCache()
    {
        m_MeshDatabase = new BBDictionary<string, Mesh>();
    }

    public void Add(string _guid, Mesh _mesh)
    {
        m_MeshDatabase.Add(_guid, _mesh);
    }

    public Mesh Find(string _guid)
    {
        Mesh tmp;
        // When a cached mesh has been unloaded, Unity's overloaded == reports it as null; the
        // entry is removed, and the returned reference also compares equal to null.
        if (m_MeshDatabase.TryGetValue(_guid, out tmp))
        {
            if (tmp == null)
            {
                // mesh was unloaded, remove from cache.
                m_MeshDatabase.Remove(_guid);
            } 
            return tmp;
        }

        return null;
    }

    /// <summary>
    /// Destroys the cached game objects and clears out the dictionary.
    /// </summary>
    public void Clear()
    {
        // Destroys every stored mesh before emptying the dictionary, so any reference kept
        // elsewhere becomes invalid.
        foreach (Mesh mesh in m_MeshDatabase.Values)
        {
            UnityEngine.Object.Destroy(mesh);
        }
        m_MeshDatabase.Clear();
    }
}
