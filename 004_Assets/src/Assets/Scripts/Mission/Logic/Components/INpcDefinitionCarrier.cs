/*
 * Narrows the character definition carrier to one that also exposes an NpcDefinition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface INpcDefinitionCarrier : IDefinitionCarrier, ICharacterDefinitionCarrier
	{
		NpcDefinition NpcDefinition { get; }
	}
}
