/*
 * Keeps the registry of mission entities. It hands out slot-based ids, stores each entity in a
 * slot array for id lookup, sorts entities into per-type and filter buckets, and indexes game
 * entities in a dynamic octree for radius queries. Registering or unregistering an entity only
 * queues its id. DoHouseKeeping later applies the queued removals and then the queued additions,
 * so bucket contents and indices stay fixed between housekeeping calls. OnMissionLoad must run
 * before any game entity is registered or a radius query is made, because it creates the octree.
 * UpdateTurn keeps octree positions current for entities flagged dirty.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using SolraDor;
using SharedBaseLib.Core;
using SolraDor.Debug;
using SolraDor.Helpers;
using SolraDor.Utils.Extensions;
using UnityEngine;
using EType = Assets.Scripts.Mission.Logic.Entities.EntityTypes.EType;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Logic
{
    public class EntityManager
    {
        #region Member Variables

        /// <summary>
        /// Slots run from 1 to MaximumSize, and slot n is stored at index n - 1 of the slot arrays.
        /// </summary>
        public const uint MaximumSize = 2000u;

        // These are needed quite often, are therefore cached as member variables here
        private readonly BBList<IEntity> m_entityBucket;
        private readonly BBList<IEntity> m_updateableEntityBucket;
        private readonly BBList<IEntity> m_gameEntityBucket;

        private readonly BBList<IEntity> m_enemyCharacterBucket;
        private readonly BBList<IEntity> m_npcCharacterBucket;
        private readonly BBList<IEntity> m_awareInteractionCharacterBucket;
        private readonly BBList<IEntity> m_crowdCharacterBucket;

        /// <summary>
        /// One bucket per entity type. An entity goes into the bucket of every listed type it is an
        /// instance of, not just its most derived type.
        /// </summary>
        private readonly BBList<IEntity>[] m_buckets = new BBList<IEntity>[(int)EType.Count];

        /// <summary>
        /// Filter buckets are indexed by EEntityFilterType; with a single entry, only index 0 is
        /// valid.
        /// </summary>
        private readonly FilterInfo[] m_FilterInfos = new FilterInfo[1];

        /// <summary>
        /// Highest slot handed out so far; slots above it have never been used.
        /// </summary>
        private uint m_maximumId;

        /// <summary>
        /// Ids registered since the last DoHouseKeeping that are not yet in any bucket.
        /// </summary>
        private readonly BBList<EntityId> m_addList = new BBList<EntityId>();
        /// <summary>
        /// Ids unregistered since the last DoHouseKeeping. The set below makes a second
        /// UnregisterEntity for the same id do nothing until housekeeping clears it.
        /// </summary>
        private readonly BBList<EntityId> m_removeList = new BBList<EntityId>();
        private readonly BBHashSet<EntityId> m_removeSet = new BBHashSet<EntityId>();

        /// <summary>
        /// Slot-indexed lookup used by GetEntityId. An entity is held here from RegisterEntity
        /// until the DoHouseKeeping after its unregistration.
        /// </summary>
        private readonly IEntity[] m_entityAccess = new IEntity[MaximumSize];
        /// <summary>
        /// Per-slot reuse counter, incremented each time the slot is assigned; as a byte it wraps
        /// from 255 back to 0.
        /// </summary>
        public byte[] m_idUsage = new byte[MaximumSize];
        /// <summary>
        /// Slots released by DoHouseKeeping, reused oldest first before any new slot is opened.
        /// </summary>
        private BBList<uint> m_freeIds = new BBList<uint>();

        private readonly BBList<IEntityRemovedFromListHandler> m_EntityRemovedFromListHandlers = new BBList<IEntityRemovedFromListHandler>();

        /// <summary>
        /// Null until OnMissionLoad creates it.
        /// </summary>
        private OctreeDynamic m_Octree;

        // Used in collecting entities
        private BBList<BBList<IOctreeDynamicEntity>> m_collectTemp = new BBList<BBList<IOctreeDynamicEntity>>();
        #endregion

        #region Constructor

        public EntityManager()
        {
            for (var i = 0; i < (int)EType.Count; ++i)
            {
                m_buckets[i] = new BBList<IEntity>();
            }

            // The single filter collects updateable entities, and its bucket is cached below as
            // the updateable bucket.
            m_FilterInfos[0] = new FilterInfo(new UpdateableEntityFilter());

            m_entityBucket = m_buckets[(int)EType.Entity];
            m_updateableEntityBucket = m_FilterInfos[0].Bucket;
            m_gameEntityBucket = m_buckets[(int)EType.GameEntity];

            m_npcCharacterBucket = m_buckets[(int)EType.NpcCharacter];
            m_enemyCharacterBucket = m_buckets[(int)EType.EnemyCharacter];
            m_awareInteractionCharacterBucket = m_buckets[(int)EType.AwareInteractionCharacter];
            m_crowdCharacterBucket = m_buckets[(int)EType.CrowdCharacter];
        }
        #endregion

        #region Events and Delegates
        public delegate void EntityRegistrationDelegate(IEntity sender);
        public event EntityRegistrationDelegate OnEntityRegistered;
        public event EntityRegistrationDelegate OnEntityInitialized;
        public event EntityRegistrationDelegate OnEntityUnregistered;

        /// <summary>
        /// The handler is copied to a local first so the null check and the call see the same
        /// delegate.
        /// </summary>
        private void InvokeOnEntityRegistered(IEntity entity)
        {
            var handler = OnEntityRegistered;
            if (handler != null)
                handler(entity);
        }

        /// <summary>
        /// Internal so other classes in the assembly can raise it; this class never calls it.
        /// </summary>
        internal void InvokeOnEntityInitialized(IEntity entity)
        {
            var handler = OnEntityInitialized;
            if (handler != null)
                handler(entity);
        }

        private void InvokeOnEntityUnregistered(IEntity entity)
        {
            var handler = OnEntityUnregistered;
            if (handler != null)
                handler(entity);
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Retrieves an entity from the manager
        /// </summary>
        /// <typeparam name="T">The entity type to retrieve</typeparam>
        /// <param name="_type"> The EntityType of the entity to retrieve</param>
        /// <param name="_index">Index in the entity buckets of the entity to retrieve</param>
        /// <returns>An entity</returns>
        public T GetEntity<T>(EType _type, int _index) where T : IEntity
        {
            // Throws an invalid cast exception if the stored entity is not a T; _index must be
            // below GetEntityCount(_type).
            return (T) m_buckets[(int) _type][_index];
        }
        public int GetEntityCount(EType _type)
        {
            return m_buckets[(int)_type].Count;
        }

        public IEnumerable<T> CollectEntitiesInRadius<T>(Vector3 _center, float _radius)  where T : GameEntity
        {
           return CollectEntitiesInRadius<T>(_center, _radius, null);
        }

        /// <summary>
        /// Runs lazily, so nothing happens until the result is enumerated. The octree supplies
        /// candidates near the center, and each is then checked exactly against the squared radius.
        /// For example, radius 3 gives 9, so an entity at squared distance 8 is returned and one at
        /// 10 is not.
        /// </summary>
        public IEnumerable<T> CollectEntitiesInRadius<T>(Vector3 _center, float _radius, Predicate<T> _filter) where T : GameEntity
        {
            float sqrRadius = _radius * _radius;
            
            BBList<IOctreeDynamicEntity> collectList = null;
            
            // Reuses the last pooled list if there is one. The list goes back to the pool only
            // when enumeration runs to the end, so an enumeration stopped early leaves the pool
            // one list short and a new list is made next time.
            if (m_collectTemp.Count > 0)
            {
                collectList = m_collectTemp[m_collectTemp.Count - 1];

                m_collectTemp.RemoveAt(m_collectTemp.Count - 1);

                collectList.ClearIfNotEmpty();
            }
            else
            {
                collectList = new BBList<IOctreeDynamicEntity>();
            }

            m_Octree.GetObjects(collectList, _center, _radius);

            for (int i = 0; i < collectList.Count; i++)
            {
                // Candidates that are not a T, or whose id has been invalidated, are skipped.
                T entity = ((collectList[i] as SpacialEntity).GameEntity) as T;

                if(entity == null || entity.Id == EntityId.InvalidId)
                    continue;

                var distanceSqr = entity.Position.DistanceSquared(_center);

                if (distanceSqr <= sqrRadius)
                {
                   if (_filter == null)
                   {
                      yield return entity;
                      continue;
                   }
                   if (_filter(entity))
                       yield return entity;
                }
            }
            m_collectTemp.Add(collectList);
        }

        /// <summary>
        /// Scans one type bucket linearly instead of using the octree, so it sees only entities
        /// already placed in buckets by DoHouseKeeping. Items that are not a T are skipped.
        /// </summary>
        public IEnumerable<T> CollectEntitiesInRadius<T>(EType _type, Vector3 _center, float _radius) where T : IPositionEntity
        {
            var sqrRadius = _radius * _radius;

            int bucketCount = m_buckets[(int)_type].Count;

            for (int i = 0; i < bucketCount; i++)
            {
                IEntity item = m_buckets[(int)_type][i];
                if(!(item is T))
                    continue;
                T entity = (T)item;
                var distanceSqr = entity.Position.DistanceSquared(_center);

                if(distanceSqr <= sqrRadius)
                    yield return entity;
            }
        }

		/// <summary>
		/// Gets the entity identifier from slot and usage counter
		/// </summary>
		/// <returns>the entity id if found invalid entityId if not</returns>
		public EntityId GetEntityId(uint _slot, byte _usageCounter)
		{
			// Slot == 0 means invalid slot
			if (_slot == 0u)
				return EntityId.InvalidId;
			// The usage counter check rejects stale handles. If slot 5 was given out with counter
			// 1, freed, and given out again with counter 2, a lookup with (5, 1) returns
			// InvalidId. A slot above MaximumSize throws an index exception here.
			var entity = m_entityAccess[_slot - 1];
			// Then look if slot as an entity
			if (entity == null)
				return EntityId.InvalidId;
			// Then look if the entity has same usage counter as the one you are trying to access.
			if (entity.Id.UsageCounter == _usageCounter)
				return entity.Id;
			return EntityId.InvalidId;
		}

        public EntityId GetEntityId(uint _id)
        {
            byte usageCount;
            // Splits the packed id into its slot and usage counter, then applies the same checks
            // as the overload above.
            uint slot = EntityId.Dismantle(_id, out usageCount);
            return GetEntityId(slot, usageCount);
        }
        /// <summary>
        /// Indices follow the Entity bucket, which holds only entities added by DoHouseKeeping.
        /// </summary>
        public IEntity GetEntity(int _index)
        {
            return m_entityBucket[_index];
        }

        /// <summary>
        /// This bucket is filled by the updateable filter rather than by type.
        /// </summary>
        public IEntity GetUpdateableEntity(int _index)
        {
            return m_updateableEntityBucket[_index];
        }

        public int EntityCount
        {
            get { return m_entityBucket.Count; }
        }
        
        public int UpdateableEntityCount
        {
            get { return m_updateableEntityBucket.Count; }
        }

        /// <summary>
        /// The cast holds because DoOnBuckets puts only NpcCharacter instances into this bucket.
        /// </summary>
        public NpcCharacter GetNpcCharacter(int _index)
        {
            return (NpcCharacter) m_npcCharacterBucket[_index];
        }

        public int NpcCharacterCount
        {
            get
            {
                return m_npcCharacterBucket.Count;
            }
        }       

        public EnemyCharacter GetEnemyCharacter(int _index)
        {
            return (EnemyCharacter) m_enemyCharacterBucket[_index];
        }

        public int EnemyCharacterCount
        {
            get
            {
                return m_enemyCharacterBucket.Count;
            }
        }

        public AwareInteractionCharacter GetAwareInteractionCharacter(int _index)
        {
            return (AwareInteractionCharacter) m_awareInteractionCharacterBucket[_index];
        }

        public int AwareInteractionCharacterCount
        {
            get
            {
                return m_awareInteractionCharacterBucket.Count;
            }
        }

        public CrowdCharacter GetCrowdCharacter(int _index)
        {
            return (CrowdCharacter)m_crowdCharacterBucket[_index];
        }

        public int CrowdCharacterCount
        {
            get
            {
                return m_crowdCharacterBucket.Count;
            }
        }

        public GameEntity GetGameEntity(int _index)
        {
            return (GameEntity) m_gameEntityBucket[_index];
        }

        public int GameEntityCount
        {
            get { return m_gameEntityBucket.Count; }
        }

        /// <summary>
        /// _filterType indexes m_FilterInfos directly, so only values below its length are valid.
        /// </summary>
        public T GetEntity<T>(EEntityFilterType _filterType, int _index) where T : IEntity
        {
            return (T)m_FilterInfos[(int) _filterType].Bucket[_index];
        }

        public int GetEntityCount(EEntityFilterType _filterType)
        {
            return m_FilterInfos[(int)_filterType].Bucket.Count;
        }

        /// <summary>
        /// Duplicate handlers are ignored, so each handler is notified once per removal.
        /// </summary>
        public void RegisterHandler(IEntityRemovedFromListHandler _handler)
        {
            if(!m_EntityRemovedFromListHandlers.Contains(_handler))
                m_EntityRemovedFromListHandlers.Add(_handler);
        }

        /// <summary>
        /// Registers an entity
        /// </summary>
        public void RegisterEntity(Entity _entity)
        {
            Profiling.Start("EntityManager::RegisterEntity()");
            // Assigns a slot and usage counter. The entity can be found by id at once, but it
            // joins the buckets only at the next DoHouseKeeping.
            _entity.Id = CreateEntityId(_entity);
            m_entityAccess[_entity.Id.Slot - 1] = _entity;

            m_addList.Add(_entity.Id);
            // OnRegistered runs before the entity is in any bucket.
            _entity.OnRegistered();

            
            var ge = _entity as GameEntity;

            if (ge != null)
            {
                // Game entities go into the octree immediately, so radius queries can find them
                // before housekeeping.
                m_Octree.Add(ge.SpacialEntity);
            }



            Profiling.Stop();
        }

        public void UnregisterEntity(Entity _entity)
        {
            // Invalid ids, and ids already queued for removal this turn, are ignored.
            if(!_entity.Id.IsValid || m_removeSet.Contains(_entity.Id))
                return;

            m_removeSet.Add(_entity.Id);

            // Entity callbacks and events run while the id is still valid; the id is invalidated
            // only at the end.
            _entity.OnUnregistered();

            m_removeList.Add(_entity.Id);
            _entity.InvokeOnEntityUnregistered();
            var ge = _entity as GameEntity;
            if (ge != null)
            {
                // The entity leaves the octree at once, while its bucket removal waits for
                // DoHouseKeeping.
                m_Octree.Remove(ge.SpacialEntity);
            }
            InvokeOnEntityUnregistered(_entity);
            _entity.Id.Invalidate();
            _entity.Id = EntityId.InvalidId;

        }

        public void UnregisterEntities()
        {
            // UnregisterEntity itself does not touch the buckets, so EntityCount and the indices
            // stay fixed through this loop. Only entities already in the Entity bucket are
            // visited.
            for (int index = 0; index < EntityCount; ++index)
            {
                Entity entity = (Entity) GetEntity(index);

                if (entity.Id.IsValid)
                {
                    UnregisterEntity(entity);
                }
            }

        }

        public void DoHouseKeeping()
        {
            Profiling.Start("EntityManager.DoHouseKeeping()");
            // Removals are applied before additions. An entity registered and unregistered in the
            // same turn is therefore just dropped from the add list: it never enters the buckets,
            // and no removal handler hears of it.
            for (int i = 0; i < m_removeList.Count; ++i)
            {
                var eId = m_removeList[i];
                var slot = eId.Slot;

                var entity = m_entityAccess[slot - 1];
                if (!m_addList.Remove(eId))
                {
                    // Handlers are told the entity's index in the Entity bucket before it is
                    // removed, so that index still points at it.
                    DoIfIsOnBucket<Entity>(entity, EType.Entity, list => OnEntityRemovedFromList(entity, list.IndexOf(entity)));
                    RemoveFromBuckets(entity);

                }

                m_entityAccess[slot - 1] = null;
                // The slot becomes free only here, so it cannot be reused while the old entity is
                // still in the buckets.
                m_freeIds.Add(slot);

            }
            m_removeList.ClearIfNotEmpty();
            // Clearing the set lets later unregistrations of ids on reused slots go through.
            m_removeSet.Clear();

            for (int i = 0; i < m_addList.Count; ++i)
            {
                // Once removals are done, pending entities enter their buckets and their
                // registration events fire.
                AddToBuckets(m_entityAccess[m_addList[i].Slot - 1]);
            }

            m_addList.ClearIfNotEmpty();
            Profiling.Stop();
        }

        public void UpdateTurn()
        {
            Profiling.Start("Update spacial index");
            for (int i = 0; i < GameEntityCount; i++)
            {
                GameEntity entity = GetGameEntity(i);

                // Inactive entities, and those unregistered this turn, keep their octree position
                // unchanged until they are active and dirty again.
                if (!entity.IsActive || entity.Id == EntityId.InvalidId)
                    continue;

                SpacialEntity spacial = entity.SpacialEntity;

                // Only entries flagged dirty are moved in the octree. The flag is cleared
                // afterwards, so later turns skip the entry until it changes again.
                if (spacial.IsDirty)
                {
                    m_Octree.Update(spacial);
                    spacial.IsDirty = false;
                }
            }
            Profiling.Stop();
        }

        public void OnMissionLoad()
        {
            // The octree size is the length of the scene bounds' diagonal plus 5, centered on the
            // bounds. For example, a size of (30, 4, 40) gives 50, so 55. A new octree starts
            // empty, replacing any earlier one.
            Bounds sceneBounds = SceneTools.GetSceneCollidersBounds();
            m_Octree = new OctreeDynamic(sceneBounds.size.magnitude + 5f, 1f, 3, sceneBounds.center);
        }

        #endregion

        #region private Functions

        private void OnEntityRemovedFromList(IEntity _entity, int _idx)
        {

            for (int h = 0; h < m_EntityRemovedFromListHandlers.Count; ++h)
            {
                m_EntityRemovedFromListHandlers[h].OnEntityRemovedFromList(_entity, _idx);
            }
        }
        
        /// <summary>
        /// Runs _action on the bucket of _type only if the entity is a T, and returns the result
        /// DoIfIs reports.
        /// </summary>
        private bool DoIfIsOnBucket<T>(IEntity _entity, EType _type, Action<BBList<IEntity>> _action) where T : Entity
        {
            return _entity.DoIfIs<T>(_ => _action(m_buckets[(int) _type]));
        }

        /// <summary>
        /// Do on all buckets corresponding to the exact entity type. 
        /// ie: it will do for each base type that this entity inherit from
        /// </summary>
        /// <param name="_entity"> The entity to check</param>
        /// <param name="_action"> the action to execute</param>
        private void DoOnBuckets(IEntity _entity, Action<BBList<IEntity>> _action)
        {
            DoIfIsOnBucket<Entity>(_entity, EType.Entity, _action);
            DoIfIsOnBucket<GameLogic>(_entity, EType.GameLogic, _action);
            DoIfIsOnBucket<GameEntity>(_entity, EType.GameEntity, _action);
            DoIfIsOnBucket<Patrol>(_entity, EType.Patrol, _action);
            DoIfIsOnBucket<Character>(_entity, EType.Character, _action);
            DoIfIsOnBucket<NpcCharacter>(_entity, EType.NpcCharacter, _action);
            DoIfIsOnBucket<AssassinCharacter>(_entity, EType.AssassinCharacter, _action);
            DoIfIsOnBucket<PlayerCharacter>(_entity, EType.PlayerCharacter, _action);
            DoIfIsOnBucket<EnemyCharacter>(_entity, EType.EnemyCharacter, _action);
            DoIfIsOnBucket<CrowdCharacter>(_entity, EType.CrowdCharacter, _action);
            DoIfIsOnBucket<InteractionCharacter>(_entity, EType.InteractionCharacter, _action);
            DoIfIsOnBucket<AwareInteractionCharacter>(_entity, EType.AwareInteractionCharacter, _action);
            DoIfIsOnBucket<Entities.Object>(_entity, EType.Object, _action);
            DoIfIsOnBucket<Projectile>(_entity, EType.Projectile, _action);
            DoIfIsOnBucket<InteractableObject>(_entity, EType.InteractibleObject, _action);
            DoIfIsOnBucket<Haystack>(_entity, EType.Haystack, _action);
            DoIfIsOnBucket<Codex>(_entity, EType.Codex, _action);
            DoIfIsOnBucket<SpawnPoint>(_entity, EType.SpawnPoint, _action);
            DoIfIsOnBucket<InteractableMissionObject>(_entity, EType.InteractibleMissionObject, _action);
            DoIfIsOnBucket<Bench>(_entity, EType.Bench, _action);
            DoIfIsOnBucket<RooftopGarden>(_entity, EType.RooftopGarden, _action);
            DoIfIsOnBucket<StalkingZone>(_entity, EType.StalkingZone, _action);

            // After the type buckets, the entity goes into each filter bucket whose filter accepts
            // it.
            for (int f = 0; f < m_FilterInfos.Length; ++f)
            {
                if(m_FilterInfos[f].Filter.Filter(_entity))
                    _action(m_FilterInfos[f].Bucket);
            }
        }

        private void RemoveFromBuckets(IEntity _entity)
        {
            DoOnBuckets(_entity, l =>l.Remove(_entity) );
        }

        private void AddToBuckets(IEntity _entity)
        {
            // Events fire after the entity is in all its buckets: the entity's own event first,
            // then the manager's.
            DoOnBuckets(_entity, l => l.Add(_entity));
            ((Entity)_entity).InvokeOnEntityRegistered();
            InvokeOnEntityRegistered(_entity);
        }

        /// <summary>
        /// Takes a reused slot from the front of the free list. Otherwise it opens a new slot until
        /// MaximumSize is reached, and beyond that it returns InvalidId.
        /// </summary>
        private EntityId CreateEntityId(Entity _entity)
        {
            uint freeId = 0;
            if (m_freeIds.Count > 0)
            {
                freeId = m_freeIds[0];
                m_freeIds.RemoveAt(0);
            }
            else if(m_maximumId < MaximumSize)
            {
                freeId = m_maximumId + 1;
                ++m_maximumId;
            }
            else
            {
                return EntityId.InvalidId;
            }
            // The slot's counter is incremented before use, so a slot's first id carries counter 1
            // and each reuse carries the next value.
            return EntityId.GetOrCreateEntityId(freeId, ++m_idUsage[freeId - 1], _entity);
        }
        #endregion

        /// <summary>
        /// Pairs a filter with the bucket of the entities it accepted.
        /// </summary>
        private class FilterInfo
        {
            public FilterInfo(IEntityFilter _filter)
            {
                Filter = _filter;
                Bucket = new BBList<IEntity>();
            }
            public IEntityFilter Filter { get; private set; }
            public BBList<IEntity> Bucket { get; private set; }
        }
    }
}
