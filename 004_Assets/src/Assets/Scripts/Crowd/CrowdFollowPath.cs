/*
 * Moves a crowd agent along the NavMeshAgent's own path instead of the crowd graph. FollowPathInit
 * resumes the agent, resets stuck detection and avoidance priority, and sets base speed with a
 * stopping distance of 1. Each FollowPathUpdate then turns the agent toward desiredVelocity and
 * damps both TargetVelocity and the agent's velocity toward that direction at agent speed. It also
 * eases the animator speed.
 */
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

namespace Assets.Scripts.Crowd
{
	public class CrowdFollowPath : MonoBehaviour
	{
		[HideInInspector]
		public CrowdBehavior CrowdBehavior;
		
		public void FollowPathInit()
		{
			var agent = CrowdBehavior.Agent;
			agent.Resume();
			CrowdBehavior.CrowdDetectIsStuck.Reset(CrowdBehavior.Position);
			CrowdBehavior.RandomizeAvoidancePriority();
			agent.speed = CrowdBehavior.BaseSpeed;
			agent.stoppingDistance = 1;
		}
		
		public void OnDrawGizmosSelected()
		{
			NavMeshAgent agent = CrowdBehavior.Agent;
			if(agent.hasPath)
			{
				NavMeshPath path = agent.path;
				var corners = path.corners;
				var startPos = transform.position;
				for(int i = 0; i < corners.Length; ++i)
				{
					var endPos = corners[i];
					startPos = endPos;
				}
			}
		}
		
		public void FollowPathUpdate()
		{
			var animator = CrowdBehavior.Animator;
			var agent = CrowdBehavior.Agent;
			var dt = CrowdBehavior.LocalDt;

			var tmpTargetDirection = agent.desiredVelocity.normalized;
			// Rotation is left alone when there is no desired direction, since LookRotation needs
			// a non-zero vector.
			if(tmpTargetDirection.sqrMagnitude > float.Epsilon) {
				CrowdBehavior.TargetRotation = Quaternion.LookRotation(tmpTargetDirection);
			}
			
			CrowdBehavior.TargetVelocity = Vector3.Lerp(CrowdBehavior.TargetVelocity, tmpTargetDirection * agent.speed, Damping.CalculateFactor(CrowdSettings.VelocityDamping, 1, dt));
			agent.velocity = Vector3.Lerp(agent.velocity, tmpTargetDirection * agent.speed, Damping.CalculateFactor(CrowdSettings.VelocityDamping, 1, dt));
			
			float prevSpeed = animator.GetCurrentSpeed();
			float targetSpeed1 = Mathf.Min(agent.velocity.magnitude, agent.speed) / 6.27f;
			// The animator is updated only when its speed is more than .001 away from the target.
			if(Mathf.Abs(prevSpeed - targetSpeed1) > .001f) {
				animator.SetCurrentSpeed(Mathf.Lerp(prevSpeed, targetSpeed1, Damping.CalculateFactor(CrowdSettings.AnimatorSpeedDamping, 1, dt)));
			}
		}
	}
}
