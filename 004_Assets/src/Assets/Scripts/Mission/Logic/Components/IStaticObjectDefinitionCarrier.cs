/*
 * Narrows the definition carrier to one that exposes a StaticObjectDefinition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IStaticObjectDefinitionCarrier : IDefinitionCarrier
	{
		StaticObjectDefinition StaticObjectDefinition { get; }
	}
}
