/*
 * Skill trigger, fixed to per-frame checks in the InCombat category, that is active when the
 * target's combat participant proxy allows a combat skill reaction for the configured action.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class CombatCanReactSkillTrigger<T, TPayload> : SkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        /// <summary>
        /// The action kind passed to CanCombatSkillReact on every check.
        /// </summary>
        private readonly CharacterCondition.EActionAllowed m_action;

        public CombatCanReactSkillTrigger(IRule _owner, ETargetSource _targetSource, CharacterCondition.EActionAllowed _action)
            : base(ETriggerType.CombatCanReact, _owner, _targetSource)
        {
            // These are set here because this class derives from SkillTriggerBase directly, not
            // from the category base whose constructor would set them.
            Frequency = ETriggerFrequency.Framewise;
            Categories = ETriggerCategoryFlags.InCombat;
            m_action = _action;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            var target = TargetEntityId.TryGetEntity<IParticipantCarrier>();
            // A target that cannot be resolved as an IParticipantCarrier gives null, which makes
            // the trigger inactive.
            return target != null && target.CombatParticipantProxy.CanCombatSkillReact(m_action);
        }
    }
}
