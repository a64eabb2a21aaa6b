/*
 * Contract for a selectable, positioned entity that carries a SelectionIcon on top of a head icon.
 */
using Assets.Scripts.Mission.Selection;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface ISelectionIconCarrier : IDefinitionCarrier, IEntityStatsCarrier, IHeadIconCarrier, IEntity, IPositionProvider, IPositionEntity, ISelectable
	{
		SelectionIcon SelectionIcon { get; }
	}
}
