using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Stands in for a NavMeshAgent. Turn updates walk the character along the stored corners.
    /// While frame updates are demanded, each frame eases it toward the frame target instead.
    /// </summary>
    public class NavAgentSurrogate : TurnAndFrameUpdateableComponent
    {
        private const float DefaultIntervalTurnsFactor = 6.0f;
        private const float MaxIntervalOffset = 60.0f; // 60 is max: _IntervalTurnsFactor*_distanceBucket/_speed
        private const int AssertedFrameUpdateCountMax = 20;
        /// <summary>
        /// Squared XZ distance, so a new path whose end lies within 0.5 units of the old one keeps
        /// the current update schedule.
        /// </summary>
        private const float ScheduleTurnUpdateDistSqrThreshold = 0.25f;

        private readonly NavMeshPath m_tempPath;

        private readonly BBList<Vector3> m_corners;

        private int m_targetIndex;

        private int m_TurnUpdateIntervalTurns;

        private int m_demandFrameUpdateCount;
        private Vector3 m_frameTargetPosition;
        private float m_frameTargetRotationXZ;

        public NavAgentSurrogate(IEntity _entity) : base(_entity) {
            m_tempPath = new NavMeshPath();
            m_corners = new BBList<Vector3>();
            IsActive = true;
        }

        /// <summary>
        /// Reading gives the last corner, or the current position when there is no path. Setting
        /// computes a path with WalkableMask, and a failed calculation clears the path.
        /// </summary>
        public Vector3 Destination {
            get => HasPath
                ? m_corners[m_corners.Count - 1]
                : GameEntity.Position;
            set {
                if (NavMesh.CalculatePath(GameEntity.Position, value, WalkableMask, m_tempPath)) {
                    Path = m_tempPath;
                } else {
                    ResetPath();
                }
            }
        }

        public bool HasPath => m_corners.Count > 0;

        public NavMeshPath Path {
            set {
                // Corner 0 is the start point, so a path needs at least two corners to have a
                // target.
                if (value == null || value.corners.Length <= 1) {
                    ResetPath();
                } else {
                    int prevCount = m_corners.Count;
                    // Read before Clear. With no previous path the old end counts as the origin.
                    Vector3 prevLastCorner = prevCount > 0 ? m_corners[prevCount - 1] : Vector3.zero;

                    m_corners.Clear();
                    m_corners.AddRange(value.corners);
                    // Skips corner 0, which is where the path starts.
                    m_targetIndex = 1;
                    ResetFrameTargets();

                    int newCount = m_corners.Count;
                    // Only a destination moved by more than 0.5 XZ units forces an immediate turn
                    // update.
                    if (newCount == 0 || prevLastCorner.DistanceXZSquared(m_corners[newCount - 1]) > ScheduleTurnUpdateDistSqrThreshold) {
                        ScheduleTurnUpdate(true);
                    }
                }
            }
        }

        public float Speed { get; set; }

        public Vector3 SteeringTarget => HasPath
            ? m_corners[m_targetIndex]
            : GameEntity.Position;

        public int WalkableMask { get; set; }

        public override int Priority => (int)LogicConstants.ComponentPriorities.NavAgentSurrogate;

        public override int TurnUpdateIntervalTurns => m_TurnUpdateIntervalTurns;

        private Vector3 FrameTargetPosition {
            get { return m_frameTargetPosition; }
            set {
                m_frameTargetPosition = value;

                // If a frame update ran within the last 0.1 s, it moves the entity toward this
                // target. Otherwise the entity jumps straight to it so it cannot lag behind.
                if (!IsFrameUpdateActiveAndRecent) {
                    GameEntity.Position = value;
                }
            }
        }

        private float FrameTargetRotationXZ {
            get { return m_frameTargetRotationXZ; }
            set {
                m_frameTargetRotationXZ = value;

                if (!IsFrameUpdateActiveAndRecent) {
                    GameEntity.Rotation = Quaternion.Euler(0.0f, value, 0.0f);
                }
            }
        }

        private bool IsFrameUpdateActive => m_demandFrameUpdateCount > 0;

        private bool IsFrameUpdateActiveAndRecent =>
            IsFrameUpdateActive && Singleton<Timer>.Instance.time - LastFrameUpdateTime < 0.1f;

        public void ResetPath() {
            m_corners.Clear();
            // With the corners empty, HasPath is false, so SteeringTarget and Destination fall
            // back to the entity position instead of using this index.
            m_targetIndex = -1;
            ResetFrameTargets();
        }

        /// <summary>
        /// Demands are counted, so every true needs a matching false. The count is not clamped, so
        /// an extra false keeps frame updates off until it is balanced again.
        /// </summary>
        public void DemandFrameUpdate(bool _demand) {
            m_demandFrameUpdateCount = _demand ? m_demandFrameUpdateCount + 1 : m_demandFrameUpdateCount - 1;
        }

        public void UpdateFrameTarget(Vector3 _target, float _targetRotationXZ, float _speed) {
            // Drops any path so turn updates stop steering. The frame targets it resets are then
            // overwritten.
            ResetPath();

            FrameTargetPosition = _target;
            FrameTargetRotationXZ = _targetRotationXZ;
            Speed = _speed;
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent) {
            base.Attach(_wrapperComponent);

            // Called in Attach to allow other components (hooked before this one) to react to IsActive two times (Deactivate & Activate should be idempotent anyway)
            IsActive = false;
            // Clears the surrogate path so only the agent steers while attached.
            ResetPath();

            if (Engine.Helpers.Cast<NpcCharacter>(Entity).CharacterStateMachines is ICharacterConditionCarrier carrier &&
                carrier.CharacterCondition.CurrentStateType == EStateType.CharacterCondition_OnBench) {
                // No need to sample position as it's handled when they're off
                return;
            }
            // Fix for navmeshagents that are not yet enabled and are not necessarily on a navmesh
            if (NavigationHelper.CascadingSamplePosition(GameEntity.Position, out NavMeshHit hit, NavMeshLayers.WalkableLayerMaskPreset)) {
                Vector3 pointToWarpTo = hit.position;
                // Additionnal handling of patrol character initialarization
                // If the character is a patrol member - we should use the nearest point of its patrol, plus the path computed
                // starting from that point
                Vector3 finalPosition = pointToWarpTo;
                // Patrol members are placed on the route between their last and current waypoints
                // when the sampled point cannot reach the current waypoint.
                if (GameEntity is NpcCharacter charac) {
                    Entities.Patrol patrol = charac.Patrol;
                    if (patrol != null && PatrolHelper.Contains(patrol, charac.Id)) {
                        Patrol patrolComponent = patrol.PatrolComponent;

                        // Is found point on path computed from wayppoint to found point
                        // YES - nothing to do
                        // NO - should compute the nearest point to that path

                        if (!NavMesh.CalculatePath(patrolComponent.CurrentWaypoint.Position, pointToWarpTo, NavMeshLayers.WalkableLayerMaskPreset, m_tempPath)
                            || m_tempPath.status != NavMeshPathStatus.PathComplete) {
                            // If the path is not maching the point found on navmesh
                            if (NavMesh.CalculatePath(patrolComponent.LastWaypoint.Position, patrolComponent.CurrentWaypoint.Position, NavMeshLayers.WalkableLayerMaskPreset, m_tempPath)) {
                                Vector3[] pathCorners = m_tempPath.corners;
                                int numberOfCorners = pathCorners.Length;

                                // A one-corner path means both waypoints share a position.
                                if (numberOfCorners == 1) {
                                    finalPosition = pathCorners[0];
                                } else {
                                    float nearestDistance = float.MaxValue;

                                    // Picks the projection, onto any corner-to-corner line, that
                                    // lies closest to the sampled point. Example: segment
                                    // (0,0,0)-(10,0,0) and point (4,0,3) give dot 4, candidate
                                    // (4,0,0), distance 3.
                                    for (int i = 0; i < numberOfCorners - 1; i++) {
                                        Vector3 segmentPoint0 = pathCorners[i];
                                        Vector3 segmentPoint1 = pathCorners[i + 1];

                                        // Calculate direction from point of segment0 to segment1 end
                                        Vector3 dir = segmentPoint1 - segmentPoint0;
                                        // A zero-length segment normalizes to zero, so its
                                        // candidate is just that corner.
                                        dir.Normalize();

                                        // find pointToRefPoint in the direction axis
                                        Vector3 pointToRefPoint = pointToWarpTo - segmentPoint0;
                                        float dotProduct = Vector3.Dot(pointToRefPoint, dir);

                                        // deduce the point in the segment
                                        Vector3 candidatePoint = segmentPoint0 + (dir * dotProduct);
                                        float newDist = (candidatePoint - pointToWarpTo).magnitude;

                                        if (newDist < nearestDistance) {
                                            nearestDistance = newDist;
                                            finalPosition = candidatePoint;
                                        }
                                    }
                                }

                            }
                            // Last we should snap to nav mesh
                            if (NavMesh.CalculatePath(finalPosition, pointToWarpTo, NavMeshLayers.WalkableLayerMaskPreset, m_tempPath)) {
                                Vector3[] pathCorners = m_tempPath.corners;
                                int numberOfCorners = pathCorners.Length;
                                // The last corner of a path toward the sampled point is the point
                                // on the mesh reached from the route point, so the result ends up
                                // on the navmesh.
                                finalPosition = pathCorners[numberOfCorners - 1];
                            }
                        }
                    }
                }

                // The agent is warped too, so it and the entity agree on position.
                GameEntity.Position = finalPosition;
                (Entity as IUnityComponentCacheCarrier).UnityComponentCache.NavMeshAgent.Warp(GameEntity.Position);
            }

        }

        public override void Detach() {
            base.Detach();

            ResetFrameTargets();
            IsActive = true;

            if (Entity is IUnityComponentCacheCarrier carrier) {
                // Set before Destination below, whose setter computes the path with this mask.
                WalkableMask = CharacterHelper.GetAutoPassableNavMeshLayerMask((Character) Entity);

                NavMeshAgent navMeshAgent = carrier.UnityComponentCache.NavMeshAgent;

                if (navMeshAgent != null && navMeshAgent.enabled) {
                    // Additionnal handling of patrol character initialarization
                    // If the character is a patrol member - we should use the nearest point of its patrol, plus the path computed
                    // starting from that point
                    bool useSimpleSnapping = true;
                    if ((GameEntity is NpcCharacter charac)) {
                        Entities.Patrol patrol = charac.Patrol;
                        // Patrol members skip snapping and keep no copied agent path.
                        useSimpleSnapping = patrol == null || !PatrolHelper.Contains(patrol, charac.Id);
                    }

                    // Fix for navmeshagents that are not yet enabled and are not necessarily on a navmesh
                    if (useSimpleSnapping && NavigationHelper.CascadingSamplePosition(GameEntity.Position, out NavMeshHit hit, NavMeshLayers.WalkableLayerMaskPreset)) {
                        GameEntity.Position = hit.position;

                        if (navMeshAgent.hasPath) {
                            Speed = navMeshAgent.speed;
                            // Recomputed from the snapped position, so the surrogate continues the
                            // agent's trip.
                            Destination = navMeshAgent.destination;
                        }
                    }

                    // The agent's own path is dropped so only this component moves the character.
                    navMeshAgent.Stop();
                    navMeshAgent.ResetPath();
                }
            }
        }

        public override void DoTurnUpdate(int _deltaTurns) {
            if (HasPath) {
                Vector3 position = GameEntity.Position;
                float rotationXZ = GameEntity.Rotation.eulerAngles.y;

                bool isFrameTargetDirty = false;
                bool isTargetReached;

                // Because we no longer update every turn (we might have delta time larger than TimeSinceTurnUpdate), so we're limitting the distance to travel
                // in order to not overshoot. Should not be an issue, maybe the NpcAgent will be cut after 0.1s, but 0.1s is fine and even better, it removes that rubber banding appearance caused by agents
                // moving without inertia and updating more frequently further away.
                float timeSinceTurnUpdate = Mathf.Min(TimeSinceTurnUpdate, TurnUpdateIntervalTurns * 0.1f);
                // One update may pass several corners. Leftover time is carried through the ref
                // argument until a corner is not reached.
                do {
                    isTargetReached = Helper.InterpolatePosAndRotation(Speed, SteeringTarget, ref position, ref rotationXZ, ref timeSinceTurnUpdate);

                    if (isTargetReached) {
                        ++m_targetIndex;
                        if (m_targetIndex >= m_corners.Count) {
                            // We've reached the destination
                            ResetPath();
                            isFrameTargetDirty = true;
                            break;
                        }
                    } else {
                        // A partial move changes the frame target. Reaching the end also sets it
                        // to the final pose after ResetPath.
                        isFrameTargetDirty = true;
                    }
                } while (isTargetReached);

                if (isFrameTargetDirty) {
                    FrameTargetPosition = position;
                    FrameTargetRotationXZ = rotationXZ;
                }
            }

            // Recomputed every turn, so the interval follows the current path, distance bucket and
            // speed.
            CalcNumberTurnsBetweenUpdates();

            base.DoTurnUpdate(_deltaTurns);
        }

        public override void DoFrameUpdate(float _deltaTime) {
            if (IsFrameUpdateActive) {
                Vector3 position = GameEntity.Position;
                float rotationXZ = GameEntity.Rotation.eulerAngles.y;

                Helper.InterpolatePosAndRotation(Speed, FrameTargetPosition, FrameTargetRotationXZ, ref position, ref rotationXZ, ref _deltaTime);

                GameEntity.Position = position;
                GameEntity.Rotation = Quaternion.Euler(0.0f, rotationXZ, 0.0f);
            }

            base.DoFrameUpdate(_deltaTime);
        }

        private void CalcNumberTurnsBetweenUpdates() {
            if (HasPath) {
                // Example: DistanceBucket 1 and Speed 2 give (int)(6 + 60/2) = 36 turns. Faster or
                // nearer characters update more often.
                m_TurnUpdateIntervalTurns = (int) (DefaultIntervalTurnsFactor + GameEntity.DistanceBucket * MaxIntervalOffset / Speed);
            } else {
                // Idle characters update every 60 turns.
                m_TurnUpdateIntervalTurns = 60;
            }
        }

        private void ResetFrameTargets() {
            // Pins the targets to the current pose so frame updates do not pull the character
            // elsewhere.
            FrameTargetPosition = GameEntity.Position;
            FrameTargetRotationXZ = GameEntity.Rotation.eulerAngles.y;
        }
    }
}
