/*
 * Passes when the target resolves to an enemy that is alive and, by default, attached. Setting
 * DemandAttached to false drops the attachment test.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class LivingEnemySkillTrigger<TEntity, TPayload> : CategorySkillTriggerBase<TEntity, TPayload> where TEntity : ISkillsCarrier where TPayload : ISkillPayload
    {
        #region Properties (1) 

        public bool DemandAttached { get; set; }

        #endregion Properties 

        #region Constructors (1) 

        public LivingEnemySkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categoryFlags, ETargetSource _targetSource)
            : base(ETriggerType.LivingEnemy, _owner, _frequency, _categoryFlags, _targetSource)
        {
            DemandAttached = true;
        }

        #endregion Constructors 

        #region Methods (2) 

        /// <summary>
        /// Always reports NoTargetSelected, whatever the entity, in place of the base Unknown.
        /// </summary>
        public override ESkillAvailabilityFlags GetAvailabilityFlags(IRulesCarrier _entity)
        {
            return ESkillAvailabilityFlags.NoTargetSelected;
        }

        protected override bool IsActive(TEntity _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }
            EnemyCharacter targetEntity = TargetEntityId.TryGetEntity<EnemyCharacter>();
            // The null test comes first, so the dead and attached checks never see a missing or
            // non-enemy target. When DemandAttached is false, the attached test is skipped.
            return targetEntity != null && !CharacterHelper.GetIsDead(targetEntity) && (!DemandAttached || targetEntity.IsAttached);
        }
        #endregion Methods 
    }
}
