/*
 * Narrows the definition carrier to one that exposes a PatrolDefinition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IPatrolDefinitionCarrier : IDefinitionCarrier
	{
		PatrolDefinition PatrolDefinition { get; }
	}
}
