/*
 * Switches the source combat participant into the SkillAct behaviour, using the skill parameters
 * from the rule given at construction, and returns the base instance. The target comes from the
 * payload. m_rule is read on each Apply, so its SkillParams are taken at that time.
 */
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class CombatTargetedSkillEffect : ParticipantCarrierSkillEffectBase<PlayerCharacter, IEntityIdSkillPayload>
    {
        protected ICombatAnimationControllingRule m_rule;
        public CombatTargetedSkillEffect( IRule _owner, ICombatAnimationControllingRule _rule )
            : base( EEffectType.CombatSwitchBehaviour, _owner, ETargetSource.Payload )
        {
        	m_rule = _rule;
        }

        protected override IEffectInstance Apply( PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats )
        {
            IEffectInstance effectInstance = base.Apply( _entity, _stats );

            SourceParticipant.SwitchBehaviour(ECombatBehaviourType.SkillAct, m_rule.SkillParams );

            return effectInstance;
        }
    }
}
