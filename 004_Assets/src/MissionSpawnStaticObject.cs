/*
 * Spawns a static scenery object. OnPostRead applies the node's scale and resolves the type GUID
 * into a definition. CreateEntity builds the entity and its geometry, and PostSetupEntity links
 * them and turns highlighting off.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission;
using static Assets.Scripts.Mission.Definitions.EntityData;
using static Assets.Scripts.Mission.Definitions.StaticObjectData;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.Highlight;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Mission.Definitions;

public class MissionSpawnStaticObject : MissionSpawnEntity<MissionSpawnStaticObjectData>
{
    private IEntityDefinition m_entityDefinition;

    private GameObject m_geometryNode;

    [StaticObjectTypeGuid]
    public int Type;

    private ObjectType m_objectType;

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        transform.localScale = new Vector3(Data.Scale.x, Data.Scale.y, Data.Scale.z);

        // With no GUID the definition stays null, so CreateEntity later returns null and no entity
        // is spawned.
        if (Data.TypeGuid == null)
        {
            return;
        }

        var gameId = Main.Instance.GameDB.FindGameIdFromGuid(Data.TypeGuid);
        m_objectType = new ObjectType(gameId);
        m_entityDefinition = Singleton<StaticObjectData>.Instance.GetDefinition(m_objectType);

        Type = m_objectType.GameID.Guid;
    }

    protected override GameEntity CreateEntity()
    {
        if (m_entityDefinition == null)
        {
            return null;
        }

        var newEntity = Assets.Scripts.Mission.Logic.Helpers.CreateEntity<StaticObject>(m_entityDefinition.EntityType);
        newEntity.Definition.EntityDefinition = m_entityDefinition;

        // Geometry left from an earlier creation is destroyed before a new one is built.
        if (m_geometryNode != null)
        {
            GameObject.Destroy(m_geometryNode);
        }

        m_geometryNode = Database.ItemHelper.CreateItemOrEffectFromDB(newEntity.StaticObjectDefinition.Definition.StaticObjectGameID, null);

        // The entity already made is returned as null here, so the base class registers nothing
        // without geometry.
        if (m_geometryNode == null)
        {
            return null;
        }

        m_geometryNode.ParentTo(this);

        return newEntity;
    }

    protected override void PostSetupEntity(GameEntity _entity)
    {
        base.PostSetupEntity(_entity);
        // m_geometryNode is non-null here because CreateEntity returns null without it, and the
        // base class then skips this call.
        var wrapper = m_geometryNode.AddComponent<EntityWrapperComponent>();
        wrapper.Entity = _entity;
        _entity.Highlight.SetMode(EHighlightLayer.Base, ESelectionMode.Off);
    }
}
