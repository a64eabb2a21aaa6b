/*
 * Contract for an entity whose state machines are the enemy kind, built on the general character
 * state machines carrier.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IEnemyCharacterStateMachinesCarrier : IDefinitionCarrier, ICharacterStateMachinesCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		EnemyCharacterStateMachines EnemyCharacterStateMachines { get; }
	}
}
