/*
 * Spawns waves of NPC units on a timer, one wave per entry in Data.SpawnFrames. Each wave places
 * one unit at every spawn point and sends it to the wave's destination. FrameUpdateImpl uses
 * m_spawnFrameIndex as a cursor: the first call only starts the clock, and later calls spawn the
 * current frame once its Delay has passed since the previous wave, then advance. Each unit is a
 * new GameObject with a formation, an NPC spawn and two waypoints, all added to the current
 * mission phase. Spawned ids are kept with forced nav surrogate updates, which are released when
 * an entity unregisters or the objective deactivates.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using Assets.Scripts.Network.Missions.Mission.Data;
using AcierProtocol;
using Assets.Scripts.Engine.ExtensionMethods;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Enum = System.Enum;

/// <summary>
/// Objective: Spawn waves of units that walk to a destination
/// </summary>
public class ObjectiveSpawn : ObjectiveBase<ObjectiveSpawnData> {
	/// <summary>
	/// Seconds since the previous wave, or since the first counted frame. Reset to 0 after each
	/// spawn.
	/// </summary>
	private float                  m_elapsedTime;
	private MissionTarget          m_destination;
	/// <summary>
	/// -1 means not started, and the first frame update sets it to 0 without adding time. After
	/// that it equals the number of waves already spawned and selects CurrentFrame.
	/// </summary>
	private int                    m_spawnFrameIndex = -1;
	private List<MissionTarget>    m_spawnSpots      = new List<MissionTarget>();
	/// <summary>
	/// Ids of spawned units whose nav surrogate frame update was demanded and has not yet been
	/// released.
	/// </summary>
	private BBList<EntityId>       m_forcedUpdateUnits = new BBList<EntityId>();

	private ObjectiveSpawn() {}

	public override void FrameUpdateImpl() {
		base.FrameUpdateImpl();

		if(m_spawnFrameIndex < 0) {
			m_elapsedTime     = 0;
			m_spawnFrameIndex = 0;
			return;
		}

		// For example, with delays 5 and 10, the first wave spawns 5 seconds after the first
		// counted frame and the second 10 seconds after the first wave. Once the index passes the
		// last frame, nothing more spawns.
		m_elapsedTime += LogicMain.FrameTime;

		// The length check comes first, so CurrentFrame is never read past the end of the array.
		if(Data.SpawnFrames.Length > m_spawnFrameIndex && m_elapsedTime >= Data.SpawnFrames[m_spawnFrameIndex].Delay) {
			// spawn new entities
			SpawnWave();

			m_elapsedTime = 0;
			m_spawnFrameIndex++;
		}
	}

	private void SpawnWave() {
		// Spawn points and destination are read again for each wave from CurrentFrame, so each
		// wave can use its own spots. The index advances only after SpawnWave returns.
		m_spawnSpots        = ReadMissionEntities<MissionTarget>(CurrentFrame.SpawnPoints);
		m_destination       = ReadMissionEntity<MissionTarget>(CurrentFrame.DestinationSpot);

		for (var i = 0; i < m_spawnSpots.Count; i++) {
			var spawnSpot = m_spawnSpots[i];
			ConstructUnit(spawnSpot, i);
		}
	}

	private void ConstructUnit(MissionTarget _source, int _index) {
		// For example, the third spawn point of the first wave produces Wave_0_Unit_2.
		var go = new GameObject("Wave_" + m_spawnFrameIndex + "_Unit_" + _index);
		go.transform.parent   = transform;
		go.transform.position = _source.Position;
		var direction = (go.transform.position.To2D()-m_destination.transform.position.To2D()).normalized.To3D();
		go.transform.rotation = Quaternion.LookRotation(direction);

		var formation = go.AddComponent<MissionNpcFormation>();
		formation.Data.ActivateAtId              = Data.ActivateAtId;
		formation.Data.IterationDirection        = EFormationIterationDirection.Backward;
		formation.Data.IterationType             = EFormationIterationType.Circeling;
		formation.Data.Type                      = EPatrolType.Military;

		var spawn = go.AddComponent<MissionNpcSpawn>();
		spawn.Data.ActivateAtId                  = Data.ActivateAtId;
		spawn.Data.ClampMapIconOnBorder          = true;
		spawn.Data.MapIcon                       = Data.MapIcon;
		// The unit type comes from the current wave's Guid, so different waves can spawn different
		// units.
		spawn.Data.TypeGuid                      = CurrentFrame.Guid;
		// Tracked here so that UnregisterEntity can later release the forced surrogate update.
		m_forcedUpdateUnits.Add( spawn.EntityID );
		Helper.DemandNavAgentSurrogateFrameUpdate( spawn.EntityID,  true );

		// Both waypoints are parented to the unit's GameObject. The start waypoint uses the
		// default idle time of 0 and the destination uses -1.
		var start = CreateWaypoint(_source, go);
		var destination = CreateWaypoint(m_destination, go, -1);

		// All four components of the unit are handed to the current phase together.
		MissionManager.Instance.Phase.AddMissionEntries(spawn, formation, start, destination);
	}

	/// <summary>
	/// Every waypoint uses Walk as both minimum and maximum speed, no rotation, and waits for
	/// _duration.
	/// </summary>
	private MissionWaypoint CreateWaypoint(MissionTarget _source, GameObject _unit, int _duration = 0) {
		var go = new GameObject("Waypoint");
		go.transform.parent   = _unit.transform;
		go.transform.position = _source.Position;

		var waypoint = go.AddComponent<MissionWaypoint>();
		waypoint.Data.ActivateAtId               = Data.ActivateAtId;
		waypoint.Data.ActivationIterationStartType = ERouteIterationStart.Reset_ERouteIterationStart;
		waypoint.Data.ActivationIterationType    = EFormationIterationType.Circeling;
		waypoint.Data.IdleCategory               = ENpcIdleCategory.Wait;
		waypoint.Data.IdleTime                   = _duration;
		waypoint.Data.RotationType               = ERotationAtWaypoint.None;
		waypoint.Data.MinSpeed                   = EMovementSpeed.Walk;
		waypoint.Data.MaxSpeed                   = EMovementSpeed.Walk;

		return waypoint;
	}

	public override void OnActivate()
	{
		base.OnActivate();
		// Subscribed on activation, so units removed from the entity manager release their forced
		// update.
		LogicMain.EntityManager.OnEntityUnregistered += EntityUnregistered;
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();

		// Iterates backwards because UnregisterEntity removes each id from the list being walked.
		for (var i = m_forcedUpdateUnits.Count-1; i >= 0; --i)
		{
			UnregisterEntity(m_forcedUpdateUnits[i]);
		}
	}

	private void EntityUnregistered(IEntity _sender)
	{
		EntityId id = _sender.Id;
		UnregisterEntity(id);
	}

	private void UnregisterEntity(EntityId _entityId)
	{
		// Ids not spawned by this objective are ignored, and an id already released is not
		// released a second time.
		if (!m_forcedUpdateUnits.Remove(_entityId))
		{
			return;
		}

		Helper.DemandNavAgentSurrogateFrameUpdate(_entityId, false);

	}

	/// <summary>
	/// Valid only while m_spawnFrameIndex lies within SpawnFrames.
	/// </summary>
	private ObjectiveSpawnData.SpawnFrame CurrentFrame { get { return Data.SpawnFrames[m_spawnFrameIndex]; } }

    /// <summary>
    /// Starts fulfilled, and nothing in this class changes the result.
    /// </summary>
    protected override Mission.EObjectiveResult InitialResult
    {
        get{ return Mission.EObjectiveResult.Fulfilled; }
    }

    protected override bool InitialVisualSummaryState
    {
        get{ return true; }
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get{ return Mission.EProgressState.Fulfilled; }
    }

    public override string ToString()
    {
        return "Spawning waves: " + Data.SpawnFrames;
    }
}
