/*
 * Identifies an entity by a slot and a usage counter packed into one uint, together with a
 * clearable reference to the entity. GetOrCreateEntityId asks the entity manager first. It reuses
 * a registered id for the same entity and returns InvalidId if the pair belongs to another entity.
 * Ids compare and print by the packed value, convert implicitly to uint, and count as valid only
 * while the entity reference is set.
 */
using System;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic
{

    public class EntityId : IComparable<EntityId>
    {
        public static readonly EntityId InvalidId 
            = new EntityId(0u, 0, null);

        public readonly uint Slot;
        public readonly byte UsageCounter;

        private readonly uint m_id;

        private EntityId(uint _slot, byte _usageCounter, IEntity _entity)
        {
            Slot = _slot;
            UsageCounter = _usageCounter;
            m_Entity = _entity;
            m_id = MakeId(_slot, _usageCounter);
        }

        public static uint MakeId(uint _slot, byte _usageCounter)
        {
            // The slot keeps its low 16 bits and the counter goes in bits 16 to 23. For example,
            // slot 5 with counter 2 gives 5 | (2 << 16) = 131077. Slots above 65535 lose their
            // high bits.
            return _slot & 0xFFFF | (((uint)_usageCounter) << 16);
        }

        public static uint Dismantle(uint _id, out byte _usageCounter)
        {
            // Reverses MakeId: 131077 gives counter 2 and slot 5.
            _usageCounter = (byte)(_id >> 16);
            return _id & 0xFFFF;
        }


        public static EntityId GetOrCreateEntityId(uint _slot, byte _usageCounter, IEntity _entity)
        {
            EntityId result = LogicMain.EntityManager.GetEntityId(_slot, _usageCounter);
            // This is a reference comparison with the shared InvalidId instance. The new id
            // created in this branch is not registered with the manager here.
            if (result == InvalidId)
            {
                return new EntityId(_slot, _usageCounter, _entity);
            }
            else if (result.Entity != _entity)
            {
                return InvalidId;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Only the entity reference is dropped. Slot, UsageCounter and the packed value stay, so
        /// IsValid turns false while comparisons and the uint conversion still work.
        /// </summary>
        public void Invalidate() => m_Entity = null;

        /// <summary>
        /// This direct cast throws for an IEntity that isn't an Entity and returns null after
        /// Invalidate. The GameObjectEntity and GameEntity views use as and yield null instead.
        /// </summary>
        public Entity Entity => (Entity)m_Entity;

        public GameObjectEntity GameObjectEntity => m_Entity as GameObjectEntity;

        public GameEntity GameEntity => m_Entity as GameEntity;

        public EntityTypes.EType Type => Entity?.Type ?? EntityTypes.EType.None;

        public T GetEntity<T>() where T : class, IEntity => (T)m_Entity;

        public T TryGetEntity<T>() where T : class => m_Entity as T;

        public int CompareTo(EntityId other) => m_id.CompareTo(other.m_id);

        public override string ToString() => m_id.ToString();

        private IEntity m_Entity;

        public bool IsValid => m_Entity != null;

        public static implicit operator uint(EntityId _entityId) => _entityId.m_id;
    }
}
