/*
 * Narrows the definition carrier to one that also exposes a GameDefinition.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IGameDefinitionCarrier : IDefinitionCarrier
	{
		GameDefinition GameDefinition { get; }
	}
}
