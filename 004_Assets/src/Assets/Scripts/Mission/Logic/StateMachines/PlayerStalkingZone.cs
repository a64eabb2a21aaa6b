/*
 * Runs a two-state machine that moves the assassin into a crouched stalking mode while walking
 * inside a stalking zone. OnUpdate sends each tick to OnUpdateNotStalking or OnUpdateStalking by
 * current state. While not stalking it recomputes WantsToStalk, and at walk speed it arms a
 * deadline in EnterStalkingTime, crouches, and schedules Stalking once the deadline passes,
 * storing the zone id in that state's payload. While stalking, any disqualifying condition
 * schedules NotStalking. WantsLowProfile exposes this intent, and PlayerProfile reads it to force
 * low profile.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Logic.Components.Highlight;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Utils;
using Highlight = Assets.Scripts.Mission.Logic.Components.Highlight;
using EMovementSpeed = AcierProtocol.EMovementSpeed;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class PlayerStalkingZone : StateMachineBase<AssassinCharacter, PlayerStalkingZone>
    {
        /// <summary>
        /// Adds only a payload type: CreatePayload returns a StalkingZoneStatePayload, so
        /// GetPayload on these states can be read as that payload.
        /// </summary>
        public class StalkingZoneState : State<AssassinCharacter>
        {
            public class StalkingZoneStatePayload : IPayload
            {
                public StalkingZoneStatePayload()
                {
                    // Reset here makes a new payload start with EntityId.InvalidId rather than an
                    // arbitrary id.
                    Reset();
                }

                public void Reset()
                {
                    StalkingZone = EntityId.InvalidId;
                }

                /// <summary>
                /// Written by OnUpdateNotStalking just before it schedules the Stalking state.
                /// </summary>
                public EntityId StalkingZone { get; set; }
            }

            /// <summary>
            /// Builds a state with no enter, exit or update handlers.
            /// </summary>
            public StalkingZoneState(EStateType _stateType)
                : this(_stateType, null, null, null)
            {
            }

            public StalkingZoneState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
                : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
            {
            }

            public override IPayload CreatePayload(IStateMachine<AssassinCharacter> _stateMachine)
            {
                // Returns a fresh payload each call, with its zone reset to invalid.
                return new StalkingZoneStatePayload();
            }
        }

        public PlayerStalkingZone(AssassinCharacter _entity) : base(_entity)
        {
        }

        public static void InitPlayerStalkingZone()
        {
            InitStateMachineBase();

            // Both states share OnUpdate; only Stalking has enter and exit handlers, which set and
            // undo crouch, highlight and idle type.
            AddState<StalkingZoneState>(EStateType.PlayerStalkingZone_Stalking, OnEnterStalking, OnExitStalking, OnUpdate);
            AddState<StalkingZoneState>(EStateType.PlayerStalkingZone_NotStalking, null, null, OnUpdate);

            AddTransition(EStateType.PlayerStalkingZone_Stalking, EStateType.PlayerStalkingZone_NotStalking);
            AddTransition(EStateType.PlayerStalkingZone_NotStalking, EStateType.PlayerStalkingZone_Stalking);
        }

        /// <summary>
        /// Stalking is reached only through the timer path in OnUpdateNotStalking, so the machine
        /// begins outside it.
        /// </summary>
        public override EStateType InitialState
        {
            get { return EStateType.PlayerStalkingZone_NotStalking; }
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.PlayerStalkingZone; }
        }

        public bool WantsLowProfile
        {
            get
            {
                // True only when WantsToStalk holds and at least one of these holds: speed is not
                // Walk, the enter timer is finished or running, or Stalking is current or
                // scheduled. Example: wanting to stalk while walking, with no timer and no
                // scheduled Stalking, gives false.
                if (WantsToStalk == true)
                {
                    if (Entity.GetSpeed() != EMovementSpeed.Walk || IsEnterStalkingTimerFinished || IsEnterStalkingTimerActive || IsCurrentOrScheduled(EStateType.PlayerStalkingZone_Stalking))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public override void OnRegistered()
        {
            base.OnRegistered();

            // Clears the deadline so no enter timer counts as running or finished when the machine
            // is registered.
            ResetEnterStalkingTimer();
        }

        // event handlers for states
        static void OnEnterStalking(IStateMachine<AssassinCharacter> _stateMachine, IPayload _payload, IState<Character> _prevState, IState<Character> _currState)
        {
            AssassinCharacter entity = _stateMachine.Entity;

            // change crouching value
            entity.UnityComponentCache.AnimationController.StartCrouch(1f, 1f);

            // change highlight mode
            entity.Highlight.SetMode(Highlight.EHighlightLayer.Hiding, Highlight.ESelectionMode.Hiding);

            // Only swaps the idle animation if the character is already idling; other tasks are
            // left alone.
            ChangeIdleTypeIfNeeded(_stateMachine, IdleType.Crouch);
        }

        static void OnExitStalking(IStateMachine<AssassinCharacter> _stateMachine, IPayload _payload, IState<Character> _prevState, IState<Character> _currState)
        {
            AssassinCharacter entity = _stateMachine.Entity;

            // reset crouching value
            entity.UnityComponentCache.AnimationController.StartCrouch(0f, 1f);

            // change highlight mode
            entity.Highlight.RemoveMode(Highlight.EHighlightLayer.Hiding);

            // On exit the idle variant follows speed: Walk gives the Walk idle, any other speed
            // the plain Idle.
            IdleType type = (entity.GetSpeed() == EMovementSpeed.Walk) ? IdleType.Walk : IdleType.Idle; // chose idle type based on player speed
            ChangeIdleTypeIfNeeded(_stateMachine, type);
        }

        static void ChangeIdleTypeIfNeeded(IStateMachine<AssassinCharacter> _stateMachine, IdleType _type)
        {
            // update type of idle animation if already on idle loop...
            AnimationTaskBase currentTask = _stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
            // Acts only when the base-layer task is an AnimationTaskIdle; with no task or another
            // task type nothing changes.
            if (currentTask != null && currentTask is AnimationTaskIdle)
            {
                Engine.Helpers.Cast<AnimationTaskIdle>(currentTask).OnUpdateIdleType(_type, IdleType.Invalid);
            }
        }

        // update state
        static void OnUpdate(IStateMachine<AssassinCharacter> _stateMachine, IPayload _payload, IState<Character> _character)
        {
            // get state machine
            if (_stateMachine.CurrentStateType == EStateType.PlayerStalkingZone_Stalking)
            {
                // updating while stalking
                OnUpdateStalking(_stateMachine, _payload, _character);
            }
            else
            {
                // updating while not stalking
                OnUpdateNotStalking(_stateMachine, _payload, _character);
            }
        }

        static void OnUpdateStalking(IStateMachine<AssassinCharacter> _stateMachine, IPayload _payload, IState<Character> _character)
        {
            StalkingZone stalkingZone = null;
            AssassinCharacter entity = _stateMachine.Entity;
            // The zone returned through the out parameter is not used here; only the inside test
            // matters.
            bool isInside = HotspotService.Instance.StalkingZoneManager.IsInsideStalkingZone(entity, out stalkingZone);
            // Exposure counts only when the character is not also unseen.
            bool isExposed = entity.GetIsExposed() && !entity.GetIsUnseen();
            bool isInDisguise = entity.GetIsInDisguise();
            bool isInCombat = entity.GetIsInCombat();
            bool isUsingCombatConverter = PlayerHelper.GetIsActive("Silent_Dagger_01".ToEnum<SkillTypes>());
            bool isWaitingForAnim = entity.GetIsWaitingForAnim();
            EMovementSpeed speed = entity.GetSpeed();
            // Any single condition here ends stalking, including any speed other than Walk or
            // waiting on an animation.
            if (isInCombat || !isInside || isUsingCombatConverter || isExposed || isInDisguise || speed != EMovementSpeed.Walk || isWaitingForAnim == true)
            {
                PlayerStalkingZone playerStalkingZoneStateMachine = (PlayerStalkingZone)_stateMachine;
                // True only when the exit came from speed alone: still inside, not exposed, not
                // walking. Example: running inside the zone unseen gives true; being exposed gives
                // false.
                playerStalkingZoneStateMachine.PlayerSwitchedToHighProfile = isInside && !isExposed && !(speed == EMovementSpeed.Walk); // force not stalking while speed is toggled to high-profile (unless exposed by other reasons above)

                // stop stalking for one update...
                _stateMachine.ScheduleStateChange(EStateType.PlayerStalkingZone_NotStalking); // must hit NotStalking first so that notifications put in place by Leave() state get a chance to be processed (e.g. stealth thresholds)
            }
        }

        /// <summary>
        /// Set only in OnUpdateNotStalking, so while stalking it keeps the value computed before
        /// entering.
        /// </summary>
        public bool WantsToStalk
        {
            get; private set;
        }

        static void OnUpdateNotStalking(IStateMachine<AssassinCharacter> _stateMachine, IPayload _payload, IState<Character> _character)
        {
            PlayerStalkingZone playerStalkingZoneStateMachine = (PlayerStalkingZone)_stateMachine;

            AssassinCharacter entity = _stateMachine.Entity;
            AnimationController animationController = entity.UnityComponentCache.AnimationController;

            StalkingZone stalkingZone = null;
            bool isInside = HotspotService.Instance.StalkingZoneManager.IsInsideStalkingZone(entity, out stalkingZone);
            bool isExposed = entity.GetIsExposed() && !entity.GetIsUnseen();
            bool isRoaming = entity.GetIsRoaming();
            bool isInDisguise = entity.GetIsInDisguise();
            bool isInCombat = entity.GetIsInCombat();
            bool isApproachingTarget = entity.GetIsApproachingTarget();
            // Approaching counts here only when the approach position lies outside every stalking
            // zone.
            bool isApproachingActualTarget = entity.GetIsApproaching() && !HotspotService.Instance.StalkingZoneManager.IsPositionInStalkingZone(entity.GetApproachPosition());
            EMovementSpeed speed = entity.GetSpeed();
            // Navigation blocks stalking only at speeds other than Walk.
            bool isNavigating = speed != EMovementSpeed.Walk && entity.GetIsNavigating(false);

            if (!isInside)
            {
                // Clearing the flag on leaving the zone means a later entry isn't held back by an
                // earlier switch to high profile.
                playerStalkingZoneStateMachine.PlayerSwitchedToHighProfile = false; // cleanup flag
            }

            // The last clause means that after a speed-caused exit, stalking resumes only once the
            // chosen profile speed is Walk.
            playerStalkingZoneStateMachine.WantsToStalk = !isApproachingActualTarget && !isApproachingTarget && !isInCombat && !isNavigating && isInside && isRoaming && !isExposed && !isInDisguise && (!playerStalkingZoneStateMachine.PlayerSwitchedToHighProfile || entity.AssassinCharacterStateMachines.PlayerProfile.ChosenSpeed == EMovementSpeed.Walk); // when true, the player is ready to begin stalking.

            // When WantsToStalk holds but speed is not Walk, neither branch runs, so a running
            // timer and the crouch are left as they are.
            if (playerStalkingZoneStateMachine.WantsToStalk == false)
            {
                playerStalkingZoneStateMachine.ResetEnterStalkingTimer();

                // Eases out of crouch only when partly crouched and not already leaving, so the
                // exit isn't restarted every tick.
                if (animationController.CrouchValue.Scalar > 0f && !animationController.IsLeavingCrouch())
                {
                    entity.UnityComponentCache.AnimationController.StartCrouch(0f, 1f);
                }
            }
            else if (speed == EMovementSpeed.Walk)
            {
                // don't reset timer while stalking...
                if (playerStalkingZoneStateMachine.IsEnterStalkingTimerFinished)
                {
                    // time elapsed while moving, enter stalking
                    playerStalkingZoneStateMachine.ResetEnterStalkingTimer();

                    // The zone id goes into the Stalking state's payload before the change is
                    // scheduled.
                    StalkingZoneState.StalkingZoneStatePayload stalkingZonePayload = _stateMachine.GetPayload<StalkingZoneState.StalkingZoneStatePayload>(EStateType.PlayerStalkingZone_Stalking);
                    stalkingZonePayload.StalkingZone = stalkingZone.Id;
                    _stateMachine.ScheduleStateChange(EStateType.PlayerStalkingZone_Stalking);
                }
                else if (!playerStalkingZoneStateMachine.IsEnterStalkingTimerActive)
                {
                    // Arms the deadline; Stalking is scheduled on a later update once
                    // IsEnterStalkingTimerFinished becomes true.
                    playerStalkingZoneStateMachine.StartEnterStalkingTimer();
                }
                else
                {
                    // keep waiting till (one of) the criteria change (eg. ready to becoming still, visibility changed) or time elapses.                        
                }

                // Crouching starts while the timer runs, ahead of the actual state change.
                if (!animationController.IsEnteringCrouch())
                {
                    entity.UnityComponentCache.AnimationController.StartCrouch(1f, 1f);
                }
            }
        }

        public float GetEnterStalkingDurationSec()
        {
            float stealthModifier = Entity.PlayerStats.Get_float(EStatType.Player_StealthModifier);
            float enterDurationBase = Entity.PlayerStats.Get_float(EStatType.Player_StalkingZoneEnterDurationSecBase);
            float enterDurationOffset = Entity.PlayerStats.Get_float(EStatType.Player_StalkingZoneEnterDurationSecOffset);
            float enterDurationMultiplier = 1.0f / stealthModifier;

            // Duration is base plus offset divided by the stealth modifier. Example: base 1,
            // offset 2, modifier 2 gives 1 + 0.5 × 2 = 2 seconds.
            return enterDurationBase + enterDurationMultiplier * enterDurationOffset;
        }

        public void StartEnterStalkingTimer()
        {
            // Stores an absolute deadline on the LogicMain.CurrentTime clock, not a remaining
            // duration.
            EnterStalkingTime = LogicMain.CurrentTime + GetEnterStalkingDurationSec();
        }

        public void ResetEnterStalkingTimer()
        {
            // -1 marks no timer; both timer properties require a value above zero.
            EnterStalkingTime = -1f;
        }

        public bool IsEnterStalkingTimerFinished
        {
            // Finished and active exclude each other, and both are false after a reset.
            get { return EnterStalkingTime > 0f && LogicMain.CurrentTime >= EnterStalkingTime; }
        }

        public bool IsEnterStalkingTimerActive
        {
            get { return EnterStalkingTime > 0f && LogicMain.CurrentTime < EnterStalkingTime; }
        }

        /// <summary>
        /// Set by OnUpdateStalking when it leaves stalking, cleared by OnUpdateNotStalking when
        /// outside any zone.
        /// </summary>
        public bool PlayerSwitchedToHighProfile
        {
            get;
            set;
        }

        public float EnterStalkingTime
        {
            get; private set;
        }
    }
}
