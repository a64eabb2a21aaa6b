/*
 * Skill trigger that is active when its target entity is a combat participant currently in combat.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class CombatActiveSkillTrigger<T, TPayload> : CategorySkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        /// <summary>
        /// This default form checks every frame and only in the InCombat category. The other
        /// constructor lets callers choose both settings.
        /// </summary>
        public CombatActiveSkillTrigger(IRule _owner, ETargetSource _targetSource)
            : base(ETriggerType.CombatActive, _owner, ETriggerFrequency.Framewise, ETriggerCategoryFlags.InCombat, _targetSource)
        {
        }

        public CombatActiveSkillTrigger(IRule _owner, ETriggerFrequency _frequency, ETriggerCategoryFlags _categories, ETargetSource _targetSource)
            : base(ETriggerType.CombatActive, _owner, _frequency, _categories, _targetSource)
        {
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var target = TargetEntityId.TryGetEntity<IParticipantCarrier>();
            // A null result from TryGetEntity makes the trigger inactive instead of throwing.
            return target != null && target.CombatParticipantProxy.IsInCombat;
        }
    }
}
