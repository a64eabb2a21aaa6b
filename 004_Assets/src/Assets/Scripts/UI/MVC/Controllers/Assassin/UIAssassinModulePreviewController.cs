/*
 * Shows a 3D preview of an assassin under a UI placeholder. The humanoid's asset bundle and its
 * equipped insignia and weapon bundles are loaded first, and only then is the avatar built. The
 * chain runs UpdateController → SetupAvatars → CreateAssassin → LoadEquipedItems →
 * OnAssetBundlesLoaded → InstanciateAssassinAsync → InstanciateAssassin, ending in the callback
 * that stores m_currentAvatar. IsCreatingAssassin allows one load at a time, and a request made
 * during a load is deferred by QueueSetupAvatars. Static fields, refreshed every frame, carry the
 * avatar's rotation, animation state and weapon-drawn flag to the next avatar, even one built by
 * another instance.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
    using System.Collections;
    using AcierProtocol;
    using Assets.Scripts.Animation;
    using Assets.Scripts.Audio;
    using Assets.Scripts.UI.Behaviours;
    using Assets.Scripts.UI.Loading;
    using Assets.Scripts.UI.ScreenManager.SceenPlaceholder;
    using Assets.Scripts.UI.Utils.Development;
    using Assets.Scripts.UI.Utils.Extensions;
    using Humanoids;
    using SharedBaseLib.System;
    using SolraDor.Utils;
    using SolraDor.Utils.Extensions;
    using UnityEngine;
    using Main = global::Main;

    public class UIAssassinModulePreviewController : UIControllerBase
    {
        #region Delegates

        // Called once the assassin avatar has been loaded
        public delegate void AssassinLoadedCallback(GameObject _obj);

        #endregion

        #region Properties

        /// <summary>
        /// Parent for the instantiated avatar. InstanciateAssassin reads it when loading finishes,
        /// so it must still be set at that point.
        /// </summary>
        public UIPlaceholder Placeholder { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Optional. When null, placeholder silhouettes keep their own materials.
        /// </summary>
        [SerializeField]
        [CheckAssigned(NullAllowed = true)]
        private Material m_placeHolderMaterial;

        /// <summary>
        /// Handed to the load animation manager for the length of each load.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UIWidget m_loadingAnimContainer;

        /// <summary>
        /// Spins whichever avatar is current. ClearAvatars detaches it and each new or adopted
        /// avatar is attached.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UIRotateObject m_assassinRotater;

        /// <summary>
        /// These statics are shared by every instance. StoreAssassinRotation writes them each frame
        /// and InstanciateAssassin reads them back, so a rebuilt preview keeps the last pose.
        /// SetupScreen resets the rotation to identity when no transition is allowed.
        /// </summary>
        private static Quaternion s_assassinRotation = Quaternion.identity;
        private static int s_assassinAnimationNameHash;
        private static float s_assassinAnimationNormalizedTime;
        /// <summary>
        /// When set, SetupAvatars adopts this object instead of loading one, and ClearAvatars only
        /// forgets the current avatar rather than destroying it. UpdateController nulls it right
        /// after SetupScreen.
        /// </summary>
        private static GameObject s_transferredAssassin;
        private static bool s_weaponDrawn;

        /// <summary>
        /// Ensures at most one QueueSetupAvatars coroutine waits at a time.
        /// </summary>
        private bool m_isWaitingToSetupAvatars;

        private GameObject m_currentAvatar;
        private AssassinLoadedCallback m_assassinLoadedCallback;
        /// <summary>
        /// Registered with the load animation manager in CreateAssassin. It is removed when the
        /// load ends, whether it succeeded or failed.
        /// </summary>
        private LoadAnimationManager.SLoadObjectInfo m_loadInfo;
        private LoadAnimationManager m_loadAninMgr;
        /// <summary>
        /// Decides whether a freshly built avatar starts active. CreateAssassin sets it to true,
        /// and FadeAvatar can change it while a load is still running.
        /// </summary>
        private bool m_showAvatarWhenCreated = false;
        /// <summary>
        /// Copied each frame from IsPlayingWeaponEquipAnimation. When true, the next avatar does
        /// not replay the stored animation, and the flag is cleared once used.
        /// </summary>
        private bool m_shouldResetIdleAnimationOnLoad;
        #endregion

        #region Behaviour methods

        /// <summary>
        /// Called from both OnAwakeUnity and UpdateController. The null check keeps a single
        /// manager whichever of them runs first.
        /// </summary>
        private void Init()
        {
            if (m_loadAninMgr == null)
            {
                m_loadAninMgr = LoadAnimationManager.CreateNewInstance(transform);
            }
        }

        #endregion

        #region UIControllerBase

        /// <summary>
        /// Order matters here. Init makes sure the load manager exists, and the handle and flags
        /// are stored before SetupScreen reads them. DisableScreen removes the old avatar, and
        /// SetupScreen starts the new one. s_transferredAssassin is cleared last, so only this
        /// call's synchronous SetupAvatars can adopt it; a setup deferred because a load was
        /// running will build a fresh avatar instead.
        /// </summary>
        public void UpdateController(UIAssassinRankDisplay.AssassinHandle _assassinHandle, bool _allowTransition, UIPlaceholder _placeholder)
        {
            this.Init();

            this.IsActive = true;
            this.Placeholder = _placeholder;
            this.AssassinHandle = _assassinHandle;
            this.AllowTransition = _allowTransition;

            this.DisableScreen();
            this.SetupScreen();
            s_transferredAssassin = null;
        }

        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();
            this.Init();
        }

        protected override void OnDestroyUnity()
        {
            base.OnDestroyUnity();

            this.m_loadAninMgr = null;
        }

        /// <summary>
        /// Records the avatar's pose every frame, so any rotation applied to it carries over to the
        /// next preview.
        /// </summary>
        protected override void OnUpdateUnity()
        {
            base.OnUpdateUnity();
            this.StoreAssassinRotation();
        }

        /// <summary>
        /// Setting IsActive to false makes a load still in flight discard its result, because
        /// OnAssetBundlesLoaded and InstanciateAssassinAsync check it. StopAllCoroutines only stops
        /// coroutines started on this behaviour; the load coroutines run on Main.Instance and keep
        /// going.
        /// </summary>
        protected override void OnDisableUnity()
        {
            base.OnDisableUnity();

            this.IsActive = false;
            this.DisableScreen();

            StopAllCoroutines();
        }

        private void DisableScreen()
        {
            this.ClearAvatars();
        }

        /// <summary>
        /// Without a transition the stored rotation is reset, so the new avatar faces forward. The
        /// preloaded prefab uses the same animator ID that InstanciateAssassin passes to the
        /// factory.
        /// </summary>
        private void SetupScreen()
        {
            if (this.AllowTransition == false)
            {
                s_assassinRotation = Quaternion.identity;
            }

            global::Database.HumanoidData.PreloadAdditionalPrefab(Singleton<GlobalGameIDs>.Instance.m_animatorPlayerAnimus);

            this.SetupAvatars(this.AllowTransition, false);
        }

        /// <summary>
        /// Storing _fadeIn first means an avatar that is still loading will be created active or
        /// inactive to match. For an existing avatar, the fade's mode and duration are swapped in
        /// only for this fade and put back by the done callback, which replaces any callback that
        /// was set before.
        /// </summary>
        public void FadeAvatar(bool _fadeIn, float _duration)
        {
            m_showAvatarWhenCreated = _fadeIn;

            if (m_currentAvatar != null)
            {
                var fade = m_currentAvatar.AddComponentIfNotExist<ObjectFade>();

                m_currentAvatar.gameObject.SetActive(true);
                m_currentAvatar.transform.localPosition = Vector3.zero;

                float duration = fade.FadeDuration;
                var mode = fade.FadeMode;
                fade.FadeMode = AcierProtocol.EFadeMode.None;
                fade.FadeDuration = _duration;
                fade.OnFadeDoneCallback = (_o, _behaviour) =>
                    {
                        fade.FadeDuration = duration;
                        fade.FadeMode = mode;
                    };

                if (_fadeIn == true)
                {
                    fade.FadeIn();
                }
                else
                {
                    fade.FadeOut();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Destroys the avatar through the factory only when no transferred avatar exists;
        /// otherwise the reference is just dropped.
        /// </summary>
        private void ClearAvatars()
        {
            if (m_currentAvatar)
            {
                if (s_transferredAssassin == null)
                {
                    HumanoidFactory.Instance.DestroyHumanoid(m_currentAvatar);
                }

                this.m_currentAvatar = null;

                if (m_assassinRotater != null)
                {
                    m_assassinRotater.Object = null;
                }
            }
        }

        /// <summary>
        /// If a load is already running, one deferred retry is queued on Main.Instance and the call
        /// returns without touching the current avatar.
        /// </summary>
        private void SetupAvatars(bool _transition, bool _weaponAnimation)
        {
            if (IsCreatingAssassin)
            {
                if (m_isWaitingToSetupAvatars == false)
                {
                    global::Main.Instance.StartCoroutine(this.QueueSetupAvatars(_transition));
                }

                return;
            }

            // A transferred avatar must survive, so clearing is skipped when one exists.
            if (s_transferredAssassin == null)
            {
                this.ClearAvatars();
            }

            if (AssassinHandle != null)
            {
                var handle = AssassinHandle;

                if (s_transferredAssassin == null)
                {
                    // The callback runs only if the load succeeds while the controller is still
                    // active. It wires up sound and the rotator, then syncs the weapon pose.
                    this.CreateAssassin(handle, _transition, 
                        _obj =>
                        {
                            this.m_currentAvatar = _obj;

                            var soundStart = this.m_currentAvatar.AddComponentIfNotExist<AnimatorSoundStart>();
                            soundStart.Attach();

                            if (m_assassinRotater != null)
                            {
                                m_assassinRotater.Object = _obj;
                            }

                            if (handle.IsPlaceHolder == false)
                            {
                                if (handle.RawAssassin != null && handle.RawAssassin.equippedElements != null)
                                {
                                    // Only the first weapon-slot element is used. With
                                    // _weaponAnimation the sword equip plays. Otherwise, if a
                                    // weapon was drawn before, the sword animation is cancelled.
                                    // Either way the weapon ends sheathed and s_weaponDrawn
                                    // becomes false.
                                    for (int i = 0; i < handle.RawAssassin.equippedElements.Length; ++i)
                                    {
                                        var element = handle.RawAssassin.equippedElements[i];

                                        if (element.slot == AcierProtocol.EInventorySlot.SlotWeapon)
                                        {
                                            var weelHandler = _obj.GetComponent<PlayerPreviewIdleBehaviour>();

                                            if (weelHandler != null)
                                            {
                                                if (_weaponAnimation)
                                                {
                                                    weelHandler.EquipSword();
                                                }
                                                else if (s_weaponDrawn)
                                                {
                                                    weelHandler.CancelSwordAnimation();
                                                }

                                                s_weaponDrawn = false;
                                                weelHandler.WeaponHandler.WeaponDrawn = s_weaponDrawn;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        });
                }
                else
                {
                    // An adopted avatar gets no load, no sound hookup and no weapon sync; only the
                    // rotator is pointed at it.
                    this.m_currentAvatar = s_transferredAssassin;

                    if (m_assassinRotater != null)
                    {
                        m_assassinRotater.Object = s_transferredAssassin;
                    }
                }
            }
        }

        /// <summary>
        /// Returns without doing anything if a load is running, so the callback passed in is
        /// dropped. Placeholders use the silhouette definition; real assassins use their finalized
        /// appearance. The callback is kept in a field because OnAssetBundlesLoaded reads it after
        /// the asynchronous Provide.
        /// </summary>
        private void CreateAssassin(UIAssassinRankDisplay.AssassinHandle _handle, bool _transition, AssassinLoadedCallback _assassinLoadedCallback)
        {
            if (IsCreatingAssassin == true)
            {
                return;
            }

            IsCreatingAssassin = true;
            m_showAvatarWhenCreated = true;

            m_loadInfo = new LoadAnimationManager.SLoadObjectInfo(m_loadingAnimContainer);
            m_loadAninMgr.AddLoadAnim(m_loadInfo);

            global::Database.HumanoidDef humanoidToUse;

            if (_handle.IsPlaceHolder == true)
            {
                humanoidToUse = global::Main.Instance.GameDB.GetItem<global::Database.HumanoidDef>(Singleton<GlobalGameIDs>.Instance.m_silhouette);
            }
            else
            {
                humanoidToUse = _handle.RawAssassin.FinalizeAppearance(_handle.Appearance);
            }

            m_assassinLoadedCallback = _assassinLoadedCallback;
            humanoidToUse.AssetBundleInfo.Provide(
                _success =>
                    {
                        global::Main.Instance.StartCoroutine(this.LoadEquipedItems(_success, _handle, humanoidToUse, _transition));
                    });
        }

        /// <summary>
        /// Requests the insignia and weapon bundles side by side and waits frame by frame until
        /// both callbacks have fired. Any failure is ANDed into _success. For example, if the
        /// humanoid bundle loads but the weapon bundle fails, _success ends up false and
        /// OnAssetBundlesLoaded takes its failure path. Slots that are empty or have an invalid
        /// GUID are skipped and not waited on.
        /// </summary>
        private IEnumerator LoadEquipedItems(bool _success, UIAssassinRankDisplay.AssassinHandle _handle, global::Database.HumanoidDef _humanoidDef, bool _transition)
        {
            if (_handle.IsPlaceHolder == false)
            {
                bool isWaitingForSword = false;
                bool isWaitingForInsignia = false;

                var db = global::Main.Instance.GameDB;

                var insigniaItem = _handle.RawAssassin.equippedElements.Find(_item => _item.slot == AcierProtocol.EInventorySlot.SlotInsignia);
                if (insigniaItem != null)
                {
                    var insigniaGuid = new Types.UIGUID(insigniaItem.element.guid);
                    if (insigniaGuid.Valid == true)
                    {
                        var itemId = db.FindGameIdFromGuid(insigniaGuid);
                        var itemDef = global::Main.Instance.GameDB.GetItem<global::Database.ItemDef>(itemId);

                        // The flag is raised before Provide, so a callback that fires immediately
                        // still clears it and the wait loop does not hang.
                        isWaitingForInsignia = true;
                        itemDef.AssetBundleInfo.Provide(_successItemDef =>
                            {
                                _success &= _successItemDef;
                                isWaitingForInsignia = false;
                            });
                    }
                }

                var swordItem = _handle.RawAssassin.equippedElements.Find(_item => _item.slot == AcierProtocol.EInventorySlot.SlotWeapon);
                if (swordItem != null)
                {
                    var swordGuid = new Types.UIGUID(swordItem.element.guid);
                    if (swordGuid.Valid == true)
                    {
                        var itemId = db.FindGameIdFromGuid(swordGuid);
                        var itemDef = global::Main.Instance.GameDB.GetItem<global::Database.ItemDef>(itemId);

                        isWaitingForSword = true;
                        itemDef.AssetBundleInfo.Provide(_successItemDef => {
                            _success &= _successItemDef;
                            isWaitingForSword = false;
                        });
                    }
                }

                var wait = new WaitForEndOfFrame();
                while (isWaitingForSword == true || isWaitingForInsignia == true)
                {
                    yield return wait;
                }
            }

            this.OnAssetBundlesLoaded(_success, _handle, _humanoidDef, _transition);
        }

        /// <summary>
        /// Continues only if every bundle loaded and the controller is still active. Otherwise it
        /// undoes the load state; clearing IsCreatingAssassin also lets a queued QueueSetupAvatars
        /// go ahead.
        /// </summary>
        private void OnAssetBundlesLoaded(bool _success, UIAssassinRankDisplay.AssassinHandle _handle, global::Database.HumanoidDef _humanoidDef, bool _transition)
        {
            if (_success == true && IsActive == true)
            {
                global::Main.Instance.StartCoroutine(this.InstanciateAssassinAsync(_handle, _humanoidDef, _transition, m_assassinLoadedCallback));
            }
            else
            {
                if (m_loadAninMgr != null)
                {
                    m_loadAninMgr.RemoveLoadAnim(m_loadInfo);
                }
                m_assassinLoadedCallback = null;
                this.IsCreatingAssassin = false;

                if (IsActive == false)
                {
                    DisableScreen();
                }
            }
        }

        /// <summary>
        /// IsActive is checked again after the preload, because the controller can be disabled
        /// while waiting. The cleanup afterwards matches the failure path in OnAssetBundlesLoaded.
        /// With a transition, every renderer under the new avatar is switched off after the loaded
        /// callback has run.
        /// </summary>
        private IEnumerator InstanciateAssassinAsync(UIAssassinRankDisplay.AssassinHandle _handle, global::Database.HumanoidDef _def, bool _transition, AssassinLoadedCallback _assassinLoadedCallback)
        {
            yield return global::Main.Instance.StartCoroutine(HumanoidFactory.Instance.PreloadHumanoidFromDefinitionAsync(_def, _handle.Appearance));

            GameObject obj = null;
            if (IsActive == true)
            {
                obj = this.InstanciateAssassin(_handle, _def, _transition);
                if (_assassinLoadedCallback != null)
                {
                    _assassinLoadedCallback(obj);
                }
            }
            else
            {
                DisableScreen();
            }

            if (m_loadAninMgr != null)
            {
                m_loadAninMgr.RemoveLoadAnim(m_loadInfo);
            }
            m_assassinLoadedCallback = null;
            this.IsCreatingAssassin = false;

            if (_transition == true && obj != null)
            {
                Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// animNameHash stays 0 unless the assassin is real and has a weapon-slot element, in which
        /// case the stored state hash is used. For example, with stored hash H and no equip
        /// animation pending, the animator plays H from the stored normalized time. A hash of 0 or
        /// a pending equip instead calls CancelSwordAnimation.
        /// </summary>
        private GameObject InstanciateAssassin(UIAssassinRankDisplay.AssassinHandle _handle, global::Database.HumanoidDef _def, bool _transition)
        {
            var obj = HumanoidFactory.Instance.CreateHumanoidFromDefinition(_def, true, _handle.Appearance, null, Singleton<GlobalGameIDs>.Instance.m_animatorPlayerAnimus);

            int animNameHash = 0;
            if (_handle.IsPlaceHolder == false)
            {
                if (_handle.RawAssassin.equippedElements != null)
                {
                    for (int i = 0; i < _handle.RawAssassin.equippedElements.Length; ++i)
                    {
                        var element = _handle.RawAssassin.equippedElements[i];

                        if (element.slot == AcierProtocol.EInventorySlot.SlotWeapon)
                        {
                            var itemId = global::Main.SafeGameDb.FindGameIdFromGuid(element.element.guid);
                            var itemDef = global::Main.Instance.GameDB.GetItem<global::Database.ItemDef>(itemId);

                            var weaponHandler = obj.AddComponentIfNotExist<WeaponHandler>();
                            weaponHandler.Initialize(itemDef);

                            animNameHash = s_assassinAnimationNameHash;
                            break;
                        }
                    }
                }
            }
            obj.GetComponent<NavMeshAgent>().enabled = false;
            obj.SetLayerRecursively(Layers.CharacterLayer);
            // The avatar is placed at the placeholder's origin, at unit scale and with the stored
            // rotation, so its pose carries over between previews.
            obj.transform.parent = Placeholder.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = s_assassinRotation;

            var placeholerIdle = obj.AddComponentIfNotExist<PlayerPreviewIdleBehaviour>();

            if (m_shouldResetIdleAnimationOnLoad == false && animNameHash != 0)
            {
                var animator = obj.GetComponent<Animator>();
                animator.Play(animNameHash, 0, s_assassinAnimationNormalizedTime);
            }
            else
            {
                placeholerIdle.CancelSwordAnimation();
            }

            m_shouldResetIdleAnimationOnLoad = false;
            // Idle behaviour runs only for real assassins; silhouettes stay still.
            placeholerIdle.enabled = _handle.IsPlaceHolder == false;

            if (_handle.IsPlaceHolder == true && m_placeHolderMaterial != null)
            {
                var body = obj.transform.FindChild("Body_LOD0");
                if (body != null)
                {
                    var mesh = body.GetComponent<SkinnedMeshRenderer>();
                    if (mesh != null)
                    {
                        // Both material slots of the Body_LOD0 skinned mesh get the placeholder
                        // material. This is skipped if the child or its renderer is missing.
                        mesh.sharedMaterials = new[] { m_placeHolderMaterial, m_placeHolderMaterial };
                    }
                }
            }

            obj.gameObject.SetActive(m_showAvatarWhenCreated);

            // A transition fades the avatar in over 1.5 seconds, with the fade's done callback set
            // to ObjectFadeCallbacks.OnFadeFinishedDestroySelf.
            if (_transition == true)
            {
                var fade = obj.AddComponentIfNotExist<ObjectFade>();
                fade.FadeMode = AcierProtocol.EFadeMode.FadeIn;
                fade.FadeDuration = 1.5f;
                fade.OnFadeDoneCallback = ObjectFadeCallbacks.OnFadeFinishedDestroySelf;
                fade.FadeIn();
            }

            return obj;
        }

        /// <summary>
        /// Reads animator layer 0, so the animation hash and time reapplied later belong to that
        /// layer only. Also records whether the weapon is drawn and whether an equip animation is
        /// playing.
        /// </summary>
        private void StoreAssassinRotation()
        {
            if (this.m_currentAvatar != null)
            {
                s_assassinRotation = this.m_currentAvatar.transform.localRotation;

                var anim = this.m_currentAvatar.GetComponent<Animator>();
                var animState = anim.GetCurrentAnimatorStateInfo(0);

                s_assassinAnimationNameHash = animState.fullPathHash;
                s_assassinAnimationNormalizedTime = animState.normalizedTime;

                var idle = this.m_currentAvatar.GetComponent<PlayerPreviewIdleBehaviour>();
                if (idle != null)
                {
                    s_weaponDrawn = idle.WeaponHandler.WeaponDrawn;
                    m_shouldResetIdleAnimationOnLoad = idle.IsPlayingWeaponEquipAnimation;
                }
            }
        }

        /// <summary>
        /// Polls at each end of frame until the running load clears IsCreatingAssassin, then runs
        /// the setup once, always without the weapon animation.
        /// </summary>
        private IEnumerator QueueSetupAvatars(bool _transition)
        {
            m_isWaitingToSetupAvatars = true;

            var wait = new WaitForEndOfFrame();
            while (IsCreatingAssassin == true)
            {
                yield return wait;
            }

            m_isWaitingToSetupAvatars = false;
            this.SetupAvatars(_transition, false);
        }
        #endregion

        /// <summary>
        /// The rank display asset object
        /// </summary>
        public UIAssassinRankDisplay.AssassinHandle AssassinHandle { get; set; }

        /// <summary>
        /// Should the asset object transition from in game asset
        /// </summary>
        public bool AllowTransition { get; set; }

        /// <summary>
        /// Is the player's assassin currently being loaded
        /// </summary>
        public bool IsCreatingAssassin { get; private set; }

    }
}
