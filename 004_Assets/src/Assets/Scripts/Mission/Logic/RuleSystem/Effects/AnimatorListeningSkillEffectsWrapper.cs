/*
 * Runs a list of effects for a skill when a given animator event fires, on a chosen layer and
 * animation hash, and carries the skill's payload and a skip-cooldown flag along with them.
 * CreateListener clones the shared effects wrapper for each use, binds the clone to the acting
 * entity and its stat values, and hands it the current Payload. The listener then creates effect
 * instances that copy the AllowsSkipCooldown flag from this wrapper. Payload must be set before a
 * listener is created, because the clone receives it at that moment, and Reset clears it.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class AnimatorListeningSkillEffectsWrapper<T, TPayload> :
        AnimatorListeningEffectsWrapper<T>, ISkillPayloadCarrier
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        public AnimatorListeningSkillEffectsWrapper( 
            IRule _owner, ETargetSource _targetSource, BBList<IEffect> _effects, bool _allowsSkipCooldown, 
            AnimatorEventType _eventType, AnimationTaskManager.ELayer _layer,
            AnimatorStateMachineStatic.HashValue _animHash ) 
            : base( _owner, _targetSource, _effects, _eventType, _layer, _animHash )
        {
            AllowsSkipCooldown = _allowsSkipCooldown;
        }

        /// <summary>
        /// Shorter form that listens on the Base layer with a null animation hash.
        /// </summary>
        public AnimatorListeningSkillEffectsWrapper( 
            IRule _owner, ETargetSource _targetSource, BBList<IEffect> _effects, bool _allowsSkipCooldown, 
            AnimatorEventType _eventType ) 
            : this( _owner, _targetSource, _effects, _allowsSkipCooldown, _eventType, AnimationTaskManager.ELayer.Base, null )
        {
            AllowsSkipCooldown = _allowsSkipCooldown;
        }

        /// <summary>
        /// An effect instance that reports itself as its own result, so callers can read
        /// AllowsSkipCooldown from it.
        /// </summary>
        protected class WrapperEffectInstance : AnimatorListeningEffectsWrapper<T>.WrapperEffectInstance,
                                                IEffectInstaceResult, ISkillEffectInstanceResult
        {
            private bool m_AllowsSkipCooldown; 
                
            public WrapperEffectInstance( IEffect _effect, EventTypeListener _listener, bool _allowsSkipCooldown )
                : base( _effect, _listener )
            {
                m_AllowsSkipCooldown = _allowsSkipCooldown;
            }

            public bool AllowsSkipCooldown { get { return m_AllowsSkipCooldown; } }

            public override IEffectInstaceResult Result { get { return this; } }

            public override void Abort( IRulesCarrier _entity )
            {
                // The flag survives an abort only while the listener is still active. It is read
                // before base.Abort, so it reflects the listener's state at the moment of the
                // abort.
                m_AllowsSkipCooldown &= m_Listener.IsActive;
                base.Abort( _entity );
            }
        }

        protected class WrapperEventTypeListener : AnimatorListeningEffectsWrapper<T>.WrapperEventTypeListener
        {
            public WrapperEventTypeListener( IGameEntity _targetEntity, AnimatorEventType _eventType,
                AnimationTaskManager.ELayer _layer, AnimatorStateMachineStatic.HashValue _animHash,
                EffectsWrapper _wrapper, AnimatorListeningEffectsWrapper<T> _effect )
                : base( _targetEntity, _eventType, _layer, _animHash, _wrapper, _effect ) {}

            protected override AnimatorListeningEffectsWrapper<T>.WrapperEffectInstance CreateEffectInstance(
                AnimatorListeningEffectsWrapper<T> _effect )
            {
                // _effect is the wrapper that built this listener in CreateListener, so the cast
                // to this type holds.
                AnimatorListeningSkillEffectsWrapper<T, TPayload> theEffect =
                    (AnimatorListeningSkillEffectsWrapper<T, TPayload>)_effect;
                return new WrapperEffectInstance( _effect, this, theEffect.AllowsSkipCooldown );
            }
        }

        protected override EffectsWrapper CreateEffectsWrapper( BBList<IEffect> _effects, 
            Predicate<IEffect, IRulesCarrier> _predicate)
        {
            return new SkillEffectsWrapper( _effects, _predicate );
        }

        protected override EventTypeListener CreateListener( T _entity, IBuffedStatsCollectionHandle _stats, IGameEntity _targetEntity )
        {
            // Each listener gets its own clone, so setting the entity, stats and payload here does
            // not change the shared m_Wrapper or any other listener.
            EffectsWrapper wrapper = (EffectsWrapper)m_Wrapper.Clone();
            // this is necessary to update the entity to the target
            wrapper.Entity = _entity;
            wrapper.StatValueCollection = _stats.StatValueCollection;

            WrapperEventTypeListener theListener = new WrapperEventTypeListener( _targetEntity, m_EventType, m_Layer, m_AnimHash, wrapper, this );

            // The cast relies on the wrapper having come from CreateEffectsWrapper above, which
            // returns a SkillEffectsWrapper.
            SkillEffectsWrapper theSkillEffectsWrapper = (SkillEffectsWrapper)theListener.EffectsWrapper;
            theSkillEffectsWrapper.Payload = Payload;
            return theListener;
        }

        public IEffectInstance Apply(ISkillsCarrier _entity)
        {
            // The stats handle is disposed as soon as the inner Apply returns.
            using(IBuffedStatsCollectionHandle stats = Owner.StatValueCollection.Apply(_entity))
                return Apply(_entity, stats);
        }

        public ISkillPayload Payload { get; set; }
        public override void Reset() { base.Reset(); Payload = null; }

        /// <summary>
        /// Casts on every read; a Payload of another type throws InvalidCastException.
        /// </summary>
        public TPayload TypedPayload { get { return (TPayload)Payload; } }

        public bool AllowsSkipCooldown { get; private set; }
    }
}
