/*
 * Steps a patrol entity toward its current waypoint once per turn update and drives its formation
 * members along with it. DoTurnUpdate first runs UpdateMembers, which moves attached members
 * through PatrolHelper and feeds formation slot targets to the surrogates of unattached members.
 * It also records the smallest squared distance of any attached member from its slot and whether
 * any member has failed. CalculateSpeed then uses these values to set Speed before Helper moves
 * and turns the patrol. ReferenceSpeed must be set by the caller, because every computed speed
 * scales it.
 */
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;
using SolraDor;
using SolraDor.Utils.Extensions;
using SolraDor.Utils;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.AI.Formations;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;


namespace Assets.Scripts.Mission.Motion.WithoutAgent
{
    public class PatrolTargetApproacher
    {
        public const float DefaultAdvantageToMembers = 2f;
        public const float MinDotForVerticalWarp = 0.9f;
        private const float SpeedFactorTargetApproach = 0.5f;
        private const float SpeedFactorMemberDeviation = 0.25f;
        private const float NoSpeedDeviationThreshold = DefaultAdvantageToMembers - 0.02f; // -0.02f is just a number to get savely below that "upper threshold".

        /// <summary>
        /// Passed to every PatrolHelper call: attaching, attached members and the hiding spot
        /// entity.
        /// </summary>
        private readonly NavMeshPath m_dummyPath = new NavMeshPath();


        public PatrolTargetApproacher(Patrol _patrolEntity)
        {
            PatrolEntity = _patrolEntity;
        }

        public Patrol PatrolEntity { get; private set; }
        public IFormation Formation { get { return PatrolEntity.PatrolComponent.Formation; } }
        public float Speed { get; protected set; }
        public float ReferenceSpeed { get; set; }
        public float MinMemberDeviationSqr { get; private set; }


        /// <summary>
        /// _closeToTarget is true on a warp, or when Helper finds the patrol already within its
        /// threshold; _deltaTime comes back holding any frame time left over after reaching the
        /// waypoint.
        /// </summary>
        public void DoTurnUpdate(bool _speedBasedOnDistanceToWaypoint, bool _forcePathRecalculation, out bool _closeToTarget, out bool _hasAttachedMembers, ref float _deltaTime)
        {
            var patrol = PatrolEntity.PatrolComponent;
            var waypoint = patrol.CurrentWaypoint;
            var targetPos = waypoint.Position;
            var currentPos = PatrolEntity.Position;
            var currentRotationY = PatrolEntity.Rotation.eulerAngles.y;

            var dist = targetPos - currentPos;
            var hasAttachedMember = false;

            const float deviationBonus = DefaultAdvantageToMembers;

            // Warp targets, and waypoints whose direction is nearly vertical (absolute dot with up
            // above 0.9), are reached by teleporting, with no interpolation or speed update; a
            // zero distance normalizes to zero and never counts as vertical.
            if (waypoint.WarpTarget || Mathf.Abs(Vector3.Dot(Vector3.up, dist.normalized)) > MinDotForVerticalWarp)
            {
                PatrolEntity.Position = targetPos;
                _hasAttachedMembers = UpdateMembers(_forcePathRecalculation, out hasAttachedMember);
                _closeToTarget = true;
            }
            else
            {
                // Members are updated before CalculateSpeed so that it reads this turn's minimum
                // deviation and stuck flag.
                _hasAttachedMembers = UpdateMembers(_forcePathRecalculation, out hasAttachedMember);
                var distMagnitude = dist.magnitude;

                CalculateSpeed(distMagnitude, _hasAttachedMembers, _speedBasedOnDistanceToWaypoint, hasAttachedMember);
                _closeToTarget = Helper.InterpolatePosAndRotation(Speed, targetPos, ref currentPos, ref currentRotationY, ref _deltaTime);
                PatrolEntity.Position = currentPos;

                // distMagnitude is measured before this turn's move; within 2 units of a waypoint
                // with a nonzero idle time, the patrol takes the waypoint's facing instead of its
                // travel direction.
                if (distMagnitude < deviationBonus)
                {
                    if (!MathHelper.Approximately(waypoint.IdleTime, 0.0f))
                    {
                        currentRotationY = waypoint.Rotation.eulerAngles.y;
                    }
                }
            }

            // Only the yaw is kept; pitch and roll of the entity are dropped.
            PatrolEntity.Rotation = Quaternion.Euler(0f, currentRotationY, 0f);
        }

        private void UpdateFrameTarget(EntityId _entityId)
        {
            Vector3 targetPos;
            Formation.GetTargetWorldPosition(_entityId, out targetPos);

            // The cast assumes that every unattached formation member is an NpcCharacter.
            var npcCharacter = (NpcCharacter)_entityId.Entity;

            npcCharacter.NavAgentSurrogate.UpdateFrameTarget(targetPos, PatrolEntity.Rotation.eulerAngles.y, Speed);
        }

        /// <summary>
        /// Attaches a member to the patrol using the approacher stored in its formation member
        /// info.
        /// </summary>
        public void PerformMemberAttach(EntityId _id)
        {
            MemberInfo member;
            var success = PatrolEntity.PatrolComponent.Formation.GetMemberInfo(_id, out member);

			PatrolHelper.AttachPatrol(_id.TryGetEntity<NpcCharacter>(), m_dummyPath, member.m_targetApproacher);
        }

        private bool UpdateMembers(bool _forcePathRecalculation, out bool _aMemberIsStuck)
        {
            // Starting at float.MaxValue lets the first attached member set the minimum; with no
            // attached member it ends at 0.
            MinMemberDeviationSqr = float.MaxValue;

            var hasAttachedMembers = false;
            _aMemberIsStuck = false;

			var memberInfos = Formation.Entities;
			var memberInfoCount = memberInfos.Count;

			for (var index = 0; index < memberInfoCount; index++)
            {
				var member = memberInfos[index];
                var id = member.m_id;
                var npcCharacter = id.GameEntity as NpcCharacter;

                if (npcCharacter.IsAttached)
                {
                    hasAttachedMembers = true;

					Vector3 targetPos;
                    Formation.GetTargetWorldPosition(id, out targetPos);

					var posDelta = targetPos - npcCharacter.Position;
					var sqrMagnitude = posDelta.sqrMagnitude;

                    if (sqrMagnitude < MinMemberDeviationSqr)
                    {
                        MinMemberDeviationSqr = sqrMagnitude;
                    }

                    PatrolHelper.Patrol(npcCharacter, m_dummyPath, member.m_targetApproacher, _forcePathRecalculation, ref member.m_idling);

                    // A Failed approacher status marks the member as stuck, which makes
                    // CalculateSpeed fall back to ReferenceSpeed.
                    var memberIsStuck = member.m_targetApproacher.Status == TargetApproacher.EStatus.Failed;

                    _aMemberIsStuck |= memberIsStuck;
                }
                else
                {
                    UpdateFrameTarget(id);
                }
            }

            if (!hasAttachedMembers)
            {
                MinMemberDeviationSqr = 0.0f;
            }

            // The entity at a hiding spot is driven separately, with the patrol entity passed in,
            // whether or not any members are attached.
            if (Formation.EntityAtHidingSpot != EntityId.InvalidId)
            {
                var assassinAtHidingSpotMember = Formation.EntityAtHidingSpotInfo;
                var assassin = assassinAtHidingSpotMember.m_id.Entity as AssassinCharacter;
                
                PatrolHelper.Patrol(assassin, PatrolEntity, m_dummyPath, assassinAtHidingSpotMember.m_targetApproacher, ref assassinAtHidingSpotMember.m_idling);
            }

            return hasAttachedMembers;
        }

        private void CalculateSpeed(float _distMagnitude, bool _hasAttachedMembers, bool _speedBasedOnDistanceToWaypoint, bool _aMemberIsStuck)
        {
            // Order of priority: distance to the waypoint, then attached members that are not
            // stuck, then plain ReferenceSpeed.
            if (_speedBasedOnDistanceToWaypoint)
            {
                CalculateSpeedByDeviation(_distMagnitude, SpeedFactorTargetApproach);
            }
            else if (_hasAttachedMembers && !_aMemberIsStuck)
            {
                CalculateSpeedByMembers();
            }
            else
            {
                Speed = ReferenceSpeed;
            }
        }

        private void CalculateSpeedByMembers()
        {
            const float deviationBonus = DefaultAdvantageToMembers;

            // Example with TurnUpdateIntervalTurns 1: a nearest member 1 unit from its slot gives
            // deviation 2 - 1 = 1 and speed factor exp(0.25) ≈ 1.28; at 4.5 units, 2 - 4.5 clamps
            // to -2, which is at or below -1.98, so the patrol stops and waits.
            var minMemberDeviation = Mathf.Sqrt(MinMemberDeviationSqr);
            var upperThreshold = deviationBonus * PatrolEntity.PatrolComponent.TurnUpdateIntervalTurns;
            var deviation = Mathf.Clamp(upperThreshold - minMemberDeviation, -deviationBonus, deviationBonus);            

            if (deviation <= -NoSpeedDeviationThreshold)
            {
                Speed = 0.0f;
            }
            else
            {
                CalculateSpeedByDeviation(deviation, SpeedFactorMemberDeviation);
            }
        }

        public void CalculateSpeedByDeviation(float _deviation, float _distanceSpeedFactor)
        {
            // With factor 0.5 for waypoint approach, a deviation of 2 units gives exp(1) ≈ 2.72
            // times ReferenceSpeed, so speed grows with distance; a NaN factor fails the check and
            // leaves Speed unchanged.
            var speedFactor = Mathf.Exp(_distanceSpeedFactor *_deviation);

            if (speedFactor >= 0.0f)
            {
                Speed = ReferenceSpeed * speedFactor;
            }
        }       
    }
}
