using UnityEngine;

namespace Assets.Scripts.Crowd
{
	/// <summary>
	/// A spot that draws or scares the crowd until EndTime: nodes within Radius take its dynamic weight,
	/// pedestrians within TriggerRadius play its reaction for TriggerDuration.
	/// </summary>
	public class CrowdHotspotData
	{
		public Vector3 Position;
		public float DynamicWeight;
		public float EndTime;
		public float Radius;
		public bool Flee;
		public float TriggerRadius;
		public float TriggerDuration;
		public Assets.Scripts.Animation.ReactionType TriggerReactionType;
	}
}
