using SolraDor.Acier;
using UnityEngine;

/// <summary>
/// Tells whether the player stands at a roof edge: high enough above the ground below, the navmesh
/// edge close by, and the input pointing out over it. RoofEdgeNormal is the edge's normal (pointing
/// back onto the roof).
/// </summary>
public class RoofEdgeDetection : MonoBehaviour
{
	public static float MinHeight = 3.0f;
	public static float MaxEdgeDistance = 1.0f;
	public static float MaxAngle = 60.0f;

	public bool AtRoofEdge { get; private set; }

	public Vector3 RoofEdgeNormal { get; private set; }

	public void Reset()
	{
		AtRoofEdge = false;
		RoofEdgeNormal = Vector3.forward;
	}

	/// <summary>
	/// _inputDirection is the unit direction the player pushes towards, or zero for no input.
	/// </summary>
	public void UpdateRoofEdgeDetection(Vector3 _inputDirection)
	{
		AtRoofEdge = false;
		NavMeshAgent agent = IconInterpreter.NavMeshAgent;
		if (agent == null || _inputDirection == Vector3.zero)
		{
			return;
		}
		Vector3 position = agent.transform.position;
		NavMeshHit edge;
		if (!NavMesh.FindClosestEdge(position, out edge, agent.areaMask) || edge.distance > MaxEdgeDistance)
		{
			return;
		}
		Vector3 normal = edge.normal;
		normal.y = 0f;
		if (normal.sqrMagnitude < 1E-06f)
		{
			return;
		}
		normal.Normalize();
		Vector3 input = _inputDirection;
		input.y = 0f;
		if (Vector3.Angle(input, -normal) > MaxAngle)
		{
			return;
		}
		// The ground below the far side of the edge must lie at least MinHeight down.
		RaycastHit ground;
		Vector3 beyond = edge.position - normal * 0.5f + Vector3.up * 0.5f;
		if (Physics.Raycast(beyond, Vector3.down, out ground, float.PositiveInfinity) && position.y - ground.point.y < MinHeight)
		{
			return;
		}
		RoofEdgeNormal = normal;
		AtRoofEdge = true;
	}
}
