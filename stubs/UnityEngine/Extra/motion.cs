// Part of the Unity engine stand-in: the Animator's root motion and OnAnimatorMove (for the game's animation layer, which moves characters by root motion).
namespace UnityEngine
{
	public sealed partial class NavMeshAgent
	{
		/// <summary>Stopped (Stop) until Resume or a new path.</summary>
		internal bool Halted => stopped;
	}

	public partial class Animator
	{
		static readonly int speedParameter = StringToHash("Speed");

		/// <summary>
		/// With no clips to read root motion from, the root walks toward the steering target of the
		/// NavMeshAgent on the same object, at the agent's velocity, or faster at the agent's speed scaled
		/// by the "Speed" parameter (when set; the game damps it, so the body walks on as a clip would),
		/// and turns toward it at the agent's angular speed. Then the object's
		/// behaviours get OnAnimatorMove; with none, root motion is applied when applyRootMotion is on.
		/// </summary>
		void MoveRoot(float dt)
		{
			deltaPosition = Vector3.zero;
			deltaRotation = Quaternion.identity;
			var agent = GetComponent<NavMeshAgent>();
			if (agent != null && agent.enabled && agent.hasPath && !agent.Halted)
			{
				Vector3 to = agent.steeringTarget - transform.position;
				float distance = to.magnitude;
				float factor = parameters.ContainsKey(speedParameter) ? GetFloat(speedParameter) : 1f;
				if (distance > 0f) deltaPosition = to / to.magnitude * Mathf.Min(distance, Mathf.Max(agent.velocity.magnitude, agent.speed * factor) * dt);
				Vector3 flat = new Vector3(to.x, 0f, to.z);
				if (flat.sqrMagnitude > 1E-06f)
					deltaRotation = Quaternion.Inverse(transform.rotation) * Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), agent.angularSpeed * dt);
			}
			bool handled = false;
			foreach (var b in GetComponents<MonoBehaviour>())
				if (b.enabled && Messages.Send(b, "OnAnimatorMove")) handled = true;
			if (!handled && applyRootMotion)
			{
				transform.position += deltaPosition;
				transform.rotation *= deltaRotation;
			}
		}
	}
}
