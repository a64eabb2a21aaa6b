/*
 * Gives crowd NPCs the standard NPC stats plus character-condition stats, by appending a condition
 * helper to the NPC helper set passed to the base.
 */
using System.Linq;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class CrowdCharacterStats : NpcStats, ICharacterConditionStats
	{
		/// <summary>
		/// The condition helper is placed after every NpcStats helper.
		/// </summary>
		public static readonly IStatsHelper[] StatsHelpers = new BBList<IStatsHelper>(NpcStats.StatsHelpers).Concat(new IStatsHelper[] { StatsHelper<CharacterConditionStatsHelper>.Instance }).ToArray();

		public CrowdCharacterStats(IEntity _entity) : base(_entity, CrowdCharacterStats.StatsHelpers)
		{
		}

		/// <summary>
		/// Lets subclasses pass their own helper array instead of this shared one.
		/// </summary>
		protected CrowdCharacterStats(IEntity _entity, IStatsHelper[] _statHelpers) : base(_entity, _statHelpers)
		{
		}
	}
}
