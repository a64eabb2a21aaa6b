/*
 * Turns taps into interactions with on-screen icons for the player character. A tap is cast from
 * the UI camera against interactable UI colliders, nearest first, and the first IconDisplay that
 * accepts it acts with the player's NavMeshAgent. For the default action, the selected entity's
 * icon wins; otherwise the interactable icon nearest the screen centre is used. GetObjectsOnScreen
 * gathers selection candidates from icons, then from nearby visible interactable characters, then
 * from the current selection. IndicatorEffect switches two particle emitters between a fixed
 * emission rate and zero.
 */
using UnityEngine;

using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Ingame;

using LogicInterface = Assets.Scripts.Mission.Logic.Components.LogicInterface;
using PlayerHelper = Assets.Scripts.Mission.Logic.PlayerHelper;

// using IndicatorManager = Assets.Scripts.Mission.Selection.IndicatorManager; (names no type of the project; unused)

using SharedBaseLib.Core;
using SharedBaseLib.System;
using SharedBaseLib.System.Extensions;
using System.Collections.ObjectModel;

using Layers = SharedBaseLib.System.Layers;

// using ItemEntity = Assets.Scripts.Mission.Logic.ItemEntity; (names no type of the project; unused)
// using SingleInteractionContainer = Assets.Scripts.Mission.Logic.SingleInteractionContainer; (names no type of the project; unused)
// using EntityCategory = Assets.Scripts.Mission.Logic.EntityCategory; (names no type of the project; unused)
using Assets.Scripts.Mission.Logic.Commands;

// using EntitySmartIcon = Assets.Scripts.UI.Ingame.EntitySmartIcon; (names no type of the project; unused)
using SelectionManager = Assets.Scripts.Mission.Selection.SelectionManager;
// using IndicatorType = Assets.Scripts.Mission.Selection.IndicatorType; (names no type of the project; unused)
using SolraDor;
using SolraDor.Messenger;

public class IndicatorEffect : MonoBehaviour
{
    public ParticleSystem MainEmitter;
    public ParticleSystem SubEmitter;

    /// <summary>
    /// Sets both emitters to 4 particles per unit of time and starts them, so it also resumes after
    /// Pause.
    /// </summary>
    public void Play()
    {
        MainEmitter.emissionRate = 4;
        SubEmitter.emissionRate = 4;
        MainEmitter.Play();
        SubEmitter.Play();


    }

    /// <summary>
    /// Only sets the rates to zero and does not stop the systems, so particles already alive finish
    /// their lifetime.
    /// </summary>
    public void Pause()
    {
        MainEmitter.emissionRate = 0;
        SubEmitter.emissionRate = 0;
    }

}
namespace SolraDor.Acier
{
    public class IconInterpreter : AbstractInterpreter
    {
        /// <summary>
        /// Sorts hits by ascending distance from the ray origin, so the closest collider is offered
        /// the tap first.
        /// </summary>
        static int raycastOrder(RaycastHit _left, RaycastHit _right)
        {
            return _left.distance.CompareTo(_right.distance);
        }

        /// <summary>
        /// False until the player entity exists, because the agent is read through
        /// LogicMain.PlayerEntity.
        /// </summary>
        public bool IsReady
        {
            get { return NavMeshAgent != null; }
        }

        public static NavMeshAgent NavMeshAgent
        {
            get
            {
                return LogicMain.PlayerEntity == null ? null : LogicMain.PlayerEntity.UnityComponentCache.NavMeshAgent;
            }
        }

        public static PlayerCharacter Entity
        {
            get { return LogicMain.PlayerEntity; }
        }

        public override IconMaterial GetDefaultActionIcon()
        {
            var iconDisplay = GetDefaultIconDisplay();
            if (iconDisplay == null)
                return IconMaterial.Invalid;

            return iconDisplay.GetIcon();
        }

        public override bool OnTriggerDefaultAction()
        {
            // The base handler gets the first chance; the default icon is tried only if the base
            // handler declines.
            if (base.OnTriggerDefaultAction())
                return true;

            var iconDisplay = GetDefaultIconDisplay();
            // If no icon passes IsIconInteractable, GetDefaultIconDisplay gives null and the
            // action is not handled.
            if (iconDisplay != null && iconDisplay.OnTap(NavMeshAgent))
                return true;

            return false;
        }

        public override bool OnSecondTap(TapEvent _event)
        {
            // A second tap gets exactly the same icon handling as a first tap.
            return OnTap(_event);
        }

        public override bool OnTap(TapEvent _event)
        {
            return EvaluateIconTap(_event.ScreenPosition);
        }

        public override void OnUpdate()
        {
            MoveInterpreterDecals.Instance.Update();
        }


        /// <summary>
        /// Evaluates the tap event.
        /// </summary>
        /// <param name="_position"></param>
        bool EvaluateIconTap(Vector2 _position)
        {
            bool uiTouched = false;
            Camera uiCamera = UiMain.Instance.UICamera;
            Ray ray = uiCamera.ScreenPointToRay(_position);
            // The origin is moved 500 units back along the ray, so the search also reaches UI
            // colliders lying up to that far behind the camera's own start point.
            ray.origin -= ray.direction * 500f;

            const float raycastMaxDistance = float.PositiveInfinity;
            RaycastHit[] hits = Physics.RaycastAll(ray, raycastMaxDistance, Layers.InteractableUiLayerMask);
            if (hits != null && hits.Length > 0)
            {
                System.Array.Sort(hits, raycastOrder);

                // The loop stops at the first IconDisplay whose OnTap returns true; hits whose
                // collider is not on the interactable UI layer are skipped.
                for (int i = 0; i < hits.Length && !uiTouched; ++i)
                {
                    if (hits[i].collider.gameObject.layer == Layers.InteractableUiLayer)
                    {
                        var iconDisplay = hits[i].collider.gameObject.GetComponent<IconDisplay>();
                        if (iconDisplay != null)
                        {
                            NavMeshAgent playerHandle = NavMeshAgent;
                            uiTouched = iconDisplay.OnTap(playerHandle);
                        }
                    }
                }

                // This tap will be checked by the IconInterpreter, which will handle all
                // UI taps accordingly and not get the entity selected. If we are tapping
                // somewhere where the raycast hit something on the ui layer, we cannot
                // possibly want to select the entity behind it (e.g. HUD elements)
                uiTouched = true;
            }

            // This is true whenever the raycast hit anything, and false only when nothing on the
            // mask was hit.
            return uiTouched;
        }


        /// <summary>
        /// Returns the first icon, in list order, that belongs to the selected entity. Otherwise it
        /// returns the icon whose transform position is nearest the screen centre in pixels. For
        /// example, on a 1920 by 1080 screen the centre is (960, 540). An icon at (1000, 540) is 40
        /// away and is chosen over one at (960, 700), which is 160 away. Returns null when no icon
        /// passes the interactable check.
        /// </summary>
        IconDisplay GetDefaultIconDisplay()
        {
            ReadOnlyCollection<IconDisplay> instances = IconDisplay.ReadOnlyInstances;

            float minIconDist = float.MaxValue;
            IconDisplay ret = null;

            for (int i = 0; i < instances.Count; ++i)
            {
                IconDisplay iconDisplay = instances[i];

                if (!IsIconInteractable(iconDisplay))
                    continue;

                EntityIcon icon = iconDisplay.IconAttachment as EntityIcon;
                if (icon != null)
                {
                    EntityId selectedEntityId = UiMain.Instance.LogicInterface.SelectedEntityId;
                    if (icon.EntityId.Equals(selectedEntityId))
                    {
                        return iconDisplay;
                    }
                }

                // The icon transform position is compared directly with pixel coordinates, with z
                // taken as zero.
                float iconDist = (iconDisplay.transform.position - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0)).magnitude;
                if (iconDist < minIconDist)
                {
                    minIconDist = iconDist;
                    ret = iconDisplay;
                }
            }

            return ret;
        }

        /// <summary>
        /// The icon must be active in itself, and its attachment must be interactable and have an
        /// interact action. Its icon must also resolve to a texture. Smart icons must in addition
        /// be visible, unless _checkVisible is false, and must not be hidden on a border. Their top
        /// priority must also be 4 or more. The attachment is read without a null check, so it must
        /// be set.
        /// </summary>
        protected static bool IsIconInteractable(IconDisplay _icon, bool _checkVisible = true)
        {
            if (!_icon.gameObject.activeSelf)
                return false;

            // respect all visibility logic for traditional/non-absurd icons
            SmartIcon si = _icon.IconAttachment as SmartIcon;
            if (si != null)
            {
                if (_checkVisible && !si.Visible)
                    return false;

                if (si.IsHiddenOnBorders && si.IsOnBorder)
                    return false;

                if (si.TopPriority < 4)
                    return false;
            }

            if (!_icon.IconAttachment.IsInteractable || !_icon.IconAttachment.HasInteractAction)
                return false;

            Texture2D texture = IconManager.Instance.GetTexture(_icon.GetIcon());
            if (texture == null)
                return false;

            return true;
        }


        /// <summary>
        /// Pairs a selectable entity with the screen position used to rank it.
        /// </summary>
        protected class SelectionCandidate
        {
            public ISelectable Entity;
            public Vector2 ScreenPosition;
        }

        /// <summary>
        /// Appends to _results and does not clear it, so callers pass an empty list when they want
        /// a fresh search.
        /// </summary>
        protected void GetObjectsOnScreen(BBSimpleList<SelectionCandidate> _results)
        {
            // find out if the currently selected entity is among our candidates
            bool selectedEntityFound = false;
            ISelectable selectedEntity = SelectionManager.Instance.Selection;

            // icon based search
            ReadOnlyCollection<IconDisplay> instances = IconDisplay.ReadOnlyInstances;
            for (int i = 0; i < instances.Count; ++i)
            {
                IconDisplay iconDisplay = instances[i];

                // Visibility is not checked here, so icons that are currently hidden still yield
                // candidates.
                if (!IsIconInteractable(iconDisplay, false))
                    continue;

                EntityIcon icon = iconDisplay.IconAttachment as EntityIcon;
                if (icon == null)
                    continue;

                ISelectable entity = icon.EntityId.TryGetEntity<ISelectable>();
                if (entity == null)
                    continue;

                if (entity == selectedEntity)
                    selectedEntityFound = true;

                _results.Add(new SelectionCandidate
                {
                    Entity = entity,
                    ScreenPosition = iconDisplay.transform.position
                });
            }

            // frustum based search for items that don't have icons
            Vector3 charPos = LogicMain.PlayerEntity.Position;
            Camera camera = Camera.main;
            Vector3 camPos = camera.transform.position;

            RaycastHit hit;
            // Only colliders within 20 units of the player on the interactor layers are
            // considered; the player entity must exist and Camera.main must be set.
            Collider[] colliders = Physics.OverlapSphere(charPos, 20f, Layers.InteractorsLayerMask);
            for (int i = 0; i < colliders.Length; ++i)
            {
                Collider collider = colliders[i];

                if (collider.tag != "Interactable")
                    continue;

                Bounds bounds = collider.bounds;
                Vector3 screenPoint = bounds.center;
                screenPoint = camera.WorldToScreenPoint(screenPoint);
                // WorldToScreenPoint gives z as the distance in front of the camera. This rejects
                // points outside the pixel rectangle and points nearer than the near plane or
                // beyond the far plane.
                if (screenPoint.x < 0 || screenPoint.x > camera.pixelWidth ||
                    screenPoint.y < 0 || screenPoint.y > camera.pixelHeight ||
                    screenPoint.z < camera.nearClipPlane || screenPoint.z > camera.farClipPlane)
                {
                    continue;
                }

                Character entity = Assets.Scripts.Mission.Logic.Helpers.TryGetEntity(collider.gameObject) as Character;
                if (entity == null)
                    continue;

                if (!entity.IsSelectable() || !PlayerHelper.AssassinInteraction.CanInteractWithNpc(entity.Id))
                    continue;

                // Characters already added through their icon are skipped, so the icon position
                // takes precedence over the projected one.
                int existingIndex = _results.FindIndex(_c => _c.Entity == entity);
                if (existingIndex >= 0)
                    continue;

                // Aims at 45% of the bounds height above the centre: a centre at y=1 with height 2
                // gives y=1.9.
                Vector3 entityRaycastTarget = bounds.center + Vector3.up * bounds.size.y * .45f;
                Vector3 checkDir = camPos - entityRaycastTarget;
                float checkDistance = checkDir.magnitude;

                // Skips the candidate when the camera sits on the target, or when static geometry
                // blocks the line from the target to the camera.
                if (checkDistance < 0.001f || 
                    Physics.Raycast(entityRaycastTarget, checkDir / checkDistance, out hit, checkDistance, Layers.StaticCollidersLayersMaskPreset))
                {
                    continue;
                }

                if (entity == selectedEntity)
                    selectedEntityFound = true;

                _results.Add(new SelectionCandidate
                {
                    Entity = entity,
                    ScreenPosition = screenPoint
                });
            }


            // if not found, forcefully add a candidate for our currently selected entity (for cases when we're tapping empty air)
            if (!selectedEntityFound && selectedEntity != null)
            {
                _results.Add(new SelectionCandidate
                {
                    Entity = selectedEntity,
                    ScreenPosition = camera.WorldToScreenPoint(selectedEntity.Position)
                });
            }
        }
    }
}
