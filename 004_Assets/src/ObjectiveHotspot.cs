/*
 * Hiding-spot objective. After reading, it collects the hotspots under three named scene roots
 * whose HotspotMeta UniqueID is listed in the data. Each frame it checks whether the player is
 * hiding in an object and feeds that object, or null, into CurrentActiveHotSpot. In normal mode
 * the objective is fulfilled once every listed hotspot has been hidden in. In Invert mode it
 * starts fulfilled and fails when the player stops hiding. TargetPositions holds markers for
 * unvisited hotspots and is rebuilt on the next frame while any hotspot lacks a registered entity.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Engine;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Entities;
using AcierProtocol;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.InteractingWithEntityState;

public class ObjectiveHotspot : ObjectiveBase<ObjectiveHotspotData>, IObjectiveGOTarget
{
    readonly BBList<GameObject> m_hotspotGOs = new BBList<GameObject>();
    /// <summary>
    /// Each visited hotspot appears here at most once, so its count can be compared with
    /// m_hotspotGOs.
    /// </summary>
    readonly BBList<GameObject> m_visitedHotspots = new BBList<GameObject>();

    GameObject m_currentActive;

    bool m_updateTargetPositions;

    #region Properties

    /// <summary>
    /// In Invert mode the objective starts fulfilled and can only fail.
    /// </summary>
    protected override bool InitialVisualSummaryState { get { return Data.Invert; } }
    protected override Mission.EObjectiveResult InitialResult { get { return Data.Invert ? Mission.EObjectiveResult.Fulfilled : Mission.EObjectiveResult.Failed; } }
    protected override Mission.EProgressState InitialVisualTrackerState { get { return Data.Invert ? Mission.EProgressState.Fulfilled : Mission.EProgressState.Failed; } }

    public List<GameObject> TargetGameObjects { get { return m_hotspotGOs; } }
    public Type TargetComponentType { get { return typeof(HotspotMeta); } }

    /// <summary>
    /// The setter acts only on a change. Every per-frame assignment of the same value does nothing.
    /// </summary>
    GameObject CurrentActiveHotSpot
    {
        get { return m_currentActive; }
        set
        {
            if (m_currentActive != value)
            {
                // Any change to null means the player has just left some hiding object, listed or
                // not. Invert starts with null, so it can fail only after the player has hidden
                // somewhere once.
                if (Data.Invert && value == null)
                {
                    VisualTrackerState = Mission.EProgressState.Failed;
                    VisualSummaryState = false;
                    Result = Mission.EObjectiveResult.Failed;
                    Complete();
                }

                // Contains(null) is false, so leaving a spot never counts as a visit.
                if (!Data.Invert && m_hotspotGOs.Contains(value))
                {
                    if (!m_visitedHotspots.Contains(value))
                        m_visitedHotspots.Add(value);

                    // Example: with 3 listed hotspots, hiding in the third distinct one makes both
                    // counts 3 and completes the objective.
                    if (m_hotspotGOs.Count == m_visitedHotspots.Count)
                    {
                        VisualTrackerState = Mission.EProgressState.Fulfilled;
                        VisualSummaryState = true;
                        Result = Mission.EObjectiveResult.Fulfilled;
                        Complete();
                    }
                }

                // The markers are refreshed so that a newly visited hotspot loses its marker.
                UpdateTargetPositions();

                m_currentActive = value;
            }
        }
    }

    #endregion

    #region Methods

    public override void OnReadCompleted()
    {
        base.OnReadCompleted();

        m_hotspotGOs.Clear();

        // A root that is missing from the scene yields null, and CheckAndAddGameobjects skips it.
        CheckAndAddGameobjects(GameObject.Find("Benches"));
        CheckAndAddGameobjects(GameObject.Find("Haystacks"));
        CheckAndAddGameobjects(GameObject.Find("Roof Gardens"));
    }

    public override void FrameUpdateImpl()
    {
        if (m_updateTargetPositions)
            UpdateTargetPositions();

        AssassinCharacterStateMachines playerStateMachines = LogicMain.PlayerEntity.AssassinCharacterStateMachines;
        if (playerStateMachines.PlayerMain.CurrentStateType == Assets.Scripts.Mission.Logic.StateMachines.EStateType.PlayerMain_HidingInObject)
        {
            // In the hiding state the payload is cast to InteractingWithEntityPayload to get the
            // object being hidden in.
            var payload = (InteractingWithEntityPayload)playerStateMachines.PlayerMain.CurrentStatePayload;
            CurrentActiveHotSpot = payload.EntityId.GameObjectEntity.GameObject;
        }
        else
        {
            CurrentActiveHotSpot = null;
        }
    }

    public override void OnActivate()
    {
        base.OnActivate();

        // Visits and the current spot are reset on each activation, so progress does not carry
        // over.
        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_visitedHotspots);
        m_currentActive = null;
        m_updateTargetPositions = false;

        UpdateTargetPositions();
        UpdateDescription();
    }

    void CheckAndAddGameobjects(GameObject _root)
    {
        if (_root)
        {
            // Unity's default GetComponentsInChildren also searches the root itself but skips
            // inactive objects.
            HotspotMeta[] components = _root.GetComponentsInChildren<HotspotMeta>();
            if (components != null)
            {
                for (int k = 0; k < components.Length; k++)
                {
                    var hotspot = components[k];
                    if (Data.HotSpots.Contains(hotspot.UniqueID))
                        m_hotspotGOs.Add(hotspot.gameObject);
                }
            }
        }
    }

    void UpdateTargetPositions()
    {
        // The flag is cleared first and set again only if some hotspot still needs a retry.
        m_updateTargetPositions = false;

        Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(TargetPositions);

        // With no map icon the objective shows no markers, and the list stays empty.
        if (ObjectiveData.MapIcon == EMapIconType.Invalid_EMapIconType) return;

        for (int i = 0; i < m_hotspotGOs.Count; i++)
        {
            GameObject elem = m_hotspotGOs[i];
            if (!m_visitedHotspots.Contains(elem))
            {
                var ew = elem.GetComponent<EntityWrapperComponent>();
                if (ew == null)
                {
                    // hotspots might not be registered yet; retry on the next frame
                    m_updateTargetPositions = true;
                    TargetPositions.Add(elem.transform.position);
                }
                else if (ew.Entity != null)
                {
                    // Registered hideouts are marked at their central interaction locator instead
                    // of the object's own position.
                    TargetPositions.Add(ew.Entity.Cast<HideoutObject>().InteractionLocators.Center.transform.position);
                }
                else
                {
                    // hotspots might not be registered yet; retry on the next frame
                    m_updateTargetPositions = true;
                    TargetPositions.Add(elem.transform.position);
                }
            }
        }
    }

    #endregion
}
