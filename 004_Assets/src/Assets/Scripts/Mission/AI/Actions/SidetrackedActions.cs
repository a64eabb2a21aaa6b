/*
 * Behaviour-tree leaf actions for an NPC that has been pulled away from its normal duties:
 * reacting to and walking toward a lure or jack-in-the-box, idling near a seducer, chasing greed
 * targets, fleeing a sticky bomb, and threatening, shouting at or killing a captive or escortee.
 * Each Action method gets the previous return code, and a previous Running means an approach or
 * animation started earlier only needs ticking. The approach actions share one per-NPC
 * TargetApproacher in NpcRuntimeData.Sidetracked, which the Attach hooks reuse to push its path to
 * the character. The threat actions share a per-NPC cooldown timer kept in RuntimeData, and the
 * victim's VictimComponent tracks which enemies have arrived and the kill state.
 */
namespace Assets.Scripts.Mission.AI.Actions
{
    using AcierProtocol;
    using Animation;
    using Animation.Tasks;
    using BehaviorLibrary.Components;
    using Helper;
    using Logic;
    using Logic.Components;
    using Logic.Entities;
    using Logic.Stats;
    using Logic.StateMachines;
    using Logic.States;
    using NpcBehavior;
    using UI.LogicInterface;
    using UnityEngine;
    using Utilities;
    using Patrol = global::Assets.Scripts.Mission.Logic.Entities.Patrol;

    public partial class SidetrackedActions : NpcBehaviorComponent
    {
        //-----------------------------------------------------------
        public class RuntimeData : global::Assets.Scripts.Mission.AI.NpcBehavior.NpcBehaviorComponent.BaseRuntimeData
        {
            //-------------------------------------------------------

            public readonly SimpleGameTimer m_threatCooldown = new SimpleGameTimer();

            //-------------------------------------------------------

            public RuntimeData(global::Assets.Scripts.Mission.AI.NpcBehavior.NpcRuntimeData _npcRuntimeData)
                : base (_npcRuntimeData)
            {
            }
        }

        //-----------------------------------------------------------
        // Constants
        //-----------------------------------------------------------

        private const float MinThreatCooldown = 4f;
        /// <summary>
        /// Bounds of the random delay between repeated threat animations at a captive or escortee;
        /// RestartThreatCooldown draws a value between them each time the timer is restarted.
        /// </summary>
        private const float MaxThreatCooldown = 6.5f;

        /// <summary>
        /// UpdateSeduced switches the NPC to an arguing idle once the seducer's dancing timer has
        /// less than a random time in this range left; the maximum also serves as the threshold for
        /// restarting the seduced animation.
        /// </summary>
        private const float MinTimeToArgueAfterSeduced = 1.5f;
        private const float MaxTimeToArgueAfterSeduced = 2.5f;

        //-----------------------------------------------------------
        // Member Fields
        //-----------------------------------------------------------

        private NavMeshHit m_dummyHit;
        private readonly NavMeshPath m_dummyPath = new NavMeshPath();

        /// <summary>
        /// Passed to AiHelper.PlayDismiss by PlayShout together with the victim's position.
        /// </summary>
        private readonly int[] ShoutNpcIds = new[] { 5 };
        /// <summary>
        /// Task type that ActionKillEscortee waits on after OnEnterActionKillEscortee starts the
        /// melee hit.
        /// </summary>
        private readonly int[] MeleeHitTaskTypes = new[] { (int)AnimationTaskType.MeleeHit };
        /// <summary>
        /// Task type that ActionKillCaptive waits on after OnEnterActionKillCaptive starts the
        /// execution.
        /// </summary>
        private readonly int[] ExecuteOnGroundTaskTypes = new[] { (int)AnimationTaskType.ExecuteOnGround };

        /// <summary>
        /// Both shout variants, so ActionShoutAtEscortee keeps waiting whichever of the two
        /// PlayDismiss started.
        /// </summary>
        private readonly int[] ShooutTaskTypes = new[]
        {
            (int)AnimationTaskType.Shout,
            (int)AnimationTaskType.ShoutToKeyItemOwner
        };

        //-----------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public SidetrackedActions(global::Assets.Scripts.Mission.AI.NpcBehavior.NpcTreeHolder _npcTreeHolder)
            : base (_npcTreeHolder)
        {
        }

        //-----------------------------------------------------------

        private static readonly int[] ZoneDirections = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }; // maps from 360 degrees around the npc into an array

        //-----------------------------------------------------------
        // Public
        //-----------------------------------------------------------

        public BehaviorReturnCode ActionSweetMusicLureReaction(BehaviorReturnCode _lastReturnCode)
        {
            // AiHelper.ActionWaitForAnim starts the reaction through StartSweetMusicLureAnim and
            // decides the return code while a LureReaction task is active.
            return AiHelper.ActionWaitForAnim(_lastReturnCode, NpcCharacter,
                                              StartSweetMusicLureAnim,
                                              new[] { (int)AnimationTaskType.LureReaction },
                                              true);
        }

        /// <summary>
        /// Starts the reaction facing the player, so it relies on the NPC's current target being a
        /// player character.
        /// </summary>
        private bool StartSweetMusicLureAnim()
        {
            PlayerCharacter player = NpcCharacter.GetTargetAsPlayer();
            AnimationController animationController = NpcCharacter.UnityComponentCache.AnimationController;

            return animationController.TaskManager.CreateAnimationTasksSweetMusicReaction(player.Position, false);
        }

        /// <summary>
        /// Two-phase action: the first call picks a position near the hidden or stalking player and
        /// starts the approacher, and later Running calls only tick it until it stops.
        /// </summary>
        public BehaviorReturnCode ActionApproachTargetSweetMusic(BehaviorReturnCode _lastReturnCode)
        {
            // A Running last code means the approach below was already started; Success is
            // returned as soon as the approacher stops running.
            if (_lastReturnCode == BehaviorReturnCode.Running)
            {
                NpcRuntimeData.Sidetracked.TargetApproacher.Update();

                if (NpcRuntimeData.Sidetracked.TargetApproacher.CheckIsRunning())
                {
                    return BehaviorReturnCode.Running;
                }

                return BehaviorReturnCode.Success;
            }

            // A detached NPC has no animation controller to cancel the lure reaction with, so the
            // action fails.
            if (!NpcCharacter.IsAttached)
            {
                return BehaviorReturnCode.Failure;
            }

            // Default goal is the player's own position; the hiding-in-object, hiding-in-patrol
            // and stalking branches below replace it.
            PlayerCharacter player = NpcCharacter.GetTargetAsPlayer();
            Vector3 positionToApproach = player.Position;

            // Fresh path object; ChooseClosestLocator hands back its own path through the out
            // parameter.
            NavMeshPath navMeshPath = new NavMeshPath();

            int navMeshLayerMask = NpcCharacter.GetAutoPassableNavMeshLayerMask();

            PlayerMain playerMain = player.PlayerCharacterStateMachines.PlayerMain;
            if (playerMain.CurrentStateType == EStateType.PlayerMain_HidingInObject)
            {
                PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload payload = playerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_HidingInObject);
                
                EntityId entityId = payload.EntityId;
                if (entityId != EntityId.InvalidId)
                {
                    InteractableObject interactableObject = entityId.GetEntity<InteractableObject>();

                    global::Assets.Scripts.Mission.Logic.Components.InteractionLocators.Locator locator;
                    // If no locator is reachable, positionToApproach stays at the player's
                    // position.
                    if (interactableObject.InteractionLocators.ChooseClosestLocator(NpcCharacter.Position,
                                                                                    navMeshLayerMask,
                                                                                    out locator,
                                                                                    out navMeshPath))
                    {
                        // if in furniture - approach just 1m behind the player
                        if (interactableObject.Type == EntityTypes.EType.Bench)
                        {
                            // Example: bench locator at (2,0,0) and player at (0,0,0) give a
                            // direction of (1,0,0) and a goal of (3,0,0), one metre past the
                            // locator on the side away from the player.
                            Vector3 benchPlayerPos = locator.Position.transform.position;
                            Vector3 distVec = benchPlayerPos - player.Position;
                            distVec.Normalize();
                            positionToApproach = (benchPlayerPos + distVec); // benchPos + normalizedVectorFromPlayerToBench*1m
                        }
                        else
                        {
                            // approach just behind the player
                            positionToApproach = (locator.Position.transform.position + locator.Step.transform.position) / 2f;
                            // The midpoint keeps the locator's height rather than the average of
                            // both points, and is then snapped to the navmesh; if sampling fails
                            // the unsnapped midpoint is used.
                            positionToApproach.y = locator.Position.transform.position.y;
                            if (NavigationHelper.CascadingSamplePosition(positionToApproach, out m_dummyHit, navMeshLayerMask))
                            {
                                positionToApproach = m_dummyHit.position;
                            }
                        }
                    }
                }
            }
            else if (playerMain.CurrentStateType == EStateType.PlayerMain_HidingInPatrol)
            {
                // The player occupies a slot in a patrol formation; the NPC aims for that slot but
                // stops three metres short along the navmesh path.
                PlayerMain.HidingInPatrolState.HidingInPatrolPayload payload = playerMain.GetPayload<PlayerMain.HidingInPatrolState.HidingInPatrolPayload>(EStateType.PlayerMain_HidingInPatrol);
                Patrol patrol = payload.PatrolId.GetEntity<Patrol>();

                Vector3 targetPosition;
                // No slot for the player in the formation means nothing to approach, so the action
                // fails.
                if (!patrol.PatrolComponent.Formation.GetTargetWorldPosition(player.Id, out targetPosition))
                {
                    return BehaviorReturnCode.Failure;
                }

                // Only a complete path is usable, because the stop point is measured backwards
                // along its corners.
                if (!NavMesh.CalculatePath(NpcCharacter.Position,
                                           targetPosition,
                                           navMeshLayerMask,
                                           navMeshPath)
                    ||
                    navMeshPath.status != NavMeshPathStatus.PathComplete)
                {
                    return BehaviorReturnCode.Failure;
                }

                // Walks the corners from the path's end back toward the NPC until three metres of
                // path are covered. Example: corners A(0,0,0), B(4,0,0), C(4,0,2): segment C-B
                // adds 2 m, then B-A (4 m) crosses the 3 m mark with 1 m missing, so lerp 0.25
                // from B toward A gives (3,0,0).
                var safeDistance = 3f;
                var currentDistance = 0f;
                var hasFoundPoint = false;
                for (int i = navMeshPath.corners.Length - 1; i >= 1; --i)
                {
                    var currentSegmentLength = Vector3.Distance(navMeshPath.corners[i], navMeshPath.corners[i - 1]);
                    if (currentDistance + currentSegmentLength >= safeDistance)
                    {
                        var missingDistance = safeDistance - currentDistance;
                        var lerpValue = missingDistance / currentSegmentLength;
                        positionToApproach = Vector3.Lerp(navMeshPath.corners[i], navMeshPath.corners[i - 1], lerpValue);
                        hasFoundPoint = true;
                        break;
                    }
                    currentDistance += currentSegmentLength;
                }
                // If can't find suitable point, stay at the current position
                if (!hasFoundPoint)
                {
                    // A path shorter than three metres, or one with a single corner, leaves the
                    // NPC where it is.
                    positionToApproach = NpcCharacter.Position;
                }
            }
            else if (player.GetIsStalking())
            {
                // A stalking player is approached at the stalking-zone collider position closest
                // to the NPC rather than at the player.
                PlayerStalkingZone.StalkingZoneState.StalkingZoneStatePayload payload = player.PlayerCharacterStateMachines.PlayerStalkingZone.GetPayload<PlayerStalkingZone.StalkingZoneState.StalkingZoneStatePayload>(EStateType.PlayerStalkingZone_Stalking);
                StalkingZone stalkingZone = payload.StalkingZone.GetEntity<StalkingZone>();
                positionToApproach = stalkingZone.StalkingZoneComponent.ChooseClosestColliderPositionInStalkingZone(NpcCharacter.Position);
            }

            AnimationController animationController = NpcCharacter.UnityComponentCache.AnimationController;

            AnimationTaskManager.ELayer taskLayer = AnimationTaskLureReaction.Properties.Layer;
            // The approach only starts once the lure reaction task on its layer could be
            // cancelled; otherwise nothing is set up and NotCalled is returned.
            bool shouldCancel = animationController.TaskManager.CancelCurrentTask(taskLayer);

            // Threshold is 75% of agent radius - Since the npc is trying to catchup with the decoy, we need
            // to make sure he approaches it properly and 75% agent radius is on the safe side
            if (shouldCancel)
            {
                // The target speed is the NPC's current walk speed.
                float speed = animationController.TaskManager.AnimationController.CalculateSpeed(EMovementSpeed.Walk);
                // The skill enum value is parsed from its name, and the buffed attraction range is
                // squared before being handed to the approacher together with the 0.75 radius
                // factor.
                float buffedAttractionRange = LogicMain.PlayerEntity.Skills.GetBuffedStat_float("Distraction_01".ToEnum<SkillTypes>(),
                                                                                                Logic.Stats.StatTypes.EStatType.Rule_AttractionRange);
                NpcRuntimeData.Sidetracked.TargetApproacher.SetData(NpcCharacter.Id, positionToApproach, speed, 0.75f, buffedAttractionRange * buffedAttractionRange);
                NpcRuntimeData.Sidetracked.TargetApproacher.Approach();
            }

            // if we are not able to cancel lure reaction, the approach task has not started yet - so other actions must be performed first
            return shouldCancel ? BehaviorReturnCode.Running : BehaviorReturnCode.NotCalled;
        }

        /// <summary>
        /// Same wait-for-LureReaction pattern as the sweet music reaction, but the look-at point
        /// comes from the jack-in-the-box condition.
        /// </summary>
        public BehaviorReturnCode ActionJackInTheBoxReaction(BehaviorReturnCode _lastReturnCode)
        {
            return AiHelper.ActionWaitForAnim(_lastReturnCode, NpcCharacter,
                                              StartJackInTheBoxLureAnim,
                                              new[] { (int)AnimationTaskType.LureReaction },
                                              true);
        }

        /// <summary>
        /// Returns false, starting no animation, when the NPC's state machines carry no character
        /// condition.
        /// </summary>
        private bool StartJackInTheBoxLureAnim()
        {
            ICharacterConditionCarrier conditionCarrier = NpcCharacter.StateMachines as ICharacterConditionCarrier;
            if (conditionCarrier == null)
            {
                return false;
            }

            // Reuses the sweet music reaction task, aimed at the payload's LookAtPosition instead
            // of the player.
            JackBoxConditionState.Payload pay = conditionCarrier.CharacterCondition.GetPayload<JackBoxConditionState.Payload>(EStateType.CharacterCondition_JackBoxed);
            AnimationController animationController = NpcCharacter.UnityComponentCache.AnimationController;
            return animationController.TaskManager.CreateAnimationTasksSweetMusicReaction(pay.LookAtPosition, false);
        }

        /// <summary>
        /// Passing true forces the cancel-and-approach branch even for a detached NPC, and the
        /// result is ignored.
        /// </summary>
        public void AttachApproachTargetJackInTheBox()
        {
            ApproachTargetJackInTheBox(true);
        }

        /// <summary>
        /// Same two-phase pattern as ActionApproachTargetSweetMusic: the first call sets up the
        /// approach, and Running calls tick it until it finishes.
        /// </summary>
        public BehaviorReturnCode ActionApproachTargetJackInTheBox(BehaviorReturnCode _lastReturnCode)
        {
            if (_lastReturnCode == BehaviorReturnCode.Running)
            {
                NpcRuntimeData.Sidetracked.TargetApproacher.Update();

                if (NpcRuntimeData.Sidetracked.TargetApproacher.CheckIsRunning())
                {
                    return BehaviorReturnCode.Running;
                }

                return BehaviorReturnCode.Success;
            }

            // False means no approach could be set up yet, reported as NotCalled so the tree does
            // not treat it as started.
            bool isTransitionDone = ApproachTargetJackInTheBox(false);
            return isTransitionDone ? BehaviorReturnCode.Running : BehaviorReturnCode.NotCalled;
        }

        /// <summary>
        /// Sets up the walk to the jack-in-the-box target in one of two ways: through the
        /// TargetApproacher when the NPC is attached or a restart is forced, or by giving the
        /// detached nav surrogate a path and speed directly.
        /// </summary>
        private bool ApproachTargetJackInTheBox(bool _shortcutRestart)
        {
            ICharacterConditionCarrier conditionCarrier = NpcCharacter.StateMachines as ICharacterConditionCarrier;
            if (conditionCarrier == null)
            {
                return false;
            }

            JackBoxConditionState.Payload pay = conditionCarrier.CharacterCondition.GetPayload<JackBoxConditionState.Payload>(EStateType.CharacterCondition_JackBoxed);
            // Attraction range of the jack-in-the-box skill after buffs; used squared by the
            // approacher and unsquared for the detached speed formula.
            float buffedAttractionRange = LogicMain.PlayerEntity.Skills.GetBuffedStat_float("Jack_in_the_Box_01".ToEnum<SkillTypes>(),
                                                                                            Logic.Stats.StatTypes.EStatType.Rule_AttractionRange);
            // The animated approach needs the lure reaction task cancelled first, and returns
            // false if that is not possible.
            if (NpcCharacter.IsAttached || _shortcutRestart)
            {
                AnimationController animationController = NpcCharacter.UnityComponentCache.AnimationController;

                AnimationTaskManager.ELayer taskLayer = AnimationTaskLureReaction.Properties.Layer;
                bool shouldCancel = animationController.TaskManager.CancelCurrentTask(taskLayer);
                if (!shouldCancel)
                {
                    return false;
                }

                float speed = animationController.TaskManager.AnimationController.CalculateSpeed(EMovementSpeed.Walk);
                // Goal is the payload's TargetPosition, stopping within 0.75 agent radius and the
                // squared attraction range.
                NpcRuntimeData.Sidetracked.TargetApproacher.SetData(NpcCharacter.Id, pay.TargetPosition, speed, 0.75f, buffedAttractionRange * buffedAttractionRange);
                NpcRuntimeData.Sidetracked.TargetApproacher.Approach();
            }
            else
            {
                // Detached branch: the NPC is driven by its NavAgentSurrogate, so the path and
                // speed are set on it directly.
                NavMeshPath navMeshPath = new NavMeshPath();

                int navMeshLayerMask = NpcCharacter.GetAutoPassableNavMeshLayerMask();
                // Sampling and calculating the safe distance is not really nice, but I have to do it beforehand, because I want the npcs to be close enough
                // with the walk animation to not create a state machine for this or something
                bool canReachTarget = AiHelper.CanApproachWithSampling(NpcCharacter, pay.TargetPosition, navMeshLayerMask, false, navMeshPath);
                if (!canReachTarget)
                {
                    return false;
                }

                var originalWalkSpeed = LogicConstants.GetDefaultSpeedValue(EMovementSpeed.Walk);
                var originalRunSpeed = LogicConstants.GetDefaultSpeedValue(EMovementSpeed.Run);
                // The value assigned to the surrogate's Speed scales the default run speed by path
                // length over attraction range, then is clamped between default walk and run
                // speed. Example: a path half the range long gives half the run speed, raised to
                // walk speed if that is lower; a path at or beyond the range is capped at run
                // speed.
                var walkDuration = originalRunSpeed * navMeshPath.CalculateLength() / buffedAttractionRange;
                walkDuration = Mathf.Clamp(walkDuration, originalWalkSpeed, originalRunSpeed);

                var approacher = NpcCharacter.NavAgentSurrogate;
                approacher.Speed = walkDuration;
                approacher.Path = navMeshPath;
            }

            // True tells ActionApproachTargetJackInTheBox to return Running.
            return true;
        }

        /// <summary>
        /// Pushes the approacher's current path to the character at walk speed.
        /// </summary>
        public void AttachApproachTargetSeduced()
        {
            AiHelper.AttachApproachTarget(NpcCharacter, NpcRuntimeData.Sidetracked.TargetApproacher.PathToTarget, EMovementSpeed.Walk);
        }

        public BehaviorReturnCode ActionApproachTargetSeduced(BehaviorReturnCode _lastReturnCode)
        {
            // Follows the seducer entity and counts as arrived within 3 m (9 when squared).
            return ActionApproachConditionTarget(3f * 3f,
                                                 EStateType.CharacterCondition_Seduced,
                                                 EMovementSpeed.Walk);
        }

        /// <summary>
        /// Returning Running while detached keeps the node alive without starting animations until
        /// the NPC is attached again.
        /// </summary>
        public BehaviorReturnCode ActionIdleAtTargetSeduced(BehaviorReturnCode _lastReturnCode)
        {
            if (!NpcCharacter.IsAttached)
            {
                // If we are not attached to a world section (because for example we need to teleport), then postpone with trying to do this animation.
                return BehaviorReturnCode.Running;
            }
            // PlaySeduced only validates the condition carrier, and UpdateSeduced drives the
            // sheathing and animation switches on each tick.
            return AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, PlaySeduced,
                                                                         UpdateSeduced,
                                                                         true);
        }

        /// <summary>
        /// Cancels the base layer only while it runs the EnemySeduced task, so any other base task
        /// is left alone.
        /// </summary>
        public void CancelIdleAtTargetSeduced()
        {
            Character character = NpcCharacter;
            if (character.IsAttached &&
                character.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.EnemySeduced)
            {
                character.UnityComponentCache.AnimationController.TaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base);
            }
        }

        /// <summary>
        /// Greedy targets are chased at run speed along the approacher's current path.
        /// </summary>
        public void AttachApproachTargetGreedy()
        {
            AiHelper.AttachApproachTarget(NpcCharacter, NpcRuntimeData.Sidetracked.TargetApproacher.PathToTarget, EMovementSpeed.Run);
        }

        public BehaviorReturnCode ActionApproachTargetGreedy(BehaviorReturnCode _lastReturnCode)
        {
            // Without a condition carrier there is no greedy payload to read, so the action fails.
            ICharacterConditionCarrier conditionCarrier = NpcCharacter.StateMachines as ICharacterConditionCarrier;
            if (conditionCarrier == null)
            {
                return BehaviorReturnCode.Failure;
            }

            GreedyConditionState.Payload pay = conditionCarrier.CharacterCondition.GetPayload<GreedyConditionState.Payload>(EStateType.CharacterCondition_Greedy);

            // Targets the payload's Target entity at run speed with a reach distance of 0.75 m,
            // 0.5625 when squared.
            NpcRuntimeData.Sidetracked.TargetApproacher.SetData(NpcCharacter.Id, pay.Target, EMovementSpeed.Run, 0.75f * 0.75f);
            BehaviorReturnCode returnCode = AiHelper.ApproachTargetAi(NpcRuntimeData.Sidetracked.TargetApproacher);
            if (returnCode == BehaviorReturnCode.Success)
            {
                // Tells the greedy payload its current target was reached.
                pay.ReachedTarget();
            }

            return returnCode;
        }

        /// <summary>
        /// Plays the greedy animation and, once it is done, asks the greedy payload for a new
        /// target.
        /// </summary>
        public BehaviorReturnCode ActionIdleAtTargetGreedy(BehaviorReturnCode _lastReturnCode)
        {
            if (!NpcCharacter.IsAttached)
            {
                // If we are not attached to a world section (because for example we need to teleport), then postpone with trying to do this animation.
                return BehaviorReturnCode.Running;
            }

            AnimatorStateMachine stateMachine = NpcCharacter.UnityComponentCache.AnimationController.StateMachine;

            // While the coin throw reaction state machine still plays on the base layer, no greedy
            // animation is started.
            if (stateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base)
                == AnimationStateMachineHashes.StateMachine_CoinThrowReaction.NameHash)
            {
                // animation currently playing - wait to perform another
                return BehaviorReturnCode.Running;
            }

            BehaviorReturnCode returnCode = AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, PlayGreedy,
                                                                                                      UpdateGreedy,
                                                                                                      true);
            // On success the payload picks its next target, which the approach action will then
            // chase.
            if (returnCode == BehaviorReturnCode.Success)
            {
                ICharacterConditionCarrier conditionCarrier = NpcCharacter.StateMachines as ICharacterConditionCarrier;
                GreedyConditionState.Payload pay = conditionCarrier.CharacterCondition.GetPayload<GreedyConditionState.Payload>(EStateType.CharacterCondition_Greedy);
                pay.FindNewTarget();
            }

            return returnCode;
        }

        /// <summary>
        /// Panic flight uses run speed along the approacher's current path.
        /// </summary>
        public void AttachApproachTargetStickyBombPanic()
        {
            AiHelper.AttachApproachTarget(NpcCharacter, NpcRuntimeData.Sidetracked.TargetApproacher.PathToTarget, EMovementSpeed.Run);
        }

        /// <summary>
        /// Runs to the payload's TargetPosition; on arrival it picks a fresh zone and restarts the
        /// run, but still reports this arrival's return code.
        /// </summary>
        public BehaviorReturnCode ActionApproachTargetStickyBombPanic(BehaviorReturnCode _lastReturnCode)
        {
            ICharacterConditionCarrier conditionCarrier = NpcCharacter.StateMachines as ICharacterConditionCarrier;
            if (conditionCarrier == null)
            {
                return BehaviorReturnCode.Failure;
            }

            StickyBombPanicConditionState.Payload pay = conditionCarrier.CharacterCondition.GetPayload<StickyBombPanicConditionState.Payload>(EStateType.CharacterCondition_StickyBombPanic);

            // Reach distance 0.75 m, passed squared as 0.5625.
            NpcRuntimeData.Sidetracked.TargetApproacher.SetData(NpcCharacter.Id, pay.TargetPosition, EMovementSpeed.Run, 0.75f * 0.75f);
            BehaviorReturnCode returnCode = AiHelper.ApproachTargetAi(NpcRuntimeData.Sidetracked.TargetApproacher);
            if (returnCode == BehaviorReturnCode.Success)
            {
                // NPCs do not stop running as soon as they are around place where they got panicked over a bomb, instead they run until they find a new zone that:
                // - has no attractor
                // - is reachable on the navmesh
                pay.TargetPosition = FindNewStickyBombPanicZone(NpcCharacter.Position);
                // The approacher is re-armed toward the new zone and ticked once here, and that
                // tick's result is ignored.
                NpcRuntimeData.Sidetracked.TargetApproacher.SetData(NpcCharacter.Id, pay.TargetPosition, EMovementSpeed.Run, 0.75f * 0.75f);
                AiHelper.ApproachTargetAi(NpcRuntimeData.Sidetracked.TargetApproacher);
            }

            return returnCode;
        }

        /// <summary>
        /// Plays the panic animation and, if the panic is still known, sends the NPC toward a new
        /// zone right away.
        /// </summary>
        public BehaviorReturnCode ActionIdleAtTargetStickyBombPanic(BehaviorReturnCode _lastReturnCode)
        {
            if (!NpcCharacter.IsAttached)
            {
                // If we are not attached to a world section (because for example we need to teleport), then postpone with trying to do this animation.
                return BehaviorReturnCode.Running;
            }

            AnimatorStateMachine stateMachine = NpcCharacter.UnityComponentCache.AnimationController.StateMachine;

            // While the sticky bomb reaction state machine still plays, no panic animation is
            // started.
            if (stateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base)
                == AnimationStateMachineHashes.StateMachine_StickyBombReaction.NameHash)
            {
                // animation currently playing - wait to perform another
                return BehaviorReturnCode.Running;
            }

            BehaviorReturnCode returnCode = AiHelper.ActionGeneric(_lastReturnCode, NpcCharacter, PlayStickyBombPanic,
                                                                                                      UpdateStickyBombPanic,
                                                                                                      true);
            if (returnCode == BehaviorReturnCode.Success)
            {
                // if StickyBombPanic is still in common knowledge, start approaching the new zone to look for - otherwise approach will run on the next brain tick after panic is fully gone
                if (NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.IsStickyBombPaniced())
                {
                    // NotCalled forces a fresh SetData and approach start; its return code is
                    // discarded and this method still returns the animation's Success.
                    ActionApproachTargetStickyBombPanic(BehaviorReturnCode.NotCalled);
                }
            }

            return returnCode;
        }

        /// <summary>
        /// Shouts at the victim's position through PlayShout and waits while either shout task type
        /// is active.
        /// </summary>
        public BehaviorReturnCode ActionShoutAtEscortee(BehaviorReturnCode _lastReturnCode)
        {
            // specified layer and type conditions are satisfied until threat task is finished
            return AiHelper.ActionWaitForAnim(_lastReturnCode, NpcCharacter,
                                              PlayShout,
                                              ShooutTaskTypes,
                                              false);
        }

        //--------------------------------------------------
        // Captive / Escortee
        //--------------------------------------------------

        public void AttachApproachTargetThreatVictim()
        {
            // Captive and escortee victims are approached at jog speed.
            AiHelper.AttachApproachTarget(NpcCharacter, NpcRuntimeData.Sidetracked.TargetApproacher.PathToTarget, EMovementSpeed.Jog);
        }

        /// <summary>
        /// Reach distance depends on the victim's component type: 2 m (4 squared) for a Captive,
        /// 3.5 m (12.25 squared) for an Escort, and 0 for anything else.
        /// </summary>
        public BehaviorReturnCode ActionApproachTargetThreatVictim(BehaviorReturnCode _lastReturnCode)
        {
            // The condition target is cast directly to NpcCharacter, so it must be a victim NPC
            // with a patrol.
            NpcCharacter npc = (NpcCharacter) NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim);

            float reachDistance = 0;
            if (npc.Patrol.VictimComponent is Captive)
            {
                reachDistance = 2f * 2f;
            }
            else if (npc.Patrol.VictimComponent is Escort)
            {
                reachDistance = 3.5f * 3.5f;
            }

            return ActionApproachConditionTarget(reachDistance,
                                                 EStateType.CharacterCondition_ThreateningVictim,
                                                 EMovementSpeed.Jog);
        }

        /// <summary>
        /// Leaving the approach removes this NPC from the victim's arrived enemies when a victim is
        /// still known.
        /// </summary>
        public void CancelApproachTargetThreatVictim()
        {
            NpcCharacter victim = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetNpcTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim);
            if (victim != null)
            {
                victim.Patrol.VictimComponent.DeregisterArrivedEnemy(NpcCharacter.Id);
            }
        }

        /// <summary>
        /// Forces a high-profile idle as soon as the NPC starts waiting at the victim.
        /// </summary>
        public void AttachIdleAtTargetThreatVictim()
        {
            NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdleForcePlay(IdleType.HighProfile);
        }

        /// <summary>
        /// First call registers this NPC as an arrived enemy with the victim, failing if
        /// registration is refused; it then draws the melee weapon and threatens. Running calls
        /// repeat the threat each time the cooldown ends. Success is never returned, so the node is
        /// left only through Failure or cancellation.
        /// </summary>
        public BehaviorReturnCode ActionIdleAtTargetThreatVictim(BehaviorReturnCode _lastReturnCode)
        {
            BehaviorReturnCode behaviorReturnCode = BehaviorReturnCode.Running;

            if (_lastReturnCode == BehaviorReturnCode.Running)
            {
                // Threats repeat only while attached and once the random 4 to 6.5 cooldown has run
                // out.
                if (NpcCharacter.IsAttached && ThreatCooldown.IsFinished)
                {
                    NpcCharacter npc = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetNpcTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim);
                    
                    AnimationTaskManager animationTaskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
                    animationTaskManager.CreateAnimationTaskThreat(npc, true);
                    RestartThreatCooldown();
                }
                else if (!ThreatCooldown.IsStarted)
                {
                    // Covers a first call made while detached: no threat was played, so the
                    // cooldown is started here.
                    RestartThreatCooldown();
                }
                behaviorReturnCode = BehaviorReturnCode.Running;
            }
            else
            {
                NpcCharacter npc = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetNpcTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim);
                // RegisterArrivedEnemy decides whether this NPC may join the threat.
                if (npc.Patrol.VictimComponent.RegisterArrivedEnemy(NpcCharacter.Id))
                {
                    CharacterHelper.ChooseWeaponState(NpcCharacter, EWeaponCategory.Melee, EWeaponState.Unsheathed);

                    if (NpcCharacter.IsAttached)
                    {
                        AnimationTaskManager animationTaskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
                        animationTaskManager.CreateAnimationTaskThreat(npc, true);
                        RestartThreatCooldown();
                    }

                    behaviorReturnCode = BehaviorReturnCode.Running;
                }
                else
                {
                    behaviorReturnCode = BehaviorReturnCode.Failure;
                }
            }

            return behaviorReturnCode;
        }

        /// <summary>
        /// Deregisters from the victim only while its threatening is unfinished.
        /// </summary>
        public void CancelIdleAtTargetThreatVictim()
        {
            NpcCharacter npc = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetNpcTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim);
            if (!npc.Patrol.VictimComponent.ThreateningFinished)
            {
                npc.Patrol.VictimComponent.DeregisterArrivedEnemy(NpcCharacter.Id);
            }
        }

        /// <summary>
        /// The enter callback starts the melee hit and the victim's kill state, then the action
        /// waits on the MeleeHit task.
        /// </summary>
        public BehaviorReturnCode ActionKillEscortee(BehaviorReturnCode _lastReturnCode)
        {
            NpcCharacter npc = NpcCharacter;
            return AiHelper.ActionWaitForAnim(_lastReturnCode, npc,
                                              () => OnEnterActionKillEscortee(),
                                              MeleeHitTaskTypes,
                                              false);
        }

        /// <summary>
        /// Same as ActionKillEscortee but with the execute-on-ground animation and task type.
        /// </summary>
        public BehaviorReturnCode ActionKillCaptive(BehaviorReturnCode _lastReturnCode)
        {
            NpcCharacter npc = NpcCharacter;
            return AiHelper.ActionWaitForAnim(_lastReturnCode, npc,
                                              () => OnEnterActionKillCaptive(),
                                              ExecuteOnGroundTaskTypes,
                                              false);
        }

        //--------------------------------------------------

        public BehaviorReturnCode ActionRegisterVictimDead(BehaviorReturnCode _lastReturnCode)
        {
            // Ends the kill on the victim's component and always succeeds.
            NpcCharacter victim = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetVictim();
            victim.Patrol.VictimComponent.EndKillVictim();

            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Removes this NPC from the victim's arrived enemies and always succeeds.
        /// </summary>
        public BehaviorReturnCode ActionEndThreatening(BehaviorReturnCode _lastReturnCode)
        {
            NpcCharacter victim = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetVictim();
            victim.Patrol.VictimComponent.DeregisterArrivedEnemy(NpcCharacter.Id);

            return BehaviorReturnCode.Success;
        }

        //-----------------------------------------------------------
        private SimpleGameTimer ThreatCooldown { get { return NpcRuntimeData.Sidetracked.m_threatCooldown; } }


        //-----------------------------------------------------------
        // Helpers
        //-----------------------------------------------------------

        private bool PlaySeduced()
        {
            // Only checks that a condition carrier exists; the seduced animation itself is managed
            // by UpdateSeduced.
            StateMachines stateMachines = NpcCharacter.StateMachines;
            ICharacterConditionCarrier conditionCarrier = stateMachines as ICharacterConditionCarrier;
            if (conditionCarrier == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Per-tick step for the seduced idle: first sheathe a drawn melee weapon, then switch
        /// between the seduced and arguing animations from the seducer's dancing timer. True keeps
        /// the action going.
        /// </summary>
        private bool UpdateSeduced()
        {
            CharacterDrawWeaponMelee drawMeleeWeapon = ((ICharacterDrawMeleeWeaponCarrier) NpcCharacter.StateMachines).CharacterDrawMeleeWeapon;
            switch (drawMeleeWeapon.CurrentStateType)
            {
                // The weapon is sheathed before any seduced animation logic runs.
                case EStateType.CharacterDrawWeapon_Unsheathed:
                    CharacterHelper.ChooseWeaponState(NpcCharacter, EWeaponCategory.Melee, EWeaponState.Sheathed);
                    return true;
                // Waiting for the sheath animation; returning true keeps the action running.
                case EStateType.Generic_WaitingForAnim:
                    // still playing the sheath out animation - we need to postpone searching for a new target (otherwise priority will change)
                    return true;

                default:
                    StateMachines stateMachines = NpcCharacter.StateMachines;
                    ICharacterConditionCarrier conditionCarrier = stateMachines as ICharacterConditionCarrier;
                    if (conditionCarrier == null)
                    {
                        return false;
                    }

                    AnimationTaskManager taskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
                    // The condition target is cast to Patrol to read its seduce state machine's
                    // dancing payload, which may be null.
                    Patrol seducedPatrol = (Patrol) NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetTargetFromCondition(EStateType.CharacterCondition_Seduced);
                    PatrolSeduce patrolSeduce = seducedPatrol.PatrolStateMachines.PatrolSeduce;
                    PatrolSeduce.DancingState.Payload ownerSeducedPayload = patrolSeduce.GetPayload<PatrolSeduce.DancingState.Payload>(EStateType.PatrolSeduce_Dancing);

                    // The threshold is drawn again on every tick, somewhere in 1.5 to 2.5.
                    // Example: 2.0 left on the owner's timer and a draw of 2.3 switch the NPC to
                    // the arguing idle.
                    if (taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.EnemySeduced 
                        && ownerSeducedPayload != null
                        && ownerSeducedPayload.ActiveTimer.IsRunning
                        && ownerSeducedPayload.ActiveTimer.TimeToFinish < LogicMain.Random.Rand(MinTimeToArgueAfterSeduced, MaxTimeToArgueAfterSeduced))
                    {
                        // we need to nicely fade out to argument idle before the owner stops dancing
                        taskManager.CreateAnimationTaskIdle(IdleType.StandAndArgumentMale);
                    }
                    else if (taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) != AnimationTaskType.EnemySeduced
                        && ownerSeducedPayload != null
                        && ownerSeducedPayload.ActiveTimer.IsStarted
                        && ownerSeducedPayload.ActiveTimer.TimeToFinish > MaxTimeToArgueAfterSeduced)
                    {
                        // the owner started dancing (again) before we finished blending - restart seduced blend

                        TargetConditionState.Payload seducedPayload = conditionCarrier.CharacterCondition.GetPayload<TargetConditionState.Payload>(EStateType.CharacterCondition_Seduced);
                        EntityId targetId = seducedPayload.Target;

                        // The result of creating the seduced task becomes the update result.
                        return NpcCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskEnemySeduced(targetId);
                    }

                    return true;
            }
        }

        /// <summary>
        /// Starts the greedy animation task and returns whether it could be created.
        /// </summary>
        private bool PlayGreedy()
        {
            AnimationTaskManager taskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
            return taskManager.CreateAnimationTaskGreedy();
        }

        /// <summary>
        /// Reports whether the base layer still runs the Greedy task.
        /// </summary>
        private bool UpdateGreedy()
        {
            AnimationTaskManager taskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
            return taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.Greedy;        
        }

        /// <summary>
        /// Starts the sticky bomb panic animation task and returns whether it could be created.
        /// </summary>
        private bool PlayStickyBombPanic()
        {
            AnimationTaskManager taskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
            return taskManager.CreateAnimationTaskStickyBombPanic();
        }

        /// <summary>
        /// Plays the dismiss shout toward the current victim's position.
        /// </summary>
        private bool PlayShout()
        {
            NpcCharacter npc = NpcCharacter;
            return AiHelper.PlayDismiss(npc, ShoutNpcIds, NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetVictim().Position);
        }

        /// <summary>
        /// Reports whether the base layer still runs the StickyBombPanic task.
        /// </summary>
        private bool UpdateStickyBombPanic()
        {
            AnimationTaskManager taskManager = NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
            return taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.StickyBombPanic;
        }

        /// <summary>
        /// Shuffles the 13 direction slots in place, which as a static array is shared by every
        /// instance, then tries each slot at a random angular offset and a distance of 2.5 m,
        /// returning the first one CanReachZone accepts and possibly adjusts through its ref
        /// argument.
        /// </summary>
        private Vector3 FindNewStickyBombPanicZone(Vector3 _currentPosition)
        {
            // shuffle directions
            for (uint i = (uint)ZoneDirections.Length - 1; i >= 1; --i)
            {
                // Swap step of a shuffle: slot i swaps with a randomly drawn slot j, going from
                // the last slot down to index 1.
                uint j = LogicMain.Random.Rand(0, i);
                int temp = ZoneDirections[i];
                ZoneDirections[i] = ZoneDirections[j];
                ZoneDirections[j] = temp;
            }

            // A random offset below one slot width (2π/13, about 0.483 rad) rotates the whole fan
            // of candidates.
            float offsetAngle = LogicMain.Random.Rand(0, (2 * Mathf.PI) / ZoneDirections.Length);
            for (int i = 0; i < ZoneDirections.Length; ++i)
            {
                // Example: slot 3 with offset 0.1 gives 0.1 + 3 × 0.483 ≈ 1.55 rad; Sin for x and
                // Cos for z put the candidate about (2.5, 0, 0.05) from the NPC, with angle 0
                // pointing along +z.
                float angle = offsetAngle + ZoneDirections[i] * (2 * Mathf.PI) / ZoneDirections.Length;
                Vector3 targetPosition = _currentPosition + new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * 2.5f;

                if (CanReachZone(ref targetPosition, _currentPosition))
                {
                    return targetPosition;
                }
            }

            // When no direction works the NPC's own position is returned.
            return _currentPosition; // NPC will run on the spot
        }

        /// <summary>
        /// Approaches the entity held by the given condition by id, so the goal follows it as it
        /// moves, stopping within the squared distance.
        /// </summary>
        private BehaviorReturnCode ActionApproachConditionTarget(float _approachedDistanceSqr, EStateType _characterConditionState, EMovementSpeed _speed)
        {
            // there always needs to be a valid target if we want to use this action
            GameEntity targetEntity = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetTargetFromCondition(_characterConditionState);
            // Targets the entity's id rather than a fixed position, unlike the position-based
            // SetData calls above.
            NpcRuntimeData.Sidetracked.TargetApproacher.SetData(NpcCharacter.Id, targetEntity.Id, _speed, _approachedDistanceSqr);
            return AiHelper.ApproachTargetAi(NpcRuntimeData.Sidetracked.TargetApproacher);
        }

        /// <summary>
        /// Enter callback for ActionKillEscortee: the hit animation starts only when attached,
        /// while the victim's kill state starts either way, and it always returns true.
        /// </summary>
        private bool OnEnterActionKillEscortee()
        {
            NpcCharacter hitter = NpcCharacter;
            NpcCharacter victim = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetNpcTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim);

            if (hitter.IsAttached)
            {
                hitter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskHitEscortee(victim.Position);
            }

            victim.Patrol.VictimComponent.StartKillVictim(hitter);

            return true;
        }

        /// <summary>
        /// Enter callback for ActionKillCaptive: the execution animation starts only when attached,
        /// while the victim's kill state starts either way, and it always returns true.
        /// </summary>
        private bool OnEnterActionKillCaptive()
        {
            NpcCharacter hitter = NpcCharacter;
            NpcCharacter victim = NpcTreeHolder.NpcDelegateHolder.Knowledge.CommonKnowledge.GetNpcTargetFromCondition(EStateType.CharacterCondition_ThreateningVictim);

            if (hitter.IsAttached)
            {
                hitter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskExecuteOnGround(victim);
            }

            victim.Patrol.VictimComponent.StartKillVictim(hitter);

            return true;
        }

        /// <summary>
        /// Starts the shared threat timer with a random duration between MinThreatCooldown and
        /// MaxThreatCooldown.
        /// </summary>
        private void RestartThreatCooldown()
        {
            float cooldown = LogicMain.Random.Rand(MinThreatCooldown, MaxThreatCooldown);
            ThreatCooldown.Start(cooldown);
        }
    }
}
