/*
 * When applied, pushes the applying entity's position into the alarmed-state payload of the
 * target, so an alarmed NPC's last known position is refreshed. Targets that are not an
 * NpcCharacter, or whose state machines lack character awareness, are skipped. The base effect
 * instance is returned either way.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.CharacterAwareness.AlarmedState;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Effects
{
    public class AwarenessUpdateLastKnownPosition<T, TPayload> : SkillEffectBase<T, TPayload>
        where T : ISkillsCarrier
        where TPayload : ISkillPayload
    {
        public AwarenessUpdateLastKnownPosition( IRule _owner, ETargetSource _targetSource )
            : base( EEffectType.UpdateLastKnownPosition, _owner, _targetSource )
        {}

        protected override IEffectInstance Apply( T _entity, IBuffedStatsCollectionHandle _stats)
        {
            IEffectInstance effectInstance = base.Apply( _entity, _stats );

            NpcCharacter npc = TargetEntityId.Entity as NpcCharacter;
            if (npc != null)
            {
                var awareness = npc.StateMachines as ICharacterAwarenessCarrier;
                if( awareness != null )
                {
                    var payload = awareness.CharacterAwareness.GetPayload<AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);
                    // Becomes null when the applying entity is not an IPositionProvider; it is
                    // passed on unchecked.
                    var locatable = _entity as IPositionProvider;
                    payload.UpdateLastKnownPosition(npc, locatable);
                }
            }

            return effectInstance;
        }
    }
}
