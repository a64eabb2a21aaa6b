/*
 * Contract for an entity whose state machines include a CharacterStateMachines set; the crowd,
 * enemy, interaction and assassin carriers build on it.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICharacterStateMachinesCarrier : IDefinitionCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		CharacterStateMachines CharacterStateMachines { get; }
	}
}
