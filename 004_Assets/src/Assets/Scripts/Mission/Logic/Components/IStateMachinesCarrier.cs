/*
 * Contract for an entity that exposes its generic StateMachines, the base of every specific state
 * machine carrier shown here.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IStateMachinesCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		StateMachines StateMachines { get; }
	}
}
