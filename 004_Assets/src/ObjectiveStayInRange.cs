/*
 * Base for objectives where the player must reach, and then stay within, TargetRange of
 * TargetPosition, both supplied by subclasses. Each frame FrameUpdateImpl measures the player's
 * distance and counts the time spent outside. Once tracking has started it also runs the stay
 * timer and fulfils when StayTimerSeconds have passed. Remaining times are cached in properties
 * whose setters refresh the description only on change, and GetStringMapper exposes them as
 * minutes and seconds. Entering range first moves the tracker from NotStarted to InRange,
 * Invalidate moves it to InProgress, and Complete maps InProgress to failure and InRange to
 * success.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.UI.InfoEvent;
using UnityEngine;
using AcierProtocol;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;

/// <summary>
/// Objective: Stay within a given range for a certain amount of time
/// </summary>
public abstract class ObjectiveStayInRange<TData> : ObjectiveBase<TData>, Mission.IObjectiveTimer where TData : ObjectiveStayInRangeData, new()
{
	/// <summary>
	/// Changed through IsInside, except for the direct reset in OnPreActivate that skips the
	/// setter's side effects.
	/// </summary>
	private bool		m_isInside;
	/// <summary>
	/// Seconds left to get back in range, computed as TimerSeconds minus the time spent outside. It
	/// can be negative.
	/// </summary>
	private float		m_inverseTime;
	/// <summary>
	/// Seconds left on the stay timer.
	/// </summary>
	private float		m_inverseSecondaryTime;
	private double 		m_curDistance;

	/// <summary>
	/// Seconds spent outside the range since the player last left it. It is reset to 0 on leaving,
	/// and by Invalidate when the tracker was not already InProgress.
	/// </summary>
	public float GetBackInRangeTimer { get; private set; }

    protected abstract Vector3 TargetPosition
    {
        get;
    }

    protected abstract float TargetRange
    {
        get;
    }

	/// <summary>
	/// True once tracking has started and the relevant countdown is not negative: the range
	/// countdown while outside, the stay countdown while inside. For example, with TimerSeconds 10
	/// and 12 seconds outside, the range timer is -2 and no timer is shown.
	/// </summary>
	public bool HasTimer {  get { return VisualTrackerState != Mission.EProgressState.NotStarted && ((!IsInside && GetRangeTimer() >= 0) || (IsInside && GetStayTimer() >= 0)); } }

	/// <summary>
	/// Seconds counted toward StayTimerSeconds. Once tracking has started it keeps counting whether
	/// the player is inside or not, and it is reset only in OnPreActivate.
	/// </summary>
	public float StayInRangeTimer { get; private set; }

    protected ObjectiveStayInRange() {}

    public virtual int FailMessageId
    {
        get { return 7738; }
    }
	protected override void ShowFailMessage()
	{
		base.ShowFailMessage();
        LogicMain.LogicInterface.OnSendInfo( EInfoEventType.TextAnnotation, FailMessageId, ETextAnnotationMode.MessageOpen );
    }

    protected override Mission.EProgressState InitialVisualTrackerState { get { return Mission.EProgressState.NotStarted; } }
    protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }

	protected bool IsInside
	{
		get { return m_isInside; }
		set 
		{
			if (m_isInside == value)
				return;

	        m_isInside = value;

	        // Leaving restarts the count of time outside. Entering for the first time starts
	        // tracking by switching to InRange.
	        if (!m_isInside)
	        {
	            // We left the target area, reset the time we need to get back
	            GetBackInRangeTimer = 0;
	        }
	        else if( VisualTrackerState == Mission.EProgressState.NotStarted )
	        {
                VisualTrackerState = Mission.EProgressState.InRange;
            }
		}
	}

	/// <summary>
	/// A negative StayTimerSeconds disables the stay timer, and then FrameUpdateImpl does not
	/// fulfil the objective.
	/// </summary>
	private bool HasStayTimer { get { return Data.StayTimerSeconds >= 0; } }

	private float InverseTime
	{
		get { return m_inverseTime; }
		set
		{
			// Differences below float.Epsilon are ignored, so UpdateDescription runs only when the
			// value actually moves.
			if (Math.Abs(m_inverseTime - value) < float.Epsilon)
				return;
			m_inverseTime = value;
			UpdateDescription();
		}
	}

	private float InverseSecondaryTime
	{
		get { return m_inverseSecondaryTime; }
		set
		{
			if (Math.Abs(m_inverseSecondaryTime - value) < float.Epsilon)
				return;
			m_inverseSecondaryTime = value;
			UpdateDescription();
		}
	}

	private double CurDistance
	{
		get { return m_curDistance; }
		set 
		{
			if (Math.Abs(m_curDistance - value) < double.Epsilon)
				return;

			m_curDistance = value;
			UpdateDescription();
		}
	}

    public override void FrameUpdateImpl()
    {
		// Nothing is measured or counted while there is no player.
		if (LogicMain.Player == null)
			return;

        // IsInside is set before the timers are read, so a frame that leaves range already uses
        // the reset outside time.
        IsInside = GetComputeIsInRange();
		InverseTime = GetRangeTimer();
		InverseSecondaryTime = GetStayTimer();

        if( !IsInside )
        {
            // Added after the cached timers were read, so the displayed values trail the counter
            // by one frame.
            GetBackInRangeTimer += LogicMain.FrameTime;
        }

        if( VisualTrackerState != Mission.EProgressState.NotStarted )
        {
            if( HasStayTimer )
            {
                StayInRangeTimer += LogicMain.FrameTime;
            }

            // For example, with StayTimerSeconds 30 the objective fulfils on the first frame where
            // StayInRangeTimer exceeds 30.
            if( HasStayTimer && GetStayTimer() < 0 )
            {
                VisualTrackerState = Mission.EProgressState.Fulfilled;
                Result             = Mission.EObjectiveResult.Fulfilled;

                Complete();
            }
        }

        UpdateTargetPositions();
    }

	public override void OnPreActivate()
	{
		// The fields are reset directly, so the property setters neither call UpdateDescription
		// nor change the tracker state before activation.
		m_isInside = false;
		m_inverseTime = 0;
		m_inverseSecondaryTime = 0;
		m_curDistance = 0;

		GetBackInRangeTimer = 0;
		StayInRangeTimer = 0;

		base.OnPreActivate();
	}

	protected virtual bool GetComputeIsInRange()
	{
		// The range test compares squared values, and the square root is taken only for the
		// displayed CurDistance. For example, with range 5, a squared distance of 25 counts as in
		// range.
		var dist = (LogicMain.Player.transform.position - TargetPosition).sqrMagnitude;
		CurDistance = Math.Sqrt(dist);
		var compare = TargetRange * TargetRange;
		var inRange = dist <= compare;
		return inRange;
	}

	public int GetTime()
	{
		// Rounds up, so 2.1 seconds left is shown as 3.
		return IsInside 
			? (int)Mathf.Ceil(GetStayTimer())
			: (int)Mathf.Ceil(GetRangeTimer());
	}

    public override string ToString()
    {
        return "Range: " + TargetRange;
    }

    protected override void Complete()
    {
        // Other states keep their result, for example the Fulfilled state set by the stay timer
        // just before it calls Complete.
        switch( VisualTrackerState )
        {
            case Mission.EProgressState.InProgress:
                VisualTrackerState = Mission.EProgressState.Failed;
                Result             = Mission.EObjectiveResult.Failed;
                break;
            case Mission.EProgressState.InRange:
                VisualTrackerState = Mission.EProgressState.Fulfilled;
                Result             = Mission.EObjectiveResult.Fulfilled;
                break;
        }

        base.Complete();
    }

	public override StringMapper GetStringMapper()
	{
		var stringMapper = base.GetStringMapper();
		stringMapper.Add("current_distance", CurDistance);

		// For example, an InverseTime of 125.7 gives 2 minutes, 5 seconds and 125 total seconds.
		stringMapper.Add("minutes_to_reach", (int)(InverseTime / 60));
		stringMapper.Add("seconds_to_reach", (int)(InverseTime % 60));
		stringMapper.Add("total_seconds_to_reach", (int)InverseTime);

		stringMapper.Add("minutes_to_stay", (int)(InverseSecondaryTime / 60));
		stringMapper.Add("seconds_to_stay", (int)(InverseSecondaryTime % 60));
		stringMapper.Add("total_seconds_to_stay", (int)InverseSecondaryTime);

		// New style custom number strings:
		stringMapper.Add("Current", CurDistance);

		stringMapper.Add("Minutes", (int)(InverseTime / 60));
		stringMapper.Add("Seconds", (int)(InverseTime % 60));
		stringMapper.Add("TotalSeconds", (int)InverseTime);

		stringMapper.Add("SecondaryMinutes", (int)(InverseSecondaryTime / 60));
		stringMapper.Add("SecondarySeconds", (int)(InverseSecondaryTime % 60));
		stringMapper.Add("SecondaryTotalSeconds", (int)InverseSecondaryTime);

        return stringMapper;
    }

    protected void Invalidate()
    {
        // The outside time restarts only when switching into InProgress, so repeated calls do not
        // keep resetting it.
        if( VisualTrackerState != Mission.EProgressState.InProgress )
        {
            GetBackInRangeTimer = 0;
        }
        VisualTrackerState = Mission.EProgressState.InProgress;
    }

	private float GetRangeTimer()
	{
		return Data.TimerSeconds - GetBackInRangeTimer;
	}

	private float GetStayTimer()
	{
		return Data.StayTimerSeconds - StayInRangeTimer;
	}
    
    private void UpdateTargetPositions()
    {
        // Ends up with exactly one marker at TargetPosition, unless the map icon is invalid.
        TargetPositions.ClearIfNotEmpty();

        if (ObjectiveData.MapIcon == EMapIconType.Invalid_EMapIconType)
        {
            return;
        }

        TargetPositions.Add(TargetPosition);
    }
}
