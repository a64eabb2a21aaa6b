/*
 * Plays animator parameter changes through pluggable triggers. On enter the state saves the
 * animator's current values for the parameters it will set. It writes its own values when the
 * start trigger fires, or at once when there is none. The reset trigger counts loops and writes
 * the saved values back after the last one, a cancel writes them back at once, and the finished
 * trigger ends the state. Triggers listen for an animator event on this or another entity, or for
 * a state or state machine being entered or exited on this animator. AnimationStatePlaySimple
 * builds the usual set: reset on entering a state or state machine, finish on leaving it, with an
 * optional start event.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using System;


namespace Assets.Scripts.Animation.States
{
    public class AnimationStatePlayGeneric : AnimationStateBase
    {
        /// <summary>
        /// Trigger contract: OnEnter starts listening, OnExit and Dispose stop, and a subclass
        /// reports a hit through FireTriggered. Every subclass here forwards OnExit to Dispose, so
        /// stopping twice has to be harmless.
        /// </summary>
        public abstract class AnimTrigger
        {
            public abstract void OnEnter(AnimationStatePlayGeneric _state);
            public abstract void OnExit(AnimationStatePlayGeneric _state);
            public abstract void Dispose(AnimationStatePlayGeneric _state);

            /// <summary>
            /// Public add and remove wrap a private event, so outside code and subclasses can
            /// subscribe but only FireTriggered raises it.
            /// </summary>
            public event Action Triggered
            {
                add { m_Triggered += value; }
                remove { m_Triggered -= value; }
            }

            private event Action m_Triggered;

            protected void FireTriggered()
            {
                // With no subscribers a fire does nothing.
                if (m_Triggered != null)
                {
                    m_Triggered();
                }
            }
        }

        /// <summary>
        /// Fires when an animator event of the given type arrives, from the given entity or, with
        /// InvalidId, from the state's own controller.
        /// </summary>
        public class AnimatorEventTrigger : AnimTrigger, IAnimatorEventListener
        {
            private readonly EntityId m_EntityId;
            private readonly AnimatorEventType m_EventType;

            public AnimatorEventTrigger(EntityId _entityId, AnimatorEventType _eventType)
            {
                m_EventType = _eventType;
                m_EntityId = _entityId;
            }

            public AnimatorEventTrigger(AnimatorEventType _eventType) : this(EntityId.InvalidId, _eventType)
            {
            }

            public override void OnEnter(AnimationStatePlayGeneric _state)
            {
                AnimatorDataController listenTo = null;
                if (m_EntityId == EntityId.InvalidId)
                {
                    listenTo = _state.AnimationController.DataController;
                }
                else
                {
                    GameEntity ge = m_EntityId.TryGetEntity<GameEntity>();
                    if (ge != null && ge.IsAttached)
                    {
                        listenTo = ge.UnityComponentCache.AnimationController.DataController;
                    }
                }
                // When the other entity is missing or detached there is nothing to listen to, so
                // the trigger fires right away instead of waiting.
                if (listenTo == null)
                {
                    FireTriggered();
                    return;
                }
                listenTo.RegisterEventListener(this);
            }

            public override void OnExit(AnimationStatePlayGeneric _state)
            {
                Dispose(_state);
            }
            public override void Dispose(AnimationStatePlayGeneric _state)
            {
                // Looks the controller up again the same way as OnEnter; if the other entity has
                // since gone or detached, nothing is unregistered.
                AnimatorDataController listenTo = null;
                if (m_EntityId == EntityId.InvalidId)
                {
                    listenTo = _state.AnimationController.DataController;
                }
                else
                {
                    GameEntity ge = m_EntityId.TryGetEntity<GameEntity>();
                    if (ge != null && ge.IsAttached)
                    {
                        listenTo = ge.UnityComponentCache.AnimationController.DataController;
                    }
                }
                if (listenTo != null)
                {
                    listenTo.UnregisterEventListener(this);
                }
            }

            public bool OnAnimatorEvent(AnimatorEvent _event)
            {
                // Only the watched type fires and returns true; every other event returns false.
                if (_event.Type == m_EventType)
                {
                    FireTriggered();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Fires when the given state machine is entered on the state's own animator; the stored
        /// delegate is the one instance used for both subscribe and unsubscribe.
        /// </summary>
        public class StateMachineEnteredTrigger : AnimTrigger
        {
            private readonly EventHandler<AnimatorStateMachine.StateMachineEventArgs> m_Handler;
            private readonly AnimatorStateMachineStatic.HashValue m_StateMachineHash;

            public StateMachineEnteredTrigger(AnimatorStateMachineStatic.HashValue _stateMachineHash)
            {
                m_Handler = OnStateMachineEntered;
                m_StateMachineHash = _stateMachineHash;
            }

            public override void OnEnter(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateMachineEntered += m_Handler;
            }
            private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs e)
            {
                if (e.StateMachine.CompareNameHash(m_StateMachineHash))
                {
                    FireTriggered();
                }
            }
            public override void OnExit(AnimationStatePlayGeneric _state)
            {
                Dispose(_state);
            }
            public override void Dispose(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateMachineEntered -= m_Handler;
            }
        }

        /// <summary>
        /// Same pattern, firing when the given state machine is exited.
        /// </summary>
        public class StateMachineExitedTrigger : AnimTrigger
        {
            private readonly EventHandler<AnimatorStateMachine.StateMachineEventArgs> m_Handler;
            private readonly AnimatorStateMachineStatic.HashValue m_StateMachineHash;

            public StateMachineExitedTrigger(AnimatorStateMachineStatic.HashValue _stateMachineHash)
            {
                m_Handler = OnStateMachineExited;
                m_StateMachineHash = _stateMachineHash;
            }

            public override void OnEnter(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateMachineExited += m_Handler;
            }
            private void OnStateMachineExited(object sender, AnimatorStateMachine.StateMachineEventArgs e)
            {
                if (e.StateMachine.CompareNameHash(m_StateMachineHash))
                {
                    FireTriggered();
                }
            }
            public override void OnExit(AnimationStatePlayGeneric _state)
            {
                Dispose(_state);
            }
            public override void Dispose(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateMachineExited -= m_Handler;
            }
        }

        /// <summary>
        /// Same pattern for a single state being entered, compared by state hash.
        /// </summary>
        public class StateEnteredTrigger : AnimTrigger
        {
            private readonly EventHandler<AnimatorStateMachine.StateEventArgs> m_Handler;
            private readonly AnimatorStateMachineStatic.HashValue m_StateHash;

            public StateEnteredTrigger(AnimatorStateMachineStatic.HashValue _stateHash)
            {
                m_Handler = OnStateEntered;
                m_StateHash = _stateHash;
            }

            public override void OnEnter(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateEntered += m_Handler;
            }

            private void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs e)
            {
                if (e.State.CompareNameHash(m_StateHash))
                {
                    FireTriggered();
                }
            }

            public override void OnExit(AnimationStatePlayGeneric _state)
            {
                Dispose(_state);
            }
            public override void Dispose(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateEntered -= m_Handler;
            }
        }

        /// <summary>
        /// Same pattern for a single state being exited.
        /// </summary>
        public class StateExitedTrigger : AnimTrigger
        {
            private readonly EventHandler<AnimatorStateMachine.StateEventArgs> m_Handler;
            private readonly AnimatorStateMachineStatic.HashValue m_StateHash;

            public StateExitedTrigger(AnimatorStateMachineStatic.HashValue _stateHash)
            {
                m_Handler = OnStateExited;
                m_StateHash = _stateHash;
            }

            public override void OnEnter(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateExited += m_Handler;
            }
            private void OnStateExited(object sender, AnimatorStateMachine.StateEventArgs e)
            {
                if (e.State.CompareNameHash(m_StateHash))
                {
                    FireTriggered();
                }
            }
            public override void OnExit(AnimationStatePlayGeneric _state)
            {
                Dispose(_state);
            }
            public override void Dispose(AnimationStatePlayGeneric _state)
            {
                _state.AnimationController.StateMachine.StateExited -= m_Handler;
            }
        }

        private readonly ParameterValues m_Parameters;
        private readonly AnimTrigger m_StartTrigger;
        private readonly AnimTrigger m_ResetTrigger;
        private readonly AnimTrigger m_FinishedTrigger;
        private readonly Action m_StartHandler;
        private readonly Action m_ResetHandler;
        private readonly Action m_FinishedHandler;
        private readonly string m_name;
        /// <summary>
        /// Snapshot of the animator's values for the same parameters, read on enter and written
        /// back by ResetParameters.
        /// </summary>
        private readonly ParameterValues m_PrevParameters = new ParameterValues();
        /// <summary>
        /// Set only in the constructor and lowered by each reset, so a later entry continues from
        /// the count left by the earlier one.
        /// </summary>
        private int m_LoopCount;

        public AnimationStatePlayGeneric(AnimationController _animationController, 
            ParameterValues _parameters,
            AnimTrigger _startTrigger, AnimTrigger _resetTrigger, AnimTrigger _finishedTrigger,
            string _name,
            int _loopCount = 1)
            : base(AnimationStateType.PlayGeneric, _animationController)
        {
            m_Parameters = _parameters;
            m_StartTrigger = _startTrigger;
            m_ResetTrigger = _resetTrigger;
            m_FinishedTrigger = _finishedTrigger;
            m_StartHandler = OnStartTriggered;
            m_ResetHandler = OnResetTriggered;
            m_FinishedHandler = OnFinishedTriggered;
            m_LoopCount = _loopCount;
            m_name = _name;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Read before any write, so the snapshot holds the values from before this state.
            m_PrevParameters.Read(AnimationController, m_Parameters);
            if (m_StartTrigger == null)
            {
                OnStartTriggered();
            }
            else
            {
                // The handler is added before OnEnter because an AnimatorEventTrigger can fire
                // inside OnEnter when its entity is missing.
                m_StartTrigger.Triggered += m_StartHandler;
                m_StartTrigger.OnEnter(this);
            }
            if (m_ResetTrigger != null)
            {
                m_ResetTrigger.OnEnter(this);
                m_ResetTrigger.Triggered += m_ResetHandler;
            }
            if (m_FinishedTrigger != null)
            {
                m_FinishedTrigger.OnEnter(this);
                m_FinishedTrigger.Triggered += m_FinishedHandler;
            }

            if (AutoAnimationRotation != null)
            {
                AutoAnimationRotation.Enter();
            }
        }
        public override void OnExit(bool _isCanceled)
        {
            base.OnExit(_isCanceled);

            // A cancelled exit restores the saved values at once; a normal exit relies on the
            // reset trigger having done it.
            if (_isCanceled)
            {
                ResetParameters();
            }

            // Each trigger is detached first, then told to stop listening.
            if (m_StartTrigger != null)
            {
                m_StartTrigger.Triggered -= m_StartHandler;
                m_StartTrigger.OnExit(this);
            }
            if (m_ResetTrigger != null)
            {
                m_ResetTrigger.Triggered -= m_ResetHandler;
                m_ResetTrigger.OnExit(this);
            }
            if (m_FinishedTrigger != null)
            {
                m_FinishedTrigger.Triggered -= m_FinishedHandler;
                m_FinishedTrigger.OnExit(this);
            }
            if (AutoAnimationRotation != null)
            {
                AutoAnimationRotation.Exit();
            }
        }
        /// <summary>
        /// The name passed to the constructor is used only here, as the state's text form.
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }
        /// <summary>
        /// Same detaching as OnExit, but through Dispose and without restoring parameters.
        /// </summary>
        public override void OnDispose()
        {
            if (m_StartTrigger != null)
            {
                m_StartTrigger.Triggered -= m_StartHandler;
                m_StartTrigger.Dispose(this);
            }
            if (m_ResetTrigger != null)
            {
                m_ResetTrigger.Triggered -= m_ResetHandler;
                m_ResetTrigger.Dispose(this);
            }
            if (m_FinishedTrigger != null)
            {
                m_FinishedTrigger.Triggered -= m_FinishedHandler;
                m_FinishedTrigger.Dispose(this);
            }
        }

        public AutoAnimationRotation AutoAnimationRotation { get; private set; }
        public AutoAnimationRotation AddAutoAnimationRotation(Mission.Logic.IPositionProvider _targetDirection = null)
        {
            // A rotation is created only when Helpers.Verify passes on the property being null;
            // the current property value is returned either way.
            if (global::Assets.Scripts.Engine.Helpers.Verify(AutoAnimationRotation == null))
            {
                AutoAnimationRotation = AddAutoUpdateable<AutoAnimationRotationToTarget>(new AutoAnimationRotationToTarget(AnimationController.EntityId.GameEntity, _targetDirection));
            }
            return AutoAnimationRotation;
        }

        private void OnStartTriggered()
        {
            m_Parameters.Write(AnimationController);
        }
        private void OnResetTriggered()
        {
            // Example with a loop count of 2: the first reset fire leaves 1 and keeps the
            // parameters, the second leaves 0 and restores them; a count of 0 or less restores on
            // the first fire.
            --m_LoopCount;
            if (m_LoopCount <= 0)
            {
                ResetParameters();
            }
        }
        private void OnFinishedTriggered()
        {
            IsFinished = true;
        }

        private void ResetParameters()
        {
            m_PrevParameters.Write(AnimationController);
        }
    }

    /// <summary>
    /// Presets that wire reset to entering, and finish to exiting, the same state or state machine.
    /// </summary>
    public class AnimationStatePlaySimple : AnimationStatePlayGeneric
    {
        /// <summary>
        /// No start trigger, so the parameters are written as soon as the state is entered.
        /// </summary>
        public AnimationStatePlaySimple(AnimationController _animationController,
            ParameterValues _parameters,
            AnimatorStateMachineStatic.StateHashValue _stateHash,
            string _name,
            int _loopCount = 1) : base(_animationController, _parameters, null, new StateEnteredTrigger(_stateHash), new StateExitedTrigger(_stateHash), _name, _loopCount)
        {

        }

        public AnimationStatePlaySimple(AnimationController _animationController,
            ParameterValues _parameters,
            AnimatorStateMachineStatic.StateMachineHashValue _stateMachineHash,
            string _name,
            int _loopCount = 1) : base(_animationController, _parameters, null, new StateMachineEnteredTrigger(_stateMachineHash), new StateMachineExitedTrigger(_stateMachineHash), _name, _loopCount)
        {

        }

        /// <summary>
        /// Parameters are written only when the start event arrives, from the given entity or, with
        /// InvalidId, from this character.
        /// </summary>
        public AnimationStatePlaySimple(AnimationController _animationController,
            ParameterValues _parameters,
            EntityId _startEventEntityId, AnimatorEventType _startEventType,
            AnimatorStateMachineStatic.StateHashValue _stateHash,
            string _name,
            int _loopCount = 1) : base(_animationController, _parameters, new AnimatorEventTrigger(_startEventEntityId, _startEventType), new StateEnteredTrigger(_stateHash), new StateExitedTrigger(_stateHash), _name, _loopCount)
        {

        }

        public AnimationStatePlaySimple(AnimationController _animationController,
            ParameterValues _parameters,
            EntityId _startEventEntityId, AnimatorEventType _startEventType,
            AnimatorStateMachineStatic.StateMachineHashValue _stateMachineHash,
            string _name,
            int _loopCount = 1) : base(_animationController, _parameters, new AnimatorEventTrigger(_startEventEntityId, _startEventType), new StateMachineEnteredTrigger(_stateMachineHash), new StateMachineExitedTrigger(_stateMachineHash), _name, _loopCount)
        {

        }
    }
}
