/*
 * Removes a set of skills from the target entity. A caller-supplied delegate chooses which skills
 * by filling a list for that target, and each listed skill type is then removed. Apply returns
 * null, so nothing stays tracked.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class RemoveSkillsSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        /// <summary>
        /// The delegate gets the target entity and an empty list, and it adds to that list the
        /// skill types to remove.
        /// </summary>
        private readonly Action<ISkillsCarrier, BBSimpleList<Enum<SkillTypes>>> m_SkillsGetter;

        public RemoveSkillsSkillEffect(IRule _owner, ETargetSource _targetSource, Action<ISkillsCarrier, BBSimpleList<Enum<SkillTypes>>> _skillsGetter) : base(EEffectType.RemoveSkill, _owner, _targetSource)
        {
            m_SkillsGetter = _skillsGetter;
        }

        /// <summary>
        /// This static list is shared by every instance of the same closed generic type and reused
        /// as scratch space on each Apply. Its contents only mean something during a single call.
        /// </summary>
        private static readonly BBSimpleList<Enum<SkillTypes>> s_SkillTypeList = new BBSimpleList<Enum<SkillTypes>>(0);
        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            var skillLoadout = TargetEntityId.GetEntity<ISkillsCarrier>();

            // The list is cleared first because it still holds the previous call's entries.
            s_SkillTypeList.Clear();            
            m_SkillsGetter(skillLoadout, s_SkillTypeList);
            for (int i = 0; i < s_SkillTypeList.Count; i++)
            {
                skillLoadout.Skills.Remove(s_SkillTypeList[i]);
            }

            return null;
        }
    }
}
