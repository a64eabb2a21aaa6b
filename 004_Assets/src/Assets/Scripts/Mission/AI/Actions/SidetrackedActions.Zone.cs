namespace Assets.Scripts.Mission.AI.Actions
{
    using Helper;
    using UnityEngine;

    public partial class SidetrackedActions
    {
        /// <summary>
        /// Snaps _target onto the nav mesh the NPC may walk and tells whether a whole path leads there from _from.
        /// </summary>
        private bool CanReachZone(ref Vector3 _target, Vector3 _from)
        {
            int mask = AiHelper.GetPassableNavMeshLayerMask(NpcCharacter);
            NavMeshHit hit;
            if (!NavigationHelper.CascadingSamplePosition(_target, out hit, mask))
            {
                return false;
            }
            _target = hit.position;
            NavMeshPath path = new NavMeshPath();
            return NavMesh.CalculatePath(_from, _target, mask, path) && path.status == NavMeshPathStatus.PathComplete;
        }
    }
}
