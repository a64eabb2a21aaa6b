/*
 * Makes a courtesan NPC walk along with a patrol while an upper-body seduce animation plays, and
 * then dance toward a target. Each behavior-tree action returns Running, Success or Failure. Each
 * paired Cancel method takes the NPC out of the patrol and stops any seduce animation still
 * playing on the Special or Base layer. A detached character goes through paths that never create
 * or cancel an animation task.
 */
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.PatrolSeduce;
using SolraDor;
using UnityEngine;

namespace Assets.Scripts.Mission.AI.Actions
{
    public class CourtesanActions : NpcBehaviorComponent
    {
        public CourtesanActions(NpcTreeHolder _npcTreeHolder)
            : base(_npcTreeHolder)
        {
        }

        /// <summary>
        /// A detached character goes through the patrol-only path. An attached one also starts and
        /// stops the upper-body seduce animation.
        /// </summary>
        public BehaviorReturnCode SeduceWalk(BehaviorReturnCode _lastReturnCode)
        {
            if(!NpcCharacter.IsAttached)
            {
                return SeduceWalkNotAttached();
            }
            else
            {
                return SeduceWalkAttached(_lastReturnCode);
            }
        }

        /// <summary>
        /// Undoes SeduceWalk by leaving the patrol and stopping the upper-body seduce animation.
        /// SeduceWalkAttached also calls it when joining fails, and CancelSeduceGuards calls it
        /// first.
        /// </summary>
        public void CancelSeduceWalk()
        {
            AiHelper.RemoveFromPatrol(NpcRuntimeData, true);
            CancelUpperBodySeduce();
        }

        public BehaviorReturnCode SeduceGuards(BehaviorReturnCode _lastReturnCode)
        {
            // While detached, the dance is not started and the action stays Running instead of
            // failing.
            if(!NpcCharacter.IsAttached)
            {
                return BehaviorReturnCode.Running;
            }

            // PlaySeduceDance is the start step, and its bool result tells ActionGeneric whether
            // the dance began.
            return AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, PlaySeduceDance, null);
        }

        public void CancelSeduceGuards()
        {
            CancelSeduceWalk();

            // The Base-layer task is cancelled only when it is the CourtesanSeduce dance, so an
            // unrelated base animation keeps playing.
            if( NpcCharacter.IsAttached &&
                NpcCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.CourtesanSeduce)
            {
                NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base);
            }
        }

        private BehaviorReturnCode SeduceWalkAttached(BehaviorReturnCode _lastReturnCode)
        {
            // Joining the patrol is tried on every tick, not just the first. A refusal at any
            // point cancels the walk and fails the action.
            if(!AiHelper.AddToPatrol(NpcRuntimeData))
            {
                CancelSeduceWalk();
                return BehaviorReturnCode.Failure;
            }

            // On the first tick (previous code not Running), only the upper-body animation is
            // started. The idle-and-stopped check waits for a later tick.
            if(_lastReturnCode != BehaviorReturnCode.Running)
            {
                NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskUpperBodySeduce();
            }
            // Walking phase
            else if(NpcCharacter.Patrol.PatrolComponent.Idles)
            {
                // Success needs the patrol to report idle and the NavMeshAgent to have come to
                // rest, so the animation is cut only once the character has stopped moving.
                if(MathHelper.Approximately(NpcCharacter.UnityComponentCache.NavMeshAgent.velocity.sqrMagnitude, 0.0f))
                {
                    CancelUpperBodySeduce();
                    return BehaviorReturnCode.Success;
                }
            }

            return BehaviorReturnCode.Running;
        }

        private BehaviorReturnCode SeduceWalkNotAttached()
        {
            NpcCharacter npc = NpcCharacter;
            // With no animation to wait on, the result follows the patrol alone: Success once it
            // idles, Running while it moves, and Failure if the NPC cannot join.
            if(AiHelper.AddToPatrol(NpcRuntimeData))
            {
                Patrol patrol = npc.Patrol;
                return patrol.PatrolComponent.Idles ? BehaviorReturnCode.Success : BehaviorReturnCode.Running;
            }
            else
            {
                return BehaviorReturnCode.Failure;
            }
        }

        private void CancelUpperBodySeduce()
        {
            if(    NpcCharacter.IsAttached
                && NpcCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Special) == AnimationTaskType.SpecialSeduce)
            {
                NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Special);
            }
        }

        private bool PlaySeduceDance()
        {
            // targetId stays null when the patrol state machines carry no PatrolSeduce or it has
            // no Dancing payload. In that case the dance task is created with a null target.
            EntityId targetId = null;
            var patrolCarrier = NpcCharacter.Patrol.PatrolStateMachines as IPatrolSeduceCarrier;
            if(patrolCarrier != null)
            {
                PatrolSeduce patrolSeduce = patrolCarrier.PatrolSeduce;
                if(patrolSeduce != null)
                {
                    var dancingPayload = patrolSeduce.GetPayload<DancingState.Payload>(EStateType.PatrolSeduce_Dancing);
                    if(dancingPayload != null)
                    {
                        targetId = dancingPayload.TargetId;
                    }
                }
            }
            bool success = NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskCourtesanSeduce(targetId);
            // The courtesan leaves the patrol only after the dance task was created, so a failed
            // start keeps it in the patrol.
            if(success)
            {
                AiHelper.RemoveFromPatrol(NpcRuntimeData);
            }
            return success;
        }
    }
}
