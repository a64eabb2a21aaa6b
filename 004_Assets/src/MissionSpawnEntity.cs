/*
 * Ties a mission node to a runtime game entity over the node's lifecycle. OnPreActivate creates
 * the entity through the subclass, registers it to get an ID, places it at the node's transform
 * and subscribes to unregistration and death. OnActivate activates it and raises the static
 * EntitySpawned event. When the entity is unregistered or dies, its first last-known position and
 * the time are recorded, and after unregistration the ID moves to FormerEntityId. OnDeactivate
 * removes the listeners and unregisters the entity if it is still valid.
 */
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission;
using static Assets.Scripts.Mission.Definitions.EntityData;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.Highlight;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;
using SolraDor.Debug;
using UnityEngine;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;

public static class MissionSpawnEntity
{
    public delegate void EntitySpawnedHandler(IMissionSpawnEntity _missionSpawnEntity);

    private static event EntitySpawnedHandler s_EntitySpawned;

    public static event EntitySpawnedHandler EntitySpawned
    {
        add { s_EntitySpawned += value; }
        remove { s_EntitySpawned -= value; }
    }

    /// <summary>
    /// The delegate is copied to a local before the null check, so a handler removed between the
    /// check and the call cannot leave a null to invoke.
    /// </summary>
    public static void OnEntitySpawned(IMissionSpawnEntity _missionSpawnEntity)
    {
        var evtSpawned = s_EntitySpawned;
        if (evtSpawned != null)
        {
            evtSpawned(_missionSpawnEntity);
        }
    }
}

public abstract class MissionSpawnEntity<TData> : MissionBase<TData>, IMissionSpawnEntity where TData : MissionSpawnEntityData, new()
{
    /// <summary>
    /// Set only after both listeners are attached; it controls whether they are detached later.
    /// </summary>
    private bool m_ListenerRegistered;

    /// <summary>
    /// May return null, in which case nothing is registered and EntityID stays invalid.
    /// </summary>
    protected abstract GameEntity CreateEntity();


    protected MissionSpawnEntity()
    {
        EntityID = EntityId.InvalidId;
    }

    public EntityId EntityID { get; private set; }
    public EntityId FormerEntityId { get; private set; }

    public GameEntity GameEntity
    {
        get { return EntityID.IsValid ? EntityID.GameEntity : null; }
    }

    public override void OnPreActivate()
    {
        // Started here but stopped at the end of PreCreateEntity on both of its exits, so each
        // Start has a matching Stop.
        Profiling.Start("MissionSpawnEntity::OnPreActivate()");
        base.OnPreActivate();
        // Spawn Entity and assign components.
        PreCreateEntity();
    }

    private void PreCreateEntity()
    {
        Profiling.Start("Create Entity");
        GameEntity entity = CreateEntity();
        Profiling.Stop();
        if (entity == null)
        {
            Profiling.Stop();
            return;
        }

        // Set parent transform
        entity.GameObjectParent = transform;
        // Entity gets a unique ID
        LogicMain.EntityManager.RegisterEntity(entity);
        // Keep ID for later
        EntityID = entity.Id;
        // Set after registration, so the entity already has its ID when it takes the node's pose.
        entity.Position = transform.position;
        entity.Rotation = transform.rotation;
        // Subclass hook; it runs before the listeners are attached.
        PostSetupEntity(entity);

        // Register logic listeners
        LogicMain.EntityManager.OnEntityUnregistered += OnEntityUnregistered;

        var vitalityCarrier = entity as ICharacterVitalityCarrierEntity;
        if (vitalityCarrier != null)
        {
            vitalityCarrier.CharacterDied += OnKilled;
        }

        m_ListenerRegistered = true;
        Profiling.Stop();
    }

    public override void OnActivate()
    {
        base.OnActivate();
        if (EntityID.GameEntity == null)
        {
            return;
        }
        EntityID.GameEntity.OnActivate();
        MissionSpawnEntity.OnEntitySpawned(this);
    }

    /// <summary>
    /// Ignores events for other entities. For its own entity it records the position, keeps the old
    /// ID in FormerEntityId and unsubscribes itself.
    /// </summary>
    private void OnEntityUnregistered(IEntity _sender)
    {
        if (_sender.Id != EntityID)
        {
            return;
        }
        SetLastKnownPosition(_sender.Cast<GameEntity>());
        FormerEntityId = EntityID;
        EntityID = EntityId.InvalidId;
        LogicMain.EntityManager.OnEntityUnregistered -= OnEntityUnregistered;
        m_ListenerRegistered = false;
    }

    public float ReleaseTime
    {
        get; private set;
    }
    
    public void SetLastKnownPosition()
    {
        SetLastKnownPosition(GameEntity);
    }

    public virtual void PlayInteractionSound()
    {
    }

    public virtual void PlaySuccessfullInteractionSound()
    {
    }

    /// <summary>
    /// Only the first call records anything, so whichever comes first, death or unregistration,
    /// fixes the position and ReleaseTime.
    /// </summary>
    private void SetLastKnownPosition(GameEntity _sender)
    {
        if (!LastKnownPosition.HasValue)
        {
            LastKnownPosition = _sender.Position;
            ReleaseTime = LogicMain.CurrentTime;
        }
    }

    public Vector3? LastKnownPosition { get; private set; }

    public override void OnDeactivate()
    {
        base.OnDeactivate();
        // Detaches the death handler only if PreCreateEntity completed, then unregisters the
        // entity.
        if (EntityID.IsValid)
        {
            var entity = EntityID.Entity;
            if (m_ListenerRegistered)
            {
                var vitalityCarrier = entity as ICharacterVitalityCarrierEntity;
                if (vitalityCarrier != null)
                {
                    vitalityCarrier.CharacterDied -= OnKilled;
                }
            }
            LogicMain.EntityManager.UnregisterEntity(entity);
        }
        if (m_ListenerRegistered)
        {
            LogicMain.EntityManager.OnEntityUnregistered -= OnEntityUnregistered;
            m_ListenerRegistered = false;
        }
    }

    private void OnKilled(ICharacterVitalityCarrierEntity _entity)
    {
        SetLastKnownPosition();
    }

    /// <summary>
    /// Copies the node's fade settings into the entity's stats. Overrides call this first.
    /// </summary>
    protected virtual void PostSetupEntity(GameEntity _entity)
    {
        _entity.EntityStats.Set_int(EStatType.Entity_FadeMode, (int) Data.FadeMode);
        _entity.EntityStats.Set_float(EStatType.Entity_FadeDuration, Data.FadeDuration);
    }
}
