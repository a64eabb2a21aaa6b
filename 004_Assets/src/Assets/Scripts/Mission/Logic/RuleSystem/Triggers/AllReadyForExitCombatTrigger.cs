/*
 * Combat-only trigger, evaluated every frame, that is active when every participant of the combat
 * controller reports ready to exit combat.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Triggers
{
    public class AllReadyForExitCombatTrigger< T > : SkillTriggerBase< T, ISkillPayload > where T : ISkillsCarrier
    {
        /// <summary>
        /// Frequency and category are fixed here, not taken from the caller.
        /// </summary>
        public AllReadyForExitCombatTrigger( IRule _owner ) : base( ETriggerType.AllReadyForExitCombat, _owner, ETargetSource.Custom )
        {
            Frequency = ETriggerFrequency.Framewise;
            Categories = ETriggerCategoryFlags.InCombat;
        }

        protected override bool IsActive( T _entity, IBuffedStatsCollectionHandle _stats )
        {
            if ( !base.IsActive( _entity, _stats ) )
                return false;

            var combatController = CombatController.Instance;
            int presences = combatController.ParticipantCount();

            for ( int i = 0; i < presences; ++i )
            {
                if ( !combatController.GetParticipant( i ).ReadyForExitCombat() )
                    return false;
            }

            // With no participants the loop passes vacuously, so this count check keeps an empty
            // combat from activating the trigger.
            return presences > 0;
        }
    }
}
