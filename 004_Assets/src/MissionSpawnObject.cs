/*
 * Spawns an interactable mission object from a type GUID in the node data. OnPostRead resolves the
 * GUID to an ObjectType, and OnDeserialized builds a hidden geometry node from that type's
 * resource. CreateEntity makes the entity, shows the geometry, and hangs a generic object prefab,
 * an optional chest highlight and an interaction-tagged collider under it. PostSetupEntity links
 * the geometry to the entity, adds a head icon whose interaction goes to the hotspot service, and
 * marks mimics as not relevant for interaction.
 */
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission;
using static Assets.Scripts.Mission.Definitions.InteractableObjectData;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.Highlight;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Network.Missions.Mission.Data;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

public class MissionSpawnObject : MissionSpawnEntity<MissionSpawnObjectData>
{
    [ObjectTypeGuid]
    public int Type;

    private GameObject m_geometryNode;

    public ObjectType ObjectType { get; private set; }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        // Type mirrors the resolved GUID on the component.
        ObjectType = new ObjectType(Main.Instance.GameDB.FindGameIdFromGuid(Data.TypeGuid));
        Type = ObjectType.GameID.Guid;
    }

    public override void PlaySuccessfullInteractionSound()
    {
        // Definitions that are not interactable-object definitions fall back to eMonster, which
        // reaches the default case, so only Chest plays a sound.
        switch (EntityID.Entity.Definition.EntityDefinition as IInteractableObjectDefinition != null ? (EntityID.Entity.Definition.EntityDefinition as IInteractableObjectDefinition).SubCategory : EObjectSubCategory.eMonster)
        {
            case EObjectSubCategory.Chest:
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_treasurechest_collectloot);
                break;

            default:
                break;
        }
    }

    public override void OnDeactivate()
    {
        // The base call runs first and unregisters the entity, and only then is the geometry
        // destroyed.
        base.OnDeactivate();
        if (m_geometryNode != null)
        {
            Destroy(m_geometryNode);
            m_geometryNode = null;
        }
    }

    protected override GameEntity CreateEntity()
    {
        IInteractableObjectDefinition entityDefinition = ObjectType.Definition;

        var newEntity = Assets.Scripts.Mission.Logic.Helpers.CreateEntity<InteractableMissionObject>(entityDefinition.EntityType);
        newEntity.Definition.EntityDefinition = entityDefinition;

        // Each early return still hands back the entity, so a missing geometry node, prefab or
        // collider leaves the object spawned without those visuals.
        if (m_geometryNode == null)
        {
            return newEntity;
        }

        m_geometryNode.SetActive(true);

        var prefab = Assets.Scripts.Mission.Helpers.Instantiate("Prefab_Object", false);
        if (prefab == null)
        {
            return newEntity;
        }

        prefab.ParentTo(m_geometryNode);
        prefab.SetActive(true);

        // Only chests whose category is Invalid_EObjectCategory get the highlight effect.
        if (entityDefinition.Category == EObjectCategory.Invalid_EObjectCategory && entityDefinition.SubCategory == EObjectSubCategory.Chest)
        {
            var effect = Database.ItemHelper.CreateItemOrEffectFromDB(Singleton<GlobalGameIDs>.Instance.m_effectChestHighlight, null);
            effect.ParentTo(prefab);
            effect.SetActive(true);
        }

        var selectionPrefab = prefab.FindChildByName("SelectionCollider");
        if (!selectionPrefab)
        {
            return newEntity;
        }

        // The tag and layer put the prefab's SelectionCollider child on the interactors layer.
        selectionPrefab.tag = "Interactable";
        selectionPrefab.layer = SharedBaseLib.System.Layers.InteractorsLayer;

        return newEntity;
    }

    protected override void PostSetupEntity(GameEntity _entity)
    {
        base.PostSetupEntity(_entity);
        var iobject = _entity as InteractableMissionObject;
        if (iobject == null)
        {
            return;
        }

        if (m_geometryNode != null)
        {
            // Lets code that starts from the geometry GameObject reach this entity.
            var wrapper = m_geometryNode.AddComponent<EntityWrapperComponent>();
            wrapper.Entity = iobject;
        }

        // Add Icon
        var icon = new ApproachEntityIcon();
        iobject.HeadIcon.IconAttachment = icon;
        icon.Visible = true;
        icon.Offset3D = new Vector3(0, 0f, 0f);
        icon.SetIcon(IconMaterial.InteractObject, 5);
        icon.SetInteractable(true, Handle);

        // Mimics are marked as not relevant for interaction; every other object is relevant.
        iobject.InteractableObjectStats.Set_bool(EStatType.Interaction_IsRelevant, !Data.IsMimic);

        iobject.Highlight.SetMode(EHighlightLayer.Base, ESelectionMode.Off);
    }

    /// <summary>
    /// Callback for the icon's interaction. The cast to EntityIcon throws if the attachment is
    /// another kind. Returns the hotspot service's result, or false when the icon's entity is not
    /// an InteractableMissionObject.
    /// </summary>
    private bool Handle(UnityEngine.NavMeshAgent _agent, IconAttachment _attachment)
    {
        var entityObject = ((EntityIcon)_attachment).HeadIcon.GameEntity as InteractableMissionObject;
        if (entityObject != null)
        {
            return Singleton<HotspotService>.Instance.Interact(PlayerHelper.Entity, entityObject.GameObject, _agent);
        }
        return false;
    }
    public override bool OnDeserialized()
    {
        if (!base.OnDeserialized())
        {
            return false;
        }

        // Built hidden here and shown in CreateEntity once the entity exists.
        m_geometryNode = Database.ItemHelper.CreateItemOrEffectFromDB(ObjectType.Definition.ResourceGameID, null);
        m_geometryNode.SetActive(false);

        return true;
    }
}
