using UnityEngine;

namespace Assets.Scripts.Crowd
{
	/// <summary>
	/// A place in the scene where pedestrians stop for a while: they are drawn in within the attract
	/// radius and angle, and idle on the idle radius, facing it.
	/// </summary>
	public class CrowdStation : MonoBehaviour
	{
		public float AttractRadius = 5f;
		public float AttractAngle = 180f;
		public float IdleRadius = 1f;
		public float IdleAngle = 90f;
		public int MaxCrowdOnStation = 3;
		public float AcceptChance = 1f;
		public float MinIdleDuration = 3f;
		public float MaxIdleDuration = 8f;

		[System.NonSerialized]
		public int CurrentCrowdOnStation;

		public Vector3 CachedPosition { get { return transform.position; } }

		public Quaternion CachedRotation { get { return transform.rotation; } }
	}
}
