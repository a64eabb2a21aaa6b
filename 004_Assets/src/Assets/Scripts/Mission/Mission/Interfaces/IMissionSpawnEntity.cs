/*
 * Mission entity that additionally exposes a former entity id.
 */
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Mission.Mission.Interfaces
{
    public interface IMissionSpawnEntity : IMissionBase, IMissionEntity
    {
        EntityId FormerEntityId { get; }
    }
}
