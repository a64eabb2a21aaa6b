/*
 * Checks that a targeted player holds enough kill tokens. After the base checks resolve the target
 * id, the target is looked up as a PlayerCharacter, and its kill token count stat is compared
 * against a threshold fixed at construction.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class HasKillTokensSkillTrigger<TEntity, TPayload> : CategorySkillTriggerBase<TEntity, TPayload> where TEntity : ISkillsCarrier where TPayload : ISkillPayload
    {
        #region Fields (1) 

        private readonly int m_killTokensRequired;

        #endregion Fields 

        #region Constructors (1) 

        public HasKillTokensSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource, int _killTokensRequired)
            : base(ETriggerType.KillTokens, _owner, _frequency, _categoryFlags, _targetSource)
        {
            m_killTokensRequired = _killTokensRequired;
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // TryGetEntity yields null when the target is missing or is not a PlayerCharacter, and
            // either case makes the trigger inactive.
            PlayerCharacter targetEntity = TargetEntityId.TryGetEntity<PlayerCharacter>();
            if (targetEntity == null)
            {
                return false;
            }

            // The threshold is inclusive: with 3 required, a count of 2 fails and a count of 3 or
            // more passes.
            if (targetEntity.PlayerStats.Get_int(EStatType.Player_KillTokenCount) < m_killTokensRequired)
            {
                return false;
            }

            return true;
        }
        #endregion Methods 
    }
}
