// Part of the Unity engine stand-in: navigation. The whole world is walkable and open: paths are straight lines and agents walk them at their speed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
	public enum OffMeshLinkType { LinkTypeManual, LinkTypeDropDown, LinkTypeJumpAcross }

	public partial struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public sealed partial class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public Vector3[] corners => (Vector3[])m_Corners.Clone();
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
	}

	public partial struct OffMeshLinkData
	{
		public bool valid { get; internal set; }
		public bool activated { get; internal set; }
		public Vector3 startPos { get; internal set; }
		public Vector3 endPos { get; internal set; }
		public OffMeshLink offMeshLink { get; internal set; }
	}

	public sealed partial class OffMeshLink : Component
	{
		public Transform startTransform { get; set; }
		public Transform endTransform { get; set; }
		public bool biDirectional { get; set; } = true;
		public bool activated { get; set; } = true;
		public bool occupied => false;
		public int area { get; set; }
		public void UpdatePositions() { }
	}

	public sealed partial class NavMeshObstacle : Behaviour
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
	}

	public static partial class NavMesh
	{
		public const int AllAreas = -1;
		static readonly List<string> areas = new List<string> { "Walkable", "Not Walkable", "Jump" };

		/// <summary>The area of that name; a name the game asks for first gets the next free area, as if the project settings held it.</summary>
		public static int GetAreaFromName(string areaName)
		{
			int i = areas.IndexOf(areaName);
			if (i >= 0) return i;
			if (areas.Count >= 32) return -1;
			areas.Add(areaName);
			return areas.Count - 1;
		}

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// maxDistance is ignored and the hit is always the source point itself, with only an
			// areaMask of 0 failing; Unity looks for the nearest NavMesh point within maxDistance
			// and fails if there is none.
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
			return areaMask != 0;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.m_Corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return areaMask != 0;
		}

		/// <summary>Nothing stands in the way: the ray reaches the target.</summary>
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
			return false;
		}

		/// <summary>The open world has no edge.</summary>
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.zero, distance = float.PositiveInfinity, mask = 1, hit = false };
			return false;
		}
	}

	public sealed partial class NavMeshAgent : Behaviour, EngineHost.ITicking
	{
		NavMeshPath m_Path = new NavMeshPath();
		int corner;
		bool stopped, placed;
		Vector3 m_Next;

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public int areaMask { get; set; } = -1;
		public int walkableMask { get => areaMask; set => areaMask = value; }
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool autoTraverseOffMeshLink { get; set; } = true;
		/// <summary>
		/// Off-mesh links are never entered here, unlike in Unity, where an agent on a link reports
		/// true.
		/// </summary>
		public bool isOnOffMeshLink => false;
		public OffMeshLinkData currentOffMeshLinkData => default(OffMeshLinkData);
		public OffMeshLinkData nextOffMeshLinkData => default(OffMeshLinkData);
		/// <summary>
		/// Paths are set at once, so this is always false; in Unity, SetDestination leaves it true
		/// until the path has been computed.
		/// </summary>
		public bool pathPending => false;
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity => hasPath && !stopped && !Arrived ? (steeringTarget - nextPosition).normalized * speed : Vector3.zero;

		public Vector3 nextPosition
		{
			get { if (!placed) { m_Next = transform.position; placed = true; } return m_Next; }
			set { m_Next = value; placed = true; }
		}
		public bool hasPath => m_Path.m_Corners.Length > 1;
		public NavMeshPath path { get => m_Path; set => SetPath(value); }
		public Vector3 destination
		{
			get => hasPath ? pathEndPosition : nextPosition;
			set => SetDestination(value);
		}
		public Vector3 pathEndPosition => hasPath ? m_Path.m_Corners[m_Path.m_Corners.Length - 1] : nextPosition;
		public Vector3 steeringTarget => hasPath ? m_Path.m_Corners[System.Math.Min(corner, m_Path.m_Corners.Length - 1)] : nextPosition;
		public float remainingDistance
		{
			get
			{
				if (!hasPath) return 0f;
				float d = Vector3.Distance(nextPosition, steeringTarget);
				for (int i = corner; i + 1 < m_Path.m_Corners.Length; i++) d += Vector3.Distance(m_Path.m_Corners[i], m_Path.m_Corners[i + 1]);
				return d;
			}
		}
		bool Arrived => remainingDistance <= Mathf.Max(stoppingDistance, 1E-04f);

		public bool SetDestination(Vector3 target)
		{
			var p = new NavMeshPath();
			NavMesh.CalculatePath(nextPosition, target, areaMask, p);
			return SetPath(p);
		}
		public bool SetPath(NavMeshPath p)
		{
			m_Path = new NavMeshPath { m_Corners = (Vector3[])p.m_Corners.Clone(), status = p.status };
			corner = m_Path.m_Corners.Length > 1 ? 1 : 0;
			stopped = false;
			return hasPath;
		}
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) => NavMesh.CalculatePath(nextPosition, targetPosition, areaMask, p);
		public void ResetPath() { m_Path = new NavMeshPath(); corner = 0; velocity = Vector3.zero; }
		public void Stop() => Stop(false);
		public void Stop(bool stopUpdates) { stopped = true; velocity = Vector3.zero; }
		public void Resume() => stopped = false;
		public bool Warp(Vector3 newPosition)
		{
			ResetPath();
			nextPosition = newPosition;
			transform.position = newPosition;
			return true;
		}
		public void Move(Vector3 offset) { nextPosition += offset; if (updatePosition) transform.position = nextPosition; }
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
		{
			Vector3 p = nextPosition;
			float left = maxDistance;
			for (int i = corner; hasPath && i < m_Path.m_Corners.Length; i++)
			{
				float d = Vector3.Distance(p, m_Path.m_Corners[i]);
				if (d >= left) { p = Vector3.MoveTowards(p, m_Path.m_Corners[i], left); left = 0f; break; }
				left -= d;
				p = m_Path.m_Corners[i];
			}
			hit = new NavMeshHit { position = p, normal = Vector3.up, distance = maxDistance - left, mask = 1, hit = false };
			return false;
		}
		public bool FindClosestEdge(out NavMeshHit hit) => NavMesh.FindClosestEdge(nextPosition, out hit, areaMask);
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) => NavMesh.Raycast(nextPosition, targetPosition, out hit, areaMask);

		void EngineHost.ITicking.Tick(float dt)
		{
			if (updatePosition || !placed) m_Next = transform.position;
			placed = true;
			if (!hasPath || stopped) { velocity = Vector3.zero; return; }
			float step = speed * dt;
			Vector3 p = m_Next;
			while (step > 0f && corner < m_Path.m_Corners.Length)
			{
				Vector3 target = m_Path.m_Corners[corner];
				float d = Vector3.Distance(p, target);
				if (corner == m_Path.m_Corners.Length - 1) d = Mathf.Max(0f, d - stoppingDistance);
				if (d > step) { p = Vector3.MoveTowards(p, target, step); step = 0f; break; }
				p = Vector3.MoveTowards(p, target, d);
				step -= d;
				if (corner == m_Path.m_Corners.Length - 1) break;
				corner++;
			}
			velocity = dt > 0f ? (p - m_Next) / dt : Vector3.zero;
			m_Next = p;
			if (updatePosition) transform.position = p;
			if (updateRotation && velocity.sqrMagnitude > 1E-06f)
			{
				Vector3 flat = new Vector3(velocity.x, 0f, velocity.z);
				if (flat.sqrMagnitude > 1E-06f) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
			}
		}
	}
}
