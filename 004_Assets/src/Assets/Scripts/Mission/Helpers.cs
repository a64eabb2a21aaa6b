/*
 * Static helpers for mission objects. Instantiate loads a prefab or builds a component host and
 * turns off shadow receiving on every renderer beneath it, with shadow casting set by a flag.
 * SetTransformAndActivate places an object and switches it on. Distance helpers measure between
 * objects or from the player, and a facing check tests whether an object is ahead of the player.
 * Animation-task extensions classify tasks as movement or parkour.
 */
using Assets.Scripts.Animation;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Mission
{
	public static class Helpers
	{
		/// <summary>
		/// Walks up _b's parents. It returns false when _a is _b itself or is not above it.
		/// </summary>
		private static bool IsAncestor(Transform _a, Transform _b)
		{
			while (_b.parent != null)
			{
				if (_a == _b.parent)
				{
					return true;
				}
				_b = _b.parent;
			}
			return false;
		}

		/// <summary>
		/// The name is copied from the loaded asset, so the instance does not carry Unity's
		/// "(Clone)" suffix.
		/// </summary>
		public static GameObject Instantiate(string _resource, bool _castShadow = false)
		{

			Object o = Resources.Load(_resource);
			GameObject g = Object.Instantiate(o) as GameObject;
			g.name = o.name;
			// Every renderer in the hierarchy gets shadow receiving turned off, and shadow casting
			// on only if requested.
			ApplyShadowRecieveAndCast(g, false, _castShadow);
			return g;
		}
		public static T Instantiate<T>(bool _castShadow = false) where T : MonoBehaviour
		{
			// The new object is named after T's full type name.
			var g = new GameObject(typeof (T).ToString());
			var c = g.AddComponent<T>();
			ApplyShadowRecieveAndCast(g, false, _castShadow);
			return c;

		}
		public static GameObject Instantiate(string _resource, string _name, bool _castShadow = false)
		{

			Object o = Resources.Load(_resource);
			GameObject g = Object.Instantiate(o) as GameObject;
			g.name = _name;
			ApplyShadowRecieveAndCast(g, false, _castShadow);
			return g;
		}

		private static void ApplyShadowRecieveAndCast(GameObject _go, bool _recieve, bool _cast)
		{
			Renderer[] renderers = _go.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers)
			{
				r.receiveShadows = _recieve;
				r.shadowCastingMode = _cast ? ShadowCastingMode.On : ShadowCastingMode.Off;
			}
		}

		/// <summary>
		/// Returns a rotation and does not apply it. Crossing the current right with the normal
		/// gives a forward perpendicular to the normal. For example, right (1,0,0) and normal
		/// (0,1,0) give forward (0,0,1), so the result is the identity.
		/// </summary>
		public static Quaternion AlignRotationTo(this GameObject _go, Vector3 _normal)
		{
			Vector3 newRight = Vector3.Cross(_go.transform.right, _normal);
			return Quaternion.LookRotation(newRight, _normal);
		}

		public static void SetTransformAndActivate(GameObject _go, Vector3 _position, Quaternion _rotation)
		{
			// The agent is switched off while the transform is set, and its earlier enabled state
			// is restored afterwards. An agent that started disabled stays disabled.
			var navAgent = _go.GetComponent<NavMeshAgent>();
			var isAgentActivated = false;
			if (navAgent != null)
			{
				isAgentActivated = navAgent.enabled;
				navAgent.enabled = false;
			}

			_go.transform.position = _position;
			_go.transform.rotation = _rotation;
			if (navAgent != null)
			{
				navAgent.enabled = isAgentActivated;
			}
			_go.SetActive(true);
		}

		public static float GetDistance(this GameObject _go1, GameObject _go2)
		{
			return (_go1.transform.position - _go2.transform.position).magnitude;
		}

		public static float GetPlaneDistance(this GameObject _go1, GameObject _go2)
		{
			return (_go1.transform.position - _go2.transform.position).LengthXZ();
		}

		/// <summary>
		/// With no player, this returns float.MaxValue, so range checks treat the object as out of
		/// reach.
		/// </summary>
		public static float GetDistanceFromPlayer(this GameObject _go)
		{
			if (LogicMain.Player == null)
			{
				return float.MaxValue;
			}
			return GetDistance(LogicMain.Player, _go);
		}

		public static float GetPlaneDistanceFromPlayer(this GameObject _go)
		{
			if (LogicMain.Player == null)
			{
				return float.MaxValue;
			}
			return GetPlaneDistance(LogicMain.Player, _go);
		}

		public static bool IsPlayerLookingAt(GameObject _go)
		{
			if (LogicMain.Player == null)
			{
				return false;
			}
			// The plane faces along the player's forward and passes through the player. The target
			// counts as looked at when it lies on the same side as a point one unit ahead.
			return new Plane(LogicMain.Player.transform.forward, LogicMain.Player.transform.position).SameSide(LogicMain.Player.transform.position + LogicMain.Player.transform.forward, _go.transform.position);
		}

		public static bool IsMovementTask(this AnimationTaskType _type)
		{
			switch (_type)
			{
				case AnimationTaskType.PlayerMoveTo:
				case AnimationTaskType.MoveTo:
					return true;
			}
			return false;
		}

		public static bool IsMovementTask(this IAnimationTask _task)
		{
			// A null task is not a movement task.
			return _task != null && IsMovementTask(_task.TaskType);
		}

		public static bool IsParkourTask(this IAnimationTask _task)
		{
			// True for any task that implements IParkourAnimation, and false for null.
			return (_task as IParkourAnimation) != null;
		}
	}
}
