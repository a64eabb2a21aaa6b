/*
 * Mission element tied to a game entity, exposing its entity id, an optional last known position
 * and a release time, plus interaction sound hooks.
 */
using UnityEngine;

using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Mission.Interfaces
{
    public interface IMissionEntity : IMissionBase
    {
        EntityId EntityID { get; }
        GameEntity GameEntity { get; }

        Vector3? LastKnownPosition { get; }
        float ReleaseTime { get; }

        void SetLastKnownPosition();
        void PlayInteractionSound();
        void PlaySuccessfullInteractionSound();
    }
}
