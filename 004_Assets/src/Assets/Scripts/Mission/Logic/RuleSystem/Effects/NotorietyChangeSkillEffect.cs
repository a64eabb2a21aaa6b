/*
 * Caps a player character's notoriety. It reads the target's Character_Conspicuous_Notoriety stat.
 * When that value is above the configured maximum, the player's alert-level state machine is
 * forced down to the maximum, and lower or equal values are left as they are.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class NotorietyChangeSkillEffect<T> : SkillEffectBase<T, EntityIdSkillPayload>
        where T : ISkillsCarrier
    {
        private readonly float m_NotorietyMax;

        public NotorietyChangeSkillEffect(IRule _owner, float _notorietyMax, ETargetSource _targetSource)
            : base(EEffectType.NotorietyChange, _owner, _targetSource)
        {
            m_NotorietyMax = _notorietyMax;
        }

        protected override IEffectInstance Apply(T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance instance = base.Apply(_entity, _stats);
        
            // The target comes from TargetEntityId, not from _entity, and is asked for as a
            // PlayerCharacter.
            PlayerCharacter player = TargetEntityId.GetEntity<PlayerCharacter>();
        
            float notoriety = player.EntityStats.Get_float(EStatType.Character_Conspicuous_Notoriety);
            // Example with a maximum of 50: a notoriety of 70 is forced to 50, while 30 or 50
            // stays unchanged.
            if( notoriety > m_NotorietyMax )
            {
                player.PlayerCharacterStateMachines.PlayerAlertLevel.ForceNotoriety(m_NotorietyMax);
            }

            return instance;
        }
    }
}
