/*
 * Enum-like value that exposes its type info and can create values by index or by name.
 */
namespace Assets.Scripts.Mission.Utilities
{
    public interface IEnum
    {
        IEnumInfos Type { get; }

        IEnum Make(int _index);
        IEnum Make(string _name);
    }
}
