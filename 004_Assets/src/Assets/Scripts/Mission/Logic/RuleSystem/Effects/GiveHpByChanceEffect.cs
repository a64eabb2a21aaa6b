/*
 * Heals the effect's target by an amount taken from one getter, but only when a dice roll against
 * another getter's chance succeeds. Both getters are evaluated against the applying entity and its
 * buffed stats, not the target. No lasting instance is returned.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class GiveHpByChanceEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where TPayload : ISkillPayload
        where T : ISkillsCarrier
    {
        private readonly Func<T, IBuffedStatsCollectionHandle, float> m_ChanceGetter;
        private readonly Func<T, IBuffedStatsCollectionHandle, float> m_HpBonusGetter;

        public GiveHpByChanceEffect(IRule _owner, ETargetSource _targetSource, Func<T, IBuffedStatsCollectionHandle, float> _chanceGetter, Func<T, IBuffedStatsCollectionHandle, float> _hpBonusGetter)
            : base(EEffectType.GiveHpByChance, _owner, _targetSource)
        {
            m_ChanceGetter = _chanceGetter;
            m_HpBonusGetter = _hpBonusGetter;
        }


        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            base.Apply(_entity, _stats);

            float chance = m_ChanceGetter(_entity, _stats);
            if (CombatHelper.DiceRoll(chance))
            {
                // The bonus getter runs only on a successful roll; the heal is applied with no
                // source character and no damage flags.
                float hp = m_HpBonusGetter(_entity, _stats);
                // The target is looked up by its id at the moment of the roll.
                var targetCharacter = TargetEntityId.GetEntity<Character>();
                CombatHelper.ApplyGenericHeal(null, targetCharacter, EApplyDamageFlags.None, hp);
            }

            return null;
        }
    }
}
