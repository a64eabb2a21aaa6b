/*
 * Sets the chosen movement speed on the player profile of the assassin found through
 * TargetEntityId, which may differ from the applying entity. The skill base Apply runs first. It
 * returns null, so the change is made once and no instance is left to update or abort.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using AcierProtocol;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class ChooseAssassinSpeedSkillEffect<TPayload> :
        SkillEffectBase<AssassinCharacter, TPayload>
        where TPayload : ISkillPayload
    {
        private readonly EMovementSpeed m_Speed;

        public ChooseAssassinSpeedSkillEffect( IRule _owner, ETargetSource _targetSource, EMovementSpeed _speed )
            : base( EEffectType.ChooseAssassinSpeed, _owner, _targetSource )
        {
            m_Speed = _speed;
        }

        protected override IEffectInstance Apply( AssassinCharacter _entity, IBuffedStatsCollectionHandle _stats )
        {
            base.Apply( _entity, _stats );

            AssassinCharacter assassinCharacterEntity = TargetEntityId.GetEntity<AssassinCharacter>();
            assassinCharacterEntity.AssassinCharacterStateMachines.PlayerProfile.ChosenSpeed = m_Speed;

            return null;
        }
    }
}
