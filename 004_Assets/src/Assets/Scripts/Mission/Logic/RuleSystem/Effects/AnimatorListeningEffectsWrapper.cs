/*
 * Animator-listening effect that holds back a set of wrapped effects until the animator event
 * arrives. Each application clones the prototype EffectsWrapper, binds the clone to the entity and
 * stats, and gives it to a WrapperEventTypeListener. When the event fires, the clone applies its
 * effects, and the resulting instances are added to the listener's WrapperEffectInstance, which is
 * the instance this effect returns.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class AnimatorListeningEffectsWrapper<T> : AnimatorListeningEffectBase<T>
        where T : IRulesCarrier
    {
        protected class WrapperEffectInstance : Assets.Scripts.Mission.Logic.RuleSystem.WrapperEffectInstance
        {
            protected readonly EventTypeListener m_Listener;

            public WrapperEffectInstance(IEffect _effect, EventTypeListener _listener) : base(_effect)
            {
                m_Listener = _listener;
            }

            /// <summary>
            /// While the listener waits, the instance reports active without consulting any wrapped
            /// instances; after the event or an abort, the base class decides.
            /// </summary>
            public override bool Update(IRulesCarrier _entity)
            {
                if(m_Listener.IsActive)
                {
                    return true;
                }

                return base.Update(_entity);
            }

            public override void Abort(IRulesCarrier _entity)
            {
                // The listener is aborted first, so no later event can add instances after the
                // wrapped ones are aborted.
                m_Listener.Abort();
                base.Abort(_entity);
            }
        }

        protected class WrapperEventTypeListener : EventTypeListener
        {
            /// <summary>
            /// A single scratch list is shared by every listener. It is cleared before each
            /// ApplyEffects, and its contents are copied into the instance right away, so it holds
            /// nothing needed between triggers.
            /// </summary>
            private static readonly BBList<IEffectInstance> s_WrappedEffectInstances = new BBList<IEffectInstance>();

            public WrapperEventTypeListener(IGameEntity _targetEntity, AnimatorEventType _eventType, AnimationTaskManager.ELayer _layer, AnimatorStateMachineStatic.HashValue _animHash, EffectsWrapper _wrapper, AnimatorListeningEffectsWrapper<T> _effect) 
                : base(_targetEntity, _eventType, _layer, _animHash)
            {
                m_Wrapper = _wrapper;
                // This is a virtual call made from the constructor: an override runs before any
                // derived constructor body, so it cannot rely on fields set there.
                m_EffectInstance = CreateEffectInstance(_effect);
            }
            private readonly EffectsWrapper m_Wrapper;
            private readonly WrapperEffectInstance m_EffectInstance;

            public EffectsWrapper EffectsWrapper { get { return m_Wrapper; } }
            public WrapperEffectInstance EffectInstance { get { return m_EffectInstance; } }

            protected virtual WrapperEffectInstance CreateEffectInstance(AnimatorListeningEffectsWrapper<T> _effect)
            {
                return new WrapperEffectInstance(_effect, this);
            }

            protected override void Triggered(AnimatorEvent _event)
            {
                s_WrappedEffectInstances.ClearIfNotEmpty();
                m_Wrapper.ApplyEffects(s_WrappedEffectInstances);
                m_EffectInstance.WrappedEffectInstances.AddRange(s_WrappedEffectInstances);
            }
        }
        protected readonly EffectsWrapper m_Wrapper;
        
        public AnimatorListeningEffectsWrapper(IRule _owner, ETargetSource _targetSource, BBList<IEffect> _effects, AnimatorEventType _eventType,  AnimationTaskManager.ELayer _layer, AnimatorStateMachineStatic.HashValue _animHash) 
            : base(EEffectType.WrappedAnimListening, _owner, _targetSource, _eventType, _layer, _animHash)
        {
            m_Wrapper = CreateEffectsWrapper(_effects, RulesHelper.CategoryMatchingEffectPredicate);
        }

        public AnimatorListeningEffectsWrapper(IRule _owner, ETargetSource _targetSource, BBList<IEffect> _effects, Predicate<IEffect> _effectsPredicate, AnimatorEventType _eventType)
            : this(_owner, _targetSource, _effects, _eventType, AnimationTaskManager.ELayer.Base, null)
        {            
            // The chained constructor has already built a category-matching wrapper; this replaces
            // it with one using the caller's predicate, which ignores the carrier. The chain also
            // fixes the Base layer and no animation hash, so these effects end only on the event
            // or an abort.
            m_Wrapper = CreateEffectsWrapper(_effects, (_effect, _carrier) => _effectsPredicate(_effect));
        }

        protected override EventTypeListener CreateListener(T _entity, IBuffedStatsCollectionHandle _stats, IGameEntity _targetEntity)
        {
            // Cloning gives each application its own wrapper, so setting Entity and
            // StatValueCollection leaves the prototype and other applications untouched.
            EffectsWrapper wrapper = Engine.Helpers.Cast<EffectsWrapper>(m_Wrapper.Clone());
            wrapper.Entity = (_entity);
            wrapper.StatValueCollection = _stats.StatValueCollection;

            return new WrapperEventTypeListener(_targetEntity, m_EventType, m_Layer, m_AnimHash, wrapper, this);
        }

        protected override IEffectInstance CreateEffectInstance(EventTypeListener _listener)
        {
            // Returns the instance the listener already built, so the object Apply returns is the
            // same one that Triggered later fills.
            return ((WrapperEventTypeListener)_listener).EffectInstance;
        }

        protected virtual EffectsWrapper CreateEffectsWrapper(BBList<IEffect> _effects, Predicate<IEffect, IRulesCarrier> _predicate)
        {
            return new EffectsWrapper(_effects, _predicate);
        }
    }
}
