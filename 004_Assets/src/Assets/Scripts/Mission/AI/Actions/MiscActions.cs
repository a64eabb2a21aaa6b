/*
 * Behavior-tree leaf actions for an NPC, each taking the previous tick's return code and answering
 * Success, Failure or Running. Animation-driven actions create their task only when the last code
 * was not Running, then return Running while that task type is current on the base layer, so the
 * tree re-enters them each tick until the animation ends. Parameterized actions cast the incoming
 * IParameterContainer to the parameter class they expect. An unattached character gets no
 * animation: idle reports Running, turning sets the rotation directly, and the hit and
 * ground-execution actions fail.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using static Assets.Scripts.Engine.Helpers;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.CharacterAwareness.AlarmedState;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerStalkingZone.StalkingZoneState;
using Assets.Scripts.Mission.AI.Actions.Parameters;
using SharedBaseLib;
using UnityEngine;

namespace Assets.Scripts.Mission.AI.Actions
{
    /// <summary>
    /// Each method reads its character, knowledge and runtime data through members inherited from
    /// NpcBehaviorComponent.
    /// </summary>
    public class MiscActions : NpcBehaviorComponent
    {
        #region Fields

        /// <summary>
        /// Yaw gap in degrees under which ActionTurn counts the target as already faced; e.g. 3
        /// degrees off returns Success at once, 6 degrees starts a turn.
        /// </summary>
        private const float TurnThresholdAngle = 5;

        /// <summary>
        /// Task types handed to AiHelper.ActionWaitForAnim together with PlayTurn when an attached
        /// NPC turns.
        /// </summary>
        private readonly int[] TurnTaskTypes = new int[]
        {
            34
        };

        #endregion

        #region Constructors and Destructors

        public MiscActions(NpcTreeHolder _npcTreeHolder) : base(_npcTreeHolder) { }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Refreshes the last known player position in the Alarmed payload; Failure only when the
        /// state machines carry no character awareness, otherwise Success.
        /// </summary>
        public BehaviorReturnCode ActionUpdateLastKnownPosition(BehaviorReturnCode _lastReturnCode)
        {
            ICharacterAwarenessCarrier awarenessCarrier = NpcCharacter.StateMachines as ICharacterAwarenessCarrier;
            if (awarenessCarrier == null)
            {
                return BehaviorReturnCode.Failure;
            }

            // The payload is looked up by the Alarmed state type, not by the awareness machine's
            // current state.
            var payload = awarenessCarrier.CharacterAwareness.GetPayload<AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);
            payload.UpdateLastKnownPosition(NpcCharacter, LogicMain.PlayerEntity);

            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Reads the wanted state from StateMachineParameters and delegates to the private
        /// overload.
        /// </summary>
        public BehaviorReturnCode ActionSetCharacterAwareness(IParameterContainer _stateMachineParameters, BehaviorReturnCode _lastReturnCode)
        {
            StateMachineParameters stateMachineParameters = _stateMachineParameters as StateMachineParameters;
            return ActionSetCharacterAwareness(stateMachineParameters.State);
        }

        /// <summary>
        /// Plays the executed-on-ground animation: creates the task on a tick whose last code was
        /// not Running, returns Running while that task is the base-layer task, and Failure once it
        /// is gone or when the character is unattached, so this action never ends in Success.
        /// </summary>
        public BehaviorReturnCode ActionGetExecutedOnGround(BehaviorReturnCode _lastReturnCode)
        {
            NpcCharacter character = NpcCharacter;
            // Here forcePlay only means the character is attached; without that no task is
            // created.
            bool forcePlay = character.IsAttached;

            // Skipping creation while Running keeps the task from being restarted every tick.
            if (forcePlay
                && _lastReturnCode != BehaviorReturnCode.Running)
            {
                NpcCharacter.UnityComponentCache.AnimationController.TaskManager
                            .CreateAnimationTaskGetExecutedOnGround();
            }

            // Example: Running, Running, then Failure on the first tick after the base layer
            // switches to another task type.
            return (forcePlay
                && character.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) ==
                AnimationTaskType.GetExecutedOnGround)
                ? BehaviorReturnCode.Running
                : BehaviorReturnCode.Failure;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Schedules a change only if the machine is not already in that state and nothing else is
        /// scheduled, so a pending change is never overwritten and repeated calls do not
        /// reschedule; returns Success even when nothing was scheduled.
        /// </summary>
        private BehaviorReturnCode ActionSetCharacterAwareness(EStateType _stateType)
        {
            ICharacterAwarenessCarrier awarenessCarrier = NpcCharacter.StateMachines as ICharacterAwarenessCarrier;
            CharacterAwareness awareness = awarenessCarrier.CharacterAwareness;

            if (awareness.CurrentStateType != _stateType
                && awareness.ScheduledStateType == EStateType.Invalid)
            {
                awareness.ScheduleStateChange(_stateType);
            }

            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// The minimum notoriety comes from FloatParameters.Value.
        /// </summary>
        public BehaviorReturnCode ActionIncreaseToNotoriety(IParameterContainer _stateMachineParameters, BehaviorReturnCode _lastReturnCode)
        {
            var parameters = _stateMachineParameters as FloatParameters;
            return ActionIncreaseToNotoriety(parameters.Value);
        }

        /// <summary>
        /// Registers the value on the alert level of the player held as the current target; always
        /// Success.
        /// </summary>
        private BehaviorReturnCode ActionIncreaseToNotoriety(float _minNotoritey)
        {
            PlayerCharacter playerCharacter = this.NpcTreeHolder.NpcDelegateHolder.Knowledge.TargetKnowledge.TargetAsPlayer;
            playerCharacter.PlayerCharacterStateMachines.PlayerAlertLevel.RegisterIncreaseToNotoriety(_minNotoritey);
            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Sets or clears disguise from BoolParameters.Value; Failure for any character that is not
        /// an EnemyCharacter.
        /// </summary>
        public BehaviorReturnCode ActionSetDisguised(IParameterContainer _stateMachineParameters, BehaviorReturnCode _lastReturnCode)
        {
            BoolParameters parameters = _stateMachineParameters as BoolParameters;
            if (this.NpcCharacter as EnemyCharacter == null)
            {
                return BehaviorReturnCode.Failure;
            }
            EnemyHelper.SetDisguised(this.NpcCharacter.Cast<EnemyCharacter>(), parameters.Value);
            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Attach hook that force-plays the configured idle type; CancelCurrentTask is not used
        /// here.
        /// </summary>
        public void AttachIdle(IParameterContainer _idleParameters)
        {
            IdleParameters idleParameters = _idleParameters as IdleParameters;
            this.NpcCharacter.UnityComponentCache.AnimationController.TaskManager
                .CreateAnimationTaskIdleForcePlay(idleParameters.IdleType);
        }

        /// <summary>
        /// Returns Running once an idle task was created and on every later tick, without checking
        /// the animation again; Success only when creation reports false.
        /// </summary>
        public BehaviorReturnCode ActionIdle(IParameterContainer _idleParameters, BehaviorReturnCode _lastReturnCode)
        {
            // A previous Running is carried forward unchanged, so a started idle never ends from
            // inside this method.
            bool forcePlay = _lastReturnCode == BehaviorReturnCode.Running;

            if (!forcePlay)
            {
                if (this.NpcCharacter.IsAttached)
                {
                    IdleParameters idleParameters = _idleParameters as IdleParameters;
                    AnimationTaskManager taskManager = this.NpcCharacter.UnityComponentCache.AnimationController.TaskManager;
                    // The bool result of creating the task decides Running versus Success.
                    forcePlay = taskManager.CreateAnimationTaskIdle(idleParameters.IdleType, false, idleParameters.CancelCurrentTask);
                }
                else
                {
                    // Unattached characters idle without animation and report Running.
                    forcePlay = true;
                }
            }
            return forcePlay ? BehaviorReturnCode.Running : BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Forced hit reaction using the melee type from MeleeParameters; same pattern as
        /// ActionGetExecutedOnGround: create once, Running while GetHit is the base-layer task,
        /// Failure afterwards or when unattached.
        /// </summary>
        public BehaviorReturnCode ActionGetKilled(IParameterContainer _meleeParameters, BehaviorReturnCode _lastReturnCode)
        {
            NpcCharacter character = this.NpcCharacter;
            bool forcePlay = character.IsAttached;

            if (forcePlay
                && _lastReturnCode != BehaviorReturnCode.Running)
            {
                MeleeParameters meleeParameters = _meleeParameters as MeleeParameters;
                this.NpcCharacter.UnityComponentCache.AnimationController.TaskManager
                    .CreateAnimationTaskGetHit(this.NpcCharacter, Vector3.zero, meleeParameters.AttackMeleeType, true, true);
            }

            return (forcePlay
                && character.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.GetHit)
                 ? BehaviorReturnCode.Running
                 : BehaviorReturnCode.Failure;
        }

        /// <summary>
        /// Faces the target chosen by TargetParameters: Success when already within
        /// TurnThresholdAngle, the animation wait via AiHelper when attached, an instant rotation
        /// otherwise, and Failure when no target resolves.
        /// </summary>
        public BehaviorReturnCode ActionTurn(IParameterContainer _targetParameters, BehaviorReturnCode _lastReturnCode)
        {
            TargetParameters targetParameters = _targetParameters as TargetParameters;

            GameEntity target = targetParameters.GetTarget(this.NpcTreeHolder, this.NpcCharacter);
            if (target != null)
            {
                Vector3 lookDelta = target.Position - this.NpcCharacter.Position;
                // The height difference is removed so the NPC only yaws; only the yaw of the
                // relative rotation is compared below.
                lookDelta.y = 0f;
                Quaternion lookQuat = Quaternion.LookRotation(lookDelta);
                // Rotation from the current facing to the look rotation; its yaw is the angle
                // still to turn.
                Quaternion relativeRotation = lookQuat * Quaternion.Inverse(this.NpcCharacter.Rotation);
                // DeltaAngle maps the 0..360 euler yaw into -180..180, so 350 becomes -10 and is
                // judged as a 10 degree turn.
                float turnDirection = Mathf.DeltaAngle(0, relativeRotation.eulerAngles.y);

                if (Mathf.Abs(turnDirection) < TurnThresholdAngle)
                {
                    return BehaviorReturnCode.Success;
                }
                if (this.NpcCharacter.IsAttached)
                {
                    // PlayTurn is the callback that starts the turn animation.
                    return AiHelper.ActionWaitForAnim(_lastReturnCode, NpcCharacter, PlayTurn, _targetParameters, TurnTaskTypes, false);
                }

                // Unattached characters snap to the target facing in a single tick.
                this.NpcCharacter.Rotation = lookQuat;
                return BehaviorReturnCode.Success;
            }
            return BehaviorReturnCode.Failure;
        }

        /// <summary>
        /// Restarts alarmed activity for the character taken as an EnemyCharacter; always Success.
        /// </summary>
        public BehaviorReturnCode ActionRestartAlarmedActivity(BehaviorReturnCode _behaviorReturnCode)
        {
            Logic.Entities.EnemyCharacter enemy = this.NpcCharacter as Logic.Entities.EnemyCharacter;

            AiHelper.RestartAlarmedActivity(enemy);

            return BehaviorReturnCode.Success;
        }

        /// <summary>
        /// Succeeds when the player is in the spot the NPC is inspecting: while stalking, the
        /// current stalking zone must be that entity; otherwise the current main-state hiding
        /// payload must carry the spot's id, and ShouldExit is then set. Failure with no inspection
        /// spot or no match.
        /// </summary>
        public BehaviorReturnCode ActionPlayerShouldExitHidingSpot(BehaviorReturnCode _behaviorReturnCode)
        {
            BehaviorReturnCode ret = BehaviorReturnCode.Failure;

            PlayerCharacter playerChar = this.Knowledge.TargetKnowledge.TargetAsPlayer;
            GameEntity hidingSpotEntity = this.NpcRuntimeData.Chase.m_currentInspectionTarget.m_spotEntity;
            if (hidingSpotEntity != null)
            {
                if (playerChar.GetIsStalking())
                {
                    // The stalking payload is fetched by state type and its zone reference
                    // resolved to the entity.
                    StalkingZoneStatePayload stalkingState = playerChar.PlayerCharacterStateMachines.PlayerStalkingZone.GetPayload<StalkingZoneStatePayload>(EStateType.PlayerStalkingZone_Stalking);
                    StalkingZone stalkingZone = stalkingState.StalkingZone.GetEntity<StalkingZone>();

                    // Reference comparison; the stalking case only reports the match and flags
                    // nothing on the player.
                    if (stalkingZone == hidingSpotEntity)
                    {
                        ret = BehaviorReturnCode.Success;
                    }
                }
                else
                {
                    IStateMachine mainStateMachine = playerChar.GetMainStateMachine();
                    // Without a hiding payload for the current main state the action fails.
                    Logic.StateMachines.PlayerMain.IHidingPayload hidingPayload = mainStateMachine.TryGetPayload<Logic.StateMachines.PlayerMain.IHidingPayload>(mainStateMachine.CurrentStateType);
                    if (hidingPayload != null
                        && hidingPayload.HidingSpotId == hidingSpotEntity.Id)
                    {
                        // The only branch that changes the player's state.
                        hidingPayload.ShouldExit = true;
                        ret = BehaviorReturnCode.Success;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Starts the turn for ActionWaitForAnim: returns the task-creation result when attached,
        /// or rotates directly and returns true; false when the target is gone.
        /// </summary>
        private bool PlayTurn(IParameterContainer _targetParameters)
        {
            TargetParameters targetParameters = _targetParameters as TargetParameters;
            GameEntity target = targetParameters.GetTarget(this.NpcTreeHolder, this.NpcCharacter);
            if (target == null)
            {
                return false;
            }
            Vector3 targetPosition = target.Position;

            if (this.NpcCharacter.IsAttached)
            {
                return this.NpcCharacter.UnityComponentCache.AnimationController.TaskManager
                           .CreateAnimationTaskNpcTurning(targetPosition);
            }
            else
            {
                Vector3 targetDelta = targetPosition - NpcCharacter.Position;
                // Flattening keeps LookRotation yaw-only, as in ActionTurn.
                targetDelta.y = 0f;
                NpcCharacter.Rotation = Quaternion.LookRotation(targetDelta);
                return true;
            }
        }

        #endregion
    }
}
