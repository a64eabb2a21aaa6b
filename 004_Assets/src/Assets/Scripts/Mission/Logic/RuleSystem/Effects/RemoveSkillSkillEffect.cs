/*
 * Removes one fixed skill type from the target entity's skills when applied. It returns null, so
 * no effect instance is left running.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class RemoveSkillSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        private readonly Enum<SkillTypes> m_SkillType;
        public RemoveSkillSkillEffect(IRule _owner, ETargetSource _targetSource, Enum<SkillTypes> _skillType) : base(EEffectType.RemoveSkill, _owner, _targetSource)
        {
            m_SkillType = _skillType;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            // The entity changed is the one resolved from TargetEntityId, which need not be
            // _entity.
            var skillLoadout = TargetEntityId.GetEntity<ISkillsCarrier>();

            skillLoadout.Skills.Remove(m_SkillType);

            // A null instance means there is nothing to update or abort later.
            return null;
        }
    }
}
