/*
 * Player trigger that is active when the entity selected in the logic interface resolves to an
 * enemy character.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class EnemySelectedTrigger : CategoryTriggerBase<PlayerCharacter>
    {
        public EnemySelectedTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags)
            : base(ETriggerType.EnemySelected, _owner, _frequency, _categoryFlags)
        {
        }

        /// <summary>
        /// Always reports NoTargetSelected as the reason for unavailability, whatever the entity.
        /// </summary>
        public override ESkillAvailabilityFlags GetAvailabilityFlags(IRulesCarrier _entity)
        {
            return ESkillAvailabilityFlags.NoTargetSelected;
        }

        protected override bool IsActive(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            // A selected id that does not resolve to an EnemyCharacter gives null and leaves the
            // trigger inactive.
            return base.IsActive(_entity, _stats)
                && LogicMain.LogicInterface.SelectedEntityId.TryGetEntity<EnemyCharacter>() != null;
        }
    }
}
