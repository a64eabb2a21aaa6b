/*
 * Keeps enemy stats over three ranges. Each turn it sets Silenced back to false and the attack
 * delay and fearsome factors back to 1, without calling the base turn update.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using System.Diagnostics.CodeAnalysis;
    using UnityEngine;

    public class EnemyStatsHelper : GenericStatsHelper.StatsHelper<EnemyStatsHelper>
    {
        public EnemyStatsHelper()
            : base(new StatTypes.StatsRange(StatTypes.EStatType.__Start_Immutable_Enemy, StatTypes.EStatType.__End_Immutable_Enemy)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Mutable_Enemy, StatTypes.EStatType.__End_Mutable_Enemy)
                  , new StatTypes.StatsRange(StatTypes.EStatType.__Start_Computed_Enemy, StatTypes.EStatType.__End_Computed_Enemy))
        {
        }

        public override void UpdateComputedTurn(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier
                , int _deltaTurns)
        {
            _stats.Set_bool(StatTypes.EStatType.Enemy_Silenced, false);
            // Resetting these factors to 1 each turn means any change to them lasts only until the
            // next turn update.
            _stats.Set_float(StatTypes.EStatType.Enemy_AttackDelayFactor, 1f);
            _stats.Set_float(StatTypes.EStatType.Enemy_FearsomeFactor, 1f);
        }
    }
}
