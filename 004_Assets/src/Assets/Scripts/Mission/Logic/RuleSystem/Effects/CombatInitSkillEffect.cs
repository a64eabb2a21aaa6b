/*
 * Starts a combat approach. Unless combat is already active, the applying player's
 * approaching-target state machine is pointed at the entity taken from the payload, with Combat as
 * the reason. While CombatController is active, the approach is skipped and only the base instance
 * is returned.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class CombatInitSkillEffect : ParticipantCarrierSkillEffectBase<PlayerCharacter, IEntityIdSkillPayload>
    {
        public CombatInitSkillEffect( IRule _owner )
            : base( EEffectType.CombatInitSkill, _owner, ETargetSource.Payload )
        {}

        protected override IEffectInstance Apply( PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats )
        {
            IEffectInstance effectInstance = base.Apply( _entity, _stats );

            // bypasses appoach
            if( CombatController.IsActive ) return effectInstance;
            AssassinApproachingTarget approachable = _entity.AssassinCharacterStateMachines.AssassinApproachingTarget;

            approachable.SetTarget( TargetEntityId, EInteractionReason.Combat );

            return effectInstance;
        }
    }
}
