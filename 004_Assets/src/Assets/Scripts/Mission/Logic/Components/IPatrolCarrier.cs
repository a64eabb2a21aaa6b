/*
 * Contract for an entity carrying a Patrol component, exposed as PatrolComponent.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IPatrolCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		Patrol PatrolComponent { get; }
	}
}
