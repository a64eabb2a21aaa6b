/*
 * Contract for an entity with a Highlight component and two flags that report selection
 * highlighting and use of the rim colour.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IHighlightCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		Highlight Highlight { get; }

		bool HighlightedSelection { get; }

		bool HighlightUsesRimColor { get; }
	}
}
