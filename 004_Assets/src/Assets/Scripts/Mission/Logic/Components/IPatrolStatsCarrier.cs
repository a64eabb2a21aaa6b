/*
 * Contract for an entity carrying PatrolStats next to its definition and entity stats.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IPatrolStatsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		PatrolStats PatrolStats { get; }
	}
}
