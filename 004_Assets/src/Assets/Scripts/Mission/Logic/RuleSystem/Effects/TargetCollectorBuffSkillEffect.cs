/*
 * Buffs every entity that the target collector gathers. After the base Apply has filled
 * TargetEntityIds, the buff generator makes buffs for each target into a reused list. Each buff is
 * added to that target and also wrapped in a BuffEffect instance that carries the activity
 * predicate. All these instances are returned inside one WrapperEffectInstance.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class TargetCollectorBuffSkillEffect<T, TPayload> : TargetCollectorSkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        /// <summary>
        /// A per-object list, despite its name. It is reused for every target and for every Apply
        /// of this effect.
        /// </summary>
        private readonly BBList<IBuff> s_BuffList = new BBList<IBuff>();
        private readonly IBuffGenerator m_BuffGenerator;
        private readonly Predicate<IBuffsCarrier> m_ActivityPredicate;

        public TargetCollectorBuffSkillEffect(IRule _owner, ETargetSource _targetSource, TargetCollector _targetCollector,
                                              IBuffGenerator _buffGenerator, Predicate<IBuffsCarrier> _activityPredicate = null )
            : base(EEffectType.Buff, _owner, _targetSource, _targetCollector)
        {
            m_BuffGenerator = _buffGenerator;
            m_ActivityPredicate = _activityPredicate;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            // The returned wrapper holds one BuffEffect instance per buff added, across all
            // targets.
            WrapperEffectInstance instance = new WrapperEffectInstance(this);

            for (int i = 0; i < TargetEntityIds.Count; i++)
            {
                // The direct cast requires every collected entity to implement IBuffsCarrier. Any
                // other entity throws InvalidCastException.
                IBuffsCarrier targetEntity = (IBuffsCarrier)TargetEntityIds[i].Entity;

                m_BuffGenerator.MakeBuffs(s_BuffList, _entity, targetEntity);

                for (int j = 0; j < s_BuffList.Count; j++)
                {
                    targetEntity.Buffs.AddBuff(s_BuffList[j]);
                    instance.WrappedEffectInstances.Add(new BuffEffect<T>.EffectInstance(this, targetEntity, s_BuffList[j], m_ActivityPredicate));
                }
            }

            return instance;
        }
    }
}
