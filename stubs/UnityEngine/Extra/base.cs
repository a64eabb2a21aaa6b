// Part of the Unity engine stand-in: members parts 005/006 need (Bounds.SqrDistance, Vector4.normalized).
namespace UnityEngine
{
	public partial struct Bounds
	{
		public float SqrDistance(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude;
	}

	public partial struct Vector4
	{
		public Vector4 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1E-05f ? this / m : zero;
			}
		}
	}
}
