/*
 * Base for mission components that stand for a formation entity, exposed through an abstract
 * entity ID. It gathers waypoint children before activation. It can also record, once, the
 * entity's position together with the logic time.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;

public abstract class MissionFormationBase<TData> : MissionBase<TData>, IMissionBase, IMissionEntity, IMissionFormationBase where TData : MissionFormationBaseData, new()
{
	private int m_lastChildCount;

	private MissionWaypoint[] m_waypoints;

	public MissionWaypoint[] Waypoints
	{
		get
		{
			return m_waypoints;
		}
	}

	public abstract EntityId EntityID { get; protected set; }

	public GameEntity GameEntity
	{
		get
		{
			return EntityID.GameEntity;
		}
	}

	public UnityEngine.Vector3? LastKnownPosition { get; private set; }

	public float ReleaseTime { get; private set; }

	protected MissionFormationBase()
	{
		// Starts as the invalid ID until a derived class assigns a real one.
		EntityID = EntityId.InvalidId;
	}

	/// <summary>
	/// Only the first call records; later calls keep the first position and time. GameEntity must
	/// resolve when it is called.
	/// </summary>
	public void SetLastKnownPosition()
	{
		if (!LastKnownPosition.HasValue)
		{
			LastKnownPosition = GameEntity.Position;
			ReleaseTime = LogicMain.CurrentTime;
		}
	}

	public override void OnPreActivate()
	{
		// Waypoints are gathered before the base pre-activation runs.
		ScanForWaypoints();
		base.OnPreActivate();
	}

	public void ScanForWaypoints()
	{
		// Replaces the array with the waypoints found on this object and its children at call
		// time.
		m_waypoints = base.gameObject.GetComponentsInChildren<MissionWaypoint>();
	}

	public abstract void OnWaypointLoaded(MissionWaypointData _waypoint);

	public abstract void OnWaypointUnload(MissionWaypointData _waypoint);

	public void PlayInteractionSound()
	{
	}

	public void PlaySuccessfullInteractionSound()
	{
	}
}
