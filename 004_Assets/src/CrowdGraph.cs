using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's crowd graph: nodes the pedestrians walk over, each with its neighbours and the flows
/// leaving it. The one instance is found in the scene, or made on its own object when there is none.
/// </summary>
public class CrowdGraph : MonoBehaviour
{
	private static CrowdGraph m_instance;

	/// <summary>
	/// A node of the graph: a round area with its neighbours (indices into CrowdNodes) and flows.
	/// </summary>
	public class CrowdNode
	{
		/// <summary>
		/// A direction pedestrians take when they leave the node, with its share of them.
		/// </summary>
		public class Flow
		{
			public Vector3 Direction;
			public double NormalizedWeight;
		}

		public Vector3 CenterPosition;
		public float Radius;
		public float NormalizedDensity = 1f;
		public float NormalizedArea = 1f;
		public float DynamicWeight;
		public List<int> Neighbors = new List<int>();
		public List<Flow> Flows = new List<Flow>();
	}

	public List<CrowdNode> CrowdNodes = new List<CrowdNode>();

	public static CrowdGraph Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<CrowdGraph>();
				if (m_instance == null)
				{
					m_instance = new GameObject("CrowdGraph").AddComponent<CrowdGraph>();
				}
			}
			return m_instance;
		}
	}

	/// <summary>
	/// The bounds of every node of the graph.
	/// </summary>
	public Bounds SceneBounds
	{
		get
		{
			if (CrowdNodes.Count == 0)
			{
				return new Bounds(transform.position, Vector3.zero);
			}
			var bounds = new Bounds(CrowdNodes[0].CenterPosition, Vector3.zero);
			for (int i = 0; i < CrowdNodes.Count; i++)
			{
				bounds.Encapsulate(new Bounds(CrowdNodes[i].CenterPosition, Vector3.one * (CrowdNodes[i].Radius * 2f)));
			}
			return bounds;
		}
	}

	/// <summary>
	/// Forgets the instance; the next access finds or makes a new one.
	/// </summary>
	public void Release()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	/// <summary>
	/// A path from the agent to the centre of a random node, or null when none can be reached.
	/// </summary>
	public NavMeshPath GetPathToRandomDestination(NavMeshAgent _agent)
	{
		if (CrowdNodes.Count == 0)
		{
			return null;
		}
		return GetPathTo(_agent, CrowdNodes[Random.Range(0, CrowdNodes.Count)].CenterPosition);
	}

	/// <summary>
	/// A path from the agent to a random enabled crowd station, or null when none can be reached.
	/// </summary>
	public NavMeshPath GetPathToRandomCrowdStation(NavMeshAgent _agent)
	{
		var stations = new List<Assets.Scripts.Crowd.CrowdStation>();
		foreach (var station in FindObjectsOfType<Assets.Scripts.Crowd.CrowdStation>())
		{
			if (station.enabled)
			{
				stations.Add(station);
			}
		}
		if (stations.Count == 0)
		{
			return null;
		}
		return GetPathTo(_agent, stations[Random.Range(0, stations.Count)].CachedPosition);
	}

	private static NavMeshPath GetPathTo(NavMeshAgent _agent, Vector3 _target)
	{
		var path = new NavMeshPath();
		if (!NavMesh.CalculatePath(_agent.transform.position, _target, _agent.areaMask, path) || path.status != NavMeshPathStatus.PathComplete)
		{
			return null;
		}
		return path;
	}
}
