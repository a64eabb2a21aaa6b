using UnityEngine;

/// <summary>
/// Debug drawing the engine lacks: rays and wire cubes drawn as lines.
/// </summary>
public static class DebugUtil
{
	public static void DrawRay(Vector3 _start, Vector3 _direction, Color _color, float _duration = 0f)
	{
		Debug.DrawRay(_start, _direction, _color, _duration);
	}

	/// <summary>
	/// The twelve edges of the box of the given size around _center, kept for _duration seconds.
	/// </summary>
	public static void DrawCube(Vector3 _center, Vector3 _size, Color _color, float _duration)
	{
		Vector3 h = _size * 0.5f;
		for (int i = 0; i < 4; i++)
		{
			float x = (i & 1) == 0 ? -h.x : h.x;
			float z = (i & 2) == 0 ? -h.z : h.z;
			// Vertical edge, then the bottom and top edges along x and z from this corner.
			Debug.DrawLine(_center + new Vector3(x, -h.y, z), _center + new Vector3(x, h.y, z), _color, _duration);
			Debug.DrawLine(_center + new Vector3(x, -h.y, z), _center + new Vector3(-x, -h.y, z), _color, _duration);
			Debug.DrawLine(_center + new Vector3(x, h.y, z), _center + new Vector3(x, h.y, -z), _color, _duration);
		}
	}
}
