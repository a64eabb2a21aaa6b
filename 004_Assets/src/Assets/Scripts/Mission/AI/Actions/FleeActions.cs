/*
 * Makes NPCs flee from danger: choose a reachable point away from a source and approach it, time
 * the flight, turn enemies around when they stop, and spread an alarm to nearby guards.
 * ActionUpdateFleeTimer or ActionUpdateFleeSpeed write the flee speed into the NPC's stats and may
 * reset the stored flee source. StartFlee later reads both, and it falls back to the player's
 * position when the source holds the InvalidPosition sentinel. The chosen point is handed to the
 * TargetApproacher, which ActionApproach then drives and CancelCrowdFlee resets. The timer, the
 * approacher and the path buffer are all reached through NpcRuntimeData.Flee.
 */
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.AI;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using static Assets.Scripts.Mission.Logic.StateMachines.CharacterAwareness;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.System;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.Mission.AI.Actions.Parameters;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.AI.Actions
{
    public class FleeActions : NpcBehaviorComponent
    {
        /// <summary>
        /// Flee runtime state: one timer per runtime data object, created up front and never
        /// replaced because the field is readonly.
        /// </summary>
        public class RuntimeData : BaseRuntimeData
        {
            public readonly SimpleGameTimer FleeTimer = new SimpleGameTimer();

            public RuntimeData(NpcRuntimeData _npcRuntimeData)
                    : base(_npcRuntimeData)
            {
            }
        }

        private const float CrowdFleeApproachDistance    = 2.0f;
        /// <summary>
        /// Passed to TargetApproacher as a squared radius, so a value of 4 corresponds to 2 units
        /// around the flee point.
        /// </summary>
        private const float FleeApproachDistanceSqr      = 4f;
        /// <summary>
        /// Fallback directions are tried at multiples of this angle on both sides of the
        /// straight-away direction.
        /// </summary>
        private const float FleeStepAngle                = 30.0f;
        private const float FleeMaxAngle                 = 180.0f;
        private const float FleeTurnAwayFromEdgeThreshold = 1.0f;
        /// <summary>
        /// Loop bound in StartFlee: steps 1 to 5 give ±30° through ±150°. With the base direction
        /// that makes at most 11 directions, and 180° is never sampled.
        /// </summary>
        private const int   FleeStepsAngle               = 6;
        /// <summary>
        /// Sets the NavMesh sample radius as a fraction of the flee distance. For example, a flee
        /// distance of 20 gives a search radius of about 5.24.
        /// </summary>
        private const float FleeSampleDistFactor         = 0.2617994f;
        private const float CevilianFleeStartMaxdistance = 30.0f;
        /// <summary>
        /// Squared once here (900) so it can be compared with the sqrMagnitude of the horizontal
        /// offset from the source.
        /// </summary>
        private const float CevilianFleeStartMaxdistanceSqr = CevilianFleeStartMaxdistance * CevilianFleeStartMaxdistance;

        /// <summary>
        /// Stored in Npc_FleeSourcePosition to mean that no explicit source is set. StartFlee tests
        /// only its x component against it.
        /// </summary>
        private readonly Vector3 InvalidPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

        public FleeActions(NpcTreeHolder _npcTreeHolder)
            : base(_npcTreeHolder)
        {
        }

        public bool IsFleeTimerRunning()
        {
            return FleeTimer.IsRunning;
        }

        /// <summary>
        /// Sets the movement speed without starting the FleeTimer. FleeFromCapture and
        /// BombExplosion keep whatever source position is already stored. Every other reason clears
        /// the source, so the NPC then flees from the player.
        /// </summary>
        public BehaviorReturnCode ActionUpdateFleeSpeed(IParameterContainer _fleeReason, BehaviorReturnCode _lastReturnCode)
        {
            FleeReasonParameters fleeReason = (_fleeReason as FleeReasonParameters);

            NpcStats npcStats = NpcCharacter.NpcStats;

            switch(fleeReason.Reason)
            {
                case FleeReasonParameters.FleeReason.FleeFromCapture:
                case FleeReasonParameters.FleeReason.BombExplosion:
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Run);
                    break;
                case FleeReasonParameters.FleeReason.WalkFromCombat:
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Walk);
                    npcStats.Set(EStatType.Npc_FleeSourcePosition, InvalidPosition);
                    break;
                default:
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Run);
                    npcStats.Set(EStatType.Npc_FleeSourcePosition, InvalidPosition);
                    break;

            }

            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// This action is used when we need to run away from an area (e.g : alarmed guards or panicked civilian crowd)
        /// It starts the "FleeTimer" and sets the flee speed according to the flee reason
        /// </summary>
        /// <param name="_fleeReason">
        /// _fleeReason param determines the reason to flee and sets the "FleeTimer" duration accordingly
        /// </param>
        public BehaviorReturnCode ActionUpdateFleeTimer(IParameterContainer _fleeReason, BehaviorReturnCode _lastReturnCode)
        {
            FleeReasonParameters fleeReason = (_fleeReason as FleeReasonParameters);

            NpcStats npcStats = NpcCharacter.NpcStats;
			
			switch(fleeReason.Reason)
			{
                // Only FleeFromCapture and BombExplosion below leave Npc_FleeSourcePosition
                // untouched, so an earlier stored source keeps steering StartFlee.
                case FleeReasonParameters.FleeReason.StrikingAssassination:
                    FleeTimer.Start(LogicMain.GameDefinition.CrowdFleeAfterStrikingAssasinationExtensionTime);
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Run);
                    npcStats.Set(EStatType.Npc_FleeSourcePosition, InvalidPosition);
                    break;
                case FleeReasonParameters.FleeReason.FleeFromCombat:
                    FleeTimer.Start(LogicMain.GameDefinition.EnemyFleeFromCombatDuration);
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Run);
                    npcStats.Set(EStatType.Npc_FleeSourcePosition, InvalidPosition);
                    break;
                case FleeReasonParameters.FleeReason.FleeFromCapture:
                    FleeTimer.Start(LogicMain.GameDefinition.NpcFleeFromCaptureMinTime);
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Run);
                    break;
                case FleeReasonParameters.FleeReason.BombExplosion:
                    FleeTimer.Start(LogicMain.GameDefinition.CrowdFleeFromBombExplosionMinTime);
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Run);
                    // Clears the bomb-sighting stat once the flight for it has been set up.
                    npcStats.Set(EStatType.Npc_DidSeeBombExplosion, false);
                    break;
                case FleeReasonParameters.FleeReason.WalkFromCombat:
                    FleeTimer.Start(LogicMain.GameDefinition.EnemyWalkFromCombatDuration);
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Walk);
                    npcStats.Set(EStatType.Npc_FleeSourcePosition, InvalidPosition);
                    break;
                default:
                    FleeTimer.Start(LogicMain.GameDefinition.CrowdFleeDefaultExtensionTime);
                    npcStats.Set(EStatType.Npc_FleeSpeed, (int)EMovementSpeed.MS_Run);
                    npcStats.Set(EStatType.Npc_FleeSourcePosition, InvalidPosition);
                    break;
			}
			
			return BehaviorReturnCode.Success;
        }
        
        public BehaviorReturnCode ActionCrowdFlee(BehaviorReturnCode _lastReturnCode)
        {
            // The bool from StartCrowdFlee tells ActionApproach whether a destination was found
            // and handed to the approacher.
            return AiHelper.ActionApproach(_lastReturnCode, NpcCharacter, StartCrowdFlee, TargetApproacher);
        }

        public void AttachCrowdFlee()
        {
            // Starts the flight directly and discards whether a destination was found.
            StartCrowdFlee();
        }

        public void CancelCrowdFlee()
        {
            // Reset drops the current approach target. The flee stats and FleeTimer keep their
            // values.
            TargetApproacher.Reset();
        }

        public BehaviorReturnCode ActionEnemyFleeFromCombat(BehaviorReturnCode _lastReturnCode)
        {
            // Same flow as the crowd flee, but it uses the enemy flee-from-combat distance.
            return AiHelper.ActionApproach(_lastReturnCode, NpcCharacter, StartEnemyFlee, TargetApproacher);
        }

        public BehaviorReturnCode ActionEnemyWait(BehaviorReturnCode _lastReturnCode)
        {
            // The turn happens once, on the first tick of the wait. Later Running ticks only
            // continue the wait.
            if(_lastReturnCode != BehaviorReturnCode.Running)
            {
                // Enemies who arrive near a NavMesh edge turn away from this edge to avoid a stalemate.
                NavMeshHit edgeHit;
                Vector3 npcPosition = NpcCharacter.Position;
                bool turnAwayFromEdge = false;
                // Example: an edge 0.6 units away horizontally is under the 1.0 threshold, so the
                // enemy faces along the edge normal. At 1.5 units it instead turns 180° about the
                // vertical axis.
                if(NavMesh.FindClosestEdge(npcPosition, out edgeHit, NavMeshLayers.GroundSurfaceLayerMask))
                {
                    float distance = edgeHit.position.DistanceXZ(npcPosition);
                    if(distance < FleeTurnAwayFromEdgeThreshold)
                    {
                        NpcCharacter.Rotation = Quaternion.LookRotation(edgeHit.normal);
                        turnAwayFromEdge = true;
                    }
                }

                if(!turnAwayFromEdge)
                {
                    Vector3 enemyRotation = NpcCharacter.Rotation.eulerAngles;
                    NpcCharacter.Rotation = Quaternion.Euler(enemyRotation.x, enemyRotation.y + FleeMaxAngle, enemyRotation.z);
                }
            }
            // The rotation is set before the wait starts, so the Searching idle plays in the new
            // facing.
            return AiHelper.ActionWait(NpcCharacter, IdleType.Searching, _lastReturnCode);
        }

        public BehaviorReturnCode ActionAlarmNearGuards(BehaviorReturnCode _lastReturnCode)
        {
            // The viral distance is squared once (12 becomes 144) and compared with the
            // sqrMagnitude of the full 3D offset, height included.
            float alertDistance = LogicMain.GameDefinition.EnemyFleeFromCombatViralDistance;

            float alertDistanceSquared = alertDistance * alertDistance;

            // Every guard alarmed below receives this NPC's own alarmed payload.
            AlarmedState.AlarmedPayload alarmedPayload = AiHelper.GetAlarmedPayload(NpcCharacter);

            int enemyCount = LogicMain.EntityManager.EnemyCharacterCount;
            for(int i = 0; i < enemyCount; ++i)
            {
                EnemyCharacter enemyCharacter = LogicMain.EntityManager.GetEnemyCharacter(i);

                // Skips the fleeing NPC itself and any slot holding an invalid entity id.
                if( enemyCharacter == NpcCharacter ||
                    enemyCharacter.Id == EntityId.InvalidId)
                {
                    continue;
                }

                if((NpcCharacter.Position - enemyCharacter.Position).sqrMagnitude > alertDistanceSquared)
                {
                    continue;
                }

                // Guards that are dead or dying, already in combat or unconscious are not alarmed.
                // The action returns Success whether or not any guard was alarmed.
                if( CharacterHelper.GetDeadOrAboutToDie(enemyCharacter) ||
                    CharacterHelper.GetIsInCombat(enemyCharacter) ||
                    CharacterHelper.GetIsUnconscious(enemyCharacter))
                {
                    continue;
                }

                EnemyHelper.SetAlarmed(enemyCharacter, alarmedPayload);
            }

            return BehaviorReturnCode.Success;
        }

        private TargetApproacher TargetApproacher
        {
            get { return NpcRuntimeData.Flee.TargetApproacher; }
        }

        private NavMeshPath DummyPath
        {
            get { return NpcRuntimeData.Flee.DummyPath; }
        }

        /// <summary>
        /// Shared with ActionUpdateFleeTimer, which starts it, and IsFleeTimerRunning, which lets
        /// the tree check whether the flight time is still running.
        /// </summary>
        public SimpleGameTimer FleeTimer
        {
            get {  return NpcRuntimeData.Flee.FleeTimer; }
        }

        private bool StartCrowdFlee()
        {
            return StartFlee(LogicMain.GameDefinition.CrowdFleeDistance, false);
        }

        private bool StartEnemyFlee()
        {
            return StartFlee(LogicMain.GameDefinition.EnemyFleeFromCombatDistance, true);
        }

        /// <summary>
        /// Returns true when a point hidden from the player, or at least a reachable fallback, was
        /// found and the approach was started. Otherwise nothing new is approached.
        /// </summary>
        private bool StartFlee(float _distance, bool _avoidView)
        {
            bool fallbackFound = false;
            bool goodTargetFound = false;

            NpcCharacter npc = NpcCharacter;
            // If the current base animation cannot be cancelled, nothing changes and false is
            // returned without resetting the approacher.
            if(CanNpcStartFlee(npc))
            {
                SolraDor.Debug.Profiling.Start("StartFlee:FindFleeTarget");
                TargetApproacher.Reset();

                Vector3 npcPosition = npc.Position;

                // Retrieve convenient flee source.
                Vector3 fleeSourcePos = npc.NpcStats.Get<Vector3>(EStatType.Npc_FleeSourcePosition);
                // Example: with the source cleared, an NPC at (10,0,0) and the player at (0,0,0)
                // give a flee direction of (10,0,0). Its squared length of 100 is below 900, so
                // the search goes along +x.
                if(MathHelper.Approximately(fleeSourcePos.x, InvalidPosition.x))
                {
                    fleeSourcePos = LogicMain.PlayerEntity.Position;
                }

                Vector3 fleeDirection = npcPosition - fleeSourcePos;
                fleeDirection.y = 0;
                if(fleeDirection.sqrMagnitude < CevilianFleeStartMaxdistanceSqr)
                {
                    Vector3 baseNormalizedFleeDirection = fleeDirection.normalized;
                    // An NPC standing on the source gets a zero direction, so its current facing
                    // is used instead.
                    if(baseNormalizedFleeDirection.sqrMagnitude < MathHelper.Epsilon)
                    {
                        baseNormalizedFleeDirection = npc.Rotation * Vector3.forward;
                    }

                    Vector3 destination = npcPosition;
                    int layerMask = NavMeshLayers.GroundSurfaceLayerMask;

                    // Picking indoor layer only if current position's layer is indoor.
                    NavMeshHit navMeshHit;
                    // Samples within 1.0 of the NPC. If no NavMesh is found there, the ground mask
                    // is kept.
                    if(NavMesh.SamplePosition(NpcCharacter.Position, out navMeshHit, 1.0f, NavMesh.AllAreas))
                    {
                        if((navMeshHit.mask & NavMeshLayers.GroundSurfaceLayerMask) == 0)
                        {
                            layerMask = AiHelper.GetPassableNavMeshLayerMask(NpcCharacter);
                        }
                    }

                    // The straight-away direction is tried first. The loop then tries +angle and
                    // -angle in turn and stops as soon as a good target is found.
                    CheckFleePosition(fleeSourcePos, baseNormalizedFleeDirection, _distance, layerMask, ref destination, ref goodTargetFound, ref fallbackFound);
                    for(int numSteps = 1; !goodTargetFound && (numSteps < FleeStepsAngle); numSteps++)
                    {
                        float angle = FleeStepAngle * numSteps;

                        Vector3 rotatedDirection = Quaternion.Euler(0,  angle,  0) * baseNormalizedFleeDirection;
                        CheckFleePosition(fleeSourcePos, rotatedDirection, _distance, layerMask, ref destination, ref goodTargetFound, ref fallbackFound);
                        if(!goodTargetFound)
                        {
                            rotatedDirection = Quaternion.Euler(0, -angle, 0) * baseNormalizedFleeDirection;
                            CheckFleePosition(fleeSourcePos, rotatedDirection, _distance, layerMask, ref destination, ref goodTargetFound, ref fallbackFound);
                        }
                    }

                    // destination holds the last reachable candidate, so without a good target the
                    // NPC heads for the latest fallback tried, not the first.
                    if(goodTargetFound || fallbackFound)
                    {
                        ApproachFleePos(destination, FleeApproachDistanceSqr);
                    }
                }
                SolraDor.Debug.Profiling.Stop();
            }
            return goodTargetFound || fallbackFound;
        }

        /// <summary>
        /// Detached NPCs and NPCs with no base-layer task can always start fleeing.
        /// </summary>
        private static bool CanNpcStartFlee(NpcCharacter _npc)
        {
            if(_npc.IsAttached)
            {
                AnimationController animationController = _npc.UnityComponentCache.AnimationController;
                AnimationTaskBase currentTask = animationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
                if(currentTask != null)
                {
                    return currentTask.CanCancel();
                }
            }
            return true;
        }

        private void CheckFleePosition(Vector3 _fleeSourcePos, Vector3 _normalizedDirection, float _distance, int _layerMask, ref Vector3 _destination, ref bool _goodTargetFound, ref bool _fallbackFound)
        {
            // Candidates are measured from the flee source, not from the NPC. With the source at
            // the origin, direction +x and distance 20, the desired point is (20,0,0).
            Vector3 desiredPos  = _fleeSourcePos + (_normalizedDirection * _distance);
            Vector3 approchablePos = desiredPos;

            float sampleMaxDisance = _distance * FleeSampleDistFactor;

            if(CanApproachFleePos(ref approchablePos, sampleMaxDisance, _layerMask))
            {
                // Any reachable candidate becomes a fallback, even if the player can see it.
                _fallbackFound = true;

                PlayerCharacter player = LogicMain.PlayerEntity;
                Vector3 dirToPlayer = approchablePos - player.Position;
                // The ray starts at the player's head. A hit on static colliders before the
                // candidate means the view is blocked, which makes the candidate a good target.
                _goodTargetFound = Physics.Raycast(CharacterHelper.GetHeadPosition(player), dirToPlayer, dirToPlayer.magnitude, (int)Layers.StaticCollidersLayersMaskPreset);

                _destination = approchablePos;
            }
        }

        private void ApproachFleePos(Vector3 _destination, float _approachDistSqr)
        {
            // The speed comes from the Npc_FleeSpeed stat written by ActionUpdateFleeSpeed or
            // ActionUpdateFleeTimer. Without one of them running first, whatever the stat already
            // holds is used.
            EMovementSpeed fleeSpeed = (EMovementSpeed)NpcCharacter.NpcStats.Get<int>(EStatType.Npc_FleeSpeed);
            TargetApproacher.SetData(NpcCharacter.Id, _destination, fleeSpeed, _approachDistSqr);
            TargetApproacher.Approach();
        }

        /// <summary>
        /// The candidate is snapped to the NavMesh within _maxDistance on the given layers. A path
        /// from the NPC is then computed with its passable mask, and the candidate is replaced only
        /// on success.
        /// </summary>
        private bool CanApproachFleePos(ref Vector3 _destination, float _maxDistance, int _layerMask)
        {
            NavMeshHit closestPos;
            if(NavMesh.SamplePosition(_destination, out closestPos, _maxDistance, _layerMask) == true)
            {
                // DummyPath is a reused buffer that is overwritten on every check, and only its
                // last corner is kept.
                if(NavMesh.CalculatePath(NpcCharacter.Position, closestPos.position, AiHelper.GetPassableNavMeshLayerMask(NpcCharacter), DummyPath))
                {
                    // Set destination to final corner if agent can reach requested destination that way
                    // Destination could be just closestPos.position as CalculatePath validates destination reach here
                    // We choose to write actual path last corner for more accurate testbeds
                    _destination = DummyPath.corners[DummyPath.corners.Length-1];
                    return true;
                }
            }
            return false;
        }
    }
}
