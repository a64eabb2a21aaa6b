/*
 * Registers a SpawnPoint entity for this mission node before activation and keeps its ID. In the
 * editor, a selected node shows a cyan wire sphere of radius 2 around it.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;

public class MissionSpawnPoint : MissionBase<MissionSpawnPointData>
{
    private EntityId m_entityID = EntityId.InvalidId;

    public EntityId EntityID
    {
        get { return m_entityID; }
    }

    public GameEntity GameEntity
    {
        get { return m_entityID.GameEntity; }
    }

    public void OnDrawGizmosSelected()
    {
        // The previous gizmo colour is saved and restored so other gizmo drawing is unaffected.
        var oldColor = Gizmos.color;
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, 2);
        Gizmos.color = oldColor;
    }
    public override void OnPreActivate()
    {
        var newEntity = Helpers.CreateEntity<SpawnPoint>(EntityTypes.EType.SpawnPoint);
        LogicMain.EntityManager.RegisterEntity(newEntity);
        m_entityID = newEntity.Id;
    }
}
