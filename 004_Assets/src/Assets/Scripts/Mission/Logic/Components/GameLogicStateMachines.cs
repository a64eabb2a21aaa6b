/*
 * Holds the game logic entity's single state machine, GameMain, registered at construction. The
 * entity must be a GameLogic for the cast to succeed.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public class GameLogicStateMachines : StateMachines, IGameMainCarrier
	{
		public GameLogicStateMachines(IEntity _entity) : base(_entity)
		{
			// Main
			GameMain = AddStateMachine(new GameMain((GameLogic) _entity));
		}

		public GameMain GameMain { get; private set; }
	}
}
