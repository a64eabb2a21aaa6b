using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    public static class NavMeshAgentExtensions
    {
        /// <summary>
        /// Signed yaw in degrees from the agent's facing to the point, on the ground plane: positive turns right.
        /// </summary>
        public static float GetTurningAngle(this NavMeshAgent _agent, Vector3 _target)
        {
            Vector3 forward = _agent.transform.forward;
            Vector3 direction = _target - _agent.transform.position;
            forward.y = 0f;
            direction.y = 0f;
            return Vector3.SignedAngle(forward, direction, Vector3.up);
        }

        /// <summary>
        /// Moves the agent to the nearest point of the navmesh within the distance; false when there is none.
        /// </summary>
        public static bool SnapToMesh(this NavMeshAgent _agent, float _maxDistance, int _areaMask)
        {
            NavMeshHit hit;
            if (!NavMesh.SamplePosition(_agent.transform.position, out hit, _maxDistance, _areaMask))
                return false;
            return _agent.Warp(hit.position);
        }

        /// <summary>
        /// Distance to the start of the next off-mesh link on the path; float.MaxValue when the path has none.
        /// </summary>
        public static float DistanceToOffMeshLinkStart(this NavMeshAgent _agent)
        {
            OffMeshLinkData link = _agent.nextOffMeshLinkData;
            return link.valid ? Vector3.Distance(_agent.transform.position, link.startPos) : float.MaxValue;
        }
    }
}
