/*
 * Runs a race between the player and NPC challenger formations along an ordered list of waypoints.
 * On activation, each challenger gets a generated patrol waypoint at the first waypoint and a
 * marker object is spawned there. While not started, entering the current waypoint's range starts
 * a 3-second countdown. Once the countdown has run out with the player in range, StartMatch
 * generates the challengers' remaining waypoints, forces sprinting and moves to in-progress. In
 * progress, each waypoint the player reaches advances Value and moves the marker. Reaching the end
 * fulfills the objective, and a challenger formation inside the last waypoint's range fails it.
 * OnReadCompleted must resolve Challengers and Waypoints before activation, and OnDeactivate
 * destroys the generated waypoints and marker and clears the sprint override.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission.Interfaces;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using AcierProtocol;
using SolraDor.Utils;
using UnityEngine;
using Helpers = Assets.Scripts.Engine.Helpers;

public class ObjectiveParkour : ObjectiveBase<ObjectiveParkourData>, Mission.IObjectiveTimer, IObjectiveValue
{
    private const int c_CountdownDuration = 3;

    /// <summary>
    /// Set in OnPostRead to the guid of the static object type resolved from the data.
    /// </summary>
    [Assets.Scripts.Mission.Mission.StaticObjectTypeGuid]
    public int WaypointMarker;

    /// <summary>
    /// Per-challenger record, created when its first generated waypoint is set up, holding the
    /// formation, its patrol component and the waypoints generated for it.
    /// </summary>
    private class ChallengerData
    {
        public ChallengerData()
        {
        }

        public MissionNpcFormation Formation { get; set; }

        public Assets.Scripts.Mission.Logic.Components.Patrol PatrolComponent { get; set; }

        public List<MissionWaypoint> Waypoints { get; set; }
    }

    #region Fields
    private bool m_countdownStarted;
    private StaticObjectData.IStaticObjectDefinition m_entityDefinition;
    private Dictionary<MissionNpcSpawn, ChallengerData> m_challengerContent = new Dictionary<MissionNpcSpawn, ChallengerData>();

    /// <summary>
    /// Stays at double.MaxValue until StartCountdown stores the start time.
    /// </summary>
    private double m_startTime = double.MaxValue;
    /// <summary>
    /// Highest patrol waypoint index reached by any challenger, not tracked per challenger.
    /// </summary>
    private int m_furthestReachedChallengerWaypoint = 0;
    private HighlightBehaviour m_marker;

    /// <summary>
    /// Index of the player's next waypoint, which is also the number of waypoints already passed.
    /// </summary>
    private int m_value;
    #endregion Fields

    #region Events
    public event ValueChangedDelegate ValueChanged;
    #endregion Events

    #region Members

    public List<MissionNpcSpawn> Challengers = new List<MissionNpcSpawn>();
    public List<MissionTarget> Waypoints = new List<MissionTarget>();

    private ObjectiveParkour()
    {
    }

    public bool ChallengerReachedLastWaypoint
    {
        get
        {
            for (int i = 0, count = Challengers.Count; i < count; i++)
            {
                MissionNpcSpawn challenger = Challengers[i];
                Assets.Scripts.Mission.Logic.Components.Patrol challengerPatrol = m_challengerContent[challenger].PatrolComponent;
                Vector3 formationCenter = challengerPatrol.Formation.CalcCurrentMemberCenter();
                var challengerToWaypoint = LastWaypoint.Position - formationCenter;
                // Compares the shared maximum across all challengers with the last index, then
                // checks each challenger's own formation center.
                bool isChallengerUpToEnd = FurthestReachedChallengerWaypoint == Waypoints.Count - 1;
                if (isChallengerUpToEnd)
                {
                    //Formation could have missed last waypoint due to its height and slope
                    bool isInsideLastWaypointRange = LastWaypoint.Data.Range * LastWaypoint.Data.Range >= challengerToWaypoint.sqrMagnitude;
                    if (isInsideLastWaypointRange)
                        return true;
                }
            }
            return false;
        }
    }

    public bool HasTimer
    {
        get
        {
            // True only before the match starts and while the countdown has not gone below zero.
            return VisualTrackerState == Mission.EProgressState.NotStarted && GetTime() >= 0;
        }
    }

    public int Value
    {
        get { return m_value; }
        protected set
        {
            if (m_value == value) return;
            m_value = value;
            // Raises ValueChanged for listeners.
            OnValueChanged();
        }
    }

    #endregion Members

    protected override Mission.EObjectiveResult InitialResult
    {
        get { return Mission.EObjectiveResult.Undefined; }
    }

    protected override bool InitialVisualSummaryState
    {
        get { return false; }
    }

    protected override void ShowFailMessage()
    {
        base.ShowFailMessage();
        LogicMain.LogicInterface.OnSendInfo(EInfoEventType.TextAnnotation, 7746, ETextAnnotationMode.MessageOpen);
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get { return Mission.EProgressState.NotStarted; }
    }

    #region Waypoint Properties

    private MissionTarget CurrentWaypoint
    {
        get
        {
            // Null once every waypoint has been passed, which FrameUpdateImpl treats as the
            // finish.
            if (Value >= Waypoints.Count) return null;
            return Waypoints[Value];
        }
    }

    private MissionTarget LastWaypoint
    {
        // Assumes at least one waypoint exists.
        get { return Waypoints[Waypoints.Count-1]; }
    }

    private bool ReachedCurrentWaypoint
    {
        // Before the match, Value is 0, so this tests the starting waypoint.
        get
        {
            var playerPos = LogicMain.Player.transform.position;
            var playerToWaypoint = CurrentWaypoint.Position - playerPos;
            return CurrentWaypoint.Data.Range * CurrentWaypoint.Data.Range >= playerToWaypoint.sqrMagnitude;
        }
    }

    /// <summary>
    /// The furthest-reached waypoint of any of the challengers.
    /// </summary>
    private int FurthestReachedChallengerWaypoint
    {
        get { return m_furthestReachedChallengerWaypoint; }
        set
        {
            if (m_furthestReachedChallengerWaypoint == value) return;
            m_furthestReachedChallengerWaypoint = value;
            // Listeners get ValueChanged for challenger progress as well as for the player's own
            // progress.
            OnValueChanged();
            UpdateDescription();
        }
    }
    #endregion Waypoint Properties

    #region Methods

    public override void FrameUpdateImpl()
    {
        if (IsActive == false) return;
        UpdateTargetPositions();

        switch (VisualTrackerState)
        {
            case Mission.EProgressState.NotStarted:
                // The countdown starts on the first frame in range. If the player leaves and comes
                // back after it has run out, the match starts at once.
                if (ReachedCurrentWaypoint && (m_countdownStarted == false))
                {
                    StartCountdown();
                }
                else if (ReachedCurrentWaypoint && m_countdownStarted && (GetTime() <= 0))
                {
                    StartMatch();
                }
                break;
            case Mission.EProgressState.InProgress:
                if (ReachedCurrentWaypoint)
                {
                    // Advances at most one waypoint per frame.
                    Value++;
                    
                    //Move marker to next target
                    if (CurrentWaypoint != null)
                        m_marker.transform.position = CurrentWaypoint.Position;
                    else
                        m_marker.Activate(false);

                    UpdateDescription();
                }

                // The player's finish is checked before the challengers' on the same frame, so
                // reaching the last waypoint first wins.
                if (CurrentWaypoint == null)
                {
                    VisualTrackerState = Mission.EProgressState.Fulfilled;
                    VisualSummaryState = true;
                    Result = Mission.EObjectiveResult.Fulfilled;
                    Complete();
                }
                else
                {
                    FurthestReachedChallengerWaypoint = ComputeFurthestChallengerWaypoint();

                    if (ChallengerReachedLastWaypoint)
                    {
                        VisualTrackerState = Mission.EProgressState.Failed;
                        Result = Mission.EObjectiveResult.Failed;
                        Complete();
                    }
                }
                break;
        }
    }

    public int GetTime()
    {
        // Elapsed time is rounded, not floored. Starting at 100.0 with the current time at 101.6,
        // this returns 3 - 2 = 1.
        return c_CountdownDuration - Mathf.RoundToInt((float)(LogicMain.CurrentTime - m_startTime));
    }
    public override void OnActivate()
    {
        base.OnActivate();
        // Challengers are placed at the start before the marker is spawned on the first waypoint.
        SetupChallengers();
        if (Waypoints.Count > 0)
        {
            m_marker = SetupMarker(Waypoints[0].transform);
        }
        UpdateDescription();
    }
    public override void OnDeactivate()
    {
        AudioManager.Instance.EventManager.OnLeaveParkour();
        // Clears the sprint override set by StartMatch.
        LogicMain.PlayerEntity.EntityStats.Set_bool(EStatType.Player_SprintInHighProfileOverride, false);
        RemoveAllWaypoints();
        if (m_marker != null)
        {
            UnityEngine.Object.Destroy(m_marker.gameObject);
            m_marker = null;
        }
        base.OnDeactivate();
    }

    public override void OnPostRead(MissionBaseData _nodeContent)
    {
        base.OnPostRead(_nodeContent);

        // If no type is found, m_entityDefinition stays unset and the marker cannot be spawned
        // from it.
        StaticObjectData.ObjectType staticType = MissionFactory.StaticObjectFromGuid(Data.TypeGuid);
        if (staticType != null)
        {
            m_entityDefinition = Singleton<StaticObjectData>.Instance.GetDefinition(staticType);
            WaypointMarker = staticType.GameID.Guid;
        }
    }

    // Called when all nodes have been read. Use this to find referenced objects
    public override void OnReadCompleted()
    {
        // Base must be called first since it registers this object
        base.OnReadCompleted();

        Challengers = this.ReadMissionEntities<MissionNpcSpawn>(Data.Challengers);
        Waypoints = this.ReadMissionEntities<MissionTarget>(Data.Waypoints);
    }

    public override StringMapper GetStringMapper()
    {
        var mapper = base.GetStringMapper();

        // Both key sets publish the same three values.
        mapper.Add("current_waypoint", Value);
        mapper.Add("waypoint_count", Waypoints.Count);
        mapper.Add("challenger_waypoint", FurthestReachedChallengerWaypoint);

        mapper.Add("Current", Value);
        mapper.Add("Count", Waypoints.Count);
        mapper.Add("Threshold", FurthestReachedChallengerWaypoint);

        return mapper;
    }

    protected virtual void OnValueChanged()
    {
        ValueChangedDelegate handler = ValueChanged;
        if (handler != null)
            handler();
    }
    #endregion Methods

    #region Helpers
    /// <summary>
    /// The furthest-reached waypoint of any of the challengers.
    /// </summary>
    private int ComputeFurthestChallengerWaypoint()
    {
        // Starts at 0, so with no challengers the result is 0.
        int furthestWayPointLocal = 0;
        for (int i = 0, count = Challengers.Count; i < count; i++)
        {
            MissionNpcSpawn challenger = Challengers[i];
            Assets.Scripts.Mission.Logic.Components.Patrol challengerPatrol = m_challengerContent[challenger].PatrolComponent;
            int currentWaypointIndex = challengerPatrol.CurrentWaypointIndex;
            furthestWayPointLocal = System.Math.Max(furthestWayPointLocal, currentWaypointIndex);
        }
        return furthestWayPointLocal;
    }

    private void RemoveAllWaypoints()
    {
        foreach (var challenger in Challengers)
        {
            // Relies on every challenger having an entry created by SetupWaypoint for index 0.
            ChallengerData challengerContent = m_challengerContent[challenger];
            for (int j = 0; j < challengerContent.Waypoints.Count; j++)
            {
                var w = challengerContent.Waypoints[j];
                var gameObject = w.gameObject;

                // Both the waypoint component and its game object are destroyed.
                UnityEngine.Object.Destroy(w);
                UnityEngine.Object.Destroy(gameObject);
            }
        }
        // Clearing Challengers stops the frame checks and a second removal from touching destroyed
        // waypoints.
        Challengers.Clear();
    }

    private void SetupChallengers()
    {
        foreach (var challenger in Challengers)
        {
            // Only index 0 is created here; StartMatch generates the rest once the race begins.
            SetupWaypoint(0, challenger.transform, challenger);
        }
    }

    private HighlightBehaviour SetupMarker(Transform _transform)
    {
        HighlightBehaviour waypointMarkerGO = MissionFactory.InstantiateStaticObject(m_entityDefinition, _transform);
        if (waypointMarkerGO != null)
        {
            waypointMarkerGO.Activate(true);
        }
        return waypointMarkerGO;
    }

    private void SetupWaypoint(int _i, Transform _parent, MissionNpcSpawn _challenger)
    {
        // With 4 waypoints, index 0 is made at activation and indices 1 to 3 in StartMatch, with
        // index 3 being last.
        var isLast = _i >= Waypoints.Count - 1;
        var wp = new GameObject("Waypoint_" + _i);

        var wpScript = wp.AddComponent<MissionWaypoint>();
        wpScript.IsDynamic = true;
        wpScript.Data.WarpTarget = true;
        wpScript.Data.MinSpeed = EMovementSpeed.Sprint;
        wpScript.Data.MaxSpeed = EMovementSpeed.Sprint;
        wpScript.Data.ActivationIterationStartType = ERouteIterationStart.Nearest_ERouteIterationStart;
        wpScript.Data.ActivationIterationType = EFormationIterationType.BackAndForth;
        wpScript.Data.IdleTime = Data.WaypointWaitingDuration;
        wpScript.Data.RotationType = isLast ? ERotationAtWaypoint.None : ERotationAtWaypoint.RotationOfWaypoint;

        // Generated waypoints are parented under the challenger's transform.
        wp.transform.parent = _parent;

        var challengerScript = _challenger.GetComponent<MissionNpcFormation>();
        var challengerEntity = challengerScript.EntityID.GetEntity<Assets.Scripts.Mission.Logic.Entities.Patrol>();
        var challengerPatrol = challengerEntity.PatrolComponent;

        var current = Waypoints[_i].Position;
        var forward = isLast ? current : Waypoints[_i + 1].Position;

        // Only the first waypoint teleports the challenger to the start, makes it wait there and
        // creates its ChallengerData record.
        if (_i == 0)
        {
            _challenger.transform.position = current;

            wpScript.Data.IdleCategory = ENpcIdleCategory.Wait;

            m_challengerContent[_challenger] = new ChallengerData { Waypoints = new List<MissionWaypoint>(), Formation = challengerScript, PatrolComponent = challengerPatrol };
        }
        m_challengerContent[_challenger].Waypoints.Add(wpScript);

        if (_i == Waypoints.Count - 1)
        {
            // The final waypoint is given an IdleTime of -1.
            wpScript.Data.IdleTime = -1;
        }


        wp.transform.position = current;

        var lookAtTarget = (forward - current);
        // The y component is zeroed so the waypoint faces the next one horizontally.
        lookAtTarget.y = 0;

        wp.transform.rotation = Quaternion.LookRotation(lookAtTarget, Vector3.up);

        // Rescanning and reloading the route after each added waypoint makes the patrol pick it
        // up.
        challengerScript.ScanForWaypoints();
        challengerPatrol.TriggerReloadMainRoute();
    }

    private void StartCountdown()
    {
        m_startTime = LogicMain.CurrentTime;
        m_countdownStarted = true;
    }

    private void StartMatch()
    {
        AudioManager.Instance.EventManager.OnEnterParkour();
        LogicMain.PlayerEntity.EntityStats.Set_bool(EStatType.Player_SprintInHighProfileOverride, true);
        LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerProfile.ChosenSpeed = EMovementSpeed.Sprint;
        foreach (var challenger in Challengers)
        {
            // Starts at 1 because each challenger's index-0 waypoint already exists from
            // activation.
            for (int i = 1; i < Waypoints.Count; i++)
            {
                SetupWaypoint(i, challenger.transform, challenger);
            }
        }
        VisualTrackerState = Mission.EProgressState.InProgress;
    }

    private void UpdateTargetPositions()
    {
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(TargetPositions);
        if (ObjectiveData.MapIcon == EMapIconType.Invalid_EMapIconType)
        {
            return;
        }
        // Shows only the player's current waypoint on the map.
        TargetPositions.Add(Waypoints[Value].Position);
    }
    #endregion Helpers
}
