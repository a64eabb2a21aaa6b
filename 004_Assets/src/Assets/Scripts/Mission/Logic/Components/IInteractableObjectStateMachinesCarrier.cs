/*
 * Contract for an interactable object entity that exposes its own state machine set next to the
 * generic StateMachines.
 */
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IInteractableObjectStateMachinesCarrier : IDefinitionCarrier, IEntityStatsCarrier, IStateMachinesCarrier, IEntity
	{
		InteractableObjectStateMachines InteractableObjectStateMachines { get; }
	}
}
