/*
 * Skill effect that forces the target entity to recompute its computed stats explicitly when it is
 * applied. The entity recalculated is the one resolved from TargetEntityId, not necessarily the
 * carrier passed to Apply.
 */
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class ExplicitStatsUpdateSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        public ExplicitStatsUpdateSkillEffect(IRule _owner, ETargetSource _targetSource)
            : base(EEffectType.ExplicitStatsUpdate, _owner, _targetSource)
        {
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance result = base.Apply(_entity, _stats);
            // Recomputes the stats of the entity TargetEntityId resolves to.
            TargetEntity.EntityStats.UpdateComputedStatsExplicit();
            return result;

        }

        public IEntityStatsCarrier TargetEntity
        {
            get { return TargetEntityId.Entity; }
        }
    }

}
