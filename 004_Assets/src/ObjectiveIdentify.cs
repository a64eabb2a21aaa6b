/*
 * Identify objective over character and static-object targets. A target counts as identified when
 * it is in line of sight during eagle eye, or at any time with UsePlainSight. Invalid targets and
 * dead enemies are also counted. Each frame it refreshes markers for identified living enemies and
 * runs detection. It can then fail if FailIfTargetDies is set and a target is gone or dead, and
 * otherwise completes once enough targets are identified. Targets can map to mission areas, and an
 * area's entry is removed from the phase once all its targets are identified.
 */
using UnityEngine;
using System.Collections.Generic;
using SolraDor.Utils;
using SharedBaseLib.Core;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Network.Missions.Mission.Data;
using AcierProtocol;
using Assets.Scripts.Mission.Logic.Entities;

public class ObjectiveIdentify : ObjectiveTarget<ObjectiveIdentifyData>
{
    /// <summary>
    /// A set, so detecting the same entity again never raises Value or the "current" count twice.
    /// </summary>
    readonly HashSet<EntityId> m_identifiedEntities = new HashSet<EntityId>();
    readonly BBDictionary<IMissionEntity, MissionArea> m_targetAreaMap = new BBDictionary<IMissionEntity, MissionArea>();

    /// <summary>
    /// Identified enemies that are still alive; only these get map markers.
    /// </summary>
    readonly List<EntityId> m_trackedTarget = new List<EntityId>();

    ObjectiveIdentify() { }

    #region Properties

    public BBDictionary<IMissionEntity, MissionArea> TargetAreaMap { get { return m_targetAreaMap; } }

    protected override Mission.EProgressState InitialVisualTrackerState { get { return Mission.EProgressState.NotStarted; } }
    protected override bool InitialVisualSummaryState { get { return false; } }
    protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }

    #endregion

    #region Methods

    public override void FrameUpdateImpl()
    {
        UpdateTargetPositions();

        if (PlayerHelper.IsUsingEagleEye || Data.UsePlainSight)
        {
            DetectTargets();
        }

        // The failure check runs before the fulfilment check, because a dead enemy would otherwise
        // count as identified and could fulfil the objective in the same frame.
        if (Data.FailIfTargetDies)
        {
            bool shoudlFail = IsAnyTargetInvalid();
            if (shoudlFail)
            {
                VisualTrackerState = Mission.EProgressState.Failed;
                Result = Mission.EObjectiveResult.Failed;
                Complete();
                return;
            }
        }

        bool isFulfilled = AreSufficientTargetsIdentified();
        if (isFulfilled)
        {
            VisualTrackerState = Mission.EProgressState.Fulfilled;
            VisualSummaryState = true;
            Result = Mission.EObjectiveResult.Fulfilled;
            Complete();
        }
    }

    void UpdateTargetPositions()
    {
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(TargetPositions);

        for (int i = 0; i < m_trackedTarget.Count; i++)
        {
            // Invalid or dead entries are skipped, but they stay in the list until
            // SetEntityDetected removes them.
            if (!m_trackedTarget[i].IsValid || m_trackedTarget[i].GetEntity<EnemyCharacter>().GetIsDead()) continue;
            TargetPositions.Add(m_trackedTarget[i].GameObjectEntity.Position);
        }
    }

    protected override bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
    {
        // Only characters and static objects are accepted, and the base filter must also accept
        // them.
        bool result = _entity is Character || _entity is Assets.Scripts.Mission.Logic.Entities.StaticObject;
        return result && base.IsEntityToBeRegistered(_entity, _missionEntity);
    }

    public override void OnReadCompleted()
    {
        base.OnReadCompleted();

        IList<MissionArea> list;
        // TargetAreas may be missing: then no target has an area
        if (Data.TargetAreas != null && Data.TargetAreas.Count > 0)
        {
            // Example: 3 targets with 2 areas gives an array of three nulls, so no target has an
            // area.
            if (Data.TargetAreas.Count != Data.Targets.Count)
            {
                // target areas do not match the targets: no target has an area
                list = new MissionArea[Targets.Count];
            }
            else
            {
                list = ReadMissionEntities<MissionArea>(Data.TargetAreas, true);
            }
        }
        else
        {
            list = new MissionArea[Targets.Count];
        }
        for (int i = 0; i < Targets.Count; i++)
        {
            // Area i belongs to target i, so the two lists are paired by index.
            TargetAreaMap[Targets[i]] = list[i];
        }

        // The identified set is also cleared on activation.
        m_identifiedEntities.Clear();
    }

    public override void OnActivate()
    {
        base.OnActivate();

        m_identifiedEntities.Clear();

        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_trackedTarget);
    }

    /// <summary>
    /// Walks the targets, counting identified ones and InvalidId. A non-InvalidId id that is not
    /// valid, or a dead enemy, is passed to SetEntityDetected. That adds it to the set, so it is
    /// counted from the next frame. Example: Minimum 0 with 3 targets needs all 3; Minimum 2 needs
    /// any 2.
    /// </summary>
    bool AreSufficientTargetsIdentified()
    {
        int count = 0;
        for (int i = 0; i < Targets.Count; i++)
        {
            EntityId relevantEntity = Targets[i].EntityID;
            if (m_identifiedEntities.Contains(relevantEntity))
            {
                count++;
            }
            else if (relevantEntity == EntityId.InvalidId)
            {
                count ++;
            }
            else if (!relevantEntity.IsValid)
            {
                SetEntityDetected(relevantEntity);
            }
            else if (relevantEntity.Type == Assets.Scripts.Mission.Logic.Entities.EntityTypes.EType.EnemyCharacter)
            {
                EnemyCharacter ec = relevantEntity.TryGetEntity<EnemyCharacter>();
                if (ec.GetIsDead())
                    SetEntityDetected(ec.Id);
            }
        }

        return Data.Minimum == 0 ? count >= Targets.Count : count >= Data.Minimum;
    }

    bool IsAnyTargetInvalid()
    {
        for (int i = 0; i< Targets.Count; ++i)
        {
            IMissionEntity entity = Targets[i];
            // The cast to MonoBehaviour applies Unity's == check, so a destroyed mission object
            // also counts as invalid.
            if ((MonoBehaviour)entity == null)
                return true;
            if (!entity.EntityID.IsValid)
                return true;

            // The enemy is read from RelevantEntities at the same index as Targets.
            EnemyCharacter enemy = RelevantEntities[i].TryGetEntity<EnemyCharacter>();

            if (enemy != null && enemy.GetIsDead())
                return true;
        }
        return false;
    }

    public override StringMapper GetStringMapper()
    {
        StringMapper mapper = base.GetStringMapper();
        mapper.Add("current", m_identifiedEntities.Count);
        // "count" is Minimum when it is set, otherwise the number of targets in the data.
        mapper["count"] = Data.Minimum != 0 ? Data.Minimum : Data.Targets.Count;
        return mapper;
    }

    void DetectTargets()
    {
        for (int i = 0; i < RelevantEntities.Count; ++i)
        {
            EntityId relevantEntity = RelevantEntities[i];
            if (m_identifiedEntities.Contains(relevantEntity))
                continue;

            // Invalid entities are marked as identified without a sight check.
            if (!relevantEntity.IsValid)
            {
                SetEntityDetected(relevantEntity);
                continue;
            }
            GameObjectEntity gameObject = relevantEntity.GameObjectEntity;
            // Entities not attached to a GameObject are skipped and retried next frame.
            if (!gameObject.IsAttached)
                continue;
            // Characters use the character line-of-sight test; other entities are tested through
            // their GameObject.
            if (relevantEntity.GameEntity is Character)
            {
                if (LogicMain.EntityTracking.IsCharacterInLineOfSight(relevantEntity, true, 1f))
                {
                    SetEntityDetected(relevantEntity);
                    continue;
                }
            }
            else
            {
                GameObject go = gameObject.GameObject;
                if (LogicMain.EntityTracking.IsInLineOfSight(go, true, 1f))
                {
                    SetEntityDetected(relevantEntity);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Adds the entity to the set and raises Value. It then looks up the entity's area and keeps
    /// that area only if every other target in it is already identified, so an area is removed when
    /// its last target is identified. Example: with A and B in area X, identifying A keeps X
    /// because B is not yet identified; identifying B then removes X.
    /// </summary>
    void SetEntityDetected(EntityId _relevantEntity)
    {
        if (m_identifiedEntities.Contains(_relevantEntity))
        {
            return;
        }
        m_identifiedEntities.Add(_relevantEntity);
        Value = Value + 1;
        MissionArea key = null;
        foreach (var pair in m_targetAreaMap)
        {
            if (pair.Key.EntityID != _relevantEntity)
            {
                continue;
            }
            key = pair.Value;
            break;
        }
        foreach (var other in m_targetAreaMap)
        {
            if (other.Key.EntityID == _relevantEntity)
            {
                continue;
            }
            if (other.Value != key)
            {
                continue;
            }
            if (m_identifiedEntities.Contains(other.Key.EntityID))
            {
                continue;
            }
            key = null;
        }
        if (_relevantEntity != null)
        {
            EnemyCharacter enemy = _relevantEntity.TryGetEntity<EnemyCharacter>();
            // A living enemy is tracked for markers; otherwise it is removed from the tracked
            // list.
            if (enemy != null && !enemy.GetIsDead())
            {
                m_trackedTarget.Add(_relevantEntity);
            }
            else
            {
                m_trackedTarget.Remove(_relevantEntity);
            }

            StaticObject staticObject = (_relevantEntity.GameEntity as StaticObject);
            if (staticObject != null)
            {
                // A static object plays its highlight's appear effect when it is identified.
                staticObject.Highlight.PlayAppearEffect();
            }
        }
        if (key != null)
        {
            Singleton<Assets.Scripts.Mission.MissionManager>.Instance.Phase.RemoveMissionEntry(key);
        }
    }

    #endregion
}
