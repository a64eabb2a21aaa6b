using UnityEngine;

namespace Assets.Scripts.Mission.Logic
{
	public static class Extensions
	{
		/// <summary>
		/// Yaw in degrees of the direction on the ground plane, as Quaternion.Euler(0, yaw, 0) takes it: +z is 0, +x is 90.
		/// </summary>
		public static float AngleZX(this Vector3 _direction)
		{
			return Mathf.Atan2(_direction.x, _direction.z) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Length of the path along its corners; 0 for a path with fewer than two corners.
		/// </summary>
		public static float CalculateLength(this NavMeshPath _path)
		{
			Vector3[] corners = _path.corners;
			float length = 0f;
			for (int i = 1; i < corners.Length; ++i)
				length += Vector3.Distance(corners[i - 1], corners[i]);
			return length;
		}
	}
}
