/*
 * Objective that keeps the player within range of a fixed MissionTarget, whose own data supplies
 * the range and position. Each frame, once the tracker state has left NotStarted, being inside
 * range sets InRange. Otherwise the out-of-range timer is checked, and the objective fails once
 * the timer exceeds TimerSeconds.
 */
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.LoadoutScreen;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor;
using UnityEngine;
using static Assets.Scripts.Mission.Logic.Helpers;

public class ObjectiveStayInRangeStatic : ObjectiveStayInRange<ObjectiveStayInRangeStaticData> 
{
    public MissionTarget Target;

    private ObjectiveStayInRangeStatic()
    {
    }

    protected override bool InitialVisualSummaryState
    {
        get { return true; }
    }

    public override void OnReadCompleted()
    {
        base.OnReadCompleted();
        Target = GetMissionObject(Data.TargetID) as MissionTarget;
    }

    public override void FrameUpdateImpl()
    {
        if (LogicMain.Player == null || Target == null)
        {
            return;
        }

        base.FrameUpdateImpl();

        if (VisualTrackerState == Mission.EProgressState.NotStarted)
        {
            return;
        }

        if (IsInside)
        {
            VisualTrackerState = Mission.EProgressState.InRange;
            return;
        }

        Invalidate();

        // A timer equal to the limit still counts as in time; only exceeding it fails the
        // objective.
        if (GetBackInRangeTimer <= Data.TimerSeconds)
        {
            return;
        }

        VisualTrackerState = Mission.EProgressState.Failed;
        VisualSummaryState = false;
        Result = Mission.EObjectiveResult.Failed;
        Complete();
    }
    
    public override StringMapper GetStringMapper()
    {
        StringMapper mapper = base.GetStringMapper();
        // The placeholders are filled only when a target resolved, and both take the target's
        // range.
        if (Target != null)
        {
            mapper.Add("target_distance_maximum", Target.Data.Range);
            mapper.Add("threshold", Target.Data.Range);
        }
        return mapper;
    }

    protected override float TargetRange
    {
        get
        {
            // Returns -1 when no target was resolved.
            return Target != null ? Target.Data.Range : -1f;
        }
    }
    
    protected override Vector3 TargetPosition
    {
        // Falls back to the origin when there is no target.
        get{ return Target != null ? Target.transform.position : Vector3.zero; }
    }
}
