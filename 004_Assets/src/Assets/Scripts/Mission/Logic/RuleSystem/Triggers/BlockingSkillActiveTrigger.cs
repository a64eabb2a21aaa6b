/*
 * Skill trigger that is active when the base checks pass and the target entity's skills report a
 * blocking skill as active.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class BlockingSkillActiveTrigger<TEntity, TPayload> : CategorySkillTriggerBase<TEntity, TPayload>
        where TEntity : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        public BlockingSkillActiveTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource)
            : base(ETriggerType.BlockingSkillActive, _owner, _frequency, _categoryFlags, _targetSource)
        {
        }

        protected override bool IsActive(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            // The target is resolved with GetEntity rather than TryGetEntity, and only after the
            // base check has passed.
            return base.IsActive(_entity, _stats)
                && TargetEntityId.GetEntity<ISkillsCarrier>().Skills.IsBlockingSkillActive;
        }
    }
}
