/*
 * Runs an NPC's patrol behavior as attach hooks plus actions that return behavior codes.
 * ActionReturnToPatrol jogs the NPC back toward its patrol unless the current waypoint is a warp
 * target. ActionPatrol enrolls the NPC in its patrol on each call, and an enemy enters roaming
 * when the action starts running. RuntimeData, reached through NpcRuntimeData.Patrol, holds the
 * shared target approacher and a flag that keeps the character out of pooling. CancelPatrol undoes
 * the approacher data, the pooling block and the patrol membership.
 */
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using AcierProtocol;

namespace Assets.Scripts.Mission.AI.Actions
{
    public class PatrolActions : NpcBehaviorComponent
    {
        private const float CloseToPatrolThreshold = 4.0f;
        /// <summary>
        /// Squared so it can be compared with squared distances; 4.0 gives 16. This is the value
        /// ActionReturnToPatrol passes to the approacher.
        /// </summary>
        private const float CloseToPatrolThresholdSqr = CloseToPatrolThreshold * CloseToPatrolThreshold;

        //------------------------------------------------------------------------
        public class RuntimeData : BaseRuntimeData
        {
            /// <summary>
            /// Last demand seen, so CanBePooled changes only when the demand flips.
            /// </summary>
            private bool m_demandAttached = false;

            public RuntimeData( NpcRuntimeData _npcRuntimeData )
                : base( _npcRuntimeData )
            {
            }

            /// <summary>
            /// Example: calling true, then true, then false sets CanBePooled to false on the first
            /// call, leaves it alone on the second, and sets it back to true on the third.
            /// Repeating the same value never touches the character.
            /// </summary>
            public void DemandAttached( bool _demand )
            {
                if ( _demand && !m_demandAttached )
                {
                    NpcRuntimeData.NpcCharacter.CanBePooled = false;
                }
                else if ( !_demand && m_demandAttached )
                {
                    NpcRuntimeData.NpcCharacter.CanBePooled = true;
                }

                m_demandAttached = _demand;
            }
        } // RuntimeData

        //------------------------------------------------------------------------
        public PatrolActions( NpcTreeHolder _npcTreeHolder )
            : base( _npcTreeHolder )
        {
        }

        //------------------------------------------------------------------------
        public void AttachDefault()
        {
            // Forces the idle only when the NPC may act at all. An NPC without a patrol is
            // skipped.
            if ( NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.CanActCommon() )
            {
                var npc = NpcCharacter;
                var npcPatrol = npc.Patrol;
                if ( npcPatrol != null )
                {
                    PatrolHelper.ForceIdleOfWaypoint( npc, npcPatrol.PatrolComponent );
                }
            }
        }

        //------------------------------------------------------------------------
        public BehaviorReturnCode ActionReturnToPatrol( BehaviorReturnCode _lastReturnCode )
        {
            var npcCharacter = NpcCharacter;
            var npcPatrol = npcCharacter.Patrol;

            // The approacher is set up only when the action starts, meaning the previous code was
            // not Running. Later Running calls keep steering with the same data.
            if ( _lastReturnCode != BehaviorReturnCode.Running )
            {
                NpcRuntimeData.Patrol.TargetApproacher.SetData( NpcCharacter.Id, EntityId.InvalidId,
                    EMovementSpeed.EMS_Jog, CloseToPatrolThresholdSqr, float.MaxValue );
            }

            // A warp-target waypoint counts as reached right away, and no steering is done. The
            // int casts only give both branches one type.
            var approachCode = (BehaviorReturnCode)( npcPatrol.PatrolComponent.CurrentWaypoint.WarpTarget
                ? (int)BehaviorReturnCode.Success
                : (int)AiHelper.ApproachSteeringTargetAi( NpcRuntimeData.Patrol.TargetApproacher, npcPatrol ) );

            return approachCode;
        }

        public void AttachReturnToPatrol()
        {
            var npcCharacter = NpcCharacter;
            var unityNavMeshAgent = npcCharacter.UnityComponentCache.NavMeshAgent;
            var npcPatrol = npcCharacter.Patrol;

            // In case we aren't on the NavMesh we have nothing to do here. The Patrol Navigator will send us back on the course.
            if ( unityNavMeshAgent.enabled )
            {
                // CalculatePath fills the reused DummyPath. If no path is found, no move task is
                // created.
                if ( unityNavMeshAgent.CalculatePath( npcPatrol.Position, NpcRuntimeData.Patrol.DummyPath ) )
                {
                    AnimationController animationController = npcCharacter.UnityComponentCache.AnimationController;
                    animationController.TaskManager.CreateAnimationTaskMoveToForcePlay( NpcRuntimeData.Patrol.DummyPath,
                        animationController.CalculateSpeed( EMovementSpeed.EMS_Jog ) );
                }
            }
        }

        //------------------------------------------------------------------------
        public BehaviorReturnCode ActionPatrol( BehaviorReturnCode _lastReturnCode )
        {
            PatrolActions.RuntimeData taskData = NpcRuntimeData.Patrol;
            // This action never returns Success. It keeps running for as long as AddToPatrol
            // succeeds.
            BehaviorReturnCode retCode = AiHelper.AddToPatrol( NpcRuntimeData )
                ? BehaviorReturnCode.Running
                : BehaviorReturnCode.Failure;

            // Blocks pooling while the NPC is patrolling toward a warp-target waypoint. A failure
            // releases the block.
            taskData.DemandAttached( retCode != BehaviorReturnCode.Failure && NpcCharacter.Patrol.PatrolComponent.CurrentWaypoint.WarpTarget );

            // Roaming is entered only on the change into Running, not on every call. NPCs that are
            // not enemies skip it.
            if ( _lastReturnCode != BehaviorReturnCode.Running && retCode == BehaviorReturnCode.Running )
            {
                EnemyCharacter enemy = NpcCharacter as EnemyCharacter;
                if ( enemy != null )
                {
                    EnemyHelper.EnterRoaming(enemy);
                }
            }

            return retCode;
        }

        public void CancelPatrol()
        {
            PatrolActions.RuntimeData taskData = NpcRuntimeData.Patrol;
            // Steps run in this order: clear the approach target, allow pooling again, then leave
            // the patrol.
            taskData.TargetApproacher.Reset();
            taskData.DemandAttached( false );
            AiHelper.RemoveFromPatrol( NpcRuntimeData, true );
        }

        public void AttachPatrol()
        {
            // Clears the approacher data that ActionReturnToPatrol may have set.
            NpcRuntimeData.Patrol.TargetApproacher.Reset();

            // If we are going to patrol, we put our weapon in our back
            var npc = NpcCharacter;
            ICharacterDrawWeaponCarrier npcWithDrawingWeapon = npc.StateMachines as ICharacterDrawWeaponCarrier;
            if ( npcWithDrawingWeapon != null )
            {
                int carrierCount = npcWithDrawingWeapon.CharacterDrawWeapon.Length;
                // Null entries in the carrier array are skipped.
                for ( int carrierIndex = 0; carrierIndex < carrierCount; carrierIndex++ )
                {
                    CharacterDrawWeaponBase characterDrawWeapon = npcWithDrawingWeapon.CharacterDrawWeapon[carrierIndex];
                    if ( characterDrawWeapon != null )
                    {
                        characterDrawWeapon.ReattachDroppedWeapon();
                    }
                }
            }

            // Registers this NPC by id as a member with the patrol's own approacher, after the
            // weapons are reattached.
            npc.Patrol.PatrolComponent.Approacher.PerformMemberAttach( npc.Id );
        }
    }
}
