/*
 * Narrows the generic definition carrier to one that also exposes a CharacterDefinition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ICharacterDefinitionCarrier : IDefinitionCarrier
	{
		CharacterDefinition CharacterDefinition { get; }
	}
}
