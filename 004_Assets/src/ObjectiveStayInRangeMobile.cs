/*
 * Objective that keeps the player near a moving spawned entity and can also require escorting it
 * to a finish target. After reading, the target is resolved as a spawn entity and the finish as a
 * MissionTarget. Target is assigned only when the entity resolved, so the per-frame work is gated
 * on it. While active, the entity is added to the player's eagle vision when configured and nav
 * agent surrogate frame updates are requested, and deactivation undoes both. Each frame checks, in
 * order, target death, arrival at the finish, being inside range and finally the time spent out of
 * range.
 */
using System;

using AcierProtocol;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.LoadoutScreen;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor;
using UnityEngine;
using static Assets.Scripts.Mission.Logic.Helpers;
using Assets.Scripts.Mission.Motion.WithoutAgent;
using Assets.Scripts.Mission.Mission.Interfaces;

public class ObjectiveStayInRangeMobile : ObjectiveStayInRange<ObjectiveStayInRangeMobileData> 
{
    public MissionTarget ToTarget;
    public MissionMonoBehaviour Target;

    private IMissionSpawnEntity m_entity; // =null;
    /// <summary>
    /// Latches once line of sight has been seen; before that, missing sight does not count against
    /// the range check.
    /// </summary>
    private bool m_lineOfSightGotEstablishedOnce; // =false;

    private ObjectiveStayInRangeMobile()
    {
    }
    
    public override void OnActivate()
    {
        base.OnActivate();

        // Without a resolved entity there is nothing to track, so vision and surrogate updates are
        // skipped.
        if(m_entity == null)
        {
            return;
        }

        // Vision overload
        if(Data.IsVisibleInEagleVision)
        {
            LogicMain.PlayerEntity.Vision.AddEntity(m_entity.EntityID);
        }

        // request nav agent surrogate frame updates for the target while active
        Helper.DemandNavAgentSurrogateFrameUpdate(m_entity.EntityID, true);
    }
    
    public override void OnDeactivate()
    {
        // stop nav agent surrogate frame updates for the target
        if(m_entity != null)
        {
            Helper.DemandNavAgentSurrogateFrameUpdate(m_entity.EntityID, false);
        }

        // Vision overload
        if(m_entity != null && Data.IsVisibleInEagleVision)
        {
            LogicMain.PlayerEntity.Vision.RemoveEntity(m_entity.EntityID);
        }

        base.OnDeactivate();
    }

    public override void OnReadCompleted()
    {
        base.OnReadCompleted();
        IMissionBase target = GetMissionObject(Data.TargetID);
        m_entity = target as IMissionSpawnEntity;
        if(m_entity != null)
        {
            Target = (MissionMonoBehaviour) target;
        }
        
        ToTarget = (MissionTarget) GetMissionObject(Data.ToTargetID);
    }

    public override int FailMessageId
    {
        get { return 7739; }
    }
    
    /// <summary>
    /// Only failures caused by staying out of range too long reach the base message handling; a
    /// failure from a dead target shows no message.
    /// </summary>
    protected override void ShowFailMessage()
    {
        if(!IsTargetDead && WasOutOfRangeToLong)
        {
            base.ShowFailMessage();
        }
    }

    protected override bool InitialVisualSummaryState
    {
        get { return true; }
    }
    
    public override void FrameUpdateImpl()
    {
        if (LogicMain.Player == null || Target == null){
            return;
        }
        base.FrameUpdateImpl();
        // Nothing is evaluated until the tracker state has left NotStarted.
        if (VisualTrackerState == Mission.EProgressState.NotStarted){
            return;
        }

        // Death is checked first, so a target that dies inside range still fails the objective.
        if(IsTargetDead)
        {
            VisualTrackerState = Mission.EProgressState.Failed;
            Result = Mission.EObjectiveResult.Failed;
            VisualSummaryState = false;
            Complete();
            return;
        }

        if(ToTarget != null)
        {
            // Reaching the finish takes priority over the range check, so arriving while the
            // player is out of range still fulfils the objective.
            UpdateTargetReachData();
            if (IsTargetAtFinish)
            {
                VisualTrackerState = Mission.EProgressState.Fulfilled;
                Result = Mission.EObjectiveResult.Fulfilled;
                Complete();
                return;
            }
        }

        if(IsInside)
        {
            VisualTrackerState = Mission.EProgressState.InRange;
            return;
        }

        Invalidate();

        if(!WasOutOfRangeToLong)
        {
            return;
        }

        VisualTrackerState = Mission.EProgressState.Failed;
        VisualSummaryState = false;
        Result = Mission.EObjectiveResult.Failed;
        Complete();
    }

    /// <summary>
    /// The check passes only when the base check passes and, if line of sight is required, the
    /// target is visible or has never been visible yet. Each call made without sight sends a
    /// keep-line-of-sight hint.
    /// </summary>
    protected override bool GetComputeIsInRange()
    {
        if(!base.GetComputeIsInRange())
        {
            return false;
        }
        
        if(!Data.MaintainLineOfSight)
        {
            return true;
        }
        
        bool isTargetInLineOfSight = LogicMain.EntityTracking.IsCharacterInLineOfSight(m_entity.EntityID);
        
        if(!isTargetInLineOfSight)
        {
            LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TailingKeepLineOfSight);
        }
        else
        {
            m_lineOfSightGotEstablishedOnce = true;
        }
        
        return isTargetInLineOfSight || !m_lineOfSightGotEstablishedOnce;
    }
    
    public bool WasOutOfRangeToLong
    {
        // The comparison is strictly greater than TimerSeconds, so reaching the limit exactly
        // still counts as in time.
        get { return GetBackInRangeTimer > Data.TimerSeconds; }
    }

    public bool IsTargetDead
    {
        get
        {
            // A missing entity, an invalid id, a missing Character or a dead Character all count
            // as dead.
            if (m_entity == null || m_entity.EntityID == EntityId.InvalidId)
            {
                return true;
            }
            
            var targetCharacter = m_entity.EntityID.TryGetEntity<Character>();
            
            if(targetCharacter == null || targetCharacter.GetIsDead())
            {
                return true;
            }

            return false; 
        }
    }

    private void UpdateTargetReachData()
    {
        if(ToTarget == null)
        {
            return;
        }
        
        // Squared distances are compared, so no square root is needed. With Range 5 the limit is
        // 25, so a target 3 and 4 units off on two axes (squared distance 25) counts as arrived.
        float distance = (ToTarget.transform.position - TargetPosition).sqrMagnitude;
        float rangeSqrd = ToTarget.Data.Range * ToTarget.Data.Range;
        IsTargetAtFinish = distance <= rangeSqrd;
    }

    private bool IsTargetAtFinish { get; set; }
    
    public override StringMapper GetStringMapper()
    {
        StringMapper mapper = base.GetStringMapper();
        // Both placeholders take the objective's own Range.
        mapper.Add("target_distance_maximum", Data.Range);
        mapper.Add("threshold", Data.Range);
        return mapper;
    }
    
    public override string ToString()
    {
        string result = FormatEntity(Target, 0);
        return result + "\n" + base.ToString();
    }
    
    protected override float TargetRange
    {
        get { return Data.Range; }
    }
    
    protected override Vector3 TargetPosition
    {
        // Falls back to the origin when the entity is missing or its id is invalid.
        get{ return (m_entity != null && m_entity.EntityID.IsValid) ? m_entity.GameEntity.Position : Vector3.zero; }
    }
}
