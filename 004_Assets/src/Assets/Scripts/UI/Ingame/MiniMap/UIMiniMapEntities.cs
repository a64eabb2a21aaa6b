/*
 * Keeps one minimap icon for each tracked game entity and moves the icons every frame relative to
 * the player. OnMissionLoaded subscribes to entity-registration and map-icon-change events. Their
 * handlers create or remove MiniMapEntity records, and an NPC whose patrol has its own icon is
 * grouped under that patrol's single icon. Update converts world X/Z positions into
 * player-relative minimap offsets, clamps hiding spots to the rim, hides icons that are out of
 * range or fail their per-type condition, and sets rotation and position. OnMissionLoaded must run
 * before Update, because Update reads m_uiMapData, and OnMissionUnload unsubscribes and destroys
 * every icon.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Data;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using Assets.Scripts.Mission.UI;
using SolraDor.Utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI.Ingame.MiniMap
{
    public class UIMiniMapEntities
    {
        /// <summary>
        /// Fraction of the normalized map that spans the minimap, used as a zoom divisor: with 0.2,
        /// a map-normalized distance of 0.1 becomes an offset of 0.5, the minimap edge.
        /// </summary>
        private readonly float m_visibleSize;
        private GameObject m_goRoot;
        private UIMapData m_uiMapData;
        /// <summary>
        /// Each entry owns one icon GameObject parented under m_goRoot. Entries are keyed by the ID
        /// of their resolved GameEntity, and CreateMiniMapEntity reuses an existing entry rather
        /// than creating a second one.
        /// </summary>
        private readonly List<MiniMapEntity> m_entities = new List<MiniMapEntity>();
        private Object m_iconTemplet;

        public UIMiniMapEntities(GameObject _parent, Object _iconTemplet, float _visibleSize)
        {
            m_iconTemplet = _iconTemplet;
            m_visibleSize = _visibleSize;

            // All icon objects are created as children of this container, so they share the
            // parent's UI transform.
            m_goRoot = NGUITools.AddChild(_parent);
            m_goRoot.name = "Entities";
        }

        public void OnMissionLoaded(UIMapData _uiMapData)
        {
            m_uiMapData = _uiMapData;
            // From here on, registration and icon-change events drive every addition to and
            // removal from m_entities.
            Singleton<UiMain>.Instance.LogicInterface.AddListener<EntityRegisteredEvent>(OnEntityRegistered);
            Singleton<UiMain>.Instance.LogicInterface.AddListener<EntityMapIconChangedEvent>(OnEntityMapIconChanged);
        }

        public void OnMissionUnload()
        {
            Singleton<UiMain>.Instance.LogicInterface.RemoveListener<EntityRegisteredEvent>(OnEntityRegistered);
            Singleton<UiMain>.Instance.LogicInterface.RemoveListener<EntityMapIconChangedEvent>(OnEntityMapIconChanged);

            m_iconTemplet = null;
            m_goRoot = null;
            m_uiMapData = null;

            // Destroys each icon object before the list is cleared, so no icon stays in the scene
            // after unload.
            for (int i = 0; i < m_entities.Count; i++)
            {
                Object.Destroy(m_entities[i].Go);
            }
            m_entities.Clear();
        }

        /// <summary>
        /// _mapSize is the world size of the map, _playerPosition is the player's position
        /// normalized to the map, _bgSize is the minimap background size in UI units, and
        /// _cameraRotation is the Z rotation given to icons that do not follow their entity's
        /// heading.
        /// </summary>
        public void Update(ref Vector2 _mapSize, ref Vector2 _playerPosition, ref Vector2 _bgSize, float _bgRadius, float _cameraRotation)
        {
            int entityLength = m_entities.Count;
            for (int i = 0; i < entityLength; i++)
            {
                MiniMapEntity miniMapEntity = m_entities[i];
                GameEntity gameEntity = miniMapEntity.GameEntity;

                // Invalid entities are skipped without calling SetActive, so their icon keeps
                // whatever active state it had.
                if (!gameEntity.IsValid)
                {
                    continue;
                }

                Character characterGameEntity = gameEntity as Character;
                if (characterGameEntity != null)
                {
                    // Characters that are dead or whose id is invalid are hidden explicitly before
                    // any position work.
                    if (characterGameEntity.Id == EntityId.InvalidId || CharacterHelper.GetIsDead(characterGameEntity))
                    {
                        miniMapEntity.SetActive(false);
                        continue;
                    }
                }

                Vector3 position;

                Patrol patrol = gameEntity as Patrol;
                if (patrol != null)
                {
                    // For patrols, the icon follows the centre of the formation's current members,
                    // not a single transform.
                    position = patrol.PatrolComponent.Formation.CalcCurrentMemberCenter();
                }
                else if (gameEntity is StalkingZone)
                {
                    StalkingZone stalkingZone = gameEntity.As<StalkingZone>();
                    position = stalkingZone.StalkingZoneComponent.Center;
                }
                else
                {
                    position = gameEntity.Position;
                }

                // Calculate map position
                Vector2 uiPositionOffset = new Vector2(
                    (position.x - m_uiMapData.m_startPos.x) / _mapSize.x,
                    (position.z - m_uiMapData.m_startPos.y) / _mapSize.y);

                // Change the position from given Map.Size to Visible.Size
                uiPositionOffset.x = (uiPositionOffset.x - _playerPosition.x) / m_visibleSize;
                // Worked example: world x 150, m_startPos.x 100 and map width 200 give 0.25. With
                // the player at 0.2 and m_visibleSize 0.1, this becomes (0.25 - 0.2) / 0.1 = 0.5.
                // Because the value is later multiplied by _bgSize, 0.5 lands on half the
                // background, which is the edge.
                uiPositionOffset.y = (uiPositionOffset.y - _playerPosition.y) / m_visibleSize;

                // Check if POI is clamped
                bool isEntityClamped = IsEntityClamped(miniMapEntity);

                // A clamped icon beyond radius sqrt(0.24) ≈ 0.49 is pulled to radius 0.48, for
                // example (3, 4) becomes (0.288, 0.384). Since 0.48² = 0.2304 is below the 0.26
                // visibility limit, clamped icons always pass the range test that follows.
                if (isEntityClamped && uiPositionOffset.sqrMagnitude >= 0.24f)
                {
                    uiPositionOffset.Normalize();
                    uiPositionOffset *= 0.48f;
                }

                // Set visible only within a certain radius
                bool isVisible = uiPositionOffset.sqrMagnitude <= 0.26f;

                // The && short-circuits, so the per-type checks only run for icons that are inside
                // the visible circle (radius about 0.51).
                bool isVisibleByCondition = isVisible && IsVisibleByCondition(miniMapEntity);

                miniMapEntity.SetActive(isVisibleByCondition);

                if (!isVisibleByCondition)
                {
                    continue;
                }

                if (miniMapEntity.UpdateRotation)
                {
                    // Moving-cover and hide icons take the entity's world yaw, negated for the
                    // UI's Z axis, and ignore the camera rotation.
                    miniMapEntity.Transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -gameEntity.Rotation.eulerAngles.y);
                }
                else
                {
                    miniMapEntity.Transform.localRotation = Quaternion.Euler(0.0f, 0.0f, _cameraRotation);
                }

                // The normalized offset is scaled by the background size, so an offset of (0.5, 0)
                // sits at the right edge of the background.
                miniMapEntity.Transform.localPosition = new Vector3(uiPositionOffset.x * _bgSize.x, uiPositionOffset.y * _bgSize.y, 0.0f);
            }
        }

        /// <summary>
        /// True only for hideout objects and stalking zones, and only while the mission's
        /// ShowHidingSpots flag is set.
        /// </summary>
        private static bool IsEntityClamped(MiniMapEntity _miniMapEntity)
        {
            return (_miniMapEntity.Entity is HideoutObject || _miniMapEntity.Entity is StalkingZone) && Singleton<MissionManager>.Instance.ShowHidingSpots;
        }

        /// <summary>
        /// The first matching type decides the result, and any type not listed stays visible.
        /// Hiding spots are tested on Entity while the other cases use GameEntity, which for a
        /// grouped NPC is its patrol.
        /// </summary>
        private static bool IsVisibleByCondition(MiniMapEntity _miniMapEntity)
        {
            bool updateVisibility = true;

            if (_miniMapEntity.Entity is HideoutObject || _miniMapEntity.Entity is StalkingZone)
            {
                // Hiding spots appear once the player's alert level reaches Alerted, or at any
                // level while ShowHidingSpots is on.
                updateVisibility = Singleton<UiMain>.Instance.LogicInterface.PlayerAlertLevel >= EAlertLevel.Alerted
                    || Singleton<MissionManager>.Instance.ShowHidingSpots;
            }
            else if (_miniMapEntity.GameEntity is Codex)
            {
                Codex codex = (Codex)_miniMapEntity.GameEntity;
                updateVisibility = codex.CanInteract();
            }
            else if (_miniMapEntity.GameEntity is Patrol)
            {
                Patrol patrol = (Patrol)_miniMapEntity.GameEntity;
                updateVisibility = PatrolHelper.CanInteract(patrol);
            }
            else if (_miniMapEntity.GameEntity is StaticObject)
            {
                // Static objects are never drawn on the minimap, even though they can have an
                // entry.
                updateVisibility = false;
            }
            else if (_miniMapEntity.GameEntity is EnemyCharacter)
            {
                EnemyCharacter enemyCharacter = (EnemyCharacter)_miniMapEntity.GameEntity;
                updateVisibility = !EnemyHelper.GetIsInDisguise(enemyCharacter);
            }
            else if (_miniMapEntity.GameEntity is InteractionCharacter)
            {
                InteractionCharacter interactionCharacter = (InteractionCharacter)_miniMapEntity.GameEntity;
                updateVisibility = CharacterHelper.CanInteract(interactionCharacter);
            }
            else if (_miniMapEntity.GameEntity is InteractableMissionObject)
            {
                InteractableMissionObject interactableMissionObject = (InteractableMissionObject)_miniMapEntity.GameEntity;
                updateVisibility = interactableMissionObject.CanInteract();
            }

            return updateVisibility;
        }

        /// <summary>
        /// Only entities that are already tracked are handled. The id is first removed from its
        /// group, and if the new icon type is Invalid, the handler stops there. Otherwise
        /// CreateMiniMapEntity reads the icon type again from LogicInterface and either joins an
        /// existing entry or builds a new icon.
        /// </summary>
        private void OnEntityMapIconChanged(EntityMapIconChangedEvent _event)
        {
            if (GetMapEntityByEntityId(_event.Entity.Id) == null)
            {
                return;
            }

            if (RemoveEntityFromList(_event.Entity.Id) && _event.MapIconType == EMapIconType.Invalid_EMapIconType) return;

            MiniMapEntity miniMapEntity = CreateMiniMapEntity(_event.Entity.Id);

            // CreateMiniMapEntity can return an entry that is already in the list, so the Contains
            // check prevents a duplicate entry.
            if (miniMapEntity != null && !m_entities.Contains(miniMapEntity))
            {
                m_entities.Add(miniMapEntity);
            }
        }

        /// <summary>
        /// When an entity registers, invalid ids and ids without a GameEntity are ignored, and so
        /// are ids already in some group. When it unregisters, the id is removed from its group.
        /// </summary>
        private void OnEntityRegistered(EntityRegisteredEvent _event)
        {
            if (_event.Registered)
            {
                if (_event.EntityId == EntityId.InvalidId || _event.EntityId.GameEntity == null)
                {
                    return;
                }

                MiniMapEntity registeredMapEntity = GetMapEntityByEntityId(_event.EntityId);
                if (registeredMapEntity == null)
                {
                    MiniMapEntity miniMapEntity = CreateMiniMapEntity(_event.EntityId);
                    if (miniMapEntity != null && !m_entities.Contains(miniMapEntity))
                    {
                        m_entities.Add(miniMapEntity);
                    }
                }
            }
            else
            {
                RemoveEntityFromList(_event.EntityId);
            }
        }

        // Use the character's patrol if the patrol has a map icon
        private GameEntity GetGameEntityFromEntity(Entity _entity)
        {
            // Resolves to the NPC's patrol when that patrol has a valid icon, so every member of
            // the patrol resolves to the same GameEntity and shares one icon. Otherwise the
            // entity's own GameEntity is used.
            GameEntity gameEntity = null;

            NpcCharacter npcCharacter = _entity as NpcCharacter;
            if (npcCharacter != null)
            {
                if (npcCharacter.Patrol != null)
                {
                    EMapIconType mapIconType = Singleton<UiMain>.Instance.LogicInterface.GetMapIconType(npcCharacter.Patrol.Id);

                    if (mapIconType != EMapIconType.Invalid_EMapIconType)
                    {
                        gameEntity = npcCharacter.Patrol;
                    }
                }
            }

            return gameEntity == null ? _entity.Id.GameEntity : gameEntity;
        }

        /// <summary>
        /// The patrol's icon takes priority. Failing that, stalking zones always get the Hide icon,
        /// and any other entity uses the icon registered for its own id. For example, an NPC whose
        /// patrol icon is Invalid falls back to its own icon.
        /// </summary>
        private EMapIconType GetMapIconTypeFromEntity(IEntity _entity)
        {
            EMapIconType mapIconType = EMapIconType.Invalid_EMapIconType;

            EntityId entityId = _entity.Id;

            if (_entity is NpcCharacter)
            {
                NpcCharacter npcCharacter = _entity as NpcCharacter;
                if (npcCharacter.Patrol != null)
                {
                    // Check if the Character's Patrol needs to be added or not
                    mapIconType = Singleton<UiMain>.Instance.LogicInterface.GetMapIconType(npcCharacter.Patrol.Id);
                }
            }

            if (mapIconType == EMapIconType.Invalid_EMapIconType)
            {
                // Patrol Check failed, so do the normal procedure
                if (_entity.Type == EntityTypes.EType.StalkingZone)
                {
                    mapIconType = EMapIconType.Hide_EMapIconType;
                }
                else
                {
                    // If no type, check for EntityId
                    mapIconType = Singleton<UiMain>.Instance.LogicInterface.GetMapIconType(entityId);
                }
            }

            return mapIconType;
        }

        /// <summary>
        /// Returns null when the entity has no icon. Otherwise it returns either the existing entry
        /// for the resolved GameEntity (for example, a patrol's second NPC joins the first one's
        /// entry) or a new entry instantiated from the template. The caller is responsible for
        /// adding a new entry to m_entities.
        /// </summary>
        private MiniMapEntity CreateMiniMapEntity(EntityId _entityId)
        {
            Entity entity = _entityId.Entity;

            EMapIconType mapIconType = GetMapIconTypeFromEntity(entity);

            if (mapIconType == EMapIconType.Invalid_EMapIconType)
            {
                return null;
            }

            GameEntity gameEntity = GetGameEntityFromEntity(entity);

            MiniMapEntity miniMapEntity = null;
            for (int i = 0; i < m_entities.Count; i++)
            {
                // Matching on the resolved GameEntity id is what merges the members of a patrol
                // into one icon.
                if (gameEntity.Id == m_entities[i].ID)
                {
                    miniMapEntity = m_entities[i];
                    break;
                }
            }

            if (miniMapEntity == null)
            {
                GameObject go = NGUITools.AddChild(m_goRoot, (GameObject)m_iconTemplet);
                UISprite sprite = go.GetComponent<UISprite>();

                bool isPlayer = entity is PlayerCharacter;
                UIMiniMapUtil.SetSpriteByMapIconType(mapIconType, sprite, false, isPlayer);

                // Only moving-cover and hide icons are marked to follow their entity's heading in
                // Update.
                bool updateRotation = mapIconType == EMapIconType.MovingCover_EMapIconType || mapIconType == EMapIconType.Hide_EMapIconType;
                miniMapEntity = new MiniMapEntity(gameEntity.Id, entity, gameEntity, go, sprite.transform, updateRotation);
            }

            // The requested id joins the group in both cases, so GetMapEntityByEntityId can find
            // it later.
            miniMapEntity.GroupedEntityIds.Add(_entityId);

            return miniMapEntity;
        }

        /// <summary>
        /// Linear search through every entry's group, so the cost grows with the total number of
        /// grouped ids.
        /// </summary>
        private MiniMapEntity GetMapEntityByEntityId(EntityId _entityId)
        {
            for (int i = 0; i < m_entities.Count; i++)
            {
                MiniMapEntity child = m_entities[i];
                for (int j = 0; j < child.GroupedEntityIds.Count; j++)
                {
                    if (_entityId == child.GroupedEntityIds[j])
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        // true if entity can be added again to the list
        private bool RemoveEntityFromList(EntityId _entityId)
        {
            // Returns false when the id is not in any group.
            MiniMapEntity miniMapEntity = GetMapEntityByEntityId(_entityId);

            if (miniMapEntity != null)
            {
                bool canBeAdded = false;
                if (miniMapEntity.GroupedEntityIds.Count != 0)
                {
                    for (int i = 0; i < miniMapEntity.GroupedEntityIds.Count; i++)
                    {
                        if (_entityId == miniMapEntity.GroupedEntityIds[i])
                        {
                            miniMapEntity.GroupedEntityIds.Remove(_entityId);
                            canBeAdded = true;
                            break;
                        }
                    }
                }

                // Once the group is empty, the icon is destroyed and the entry removed. If members
                // remain and the removed id was the representative Entity, the first remaining
                // member takes its place. For example, with group [A, B] and Entity A, removing A
                // leaves [B] with Entity set to B's entity.
                if (miniMapEntity.GroupedEntityIds.Count == 0)
                {
                    Object.Destroy(miniMapEntity.Go);
                    m_entities.Remove(miniMapEntity);
                    canBeAdded = true;
                }
                else if (miniMapEntity.Entity.Id == _entityId)
                {
                    // Keeps Entity pointing at a grouped member, because the type checks and the
                    // frame-update demand use it.
                    miniMapEntity.Entity = miniMapEntity.GroupedEntityIds[0].Entity;
                }

                return canBeAdded;
            }
            return false;
        }

        /// <summary>
        /// One icon on the minimap. GameEntity is what is drawn, either a patrol or the entity
        /// itself, Entity is one representative member, and GroupedEntityIds holds every entity id
        /// that this icon stands for.
        /// </summary>
        private class MiniMapEntity
        {
            public EntityId ID;   // this id can only have at max. 1 related map icon

            public GameEntity GameEntity;

            public Entity Entity;

            public GameObject Go;
            public Transform Transform;

            public bool UpdateRotation;

            public readonly List<EntityId> GroupedEntityIds = new List<EntityId>();

            public MiniMapEntity(EntityId _id, Entity _entity, GameEntity _gameEntity, GameObject _go, Transform _transform, bool _updateRotation)
            {
                ID = _id;
                GameEntity = _gameEntity;
                Entity = _entity;
                Go = _go;
                Transform = _transform;
                UpdateRotation = _updateRotation;

                // Passes the icon's initial active state to
                // Helper.DemandNavAgentSurrogateFrameUpdate; SetActive then keeps that demand in
                // step with visibility.
                if (Go.activeSelf)
                {
                    DemandFrameUpdate(true);
                }
            }

            public void SetActive(bool _active)
            {
                // Acts only on a real change, so each demand call matches an actual show or hide
                // transition.
                if (Go.activeSelf != _active)
                {
                    Go.SetActive(_active);
                    DemandFrameUpdate(_active);
                }
            }

            private void DemandFrameUpdate(bool _demand)
            {
                Helper.DemandNavAgentSurrogateFrameUpdate(Entity, _demand);
            }

            public override string ToString()
            {
                return GameEntity.ToString();
            }
        }
    }
}
