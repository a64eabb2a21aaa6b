using UnityEngine;

/// <summary>
/// Navmesh queries that hold where the plain ones fail: sampling searches ever wider around the
/// point, and a ray of no length is no query at all.
/// </summary>
public static class NavigationHelper
{
	/// <summary>
	/// Radii tried one after the other, from close to far.
	/// </summary>
	private static readonly float[] s_sampleRadii = { 0.25f, 1f, 4f, 16f };

	/// <summary>
	/// The nearest navmesh point within the first radius that finds one; false when none does.
	/// </summary>
	public static bool CascadingSamplePosition(Vector3 _position, out NavMeshHit _hit, int _areaMask = NavMesh.AllAreas)
	{
		for (int i = 0; i < s_sampleRadii.Length; i++)
		{
			if (NavMesh.SamplePosition(_position, out _hit, s_sampleRadii[i], _areaMask))
			{
				return true;
			}
		}
		_hit = default(NavMeshHit);
		return false;
	}

	/// <summary>
	/// True when the navmesh ray from _source to _target is cut; _hit then tells where. A ray
	/// between two equal points (or not numbers) is never cut.
	/// </summary>
	public static bool SafeRaycast(Vector3 _source, Vector3 _target, ref NavMeshHit _hit, int _areaMask = NavMesh.AllAreas)
	{
		Vector3 ray = _target - _source;
		float length = ray.sqrMagnitude;
		if (float.IsNaN(length) || float.IsInfinity(length) || length < 1E-08f)
		{
			_hit.position = _target;
			_hit.distance = 0f;
			return false;
		}
		return NavMesh.Raycast(_source, _target, out _hit, _areaMask);
	}
}
