using Assets.Scripts.Mission.Logic;
using UnityEngine;

namespace Assets.Scripts.Mission.Selection
{
    /// <summary>
    /// Something the player can select: an entity with a position.
    /// </summary>
    public interface ISelectable : IEntity
    {
        EntityId Id { get; }

        bool IsValid { get; }

        Vector3 Position { get; }
    }
}
