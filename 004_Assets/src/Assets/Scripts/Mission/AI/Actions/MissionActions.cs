/*
 * Moves an interaction character toward the flee target held in its current main-state payload.
 * The behavior action and the attach hook both call StartApproachMissionAlertedTarget, which
 * samples the nav mesh near that target, stores the approach data in the mission runtime data and
 * hands movement to AiHelper. While the last code is Running the action keeps returning Running
 * without restarting the approach.
 */
using AcierProtocol;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.StateMachines.InteractionCharacterMain.FleeState;
using SharedBaseLib;
using SharedBaseLib.System;
using UnityEngine;

namespace Assets.Scripts.Mission.AI.Actions
{
    public class MissionActions : NpcBehaviorComponent
    {
        #region Constructors and Destructors

        public MissionActions(NpcTreeHolder _npcTreeHolder) : base(_npcTreeHolder) { }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts the approach only on a tick whose previous result was not Running.
        /// </summary>
        public BehaviorReturnCode ActionApproachMissionAlertedTarget(BehaviorReturnCode _lastReturnCode)
        {
            if (_lastReturnCode == BehaviorReturnCode.Running)
            {
                return BehaviorReturnCode.Running;
            }

            return StartApproachMissionAlertedTarget();
        }

        /// <summary>
        /// Attach hook; the return code of the start is discarded.
        /// </summary>
        public void AttachApproachMissionAlertedTarget()
        {
            StartApproachMissionAlertedTarget();
        }

        /// <summary>
        /// Failure when the character is not an InteractionCharacter, its current main state has no
        /// FleeTargetPayload, or no nav mesh point is found near the flee target.
        /// </summary>
        private BehaviorReturnCode StartApproachMissionAlertedTarget()
        {
            InteractionCharacter myInteractionCharacter = NpcCharacter as InteractionCharacter;
            if (myInteractionCharacter == null)
            {
                return BehaviorReturnCode.Failure;
            }

            Logic.StateMachines.IPayload interactionPayload = myInteractionCharacter.InteractionCharacterStateMachines.InteractionCharacterMain.CurrentStatePayload;
            FleeTargetPayload fleePayload = interactionPayload as FleeTargetPayload;
            if (fleePayload == null)
            {
                return BehaviorReturnCode.Failure;
            }

            Vector3 fleeTarget = fleePayload.FleeTarget;

            NavMeshHit hit;
#pragma warning disable CS0618 // Type or member is obsolete
            // The NPC approaches the sampled nav mesh point, not the raw flee target.
            if (NavigationHelper.CascadingSamplePosition(fleeTarget, out hit, NavMeshLayers.WalkableLayerMaskPreset))
            {
                // Approach data is stored with run speed before the approach starts.
                NpcRuntimeData.Mission.TargetApproacher.SetData(this.NpcCharacter.Id, hit.position, EMovementSpeed.Run, 2);
#pragma warning restore CS0618 // Type or member is obsolete
                BehaviorReturnCode returnCode = AiHelper.ApproachCurrentTargetAi(NpcRuntimeData.Mission.TargetApproacher, hit.position);
                return returnCode;
            }
            return BehaviorReturnCode.Failure;
        }

        #endregion
    }
}
