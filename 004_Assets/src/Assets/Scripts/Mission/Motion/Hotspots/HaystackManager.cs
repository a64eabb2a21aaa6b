/*
 * Creates Haystack entities for the active hotspots under the "Haystacks" node and implements the
 * hideout hooks for them. Each haystack gets a raised interact icon and an in-haystack prefab
 * child, whose Animator the entity keeps. Interact prefers a leap of faith: when one is possible,
 * the approach target is the leap position. If no leap is possible or that target is refused, it
 * falls back to entering the hideout on foot. Exiting, killing and the idle check go to the player
 * entity's KillFromHaystack and its base animation layer.
 */
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public class HaystackManager : HideoutManager<Haystack>
    {
        public HaystackManager() : base("Haystacks")
        {
        }

        protected override bool Interact(AssassinCharacter _assassin, Haystack _entity, NavMeshAgent _agent)
        {
            bool interactionResult = false;
            // Nothing is tried while a hideout is already current (m_currentHideout not
            // InvalidId), so the player cannot enter a second haystack from inside one.
            if (m_currentHideout == EntityId.InvalidId && _assassin.AssassinInteraction.CanInteractWithInteractableObject(_entity.Id) && _agent != null)
            {
                Vector3 leapPosition;
                if (ParcourHelper.CanLeapOfFaith(_assassin, _entity, out leapPosition))
                {
                    // This overload takes a position instead of a locator and passes false as the
                    // last argument, unlike the locator path in HideoutManager.
                    if (_assassin.AssassinCharacterStateMachines.AssassinApproachingTarget.SetTarget(_entity.Id, EInteractionReason.InteractWithObject, leapPosition, false))
                        return true;
                }

                // Reached when no leap is possible or SetTarget refused the leap target, so a
                // failed leap still lets the player enter on foot.
                interactionResult = ParcourHelper.TryEnterHideout(_assassin, _entity, _agent);
            }

            return interactionResult;
        }

        protected override void CreateObject(GameObject _go)
        {
            MissionHotspots missionHotspots = Singleton<MissionManager>.Instance.MissionMain.GetComponent<MissionHotspots>();
            // Hotspots the mission marks inactive get no entity, icon or prefab, so they cannot be
            // interacted with.
            if (!missionHotspots.HotspotIsActive(_go))
                return;

            Vector3 position = _go.transform.position;
            Quaternion rotation = _go.transform.rotation;
            EntityWrapperComponent entityWrapperComponent = _go.AddComponentIfNotExist<EntityWrapperComponent>();
            Haystack haystack = global::Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<Haystack>(InteractableObjectData.Instance.GetDefinitionByName("Haystack"), entityWrapperComponent, null);
            haystack.Position = position;
            haystack.Rotation = rotation;
            haystack.OnActivate();

            HaystackIcon iconAttachment = new HaystackIcon();
            haystack.HeadIcon.IconAttachment = iconAttachment;
            // The icon sits 2 units above the haystack's origin.
            iconAttachment.Offset3D = new Vector3(0f, 2f, 0f);
            iconAttachment.SetIcon(IconMaterial.InteractHaystack, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.ApproachIcon);
            iconAttachment.SetInteractable(true, InteractAction);

            // If a direct child already has the item's name it is reused, so running Initialize
            // again does not stack duplicate prefabs.
            GameObject prefab = CreatePrefabIfNotExists(_go, Singleton<GlobalGameIDs>.Instance.m_envInHaystackDynamic);
            Rendering.ConfigureLightProbes(prefab, null);
            // The Animator comes from the prefab child, not from the hotspot object itself.
            haystack.Animator = prefab.GetComponent<Animator>();
            // The rescan runs after the prefab child has been attached, so the highlight covers
            // the object with that child in place.
            haystack.Highlight.RescanGameObjects();
        }

        protected override bool OnExitHideout(AssassinCharacter _assassin, Vector3 _destination)
        {
            // KillFromHaystack is told about the exit before ExitHaystack runs, whatever
            // ExitHaystack then returns.
            LogicMain.PlayerEntity.KillFromHaystack.OnExitHideout();
            return _assassin.ExitHaystack(_destination);
        }

        protected override bool OnKill(EntityId _id)
        {
            return LogicMain.PlayerEntity.KillFromHaystack.OnKill(_id);
        }

        protected override bool IsIdlingInHideout()
        {
            // The player counts as idling only while the base animation layer runs the
            // HayStackIdle task; while entering or leaving, kills and exits are refused.
            return LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.HayStackIdle;
        }
    }
}
