/*
 * Applies a super buff to the entity that TargetEntityId names. It first runs the base
 * skill-effect Apply. It then passes the applying entity, this effect, the resolved target, the
 * buff generator, the rule definition id and an optional activity predicate to
 * SuperBuffEffect<T>.Apply, and returns the instance that call produces.
 */
using System;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class SuperBuffSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        private readonly IBuffGenerator m_BuffGenerator;
        private readonly int m_RuleDefinitionId;
        private readonly Predicate<ISuperBuffsStatsCarrier> m_ActivityPredicate;

        /// <summary>
        /// Forwards to the full constructor with a null activity predicate.
        /// </summary>
        public SuperBuffSkillEffect(IRule _owner, ETargetSource _targetSource, IBuffGenerator _buffGenerator, int _ruleDefinitionId)
            : this(_owner, _targetSource, _buffGenerator, _ruleDefinitionId, null)
        {
        }

        public SuperBuffSkillEffect(IRule _owner, ETargetSource _targetSource, IBuffGenerator _buffGenerator, int _ruleDefinitionId, Predicate<ISuperBuffsStatsCarrier> _activityPredicate)
            : base(EEffectType.SuperBuff, _owner, _targetSource)
        {
            m_BuffGenerator = _buffGenerator;
            m_RuleDefinitionId = _ruleDefinitionId;
            m_ActivityPredicate = _activityPredicate;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            return SuperBuffEffect<T>.Apply(_entity, this, TargetEntity, m_BuffGenerator, m_RuleDefinitionId, m_ActivityPredicate);
        }

        /// <summary>
        /// Resolves TargetEntityId again on every read, so it follows the id computed during the
        /// latest Prepare. The entity is read as an ISuperBuffsStatsCarrier.
        /// </summary>
        public ISuperBuffsStatsCarrier TargetEntity { get { return TargetEntityId.GetEntity<ISuperBuffsStatsCarrier>(); } }
    }
}
