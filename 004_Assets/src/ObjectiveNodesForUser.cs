/*
 * Mission objective nodes driven by serialized data: two timers, a trigger-area fader, a UI
 * tutorial step and a placeholder that always succeeds. Each one supplies its initial result,
 * tracker state and summary state through overridden properties. It then changes Result,
 * VisualTrackerState and VisualSummaryState from its per-frame update or from callbacks, and
 * ObjectiveBase completes it. The trigger-area manager shares a static cache of AnimusObjectFade
 * objects, which is filled on the first read and cleared when the mission unloads. It fades areas
 * in or out as NPCs move through their bounds.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.UI.Localization;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Audio;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.Network.Missions.Mission.Data;


/// <summary>
/// This Node will do exactly what ObjectiveTimer does, but with ObjectiveTimerData wrappers an not:
/// InInitialResult, InTerminationResult
/// and not: EObjectiveProgress, the EProgressState will be correctly mapped
/// This will ensure, that the map creators can do the right thing mission result wise
/// and will not break the game code !
/// </summary>
public class ObjectiveTimer : ObjectiveBase<ObjectiveTimerData>, Mission.IObjectiveTimer
{
    /// <summary>
    /// Elapsed seconds, advanced by LogicMain.FrameTime each frame and compared with
    /// Data.TimeInSeconds to decide when the completion wrapper applies.
    /// </summary>
    private float m_currentTime;
    private ObjectiveTimer()
    {
    }

    public bool HasTimer { get { return true; } }

    /// <summary>
    /// The initial result, summary state and tracker state all come from InitialResultWrapper,
    /// translated from the protocol enums by the static helpers below.
    /// </summary>
    protected override Mission.EObjectiveResult InitialResult { get { return ToResult(this.Data.InitialResultWrapper.Result); } }
    protected override bool InitialVisualSummaryState { get { return ToSummaryState(this.Data.InitialResultWrapper.Tracker); } }

    protected override void ShowFailMessage()
    {
        base.ShowFailMessage();
        LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, 7742, ETextAnnotationMode.MessageOpen);
    }

    protected override Mission.EProgressState InitialVisualTrackerState { get { return ToTrackerState(this.Data.InitialResultWrapper.Tracker); } }

    private float CurrentTime
    {
        get { return this.m_currentTime; }
        set
        {
            // Changes smaller than float.Epsilon are ignored, so UpdateDescription runs only when
            // the time really moves. Assigning 0 when the value is already 0 does nothing.
            if (Math.Abs(this.m_currentTime - value) < float.Epsilon)
            {
                return;
            }

            this.m_currentTime = value;
            this.UpdateDescription();
        }
    }

    public override void OnPreActivate()
    {
        base.OnPreActivate();
        // Goes through the property, so the description refreshes if time was left over from an
        // earlier run.
        this.CurrentTime = 0;
    }

    public override void FrameUpdateImpl()
    {
        // Before the limit this returns early. Once elapsed time reaches the limit, each run
        // writes the tracker, summary and result from CompletionResultWrapper. Example: with a
        // limit of 10 and a frame time of 0.5, the twentieth frame makes CurrentTime 10 and
        // applies the completion result.
        this.CurrentTime += LogicMain.FrameTime;
        if (this.CurrentTime < this.Data.TimeInSeconds)
        {
            return;
        }

        var completionResult = this.Data.CompletionResultWrapper;
        this.VisualTrackerState = ToTrackerState(completionResult.Tracker);
        this.VisualSummaryState = ToSummaryState(completionResult.Tracker);
        this.Result = ToResult(completionResult.Result);
    }

    protected override void Complete()
    {
        // Completing before the limit applies TerminationResultWrapper instead. At or past the
        // limit, the completion values already set in FrameUpdateImpl stay.
        if (this.CurrentTime < this.Data.TimeInSeconds)
        {
            var terminationResult = this.Data.TerminationResultWrapper;
            this.VisualTrackerState = ToTrackerState(terminationResult.Tracker);
            this.VisualSummaryState = ToSummaryState(terminationResult.Tracker);
            this.Result = ToResult(terminationResult.Result);
        }

        base.Complete();
    }

    public override void OnActivate()
    {
        base.OnActivate();


        // Writes the field directly, so unlike the property it does not call UpdateDescription.
        this.m_currentTime = 0;
    }

    public int GetTime()
    {
        // Remaining whole seconds, with elapsed time truncated: a limit of 60 with 12.7 elapsed
        // gives 60 - 12 = 48.
        return this.Data.TimeInSeconds - (int)this.CurrentTime;
    }

    public override string ToString()
    {
        return string.Format("Timer: {0}s", this.Data.TimeInSeconds);
    }

    public override StringMapper GetStringMapper()
    {
        StringMapper map = base.GetStringMapper();
        // Example: a GetTime() of 125 gives minutes 2, seconds 5 and total seconds 125.
        TimeSpan ts = TimeSpan.FromSeconds(GetTime());
        map.Add("minutes", ts.Minutes);
        map.Add("seconds", ts.Seconds);
        // note : some missions missions use "Total" others "total"
        map.Add("total_seconds", ts.TotalSeconds);
        map.Add("TotalSeconds", ts.TotalSeconds);
        return map;
    }

    private static bool ToSummaryState(EObjectiveProgress _tracker)
    {
        // Returns true for succeeded, in-range and in-progress trackers. NotStarted, Failed and
        // any other value give false.
        switch (_tracker)
        {
            case EObjectiveProgress.Succeeded_EObjectiveProgress:
            case EObjectiveProgress.InRange_EObjectiveProgress:
            case EObjectiveProgress.InProgress_EObjectiveProgress:
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }

    private static Mission.EProgressState ToTrackerState(EObjectiveProgress _tracker)
    {
        // One-to-one mapping from the protocol progress enum. Any unlisted value throws
        // ArgumentOutOfRangeException, so new protocol values must be added here.
        switch (_tracker)
        {
            case EObjectiveProgress.NotStarted_EObjectiveProgress:
                {
                    return Mission.EProgressState.NotStarted;
                }
            case EObjectiveProgress.Succeeded_EObjectiveProgress:
                {
                    return Mission.EProgressState.Fulfilled;
                }
            case EObjectiveProgress.Failed_EObjectiveProgress:
                {
                    return Mission.EProgressState.Failed;
                }
            case EObjectiveProgress.InRange_EObjectiveProgress:
                {
                    return Mission.EProgressState.InRange;
                }
            case EObjectiveProgress.InProgress_EObjectiveProgress:
                {
                    return Mission.EProgressState.InProgress;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException("_tracker");
                }
        }
    }

    private Mission.EObjectiveResult ToResult(EObjectiveResult _initialResult)
    {
        // Succeeded maps to Fulfilled, and any value other than the three listed throws.
        switch (_initialResult)
        {
            case EObjectiveResult.Undefined_EObjectiveResult:
                {
                    return Mission.EObjectiveResult.Undefined;
                }
            case EObjectiveResult.Succeeded_EObjectiveResult:
                {
                    return Mission.EObjectiveResult.Fulfilled;
                }
            case EObjectiveResult.Failed_EObjectiveResult:
                {
                    return Mission.EObjectiveResult.Failed;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException("_initialResult");
                }
        }
    }
}


public class ObjectiveTimeLimit : ObjectiveBase<ObjectiveTimeLimitData>, Mission.IObjectiveTimer
{
    private float m_currentTime;

    private ObjectiveTimeLimit()
    {
    }

    /// <summary>
    /// With WaitForTimerEnd off, the objective starts out fulfilled, with summary true and result
    /// Fulfilled. With it on, the result stays Undefined until the limit is reached.
    /// </summary>
    protected override bool InitialVisualSummaryState
    {
        get
        {
            return !this.Data.WaitForTimerEnd;
        }
    }

    protected override Mission.EObjectiveResult InitialResult
    {
        get
        {
            return this.Data.WaitForTimerEnd ? Mission.EObjectiveResult.Undefined : Mission.EObjectiveResult.Fulfilled;
        }
    }

    protected override void ShowFailMessage()
    {
        base.ShowFailMessage();
        LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, 7742, ETextAnnotationMode.MessageOpen);
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get
        {
            return Mission.EProgressState.InProgress;
        }
    }

    public override void PrepareRevive()
    {
        base.PrepareRevive();
        // Rewinds elapsed time by TimeForRetry for a revive, floored at zero. With 50 elapsed and
        // a retry time of 20, 30 remains; with 10 elapsed, 0 remains.
        this.CurrentTime = Mathf.Max(this.CurrentTime - this.Data.TimeForRetry, 0.0f);
    }

    public override void FrameUpdateImpl()
    {
        // At the limit, Invert makes reaching the time a success: tracker Fulfilled, summary true,
        // and Result set to Fulfilled only when WaitForTimerEnd is on; otherwise Result is left as
        // it is. Without Invert, reaching the limit fails the objective. In either case Complete
        // is called at once.
        this.CurrentTime += LogicMain.FrameTime;
        if (this.CurrentTime < this.Data.TimeInSeconds)
        {
            return;
        }

        if (this.Data.Invert)
        {
            this.VisualTrackerState = Mission.EProgressState.Fulfilled;
            this.VisualSummaryState = true;
            if (this.Data.WaitForTimerEnd)
            {
                this.Result = Mission.EObjectiveResult.Fulfilled;
            }
        }
        else
        {
            this.VisualTrackerState = Mission.EProgressState.Failed;
            this.VisualSummaryState = false;
            this.Result = Mission.EObjectiveResult.Failed;
        }

        this.Complete();
    }

    private float CurrentTime
    {
        get { return this.m_currentTime; }
        set
        {
            if (Math.Abs(this.m_currentTime - value) < float.Epsilon)
            {
                return;
            }

            this.m_currentTime = value;
            this.UpdateDescription();
        }
    }

    public override void OnActivate()
    {
        base.OnActivate();

        // Writes the field directly and skips UpdateDescription, as in ObjectiveTimer.OnActivate.
        this.m_currentTime = 0;
    }

    protected override void Complete()
    {
        if (this.Result == Mission.EObjectiveResult.Undefined)
        {
            // Runs only when no result has been set yet. Invert then shows the tracker as InRange
            // with summary false; otherwise it shows Fulfilled with summary true.
            this.VisualTrackerState = this.Data.Invert ? Mission.EProgressState.InRange : Mission.EProgressState.Fulfilled;
            this.VisualSummaryState = !this.Data.Invert;
        }

        base.Complete();
    }

    public override StringMapper GetStringMapper()
    {
        StringMapper map = base.GetStringMapper();
        TimeSpan ts = TimeSpan.FromSeconds(GetTime());
        map.Add("minutes", ts.Minutes);
        map.Add("seconds", ts.Seconds);
        // note : some missions missions use "Total" others "total"
        map.Add("total_seconds", ts.TotalSeconds);
        map.Add("TotalSeconds", ts.TotalSeconds);
        return map;
    }

    public override string ToString()
    {
        string result;
        // Invert presents the value as a countdown, for example "Counter: T-30s" rather than
        // "Timer: 30s".
        if (!this.Data.Invert)
        {
            result = string.Format("Timer: {0}s", this.Data.TimeInSeconds);
        }
        else
        {
            result = string.Format("Counter: T-{0}s", this.Data.TimeInSeconds);
        }

        return result;
    }

    public int GetTime()
    {
        // Uses the same truncation as ObjectiveTimer.GetTime. After PrepareRevive the value grows
        // again by the rewound amount.
        return this.Data.TimeInSeconds - (int)this.CurrentTime;
    }

    public bool HasTimer
    {
        get { return true; }
    }
}

public class ObjectiveTriggerAreaManager : ObjectiveBase<ObjectiveTriggerAreaManagerData>
{
    /// <summary>
    /// Runtime state for one fade target: the last time an NPC was seen in its bounds and whether
    /// it is shown. Each change is reported through VisibilityChanged.
    /// </summary>
    [Serializable]
    public class TriggerAreaData
    {
        /// <summary>
        /// How long, on the Timer singleton's clock, an area stays visible after its last Peek.
        /// </summary>
        private const double c_BlendDelay = .2f;
        public event Action<TriggerAreaData> VisibilityChanged;

        public AnimusObjectFade Target;

        /// <summary>
        /// The latest time Peek was called. Because of the Math.Max it only ever moves forward.
        /// </summary>
        private float m_lastTimeUsed;
        private bool m_isVisible;

        public EEffectSpawnerSoundType SoundTypeIn = EEffectSpawnerSoundType.Ground_EEffectSpawnerSoundType;
        public EEffectSpawnerSoundType SoundTypeOut = EEffectSpawnerSoundType.GroundRemove_EEffectSpawnerSoundType;

        public Bounds MeshBoundsInner { get; set; }

        public Bounds MeshBoundsOuter { get; set; }

        public void Peek()
        {
            // After the Max, m_lastTimeUsed is at least time, so the comparison always holds and
            // Peek always makes the area visible.
            var time = Singleton<Timer>.Instance.time;
            this.m_lastTimeUsed = Math.Max(time, this.m_lastTimeUsed);
            this.IsVisible = (this.m_lastTimeUsed + c_BlendDelay) >= time;
        }

        public void UpdateVisibility()
        {
            // Hides the area once more than the blend delay has passed since the last Peek. Peeked
            // at 10.0, it turns invisible on the first update after 10.2.
            if (this.IsVisible && (this.m_lastTimeUsed + c_BlendDelay) < Singleton<Timer>.Instance.time)
            {
                this.IsVisible = false;
            }
        }

        public bool IsVisible
        {
            get { return this.m_isVisible; }
            set
            {
                // VisibilityChanged fires only on a real change, so repeated Peeks while visible
                // do not retrigger sounds or fades.
                if (this.m_isVisible == value)
                {
                    return;
                }

                this.m_isVisible = value;
                this.InvokeVisibilityChanged(this);
            }
        }

        private void InvokeVisibilityChanged(TriggerAreaData _isVisible)
        {
            var handler = this.VisibilityChanged;
            if (handler != null)
            {
                handler(_isVisible);
            }
        }
    }

    /// <summary>
    /// Rebuilt from Data.Targets on each OnPostRead. It holds only entries whose effect was found
    /// in s_effects.
    /// </summary>
    public List<TriggerAreaData> Targets = new List<TriggerAreaData>();

    public ObjectiveTriggerAreaManager()
    {
    }

    /// <summary>
    /// Scene-wide index of AnimusObjectFade by UniqueID. It is shared by every manager instance and
    /// cleared when the mission unloads.
    /// </summary>
    private static BBDictionary<int, AnimusObjectFade> s_effects = new BBDictionary<int, AnimusObjectFade>();

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get
        {
            return Mission.EProgressState.InProgress;
        }
    }

    protected override bool InitialVisualSummaryState
    {
        get
        {
            return true;
        }
    }

    protected override Mission.EObjectiveResult InitialResult
    {
        get
        {
            return Mission.EObjectiveResult.Undefined;
        }
    }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);

        // The first read after a load, or after an unload, indexes the scene's fade objects.
        if (!s_isInitialized)
        {
            InitStatic();
        }

        this.Targets.Clear();
        for (int i = 0; i < this.Data.Targets.Count; i++)
        {
            var sourt = this.Data.Targets[i];
            AnimusObjectFade aof;
            // IDs missing from the index are reported through Verify and skipped, so Targets can
            // be shorter than Data.Targets.
            if (!Assets.Scripts.Engine.Helpers.Verify(s_effects.TryGetValue(sourt.ID, out aof), "ObjectiveTriggerAreaManaget.OnPostRead: Effects do not contain {0}!", sourt.ID))
            {
                continue;
            }

            var nsourt = new TriggerAreaData()
            {
                SoundTypeIn = sourt.SoundTypeIn,
                SoundTypeOut = sourt.SoundTypeOut,
                Target = aof,
                MeshBoundsInner = aof.gameObject.ComputeMeshBounds(),
            };

            // The inner box keeps the mesh footprint but is 100 taller. The outer box adds 2 more
            // on x and z and 100 more on y. Example: a mesh of size (4,2,4) gives an inner box of
            // (4,102,4) and an outer box of (6,202,6), one unit wider on each horizontal side.
            nsourt.MeshBoundsInner = new Bounds(nsourt.MeshBoundsInner.center, nsourt.MeshBoundsInner.size + Vector3.up*100.0f);
            nsourt.MeshBoundsOuter = new Bounds(nsourt.MeshBoundsInner.center, nsourt.MeshBoundsInner.size + new Vector3(2, 100, 2));
            this.Targets.Add(nsourt);
        }
    }

    private void TriggerAreaDataOnVisibilityChanged(TriggerAreaData _triggerAreaData)
    {
        if (_triggerAreaData.IsVisible)
        {
            PlaySound(_triggerAreaData.SoundTypeIn);
            _triggerAreaData.Target.FadeIn();
        }
        else
        {
            PlaySound(_triggerAreaData.SoundTypeOut);
            _triggerAreaData.Target.FadeOut();
        }
    }


    private static bool s_isInitialized = false;

    private static void InitStatic()
    {
        // The flag is set first. The handler subscribed below undoes the whole setup when the
        // mission unloads.
        s_isInitialized = true;

        Singleton<MissionManager>.Instance.OnMissionStateChanged += OnMissionStateChanged;

        var aofs = FindObjectsOfType<AnimusObjectFade>();
        for (int i = 0; i < aofs.Length; i++)
        {
            // A later object with the same UniqueID overwrites an earlier one.
            s_effects[aofs[i].UniqueID] = aofs[i];
        }
    }

    private static void OnMissionStateChanged(Mission.EMissionState _state)
    {
        if (!s_isInitialized)
        {
            return;
        }

        var unloading = _state == Mission.EMissionState.Unloading;
        if (!unloading)
        {
            return;
        }

        // Clearing the index, unsubscribing and resetting the flag together make the next
        // OnPostRead reindex the scene and subscribe exactly once again.
        s_effects.Clear();

        Singleton<MissionManager>.Instance.OnMissionStateChanged -= OnMissionStateChanged;
        s_isInitialized = false;

    }


    public override void OnActivate()
    {
        base.OnActivate();

        for (int i = 0; i < this.Targets.Count; i++)
        {
            var target = this.Targets[i];
            if (target.Target != null)
            {
                // Each fade is put back to its start state before subscribing, so the first
                // visibility change fades from a known point.
                target.Target.ToStart();
            }

            // Must stay paired with the unsubscribe in OnDeactivate. Activating twice without
            // deactivating would run the handler twice for each change.
            target.VisibilityChanged += this.TriggerAreaDataOnVisibilityChanged;
        }
    }

    public override void OnDeactivate()
    {
        for (int i = 0; i < this.Targets.Count; i++)
        {
            var target = this.Targets[i];
            target.VisibilityChanged -= this.TriggerAreaDataOnVisibilityChanged;
        }

        base.OnDeactivate();
    }

    public override void FrameUpdateImpl()
    {
        if (this.Targets.Count == 0)
        {
            base.FrameUpdateImpl();
            return;
        }

        // Peeks when an NPC is inside the inner box of a hidden area, or inside the wider outer
        // box of a visible one. An area therefore appears only once an NPC comes close, then stays
        // shown while any NPC remains within the margin.
        for (int i = 0; i < LogicMain.EntityManager.NpcCharacterCount; i++)
        {
            var npc = LogicMain.EntityManager.GetNpcCharacter(i);
            var pos = npc.Position;
            for (int j = 0; j < this.Targets.Count; j++)
            {
                var target = this.Targets[j];
                var intersectsInner = target.MeshBoundsInner.Contains(pos);
                var intersectsOuter = target.MeshBoundsOuter.Contains(pos);

                if ((intersectsInner && !target.IsVisible) ||
                    (intersectsOuter && target.IsVisible))
                {
                    target.Peek();
                }
            }
        }

        // Runs after all peeks, so an area kept alive this frame is not hidden. Areas with no peek
        // within the blend delay become invisible and fade out.
        for (int j = 0; j < this.Targets.Count; j++)
        {
            this.Targets[j].UpdateVisibility();
        }

        base.FrameUpdateImpl();
    }

    private static void PlaySound(EEffectSpawnerSoundType _soundType)
    {
        // Ground and GroundRemove both play the ground-appear sound, and any value not listed
        // plays nothing.
        switch (_soundType)
        {
            case EEffectSpawnerSoundType.Object_EEffectSpawnerSoundType:
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_animus_tutorial_item_appear);
                break;
            case EEffectSpawnerSoundType.Ground_EEffectSpawnerSoundType:
            case EEffectSpawnerSoundType.GroundRemove_EEffectSpawnerSoundType:
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_animus_tutorial_ground_appear);
                break;
        }
    }
}

public class ObjectiveUi : ObjectiveBase<ObjectiveUiData>
{
    public ObjectiveUi()
    {
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get
        {
            // Without WaitForInput the step starts fulfilled. With it, the step stays in progress
            // until OnWidgetPress matches.
            return this.Data.WaitForInput
                ? Mission.EProgressState.InProgress
                : Mission.EProgressState.Fulfilled;
        }
    }

    protected override bool InitialVisualSummaryState
    {
        get
        {
            return true;
        }
    }

    protected override Mission.EObjectiveResult InitialResult
    {
        get
        {
            return this.Data.WaitForInput
                ? Mission.EObjectiveResult.Undefined
                : Mission.EObjectiveResult.Fulfilled;
        }
    }

    public override void OnActivate()
    {
        base.OnActivate();
        // Applies the configured action to the widget at TargetPath. OnDeactivate undoes the same
        // action, so the two switches must stay mirrored.
        switch (this.Data.Action)
        {
            case EAction.Hide:
                LogicMain.LogicInterface.Tutorial_WidgetVisible(this.Data.TargetPath, false);
                break;
            case EAction.Block:
                LogicMain.LogicInterface.Tutorial_WidgetBlocked(this.Data.TargetPath, true);
                break;
            case EAction.Highlight:
                LogicMain.LogicInterface.Tutorial_WidgetHighlight(this.Data.TargetPath, true);
                break;
        }
    }

    public override void OnDeactivate()
    {
        base.OnDeactivate();

        switch (this.Data.Action)
        {
            case EAction.Hide:
                LogicMain.LogicInterface.Tutorial_WidgetVisible(this.Data.TargetPath, true);
                break;
            case EAction.Block:
                LogicMain.LogicInterface.Tutorial_WidgetBlocked(this.Data.TargetPath, false);
                break;
            case EAction.Highlight:
                LogicMain.LogicInterface.Tutorial_WidgetHighlight(this.Data.TargetPath, false);
                break;
        }
    }

    /// <summary>
    /// This empty override means completion comes only from OnWidgetPress, and the base frame
    /// update is not run.
    /// </summary>
    public override void FrameUpdateImpl()
    {
    }

    public void OnWidgetPress(string _path)
    {
        // Matches when the target path begins with the pressed path, so a press on "Hud/Map" also
        // satisfies a target of "Hud/Map/Button". Presses are ignored unless WaitForInput is set.
        if (this.Data.TargetPath.StartsWith(_path) && this.Data.WaitForInput)
        {
            this.VisualTrackerState = Mission.EProgressState.Fulfilled;
            this.Result = Mission.EObjectiveResult.Fulfilled;
        }
    }
}

public class ObjectiveVoid : ObjectiveBase<ObjectiveVoidData>
{
    private ObjectiveVoid()
    {
    }

    protected override Mission.EObjectiveResult InitialResult
    {
        get { return Mission.EObjectiveResult.Undefined; }
    }

    protected override bool InitialVisualSummaryState
    {
        get { return true; }
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get
        {
            return Mission.EProgressState.Fulfilled;
        }
    }

    public override void FrameUpdateImpl()
    {
        base.FrameUpdateImpl();
        // Becomes Fulfilled on its first frame update, after the base update has run.
        this.Result = Mission.EObjectiveResult.Fulfilled;
    }

    public override string ToString()
    {
        return "Empty objective";
    }
}
