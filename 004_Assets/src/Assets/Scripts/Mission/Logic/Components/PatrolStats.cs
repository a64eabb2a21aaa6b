/*
 * Builds patrol entity stats from the base entity stat helpers plus patrol and interaction
 * helpers, all passed to the base constructor.
 */
using System.Linq;
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
namespace Assets.Scripts.Mission.Logic.Components
{
	public class PatrolStats : EntityStats
	{
		public PatrolStats(IEntity _entity) : base(_entity, StatsHelpers){}

		/// <summary>
		/// Built once and shared by every instance: base helpers first, then the patrol and
		/// interaction helpers.
		/// </summary>
		public static readonly IStatsHelper[] StatsHelpers = IListExtensions.Concat<IStatsHelper>(new BBList<IStatsHelper>(EntityStats.StatsHelpers), new IStatsHelper[]
		{
			StatsHelper<PatrolStatsHelper>.Instance,
			StatsHelper<InteractionStatsHelper>.Instance 
		}).ToArray();
	}
}
