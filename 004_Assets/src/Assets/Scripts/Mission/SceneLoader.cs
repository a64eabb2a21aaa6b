/*
 * Drives mission loading and unloading as a chain of asynchronous NetworkProvider requests that
 * report back through OnStep and OnProgress. A PrepareScene overload fetches mission data, or
 * reuses it on restart. SetLoadedMissionData stores that data and fires LoadingMissionDone.
 * LoadScene then gathers the asset bundles the mission and its avatars need and requests them.
 * OnBundlesLoaded either initializes the scene that is already open or requests a scene load that
 * finishes in OnLevelLoaded, with progress running 0 to 10 for bundles and 10 to 100 for the
 * scene. UnloadScene is a coroutine that frees caches and, unless restarting, passes through the
 * scene named Empty.
 */
using FensaZa;
using FensaZa.AssetBundles;
using FensaZa.Communication;
using FensaZa.Provider;
using AcierProtocol;
using Assets.Scripts.Crowd;
using Assets.Scripts.Database;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Network.Missions;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using Humanoids;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Mission.Loading;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using Application = UnityEngine.Application;
using GameObject = UnityEngine.GameObject;
using Random = System.Random;
using MissionData = FensaZa.Provider.MissionData;
using Resources = UnityEngine.Resources;

namespace Assets.Scripts.Mission
{
    /// <summary>
    /// Holds the mission data and description shared by the loading callbacks;
    /// CurrentMissionDescription has to be set before LoadScene, OnLevelWasLoaded or UpdateLighting
    /// run, since each reads its members directly.
    /// </summary>
    public class SceneLoader
    {
        public delegate void LoadingStep(ELoadingStep _step);

        public enum ELoadingStep
        {
            LoadingStart,
            LoadingFailed,
            LoadingSucceeded,
            LoadingMissionDone,
            LoadingSceneDone,
            PreInitialize,
            CameraCreated,
            Unload,
            Unloaded,
            AllDone
        }

        /// <summary>
        /// Percent milestones for OnProgress: bundle loading maps to 0..10, scene loading to
        /// 10..100, and 100 is sent on completion.
        /// </summary>
        private enum EMissionLoadSteps
        {
            Started = 0,
            BundlesReceived = 10,
            SceneLoaded = 100
        }

        public delegate void LoadingProgress(int _progress);

        public GameObject Root { get; set; }
        public MissionDescExt CurrentMissionDescription { get; private set; }
        public MissionLoaderProvider.ResultData LoadedMissionData { get; private set; }
        /// <summary>
        /// Only the proto-based PrepareScene overload copies the previous LoadedMissionData here
        /// before clearing it.
        /// </summary>
        public MissionLoaderProvider.ResultData LastLoadedMissionData { get; private set; }

        /// <summary>
        /// False while no description is loaded, for example between a fresh PrepareScene and the
        /// arrival of mission data.
        /// </summary>
        public bool InAnimus
        {
            get { return CurrentMissionDescription != null && CurrentMissionDescription.MissionType == EMissionType.Animus_EMissionType; }
        }

        // Events related to scene loading
        public event LoadingStep OnStep = _step => { };
        public event LoadingProgress OnProgress = _progress => { };

        /// <summary>
        /// Set by each PrepareScene call and read by OnBundlesLoaded, where true skips loading a
        /// scene and reinitializes the current one.
        /// </summary>
        private bool m_bIsRestart;

        #region Preload Scene
        /// <summary>
        /// URL-based entry point. A fresh load drops the previous data and asks the server for it,
        /// with the answer arriving in OnMissionDataLoaded. A restart keeps the stored data and
        /// reports LoadingMissionDone at once, without running SetLoadedMissionData.
        /// </summary>
        public void PrepareScene(string _missionUrl, bool _isRestart)
        {
            // Start of mission loading (trigger custom loading screen)
            OnStep(ELoadingStep.LoadingStart);
            m_bIsRestart = _isRestart;

            if (!m_bIsRestart)
            {
                LoadedMissionData = null;
                CurrentMissionDescription = null;

                MissionLoaderProvider.Input input = new MissionLoaderProvider.Input();
                input.MissionUrl = _missionUrl;
                NetworkProvider.Instance.Request<MissionLoaderProvider.ResultData>(OnMissionDataLoaded, input);
            }
            else
            {
                OnStep(ELoadingStep.LoadingMissionDone);
            }
        }

        private AssetBundleData.AssetBundleInfo GetBundleInfo(GameID _id)
        {
            // A null id yields no bundle, so FillBundles can skip avatar parts that are not set.
            if (_id == null)
                return null;

            return Main.Instance.GameDB.GetAssetBundleInfo(_id);
        }

        /// <summary>
        /// Adds the bundles for an avatar's humanoid, weapon and head, skipping parts with no
        /// bundle info and bundles already in the set. The set passed by ref is the caller's own
        /// instance, so additions land directly in it.
        /// </summary>
        private void FillBundles(IAvatarDefinition _avatarDef, ref BBHashSet<AssetBundleData.AssetBundleInfo> _bundles)
        {
            AssetBundleData.AssetBundleInfo bundle = GetBundleInfo(_avatarDef.HumanoidGameID);
            if (bundle != null && !_bundles.Contains(bundle))
                _bundles.Add(bundle);

            bundle = GetBundleInfo(_avatarDef.WeaponGameID);
            if (bundle != null && !_bundles.Contains(bundle))
                _bundles.Add(bundle);

            bundle = GetBundleInfo(_avatarDef.HeadGameID);
            if (bundle != null && !_bundles.Contains(bundle))
                _bundles.Add(bundle);
        }

        /// <summary>
        /// This is the second loading stage.
        /// The scene type has now been retrieved from the server
        /// and this will start loading all asset-bundles for that scene type.
        /// </summary>
        public void LoadScene()
        {
            MissionProviderInput input = new MissionProviderInput
            {
                AssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>()
            };

            // When the mission's scene is not the one open, the empty set is replaced with one
            // holding the mission's own bundle; when that scene is already open, its bundle is
            // left out.
            if (Application.loadedLevelName != CurrentMissionDescription.Scene)
                input.AssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>{CurrentMissionDescription.AssetBundle};

            foreach (AssetBundleData.AssetBundleInfo bundle in LoadedMissionData.RuntimeAssetBundles)
            {
                // Runtime bundles that AssetBundleManager already has loaded are not requested
                // again.
                if (!AssetBundleManager.Instance.HasBundleLoaded(bundle))
                {
                    input.AssetBundles.Add(bundle);
                }
            }

            IAvatarDefinition playerDef = SolraDor.Utils.Singleton<Definitions.AvatarData>.Instance.GetPlayerDefinition();
            // resourcesToLoad refers to the same set as input.AssetBundles, so FillBundles fills
            // the request directly.
            BBHashSet<AssetBundleData.AssetBundleInfo> resourcesToLoad = input.AssetBundles;
            FillBundles(playerDef, ref resourcesToLoad);
            
            IAvatarDefinition hirelingDef = SolraDor.Utils.Singleton<Definitions.AvatarData>.Instance.GetHirelingDefinition();
            if (hirelingDef != null)
            {
                FillBundles(hirelingDef, ref resourcesToLoad);
            }

            // this is made outside of the MissionData
            int numGuids = CrowdSettings.GuidList.Length;
            for (int i = 0; i < numGuids; ++i)
            {
                // Each crowd GUID is resolved to a game id and then to its bundle info.
                string guid = CrowdSettings.GuidList[i];
                GameID id = Main.Instance.GameDB.FindGameIdFromGuid(guid);

                input.AssetBundles.Add(Main.Instance.GameDB.GetAssetBundleInfo(id));
            }

            // Lazy way to force the user into loading the enforced animations.
            input.AssetBundles.UnionWith(Main.Instance.GameDB.GetEnforcedLoadingAssetBundleInfos());

            input.AssetBundles.Add(Main.Instance.GameDB.GetAssetBundleInfo(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_alternativeCharacterMesh));

            // Animus missions also need the silhouette and, for every avatar class in the
            // template, the bundles for its humanoid, weapon and head.
            if (CurrentMissionDescription.MissionType == EMissionType.Animus_EMissionType)
            {
                input.AssetBundles.Add(Main.Instance.GameDB.GetAssetBundleInfo(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_silhouette));

                AvatarClassDefinitions avatarDef2 = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition;
                for (var i = 0; i < avatarDef2.classes.Length; i++)
                {
                    AvatarClassDefinitions.AvatarClass avatarClass = avatarDef2.classes[i];
                    GameID humanoidGameID = Main.Instance.GameDB.FindGameIdFromGuid(avatarClass.humanoidGuid);
                    input.AssetBundles.Add(Main.Instance.GameDB.GetAssetBundleInfo(humanoidGameID));

                    GameID weaponGameID = Main.Instance.GameDB.FindGameIdFromGuid(avatarClass.weaponGuid);
                    input.AssetBundles.Add(Main.Instance.GameDB.GetAssetBundleInfo(weaponGameID));

                    GameID headGameID = Main.Instance.GameDB.FindGameIdFromGuid(avatarClass.heads.headGuid);
                    input.AssetBundles.Add(Main.Instance.GameDB.GetAssetBundleInfo(headGameID));
                }
            }

            // OnBundlesLoaded receives the progress reports and the final status of this request.
            NetworkProvider.Instance.Request<MissionData>(OnBundlesLoaded, input);
        }
        #endregion Preload Scene

        #region Load Scene
        /// <summary>
        /// Proto-based entry point. A fresh load sends the full mission proto, goals and elite flag
        /// to the server. A restart reruns SetLoadedMissionData on the stored data, which
        /// recomputes the description and frame rate and fires LoadingMissionDone.
        /// </summary>
        public void PrepareScene(MissionFile _proto, MissionGoals _missionGoals, bool _eliteMission, bool _isRestart)
        {
            // Start of mission loading (trigger custom loading screen)
            OnStep(ELoadingStep.LoadingStart);

            m_bIsRestart = _isRestart;

            if (!m_bIsRestart)
            {

                LastLoadedMissionData = LoadedMissionData;
                LoadedMissionData = null;
                CurrentMissionDescription = null;

                MissionLoaderProvider.Input input = new MissionLoaderProvider.Input();
                input.FullMissionProto = _proto;
                input.MissionGoals = _missionGoals;
                input.IsEliteMission = _eliteMission;
                NetworkProvider.Instance.Request<MissionLoaderProvider.ResultData>(OnMissionDataLoaded, input);
            }
            else
            {
                SetLoadedMissionData(LoadedMissionData);
            }
        }

        // This should be the last thing called by the main loading method.
        public void OnLevelWasLoaded(string _loadedLevelName)
        {
            // OnBundlesLoaded calls this directly when no new scene is loaded. The UI layers are
            // stripped from any existing main camera before anything else happens.
            RemoveUIMasksFromMainCamera();

            // The Empty scene used by UnloadScene needs no mission setup, so only the mask removal
            // applies to it.
            if (_loadedLevelName == "Empty")
            {
                return;
            }

            // Any other scene is expected to contain an object tagged Main. Its hierarchy receives
            // OnPreInitialize now and OnPostInitialize later, and no error is raised if nothing
            // handles them.
            var mainObject = GameObject.FindGameObjectWithTag("Main");
            mainObject.BroadcastMessage("OnPreInitialize", SendMessageOptions.DontRequireReceiver);

            // When the scene brings no main camera, a shared one is created under a new Main
            // Camera Seat object, and its UI layers are stripped as well.
            if (global::UnityEngine.Camera.main == null)
            {
                GameObject cameraGO = Main.Instance.CreateSharedCamera();
                cameraGO.name = "Main Camera";
                cameraGO.transform.SetParent(new GameObject("Main Camera Seat").transform, false);
                RemoveUIMasksFromMainCamera();
            }

            AssetBundleManager.Instance.UnloadBundles();

            HumanoidData.OnSceneLoad(CurrentMissionDescription.Age.Fix());

            TriggerManager.Instance.enabled = true;

            // CameraCreated is sent once a main camera is ensured and triggers are enabled, before
            // lighting and OnPostInitialize.
            OnStep(ELoadingStep.CameraCreated);

            UpdateLighting();

            mainObject.BroadcastMessage("OnPostInitialize", SendMessageOptions.DontRequireReceiver);

            OnStep(ELoadingStep.LoadingSceneDone);
        }

        /// <summary>
        /// Coroutine to run with StartCoroutine; each yield return 0 waits one frame while an
        /// AsyncOperation is still pending. A full unload fires Unloaded at the end, while a
        /// restart unload does not.
        /// </summary>
        public IEnumerator UnloadScene(bool _isRestarting = false)
        {
            // Profiling brackets the unload only when the Unity Profiler is not enabled, and the
            // closing Stop checks the same condition.
            if (!Profiler.enabled)
            {
                Profiling.Start("SceneLoader::UnloadScene", float.MaxValue);

            }

            OnStep(ELoadingStep.Unload);

            Profiling.DumpMemoryStats();


            TriggerManager.Instance.enabled = false;

            // Full unload order: clear the animation, humanoid and database caches, unload unused
            // assets and collect, switch to Empty, release inactive UI draw calls, then collect
            // and unload again so assets freed by leaving the old scene are released too.
            if (!_isRestarting)
            {
                // unload to an empty scene to clear the memory
                AnimationController.Clear();
                Singleton<HumanoidFactory>.Instance.Reset();
                HumanoidData.OnSceneUnload();
                Main.Instance.GameDB.ClearCachedResources();

                {
                    AsyncOperation result = Resources.UnloadUnusedAssets();
                    while (!result.isDone)
                    {
                        yield return 0;
                    }
                }

                System.GC.Collect();

                // Loading Empty replaces the mission scene, and OnLevelWasLoaded returns early for
                // this name.
                AsyncOperation load = Application.LoadLevelAsync("Empty");

                while (!load.isDone)
                {
                    yield return 0;
                }

                UIDrawCall.ReleaseInactive();

                System.GC.Collect();
                {
                    AsyncOperation result = Resources.UnloadUnusedAssets();
                    while (!result.isDone)
                    {
                        yield return 0;
                    }
                }

                OnStep(ELoadingStep.Unloaded);
            }
            else
            {
                // A restart keeps the scene and its caches, and only frees unused assets before
                // collecting.
                AsyncOperation result = Resources.UnloadUnusedAssets();
                while (!result.isDone)
                {
                    yield return 0;
                }

                System.GC.Collect();
            }

            if (!Profiler.enabled)
            {
                Profiling.Stop();
            }
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// Handles the scene-load request issued by OnBundlesLoaded. Progress maps into 10..100, so
        /// a request progress of 0.5 gives Lerp(10, 100, 0.5) = 55.
        /// </summary>
        private void OnLevelLoaded(QueryResult _result, SceneLoadingModel _sceneLoading)
        {
            switch (_result.RequestStatus)
            {
                case RequestResult.Status.Processing:
                    OnProgress((int)(Mathf.Lerp((float)EMissionLoadSteps.BundlesReceived,
                        (float)EMissionLoadSteps.SceneLoaded, _result.Progress)));
                    break;
                case RequestResult.Status.Failed:
                    OnStep(ELoadingStep.LoadingFailed);
                    break;
                case RequestResult.Status.Success:
                    global::UnityEngine.Camera[] cameras = Object.FindObjectsOfType<global::UnityEngine.Camera>();
                    foreach (global::UnityEngine.Camera camera in cameras)
                    {
                        GameObject go = camera.gameObject;

                        // ignore post effect cameras in this loop
                        if (go.GetComponent<CombinedPostEffect>() == null && (camera.cullingMask & Layers.DefaultLayer) != 0)
                        {
                            // Cameras that render the default layer and carry no
                            // CombinedPostEffect are switched to forward rendering, with occlusion
                            // culling and HDR turned off.
                            camera.renderingPath = RenderingPath.Forward;
                            camera.useOcclusionCulling = false;
                            camera.hdr = false;
                        }
                    }

                    OnProgress((int) EMissionLoadSteps.SceneLoaded);
                    OnStep(ELoadingStep.AllDone);
                    break;
            }
        }

        /// <summary>
        /// On failure only LoadingFailed is sent, and the stored data stays as PrepareScene left
        /// it.
        /// </summary>
        private void OnMissionDataLoaded(QueryResult _result, MissionLoaderProvider.ResultData _missionData)
        {
            if (_result.RequestStatus == RequestResult.Status.Success)
            {
                SetLoadedMissionData(_missionData);
            }
            else
            {
                OnStep(ELoadingStep.LoadingFailed);
            }
        }

        /// <summary>
        /// Stores the data and derives CurrentMissionDescription from its root data through
        /// Main.Instance.Startup.FillBundles, so InAnimus reflects the new mission before the frame
        /// rate is chosen.
        /// </summary>
        private void SetLoadedMissionData(MissionLoaderProvider.ResultData _missionData)
        {
            LoadedMissionData = _missionData;
            CurrentMissionDescription = Main.Instance.Startup.FillBundles(_missionData.MissionRootData);

            // increase the frequency -- should happen as long as we are on the map.
            if (InAnimus)
            {
                // Animus runs at a target of 60 frames per second, and every other mission type at
                // 25.
                Application.targetFrameRate = 60;
            }
            else
            {
                Application.targetFrameRate = 25;
            }

            OnStep(ELoadingStep.LoadingMissionDone);
        }

        /// <summary>
        /// With a region definition, instantiates its character lighting prefab, copies that
        /// prefab's settings into the RenderingCharacterLightingSettings under EnvScenario, then
        /// destroys the instance. Without one, the existing settings get a dimmer and spherical
        /// harmonics term of 1. Nothing changes when EnvScenario is absent.
        /// </summary>
        private void UpdateLighting()
        {
            RegionDefinition regionInfo = CurrentMissionDescription.GetRegionDefinition();

            if (regionInfo != null)
            {
                GameObject characterLightPrefab = regionInfo.CharacterLighting.GetObject<GameObject>();
                GameObject environmentAnchor = GameObject.Find("EnvScenario");

                if (characterLightPrefab != null && environmentAnchor != null)
                {
                    GameObject characterLightGameObject = Object.Instantiate(characterLightPrefab) as GameObject;

                    RenderingCharacterLightingSettings environmentLight = environmentAnchor.GetComponentInChildren<RenderingCharacterLightingSettings>();
                    if (environmentLight == null)
                    {
                        // No settings component was found among EnvScenario's children, so one is
                        // added to the anchor itself.
                        environmentLight = environmentAnchor.AddComponentIfNotExist<RenderingCharacterLightingSettings>();
                    }

                    RenderingCharacterLightingSettings characterLight = characterLightGameObject.GetComponentInChildren<RenderingCharacterLightingSettings>();
                    if (environmentLight != null && characterLight != null)
                    {
                        environmentLight.CopyFrom(characterLight);
                    }

                    Object.Destroy(characterLightGameObject);
                }
            }
            else
            {
                GameObject environmentAnchor = GameObject.Find("EnvScenario");
                if (environmentAnchor != null)
                {
                    RenderingCharacterLightingSettings environmentLight = environmentAnchor.GetComponentInChildren<RenderingCharacterLightingSettings>();
                    if (environmentLight != null)
                    {
                        environmentLight.LightDimmer = 1.0f;
                        environmentLight.SphericalHarmonicsTerm = 1.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the bundle request from LoadScene. While processing, progress maps into 0..10,
        /// so 0.45 gives Lerp(0, 10, 0.45) = 4.5, sent as 4.
        /// </summary>
        private void OnBundlesLoaded(QueryResult _result, MissionData _missionData)
        {
            switch (_result.RequestStatus)
            {
                case RequestResult.Status.Processing:
                    OnProgress((int)(Mathf.Lerp((float)EMissionLoadSteps.Started, (float)EMissionLoadSteps.BundlesReceived, _result.Progress)));
                    break;
                case RequestResult.Status.Failed:
                    OnStep(ELoadingStep.LoadingFailed);
                    break;
                case RequestResult.Status.Success:
                    // On a restart, or when the mission's scene is already open, the scene is
                    // reinitialized in place and loading completes here. Otherwise progress jumps
                    // to 10 and the scene is requested, with loading finishing in OnLevelLoaded.
                    if (m_bIsRestart || Application.loadedLevelName == CurrentMissionDescription.Scene)
                    {
                        OnStep(ELoadingStep.LoadingSucceeded);
                        OnLevelWasLoaded(Application.loadedLevelName);

                        OnProgress((int) EMissionLoadSteps.SceneLoaded);
                        OnStep(ELoadingStep.AllDone);
                    }
                    else
                    {
                        OnProgress((int) EMissionLoadSteps.BundlesReceived);

                        SceneLoadingProvider.SceneLoadingData scene = new SceneLoadingProvider.SceneLoadingData();
                        scene.Scene = CurrentMissionDescription.Scene;

                        NetworkProvider.Instance.Request<SceneLoadingModel>(OnLevelLoaded, scene);
                    }
                    break;
            }
        }

        private void RemoveUIMasksFromMainCamera()
        {
            // Unity crash workaround.
            // It seems that using occlusion culling seem to crash Unity if some layers are used!
            // So we remove the layers we know don't need to be rendered.
            if (global::UnityEngine.Camera.main != null)
            {
                // Clears the four UI layer bits from the main camera's culling mask. Each layer is
                // masked with 31 so the shift stays within an int's 32 bits; for example, layer 5
                // clears the bit with value 32.
                global::UnityEngine.Camera.main.cullingMask &= ~((1 << (Layers.UILayer & 31))
                                            | (1 << (Layers.UISharedLayer & 31))
                                            | (1 << (Layers.InteractableUiLayer & 31))
                                            | (1 << (Layers.NonInteractableUiLayer & 31)));
            }
        }
        #endregion Callbacks
    }
}
