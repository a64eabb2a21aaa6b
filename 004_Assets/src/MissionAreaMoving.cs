/*
 * Defines a mission area that moves with a target spawn entity. A point is inside when it lies
 * within the data's radius of the target's current position, measured on the horizontal plane. The
 * target is resolved from the data's target ID after deserialization. It is cleared on
 * deactivation, or when the entity manager unregisters that entity, which also removes this area's
 * entry from the mission phase.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Network.Missions.Mission.Data;
using SolraDor.Utils;
using UnityEngine;

public class MissionAreaMoving : MissionAreaBase<MissionAreaMovingData>
{
	private IMissionSpawnEntity m_targetEntity;

	public IMissionSpawnEntity TargetEntity
	{
		get
		{
			return m_targetEntity;
		}
		// The unregister subscription moves with the target: it is removed for the old target and
		// added again only when the new value is non-null.
		internal set
		{
			if (m_targetEntity != null)
			{
				LogicMain.EntityManager.OnEntityUnregistered -= OnEntityUnregistered;
			}
			m_targetEntity = value;
			if (m_targetEntity != null)
			{
				LogicMain.EntityManager.OnEntityUnregistered += OnEntityUnregistered;
			}
		}
	}

	public override void OnDrawGizmosSelected()
	{
		if (TargetEntity == null)
		{
			return;
		}
		EntityId entityId = TargetEntity.EntityID;
		if (!entityId.IsValid)
		{
			return;
		}
		global::Assets.Scripts.Mission.Logic.Entities.GameEntity gameEntity = entityId.GameEntity;
		if (!(gameEntity == null))
		{
			Gizmos.DrawWireSphere(gameEntity.Position, Data.Radius);
		}
	}

	/// <summary>
	/// A missing target, an invalid ID, a missing entity or a dead character all count as outside.
	/// </summary>
	public override bool IsInside(Vector3 _checkPosition)
	{
		if (TargetEntity == null)
		{
			return false;
		}
		EntityId entityId = TargetEntity.EntityID;
		if (!entityId.IsValid)
		{
			return false;
		}
		global::Assets.Scripts.Mission.Logic.Entities.GameEntity gameEntity = entityId.GameEntity;
		if (gameEntity == null)
		{
			return false;
		}
		global::Assets.Scripts.Mission.Logic.Entities.Character character = gameEntity as global::Assets.Scripts.Mission.Logic.Entities.Character;
		if (character != null && CharacterHelper.GetIsDead(character))
		{
			return false;
		}
		// Height is ignored. Example: with radius 5, a target at (0,10,0) and a point at (3,0,4),
		// the flat offset is (-3,-4) with length 5, so the point is inside.
		Vector2 flatOffset = new Vector2(gameEntity.Position.x - _checkPosition.x, gameEntity.Position.z - _checkPosition.z);
		float magnitude = flatOffset.magnitude;
		return magnitude <= Data.Radius;
	}

	public override bool OnDeserialized()
	{
		if (!base.OnDeserialized())
		{
			return false;
		}
		// An ID that does not map to a spawn entity leaves TargetEntity null, but deserialization
		// still succeeds.
		IMissionBase missionObject = GetMissionObject(Data.Target);
		TargetEntity = missionObject as IMissionSpawnEntity;
		return true;
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		TargetEntity = null;
	}

	private void OnEntityUnregistered(IEntity sender)
	{
		// On a match, the target is cleared first, which also drops this subscription, and then
		// the area is removed from the phase.
		if (sender.Id == TargetEntity.EntityID)
		{
			TargetEntity = null;
			Singleton<global::Assets.Scripts.Mission.MissionManager>.Instance.Phase.RemoveMissionEntry(this);
		}
	}
}
