/*
 * Effect that waits for an animator event on its target entity. Apply asks the subclass for a
 * listener bound to the target and wraps it in an EffectInstance; that instance's Update reports
 * the listener's IsActive, and its Abort aborts the listener. The listener registers with the
 * target's animation data controller when built. The first event of the configured type calls
 * Triggered and deactivates it. If an animation hash is given, leaving that state or state machine
 * aborts it first.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public abstract class AnimatorListeningEffectBase<T> : TargetEffectBase<T>
        where T : IRulesCarrier
    {
        protected readonly AnimatorEventType m_EventType;
        protected readonly AnimationTaskManager.ELayer m_Layer;
        protected readonly AnimatorStateMachineStatic.HashValue m_AnimHash;

        protected AnimatorListeningEffectBase(EEffectType _type, IRule _owner, ETargetSource _targetSource, AnimatorEventType _eventType, AnimationTaskManager.ELayer _layer, AnimatorStateMachineStatic.HashValue _animHash)
            : base(_type, _owner, _targetSource)
        {
            m_EventType = _eventType;
            m_Layer = _layer;
            m_AnimHash = _animHash;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            // Base Apply runs before TargetEntityId is read to find the game entity the listener
            // attaches to.
            base.Apply(_entity, _stats);
            EventTypeListener listener = CreateListener(_entity, _stats, TargetEntityId.GameEntity);
            return CreateEffectInstance(listener);
        }

        protected abstract EventTypeListener CreateListener(T _entity, IBuffedStatsCollectionHandle _stats, IGameEntity _targetEntity);

        /// <summary>
        /// Overridable so a subclass can return an instance its listener already built, as
        /// AnimatorListeningEffectsWrapper does.
        /// </summary>
        protected virtual IEffectInstance CreateEffectInstance(EventTypeListener _listener)
        {
            return new EffectInstance(this, _listener);
        }

        protected class EffectInstance : EffectInstanceBase
        {
            private readonly EventTypeListener m_Listener;

            public EffectInstance(IEffect _effect, EventTypeListener _listener) : base(_effect)
            {
                m_Listener = _listener;
            }

            /// <summary>
            /// Returns true while waiting for the event and false once the listener has triggered
            /// or been aborted.
            /// </summary>
            public override bool Update(IRulesCarrier _entity)
            {
                return m_Listener.IsActive;
            }

            public override void Abort(IRulesCarrier _entity)
            {
                m_Listener.Abort();
            }
        }
                
        protected abstract class EventTypeListener : IAnimatorEventListener, IDetachableAnimatorEventListener
        {
            protected EventTypeListener(IGameEntity _targetEntity, AnimatorEventType _eventType, AnimationTaskManager.ELayer _layer, AnimatorStateMachineStatic.HashValue _animHash)
            {
                EventType = _eventType;
                Layer = _layer;
                AnimHash = _animHash;
                TargetEntity = _targetEntity;

                // Registration and the exit subscription below both happen in the constructor, so
                // a listener is live as soon as it exists.
                _targetEntity.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
                // A null or invalid hash means no exit subscription, leaving only the event or an
                // explicit Abort to end the listener. Only state and state-machine hashes are
                // handled; any other HashValue subtype subscribes to nothing.
                if (AnimHash != null && !AnimHash.IsInvalid)
                {
                    if (AnimHash is AnimatorStateMachineStatic.StateHashValue)
                    {
                        TargetEntity.UnityComponentCache.AnimationController.StateMachine.StateExited += StateMachineOnStateExited;
                    }
                    else if (AnimHash is AnimatorStateMachineStatic.StateMachineHashValue)
                    {
                        TargetEntity.UnityComponentCache.AnimationController.StateMachine.StateMachineExited += StateMachineOnStateMachineExited;
                    }
                }
                IsActive = true;
            }

            private void StateMachineOnStateExited(object sender, AnimatorStateMachine.StateEventArgs stateEventArgs)
            {
                // Exit events arrive for every state; only the one whose name hash matches
                // AnimHash aborts the listener.
                if(stateEventArgs.State.CompareNameHash(AnimHash))
                {
                    Abort();
                }
            }

            private void StateMachineOnStateMachineExited(object sender, AnimatorStateMachine.StateMachineEventArgs stateMachineEventArgs)
            {
                if (stateMachineEventArgs.StateMachine.CompareNameHash(AnimHash))
                {
                    Abort();
                }
            }

            protected abstract void Triggered(AnimatorEvent _event);

            public bool OnAnimatorEvent(AnimatorEvent _event)
            {
                // Events that arrive after deactivation fail the Verify check and return true
                // without calling Triggered.
                if (!Engine.Helpers.Verify(IsActive))
                {
                    return true;
                }
                // Only the first matching event triggers, because IsActive is cleared right after.
                // Events of other types return false and leave the listener waiting.
                if (_event.Type == EventType)
                {
                    Triggered(_event);
                    IsActive = false;
                    return true;
                }
                return false;
            }

            public void Abort()
            {
                // The IsActive guard makes repeated Abort calls do nothing. It also skips
                // unregistering once the listener has already triggered or detached.
                if (IsActive)
                {
                    TargetEntity.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
                    Detach();
                }
            }

            public bool Detach()
            {
                IsActive = false;

                // Uses the same type test as the constructor, and AnimHash cannot change after
                // construction, so the handler removed here is the one that was added.
                if (AnimHash != null && !AnimHash.IsInvalid)
                {
                    if (AnimHash is AnimatorStateMachineStatic.StateHashValue)
                    {
                        TargetEntity.UnityComponentCache.AnimationController.StateMachine.StateExited -= StateMachineOnStateExited;
                    }
                    else if (AnimHash is AnimatorStateMachineStatic.StateMachineHashValue)
                    {
                        TargetEntity.UnityComponentCache.AnimationController.StateMachine.StateMachineExited -= StateMachineOnStateMachineExited;
                    }
                }
                return true;
            }

            public bool IsActive { get; private set; }

            private AnimatorEventType EventType { get; set; }
            private AnimationTaskManager.ELayer Layer { get; set; }
            private AnimatorStateMachineStatic.HashValue AnimHash { get; set; }
            private IGameEntity TargetEntity { get; set; }
        }
    }
}
