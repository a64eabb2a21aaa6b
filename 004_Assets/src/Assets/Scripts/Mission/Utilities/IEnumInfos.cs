/*
 * Read-only list of enum value names together with their count.
 */
using System.Collections.ObjectModel;

namespace Assets.Scripts.Mission.Utilities
{
    public interface IEnumInfos
    {
        ReadOnlyCollection<string> Values { get; }
        int Count { get; }
    }
}
