/*
 * Contract for a carrier that exposes an avatar definition on top of the character definition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IAvatarDefinitionCarrier : IDefinitionCarrier, ICharacterDefinitionCarrier
	{
		AvatarDefinition AvatarDefinition { get; }
	}
}
