/*
 * Turns each child of the "Codexes" scene node into a registered Codex entity with a tappable
 * approach icon, and handles walking up to a codex and leaving it. Creation is skipped entirely
 * when the mission's objective type is Codices. A tap on the icon goes through the base class's
 * InteractAction into Interact here. Interact succeeds only if the assassin may use the object, an
 * agent exists and a reachable locator is found; it then plays the enter-codex audio and sets the
 * approach target. Leaving first passes the base turn and movement gate, then plays the leave
 * audio and exits the codex.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public class CodexManager : HotspotManager<Codex>
    {
        public CodexManager() : base("Codexes")
        {
        }

        protected override void CreateObject(GameObject _go)
        {
            if (MissionManager.Instance.MissionMain.Data.ObjectiveType == AcierProtocol.EObjectiveType.Codices)
                return; //If mission type is codex, there are to many codices so don't instantiate them all at the same time

            Vector3 position = _go.transform.position;
            Quaternion rotation = _go.transform.rotation;
            EntityWrapperComponent entityWrapperComponent = _go.AddComponentIfNotExist<EntityWrapperComponent>();
            // The definition is looked up by the name "Codex" and attached to the wrapper
            // component added just above, so GetEntity in the base class can later find the entity
            // from this GameObject.
            Codex codex = global::Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<Codex>(InteractableObjectData.Instance.GetDefinitionByName("Codex"), entityWrapperComponent, null);
            codex.Position = position;
            codex.Rotation = rotation;
            codex.OnActivate();
            ApproachEntityIcon iconAttachment = new ApproachEntityIcon();
            codex.HeadIcon.IconAttachment = iconAttachment;
            // A zero offset puts the icon at the entity's own origin, unlike the haystack icon,
            // which is lifted.
            iconAttachment.Offset3D = new Vector3(0f, 0f, 0f);
            iconAttachment.SetIcon(IconMaterial.InteractCodex, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.ApproachIcon);
            // InteractAction resolves the codex from this icon's head icon and runs Interact for
            // the player entity.
            iconAttachment.SetInteractable(true, InteractAction);
        }

        protected override bool Interact(AssassinCharacter _assassin, Codex _entity, NavMeshAgent _agent)
        {
            NavMeshPath navMeshPath;
            Locator locator;
            // The null check on the agent must stay before ChooseClosestLocator, which reads the
            // agent's transform; short-circuiting skips the locator search when an earlier test
            // fails.
            if (_assassin.AssassinInteraction.CanInteractWithInteractableObject(_entity.Id) && _agent != null && _entity.InteractionLocators.ChooseClosestLocator(_agent.transform.position, _assassin.GetAutoPassableNavMeshLayerMask(), out locator, out navMeshPath))
            {
                // The enter sound fires before SetTarget, so it plays even when SetTarget then
                // returns false.
                AudioManager.Instance.EventManager.OnEnterCodex();
                return _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget.SetTarget(_entity.Id, EInteractionReason.InteractWithObject, locator, true);
            }
            return false;
        }

        public override bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination)
        {
            // If the base gate refuses, because the player's state changed this turn or movement
            // is not allowed, no leave audio plays and the codex is not exited.
            if (!base.LeaveInteraction(_assassin, _destination))
                return false;

            AudioManager.Instance.EventManager.OnLeaveCodex();
            return _assassin.AssassinInteraction.ExitCodex();
        }
    }
}
