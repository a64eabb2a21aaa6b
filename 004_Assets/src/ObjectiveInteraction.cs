/*
 * Interaction objective over Patrol entities. Registration records each patrol's id and its
 * mission entity, and activation enables every recorded patrol. Each frame, patrols whose
 * Interaction_Triggered stat is set are removed and counted, and markers and Value are rebuilt
 * from the rest. The objective is fulfilled when no patrols remain. It fails when a remaining
 * patrol's captive victim has been hit or an NPC in its formation is dead.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.AI.Formations;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using UnityEngine;
using SharedBaseLib.Core;
using AcierProtocol;

public class ObjectiveInteraction : ObjectiveTarget<ObjectiveInteractionData>
{
    /// <summary>
    /// Counts removed patrols; this is shown as "current".
    /// </summary>
    int m_interactionCounter;

    BBDictionary<EntityId, IMissionEntity> m_missionEntityMapping = new BBDictionary<EntityId, IMissionEntity>();

    /// <summary>
    /// Patrols whose interaction has not yet been triggered.
    /// </summary>
    BBList<EntityId> m_allEntities = new BBList<EntityId>();

    ObjectiveInteraction() { }

    #region Properties

    public int InteractionCounter
    {
        get
        {
            return m_interactionCounter;
        }
        // Assigning the same value skips the description refresh.
        set { if (value == m_interactionCounter) return;
            m_interactionCounter = value;
            UpdateDescription();
        }
    }

    protected override Mission.EProgressState InitialVisualTrackerState { get { return Mission.EProgressState.NotStarted; } }
    protected override bool InitialVisualSummaryState { get { return false; } }
    protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }

    #endregion

    #region Methods

    public override void FrameUpdateImpl()
    {
        UpdateInteractionResult();
        UpdateTargetPositions();

        // An empty list also fulfils the objective when no patrol was ever registered.
        bool isFulfilled = m_allEntities.Count == 0;
        if (isFulfilled)
        {
            VisualTrackerState = Mission.EProgressState.Fulfilled;
            VisualSummaryState = true;
            Result = Mission.EObjectiveResult.Fulfilled;
            Complete();
        }
        else
        {
            for (int i = 0; i < m_allEntities.Count; ++i )
            {
                bool hasAnyCivilianDied = false;

                // The direct cast holds because IsEntityToBeRegistered only records Patrol
                // entities.
                Patrol patrol = (Patrol)m_allEntities[i].GameEntity;
                if (patrol.CaptiveComponent != null && patrol.CaptiveComponent.IsVictimHit)
                    hasAnyCivilianDied = true;
                else
                {
                    for (int j = 0; j < patrol.PatrolComponent.Formation.Entities.Count; ++j)
                    {
                        NpcCharacter victim = patrol.PatrolComponent.Formation.Entities[j].m_id.TryGetEntity<NpcCharacter>();
                        if (victim != null && victim.GetIsDead())
                        {
                            hasAnyCivilianDied = true;
                            break;
                        }
                    }
                }		

                if (hasAnyCivilianDied)
                {
                    VisualTrackerState = Mission.EProgressState.Failed;
                    VisualSummaryState = true;
                    Result = Mission.EObjectiveResult.Failed;
                    Complete();
                }
            }
        }
    }

    public override void OnActivate()
    {
        // Both collections are emptied before base.OnActivate, and ActivateInteraction runs after
        // it on whatever m_allEntities then holds.
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_allEntities);
        m_missionEntityMapping.Clear();
        base.OnActivate();
        // The backing field is set directly, so no description refresh happens here.
        m_interactionCounter = 0;
        ActivateInteraction();
    }

    void ActivateInteraction()
    {
        for (int i = 0; i < m_allEntities.Count; i++)
        {
            EntityId _entityId = m_allEntities[i];
            GameEntity gameEntity = _entityId.GameEntity;
            Patrol patrol = gameEntity as Patrol;
            if (patrol == null)
            {
                continue;
            }
            // Setting Patrol_Enabled switches each registered patrol on.
            patrol.EntityStats.Set_bool(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Patrol_Enabled, true);
        }
    }

    public override StringMapper GetStringMapper()
    {
        StringMapper mapper = base.GetStringMapper();
        // The base "current" and "count" keys are replaced with this objective's counter and its
        // number of relevant entities.
        mapper.Remove("current");
        mapper.Remove("count");
        mapper.Add("current", InteractionCounter);
        mapper.Add("count", RelevantEntities.Count);
        return mapper;
    }

    protected override bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
    {
        // Only patrols are accepted, and each accepted patrol is also recorded for tracking.
        bool result = _entity is Patrol;
        if (result)
        {
            m_allEntities.Add(_entity.Id);
            m_missionEntityMapping.Add(_entity.Id, _missionEntity);
        }
        return result;
    }

    void UpdateInteractionResult()
    {
        // The loop runs backwards so that removing an entry does not shift entries not yet
        // visited.
        for (int i = m_allEntities.Count - 1; i >= 0; i--)
        {
            EntityId entityId = m_allEntities[i];
            bool triggered = entityId.GameEntity.EntityStats.Get_bool(Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Interaction_Triggered);

            if (triggered)
            {
                // The counter rises only when the removal succeeds.
                if (m_allEntities.Remove(entityId))
                    InteractionCounter++;
                // SetLastKnownPosition is called on the mission entity mapped to the triggered
                // patrol.
                IMissionEntity entity = m_missionEntityMapping[entityId];
                entity.SetLastKnownPosition();
            }
        }
    }

    void UpdateTargetPositions()
    {
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(TargetPositions);

        if (ObjectiveData.MapIcon != EMapIconType.Invalid_EMapIconType)
        {
            for (int i = 0; i < m_allEntities.Count; ++i)
            {
                EntityId elem = m_allEntities[i];
                if (elem != EntityId.InvalidId)
                    TargetPositions.Add(elem.GameEntity.Position);
            }
        }

        // Example: with 4 targets and 1 triggered, 3 markers remain, so Value is 1. With no map
        // icon there are no markers, so Value equals the full target count.
        Value = Data.Targets.Count - TargetPositions.Count;
    }

    #endregion
}
