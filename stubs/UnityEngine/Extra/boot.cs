// Part of the Unity engine stand-in: members the network and start code (and, while main lacks it, part 005) need.
namespace UnityEngine
{
	public partial struct Bounds
	{
		public float SqrDistance(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude;
	}
}
