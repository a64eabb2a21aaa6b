using Assets.Scripts.Animation;
using UnityEngine;

namespace Assets.Scripts.Crowd
{
	/// <summary>
	/// Estimates the push from the gap between expected and actual velocity and decides whether the
	/// player caused it. It then triggers one stumble or push reaction, with a cooldown.
	/// </summary>
	public class CrowdReactToPush : MonoBehaviour
	{
		[HideInInspector]
		public CrowdBehavior CrowdBehavior;

		[HideInInspector]
		public Animator Animator;

		public Vector3 ReactionDirection;
		public float ReactionStrength;
		public bool ReactionNoticeable;

		public static bool EnablePushReaction = true;

		public static bool OnlyReactToPlayerPush = true;

		public static float MaxDistanceFromPlayer = 1.5f;
		public static float MaxDistanceForBigReaction = .35f;

		public static float PlayerVelocityThreshold = .2f;
		/// <summary>
		/// Computed once when the class is initialised. Changing PlayerVelocityThreshold later does
		/// not update it.
		/// </summary>
		public static float PlayerVelocityThresholdSqr = PlayerVelocityThreshold*PlayerVelocityThreshold;
		public static float PlayerAdvancementFactor = 7;

		public static float Cooldown = 3; // Avoid spamming reaction.
		private float m_reactionMinTime = 0;

		public static float MinPushStrength = .15f;
		public static float SmallPushStrength = 1.0f;
		public static float MediumPushStrength = 1.5f;
		public static float BigPushStrength = 2.0f;

		public static float FallPushStrength = float.MaxValue;
		
		public static float MaxSpeedForSmallPush = 1;

		public static float MinPushVelocity = 0;
		public static float PushStrengthPow = 1;

		// _expectedVelocity is the calculated velocity to be performed now without push applied.
		// _actualVelocity is the velocity including the velocity the agent in translated by another force.
		public void ReactToPush(Vector3 _targetPosition, Vector3 _expectedVelocity, Vector3 _actualVelocity, Vector3 _facingDirection, float _desiredSpeed)
		{
			Animator animator = Animator;
			Vector3 n_actual_velocity = _actualVelocity.normalized;
			Vector3 n_expected_velocity = _expectedVelocity.normalized;
			
			float dot = Vector3.Dot(n_actual_velocity, n_expected_velocity);
			// The push is the part of the actual velocity not explained by the expected one. The
			// expected part is subtracted only as far as both point the same way. Expected (1,0,0)
			// and actual (1,0,1) give dot .71, minus (.29,0,1), strength about 1.04.
			Vector3 minus = _actualVelocity - _expectedVelocity * Mathf.Clamp01(dot);
			float pushStrength = Mathf.Max(0, minus.magnitude - MinPushVelocity);
			
			ReactionDirection = minus.normalized;
			
			bool reactionExpected = false;

			var playerEntity = LogicMain.PlayerEntity;
			// With OnlyReactToPlayerPush off or no player, reactionExpected stays false. No
			// reaction triggers and ReactionNoticeable is false.
			if (OnlyReactToPlayerPush && playerEntity != null)
			{
				Vector3 playerVelocity = playerEntity.UnityComponentCache.NavMeshAgent.velocity;
				
				// If the player is running on this agent, react. Essentially answers "is it the player pushing this agent?".
				if (playerVelocity.sqrMagnitude > PlayerVelocityThresholdSqr) 
				{
					// 7 represents the number of steps (updates) we wish to anticipate.
					Vector3 advancement = playerVelocity * CrowdBehavior.LocalDt * PlayerAdvancementFactor;
					// The player's position is projected ahead. Landing within
					// MaxDistanceFromPlayer of this agent's target counts as the player pushing.
					Vector3 playerHitPos = playerEntity.Position + advancement;
					Vector3 delta = _targetPosition - playerHitPos;
					float mag = delta.magnitude;
					reactionExpected = mag < MaxDistanceFromPlayer;
					
					// Normalize the power of the reaction based on the _target_ position vs player and player pos. 
					// The idea: reaction based on distance between our target and where it was intended for our target pos to go.
					if(mag < MaxDistanceForBigReaction && pushStrength < MediumPushStrength) {
						
						float factor = 1 - (mag / MaxDistanceForBigReaction); // 1..0
						
						pushStrength = Mathf.Lerp(MediumPushStrength, BigPushStrength, factor);
						// By construction the player will be 90% of the time at the right spot to push the crowd.
						ReactionDirection = (_targetPosition - playerHitPos).normalized;
						n_actual_velocity = ReactionDirection;
					}
				}
			}
			
			ReactionNoticeable = reactionExpected && pushStrength > MinPushStrength;

			// Branches run from strongest to weakest. The first that fires sets m_reactionMinTime,
			// which blocks the weaker ones in the same call, so at most one reaction starts per
			// call.
			if (reactionExpected && pushStrength >= SmallPushStrength && LogicMain.CurrentTime > m_reactionMinTime) 
			{
				// Normalize between each axis to flow towards.
				float scale = -Vector3.Dot(_facingDirection, n_actual_velocity);
				if(pushStrength >= FallPushStrength && LogicMain.CurrentTime > m_reactionMinTime) 
				{
					animator.SetCurrentReactionDirectionZ(scale);
					animator.SetCurrentReactionType(ReactionType.PushBack);
					animator.SetCurrentStopAction(true);
					
					m_reactionMinTime = LogicMain.CurrentTime + Cooldown;
				}
				
				if (pushStrength >= BigPushStrength && LogicMain.CurrentTime > m_reactionMinTime) {
					animator.SetCurrentReactionType(ReactionType.StumbleBackwardHeavy);
					animator.SetTargetDirection(scale > 0 ? AnimationController.Direction.North : AnimationController.Direction.South);
					m_reactionMinTime = LogicMain.CurrentTime + Cooldown;
				}
				
				if (pushStrength >= MediumPushStrength && LogicMain.CurrentTime > m_reactionMinTime) {
					animator.SetCurrentReactionType(ReactionType.StumbleBackwardLight);
					animator.SetTargetDirection(scale > 0 ? AnimationController.Direction.North : AnimationController.Direction.South);
					m_reactionMinTime = LogicMain.CurrentTime + Cooldown;
				}
				
				// Animator doesn't mix sideway and somewhat-upward transitions well, ugly result (Turning isn't supposed to be used like that).
				if (pushStrength >= SmallPushStrength && _desiredSpeed < MaxSpeedForSmallPush && LogicMain.CurrentTime > m_reactionMinTime) {
					animator.SetTargetDirection(AnimationHelper.DetermineDirection6Ways(_facingDirection, _actualVelocity));
					animator.SetCurrentReactionType(ReactionType.GetPushedByWalk);
					m_reactionMinTime = LogicMain.CurrentTime + Cooldown;
				}
				
				
			}
		}

		/// <summary>
		/// Starts a full cooldown, so no reaction triggers for Cooldown seconds.
		/// </summary>
		public void ResetDelay()
		{
			m_reactionMinTime = LogicMain.CurrentTime + Cooldown;
		}
	}
}
