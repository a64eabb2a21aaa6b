/*
 * Contract for an entity whose state machines are the aware-interaction kind, layered over the
 * character and interaction state machine carriers it also implements.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IAwareInteractionCharacterStateMachinesCarrier : IDefinitionCarrier, ICharacterStateMachinesCarrier, IInteractionCharacterStateMachinesCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		AwareInteractionCharacterStateMachines AwareInteractionCharacterStateMachines { get; }
	}
}
