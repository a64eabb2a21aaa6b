/*
 * Makes a player-only skill trigger that passes when the base checks pass and the target id they
 * resolved is valid.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class EntityValidSkillTrigger : CategorySkillTriggerBase<PlayerCharacter, Components.IEntityIdSkillPayload>
    {
        #region Constructors (1) 

        public EntityValidSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource)
            : base(ETriggerType.EntityValid, _owner, _frequency, _categoryFlags, _targetSource)
        {
        }

        #endregion Constructors 

        #region Methods (1) 

        protected override bool IsActive(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // TargetEntityId is read only after the base check, because that check is where the
            // target id is resolved from the configured target source.
            return TargetEntityId.IsValid;
        }
        #endregion Methods 
    }
}
