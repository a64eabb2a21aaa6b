/*
 * Maps Unity layer names to layer indices and bitmasks. Each layer has a name constant, a private
 * cached index that starts at int.MinValue, and a public getter that reads that cache through
 * Validate. Every layer except Default also has a LayerMask built from its name by
 * LayerMaskExtensions.Create. The masks and presets are static readonly fields set when the type
 * initializes, so they are computed without Init. The index getters return real values only after
 * Init has looked every name up with LayerMask.NameToLayer, which Main.InitOnDemand does through
 * InitInternal.
 */
using UnityEngine;
using SolraDor.Utils.Extensions;
using System.Diagnostics;

namespace SharedBaseLib.System
{
    public static class Layers
    {
        /// <summary>
        /// int.MinValue marks an index that has not been looked up yet. It cannot be confused with
        /// a NameToLayer result, which is -1 for an unknown name and 0 to 31 otherwise. Every other
        /// m_ index field uses the same sentinel.
        /// </summary>
        private static int m_defaultLayer = int.MinValue;
        /// <summary>
        /// Yields int.MinValue if read before Init, and -1 if Init ran but the project has no layer
        /// by this name.
        /// </summary>
        public static int DefaultLayer => Validate(m_defaultLayer);
        public const string LayerNameDefault = "Default";

        private static int m_interactableUiLayer = int.MinValue;
        public static int InteractableUiLayer => Validate(m_interactableUiLayer);
        public const string LayerNameInteractableUi = "UI_Interactable";
        /// <summary>
        /// Built from the name alone when the class first initializes, so unlike the index getter
        /// beside it, this mask does not wait for Init.
        /// </summary>
        public static readonly LayerMask InteractableUiLayerMask = LayerMaskExtensions.Create(LayerNameInteractableUi);

        private static int m_nonInteractableUiLayer = int.MinValue;
        public static int NonInteractableUiLayer => Validate(m_nonInteractableUiLayer);
        public const string LayerNameNonInteractableUi = "UI_NonInteractable";
        public static readonly LayerMask NonInteractableUiLayerMask = LayerMaskExtensions.Create(LayerNameNonInteractableUi);

        private static int m_characterLayer = int.MinValue;
        public static int CharacterLayer => Validate(m_characterLayer);
        public const string LayerNameCharacter = "Character";
        public static readonly LayerMask CharacterLayerMask = LayerMaskExtensions.Create(LayerNameCharacter);

        private static int m_staticOverlayLayer = int.MinValue;
        public static int StaticOverlayLayer => Validate(m_staticOverlayLayer);
        public const string LayerNameStaticOverlay = "StaticOverlay";
        public static readonly LayerMask StaticOverlayLayerMask = LayerMaskExtensions.Create(LayerNameStaticOverlay);

        private static int m_staticColliderNoShadowLayer = int.MinValue;
        public static int StaticColliderNoShadowLayer => Validate(m_staticColliderNoShadowLayer);
        public const string LayerNameStaticColliderNoShadow = "StaticCollider_NoShadow";
        public static readonly LayerMask StaticColliderNoShadowLayerMask = LayerMaskExtensions.Create(LayerNameStaticColliderNoShadow);

        private static int m_staticColliderNoShadowCameraSeeThroughLayer = int.MinValue;
        public static int StaticColliderNoShadowCameraSeeThroughLayer => Validate(m_staticColliderNoShadowCameraSeeThroughLayer);
        public const string LayerNameStaticColliderNoShadowCameraSeeThrough = "StaticCollider_NoShadow_CameraSeeThrough";
        public static readonly LayerMask LayerNameStaticColliderNoShadowCameraSeeThroughMask = LayerMaskExtensions.Create(LayerNameStaticColliderNoShadowCameraSeeThrough);

        private static int m_interactorsLayer = int.MinValue;
        public static int InteractorsLayer => Validate(m_interactorsLayer);
        public const string LayerNameInteractors = "Interactors";
        public static readonly LayerMask InteractorsLayerMask = LayerMaskExtensions.Create(LayerNameInteractors);

        private static int m_cameraBlockerLayer = int.MinValue;
        public static int CameraBlockerLayer => Validate(m_cameraBlockerLayer);
        public const string LayerNameCameraBlocker = "CameraBlocker";
        public static readonly LayerMask CameraBlockerLayerMask = LayerMaskExtensions.Create(LayerNameCameraBlocker);

        private static int m_staticColliderShadowLayer = int.MinValue;
        public static int StaticColliderShadowLayer => Validate(m_staticColliderShadowLayer);
        public const string LayerNameStaticColliderShadow = "StaticCollider_Shadow";
        public static readonly LayerMask StaticColliderShadowLayerMask = LayerMaskExtensions.Create(LayerNameStaticColliderShadow);

        private static int m_offMeshLinkLayer = int.MinValue;
        public static int OffMeshLinkLayer => Validate(m_offMeshLinkLayer);
        public const string LayerNameOffMeshLink = "OffMeshLink";
        public static readonly LayerMask OffMeshLinkLayerMask = LayerMaskExtensions.Create(LayerNameOffMeshLink);

        private static int m_uiLayer = int.MinValue;
        public static int UILayer => Validate(m_uiLayer);
        public const string LayerNameUI = "UI";
        public static readonly LayerMask UILayerMask = LayerMaskExtensions.Create(LayerNameUI);

        private static int m_uiSharedLayer = int.MinValue;
        public static int UISharedLayer => Validate(m_uiSharedLayer);
        public const string LayerNameUIShared = "UIShared";
        public static readonly LayerMask UISharedLayerMask = LayerMaskExtensions.Create(LayerNameUIShared);

        private static int m_ui3DLayer = int.MinValue;
        public static int UI3DLayer => Validate(m_ui3DLayer);
        public const string LayerNameUI3D = "UI3D";
        public static readonly LayerMask UI3DLayerMask = LayerMaskExtensions.Create(LayerNameUI3D);

        private static int m_missionBarrierLayer = int.MinValue;
        public static int MissionBarrierLayer => Validate(m_missionBarrierLayer);
        public const string LayerNameMissionBarrier = "MissionBarrier";
        public static readonly LayerMask MissionBarrierLayerMask = LayerMaskExtensions.Create(LayerNameMissionBarrier);

        // Presets
        public static readonly LayerMask UILayersMaskPreset = LayerMaskExtensions.Create(LayerNameInteractableUi, LayerNameNonInteractableUi, LayerNameUI3D);
        /// <summary>
        /// A preset merges several names into one mask that matches any of them. This one covers
        /// all three static collider layers: with shadow, without shadow, and the camera
        /// see-through one.
        /// </summary>
        public static readonly LayerMask StaticCollidersLayersMaskPreset = LayerMaskExtensions.Create(LayerNameStaticColliderNoShadow, LayerNameStaticColliderShadow, LayerNameStaticColliderNoShadowCameraSeeThrough);
        /// <summary>
        /// Swaps the see-through layer for CameraBlocker, so
        /// StaticCollider_NoShadow_CameraSeeThrough is outside this mask and alone in the next one.
        /// </summary>
        public static readonly LayerMask StaticColliderCameraBlockersLayersMaskPreset = LayerMaskExtensions.Create(LayerNameStaticColliderNoShadow, LayerNameStaticColliderShadow, LayerNameCameraBlocker);
        public static readonly LayerMask StaticColliderCameraSeeThroughLayersMaskPreset = LayerMaskExtensions.Create(LayerNameStaticColliderNoShadowCameraSeeThrough);
        /// <summary>
        /// Mixes both shadow variants of the static colliders with Interactors and UI_Interactable.
        /// UI_NonInteractable and the see-through collider layer are left out.
        /// </summary>
        public static readonly LayerMask InteractionLayersMaskPreset = LayerMaskExtensions.Create(LayerNameStaticColliderNoShadow, LayerNameStaticColliderShadow, LayerNameInteractors, LayerNameInteractableUi);

        /// <summary>
        /// Must run before any index getter is read, because it is what replaces each sentinel with
        /// NameToLayer's result. A second call repeats the same lookups and stores the same values.
        /// </summary>
        public static void Init()
        {
            m_defaultLayer = UnityEngine.LayerMask.NameToLayer(LayerNameDefault);
            m_interactableUiLayer = UnityEngine.LayerMask.NameToLayer(LayerNameInteractableUi);
            m_nonInteractableUiLayer = UnityEngine.LayerMask.NameToLayer(LayerNameNonInteractableUi);
            m_characterLayer = UnityEngine.LayerMask.NameToLayer(LayerNameCharacter);
            m_staticOverlayLayer = UnityEngine.LayerMask.NameToLayer(LayerNameStaticOverlay);
            m_staticColliderNoShadowLayer = UnityEngine.LayerMask.NameToLayer(LayerNameStaticColliderNoShadow);
            m_staticColliderNoShadowCameraSeeThroughLayer = UnityEngine.LayerMask.NameToLayer(LayerNameStaticColliderNoShadowCameraSeeThrough);
            m_interactorsLayer = UnityEngine.LayerMask.NameToLayer(LayerNameInteractors);
            m_cameraBlockerLayer = UnityEngine.LayerMask.NameToLayer(LayerNameCameraBlocker);
            m_staticColliderShadowLayer = UnityEngine.LayerMask.NameToLayer(LayerNameStaticColliderShadow);
            m_offMeshLinkLayer = UnityEngine.LayerMask.NameToLayer(LayerNameOffMeshLink);
            m_uiLayer = UnityEngine.LayerMask.NameToLayer(LayerNameUI);
            m_uiSharedLayer = UnityEngine.LayerMask.NameToLayer(LayerNameUIShared);
            m_ui3DLayer = UnityEngine.LayerMask.NameToLayer(LayerNameUI3D);
            m_missionBarrierLayer = UnityEngine.LayerMask.NameToLayer(LayerNameMissionBarrier);


        }

        /// <summary>
        /// With Conditional, the compiler drops every call to this method, arguments included,
        /// wherever the UNITY_DEBUG symbol is not defined.
        /// </summary>
        [Conditional("UNITY_DEBUG")]
        private static void ValidateAndThrowException(int _layer)
        {
            // Only the never-initialized sentinel throws. The -1 that NameToLayer gives for an
            // unknown name passes through.
            if (_layer == int.MinValue)
            {
                throw new LayerUsedTooEarlyException();
            }
        }
        /// <summary>
        /// Returns the cached index unchanged, so a read before Init gives int.MinValue rather than
        /// an exception.
        /// </summary>
        private static int Validate(int _layer)
        {
            return _layer;
        }
    }
}
