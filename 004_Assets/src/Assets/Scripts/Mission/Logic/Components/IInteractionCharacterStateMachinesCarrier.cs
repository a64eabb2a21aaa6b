/*
 * Contract for an entity whose state machines are the interaction kind; the aware-interaction
 * carrier extends this one.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IInteractionCharacterStateMachinesCarrier : IDefinitionCarrier, ICharacterStateMachinesCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		InteractionCharacterStateMachines InteractionCharacterStateMachines { get; }
	}
}
