using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion;
using SolraDor.Acier;
using UnityEngine;

/// <summary>
/// What the player's input would do at the next parkour opportunity: covers and patrols to join
/// first, then the acrobatics (links, jumps, rebounds) at the navmesh edge ahead. Start is where the
/// move begins (the edge), End where it leads; DistanceToStart is zero once the player is close
/// enough to start it.
/// </summary>
public class ParcourPrediction : MonoBehaviour
{
	public ParcourHelper.EEnvironmentInteraction Interaction { get; private set; }

	public eLinkType LinkType { get; private set; }

	public OffMeshLinkEntity Link { get; private set; }

	public GameObject Object { get; private set; }

	public Entity Entity { get; private set; }

	public Vector3 StartPosition { get; private set; }

	public Vector3 StartDirection { get; private set; }

	public Vector3 EndPosition { get; private set; }

	public Vector3 EndDirection { get; private set; }

	public Vector3 CurrentDirection { get; private set; }

	public float DistanceToStart { get; private set; }

	public bool HasInteraction
	{
		get { return Interaction != ParcourHelper.EEnvironmentInteraction.Invalid; }
	}

	public void Reset()
	{
		Interaction = ParcourHelper.EEnvironmentInteraction.Invalid;
		LinkType = default(eLinkType);
		Link = null;
		Object = null;
		Entity = null;
		StartPosition = EndPosition = Vector3.zero;
		StartDirection = EndDirection = CurrentDirection = Vector3.forward;
		DistanceToStart = float.MaxValue;
	}

	/// <summary>
	/// A jump the player aimed at directly: it starts where the player stands.
	/// </summary>
	public void SetJump(Vector3 _target, ParcourHelper.EEnvironmentInteraction _interaction)
	{
		NavMeshAgent agent = IconInterpreter.NavMeshAgent;
		Reset();
		if (agent == null)
		{
			return;
		}
		Vector3 position = agent.transform.position;
		Vector3 direction = _target - position;
		direction.y = 0f;
		Interaction = _interaction;
		StartPosition = position;
		EndPosition = _target;
		StartDirection = EndDirection = CurrentDirection = direction.sqrMagnitude > 0f ? direction.normalized : agent.transform.forward;
		DistanceToStart = 0f;
	}

	/// <summary>
	/// _direction is the unit input direction (zero for none); _preferredLength the jump length
	/// wanted, or -1 for any.
	/// </summary>
	public void UpdateParcourPrediction(Vector3 _direction, float _preferredLength)
	{
		NavMeshAgent agent = IconInterpreter.NavMeshAgent;
		Reset();
		if (agent == null || _direction.sqrMagnitude <= 0f)
		{
			return;
		}
		Vector3 position = agent.transform.position;
		Vector3 forward = _direction;
		forward.y = 0f;
		forward.Normalize();
		CurrentDirection = StartDirection = EndDirection = forward;

		Vector3 target = position;
		Entity entity = null;
		var cover = ParcourHelper.CheckCivilianCovers(IconInterpreter.Entity, agent, position, ref target, ref entity);
		if (cover != ParcourHelper.EEnvironmentInteraction.Invalid)
		{
			Interaction = cover;
			Entity = entity;
			StartPosition = EndPosition = target;
			DistanceToStart = Mathf.Max(0f, Vector3.Distance(position, target) - ParcourHelper.Acrobatics.JumpEdgeDistance);
			return;
		}

		eLinkType linkType;
		OffMeshLinkEntity link;
		Vector3 endPosition, endDirection;
		GameObject targetObject;
		var interaction = ParcourHelper.CheckAcrobatics(agent, position, forward, out linkType, out link, out endPosition, out endDirection, out targetObject, _preferredLength);
		if (interaction == ParcourHelper.EEnvironmentInteraction.Invalid)
		{
			return;
		}
		NavMeshHit edge = default(NavMeshHit);
		Vector3 start = NavigationHelper.SafeRaycast(position, position + forward * ParcourHelper.Acrobatics.EdgeDistance, ref edge, agent.areaMask) ? edge.position : position;
		Interaction = interaction;
		LinkType = linkType;
		Link = link;
		Object = targetObject;
		StartPosition = start;
		EndPosition = endPosition;
		EndDirection = endDirection;
		DistanceToStart = Mathf.Max(0f, Vector3.Distance(position, start) - ParcourHelper.Acrobatics.JumpEdgeDistance);
	}
}
