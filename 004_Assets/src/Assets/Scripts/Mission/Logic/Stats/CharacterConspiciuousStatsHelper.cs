/*
 * Keeps the mutable and computed stats for how conspicuous a character is, with no immutable
 * range. Each turn the base class's turn update runs first, and then the notoriety increase delay
 * is set back to zero.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using System.Diagnostics.CodeAnalysis;
    using UnityEngine;
    using SBL = SharedBaseLib;
    using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

    public class CharacterConspiciuousStatsHelper : GenericStatsHelper.StatsHelper<CharacterConspiciuousStatsHelper>
    {
        public CharacterConspiciuousStatsHelper()
            : base(new StatTypes.StatsRange()
                  , new StatTypes.StatsRange(EStat.__Start_Mutable_CharacterConspicuous, EStat.__End_Mutable_CharacterConspicuous)
                  , new StatTypes.StatsRange(EStat.__Start_Computed_CharacterConspicuous, EStat.__End_Computed_CharacterConspicuous))
        {
        }

        public override void UpdateComputedTurn(
                  IStatValueCollection _stats
                , IInstanceCarrier _instanceCarrier
                , int _deltaTurns)
        {
            // The base call comes first so that the zero written below is the last word on the
            // delay for this turn.
            base.UpdateComputedTurn(_stats, _instanceCarrier, _deltaTurns);

            _stats.Set_float(EStat.Character_Conspicuous_NotorietyIncreaseDelay, 0f);
        }
    }
}
