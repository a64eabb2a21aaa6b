/*
 * Contract for a patrol entity that exposes its PatrolStateMachines next to the generic state
 * machines carrier.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IPatrolStateMachinesCarrier : IDefinitionCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		PatrolStateMachines PatrolStateMachines { get; }
	}
}
