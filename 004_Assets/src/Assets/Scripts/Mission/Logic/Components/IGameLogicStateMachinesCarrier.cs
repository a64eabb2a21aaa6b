/*
 * Contract for an entity whose state machines include the game-logic set, exposed next to its
 * definition and stats.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IGameLogicStateMachinesCarrier : IDefinitionCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		GameLogicStateMachines GameLogicStateMachines { get; }
	}
}
