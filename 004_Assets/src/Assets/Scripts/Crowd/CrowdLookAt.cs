using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.Core;
using static CrowdGraph;
using UnityEngine;

namespace Assets.Scripts.Crowd
{
	public class CrowdLookAt : MonoBehaviour
	{
		[HideInInspector]
		public Animator Animator;

		public float Weight = 0;

		public static bool EnableLookAt = true;
		public static float LookAtDamping = .3f;
		public static float LookAtHeight = 1.7f;
		public static float LookAtHeightOffsetFactor = .5f;
		public static float LookAtWeightPow = .5f;
		public static float LookAtPastDistance = 8;

		public Vector3 Target;
		
		public void OnDrawGizmosSelected()
		{
			if(Weight < float.Epsilon)
				return;
			Vector3 position = transform.position;
		}
		
		/// <summary>
		/// Weight toward the player is cos(angle between facing and player)^LookAtWeightPow, and
		/// zero behind the agent. With .5, a 60° angle gives about .71.
		/// </summary>
		public void LookAtPlayer(Vector3 _currentPosition, Vector3 _facingDirection, float _dt)
		{
			if (LogicMain.PlayerEntity == null)
				return;
			
			float targetWeight = 0;
			// Look at the player if possible.
			if(Crowd.Instance.IsPlayerNoticeable) {
				Vector3 playerPosition = LogicMain.PlayerEntity.Position;
				Vector3 delta = playerPosition - _currentPosition;
				// Only part of the height difference is kept, so the head tilts less than toward
				// the real player position.
				delta.y *= LookAtHeightOffsetFactor;
				Vector3 dir = delta.normalized;

				// We impose position where the agent will still be looking further away so that we get a smooth follow weight.
				Target = _currentPosition + Vector3.up * LookAtHeight + (delta + dir * LookAtPastDistance);
				float angleFactor = Vector3.Dot(dir, _facingDirection);
				targetWeight = angleFactor > 0 ? Mathf.Pow(Mathf.Clamp01(angleFactor), LookAtWeightPow) : 0;

				if(targetWeight > 0) {
					Animator.SetLookAtPosition(Target);
				}
			}

			if(Weight > 0 || targetWeight > 0) { // If weight is 0 and we wish to stay so, do nothing.
				Weight = Damping.Damp(Weight, targetWeight, LookAtDamping, _dt);
				
				// Below our thresholds we reset to 0 automatically.
				if (targetWeight < .025f && Weight < .025f) {
					Weight = 0; // optimization: resets to 0 after interpolated sufficiently close to 0.
				}
				
				Animator.SetLookAtWeight(Weight, .25f, .85f);
			}
		}
		
		/// <summary>
		/// Only writes to the animator when a weight is active, so repeated resets do nothing.
		/// </summary>
		public void ResetLookAt()
		{
			if (Weight > 0)
			{
				Weight = 0;
				Animator.SetLookAtWeight(0);
			}
		}
	}
}
