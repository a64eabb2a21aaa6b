/*
 * Checks the player's alert level against a configured maximum each frame, with an optional
 * stay-below timer. The level is read from the UI logic interface, and IsMatch compares it to the
 * data's maximum using the configured comparer. While it matches, the remaining time counts down
 * from StayBelowSec since the last timer reset, and the objective is marked fulfilled once that
 * reaches zero. When the level stops matching, the data decides between resetting the objective's
 * state and timer, failing and completing, or just restarting the timer. Complete then aligns
 * Result with the tracker state for resettable objectives.
 */
using AcierProtocol;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission.Interfaces;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.Network.Missions.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using UnityEngine;

public class ObjectiveNotoriety : ObjectiveBase<ObjectiveNotorietyData>, Mission.IObjectiveTimer
{
    //Timer
    private float m_timer;

    //Check values
    private EAlertLevel m_currentAlertLevel;

    /// <summary>
    /// Last seconds value shown in the description, cached so the text is refreshed only when it
    /// changes.
    /// </summary>
    private int m_remainingTime;

    private ObjectiveNotoriety()
    {
    }

    protected override bool InitialVisualSummaryState { get { return false; } }

    protected override Mission.EObjectiveResult InitialResult { get { return Mission.EObjectiveResult.Undefined; } }

    protected override void ShowFailMessage()
    {
        // The failure annotation is only shown when the alert level is outside the allowed range
        // at that moment.
        if (!IsMatch)
        {
            base.ShowFailMessage();
            LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, 7737, ETextAnnotationMode.MessageOpen);
        }
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get { return Mission.EProgressState.InProgress; }
    }

    public override void OnActivate()
    {
        base.OnActivate();
        ResetTimer();
        m_remainingTime = 0;
        m_currentAlertLevel = EAlertLevel.Anonymous;
    }

    public override void PrepareRevive()
    {
        base.PrepareRevive();
        // On revive the notoriety stat is clamped. An Anonymous limit clears it, an Alerted limit caps
        // it at 0.5, and other limits leave it unchanged.
        var corruptObject = LogicMain.PlayerEntity.EntityStats.GetStatValue(EStatType.Character_Conspicuous_Notoriety);
        switch (Data.MaxNotoriety)
        {
            case EAlertLevel.Anonymous:
                corruptObject.Value_float = 0;
                break;

            case EAlertLevel.Alerted:
                corruptObject.Value_float = Mathf.Min(.5f, corruptObject.Value_float);
                break;
        }
    }

    public override void FrameUpdateImpl()
    {
        if (!IsActive) return;
        if (LogicMain.PlayerEntity == null) return;

        // Must be read before IsMatch, which compares this cached level.
        m_currentAlertLevel = Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.LogicInterface.PlayerAlertLevel;

        if (IsMatch)
        {
            RemainingTime = GetTime();

            // A negative StayBelowSec turns off fulfillment by timer. Fulfillment here does not
            // call Complete, so a later mismatch can still reset or fail the objective.
            if (HasTimerInternal && RemainingTime <= 0)
            {
                VisualTrackerState = Mission.EProgressState.Fulfilled;
                VisualSummaryState = true;
                Result = Mission.EObjectiveResult.Fulfilled;
                UpdateDescription();
            }
        }
        else if (Data.ResetIfInvalidated)
        {
            // Resetting the timer means the full StayBelowSec must pass again once the level
            // matches.
            ResetTimer();
            VisualTrackerState = InitialVisualTrackerState;
            VisualSummaryState = InitialVisualSummaryState;
            Result = InitialResult;
            UpdateDescription();
        }
        else if (Data.FailOnTransgression)
        {
            VisualTrackerState = Mission.EProgressState.Failed;
            Result = Mission.EObjectiveResult.Failed;
            Complete();
        }
        else
            ResetTimer();
    }

    private int RemainingTime
    {
        get { return m_remainingTime; }
        set
        {
            if (m_remainingTime == value) return;
            m_remainingTime = value;
            UpdateDescription();
        }
    }

    protected override void Complete()
    {
        // For resettable objectives the Result is taken from the tracker state at completion time.
        // Other states leave Result as it is.
        if (Data.ResetIfInvalidated)
        {
            switch (VisualTrackerState)
            {
                case Mission.EProgressState.Failed:
                    Result = Mission.EObjectiveResult.Failed;
                    break;

                case Mission.EProgressState.Fulfilled:
                    Result = Mission.EObjectiveResult.Fulfilled;
                    break;
            }
        }

        base.Complete();
    }

    private bool IsMatch
    {
        get
        {
            return ECompareUtils.IsTrue(Data.Comparer, m_currentAlertLevel, Data.MaxNotoriety);
        }
    }

    public override Assets.Scripts.UI.Localization.StringMapper GetStringMapper()
    {
        // Alert level descriptions are looked up by the enum's integer value used as an index.
        string maxNotorietyString = LocalizationManager.Instance.Get((StringId)Singleton<UIDataMapper>.Instance.AlertLevelDescriptions[(int)Data.MaxNotoriety].DescriptionId);
        string curentNotorityString = LocalizationManager.Instance.Get((StringId)Singleton<UIDataMapper>.Instance.AlertLevelDescriptions[(int)m_currentAlertLevel].DescriptionId);
        int time = GetTime();

        var mapper = base.GetStringMapper();

        mapper.Add("alert_level_current", curentNotorityString);
        mapper.Add("alert_level_maximum", maxNotorietyString);
        // For example, 7 seconds left gives ": 7", and zero or less gives an empty string. The
        // same three values are also published under a second set of keys.
        mapper.Add("timer", time > 0 ? ": " + time : string.Empty);
        mapper.Add("alert_timer", time > 0 ? ": " + time : string.Empty);

        mapper.Add("Current", curentNotorityString);
        mapper.Add("Threshold", maxNotorietyString);
        mapper.Add("Seconds", time > 0 ? ": " + time : string.Empty);

        return mapper;
    }

    private void ResetTimer()
    {
        m_timer = LogicMain.CurrentTime;
        UpdateDescription();
    }

    public override string ToString()
    {
        return string.Format("{0} {1}", Data.Comparer, Data.MaxNotoriety);
    }

    public int GetTime()
    {
        // Elapsed time is floored before subtracting. With StayBelowSec 10 and 3.7 seconds since
        // the reset, this returns 7.
        return Data.StayBelowSec - Mathf.FloorToInt(LogicMain.CurrentTime - m_timer);
    }

    public bool HasTimer
    {
        // Always false, so the shared timer interface never reports this timer. The countdown uses
        // HasTimerInternal instead.
        get { return false; }
    }

    bool HasTimerInternal
    {
        get { return Data.StayBelowSec >= 0 && IsMatch; }
    }
}
