/*
 * Holds the current selection, readable and replaceable through one property.
 */
namespace Assets.Scripts.Mission.Selection
{
    public interface ISelectionProvider
    {
        ISelectable Selection { get; set; }
    }
}
