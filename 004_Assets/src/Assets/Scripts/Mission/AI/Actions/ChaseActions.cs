/*
 * Provides the behavior-tree callbacks an enemy NPC uses while it is chasing or searching for a
 * target. The NPC can run to the last known position, turn to the last known facing and sweep left
 * or right of it, enter combat when the target is a short path away, draw or sheathe its melee
 * weapon, and search nearby hiding spots. All mutable per-NPC state lives in RuntimeData, reached
 * through NpcRuntimeData.Chase and the private properties near the end. A hiding-spot search runs
 * in a fixed order. Spots are collected into HidingSpotsInRange nearest-first; the first usable
 * spot not claimed by another inspector is chosen and claimed in SpotInspectionManager; the NPC
 * walks there through TargetApproacher and then inspects it. CancelInspectHidingSpot then releases
 * the claim and drops the spot. While an action returns Running, most of them restart the enemy's
 * alarmed activity.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.AI.BehaviorLibrary;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using static Assets.Scripts.Mission.Logic.Components.Patrol;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.CharacterAwareness;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Utilities;
using static AnimatorStateMachineStatic;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.AI.Actions
{
    /// <summary>
    /// The NPC behavior tree calls this component's public Condition, Action, Attach and Cancel
    /// methods. The class has no instance fields, only constants and the inspection task list;
    /// everything it changes is read and written through NpcRuntimeData.Chase.
    /// </summary>
    public class ChaseActions : NpcBehaviorComponent
    {
        /// <summary>
        /// Speed given to the AutoAnimationRotation when the NPC is detached and the look-around
        /// sweep cannot use an animation turning task.
        /// </summary>
        private const float DetachedTurnSpeed = 1.0f;
        /// <summary>
        /// Fraction of the locator-to-spot-centre vector that is added to the approach position for
        /// poking spots. For example, a locator 2 units from a haystack centre moves the approach
        /// point 0.48 units closer.
        /// </summary>
        private const float InspectionPokingReduceDistFactor = 0.24f;
        /// <summary>
        /// Correction angle passed to the poke animation when the spot is a haystack.
        /// </summary>
        private const float InspectionPokingHaystackAngleCorrection = 70.0f;
        private const float InspectionPokingRoofTopGardenAngleCorrection = -10.0f;
        /// <summary>
        /// Time after InspectionStartTime, in LogicMain.CurrentTime units, at which
        /// ConditionInspectionAtRouseTime turns true for poking spots.
        /// </summary>
        private const float PokeRouseTime = 3.0f;
        /// <summary>
        /// Time after InspectionStartTime at which a rooftop garden's cloth JumpIn is triggered,
        /// one unit before the poke rouse time.
        /// </summary>
        private const float PokeClothMovingTime = 2.0f;
        /// <summary>
        /// Length of the searching idle for non-poking spots; it also serves as the rouse delay
        /// when a rouse is not forced.
        /// </summary>
        private const float InspectDurationWithoutRouse = 3.0f;

        /// <summary>
        /// Used when DetermineSpotFlags finds the NPC on ground navmesh: the NPC's mask is
        /// intersected with this set, so rooftop gardens drop out.
        /// </summary>
        private const EHidingSpotFlags GroundHidingSpotPreset =
            EHidingSpotFlags.Haystack | EHidingSpotFlags.Bench | EHidingSpotFlags.Crowd |
            EHidingSpotFlags.StalkingZone;

        /// <summary>
        /// Used when the NPC stands on roof navmesh: only rooftop gardens can remain.
        /// </summary>
        private const EHidingSpotFlags RoofHidingSpotPreset =
            EHidingSpotFlags.RooftopGarden;

        /// <summary>
        /// Animation task types that ActionWaitForAnim is given while the NPC pokes into a haystack
        /// or rooftop garden.
        /// </summary>
        private readonly int[] InspectionTaskTypes =
        {
            (int) AnimationTaskType.NpcWaitingRouse,
            (int) AnimationTaskType.NpcWaitingRouseRooftopGarden
        };

        public ChaseActions(NpcTreeHolder _npcTreeHolder) : base(_npcTreeHolder)
        {
        }

        #region ConditionExmples

        /// <summary>
        /// True while candidates remain from ActionCollectHidingSpots. ActionChooseHidingSpot,
        /// CancelInspectHidingSpot and ActionClearHidingSpots all shrink or empty the list.
        /// </summary>
        public bool ConditionHasHidingSpotsCollected()
        {
            return HidingSpotsInRange.Count > 0;
        }

        /// <summary>
        /// Before the first inspect tick, InspectionStartTime is float.MaxValue and float.MaxValue
        /// + 3 stays float.MaxValue, so the time checks are false. Because RouseForced is always
        /// true, non-poking targets reach the final true at once.
        /// </summary>
        public bool ConditionInspectionAtRouseTime()
        {
            if (CurrentInspectionTarget.IsPokingLocation)
                return LogicMain.CurrentTime > InspectionStartTime + PokeRouseTime;

            // otherwise search target
            if (!CurrentInspectionTarget.RouseForced)
                return LogicMain.CurrentTime > InspectionStartTime + InspectDurationWithoutRouse;

            return true;
        }

        public bool ConditionInspectionRouseForced()
        {
            return CurrentInspectionTarget.RouseForced;
        }

        #endregion

        #region ActionExamples

        #region ApproachTarget

        /// <summary>
        /// Runs one approach step with Running passed as the previous code. A Running result
        /// therefore skips EnterChasing but restarts alarmed activity, while any other result sends
        /// an enemy to roaming.
        /// </summary>
        public void AttachApproachTarget()
        {
            ActionApproachTarget(BehaviorReturnCode.Running);
        }

        /// <summary>
        /// Approaches the alarmed payload's last known position, snapped to the walkable navmesh,
        /// at run speed times EnemyChaseSpeedFactor. It fails when no position is known or sampling
        /// fails. For enemies, switching into Running enters chasing and switching out of Running
        /// enters roaming.
        /// </summary>
        public BehaviorReturnCode ActionApproachTarget(BehaviorReturnCode _lastReturnCode)
        {
            var behaviorReturnCode = BehaviorReturnCode.Failure;

            AlarmedState.AlarmedPayload alarmedPayload = AiHelper.GetAlarmedPayload(NpcCharacter);
            if (!alarmedPayload.LastKnownIsSet)
                return BehaviorReturnCode.Failure;

            Vector3 destination = alarmedPayload.LastKnownPosition;

            NavMeshHit navMeshHit;
            if (NavigationHelper.CascadingSamplePosition(destination, out navMeshHit, NavMeshLayers.WalkableLayerMaskPreset))
            {
                destination = navMeshHit.position;
                // With a run speed of 6 and a factor of 1.5, the NPC chases at 9.
                float chaseSpeed = LogicConstants.GetDefaultSpeedValue(EMovementSpeed.EMovementSpeed_Run) *
                                   LogicMain.GameDefinition.EnemyChaseSpeedFactor;
                // The last argument is a squared success distance; see CalcChasingSuccessDistSqr.
                TargetApproacher.SetData(NpcCharacter.Id, destination, chaseSpeed, CalcChasingSuccessDistSqr());
                behaviorReturnCode = AiHelper.ApproachCurrentTargetAi(TargetApproacher, destination);
            }

            if (NpcCharacter is EnemyCharacter npc)
            {
                if (behaviorReturnCode == BehaviorReturnCode.Running)
                {
                    if (_lastReturnCode != BehaviorReturnCode.Running)
                        EnemyHelper.EnterChasing(npc);

                    // Restarted on every Running tick.
                    npc.RestartAlarmedActivity();
                }
                else if (_lastReturnCode == BehaviorReturnCode.Running)
                {
                    EnemyHelper.EnterRoaming(npc);
                }
            }

            return behaviorReturnCode;
        }

        /// <summary>
        /// Returns 16 (a reach of 4 units) while the target player is in parcour, otherwise 1 (a
        /// reach of 1 unit).
        /// </summary>
        private float CalcChasingSuccessDistSqr()
        {
            const float Slackliner = 4.0f;
            return Knowledge.TargetKnowledge.TargetAsPlayer.GetIsInParcour() ? Slackliner * Slackliner : 1.0f;
        }

        /// <summary>
        /// Clears the approacher and stops movement only if the NPC is attached. An enemy is moved
        /// back to roaming only if its main state is Chasing and nothing else is scheduled, so a
        /// pending transition is left alone.
        /// </summary>
        public void CancelApproachTarget()
        {
            TargetApproacher.Reset();
            if (NpcCharacter.IsAttached)
                NpcCharacter.CancelMovement(true, false);

            if (NpcCharacter is EnemyCharacter npc)
            {
                var enemyMainStateMachine = npc.EnemyCharacterStateMachines.EnemyMain;
                if (enemyMainStateMachine.CurrentStateType == EStateType.EnemyMain_Chasing &&
                    enemyMainStateMachine.ScheduledStateType == EStateType.Invalid)
                    EnemyHelper.EnterRoaming(npc);
            }
        }

        #endregion

        #region TurnInLastKnownRotation

        public BehaviorReturnCode ActionWait(BehaviorReturnCode _lastReturnCode)
        {
            return NpcCharacter.ActionWait(_lastReturnCode);
        }

        /// <summary>
        /// Snaps the yaw to the payload's LastKnownRotation in one tick. It does not check
        /// LastKnownIsSet.
        /// </summary>
        public BehaviorReturnCode ActionTurnInLastKnownRotationY(BehaviorReturnCode _lastReturnCode)
        {
            AlarmedState.AlarmedPayload alarmedPayload = AiHelper.GetAlarmedPayload(NpcCharacter);

            NpcCharacter.Rotation = Quaternion.Euler(0.0f, alarmedPayload.LastKnownRotation, 0.0f);
            return BehaviorReturnCode.Success;
        }

        #endregion

        #region LookAroundLastKnownRotation

        /// <summary>
        /// Stops any detached auto-rotation, then starts an animated turn to LookAroundEndAngle.
        /// That angle is whatever the last OnEnterLookAroundOfLastKnownDirection stored, or 0 for a
        /// fresh RuntimeData.
        /// </summary>
        public void AttachLookAroundLastKnownRotationY()
        {
            if (AutoRotation.IsRunning)
                AutoRotation.Stop();

            NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskNpcTurning(
                LookAroundEndAngle);
        }

        /// <summary>
        /// Left sweep: the enter callback aims at last known yaw minus EnemySearchSweepAngle, and
        /// OnUpdateLookAround reports whether the turn is still going; AiHelper.ActionGeneric turns
        /// these into a return code.
        /// </summary>
        public BehaviorReturnCode ActionLookLeftOfLastKnownRotationY(BehaviorReturnCode _lastReturnCode) =>
            AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, OnEnterLookLeftOfLastKnownDirection, OnUpdateLookAround, false);

        public BehaviorReturnCode ActionLookRightOfLastKnownRotationY(BehaviorReturnCode _lastReturnCode) =>
            AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, OnEnterLookRightOfLastKnownDirection, OnUpdateLookAround, false);

        /// <summary>
        /// Only the detached auto-rotation is stopped here; an animation turning task that is
        /// already running is not touched.
        /// </summary>
        public void CancelLookAroundLastKnownRotationY()
        {
            if (AutoRotation.IsRunning)
                AutoRotation.Stop();
        }

        #endregion

        #region Combat

        /// <summary>
        /// Tries to start combat. Failure: the NPC is detached, the NPC or player is in or
        /// scheduled for parcour, the player is hiding, the target is dead, or no complete walkable
        /// path of at most 7 units exists. Running: the target is not attackable, which is checked
        /// before death. Success: only when EnterInitCombat accepts.
        /// </summary>
        public BehaviorReturnCode ActionCombat(BehaviorReturnCode _lastReturnCode)
        {
            Profiling.Start("ActionCombat");

            var behaviorReturnCode = BehaviorReturnCode.Failure;

            if (NpcCharacter.IsAttached == false)
            {
                behaviorReturnCode = BehaviorReturnCode.Failure;
            }
            else if (NpcCharacter.GetIsInParcourOrScheduled())
            {
                behaviorReturnCode = BehaviorReturnCode.Failure;
            }
            else if (LogicMain.PlayerEntity.GetIsInParcourOrScheduled())
            {
                behaviorReturnCode = BehaviorReturnCode.Failure;
            }
            else if (LogicMain.PlayerEntity.GetIsHiding())
            {
                behaviorReturnCode = BehaviorReturnCode.Failure;
            }
            else if (!Knowledge.TargetKnowledge.TargetAttackable())
            {
                behaviorReturnCode = BehaviorReturnCode.Running;
            }
            else if (Knowledge.TargetKnowledge.TargetDead())
            {
                behaviorReturnCode = BehaviorReturnCode.Failure;
            }
            else
            {
                // DummyPath is a shared scratch path in RuntimeData. A partial or invalid path
                // counts as unreachable.
                bool pathValid = NavMesh.CalculatePath(NpcCharacter.Position,
                                     Knowledge.TargetKnowledge.TargetEntity.Position, NavMeshLayers.WalkableLayerMaskPreset, DummyPath)
                                 && DummyPath.status == NavMeshPathStatus.PathComplete;
                if (!pathValid)
                {
                    behaviorReturnCode = BehaviorReturnCode.Failure;
                }
                else
                {
                    // Path length in navmesh units: 6.5 goes on to combat, 7.2 fails.
                    if (DummyPath.CalculateLength() > 7.0f)
                    {
                        behaviorReturnCode = BehaviorReturnCode.Failure;
                    }
                    else
                    {
                        // This point is reached only after every check above, and it assumes the
                        // NPC is an EnemyCharacter.
                        var enemy = NpcCharacter.Cast<EnemyCharacter>();
                        Profiling.Start("ActionCombat:EnterInitCombat");
                        behaviorReturnCode = PlayerHelper.EnterInitCombat(enemy, true)
                            ? BehaviorReturnCode.Success
                            : BehaviorReturnCode.Failure;
                        Profiling.Stop();
                    }
                }
            }

            // While waiting for the target to become attackable, the loop climbs from the current
            // base-layer state machine through its parents. If any of them is NpcIdleTypes, the
            // NPC waits in Neutral idle with its weapon drawn; otherwise it uses HighProfile.
            if (behaviorReturnCode == BehaviorReturnCode.Running)
            {
                IdleType idleType = IdleType.HighProfile;

                for (StateMachine stateMachine = NpcCharacter.UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachine(AnimationTaskManager.ELayer.Base);
                    stateMachine != null;
                    stateMachine = stateMachine.ParentStateMachine)
                {
                    if (stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_NpcIdleTypes))
                    {
                        idleType = IdleType.Neutral;
                        break;
                    }
                }

                NpcCharacter.ActionWait(idleType, _lastReturnCode);
                NpcCharacter.CancelMovement(false, true);
                if (idleType == IdleType.Neutral)
                    NpcCharacter.ChooseWeaponState(EWeaponCategory.Melee, EWeaponState.Unsheathed); // unsheath weapon while being IdleType.Neutral
            }

            // Closes the outer Profiling.Start. The inner EnterInitCombat pair is closed earlier,
            // and the method has no early return, so every path reaches this line.
            Profiling.Stop();

            return behaviorReturnCode;
        }

        #endregion

        #region MeleeWeapon

        /// <summary>
        /// Requests the unsheathe and reports Success at once, without waiting for the draw state
        /// machine. It relies on StateMachines implementing ICharacterDrawMeleeWeaponCarrier.
        /// </summary>
        public BehaviorReturnCode ActionUnsheathMelee(BehaviorReturnCode _behaviorReturnCode)
        {
            var npc = NpcCharacter.StateMachines as ICharacterDrawMeleeWeaponCarrier;
            NpcCharacter.UnsheathWeapon(npc.CharacterDrawMeleeWeapon, EWeaponCategory.Melee, true);
            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Requests the sheathe on each call and stays Running until the draw state machine reports
        /// Sheathed.
        /// </summary>
        public BehaviorReturnCode ActionSheathMelee(BehaviorReturnCode _behaviorReturnCode)
        {
            var npc = NpcCharacter.StateMachines as ICharacterDrawMeleeWeaponCarrier;
            CharacterDrawWeaponMelee cdwMelee = npc.CharacterDrawMeleeWeapon;

            NpcCharacter.SheathWeapon(npc.CharacterDrawMeleeWeapon, EWeaponCategory.Melee, true);

            // need to check for sheathed, as idletype neutral is also fighting stance but could have been interrupted
            return cdwMelee.CurrentStateType == EStateType.CharacterDrawWeapon_Sheathed
                ? BehaviorReturnCode.Success
                : BehaviorReturnCode.Running;
        }

        #endregion

        #region Hide

        /// <summary>
        /// Reset also deregisters the current target's claim in SpotInspectionManager when a target
        /// is set.
        /// </summary>
        public BehaviorReturnCode ActionClearHidingSpots(BehaviorReturnCode _lastReturnCode)
        {
            HidingSpotsInRange.Clear();
            CurrentInspectionTarget.Reset();
            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Rebuilds HidingSpotsInRange from the spot types allowed by DetermineSpotFlags, within
        /// the definition's HidingSpotInspectionDistance. Each &amp;&amp; skips the radius query
        /// for disabled types. Crowds count only when PatrolIsCover accepts the patrol. The method
        /// succeeds if any spot was added.
        /// </summary>
        public BehaviorReturnCode ActionCollectHidingSpots(BehaviorReturnCode _lastReturnCode)
        {
            NpcCharacter npcCharacter = NpcCharacter;
            Logic.Components.NpcDefinition npcDefinition = npcCharacter.NpcDefinition;
            float searchRange = npcDefinition.Definition.HidingSpotInspectionDistance;
            // Cleared first so that repeated collects do not pile up duplicates.
            HidingSpotsInRange.Clear();

            EHidingSpotFlags criterion = DetermineSpotFlags(npcCharacter);

            bool inspectionSpotFound = (criterion & EHidingSpotFlags.Haystack) != 0
                                       && CollectHidingObjectInRadius<Haystack>(searchRange, EntityTypes.EType.Haystack);
            inspectionSpotFound |= (criterion & EHidingSpotFlags.RooftopGarden) != 0
                                   && CollectHidingObjectInRadius<RooftopGarden>(searchRange, EntityTypes.EType.RooftopGarden);
            inspectionSpotFound |= (criterion & EHidingSpotFlags.Bench) != 0
                                   && CollectHidingObjectInRadius<Bench>(searchRange, EntityTypes.EType.Bench);
            inspectionSpotFound |= (criterion & EHidingSpotFlags.Crowd) != 0
                                   && CollectHidingObjectInRadius<Patrol>(searchRange, EntityTypes.EType.Patrol, PatrolIsCover);
            inspectionSpotFound |= (criterion & EHidingSpotFlags.StalkingZone) != 0
                                   && CollectHidingObjectInRadius<StalkingZone>(searchRange, EntityTypes.EType.StalkingZone);

            // Nearest first in XZ, so ActionChooseHidingSpot tries the closest spots first.
            HidingSpotsInRange.Sort(SortByDistance);
            return inspectionSpotFound ? BehaviorReturnCode.Success : BehaviorReturnCode.Failure;
        }

        /// <summary>
        /// Walks the candidates nearest-first and takes the first usable one. Spots claimed by
        /// another NPC are skipped but kept. This NPC's own old claim is released and the spot is
        /// reconsidered. Interactables need a reachable locator on the parcour navmesh. Patrols
        /// need to be off their sidetrack, have members and have a walkable path. Stalking zones
        /// are always accepted.
        /// </summary>
        public BehaviorReturnCode ActionChooseHidingSpot(BehaviorReturnCode _lastReturnCode)
        {
            int candidateCount = HidingSpotsInRange.Count;
            if (candidateCount == 0)
                return BehaviorReturnCode.Failure;

            // Releases any previous claim before a new target is picked.
            CurrentInspectionTarget.Reset();
            // delete options that will never be reachable
            var removeEntries = new BBList<GameEntity>();

            for (int i = 0; i < candidateCount; i++)
            {
                GameEntity spotEntity = HidingSpotsInRange[i];
                EntityId inspectorId;
                SpotInspectionManager inspectionManager = HotspotService.Instance.SpotInspectionManager;
                NpcCharacter inspector = NpcCharacter;
                if (inspectionManager.GetSpotInspector(spotEntity.Id, out inspectorId))
                {
                    if (inspectorId == inspector.Id)
                        inspectionManager.DeregisterSpotInspector(spotEntity.Id, inspector.Id);
                    else
                        continue;
                }

                var interactableObject = spotEntity as InteractableObject;
                var patrol = spotEntity as Patrol;
                var stalkingZone = spotEntity as StalkingZone;
                // Despite the name, this is the inspector's own position; locator choice, path
                // checks and collider choice are all measured from it.
                Vector3 entityPosition = inspector.Position;

                if (interactableObject != null)
                {
                    Locator target = null;
                    if (interactableObject.InteractionLocators.ChooseClosestLocator(
                        entityPosition, NavMeshLayers.FullParcourMaskPreset, out target, out NavMeshPath validatedPath))
                    {
                        // A squared distance of 16 means arrival within 4 units; poking spots
                        // tighten it to 0.49, i.e. 0.7 units.
                        var successDistanceSqr = 16.0f;
                        var approachPos = target.Position.transform.position;

                        var pokeCorrectionAngle = 0.0f;
                        if (InspectionTarget.GetIsPokingLocation(spotEntity))
                        {
                            successDistanceSqr = 0.49f;
                            Vector3 metricDir = spotEntity.Position - approachPos;
                            approachPos += metricDir * InspectionPokingReduceDistFactor;

                            if (spotEntity is Haystack)
                                pokeCorrectionAngle = InspectionPokingHaystackAngleCorrection;
                            else if (spotEntity is RooftopGarden)
                                pokeCorrectionAngle = InspectionPokingRoofTopGardenAngleCorrection;
                        }

                        CurrentInspectionTarget.Initialize(inspector, spotEntity, approachPos, successDistanceSqr);
                        // The locator is needed later by RooftopGardenClothes.JumpIn during the
                        // poke.
                        CurrentInspectionTarget.m_locator = target;
                        CurrentInspectionTarget.m_pokeCorrectionAngle = pokeCorrectionAngle;
                        // target successfully found -> finish selection
                        break;
                    }

                    // An interactable with no reachable locator is removed so later choices do not
                    // retry it.
                    removeEntries.Add(spotEntity);
                }
                else if (patrol != null)
                {
                    if (patrol.IsOnSidetrack() == false
                        && patrol.PatrolComponent.Formation.MemberCount > 0
                        && NavMesh.CalculatePath(entityPosition, spotEntity.Position, NavMeshLayers.WalkableLayerMaskPreset, DummyPath))
                    {
                        // The target is the patrol's current position; ActionMoveToHidingSpot
                        // follows the patrol entity instead when MayMove is true.
                        CurrentInspectionTarget.Initialize(inspector, spotEntity, spotEntity.Position, 16.0f);
                        break;
                    }

                    removeEntries.Add(spotEntity);
                }
                else if (stalkingZone != null)
                {
                    // Stalking zones are never removed: the closest collider position inside the
                    // zone becomes the approach point.
                    Vector3 target = stalkingZone.StalkingZoneComponent.ChooseClosestColliderPositionInStalkingZone(entityPosition);
                    CurrentInspectionTarget.Initialize(inspector, spotEntity, target, 16.0f);
                    break;
                }
            }

            // purge useless spots
            for (int numRemoveEntries = removeEntries.Count, removeIdx = 0; removeIdx < numRemoveEntries; removeIdx++)
            {
                GameEntity entry = removeEntries[removeIdx];
                HidingSpotsInRange.Remove(entry);
            }

            // Registering the claim makes other NPCs' ActionChooseHidingSpot skip this spot while
            // the claim stands.
            if (CurrentInspectionTarget.IsInitialized)
            {
                CurrentInspectionTarget.RegisterSpotInspection();
                return BehaviorReturnCode.Success;
            }

            // failed: approach pos is out of reach or inspect target could not be determined
            return BehaviorReturnCode.Failure;
        }

        /// <summary>
        /// The approacher is configured only on an entry tick (previous code not Running) with a
        /// chosen target. A moving patrol is tracked by entity id; any other target uses the fixed
        /// approach position at walk speed with the target's success distance.
        /// </summary>
        public BehaviorReturnCode ActionMoveToHidingSpot(BehaviorReturnCode _lastReturnCode)
        {
            if (_lastReturnCode != BehaviorReturnCode.Running && CurrentInspectionTarget.IsInitialized)
            {
                TargetApproacher.Reset();
                NpcCharacter npcCharacter = NpcCharacter;
                if (CurrentInspectionTarget.MayMove)
                {
                    TargetApproacher.SetData(npcCharacter.Id, CurrentInspectionTarget.m_spotEntity.Id, EMovementSpeed.EMovementSpeed_Walk, CurrentInspectionTarget.m_successDistanceSqr);
                }
                else
                {
                    TargetApproacher.SetData(npcCharacter.Id, CurrentInspectionTarget.m_approachPos, EMovementSpeed.EMovementSpeed_Walk, CurrentInspectionTarget.m_successDistanceSqr);
                }
            }

            // Added on every tick because SetData and Reset may rebuild the approacher's settings.
            TargetApproacher.ModeFlags |= TargetApproacher.EModeFlags.AllowObstacleInPlainSight;

            // An invalid source id means the approacher was never set up for this target or was
            // reset, so the move fails without calling the AI.
            BehaviorReturnCode bRetCode = TargetApproacher.SourceEntityId == EntityId.InvalidId ?
                BehaviorReturnCode.Failure :
                (BehaviorReturnCode)AiHelper.ApproachTargetAi(TargetApproacher);

            // A finished or failed approach resets the approacher so the next entry configures it
            // fresh.
            if (bRetCode == BehaviorReturnCode.Running)
                RestartAlarmedActivity();
            else
                TargetApproacher.Reset();

            // Counts each turn-update tick in which this action runs toward the mission result.
            if (LogicMain.IsInTurnUpdate)
                LogicMain.MissionResult.IncreaseTracedBySeekersTurnCount();

            return bRetCode;
        }

        /// <summary>
        /// Poking spots wait for the poke animation, and rooftop gardens also get a cloth JumpIn
        /// after PokeClothMovingTime. Non-poking spots succeed at once because RouseForced is true,
        /// and a detached NPC succeeds at once as well. Any non-Running result ends with
        /// CancelInspectHidingSpot.
        /// </summary>
        public BehaviorReturnCode ActionInspectHidingSpot(BehaviorReturnCode _lastReturnCode)
        {
            BehaviorReturnCode bRetCode = BehaviorReturnCode.Failure;

            if (CurrentInspectionTarget.IsInitialized)
            {
                if (NpcCharacter.IsAttached)
                {
                    if (CurrentInspectionTarget.IsPokingLocation)
                    {
                        bRetCode = AiHelper.ActionWaitForAnim(_lastReturnCode, NpcCharacter, OnEnterPokeIntoHidingSpot, InspectionTaskTypes, false);
                        // On the first tick InspectionStartTime is still float.MaxValue, because
                        // it is set further down, so the cloth check can only fire on a later
                        // tick. The flag limits it to one JumpIn per inspection.
                        if (NpcRuntimeData.Chase.m_clothAnimationStarted == false &&
                            LogicMain.CurrentTime > InspectionStartTime + PokeClothMovingTime)
                        {
                            NpcRuntimeData.Chase.m_clothAnimationStarted = true;
                            if (CurrentInspectionTarget.m_spotEntity is RooftopGarden rooftopGarden)
                                rooftopGarden.RooftopGardenClothes.JumpIn(CurrentInspectionTarget.m_locator);
                        }
                    }
                    else
                    {
                        if (CurrentInspectionTarget.RouseForced)
                        {
                            bRetCode = BehaviorReturnCode.Success;
                        }
                        else
                        {
                            // The searching idle and its timer start only on an entry tick; later
                            // ticks just poll the timer.
                            if (_lastReturnCode != BehaviorReturnCode.Running)
                            {
                                NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdle(IdleType.Searching);
                                InspectionSearchTimer.Start(InspectDurationWithoutRouse);
                            }

                            bRetCode = InspectionSearchTimer.IsRunning ? BehaviorReturnCode.Running : BehaviorReturnCode.Success;
                        }
                    }
                }
                else
                {
                    bRetCode = BehaviorReturnCode.Success;
                }
            }

            // Runs even when no target is set, so the weapon is drawn and the start time stamped
            // on every entry tick.
            if (_lastReturnCode != BehaviorReturnCode.Running)
            {
                NpcCharacter.ChooseWeaponState(EWeaponCategory.Melee, EWeaponState.Unsheathed);

                // only set start time once: Pulled out of usual flow, since targets can be selected faster (and thus leaving this action earlier) than in original implementation
                InspectionStartTime = LogicMain.CurrentTime;
            }

            if (bRetCode == BehaviorReturnCode.Running)
            {
                RestartAlarmedActivity();
            }
            else
            {
                // done. cleanup
                CancelInspectHidingSpot();
            }

            return bRetCode;
        }

        /// <summary>
        /// The start time goes back to float.MaxValue so the rouse condition stays false until the
        /// next inspection. The spot is removed from the candidates before Reset clears
        /// m_spotEntity, because Remove needs that reference; Reset then releases the claim.
        /// </summary>
        public void CancelInspectHidingSpot()
        {
            InspectionStartTime = float.MaxValue;
            NpcRuntimeData.Chase.m_clothAnimationStarted = false;
            NpcRuntimeData.Chase.m_hidingSpotsInRange.Remove(CurrentInspectionTarget.m_spotEntity);
            CurrentInspectionTarget.Reset();
        }
        #endregion

        #endregion

        /// <summary>
        /// Backed by RuntimeData so the value lasts across behavior-tree ticks for this NPC.
        /// </summary>
        private float InspectionStartTime
        {
            get => NpcRuntimeData.Chase.m_inspectionStartTime;
            set => NpcRuntimeData.Chase.m_inspectionStartTime = value;
        }

        private float LookAroundEndAngle => NpcRuntimeData.Chase.m_lookAroundEndAngle;

        private SimpleGameTimer InspectionSearchTimer => NpcRuntimeData.Chase.m_inspectionSearchTimer;

        private InspectionTarget CurrentInspectionTarget => NpcRuntimeData.Chase.m_currentInspectionTarget;

        private BBList<GameEntity> HidingSpotsInRange => NpcRuntimeData.Chase.m_hidingSpotsInRange;

        private AutoAnimationRotation AutoRotation => NpcRuntimeData.Chase.m_autoRotation;

        private TargetApproacher TargetApproacher => NpcRuntimeData.Chase.TargetApproacher;

        private NavMeshPath DummyPath => NpcRuntimeData.Chase.DummyPath;

        /// <summary>
        /// Per-NPC chase state; ChaseActions keeps all of its state here.
        /// </summary>
        public class RuntimeData : BaseRuntimeData
        {
            /// <summary>
            /// FireAndForget is set to false in the constructor; OnUpdateLookAround polls IsRunning
            /// on this object.
            /// </summary>
            public readonly AutoAnimationRotation m_autoRotation;

            public float m_lookAroundEndAngle;

            public readonly BBList<GameEntity> m_hidingSpotsInRange = new BBList<GameEntity>();
            public readonly SimpleGameTimer m_inspectionSearchTimer = new SimpleGameTimer();
            public InspectionTarget m_currentInspectionTarget = new InspectionTarget();

            /// <summary>
            /// float.MaxValue means no inspection is in progress; see
            /// ConditionInspectionAtRouseTime.
            /// </summary>
            public float m_inspectionStartTime = float.MaxValue;
            public bool m_clothAnimationStarted;

            public RuntimeData(NpcRuntimeData _npcRuntimeData) : base(_npcRuntimeData)
            {
                // create in subclass to avoid waste if action component is not used
                m_autoRotation = new AutoAnimationRotation(_npcRuntimeData.NpcCharacter)
                {
                    FireAndForget = false
                };
            }
        }

        /// <summary>
        /// The chosen hiding spot, its inspector, approach point, success distance and poke data.
        /// Reset clears only m_spotEntity, so IsInitialized turns false while m_inspector keeps its
        /// value.
        /// </summary>
        public class InspectionTarget
        {
            public NpcCharacter m_inspector;
            public GameEntity m_spotEntity;
            public Vector3 m_approachPos;
            public float m_successDistanceSqr;
            public Locator m_locator;
            public float m_pokeCorrectionAngle;

            #region Initialize

            /// <summary>
            /// m_locator and m_pokeCorrectionAngle are not set here; ActionChooseHidingSpot assigns
            /// them separately for interactable spots.
            /// </summary>
            public void Initialize(NpcCharacter _inspector, GameEntity _spot, Vector3 _spotPosition,
                float _successDistanceSqr)
            {
                m_inspector = _inspector;
                m_spotEntity = _spot;
                m_approachPos = _spotPosition;
                m_successDistanceSqr = _successDistanceSqr;
            }

            public bool IsInitialized => m_spotEntity != null && m_inspector != null;

            #endregion

            #region ResetTargetAndDeregister

            /// <summary>
            /// Releases the claim before the spot is cleared, since deregistering needs the spot
            /// id.
            /// </summary>
            public void Reset()
            {
                if (IsInitialized)
                    DeregisterSpotInspector();

                m_spotEntity = null;
            }

            #endregion

            #region RegisterSpotInspection

            /// <summary>
            /// Does nothing without a spot and an inspector; the registration call receives both
            /// ids.
            /// </summary>
            public void RegisterSpotInspection()
            {
                if (!IsInitialized)
                    return;

                HotspotService.Instance.SpotInspectionManager.RegisterSpotInspector(m_spotEntity.Id, m_inspector.Id);
            }

            #endregion

            #region DeregisterSpotInspection

            public void DeregisterSpotInspector()
            {
                if (!IsInitialized)
                    return;

                HotspotService.Instance.SpotInspectionManager.DeregisterSpotInspector(m_spotEntity.Id, m_inspector.Id);
            }

            #endregion

            #region IsSpotInspectionRegistered

            /// <summary>
            /// True only when the manager lists this target's own inspector for the spot, not
            /// merely some inspector.
            /// </summary>
            public bool IsInitializedAndRegistered
            {
                get
                {
                    if (IsInitialized &&
                        HotspotService.Instance.SpotInspectionManager.GetSpotInspector(m_spotEntity.Id,
                            out EntityId inspectorId))
                        return inspectorId == m_inspector.Id;

                    return false;
                }
            }

            #endregion

            #region IsPokingLocation

            public bool IsPokingLocation => GetIsPokingLocation(m_spotEntity);

            #endregion

            /// <summary>
            /// True for a patrol whose current route has more than one point; a missing or
            /// single-point route counts as stationary.
            /// </summary>
            public bool MayMove
            {
                get
                {
                    return m_spotEntity is Patrol spotEntityPatrol
                           && spotEntityPatrol.PatrolComponent.CurrentRoute != null
                           && spotEntityPatrol.PatrolComponent.CurrentRoute.Count > 1;
                }
            }

            public bool RouseForced => true; // currently all hiding spots force a rouse

            // helper
            public static bool GetIsPokingLocation(GameEntity _spot) => _spot is Haystack || _spot is RooftopGarden;
        }

        #region Helper

        private bool OnEnterLookLeftOfLastKnownDirection()
        {
            // A negative offset gives the left sweep; the right sweep uses the same angle with a
            // positive sign.
            return OnEnterLookAroundOfLastKnownDirection(-LogicMain.GameDefinition.EnemySearchSweepAngle);
        }

        private bool OnEnterLookRightOfLastKnownDirection()
        {
            return OnEnterLookAroundOfLastKnownDirection(LogicMain.GameDefinition.EnemySearchSweepAngle);
        }

        /// <summary>
        /// Stores the end yaw as last known yaw plus the offset; with a last yaw of 90 and a sweep
        /// of 45, left ends at 45 and right at 135. Attached NPCs return the animation task's
        /// creation result; detached ones rotate by AutoAnimationRotation and always return true.
        /// </summary>
        private bool OnEnterLookAroundOfLastKnownDirection(float _angle)
        {
            AnimationController animationController = NpcCharacter.UnityComponentCache.AnimationController;
            AlarmedState.AlarmedPayload alarmedPayload = AiHelper.GetAlarmedPayload(NpcCharacter);

            NpcRuntimeData.Chase.m_lookAroundEndAngle = alarmedPayload.LastKnownRotation + _angle;

            if (NpcCharacter.IsAttached)
                return animationController.TaskManager.CreateAnimationTaskNpcTurning(NpcRuntimeData.Chase.m_lookAroundEndAngle);

            NpcRuntimeData.Chase.m_autoRotation.From = NpcCharacter.Rotation;
            NpcRuntimeData.Chase.m_autoRotation.To = Quaternion.Euler(0.0f, NpcRuntimeData.Chase.m_lookAroundEndAngle, 0.0f);
            NpcRuntimeData.Chase.m_autoRotation.Speed = DetachedTurnSpeed;
            NpcRuntimeData.Chase.m_autoRotation.Start();
            return true;
        }

        /// <summary>
        /// Attached NPCs count as turning while the base-layer task is NpcTurning; detached ones
        /// count as turning while the auto-rotation runs. Each turning tick restarts alarmed
        /// activity.
        /// </summary>
        private bool OnUpdateLookAround()
        {
            bool isTurning;
            if (NpcCharacter.IsAttached)
                isTurning = NpcCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) ==
                            AnimationTaskType.NpcTurning;
            else
                isTurning = NpcRuntimeData.Chase.m_autoRotation.IsRunning;

            if (isTurning)
                RestartAlarmedActivity();

            return isTurning;
        }

        private bool OnEnterPokeIntoHidingSpot()
        {
            // Pokes toward the spot centre, not the approach point, adding the correction angle
            // chosen during selection.
            return NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskPokeIntoHaystack(
                NpcRuntimeData.Chase.m_currentInspectionTarget.m_spotEntity.Position, NpcRuntimeData.Chase.m_currentInspectionTarget.m_pokeCorrectionAngle);
        }

        private EHidingSpotFlags DetermineSpotFlags(NpcCharacter _npcCharacter)
        {
            // filter things which would cause challenge failure  -> use criteria wish list
            var criterion = _npcCharacter.NpcDefinition.Definition.HidingSpotInspectionMask;
            // Each flag bit set in the player's Player_GlitchHidingSpots stat is removed from the
            // NPC's inspection mask.
            criterion &= ~(EHidingSpotFlags)LogicMain.PlayerEntity.PlayerStats.Get_int(Logic.Stats.StatTypes.EStatType.Player_GlitchHidingSpots); // filtering
            if (criterion == EHidingSpotFlags.None)
                return EHidingSpotFlags.None; // nothing to do

            // determine in what navmesh region the npc is located
            if (NavMesh.SamplePosition(_npcCharacter.Position, out NavMeshHit navMeshHit, 1.0f, NavMesh.AllAreas))
            {
                if ((navMeshHit.mask & NavMeshLayers.GroundSurfaceLayerMask) != 0)
                    criterion &= GroundHidingSpotPreset;
                else if ((navMeshHit.mask & NavMeshLayers.RoofSurfaceLayerMask) != 0)
                    criterion &= RoofHidingSpotPreset;
            }

            return criterion;
        }

        /// <summary>
        /// Appends each candidate the predicate accepts, or every candidate when no predicate is
        /// given, to HidingSpotsInRange. Stalking zones come from StalkingZoneManager and other
        /// types from EntityManager. The result is true if anything was added.
        /// </summary>
        private bool CollectHidingObjectInRadius<TSpotType>(float _range, EntityTypes.EType _type,
            Predicate<TSpotType> _predicate = null) where TSpotType : GameEntity
        {
            // detect all haystacks in given range, ignore blocked per se
            var hidingSpotFound = false;

            Vector3 npcPos = NpcCharacter.Position;
            IEnumerable<TSpotType> candidates;
            if (_type == EntityTypes.EType.StalkingZone)
                candidates = HotspotService.Instance.StalkingZoneManager.CollectStalkingZonesInRadius(npcPos, _range) as IEnumerable<TSpotType>;
            else
                candidates = LogicMain.EntityManager.CollectEntitiesInRadius<TSpotType>(npcPos, _range);

            foreach (TSpotType sceneSpot in candidates)
            {
                if (_predicate == null || _predicate(sceneSpot))
                {
                    NpcRuntimeData.Chase.m_hidingSpotsInRange.Add(sceneSpot);
                    hidingSpotFound = true;
                }
            }

            return hidingSpotFound;
        }

        /// <summary>
        /// Casts to EnemyCharacter; callers are the Running paths of the hiding-spot and
        /// look-around actions.
        /// </summary>
        private void RestartAlarmedActivity()
        {
            EnemyCharacter npc = NpcCharacter as EnemyCharacter;
            npc.RestartAlarmedActivity();
        }

        /// <summary>
        /// Comparer for HidingSpotsInRange.Sort. It returns the XZ squared-distance difference cast
        /// to int, e.g. 9 - 25 = -16, which puts x first.
        /// </summary>
        private int SortByDistance(GameEntity _x, GameEntity _y)
        {
            Vector3 customPos = NpcCharacter.Position;

            float xDist = _x.Position.DistanceXZSquared(customPos);
            float yDist = _y.Position.DistanceXZSquared(customPos);

            return (int)(xDist - yDist);
        }

        /// <summary>
        /// A patrol counts as crowd cover only when its definition's interaction reason is
        /// HidingInPatrol.
        /// </summary>
        private bool PatrolIsCover(Patrol _patrol)
        {
            return _patrol.PatrolDefinition.Definition.InteractionReason == EInteractionReason.HidingInPatrol;
        }

        #endregion
    }
}
