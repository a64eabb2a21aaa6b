/*
 * Contract for anything that exposes InteractionLocators; it extends no other interface.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IInteractionLocatorsCarrier
	{
		InteractionLocators InteractionLocators { get; }
	}
}
