/*
 * Handles hotspots under the "MissionObjects" node. CreateObject builds nothing, so GetEntity here
 * finds only entities that other code has wrapped. Interact taps the entity through the player's
 * interaction component. Leaving passes the base gate, then aborts the object interaction only
 * when aborting is allowed.
 */
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
    public class InteractableMissionObjectManager : HotspotManager<InteractableMissionObject>
    {
        public InteractableMissionObjectManager()
            : base("MissionObjects")
        {
        }

        protected override void CreateObject(GameObject _go)
        {
        }

        protected override bool Interact(AssassinCharacter _assassin, InteractableMissionObject _entity, NavMeshAgent _agent)
        {
            // The player helper's interaction component is used, not the _assassin argument.
            return PlayerHelper.AssassinInteraction.TapEntity(_entity.Id);
        }

        public override bool LeaveInteraction(AssassinCharacter _assassin, Vector3 _destination)
        {
            if (!base.LeaveInteraction(_assassin, _destination))
                return false;

            // Short-circuit order: AbortObjectInteraction runs only after
            // CanAbortObjectInteraction returns true.
            return PlayerHelper.AssassinInteraction.CanAbortObjectInteraction() && PlayerHelper.AssassinInteraction.AbortObjectInteraction(false);
        }
    }
}
