/*
 * Abstract stats for character entities, adding a character-specific helper to the inherited
 * entity helper set.
 */
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using UnityEngine;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
    public abstract class CharacterStats : EntityStats
    {
        /// <summary>
        /// Builds a new array: the inherited helpers in their order, then the character helper
        /// appended last.
        /// </summary>
        public static readonly IStatsHelper[] StatsHelpers = new BBList<IStatsHelper>(EntityStats.StatsHelpers).Concat(new IStatsHelper[]
        {
            StatsHelper<CharacterStatsHelper>.Instance,
        }).ToArray();

        protected CharacterStats(IEntity _entity, IStatsHelper[] _statHelpers)
            : base(_entity, _statHelpers)
        { }
    }
}
