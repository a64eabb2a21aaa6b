/*
 * Runs a nested group of effects against the collected targets. After the base Apply has filled
 * TargetEntityIds, the ids, applying entity, payload and stat collection are copied onto a
 * MultipleTargetsSkillEffectsWrapper. That wrapper applies the nested effects and hands the id
 * list to each multi-target effect. The produced instances are gathered into one
 * WrapperEffectInstance.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class TargetCollectorSkillEffectsWrapper<T, TPayload> : TargetCollectorSkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : IEntityIdSkillPayload
    {
        /// <summary>
        /// Scratch list shared by every object of the same closed generic type. Its contents are
        /// copied into the result before Apply returns.
        /// </summary>
        private static readonly BBList<IEffectInstance> s_WrappedEffectInstances = new BBList<IEffectInstance>();

        private readonly MultipleTargetsSkillEffectsWrapper m_Wrapper;

        public TargetCollectorSkillEffectsWrapper(IRule _owner, ETargetSource _targetSource, TargetCollector _targetCollector, 
                                                  IEnumerable<IEffect> _effects, Predicate<IEffect, IRulesCarrier> _effectPredicate)
            : base(EEffectType.WrappedTargetCollecting, _owner, _targetSource, _targetCollector)
        {
            // The nested effects are copied into a new list, so later changes to the passed
            // sequence do not affect this wrapper.
            m_Wrapper = new MultipleTargetsSkillEffectsWrapper(new BBList<IEffect>(_effects), _effectPredicate);
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            WrapperEffectInstance result = new WrapperEffectInstance(this);

            s_WrappedEffectInstances.ClearIfNotEmpty();
            // The old ids are replaced, not appended to, so the nested effects only see this
            // Apply's targets.
            m_Wrapper.TargetEntitiyIds.ClearIfNotEmpty();
            m_Wrapper.TargetEntitiyIds.AddRange(TargetEntityIds);
            m_Wrapper.Entity = _entity;
            m_Wrapper.Payload = Payload;
            m_Wrapper.StatValueCollection = _stats.StatValueCollection;
            m_Wrapper.ApplyEffects(s_WrappedEffectInstances);

            // The instances are copied because the static scratch list is cleared on the next
            // Apply.
            result.WrappedEffectInstances.AddRange(s_WrappedEffectInstances);

            return result;
        }
    }
}
