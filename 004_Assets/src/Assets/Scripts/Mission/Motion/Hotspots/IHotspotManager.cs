/*
 * Starts and ends assassin interactions with game objects, reporting success as a bool, and has an
 * initialization hook.
 */
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public interface IHotspotManager
    {
        bool Interact(AssassinCharacter _assassin, GameObject _gameObject, NavMeshAgent _agent);
        bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination);
        void Initialize();
    }
}
