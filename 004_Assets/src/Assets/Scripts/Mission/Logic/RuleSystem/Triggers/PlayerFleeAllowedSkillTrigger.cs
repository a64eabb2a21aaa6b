/*
 * Lets a player skill trigger pass only while the combat controller allows the player to escape.
 * The target source is fixed to Player, so the base checks resolve the target to the player
 * entity.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class PlayerFleeAllowedSkillTrigger : CategorySkillTriggerBase<PlayerCharacter, ISkillPayload>
    {
        #region Constructors (1) 

        public PlayerFleeAllowedSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories)
            : base(ETriggerType.CombatPlayerFleeAllowed, _owner, _frequency, _categories, ETargetSource.Player)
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
            // The flag is read fresh on every check, so the trigger follows changes in combat
            // without needing a reset.
            return CombatController.IsPlayerEscapeAllowed;
        }
        #endregion Methods 
    }
}
