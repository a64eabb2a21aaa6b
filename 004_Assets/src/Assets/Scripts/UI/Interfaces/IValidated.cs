/*
 * Exposes a read-only Valid flag that each implementer computes itself.
 */
namespace Assets.Scripts.UI.Interfaces
{
    public interface IValidated
    {
        bool Valid { get; }
    }
}
