/*
 * Runs an NPC's awareness of the player through five states (Undefined, Unaware, Low, High,
 * Alarmed) and shows the matching head icon. InitCharacterAwareness registers the states, their
 * handlers, the allowed transitions and the controlling links statically on StateMachineBase, so
 * every instance shares them. Each update handler ends up in ChangeStateByDetectionRange, which
 * picks a target state from the NPC's Character_Detection_Range stat, the player's alert level and
 * the NPC's condition. ShouldChangeToUndefinedState overrides that choice whenever the NPC is
 * dead, unconscious, in combat, fleeing, being assassinated, or the player is disguised, hidden or
 * assassinating. The Alarmed state holds an AlarmedPayload with a stay-alarmed timer and the
 * player's last known position and rotation, refreshed on entering and updating Alarmed and on
 * leaving Low or High.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Utilities;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    /// <summary>
    /// State changes are only scheduled through the base class, never applied directly, so a
    /// handler always finishes its current update in the old state.
    /// </summary>
    public class CharacterAwareness : StateMachineBase<NpcCharacter, CharacterAwareness>
    {
        /// <summary>
        /// While the player's conspicuous cooldown runs, the timer below is restarted on every Low
        /// or High update. The High icon therefore lasts 0.5 s past the end of the cooldown.
        /// </summary>
        private const float AwareIconExtensionTime = 0.5f;
        private readonly SimpleGameTimer m_awareInconExtensionTimer = new SimpleGameTimer();

        public CharacterAwareness(NpcCharacter _entity)
            : base(_entity)
        {
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.CharacterAwareness; }
        }

        public static void InitCharacterAwareness()
        {
            // Undefined is the only state with enter, exit and update handlers all set. Low and
            // High have no enter handler, so their icon is first set on their first update.
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddState<State<NpcCharacter>>(EStateType.CharacterAwareness_Undefined, OnEnterUndefined, OnExitUndefined, OnUpdateUndefined);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddState<State<NpcCharacter>>(EStateType.CharacterAwareness_Unaware, OnEnterUnaware, null, OnUpdateUnaware);
            // Low and High share one exit handler that writes the player's position into the
            // Alarmed payload, so Alarmed starts with a fresh last-known position when it follows
            // them.
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddState<State<NpcCharacter>>(EStateType.CharacterAwareness_Low, null, OnExitUpdateLastKnownPosition, OnUpdateLow);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddState<State<NpcCharacter>>(EStateType.CharacterAwareness_High, null, OnExitUpdateLastKnownPosition, OnUpdateHigh);
            // Alarmed is the only state built as AlarmedState, so only its payload is an
            // AlarmedPayload; the casts in OnEnterAlarmed and OnUpdateAlarmed and the GetPayload
            // lookup in UpdateLastKnownPosition depend on this.
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddState<AlarmedState>(EStateType.CharacterAwareness_Alarmed, OnEnterAlarmed, null, OnUpdateAlarmed);

            // Every state may move to every other state. Alarmed alone may also move to itself,
            // but ChangeStateByDetectionRange never requests that, because it skips a target equal
            // to the current state.
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Undefined, EStateType.CharacterAwareness_Unaware);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Undefined, EStateType.CharacterAwareness_Low);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Undefined, EStateType.CharacterAwareness_High);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Undefined, EStateType.CharacterAwareness_Alarmed);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Unaware, EStateType.CharacterAwareness_Low);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Unaware, EStateType.CharacterAwareness_High);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Unaware, EStateType.CharacterAwareness_Alarmed);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Unaware, EStateType.CharacterAwareness_Undefined);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Low, EStateType.CharacterAwareness_Unaware);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Low, EStateType.CharacterAwareness_High);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Low, EStateType.CharacterAwareness_Alarmed);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Low, EStateType.CharacterAwareness_Undefined);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_High, EStateType.CharacterAwareness_Unaware);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_High, EStateType.CharacterAwareness_Low);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_High, EStateType.CharacterAwareness_Alarmed);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_High, EStateType.CharacterAwareness_Undefined);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Alarmed, EStateType.CharacterAwareness_Unaware);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Alarmed, EStateType.CharacterAwareness_Low);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Alarmed, EStateType.CharacterAwareness_High);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Alarmed, EStateType.CharacterAwareness_Undefined);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddTransition(EStateType.CharacterAwareness_Alarmed, EStateType.CharacterAwareness_Alarmed);

            // Alarmed is linked as controlling to the player's AssassinationLeap state, the
            // projectile Arrived state and, below, each condition state in
            // CharacterCondition.AlarmedStates.
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddControlling(EStateType.CharacterAwareness_Alarmed, EStateMachineType.PlayerMain, EStateType.PlayerMain_AssassinationLeap);
            StateMachineBase<NpcCharacter, CharacterAwareness>.AddControlling(EStateType.CharacterAwareness_Alarmed, EStateMachineType.ProjectileFlight, EStateType.Projectile_Arrived);

            int[] alarmedStates = CharacterCondition.AlarmedStates;
            for (int i = 0; i < alarmedStates.Length; i++)
            {
                // AlarmedStates is stored as int values, so each entry is cast back to EStateType.
                StateMachineBase<NpcCharacter, CharacterAwareness>.AddControlling(EStateType.CharacterAwareness_Alarmed, EStateMachineType.CharacterCondition, (EStateType)alarmedStates[i]);
            }
        }

        /// <summary>
        /// Because the machine starts in Unaware, Undefined is only reached through
        /// ChangeStateByDetectionRange.
        /// </summary>
        public override EStateType InitialState
        {
            get { return EStateType.CharacterAwareness_Unaware; }
        }

        /// <summary>
        /// The update handlers run at the bucket interval, not necessarily on every turn.
        /// </summary>
        public override int TurnUpdateIntervalTurns
        {
            get { return BucketTurnUpdateIntervalTurns; }
        }

        /// <summary>
        /// Invalid removes the awareness icon, so an NPC in Undefined shows none.
        /// </summary>
        private static void OnEnterUndefined(IStateMachine<NpcCharacter> _stateMachine, IPayload _payload, IState<NpcCharacter> _prevstate, IState<NpcCharacter> _currentstate)
        {
            SetIcon(_stateMachine.Entity, IconMaterial.Invalid);
        }

        /// <summary>
        /// The icon is cleared even when a state change was just scheduled, because scheduling does
        /// not end the current update. Only EnemyCharacter entities get this repeated clearing.
        /// </summary>
        private static void OnUpdateUndefined(IStateMachine<NpcCharacter> _stateMachine, IPayload _payload, IState<NpcCharacter> _state)
        {
            ChangeStateByDetectionRange(_stateMachine);
            EnemyCharacter enemy = _stateMachine.Entity as EnemyCharacter;
            if (enemy != null)
            {
                SetIcon(enemy, IconMaterial.Invalid);
            }
        }

        /// <summary>
        /// Clearing on exit means Low or High show no icon until their first update sets one.
        /// </summary>
        private static void OnExitUndefined(IStateMachine<NpcCharacter> __statemachine, IPayload __payload, IState<NpcCharacter> __currentstate, IState<NpcCharacter> __nextstate)
        {
            SetIcon(__statemachine.Entity, IconMaterial.Invalid);
        }

        private static void OnEnterUnaware(IStateMachine<NpcCharacter> _stateMachine, IPayload _payload, IState<NpcCharacter> _previousState, IState<NpcCharacter> _currentState)
        {
            SetIcon(_stateMachine.Entity, IconMaterial.Invalid);
        }

        /// <summary>
        /// Unaware only re-evaluates; its icon was already cleared on entry.
        /// </summary>
        private static void OnUpdateUnaware(IStateMachine<NpcCharacter> _stateMachine, IPayload _payload, IState<NpcCharacter> _state)
        {
            ChangeStateByDetectionRange(_stateMachine);
        }

        /// <summary>
        /// The cast succeeds because these handlers are registered only on
        /// StateMachineBase&lt;NpcCharacter, CharacterAwareness&gt;. Low and High pick their icon
        /// from the cooldown timer alone, not from which of the two states is current.
        /// </summary>
        private static void OnUpdateLow(IStateMachine<NpcCharacter> _stateMachine, IPayload _payload, IState<NpcCharacter> _state)
        {
            CharacterAwareness characterAwareness = (CharacterAwareness)_stateMachine;
            characterAwareness.SetIconByConspicuousCooldown();
            ChangeStateByDetectionRange(_stateMachine);
        }

        private static void OnUpdateHigh(IStateMachine<NpcCharacter> _stateMachine, IPayload _payload, IState<NpcCharacter> _state)
        {
            CharacterAwareness characterAwareness = (CharacterAwareness)_stateMachine;
            characterAwareness.SetIconByConspicuousCooldown();
            ChangeStateByDetectionRange(_stateMachine);
        }

        /// <summary>
        /// The payload cast relies on Alarmed being registered as AlarmedState. Confusion is set on
        /// every entry, even when the position update below returns false; during updates it is set
        /// only after a successful refresh.
        /// </summary>
        private static void OnEnterAlarmed(
            IStateMachine<NpcCharacter> _stateMachine,
            IPayload _payload,
            IState<NpcCharacter> _prevState,
            IState<NpcCharacter> _currentState)
        {
            SetIcon(_stateMachine.Entity, IconMaterial.AwarenessAlarmed);
            AlarmedState.AlarmedPayload alarmedPayload = (AlarmedState.AlarmedPayload)_payload;
            alarmedPayload.RestartActiveTimer(_stateMachine);
            PlayerCharacter player = CharacterHelper.GetTargetEntity(_stateMachine.Entity) as PlayerCharacter;
            UpdateLastKnownPositionToPlayer(_stateMachine, alarmedPayload, player);
            SetConfusedByPlayerFleeing(_stateMachine);
        }

        /// <summary>
        /// Update order: leave for Undefined if required, else refresh the position and timer while
        /// the player is close and visible, else keep the timer running while either party is in
        /// parcour, else re-evaluate once the timer ends.
        /// </summary>
        private static void OnUpdateAlarmed(
            IStateMachine<NpcCharacter> _stateMachine,
            IPayload _payload,
            IState<NpcCharacter> _state)
        {
            // The check ignores hiding, so a player who merely hides does not end Alarmed here;
            // the timer decides that. A true result here stays true in the stricter check inside
            // ChangeStateByDetectionRange, which therefore schedules Undefined.
            if (ShouldChangeToUndefinedState(_stateMachine, true))
            {
                ChangeStateByDetectionRange(_stateMachine);
            }
            else
            {
                CharacterAwareness characterAwareness = (CharacterAwareness)_stateMachine;
                AlarmedState.AlarmedPayload alarmedPayload = (AlarmedState.AlarmedPayload)_payload;

                PlayerCharacter player = CharacterHelper.GetTargetEntity(_stateMachine.Entity) as PlayerCharacter;

                if (UpdateLastKnownPositionToPlayer(_stateMachine, alarmedPayload, player))
                {
                    SetConfusedByPlayerFleeing(_stateMachine);
                }
                else if (
                    CharacterHelper.GetIsInParcour(player) ||
                    CharacterHelper.GetIsInParcour(characterAwareness.Entity))
                {
                    // Restarting during parcour keeps the NPC alarmed for the whole chase, however
                    // long it takes.
                    alarmedPayload.RestartActiveTimer(_stateMachine);
                }
                else if (alarmedPayload.ActiveTimer.IsFinished)
                {
                    // Example: with StayAlarmedMinTime at 3 s and the player out of Close range
                    // and not in parcour, re-evaluation happens 3 s after the last restart. If the
                    // player is still exposed at Normal range, Alarmed is chosen again and nothing
                    // is scheduled.
                    ChangeStateByDetectionRange(_stateMachine);
                }
            }
        }

        /// <summary>
        /// Returns true only when the detection range is not greater than Close and the player is
        /// not hiding. A hiding player who is performing an assassination still counts, because
        /// &amp;&amp; binds tighter than ||.
        /// </summary>
        private static bool UpdateLastKnownPositionToPlayer(
            IStateMachine<NpcCharacter> _stateMachine,
            AlarmedState.AlarmedPayload _awarenessPayload,
            PlayerCharacter _targetEntity)
        {
            EDetectionRange detectionRange = (EDetectionRange)_stateMachine.Entity.EntityStats.Get_int(EStatType.Character_Detection_Range);
            if (detectionRange > EDetectionRange.Close || _targetEntity.GetIsHiding() && !_targetEntity.GetIsPerformingAssassination())
            {
                return false;
            }

            // On success the timer restarts and the recorded position is that of
            // LogicMain.PlayerEntity, not of the target passed in.
            _awarenessPayload.RestartActiveTimer(_stateMachine);
            _awarenessPayload.UpdateLastKnownPosition(_stateMachine.Entity, LogicMain.PlayerEntity);
            return true;
        }

        /// <summary>
        /// Runs on every exit from Low or High, including moves to Unaware or Undefined, so the
        /// Alarmed payload keeps the latest position whichever state follows.
        /// </summary>
        private static void OnExitUpdateLastKnownPosition(
            IStateMachine<NpcCharacter> _statemachine,
            IPayload _payload,
            IState<NpcCharacter> _currentstate,
            IState<NpcCharacter> _nextstate)
        {
            UpdateLastKnownPosition(_statemachine);
        }

        private static void UpdateLastKnownPosition(IStateMachine<NpcCharacter> _statemachine)
        {
            // The payload is fetched by state type, so this writes to the Alarmed payload even
            // while Alarmed is not the current state.
            AlarmedState.AlarmedPayload alarmedPayload = _statemachine.GetPayload<AlarmedState.AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);
            alarmedPayload.UpdateLastKnownPosition(_statemachine.Entity, LogicMain.PlayerEntity);
        }

        /// <summary>
        /// Returns true only when it schedules a change. Example: range Normal, player not exposed,
        /// NPC condition Normal gives Low; if Low is already current, nothing is scheduled and the
        /// result is false.
        /// </summary>
        private static bool ChangeStateByDetectionRange(IStateMachine<NpcCharacter> _statemachine)
        {
            //default state
            EStateType newState = EStateType.CharacterAwareness_Unaware;

            // The target is read before the Undefined check but used only in the else branch.
            GameEntity victim = CharacterHelper.GetTargetEntity(_statemachine.Entity);

            //undefined?
            if (ShouldChangeToUndefinedState(_statemachine))
            {
                newState = EStateType.CharacterAwareness_Undefined;
            }
            else
            {
                PlayerCharacter targetPlayer = victim as PlayerCharacter;
                // A missing or non-player target counts as not exposed.
                bool targetPlayerIsExposed = targetPlayer != null && targetPlayer.PlayerCharacterStateMachines.PlayerAlertLevel.CurrentStateType == EStateType.CharacterAlertLevel_Exposed;
                EDetectionRange detectionRange = (EDetectionRange)_statemachine.Entity.EntityStats.Get_int(EStatType.Character_Detection_Range);
                switch (detectionRange)
                {
                    case EDetectionRange.Close:
                        // At Close range, an NPC being approached for assassination goes to
                        // Undefined rather than High or Alarmed.
                        if (CharacterHelper.GetIsApproachedToBeAssasinated(_statemachine.Entity))
                        {
                            newState = EStateType.CharacterAwareness_Undefined;
                        }
                        else
                        {
                            newState = targetPlayerIsExposed ? EStateType.CharacterAwareness_Alarmed : EStateType.CharacterAwareness_High;
                        }
                        break;
                    case EDetectionRange.Normal:
                        newState = targetPlayerIsExposed ? EStateType.CharacterAwareness_Alarmed : ChooseLowOrUnaware(_statemachine);
                        break;
                    // Any range other than Close or Normal gives Unaware.
                    default:
                        newState = EStateType.CharacterAwareness_Unaware;
                        break;
                }
            }

            // EStateType.Undefined here means no change is pending; it is not
            // CharacterAwareness_Undefined. A change already scheduled is never overwritten, so
            // the first request in a turn wins.
            if (newState != _statemachine.CurrentStateType && _statemachine.ScheduledStateType == EStateType.Undefined)
            {
                _statemachine.ScheduleStateChange(newState);
                return true;
            }

            return false;
        }

        /// <summary>
        /// An entity that does not carry a character condition always gives Low.
        /// </summary>
        private static EStateType ChooseLowOrUnaware(IStateMachine<NpcCharacter> _statemachine)
        {
            ICharacterConditionCarrierEntity enemy = _statemachine.Entity as ICharacterConditionCarrierEntity;
            if (enemy == null)
            {
                return EStateType.CharacterAwareness_Low;
            }

            switch (enemy.CharacterConditionCarrier.CharacterCondition.CurrentStateType)
            {
                case EStateType.CharacterCondition_ThreateningVictim:
                    // The victim is taken from the ThreateningVictim condition's target.
                    // Threatening a captive keeps the NPC at Low; threatening any other victim
                    // gives Unaware.
                    EntityId victimId = enemy.CharacterConditionCarrier.CharacterCondition.GetTargetFromCondition(enemy.CharacterConditionCarrier.CharacterCondition.CurrentStateType);
                    NpcCharacter victimCharacter = victimId.GameEntity as NpcCharacter;
                    if (victimCharacter.Patrol.VictimComponent is Captive)
                    {
                        return EStateType.CharacterAwareness_Low;
                    }
                    return EStateType.CharacterAwareness_Unaware;
                case EStateType.CharacterCondition_Normal:
                    return EStateType.CharacterAwareness_Low;
                default:
                    // Always return to a safe default value.
                    return EStateType.CharacterAwareness_Unaware;
            }
        }

        /// <summary>
        /// The clauses short-circuit in order, so the null-player test comes before every later
        /// clause that reads playerCharacter. Passing _ignoreHiding as true skips only the hiding
        /// clause.
        /// </summary>
        private static bool ShouldChangeToUndefinedState(IStateMachine<NpcCharacter> _statemachine, bool _ignoreHiding = false)
        {
            NpcCharacter npcCharacter = _statemachine.Entity;
            PlayerCharacter playerCharacter = CharacterHelper.GetTargetEntity(_statemachine.Entity) as PlayerCharacter;
            return !IsAlive(npcCharacter) ||
                    playerCharacter == null ||
                    (!_ignoreHiding && DoesHidingDemandUndefinedState(_statemachine)) ||
                    CharacterHelper.GetIsInCombat(npcCharacter) ||
                    CharacterHelper.GetIsUnconscious(npcCharacter) ||
                    playerCharacter.CharacterStats.Get_bool(EStatType.Player_Disguise) ||
                    FleeingFromCombat(npcCharacter) ||
                    CharacterHelper.GetIsBeingAssassinated(npcCharacter) ||
                playerCharacter.GetIsPerformingAssassination();
        }

        /// <summary>
        /// An exposed player never forces Undefined through hiding. A stalking player doesn't
        /// either when the raw detection range stat is 0. Otherwise hiding counts when the player
        /// is hiding or is waiting to enter PlayerMain_HidingInObject.
        /// </summary>
        private static bool DoesHidingDemandUndefinedState(IStateMachine<NpcCharacter> _statemachine)
        {
            PlayerCharacter playerCharacter = CharacterHelper.GetTargetEntity(_statemachine.Entity) as PlayerCharacter;
            if (playerCharacter.GetIsExposed())
            {
                return false;
            }
            else if (playerCharacter.GetIsStalking() && _statemachine.Entity.EntityStats.Get_int(EStatType.Character_Detection_Range) == 0)
            {
                return false;
            }

            return playerCharacter.GetIsHiding() ||
                   CharacterHelper.GetIsMainStateDelayed(playerCharacter, EStateType.PlayerMain_HidingInObject);
        }

        /// <summary>
        /// NPCs whose state machines do not carry a character condition are never treated as
        /// fleeing.
        /// </summary>
        private static bool FleeingFromCombat(NpcCharacter _npcCharacter)
        {
            ICharacterConditionCarrier conditionStateMachines = _npcCharacter.CharacterStateMachines as ICharacterConditionCarrier;
            return conditionStateMachines != null && conditionStateMachines.CharacterCondition.CurrentStateType == EStateType.CharacterCondition_Fleeing;
        }

        /// <summary>
        /// Only EnemyCharacter entities get the confused flag; other NPCs are skipped.
        /// </summary>
        private static void SetConfusedByPlayerFleeing(IStateMachine<NpcCharacter> _stateMachine)
        {
            EnemyCharacter enemyCharacter = _stateMachine.Entity as EnemyCharacter;
            if (enemyCharacter != null)
            {
                EnemyHelper.SetConfusedByPlayerFleeing(enemyCharacter);
            }
        }

        private static bool IsAlive(NpcCharacter _npcCharacter)
        {
            return !CharacterHelper.GetIsDead(_npcCharacter);
        }

        /// <summary>
        /// Reads a float stat from the machine's own NPC; TimedPayload uses it to find the
        /// stay-alarmed duration.
        /// </summary>
        private static float GetStat_float(IStateMachine<NpcCharacter> _stateMachine, EStatType _statType)
        {
            return _stateMachine.Entity.EntityStats.Get_float(_statType);
        }

        /// <summary>
        /// Uses the AwarenessIcon priority for every awareness icon and sets IsHiddenOnBorders to
        /// false on each call, including when clearing with Invalid.
        /// </summary>
        private static void SetIcon(Character _entity, IconMaterial _material)
        {
            EntityIcon entityIcon = _entity.HeadIcon.IconAttachment;
            entityIcon.SetIcon(_material, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.AwarenessIcon);
            entityIcon.IsHiddenOnBorders = false;
        }

        /// <summary>
        /// An instance method because it needs this machine's own extension timer. With no player
        /// target the icon is left as it is.
        /// </summary>
        private void SetIconByConspicuousCooldown()
        {
            PlayerCharacter player = CharacterHelper.GetTargetAsPlayer(Entity);
            if (player == null)
            {
                return;
            }
            if (player.PlayerCharacterStateMachines.PlayerAlertLevel.ConspiciousCooldownRunning)
            {
                m_awareInconExtensionTimer.Start(AwareIconExtensionTime);
            }

            if (m_awareInconExtensionTimer.IsRunning)
            {
                SetIcon(Entity, IconMaterial.AwarenessHigh);
            }
            else
            {
                SetIcon(Entity, IconMaterial.AwarenessLow);
            }
        }

        /// <summary>
        /// A state that gives each machine its own TimedPayload. It is not registered directly;
        /// Alarmed uses it through AlarmedState.
        /// </summary>
        public class TimedAwarenessState : State<NpcCharacter>
        {
            public TimedAwarenessState(EStateType _stateType)
                : this(_stateType, null, null, null)
            {
            }

            public TimedAwarenessState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
                : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
            {
            }

            /// <summary>
            /// Called per state machine, so timers are never shared between NPCs.
            /// </summary>
            public override IPayload CreatePayload(IStateMachine<NpcCharacter> _stateMachine)
            {
                return new TimedPayload();
            }

            public class TimedPayload : IPayload
            {
                public TimedPayload()
                {
                    this.ActiveTimer = new SimpleGameTimer();
                }

                /// <summary>
                /// Only the timer is reset. AlarmedPayload does not define its own Reset, so the
                /// last-known values survive a reset.
                /// </summary>
                public void Reset()
                {
                    ActiveTimer.Reset();
                }

                public SimpleGameTimer ActiveTimer { get; set; }

                /// <summary>
                /// The duration comes from the CharacterDetection_StayAlarmedMinTime stat of the
                /// machine's NPC. Restarting discards any time left.
                /// </summary>
                public void RestartActiveTimer(IStateMachine<NpcCharacter> _stateMachine)
                {
                    ActiveTimer.Start(GetStat_float(_stateMachine, EStatType.CharacterDetection_StayAlarmedMinTime));
                }
            }
        }

        /// <summary>
        /// Adds the last-known player position and rotation to the timed payload.
        /// </summary>
        public class AlarmedState : TimedAwarenessState
        {
            public AlarmedState(EStateType _stateType)
                : base(_stateType)
            {
            }

            public AlarmedState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
                : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
            {
            }

            public override IPayload CreatePayload(IStateMachine<NpcCharacter> _stateMachine)
            {
                return new AlarmedPayload();
            }

            public class AlarmedPayload : TimedPayload
            {
                /// <summary>
                /// Comparing sqrMagnitude with the squared threshold, 0.2² = 0.04, avoids a square
                /// root.
                /// </summary>
                private const float SteeringDirectionMagnitudeThreshold = 0.2f;
                private const float SteeringDirectionMagnitudeThresholdSqr = SteeringDirectionMagnitudeThreshold * SteeringDirectionMagnitudeThreshold;

                public AlarmedPayload()
                {
                    // The MinValue fields are placeholders; LastKnownIsSet is the flag that tells
                    // whether real values were stored.
                    LastKnownPosition = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                    LastKnownRotation = float.MinValue;
                    LastKnownIsSet = false;
                }

                public Vector3 LastKnownPosition { get; private set; }

                public float LastKnownRotation { get; private set; }

                public bool LastKnownIsSet { get; private set; }

                /// <summary>
                /// A null _target falls back to the NPC's current target. A player in parcour is
                /// recorded at the parcour destination rather than at their current position.
                /// </summary>
                public void UpdateLastKnownPosition(NpcCharacter _entity, IPositionProvider _target)
                {
                    IPositionProvider targetProvider = _target ?? CharacterHelper.GetTargetEntity(_entity);

                    // Account for player in parcour.
                    Vector3 targetPos = targetProvider.Position;
                    PlayerCharacter player = targetProvider as PlayerCharacter;
                    if (player != null && CharacterHelper.GetIsInParcour(player))
                    {
                        PlayerMain playerMain = (PlayerMain)CharacterHelper.GetMainStateMachine(player);
                        // The parcour payload is fetched by CombatCharacterMain_Parcour from the
                        // player's main machine, which must be a PlayerMain for the cast above to
                        // work.
                        PlayerMain.ParcourState.ParcourPayload parcourPayload = playerMain.GetPayload<PlayerMain.ParcourState.ParcourPayload>(EStateType.CombatCharacterMain_Parcour);
                        targetPos = parcourPayload.ParcourDestination;
                    }

                    // This sets the rotation to face from the NPC toward the target; for a player,
                    // the steering check below may replace it.
                    UpdateLastKnownPosition(_entity, targetPos);

                    if (player != null)
                    {
                        Vector3 steeringTarget = Helpers.GetSteeringTarget(player);
                        Vector3 steeringDir = steeringTarget - targetPos;
                        // Example: a steering target 0.1 units from targetPos gives 0.01, below
                        // 0.04, so the rotation stays the NPC-to-target direction.
                        if (steeringDir.sqrMagnitude > SteeringDirectionMagnitudeThresholdSqr)
                        {
                            LastKnownRotation = steeringDir.AngleZX();
                        }
                    }
                    LastKnownIsSet = true;
                }

                /// <summary>
                /// Position and rotation always change together here: the rotation is the AngleZX
                /// of the vector from the NPC to _targetPos.
                /// </summary>
                public void UpdateLastKnownPosition(NpcCharacter _entity, Vector3 _targetPos)
                {
                    LastKnownPosition = _targetPos;

                    Vector3 ownPos = _entity.Position;
                    Vector3 ownToTargetDir = _targetPos - ownPos;
                    LastKnownRotation = ownToTargetDir.AngleZX();
                    LastKnownIsSet = true;
                }

                /// <summary>
                /// Copies only the last-known values; the active timer is left unchanged.
                /// </summary>
                public void CopyLastKnownValues(AlarmedPayload _otherPayload)
                {
                    LastKnownPosition = _otherPayload.LastKnownPosition;
                    LastKnownRotation = _otherPayload.LastKnownRotation;
                    // These values are marked as set only when _otherPayload.LastKnownIsSet holds.
                    LastKnownIsSet = _otherPayload.LastKnownIsSet;
                }
            }
        }
    }
}
