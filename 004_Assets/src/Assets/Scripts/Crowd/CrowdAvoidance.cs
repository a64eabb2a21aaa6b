/*
 * Steers crowd agents around each other on the XZ plane. UpdateNodeCache flood-fills the crowd
 * graph from the agent's current node into NeighborNodes. UpdateAvoidance calls UpdateNeighbors,
 * which snapshots nearby crowd members from those nodes plus the player and registered avoidance
 * entities. It then runs a velocity-cone test against each neighbor and averages their weighted
 * dodge velocities into TargetVelocity and TargetWeight. ApplyAvoidance then blends the caller's
 * velocity and rotation toward that target. Tuning values are static and so shared by every
 * instance.
 */
using System.Collections.Generic;
using SharedBaseLib.Core;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Entities;
using static AcierCameraController;

namespace Assets.Scripts.Crowd {
    public class CrowdAvoidance : MonoBehaviour {
        /// <summary>
        /// Snapshot of one nearby agent, copied when UpdateNeighbors runs; CrowdBehavior is null
        /// for the player and for external avoidance entities.
        /// </summary>
        public struct Neighbor {
            public CrowdBehavior CrowdBehavior;
            public NavMeshAgent Agent;
            public Vector3 Position;
            public float Radius;
            public Vector3 Velocity;
            public float AvoidanceWeight;
        }

        /// <summary>
        /// Static, so it is shared by every instance; in this class it gates gizmo drawing.
        /// </summary>
        public static bool EnableCrowdAvoidance = true;

        /// <summary>
        /// World-unit radius used both to bound the node flood-fill and to filter neighbors, always
        /// compared in squared form.
        /// </summary>
        public static float NeighborSearchRadius = 5f;
        public static float SpeedDamping = .1f;
        public static float FeedbackDamping = .1f;
        /// <summary>
        /// Scales the player's flat velocity before it is stored as a neighbor velocity, so 0.5
        /// counts the player at half speed.
        /// </summary>
        public static float PlayerVelocityAmount = .5f;
        public static float VelocityDamping;
        public static float RotationDamping;
        public static float AgentRadius = .5f;

        /// <summary>
        /// Used in the cone case as weight = 1 / (1 + t * 10): a collision 0.1 s away gives 0.5,
        /// one 1 s away about 0.09.
        /// </summary>
        public static float CollisionTimeWeight = 10f;
        /// <summary>
        /// Multiplies the lerp fraction in the cone case; Vector2.Lerp clamps to 1, so with 1.25
        /// any angle-scaled weight of 0.8 or more gives the full dodge.
        /// </summary>
        public static float CorrectionFactor = 1.25f;
        /// <summary>
        /// Separation speed the overlap case aims for along the line between the two agents.
        /// </summary>
        public static float SeparateVelocity = 2f;

        [HideInInspector]
        public CrowdBehavior CrowdBehavior;
        /// <summary>
        /// Rebuilt from scratch by every UpdateNeighbors call.
        /// </summary>
        public BBSimpleList<Neighbor> Neighbors = new(0);
        public BBList<Crowd.CrowdNodeData> NeighborNodes = new();
        /// <summary>
        /// Weighted mean of neighbor targets with y always 0; TargetWeight is 1 when any neighbor
        /// contributed, otherwise 0.
        /// </summary>
        public Vector3 TargetVelocity;
        public float TargetWeight;
        /// <summary>
        /// Set by ApplyAvoidance and cleared by UpdateAvoidance and Reset; other agents read it in
        /// UpdateNeighbors to halve this agent's weight.
        /// </summary>
        public bool AvoidanceWasApplied;

        public void Reset() {
            Neighbors.Clear();
            NeighborNodes.Clear();
            AvoidanceWasApplied = false;
        }

        public void OnDrawGizmosSelected() {
            if (!enabled || !EnableCrowdAvoidance) {
                return;
            }

            Gizmos.color = Color.cyan * .5f;
            for (int i = 0; i < Neighbors.Count; i++) {
                Neighbor neighbor = Neighbors[i];
                Gizmos.DrawLine(CrowdBehavior.Position, neighbor.Position);
            }
        }

        /// <summary>
        /// Velocity is blended first, so the rotation below faces the already-blended velocity; its
        /// y component is also pulled toward 0 because TargetVelocity is flat.
        /// </summary>
        public void ApplyAvoidance(
            ref Vector3 _velocityRef,
            ref Quaternion _rotationRef,
            float _dt
        ) {
            AvoidanceWasApplied = true;

            // Velocity
            float velocityFactor = Damping.CalculateFactor(VelocityDamping, TargetWeight, _dt);
            _velocityRef = Vector3.Lerp(_velocityRef, TargetVelocity, velocityFactor);

            // Rotation
            if (_velocityRef.sqrMagnitude <= .05f) {
                return;
            }

            float rotationFactor = Damping.CalculateFactor(RotationDamping, TargetWeight, _dt);
            _rotationRef = Quaternion.Slerp(
                _rotationRef,
                Quaternion.LookRotation(_velocityRef),
                rotationFactor
            );
        }

        /// <summary>
        /// Returning while logic is stopped leaves the previous TargetVelocity and TargetWeight in
        /// place. The agent's desired velocity, not its actual one, is tested against neighbors.
        /// </summary>
        public void UpdateAvoidance() {
            AvoidanceWasApplied = false;
            if (!LogicMain.IsRunning) {
                return;
            }

            float r1 = AgentRadius;
            Vector2 p1 = FlattenXZ(CrowdBehavior.Position);
            Vector2 v1 = FlattenXZ(CrowdBehavior.TargetVelocity);

            TargetWeight = 0f;
            TargetVelocity = Vector3.zero;

            UpdateNeighbors();

            BBSimpleList<Neighbor> neighbors = Neighbors;

            for (int j = 0; j < neighbors.Count; j++) {
                Neighbor neighbor = neighbors[j];
                ComputeRVO(
                    p1,
                    v1,
                    r1,
                    FlattenXZ(neighbor.Position),
                    FlattenXZ(neighbor.Velocity),
                    neighbor.Radius,
                    neighbor.AvoidanceWeight,
                    out Vector2 _targetVelocity,
                    out float _targetWeight
                );

                TargetVelocity += ExpandXZ(_targetVelocity);
                TargetWeight += _targetWeight;
            }

            // Each neighbor's output is already multiplied by its weight, so dividing gives a
            // weighted mean: weights 0.5 and 0.25 divide the summed vectors by 0.75. The weight is
            // then set to 1 whatever the neighbor count.
            if (TargetWeight > 0f) {
                TargetVelocity /= TargetWeight;
                TargetWeight = 1f;
            }
        }

        /// <summary>
        /// _correctionFactor arrives as the neighbor's AvoidanceWeight; outputs stay zero unless
        /// the agents overlap or the relative velocity lies inside the collision cone.
        /// </summary>
        private void ComputeRVO(
            Vector2 _position,
            Vector2 _velocity,
            float _radius,
            Vector2 _neighborPosition,
            Vector2 _neighborVelocity,
            float _neighborRadius,
            float _correctionFactor,
            out Vector2 _targetVelocity,
            out float _targetWeight
        ) {
            // Distance
            Vector2 dist = _neighborPosition - _position;
            // If both positions coincide, len1 is 0 and forward is the zero vector, so the overlap
            // branch runs with no push direction.
            float len1 = dist.magnitude;

            // Relative Velocity p1 - p2
            Vector2 vr = _velocity - _neighborVelocity;

            // unit vectors
            Vector2 forward = dist.normalized;

            // total radius
            float rTotal = _radius + _neighborRadius;

            // target
            _targetVelocity = Vector2.zero;
            _targetWeight = 0f;

            // Relevance based on the angle between the movement and the direction to the neighbor
            float weightAngle = Vector2.Angle(dist, _velocity);
            // A neighbor straight ahead gives factor 1, one at 45 degrees 0.5, and one at 90
            // degrees or behind 0, which zeroes the weight.
            float weightAngleFactor = Mathf.Clamp01(Mathf.Lerp(1f, 0f, weightAngle / 90f));
            _correctionFactor *= weightAngleFactor;

            if (rTotal > len1) {
                // Already overlapping: push apart
                float corr = (rTotal - len1) / rTotal;
                _targetWeight = _correctionFactor;
                // vr dotted with -forward is the speed at which the agents already separate. The
                // push along -forward tops that up to SeparateVelocity, scaled by penetration:
                // separating at 0.5 with corr 0.6 pushes by 1.5 * 0.6 = 0.9.
                float vrDotForward = Vector2.Dot(vr, -forward);
                Vector2 wantedVelocity = vr - forward * Mathf.Lerp(
                    0f,
                    Mathf.Max(SeparateVelocity - vrDotForward, 0f),
                    corr
                );
                // wantedVelocity is relative, so the neighbor's velocity is added back to get an
                // absolute one; the weight is multiplied in for the caller's mean.
                _targetVelocity = Vector2.Lerp(_velocity, wantedVelocity + _neighborVelocity, _correctionFactor) * _targetWeight;
                return;
            }

            // Time until collision
            float timeTillCollision = (len1 - rTotal) / Vector2.Dot(forward, vr);
            if (timeTillCollision <= 0f) {
                // Not approaching
                return;
            }

            // Cone angle
            float angle = Mathf.PI / 2f - Mathf.Acos(rTotal / len1);

            // Cone vectors
            float cos = Mathf.Cos(angle);
            float sin = Mathf.Sin(angle);
            // Left turns forward counterclockwise by the half-angle and right turns it clockwise;
            // together they bound the cone.
            Vector2 left = new(
                forward.x * cos - forward.y * sin,
                forward.x * sin + forward.y * cos
            );
            Vector2 right = new(
                forward.x * cos + forward.y * sin,
                -forward.x * sin + forward.y * cos
            );

            // Angles between vr and the cone sides
            float angleRVOLeft = Vector2.Angle(left, vr) * Mathf.Deg2Rad;
            float angleRVORight = Vector2.Angle(right, vr) * Mathf.Deg2Rad;

            // Only dodge if the relative velocity lies inside the cone
            bool inRVO = angleRVOLeft < angle * 2 && angleRVORight < angle * 2;
            if (!inRVO) {
                // Not on a collision trajectory, so skip
                return;
            }

            // Always dodge towards side having the smaller angle to the cone sides
            Vector2 dodgeForce = angleRVOLeft < angleRVORight ? Rotate(vr, -angleRVOLeft) * Mathf.Cos(angleRVOLeft) : Rotate(vr, angleRVORight) * Mathf.Cos(angleRVORight);

            // The more time left till possible collision, the less the influence
            _targetWeight = 1f / (1f + timeTillCollision * CollisionTimeWeight) * _correctionFactor;
            _targetVelocity = Vector2.Lerp(
                _velocity,
                dodgeForce + _neighborVelocity,
                _correctionFactor * CorrectionFactor
            ) * _targetWeight;
        }

        /// <summary>
        /// Depth-first flood-fill using a list as a stack, starting at the agent's current node.
        /// Each candidate is measured against the start node's center, so the search stays bounded
        /// around it. The stack and visited set are static caches shared by every instance and
        /// cleared at the start of each call.
        /// </summary>
        public void UpdateNodeCache() {
            BBList<Crowd.CrowdNodeData> neighborNodes = NeighborNodes;
            neighborNodes.Clear();

            Crowd.CrowdNodeData node = CrowdBehavior.CrowdFollowCrowdGraph.NodeData;
            // Without a current node NeighborNodes stays empty, so UpdateNeighbors finds no crowd
            // members but still checks the player and avoidance entities.
            if (node is null) {
                return;
            }

            float totalRadius = NeighborSearchRadius;
            float totalRadiusSqr = totalRadius * totalRadius;
            float nodeRadiusSqr = node.Node.Radius * node.Node.Radius;
            Vector3 nodeCenterPosition = node.Node.CenterPosition;

            BBList<Crowd.CrowdNodeData> allNodes = Crowd.Instance.CrowdNodes;
            HashSet<Crowd.CrowdNodeData> nodeQuerySet = CrowdStaticCache.NodeQuerySet;
            nodeQuerySet.Clear();
            BBList<Crowd.CrowdNodeData> nodeQueryList = CrowdStaticCache.NodeQueryList;
            nodeQueryList.Clear();
            nodeQueryList.Add(node);
            while (nodeQueryList.Count > 0) {
                Crowd.CrowdNodeData currentNode = nodeQueryList[nodeQueryList.Count - 1];
                neighborNodes.Add(currentNode);

                List<int> currentNodeNeighbors = currentNode.Node.Neighbors;
                nodeQueryList.RemoveAt(nodeQueryList.Count - 1);

                // Neighbors are marked when queued, so this mainly records the start node and
                // stops it being re-queued.
                CrowdStaticCache.NodeQuerySet.Add(currentNode);

                for (int i = 0; i < currentNodeNeighbors.Count; i++) {
                    int neighborIndex = currentNodeNeighbors[i];
                    Crowd.CrowdNodeData neighborNode = allNodes[neighborIndex];
                    CrowdGraph.CrowdNode graphNode = neighborNode.Node;

                    if (CrowdStaticCache.NodeQuerySet.Contains(neighborNode)) {
                        // Already visited or queued that node.
                        continue;
                    }

                    // Squared center distance minus both squared radii: centers 6 apart with radii
                    // 2 and 1 give 36 - 4 - 1 = 31, which exceeds 25 for the default radius 5, so
                    // the node is skipped.
                    float sqrDistance = (graphNode.CenterPosition - nodeCenterPosition).sqrMagnitude - graphNode.Radius * graphNode.Radius - nodeRadiusSqr;
                    if (sqrDistance > totalRadiusSqr) {
                        // Outside enough
                        continue;
                    }

                    nodeQueryList.Add(neighborNode);
                    CrowdStaticCache.NodeQuerySet.Add(neighborNode);
                }
            }
        }

        public void UpdateNeighbors() {
            BBSimpleList<Neighbor> neighbors = Neighbors;
            neighbors.Clear();

            float totalRadius = NeighborSearchRadius;
            BBList<Crowd.CrowdNodeData> neighborNodes = NeighborNodes;
            Vector3 currentPosition = CrowdBehavior.Position;

            float totalRadiusSqr = totalRadius * totalRadius;

            // foreach node, search all agents inside this node to find.
            for (int i = 0; i < neighborNodes.Count; i++) {
                Crowd.CrowdNodeData nodeData = neighborNodes[i];
                BBList<CrowdBehavior> behaviors = nodeData.Behaviors;

                for (int j = 0; j < behaviors.Count; j++) {
                    CrowdBehavior crowdBehavior = behaviors[j];
                    // Reference comparison keeps the agent from listing itself.
                    if (crowdBehavior == CrowdBehavior) {
                        continue;
                    }

                    float sqrDistance = (crowdBehavior.Position - currentPosition).sqrMagnitude;
                    if (sqrDistance > totalRadiusSqr) {
                        continue;
                    }

                    neighbors.Add(new Neighbor {
                        CrowdBehavior = crowdBehavior,
                        Agent = crowdBehavior.Agent,
                        Position = crowdBehavior.Position,
                        Velocity = crowdBehavior.Agent.velocity,
                        Radius = AgentRadius,
                        AvoidanceWeight = crowdBehavior.CrowdAvoidance.AvoidanceWasApplied ? .5f : 1f,
                    });
                }
            }

            // Add player
            PlayerCharacter playerEntity = LogicMain.PlayerEntity;
            // The player's velocity comes from AgentDataFilter, reached through the static import,
            // rather than from its NavMeshAgent.
            if (playerEntity != null) {
                if ((playerEntity.Position - currentPosition).sqrMagnitude <= totalRadiusSqr) {
                    neighbors.Add(new Neighbor {
                        CrowdBehavior = null,
                        Agent = playerEntity.UnityComponentCache.NavMeshAgent,
                        Position = playerEntity.Position,
                        Velocity = AgentDataFilter.FlatVelocity * PlayerVelocityAmount,
                        Radius = AgentRadius,
                        AvoidanceWeight = 1f
                    });
                }
            }

            // Entries that are null, invalid, detached or lack a NavMeshAgent are skipped, since
            // the neighbor velocity is read from that agent.
            List<GameEntity> avoidanceAgents = Crowd.Instance.AvoidanceAgents;
            for (int i = 0; i < avoidanceAgents.Count; i++) {
                GameEntity agent = avoidanceAgents[i];
                if (agent == null || !agent.IsValid || !agent.IsAttached) {
                    continue;
                }

                if (agent.UnityComponentCache.NavMeshAgent == null) {
                    continue;
                }

                if ((agent.Position - currentPosition).sqrMagnitude > totalRadiusSqr) {
                    continue;
                }

                neighbors.Add(new Neighbor {
                    CrowdBehavior = null,
                    Agent = agent.UnityComponentCache.NavMeshAgent,
                    Position = agent.Position,
                    Velocity = agent.UnityComponentCache.NavMeshAgent.velocity,
                    Radius = AgentRadius,
                    AvoidanceWeight = 1f
                });
            }
        }

        private Vector2 FlattenXZ(Vector3 _v) {
            return new Vector2(_v.x, _v.z);
        }

        private Vector3 ExpandXZ(Vector2 _v) {
            return new Vector3(_v.x, 0f, _v.y);
        }

        /// <summary>
        /// Rotates clockwise for positive angles: (1, 0) by pi/2 gives (0, -1).
        /// </summary>
        private Vector2 Rotate(Vector2 _v, float _angleRad) {
            float cos = Mathf.Cos(_angleRad);
            float sin = Mathf.Sin(_angleRad);
            return new Vector2(
                _v.x * cos + _v.y * sin,
                -_v.x * sin + _v.y * cos
            );
        }
    }
}
