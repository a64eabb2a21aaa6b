/*
 * Narrows the definition carrier to one that exposes an InteractableObjectDefinition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IInteractableObjectDefinitionCarrier : IDefinitionCarrier
	{
		InteractableObjectDefinition InteractableObjectDefinition { get; }
	}
}
