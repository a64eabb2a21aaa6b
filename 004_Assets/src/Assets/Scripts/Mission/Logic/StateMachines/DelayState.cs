/*
 * Extension methods that put a state machine into a delay state, plus the state and payload
 * classes that carry it out. The Enter methods first clear any delay that is already running or
 * scheduled. They then reset the target state's payload and store in it the next state, the
 * cancelation state, the immediate-change flag and a trigger source: an animation event, a plot
 * sequence, a predicate or a turn countdown. Last, they force-schedule the state unless it is
 * already current. When the delay fires, the payload's Trigger runs any TriggerAction and then
 * changes or schedules the chosen follow-up state. Callback payloads hand Trigger out as Callback,
 * and predicate states poll their Predicate on every update.
 */
using System;
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public static class DelayState
    {
        /// <summary>
        /// The state registered for _type must have a payload that implements ICallbackPayload,
        /// because the callback is read from that interface. The payload's Trigger is registered
        /// for the TriggerDelayAction animator event. The action that StartAnimationListening
        /// returns is stored as FinishedAction, so a later reset or a cancel invokes it.
        /// </summary>
        public static void EnterCallbackDelayState(this IStateMachine _stateMachine, EStateType _type, EStateType _nextStateType, EStateType _cancelationStateType, AnimationTaskType _taskType = AnimationTaskType.Unknown, AnimationTaskManager.ELayer _layer = AnimationTaskManager.ELayer.Base, bool _immediateStateChange = false)
        {
            // Deals with a conflicting active or scheduled delay before this state is
            // reconfigured.
            HandleCurrentState(_stateMachine, _type);
            // The reset must come before the setters, because it clears every delay field and runs
            // any FinishedAction left over from an earlier use of this state.
            ResetDelayState(_stateMachine, _type);

            SetDelayedNextState(_stateMachine, _type, _nextStateType);
            SetDelayedCancelationState(_stateMachine, _type, _cancelationStateType);
            SetImmediateStateChange(_stateMachine, _type, _immediateStateChange);
            // If the machine is already in _type, the payload is re-armed in place and no state
            // change is scheduled.
            if (_stateMachine.CurrentStateType != _type)
                _stateMachine.ScheduleStateChangeForced(_type);

            Action finishedAction = _stateMachine.Cast<IStateMachineAnimListening>().StartAnimationListening(_taskType, AnimatorEventType.TriggerDelayAction, _layer, GetDelayedTriggerAction(_stateMachine, _type));
            // This is set after listening starts; the earlier reset has already run and dropped
            // any previous finished action.
            SetFinishedAction(_stateMachine, _type, finishedAction);
        }

        /// <summary>
        /// Same setup as the animation variant, but the sequence receives the Trigger callback and
        /// no FinishedAction is stored.
        /// </summary>
        public static void EnterCallbackDelayState(this IStateMachine _stateMachine, EStateType _type, EStateType _nextStateType, EStateType _cancelationStateType, AnimationPlotSequence _sequence, bool _immediateStateChange = false)
        {
            HandleCurrentState(_stateMachine, _type);
            ResetDelayState(_stateMachine, _type);
            SetDelayedNextState(_stateMachine, _type, _nextStateType);
            SetDelayedCancelationState(_stateMachine, _type, _cancelationStateType);
            SetImmediateStateChange(_stateMachine, _type, _immediateStateChange);
            if (_stateMachine.CurrentStateType != _type)
                _stateMachine.ScheduleStateChangeForced(_type);
            _sequence.Start(GetDelayedTriggerAction(_stateMachine, _type));
        }

        /// <summary>
        /// There is no callback here: the state's update handler fires the delay once _predicate
        /// returns true. The payload must implement IPredicatePayload.
        /// </summary>
        public static void EnterPredicateDelayState(this IStateMachine _stateMachine, EStateType _type, EStateType _nextStateType, EStateType _cancelationStateType, Func<bool> _predicate, bool _immediateStateChange = false)
        {
            HandleCurrentState(_stateMachine, _type);
            ResetDelayState(_stateMachine, _type);

            SetDelayedNextState(_stateMachine, _type, _nextStateType);
            SetDelayedCancelationState(_stateMachine, _type, _cancelationStateType);
            SetDelayedTriggerPredicate(_stateMachine, _type, _predicate);
            SetImmediateStateChange(_stateMachine, _type, _immediateStateChange);
            if (_stateMachine.CurrentStateType != _type)
                _stateMachine.ScheduleStateChangeForced(_type);
        }

        /// <summary>
        /// Turns the turn count into a predicate, so this needs the same predicate-capable payload
        /// and is polled the same way.
        /// </summary>
        public static void EnterCountdownDelayState(this IStateMachine _stateMachine, EStateType _type, EStateType _nextStateType, EStateType _cancelationStateType, int _countdownTurns, bool _immediateStateChange = false)
        {
            HandleCurrentState(_stateMachine, _type);
            ResetDelayState(_stateMachine, _type);

            SetDelayedNextState(_stateMachine, _type, _nextStateType);
            SetDelayedCancelationState(_stateMachine, _type, _cancelationStateType);
            SetDelayedTriggerCountdown(_stateMachine, _type, _countdownTurns);
            SetImmediateStateChange(_stateMachine, _type, _immediateStateChange);
            if (_stateMachine.CurrentStateType != _type)
                _stateMachine.ScheduleStateChangeForced(_type);
        }

        /// <summary>
        /// Cancel runs Trigger(true), so the payload's CancelationState is entered or scheduled,
        /// its TriggerAction gets true and its FinishedAction is invoked.
        /// </summary>
        public static void AbortDelayState(this IStateMachine _stateMachine, EStateType _stateType)
        {
            _stateMachine.GetPayload<IDelayPayload>(_stateType).Cancel();
        }

        public static void AbortCurrentDelayState(this IStateMachine _stateMachine)
        {
            AbortDelayState(_stateMachine, _stateMachine.CurrentStateType);
        }

        public static void ResetDelayState(this IStateMachine _stateMachine, EStateType _type)
        {
            // Clears the next and cancelation states, the immediate flag, the trigger action and
            // the canceled flag, and invokes any pending finished action.
            IDelayPayload delayedState = _stateMachine.GetPayload<IDelayPayload>(_type);
            delayedState.ResetDelayState();
        }

        public static void SetDelayedTriggerAction(this IStateMachine _stateMachine, EStateType _type, TriggerAction _triggerAction)
        {
            _stateMachine.GetPayload<IDelayPayload>(_type).TriggerAction = _triggerAction;
        }

        public static void SetDelayedNextState(this IStateMachine _stateMachine, EStateType _type, EStateType _nextStateType)
        {
            _stateMachine.GetPayload<IDelayPayload>(_type).NextState = _nextStateType;
        }

        public static EStateType GetDelayedNextState(this IStateMachine _stateMachine, EStateType _type)
        {
            return _stateMachine.GetPayload<IDelayPayload>(_type).NextState;
        }

        public static void SetDelayedCancelationState(this IStateMachine _stateMachine, EStateType _type, EStateType _cancelationStateType)
        {
            _stateMachine.GetPayload<IDelayPayload>(_type).CancelationState = _cancelationStateType;
        }

        public static EStateType GetDelayedCancelationState(this IStateMachine _stateMachine, EStateType _type)
        {
            return _stateMachine.GetPayload<IDelayPayload>(_type).CancelationState;
        }

        public static void SetImmediateStateChange(this IStateMachine _stateMachine, EStateType _type, bool _immediateStateChange)
        {
            _stateMachine.GetPayload<IDelayPayload>(_type).ImmediateStateChange = _immediateStateChange;
        }

        /// <summary>
        /// For the callback payloads in this file, this is the payload's own Trigger method.
        /// Calling it with false fires the delay and calling it with true cancels it.
        /// </summary>
        public static Action<bool> GetDelayedTriggerAction(this IStateMachine _stateMachine, EStateType _type)
        {
            return _stateMachine.GetPayload<ICallbackPayload>(_type).Callback;
        }

        public static void SetFinishedAction(this IStateMachine _stateMachine, EStateType _type, Action _finishedAction)
        {
            _stateMachine.GetPayload<ICallbackPayload>(_type).FinishedAction = _finishedAction;
        }

        public static void SetDelayedTriggerPredicate(this IStateMachine _stateMachine, EStateType _type, Func<bool> _predicate)
        {
            _stateMachine.GetPayload<IPredicatePayload>(_type).Predicate = _predicate;
        }

        public static void SetDelayedTriggerCountdown(this IStateMachine _stateMachine, EStateType _type, int _turnCountDown)
        {
            // The target turn is fixed at call time. For example, at turn 10 with a countdown of 3
            // it is 13, and the predicate is true from turn 13 on. A countdown of 0 or less is
            // already true on the next poll.
            int triggerTurn = LogicMain.CurrentTurn + _turnCountDown;
            _stateMachine.GetPayload<IPredicatePayload>(_type).Predicate = () => LogicMain.CurrentTurn >= triggerTurn;
        }

        public static bool IsDelayedState(this IStateMachine _stateMachine, EStateType _type)
        {
            // A non-null result is taken to mean the state carries a delay payload.
            return _stateMachine.TryGetPayload<IDelayPayload>(_type) != null;
        }

        public static void HandleCurrentState(this IStateMachine _stateMachine, EStateType _intendedType)
        {
            // First check: the current state is a delay state whose payload is still active. If
            // Verify reports this condition false, the running delay is aborted and its payload
            // reset.
            if (!Engine.Helpers.Verify(!IsDelayedState(_stateMachine, _stateMachine.CurrentStateType) || !_stateMachine.GetPayload<IDelayPayload>(_stateMachine.CurrentStateType).IsActive,
                "Entity {0}, SM {1} is trying to enter delay state {2} although it is already in delay state {3}.",
                _stateMachine.EntityBase.Id, _stateMachine.Type, _intendedType, _stateMachine.CurrentStateType))
            {
                // The current state is saved before aborting, because a cancel with
                // ImmediateStateChange switches state at once, and the reset must still target the
                // old delay state.
                EStateType previousIntentedType = _stateMachine.CurrentStateType;
                AbortCurrentDelayState(_stateMachine);
                ResetDelayState(_stateMachine, previousIntentedType);
            }
            // Second check: a delay state is already scheduled. On failure only that scheduled
            // state's payload is reset; the schedule itself is left for the caller to replace.
            if (!Engine.Helpers.Verify(_stateMachine.ScheduledStateType == EStateType.Invalid || !IsDelayedState(_stateMachine, _stateMachine.ScheduledStateType),
                "Entity {0}, SM {1} is trying to enter delay state {2} although it is already scheduled for delay state {3}.",
                _stateMachine.EntityBase.Id, _stateMachine.Type, _intendedType, _stateMachine.ScheduledStateType))
            {
                ResetDelayState(_stateMachine, _stateMachine.ScheduledStateType);
            }

        }
    }

    /// <summary>
    /// The default Delay State that the NextState is actually entered in OnEnter.
    /// That way the state is always actually entered when its triggered, no matter if that happens in OnEnter or OnUpdate of a preceeding state.
    /// If the type of state is required to be active and entered, this State should be used and TryState should be called.
    /// </summary>
    public abstract class DelayState<TEntity> : State<TEntity>
        where TEntity : IEntity
    {
        #region Construction
        /// <summary>
        /// Passes no enter, exit or update handlers to the base state.
        /// </summary>
        protected DelayState(EStateType _stateType)
            : base(_stateType, null, null, null)
        {
        }

        protected DelayState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
        {
        }
        #endregion Construction

        /// <summary>
        /// Per-machine data for one delay state. It holds the pending target states, the change
        /// mode and the callbacks that Trigger consumes.
        /// </summary>
        public abstract class Payload : IDelayPayload
        {
            #region Payload
            protected readonly IStateMachine<TEntity> m_stateMachine;
            /// <summary>
            /// Records whether the last Trigger was a cancel; ResetDelayState clears it.
            /// </summary>
            private bool m_hasBeenCanceled;

            protected Payload(IStateMachine<TEntity> _stateMachine)
            {
                m_stateMachine = _stateMachine;
            }
            #endregion Payload

            #region IDelayPayload
            public EStateType NextState { get; set; }
            public EStateType CancelationState { get; set; }
            public bool ImmediateStateChange { get; set; }
            public TriggerAction TriggerAction { get; set; }
            public Action FinishedAction { get; set; }

            /// <summary>
            /// Only a pending next state or trigger action makes the payload active; a cancelation
            /// state alone does not. Trigger clears both, so a fired delay counts as inactive.
            /// </summary>
            public bool IsActive { get { return NextState != EStateType.Invalid || TriggerAction != null; } }
            public bool HasBeenCanceled { get { return m_hasBeenCanceled; } }

            public virtual void Reset() { ResetDelayState(); }

            /// <summary>
            /// Returns the payload to its unconfigured state. The finished action is called before
            /// it is dropped, so whoever supplied it gets notified.
            /// </summary>
            public virtual void ResetDelayState()
            {
                NextState = EStateType.Invalid;
                CancelationState = EStateType.Invalid;
                ImmediateStateChange = false;
                TriggerAction = null;

                // A finished action still pending at reset time is invoked here; Trigger without
                // cancel drops it without calling it.
                if (FinishedAction != null)
                    FinishedAction();
                FinishedAction = null;

                m_hasBeenCanceled = false;
            }

            /// <summary>
            /// Triggers the state.
            /// if there is a TriggerAction it will be executed and state will only change, if the action has not already triggered a new state.
            /// </summary>
            public void Trigger(bool _canceled)
            {
                // The target is picked, and both pending targets are cleared, before any callback
                // runs. For example, Trigger(true) with CancelationState Roaming aims at Roaming
                // and leaves NextState Invalid.
                EStateType stateType = _canceled ? CancelationState : NextState;
                CancelationState = EStateType.Invalid;
                NextState = EStateType.Invalid;
                m_hasBeenCanceled = _canceled;

                if (TriggerAction != null)
                    TriggerAction(m_stateMachine, _canceled);
                TriggerAction = null;

                // The finished action runs only on cancel; after a normal trigger it is discarded
                // uncalled.
                if (_canceled && FinishedAction != null)
                    FinishedAction();
                FinishedAction = null;

                // If no target was stored, for example on a cancel with no cancelation state, the
                // method stops after the callbacks.
                if (stateType == EStateType.Invalid) // the triggered action did something and has already resolved the state.
                    return;

                // If the machine is already in the target state, any pending scheduled change is
                // dropped so it stays there. If the target is already scheduled, nothing is done.
                // Otherwise ImmediateStateChange decides between an immediate forced change and a
                // forced schedule.
                if (m_stateMachine.CurrentStateType == stateType)
                    m_stateMachine.ClearScheduledStateChange();
                // this may produce strange real timed delays in specific cases, when the triggering state enters another state in the same turn it is triggered. The other state should rather trigger this state.
                else if (m_stateMachine.ScheduledStateType == stateType)
                    return;  // Already handled.
                else if (ImmediateStateChange)
                    m_stateMachine.ChangeStateForced(stateType);
                else
                    m_stateMachine.ScheduleStateChangeForced(stateType);
            }

            /// <summary>
            /// Virtual so that subclasses can add cancel behaviour; the base version is a canceled
            /// Trigger.
            /// </summary>
            public virtual void Cancel()
            {
                Trigger(true);
            }
            #endregion IDelayPayload
        }
    }

    /// <summary>
    /// A DelayState that waits for a triggerAction to be executed.
    /// </summary>
    public class CallbackDelayState<TEntity> : DelayState<TEntity>
		where TEntity : IGameEntity
    {
        
        #region Construction
        /// <summary>
        /// Chains to the full constructor with no handlers.
        /// </summary>
        public CallbackDelayState(EStateType _stateType)
            : this(_stateType, null, null, null)
        {
        }

        public CallbackDelayState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
        {
        }
        #endregion Construction

        #region CreatePayload
        /// <summary>
        /// Supplies the ICallbackPayload that EnterCallbackDelayState needs.
        /// </summary>
        public override IPayload CreatePayload(IStateMachine<TEntity> _stateMachine)
        {
            return new CallbackPayload(_stateMachine);
        }

        public class CallbackPayload : Payload, ICallbackPayload
        {
            public CallbackPayload(IStateMachine<TEntity> _stateMachine)
                : base(_stateMachine)
            {
                // The Trigger method group is bound to this payload instance, so any callback
                // handed out fires this payload only.
                Callback = Trigger;
            }

            public Action<bool> Callback { get; private set; }
        }
        #endregion CreatePayload
    }

    /// <summary>
    /// A DelayState that waits for a predicate to return true and then triggers the NextState.
    /// </summary>
    public class PredicateDelayState<TEntity> : DelayState<TEntity>
        where TEntity : IEntity
    {

        #region Construction
        public PredicateDelayState(EStateType _stateType)
            : this(_stateType, null, null, null)
        {
        }

        /// <summary>
        /// The given update handler is wrapped, so predicate polling runs even when
        /// _onUpdateHandler is null.
        /// </summary>
        public PredicateDelayState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            : base(_stateType, _onEnterHandler, _onExitHandler, (_stateMachine, _payload, _currentState) => OnUpdateHandler(_onUpdateHandler, _stateMachine, _payload, _currentState))
        {
        }
        #endregion Construction

        #region CreatePayload
        /// <summary>
        /// Supplies the IPredicatePayload that the predicate and countdown Enter methods need.
        /// </summary>
        public override IPayload CreatePayload(IStateMachine<TEntity> _stateMachine)
        {
            return new PredicatePayload(_stateMachine);
        }

        public class PredicatePayload : Payload, IPredicatePayload
        {
            public PredicatePayload(IStateMachine<TEntity> _stateMachine)
                : base(_stateMachine)
            { }

            public Func<bool> Predicate { get; set; }
            /// <summary>
            /// The predicate is also cleared on reset, so a reset state stops firing on later
            /// updates.
            /// </summary>
            public override void ResetDelayState()
            {
                base.ResetDelayState();
                Predicate = null;
            }
        }

        /// <summary>
        /// Runs the caller's update handler first and then polls the predicate.
        /// </summary>
        private static void OnUpdateHandler(OnUpdateHandler _originalHandler, IStateMachine<TEntity> _stateMachine, IPayload _payload, IState<TEntity> _currentState)
        {
            if (_originalHandler != null)
                _originalHandler(_stateMachine, _payload, _currentState);

            // The payload of a predicate state is one of this file's predicate payload types, so
            // this cast matches it, including the derived callback variant.
            PredicatePayload predicatePayload = (PredicatePayload)_payload;
            // Trigger does not clear Predicate, so while it stays true later updates call Trigger
            // again; with no target stored, those calls return after the empty callbacks.
            if (predicatePayload.Predicate != null && predicatePayload.Predicate())
                predicatePayload.Trigger(false);
        }
        #endregion CreatePayload
    }

    /// <summary>
    /// A DelayState that waits for a predicate to return true and then triggers the NextState.
    /// Additionaly the state can also be used to wet for a callback in which the predicate waits for the triggerAction to be executed.
    /// </summary>
    public class PredicateCallbackDelayState<TEntity> : PredicateDelayState<TEntity>
		where TEntity : IGameEntity
    {
        #region Construction
        /// <summary>
        /// Passes only the state type, so the predicate polling wrapper is still installed by the
        /// base class.
        /// </summary>
        public PredicateCallbackDelayState(EStateType _stateType)
            : base(_stateType)
        {
        }

        public PredicateCallbackDelayState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
            : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
        {
        }
        #endregion Construction

        #region CreatePayload
        /// <summary>
        /// Returns a payload that implements both IPredicatePayload and ICallbackPayload, so either
        /// kind of Enter method can drive this state.
        /// </summary>
        public override IPayload CreatePayload(IStateMachine<TEntity> _stateMachine)
        {
            return new PredicateCallbackPayload(_stateMachine);
        }

        public class PredicateCallbackPayload : PredicatePayload, ICallbackPayload
        {
            public PredicateCallbackPayload(IStateMachine<TEntity> _stateMachine)
                : base(_stateMachine)
            {
                // As in CallbackPayload, the callback is this payload's Trigger, so a callback or
                // a true predicate can fire the delay.
                Callback = Trigger;
            }

            public Action<bool> Callback { get; private set; }
        }
        #endregion CreatePayload
    }
}
