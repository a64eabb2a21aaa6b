/*
 * Skill effect that makes a combat participant roll for fleeing with the strength given by
 * Rule_FearsomeFactor. With a payload target source, the target is resolved to its
 * CombatParticipant and the effect stops quietly if that fails; with any other source the target
 * stays null. The roll is triggered only when the factor is positive and a combat controller
 * exists and is active.
 */
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class FearsomeSkillEffect<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        public FearsomeSkillEffect(IRule _owner, ETargetSource _targetSource)
            : base(EEffectType.Fearsome, _owner, _targetSource)
        {
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance result = base.Apply(_entity, _stats);
            CombatParticipant target = null;
            // Only a payload target source resolves a participant; any other source leaves target
            // null when it reaches TriggerFleeRoll.
            if (m_targetSource == ETargetSource.Payload)
            {
                IParticipantCarrier participant = TargetEntityId.TryGetEntity<IParticipantCarrier>();
                if (participant == null)
                {
                    return result;
                }
                target = participant.CombatParticipantProxy.CombatParticipant;
                if (target == null)
                {
                    return result;
                }
            }

            float fearsomeFactor = _stats.Get_float(EStatType.Rule_FearsomeFactor);
            // Zero or negative factors end the effect without a roll.
            if (fearsomeFactor <= 0f)
            {  // should not happen as the fearsome effect is then not mounted, just to be sure
                return result;
            }
            CombatController combatController = CombatController.Instance;
            // Both the instance and the static active flag are checked before triggering the roll.
            if (combatController != null && CombatController.IsActive)
            {
                combatController.TriggerFleeRoll(target, fearsomeFactor);
            }
            return result;
        }
    }
}
