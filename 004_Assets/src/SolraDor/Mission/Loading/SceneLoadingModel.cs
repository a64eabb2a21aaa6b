/*
 * Serves SceneLoadingModel requests by loading a scene and then a fixed set of UI scenes
 * additively on top of it. BeginRead takes one request at a time, and UpdateAsync runs the load as
 * a coroutine that reports progress from 0 to 1. The request is cleared only at the end, so
 * another one is refused until the current one finishes. Whether SceneLoader reports an Animus
 * mission decides both the UI scene list and which UI cameras survive afterwards.
 */
using FensaZa;
using FensaZa.Communication;
using FensaZa.Provider;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.CameraManager;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;

namespace SolraDor.Mission.Loading
{
    /// <summary>
    /// Carries no data; a finished request for this type only signals that the scene and its UI
    /// have loaded.
    /// </summary>
    public class SceneLoadingModel : Model
    {

    }

    public class SceneLoadingProvider : IProvider
    {
        /// <summary>
        /// Seconds of unscaled time between progress reports while an AsyncOperation runs.
        /// </summary>
        private const float ProgressUpdateDelta = 0.1f;

        public class SceneLoadingData : Params
        {
            public string Scene { get; set; }
        }

        private Query<SceneLoadingModel> m_currentRequest;

        public override void Initialize()
        {

        }

        public override bool Accepts(System.Type _type)
        {
            return _type == typeof(SceneLoadingModel);
        }

        /// <summary>
        /// Refuses the request while another is in progress or when T is not SceneLoadingModel;
        /// otherwise it keeps the request for UpdateAsync.
        /// </summary>
        public override bool BeginRead<T>(Request _request)
        {
            if (m_currentRequest != null || !Accepts(typeof(T)))
                return false;

            m_currentRequest = (Query<SceneLoadingModel>)_request;
            return true;
        }

        protected override IEnumerator UpdateAsync()
        {
            SceneLoadingModel result = new SceneLoadingModel();
            SceneLoadingData scene = (SceneLoadingData)m_currentRequest.Param;

            // A scene that cannot be loaded fails the request without touching the UI managers.
            if (!Application.CanStreamedLevelBeLoaded(scene.Scene))
            {
                Result = new QueryResult(RequestResult.Status.Failed);
            }
            else
            {
                // Both UI managers are purged before loading and reinitialized only after all UI
                // scenes and cameras are set up.
                Singleton<UICameraManager>.Instance.PurgeManager();
                Singleton<UIScreenManager>.Instance.PurgeManager();

                //! \note Load the sync operation with some progress info; for now we don't care about timing ...
                AsyncOperation asyncResult = Application.LoadLevelAsync(scene.Scene);
                while (!asyncResult.isDone)
                {
                    // The main scene fills the first half of the progress range, with its own
                    // progress scaled by 0.5.
                    m_currentRequest.Progress(asyncResult.progress * 0.5f);
                    yield return StartCoroutine(Timer.WaitForSecondsUnscaled(ProgressUpdateDelta));
                }

                List<string> loadUIScenes = new List<string>();
                
                if (Main.Instance.SceneLoader.InAnimus)
                {
                    loadUIScenes.Add("UI");
                    loadUIScenes.Add("UIAssassinsSelectionScreen");
                    loadUIScenes.Add("UIAssassinsNamingScreen");
                    loadUIScenes.Add("UIAssassinsSkillTreeScreen");
                    loadUIScenes.Add("UIAssassinSkillWheelScreen");
                    loadUIScenes.Add("UICodexScreen");
                    loadUIScenes.Add("UIShopScreen");
                    loadUIScenes.Add("UISocialScreen");
                    loadUIScenes.Add("UIFriendsListScreen");
                    loadUIScenes.Add("UIInviteFriendsScreen");
                    loadUIScenes.Add("UIMissionsHirelingScreen");
                    loadUIScenes.Add("UIMissionsScreen");
                    loadUIScenes.Add("UIOptionsScreen");
                    loadUIScenes.Add("UISoundOptionsScreen");
                    loadUIScenes.Add("UIAccountCreation");
                    loadUIScenes.Add("UIGeneralSettingsMenu");
                    loadUIScenes.Add("UIMailScreen");
                    loadUIScenes.Add("UISupportOptionsScreen");
                    loadUIScenes.Add("UIAchievementsScreen");
                    loadUIScenes.Add("UILeaderboardScreen");
                    loadUIScenes.Add("UICreditsScreen");
                    loadUIScenes.Add("UIAssassinsInventoryScreenNew");
                    loadUIScenes.Add("UIMysteryBoxScreen");
                    loadUIScenes.Add("UITabUnlockScreen");
                    loadUIScenes.Add("UIGamepadOptionsScreen");
                    loadUIScenes.Add("UIEventsScreen");

                    if (SolraDor.Utils.Singleton<UiMain>.Instance.ShouldShowAnimusStartupScreens)
                    {
                        loadUIScenes.Add("UINewsFeedScreen");
                    }
                }
                else
                {
                    loadUIScenes.Add("UIInGame");
                    loadUIScenes.Add("UIEndResultScreen");
                    loadUIScenes.Add("UIOptionsScreen");
                    loadUIScenes.Add("UISoundOptionsScreen");
                    loadUIScenes.Add("UIControlsOptionsScreen");
                    loadUIScenes.Add("UIGamepadOptionsScreen");
                }

                // The second half is split evenly over the UI scenes. With the six in-game scenes
                // each gets 0.5 / 6 ≈ 0.083, so the third scene at half done reports 0.5 + 2 ×
                // 0.083 + 0.5 × 0.083 ≈ 0.708.
                float startProgress = 0.5f;
                float progressPerScene = 0.5f / loadUIScenes.Count;
                for (int i = 0; i < loadUIScenes.Count; i++)
                {
                    AsyncOperation op = Application.LoadLevelAdditiveAsync(loadUIScenes[i]);
                    // When LoadLevelAdditiveAsync returns null the scene is skipped, but its share
                    // of progress is still counted.
                    if (op != null)
                    {
                        while (!op.isDone)
                        {
                            m_currentRequest.Progress(startProgress + op.progress * progressPerScene);
                            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(ProgressUpdateDelta));
                        }
                    }
                    startProgress += progressPerScene;
                }
                if (retinaProAtlasController.sharedInstance != null)
                {
                    retinaProAtlasController.sharedInstance.refreshAll();
                }

                CreateAllProxyButtons();
                RemoveUnusedUICameras(Main.Instance.SceneLoader.InAnimus);

                Singleton<UIScreenManager>.Instance.Initialize();
                Singleton<UICameraManager>.Instance.Initialize();

				Result = new QueryResult(RequestResult.Status.Success);
            }

            // EndRead delivers the status and the empty model. The request and Result are then
            // cleared so BeginRead accepts the next one.
            m_currentRequest.EndRead(Result, result);
            // With right-handed UI alignment, the alignment change handler runs again for the
            // freshly loaded UI.
            if (UiMain.UIAlignmentRightHanded)
            {
                SolraDor.Utils.Singleton<UiMain>.Instance.OnUIAlignmentChanged();
            }
            m_currentRequest = null;
            Result = null;
        }

        /// <summary>
        /// Marks an object and all its descendants static, recursing depth first through the
        /// transform hierarchy.
        /// </summary>
        private static void AddStaticFlagToAllChildren(GameObject _go)
        {
            _go.isStatic = true;

            int count = _go.transform.childCount;
            for (int i = 0; i < count; ++i)
            {
                Transform child = _go.transform.GetChild(i);
                AddStaticFlagToAllChildren(child.gameObject);
            }
        }

        /// <summary>
        /// Calls Init on every UIPrefabProxy under each registered UIRoot, including inactive ones,
        /// and skips null roots.
        /// </summary>
        private static void CreateAllProxyButtons()
        {
            for (int i = 0; i < UIRoot.list.Count; i++)
            {
                UIRoot root = UIRoot.list[i];
                if (root != null)
                {
                    UIPrefabProxy[] proxies = root.GetComponentsInChildren<UIPrefabProxy>(true);
                    for (int j = 0; j < proxies.Length; j++)
                    {
                        proxies[j].Init();
                    }
                }
            }
        }

        /// <summary>
        /// Destroys UI cameras that have no UICameraOwner, and those whose owner does not ask to be
        /// kept in the current mode (Animus or in-game). The index advances only when a camera is
        /// kept, so after a destroy the same position is read again.
        /// </summary>
        private static void RemoveUnusedUICameras(bool _isAnimusMission)
        {
            int i = 0;
            while (i < UICamera.list.size)
            {
                UICamera camera = UICamera.list[i];
                UICameraOwner owner = camera.GetComponent<UICameraOwner>();

                //We only check UICameraOwner instead of UICamera, because we also want to keep disabled cameras. 
                if (owner == null)
                {
                    NGUITools.Destroy(camera.gameObject);
                    continue;
                }

                if ((_isAnimusMission && owner.DontDestroyCameraInAnimus == false) || (_isAnimusMission == false && owner.DontDestroyCameraInGame == false))
                {
                    NGUITools.Destroy(camera.gameObject);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
