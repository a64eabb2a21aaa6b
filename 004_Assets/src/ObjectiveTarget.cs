/*
 * Shared base for objectives that track target entities. After reading, it resolves Data.Targets
 * into mission entities, and on activation it registers each existing game entity behind them into
 * RelevantEntities. Registration demands nav surrogate frame updates for the entity and, unless it
 * is a Patrol, adds it to the player's eagle vision when the data asks for that. Deactivation
 * undoes both and clears the list. Targets spawned later are registered through the EntitySpawned
 * event while the objective is active. Subclasses set Value, and changing it refreshes the
 * description and raises ValueChanged.
 */
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using SharedBaseLib.Core;
using UnityEngine;

/// <summary>
/// Objective: Base functionality for all objectives with one or multiple target entities
/// </summary>
public abstract class ObjectiveTarget<TData> : ObjectiveBase<TData>, IObjectiveTarget, IObjectiveValue where TData :  ObjectiveTargetData, new()
{
    private int      m_value;
    /// <summary>
    /// Ids of registered entities, kept in registration order and without duplicates. Emptied on
    /// activation and deactivation.
    /// </summary>
    private readonly BBList<EntityId>         m_relevantEntities = new BBList<EntityId>();
    /// <summary>
    /// Mission entities taken from Data.Targets. Rebuilt in OnReadCompleted and kept across
    /// activations.
    /// </summary>
    private BBList<IMissionEntity>          m_targets = new BBList<IMissionEntity>();

    protected ObjectiveTarget() {}

    public event ValueChangedDelegate ValueChanged;

    public List<EntityId> RelevantEntities
    {
        get{ return m_relevantEntities; }
    }

    public List<IMissionEntity> Targets
    {
        get{ return m_targets; }
    }

    public int Value
    {
        get { return m_value; }
        protected set
        {
            if (m_value == value)
            {
                return;
            }

            m_value = value;
            UpdateDescription();
            OnValueChanged();
        }
    }

    public override void OnActivate()
    {
        base.OnActivate();

        RelevantEntities.ClearIfNotEmpty();
        // Reset directly, so the reset raises no ValueChanged. The UpdateDescription call below
        // refreshes the text.
        m_value = 0;
        // Targets whose game entity cannot be registered yet are skipped here and can be
        // registered later by the spawn handler.
        for (var i = 0; i < m_targets.Count; i++)
        {
            RegisterGameEntity(m_targets[i]);
        }

        UpdateDescription();

        MissionSpawnEntity.EntitySpawned += MissionSpawnEntityOnEntitySpawned;
    }

    void MissionSpawnEntityOnEntitySpawned( IMissionSpawnEntity _spawnEntity )
    {
        // Only spawns of this objective's own targets are handled, and the description is
        // refreshed only when an entity was newly added.
        if( m_targets.Contains( _spawnEntity ) )
        {
            if( RegisterGameEntity( _spawnEntity ) )
            {
                UpdateDescription();
            }
        }
    }

    public override void OnDeactivate()
    {
        for (var i = 0; i < RelevantEntities.Count; i++)
        {
            var id = RelevantEntities[i];

            // Released for every id, Patrols included, before the Patrol check.
            Helper.DemandNavAgentSurrogateFrameUpdate(id,false);

            // Don't remove patrols from the vision
            if (id.Entity is Patrol)
            {
                continue;
            }

			if( Data.IsVisibleInEagleVision )
			{
                LogicMain.PlayerEntity.Vision.RemoveEntity(id);
			}
        }

        RelevantEntities.Clear();

        MissionSpawnEntity.EntitySpawned -= MissionSpawnEntityOnEntitySpawned;

        base.OnDeactivate();
    }

    public override void OnReadCompleted()
    {
        base.OnReadCompleted();
        // Cleared first, so reading again does not pile up duplicate targets.
        m_targets.Clear();
        m_targets.AddRange(ReadMissionEntities<IMissionEntity>(Data.Targets));
    }

    public override string ToString()
    {
        return string.Format("Targets:\n{0}", FormatEntityList(Targets));
    }

    public override StringMapper GetStringMapper()
    {
        var stringMapper = base.GetStringMapper();
        stringMapper.Add("current", Value);
        stringMapper.Add("count", Data.Targets.Count);
        return stringMapper;
    }

    protected override bool IsConditionToBeRemoved(string _statusText, bool _inverse)
    {
        switch (_statusText)
        {
            case "Multi":
                // Multi is removed when there is at most one target or, when inverted, when there
                // are several. For example, 1 target removes Multi and 3 targets remove its
                // inverse.
                var remove = Data.Targets.Count <= 1;
                if (_inverse)
                    remove = !remove;
                return remove;

            default:
                return base.IsConditionToBeRemoved(_statusText, _inverse);
        }
    }

    /// <summary>
    /// The default accepts every entity, and subclasses override it to filter.
    /// </summary>
    protected virtual bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
    {
        return true;
    }

    protected virtual void OnValueChanged()
    {
        var handler = ValueChanged;
        if (handler != null)
            handler();
    }

    private bool RegisterGameEntity( IMissionEntity _missionEntity )
    {
        // Returns true only when the entity was newly added. The checks reject, in order, null, an
        // invalid id, a missing game entity, a filtered-out entity and a duplicate.
        if (_missionEntity == null)
            return false;

        var id = _missionEntity.EntityID;

        // Don't register objectives for non-existing entities as relevant.
        // For example, an interactor can be removed from the mission and
        // it must not be put in the relevant entities on the objective.
        if (!id.IsValid)
        {
            return false;
        }

        var entity = id.GameEntity;
        if (entity == null)
        {
            return false;
        }

        if (!IsEntityToBeRegistered(entity, _missionEntity))
        {
            return false;
        }

        // Don't add the entity twice.
        if (RelevantEntities.Contains(id))
        {
            return false;
        }

        RelevantEntities.Add(id);

        // Demanded here with the entity object, while OnDeactivate releases it by id.
        Helper.DemandNavAgentSurrogateFrameUpdate(entity,true);

        if (entity is Patrol)
        {
            // Don't do EVs for Patrol entities
            return true;
        }
				
		if( Data.IsVisibleInEagleVision )
		{
        	LogicMain.PlayerEntity.Vision.AddEntity(id);
		}

        return true;
    }
}
