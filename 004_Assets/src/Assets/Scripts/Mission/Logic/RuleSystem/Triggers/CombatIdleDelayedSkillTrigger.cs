/*
 * Combat skill trigger that is active when the target's combat participant is in its Idle
 * behaviour, optionally only while its weapon is unsheathed.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class CombatIdleDelayedSkillTrigger<T, TPayload> : SkillTriggerBase<T, TPayload>
        where T : ISkillsCarrier where TPayload : ISkillPayload
    {
        private readonly bool m_weaponRequired;
        public CombatIdleDelayedSkillTrigger(IRule _owner, ETargetSource _targetSource, bool _weaponRequired = false)
            : base(ETriggerType.CombatIdle, _owner, _targetSource)
        {
            // DelayedCheck is set together with per-frame frequency and the InCombat category. How
            // it delays the check is handled in the base class.
            DelayedCheck = true;
            Frequency = ETriggerFrequency.Framewise;
            Categories = ETriggerCategoryFlags.InCombat;
            m_weaponRequired = _weaponRequired;
        }

        protected override bool IsActive(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            if (!base.IsActive(_entity, _stats))
            {
                return false;
            }

            // The null-conditional chain yields null when the target cannot be resolved, and the
            // next line treats that as inactive.
            var target = TargetEntityId.TryGetEntity<IParticipantCarrier>()?.CombatParticipantProxy.CombatParticipant;
            // With _weaponRequired false, the weapon test is skipped. With it true, an idle
            // participant whose weapon is sheathed keeps the trigger inactive.
            return target != null && (!m_weaponRequired || target.IsWeaponUnsheathed()) && target.ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle;
        }
    }
}
