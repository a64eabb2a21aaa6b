/*
 * Attempts a pickpocket on the enemy named by the payload id. It hands the enemy, the applying
 * assassin, the owning skill's type, the buffed stats and two stat types to
 * EnemyHelper.TryPickpocket. Nothing happens when the payload id does not resolve to an
 * EnemyCharacter.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class PickpocketSkillEffect<T> : SkillEffectBase<T, EntityIdSkillPayload>
        where T : AssassinCharacter
    {
        /// <summary>
        /// Both stat types are passed unchanged to EnemyHelper.TryPickpocket, and this class never
        /// reads them itself.
        /// </summary>
        private readonly EStatType m_chanceHirelingLevelFactor;
        private readonly EStatType m_factorHirelingLevelFactor;

        public PickpocketSkillEffect(ISkillRule _owner, 
            ETargetSource _targetSource, EStatType _chanceHirelingLevelFactor, EStatType _factorHirelingLevelFactor) :
            base(EEffectType.Pickpocket, _owner, _targetSource)
        {
            m_chanceHirelingLevelFactor = _chanceHirelingLevelFactor;
            m_factorHirelingLevelFactor = _factorHirelingLevelFactor;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance instance = base.Apply(_entity, _stats);

            // The enemy is taken straight from the payload id, not from TargetEntityId, so the
            // target source does not change which enemy is tried.
            EnemyCharacter enemyCharacter = TypedPayload.Id.TryGetEntity<EnemyCharacter>();
            if (enemyCharacter != null)
            {
                // The cast matches the ISkillRule that the constructor requires.
                ISkillRule skillRule = Owner.Cast<ISkillRule>();
                EnemyHelper.TryPickpocket(enemyCharacter, _entity, skillRule.SkillType, _stats,
                    m_chanceHirelingLevelFactor, m_factorHirelingLevelFactor);
            }            

            return instance;
        }
    }
}
