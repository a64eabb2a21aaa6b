/*
 * Each frame it first rebuilds the markers and Value, then applies whichever of the two kill rules
 * DoNotKill selects. Only EnemyCharacter entities register as targets. Value is the number of
 * targets that are dead, missing or invalid, capped at the required number of kills. Every change
 * to Value refreshes the description.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;

using System;
using UnityEngine;

/// <summary>
/// Kill objective. With DoNotKill it becomes a spare objective that starts fulfilled and fails on
/// any target's death. Otherwise it is unfinished (Undefined) until its targets are dead, so
/// another objective ending first (a loot before the kill) leaves the phase's check undecided.
/// </summary>
public class ObjectiveKill : ObjectiveTarget<ObjectiveKillData>
{
    ObjectiveKill() { }

    #region Properties

    protected override bool InitialVisualSummaryState { get { return Data.DoNotKill; } }
    protected override Mission.EObjectiveResult InitialResult { get { return Data.DoNotKill ? Mission.EObjectiveResult.Fulfilled : Mission.EObjectiveResult.Undefined; } }
    /// <summary>
    /// Without DoNotKill the tracker starts Failed while the result is Undefined.
    /// </summary>
    protected override Mission.EProgressState InitialVisualTrackerState { get { return Data.DoNotKill ? Mission.EProgressState.Fulfilled : Mission.EProgressState.Failed; } }

    #endregion

    #region Methods

    public override void FrameUpdateImpl()
    {
        UpdateTargetPositions();

        if (!Data.DoNotKill)
        {
            bool isFulfilled = AreSufficientTargetsDead();
            if (isFulfilled)
            {
                VisualTrackerState = Mission.EProgressState.Fulfilled;
                VisualSummaryState = true;
                Result = Mission.EObjectiveResult.Fulfilled;
                Complete();
            }
        }
        else
        {
            bool shouldFail = IsAnyTargetDead();
            if (shouldFail)
            {
                VisualTrackerState = Mission.EProgressState.Failed;
                VisualSummaryState = false;
                Result = Mission.EObjectiveResult.Failed;
                Complete();
            }
        }
    }

    protected override bool IsEntityToBeRegistered(GameEntity _entity, IMissionEntity _missionEntity)
    {
        // This check replaces the base filter and does not call it.
        return _entity is EnemyCharacter;
    }

    protected override void OnValueChanged()
    {
        base.OnValueChanged();
        UpdateDescription();
    }

    bool AreSufficientTargetsDead()
    {
        int count = 0;
        for (int i = 0; i < Targets.Count; ++i)
        {
            EnemyCharacter enemy = Targets[i].EntityID.TryGetEntity<EnemyCharacter>();
            // A target whose enemy cannot be found counts as killed. Example: Minimum 0 with 4
            // targets and 3 dead gives 3 < 4, so the objective is not yet fulfilled.
            if (enemy == null || enemy.GetIsDead())
                count++;
        }

        int requiredNumberOfKills = Data.Minimum == 0 ? Targets.Count : Data.Minimum;
        return count >= requiredNumberOfKills;
    }

    bool IsAnyTargetDead()
    {
        for (int i = 0; i < Targets.Count; ++i)
        {
            EntityId entity = Targets[i].EntityID;
            // Invalid ids are ignored here. A valid id whose enemy cannot be found counts as a
            // death and fails the spare objective.
            if (!entity.IsValid)
                continue;

            EnemyCharacter enemy = entity.TryGetEntity<EnemyCharacter>();
            if (enemy == null)
                return true;

            if (enemy.GetIsDead())
                return true;
        }
        return false;
    }

    void UpdateTargetPositions()
    {
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(TargetPositions);

        // Counts invalid, missing or dead targets; it stays 0 when there is no map icon, because
        // the loop is skipped.
        int disabled = 0;
        if (ObjectiveData.MapIcon != AcierProtocol.EMapIconType.Invalid_EMapIconType)
        {
            for (int i = 0; i < Targets.Count; ++i)
            {
                if (!Targets[i].EntityID.IsValid)
                {
                    disabled++;
                    continue;
                }

                GameEntity entity = Targets[i].GameEntity;
                if (entity == null)
                {
                    disabled++;
                    continue;
                }

                EnemyCharacter enemy = entity.As<EnemyCharacter>();
                if (enemy == null || enemy.GetIsDead())
                {
                    disabled++;
                    continue;
                }

                // A disguised living enemy gets no marker but is not counted as disabled.
                if (enemy.GetIsDisguised())
                    continue;

                TargetPositions.Add(entity.Position);
            }
        }

        // Example: Minimum 2 with 3 dead targets gives min(3, 2) = 2.
        Value = Math.Min(disabled, Data.Minimum == 0 ? Targets.Count : Data.Minimum);
    }

    public override StringMapper GetStringMapper()
    {
        StringMapper mapper = base.GetStringMapper();
        // "count" shows the required kills: Minimum if set, otherwise every target in the data.
        mapper["count"] = Data.Minimum != 0 ? Data.Minimum : Data.Targets.Count;
        return mapper;
    }

    #endregion
}
