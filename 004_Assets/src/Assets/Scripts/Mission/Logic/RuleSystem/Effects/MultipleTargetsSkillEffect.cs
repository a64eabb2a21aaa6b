/*
 * Applies one wrapped target effect once for each id in TargetEntityIds and gathers the results
 * under a single wrapper instance. The inner effect object is reused for every target. Before each
 * run it is reset, given a new entity-id payload if it is a skill effect, and prepared. It is then
 * checked against its predicate and applied with the shared stats handle.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class MultipleTargetsSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>, IMultipleTargetsCarrier, IEffect, IMultipleTargetsEffect
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        /// <summary>
        /// A single effect object serves every target, so any state it holds has to be cleared at
        /// the start of each loop pass.
        /// </summary>
        private readonly ITargetEffect m_Effect;

        /// <summary>
        /// The owner comes from the wrapped effect, so the wrapper and the inner effect report the
        /// same rule.
        /// </summary>
        public MultipleTargetsSkillEffect(ETargetSource _targetSource, ITargetEffect _effect ) : base(EEffectType.MutipleTargetsWrapper, _effect.Owner, _targetSource)
        {
            m_Effect = _effect;
            TargetEntityIds = new BBList<EntityId>();
        }

        public override void Reset()
        {
            base.Reset();
            m_Effect.Reset();
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);
            var instance = new WrapperEffectInstance(this);

            // With an empty id list, the loop body never runs and the result is a wrapper with no
            // wrapped instances.
            for( int i = 0; i < TargetEntityIds.Count;++i )
            {
                // Reset has to run before the payload is set, because SkillEffectBase.Reset sets
                // Payload back to null.
                m_Effect.Reset();
                var skillEffect = m_Effect as ISkillEffect;
                if (skillEffect != null)
                {
                    skillEffect.Payload = new EntityIdSkillPayload(TargetEntityIds[i]);
                }
            
                m_Effect.Prepare( _entity );

                // A target that fails the predicate is skipped and adds nothing to the wrapper.
                if( m_Effect.Predicate != null && !m_Effect.Predicate(m_Effect, _entity ) ) 
                    continue;

                var effectInstance = m_Effect.Apply(_entity, _stats );

                // Inner effects that return null leave no trace in the wrapper.
                if( effectInstance != null )
                    instance.WrappedEffectInstances.Add( effectInstance );
            }
        
            return instance;
        }

        /// <summary>
        /// The private setter means callers fill this list but cannot replace the list object
        /// itself.
        /// </summary>
        public BBList<EntityId> TargetEntityIds
        {
            get;
            private set;
        }
    }
}
