/*
 * Keeps patrol stats over immutable and mutable ranges. When mutable stats are initialised and a
 * carrier is present, it reads the patrol definition's type and enables the patrol for the two
 * guard-zone types; other types get only the base initialisation.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Engine;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using System.Diagnostics.CodeAnalysis;
    using UnityEngine;
    using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;
    using EPatrolType = AcierProtocol.EPatrolType;

    public class PatrolStatsHelper : GenericStatsHelper.StatsHelper<PatrolStatsHelper>
    {
        public PatrolStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_Patrol, StatTypes.EStatType.__End_Immutable_Patrol)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Patrol, StatTypes.EStatType.__End_Mutable_Patrol)
                  , new StatTypes.StatsRange())
        {
        }

        public override void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
            base.InitializeMutable(_stats, _instanceCarrier);

            // With a null carrier there is no entity to read, so only the base initialisation
            // applies.
            if (_instanceCarrier != null)
            {
                Patrol entity = _instanceCarrier.Entity.Cast<Patrol>();
                // Only GuardZoneMinion and GuardZoneMonk set Enabled to true; there is no default
                // branch, so other types leave the stat as the base step set it.
                switch (entity.PatrolDefinition.Definition.Type)
                {
                    case EPatrolType.GuardZoneMinion:
                    case EPatrolType.GuardZoneMonk:
                        _stats.Set_bool(StatTypes.EStatType.Patrol_Enabled, true);
                        break;
                }
            }
        }
    }
}
