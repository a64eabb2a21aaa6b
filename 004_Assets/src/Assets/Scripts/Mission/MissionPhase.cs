/*
 * Tracks which mission elements under a MissionRoot are live in the current phase and drives them
 * through their lifecycle calls. Load admits the root's children whose activation id is
 * unallocated or belongs to an objective already admitted, repeating until no new objective joins,
 * then runs OnPreActivate and OnActivate in two time-sliced passes. Update ticks the admitted
 * objectives every frame and again once per turn change. When an objective ends, Progress removes
 * the entries tied to its outcome id and pre-activates the newly unlocked ones; FinalizeProgress
 * must follow to activate them and raise OnProgress. IsFullFilled judges the phase from its
 * non-optional objectives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Network.Missions.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using Humanoids;
using Mission;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Logging;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission
{
    public class MissionPhase
    {
        public delegate void OnProgressHandler();

        /// <summary>
        /// Raised at the end of FinalizeProgress, after the entries unlocked by Progress have been
        /// activated and player vision refreshed.
        /// </summary>
        public event OnProgressHandler OnProgress;

        /// <summary>
        /// MissionObjectives reads m_objectives, which is created at its field declaration, so only
        /// the entry list is built here.
        /// </summary>
        public MissionPhase(MissionRoot _root)
        {
            Root = _root;
            MissionEntries = new BBList<Mission.Interfaces.IMissionBase>();
        }

        public MissionRoot Root { get; private set; }

        /// <summary>
        /// Objectives admitted by Load or Progress appear both here and in MissionObjectives;
        /// AddMissionEntries adds only to this list, so those entries are neither ticked by Update
        /// nor judged by IsFullFilled.
        /// </summary>
        public BBList<Mission.Interfaces.IMissionBase> MissionEntries { get; private set; }

        public BBList<Mission.Interfaces.IObjectiveBase> MissionObjectives
        {
            get
            {
                return m_objectives;
            }
        }

        /// <summary>
        /// Assigned by Load from the last MissionPlayerSpawn entry it meets; stays null when none
        /// is loaded.
        /// </summary>
        public MissionPlayerSpawn MissionPlayerSpawn { get; private set; }
        /// <summary>
        /// The cast to MissionMonoBehaviour throws InvalidCastException for an entry of any other
        /// type, so every entry must be one. Each entry is deactivated before its component is
        /// destroyed.
        /// </summary>
        public void Destroy()
        {
            UnityEngine.Object.Destroy(Root);
            MissionObjectives.Clear();

            for (int i = 0; i < MissionEntries.Count; ++i)
            {
                Mission.Interfaces.IMissionBase item = MissionEntries[i];
                item.OnDeactivate();
                UnityEngine.Object.Destroy((MissionMonoBehaviour)item);
            }
            MissionEntries.Clear();
        }

        /// <summary>
        /// Without a primary objective, an empty set counts as fulfilled, a single objective
        /// decides by its own result, and two or more count as failed. With a primary, the first
        /// failed non-optional objective decides, and any Undefined one keeps the phase Undefined.
        /// If _ignoreProgress is false and the primary names a follow-up (OnFailId or OnSuccessId),
        /// the verdict becomes Undefined so the phase goes on. Example: all fulfilled and
        /// OnSuccessId 5 gives Undefined, or Fulfilled when _ignoreProgress is true.
        /// </summary>
        public EObjectiveResult IsFullFilled(bool _ignoreProgress)
        {
            Mission.Interfaces.IObjectiveBase primary = m_objectives.Find(obj => obj.ObjectiveData.IsPrimaryObjective);

            if (primary == null)
            {
                if (m_objectives.Count == 0)
                {
                    return EObjectiveResult.Fulfilled;
                }
                else if (m_objectives.Count == 1)
                {
                    return m_objectives[0].Result;
                }

                return EObjectiveResult.Failed;
            }

            ObjectiveBaseData pData = primary.ObjectiveData;
            // Stays true only while no non-optional objective is still Undefined.
            bool result = true;

            for (int i = 0; i < m_objectives.Count; ++i)
            {
                if (!m_objectives[i].ObjectiveData.IsOptionalObjective)
                {
                    switch (m_objectives[i].Result)
                    {
                        case EObjectiveResult.Failed:
                            if (_ignoreProgress)
                                return EObjectiveResult.Failed;
                            if (pData.OnFailId != c_unallocatedId)
                            {
                                return EObjectiveResult.Undefined;
                            }
                            return EObjectiveResult.Failed;

                        case EObjectiveResult.Fulfilled:
                            break;

                        case EObjectiveResult.Undefined:
                            result = false;
                            break;
                    }
                }
            }

            if (result)
            {
                if (_ignoreProgress)
                    return EObjectiveResult.Fulfilled;
                if (pData.OnSuccessId != c_unallocatedId)
                {
                    return EObjectiveResult.Undefined;
                }
                return EObjectiveResult.Fulfilled;
            }

            return EObjectiveResult.Undefined;
        }

        public void Revive()
        {
            for (int i = 0; i < m_objectives.Count; ++i)
            {
                m_objectives[i].PrepareRevive();
            }
        }

        public void RemoveMissionEntries(IList<Mission.Interfaces.IMissionBase> _entries)
        {
            for (int i = 0; i < _entries.Count; ++i)
            {
                RemoveMissionEntry(_entries[i]);
            }
            
        }

        /// <summary>
        /// OnDeactivate runs even when the entry was not in MissionEntries.
        /// </summary>
        public void RemoveMissionEntry(Mission.Interfaces.IMissionBase _entry)
        {
            bool isRemove = this.MissionEntries.Remove(_entry);

            var asObjective = _entry as Mission.Interfaces.IObjectiveBase;
            if (asObjective != null)
            {
                MissionObjectives.Remove(asObjective);
            }

            _entry.OnDeactivate();
            
        }

        /// <summary>
        /// _onProgressFunc receives values from 0 to 0.5 during the pre-activation pass and from
        /// 0.5 up during the activation pass; its return value is not used here.
        /// </summary>
        public IEnumerator Load(System.Func<float, bool> _onProgressFunc)
        {
            Profiling.Start("MissionPhase::Load");

            bool playerLoaded = false;
            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            var elements = Root.GetComponentsInChildren<MissionMonoBehaviour>();
            BBList<long> activeObjectives = new BBList<long>();
           
            bool reloop;
            // Fixed-point loop: an element joins when its ActivateAtId is unallocated or equals
            // the ID of an objective admitted earlier, and each new objective forces another pass.
            // Example: objective A (ID 10, no activation id) sits after B (ActivateAtId 10) in the
            // array; A joins on the first pass and B on the second.
            do
            {
                reloop = false;
                for (int i = 0; i < elements.Length; ++i)
                {
                    var missionElem = elements[i];

                    // Skipping admitted elements keeps the repeated passes from adding anything
                    // twice.
                    if (MissionEntries.Contains(missionElem))
                        continue;

                    var data = missionElem.MissionData;
                    if (data.ActivateAtId == c_unallocatedId || activeObjectives.Contains(data.ActivateAtId))
                    {
                        MissionEntries.Add(missionElem);
                    }
                    else
                    {
                        continue;
                    }

                    var obj = missionElem as Mission.Interfaces.IObjectiveBase;
                    if (obj != null)
                    {
                        if (data.ActivateAtId == c_unallocatedId || activeObjectives.Contains(data.ActivateAtId))
                        {
                            MissionObjectives.Add(obj);
                            activeObjectives.Add(data.ID);
                            reloop = true;
                        }
                    }
                }
            } while (reloop);

            float total = MissionEntries.Count;
            float prog = 0;

            // All entries are pre-activated before any is activated, so OnActivate can rely on
            // every other entry having finished OnPreActivate.
            for (int i = 0; i < total; ++i)
            {
                Profiling.Start("MissionPhase Call On Load", float.MaxValue);
                var entry = MissionEntries[i];
                entry.OnPreActivate();
                Profiling.Stop();

                // When several MissionPlayerSpawn entries exist, the last one in list order is
                // kept.
                bool isPlayer = entry is MissionPlayerSpawn;
                if (isPlayer)
                {
                    this.MissionPlayerSpawn = (MissionPlayerSpawn)entry;
                }
                playerLoaded |= isPlayer;

                prog++;
                // Yields to the end of the frame after each 200 ms of work, so a long load spreads
                // over frames; the stopwatch restarts after each yield. Example: 30 of 60 entries
                // done reports 0.25.
                if (stopWatch.ElapsedMilliseconds > 200)
                {
                    _onProgressFunc(prog/total*.5f);
                    yield return wait;
                    stopWatch.Reset();
                    stopWatch.Start();
                }
            }

            for (int i = 0; i < total; ++i)
            {
                Profiling.Start("MissionPhase Call On Loaded", float.MaxValue);
                var entry = MissionEntries[i];
                entry.OnActivate();
                Profiling.Stop();

                // Same 200 ms time slicing as in the pre-activation pass.
                if (stopWatch.ElapsedMilliseconds > 200)
                {
                    _onProgressFunc(prog/total*.5f+.5f);
                    yield return wait;
                    stopWatch.Reset();
                    stopWatch.Start();
                }
            }

            Profiling.StopAndLogBreach(ChannelLogger.EVerbosity.Warning);
        }

        public void AddMissionEntries(params Mission.Interfaces.IMissionBase[] _entries)
        {
            // The params array is passed on as an IList to the overload below.
            AddMissionEntries((IList<Mission.Interfaces.IMissionBase>)_entries);
        }

        public void AddMissionEntries(IList<Mission.Interfaces.IMissionBase> _entries)
        {
            // Each lifecycle step runs over all new entries before the next step starts:
            // OnPostRead, OnReadCompleted, OnPreActivate, then OnActivate.
            MissionEntries.AddRange(_entries);

            for (int i = 0; i < _entries.Count; ++i)
            {
                _entries[i].OnPostRead(_entries[i].MissionData);
            }
            for (int i = 0; i < _entries.Count; ++i)
            {
                _entries[i].OnReadCompleted();
            }
            for (int i = 0; i < _entries.Count; ++i)
            {
                _entries[i].OnPreActivate();
            }
            for (int i = 0; i < _entries.Count; ++i)
            {
                _entries[i].OnActivate();
            }
        }

        /// <summary>
        /// Iterates a copy of MissionObjectives, so objectives added or removed during UpdateFrame
        /// or UpdateTurn do not disturb the loop. UpdateTurn runs on the first Update after
        /// LogicMain.CurrentTurn changes; because m_lastUpdateTurn starts at -1, the first call
        /// runs it unless the turn is -1.
        /// </summary>
        public void Update()
        {
            m_updateObjectives.AddRange(MissionObjectives);
            int count = m_updateObjectives.Count;

            bool updateTurnActions = m_lastUpdateTurn != LogicMain.CurrentTurn;

            for (int i = 0 ; i < count ; ++i )
            {
                Mission.Interfaces.IObjectiveBase objective = m_updateObjectives[i];
                objective.UpdateFrame();

                if (updateTurnActions)
                {
                    objective.UpdateTurn();
                }
            }

            if (updateTurnActions)
            {
                m_lastUpdateTurn = LogicMain.CurrentTurn;
            }

            // Clearing the copy keeps it from growing across frames.
            m_updateObjectives.Clear();
        }

        public bool NeedsTutorialSystem()
        {
            bool result = false;
            // The loop stops at the first ObjectiveUi it finds.
            for (int i = 0; i < m_objectives.Count && !result; ++i)
            {
                result = m_objectives[i] is ObjectiveUi;
            }
            return result;
        }

        public void OnWidgetPress(string _path)
        {
            for (int i = 0; i < m_objectives.Count; ++i)
            {
                var tut = m_objectives[i] as ObjectiveUi;
                if (tut)
                {
                    tut.OnWidgetPress(_path);
                }
            }
        }

        /// <summary>
        /// Coroutine for an objective that has ended. targetId is its OnFailId if it failed,
        /// otherwise its OnSuccessId. ObjectiveStayAlive is ignored. A non-optional objective that
        /// ends while IsFullFilled(true) is still Undefined is parked in m_waitingObjectives and
        /// the call returns. Once a call gets past that check, it first progresses every parked
        /// objective recursively, then removes the entries whose RemoveAtId is targetId and
        /// pre-activates the elements unlocked by targetId.
        /// </summary>
        public IEnumerator Progress(Mission.Interfaces.IObjectiveBase _fullfilledObjective)
        {
            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

            long targetId = _fullfilledObjective.Result == EObjectiveResult.Failed ? _fullfilledObjective.ObjectiveData.OnFailId : _fullfilledObjective.ObjectiveData.OnSuccessId;
            if (_fullfilledObjective is ObjectiveStayAlive)
            {
                // Do nothing
                yield break;
            }

            // Removing the objective first means it is held at most once if it is parked again
            // below.
            if (m_waitingObjectives.Remove(_fullfilledObjective))
            {
            }

            if (!_fullfilledObjective.ObjectiveData.IsOptionalObjective && this.IsFullFilled(true) == EObjectiveResult.Undefined)
            {
                // The objective is done but still is in progress
                m_waitingObjectives.Add(_fullfilledObjective);
                yield break;
            }

            // Copying and clearing before the replay lets the recursive calls park objectives
            // again without changing the array being walked.
            Mission.Interfaces.IObjectiveBase[] objectives = m_waitingObjectives.ToArray();
            m_waitingObjectives.Clear();

            for (int i = 0; i < objectives.Length; ++i)
            {
                var ite = Progress(objectives[i]);
                // Steps the nested coroutine by hand and yields 0 for each step it takes, so its
                // waits become one-frame waits here.
                while (ite.MoveNext())
                {
                    yield return 0;
                }
            }
            MissionEntries.Remove(_fullfilledObjective);
            MissionObjectives.Remove(_fullfilledObjective);
            _fullfilledObjective.OnDeactivate();

            int count = MissionEntries.Count;
            // i advances only when nothing was removed, because RemoveAt shifts the next entry
            // into slot i; count shrinks to match.
            for (int i = 0; i < count;)
            {
                var entry = MissionEntries[i];

                long removeId = entry.MissionData.RemoveAtId;
                // The unallocated check keeps an objective with no follow-up (targetId -2) from
                // removing every entry that has no RemoveAtId.
                if (removeId != c_unallocatedId && removeId == targetId)
                {
                    entry.OnDeactivate();
                    MissionEntries.RemoveAt(i);

                    var obj = entry as Mission.Interfaces.IObjectiveBase;
                    if (obj != null && MissionObjectives.Contains(obj))
                    {
                        MissionObjectives.Remove(obj);
                    }
                    count--;
                }
                else
                {
                    i++;
                }

                // Yields after each 20 ms of work, a tighter slice than Load uses.
                if (stopWatch.ElapsedMilliseconds > 20)
                {
                    yield return new WaitForEndOfFrame();
                    stopWatch.Reset();
                    stopWatch.Start();
                }
            }

            // New ones
            var elements = Root.GetComponentsInChildren<MissionMonoBehaviour>();
            count = elements.Length;
            BBList<long> activateObjectives = new BBList<long>();
            bool reloop;
            do
            {
                reloop = false;
                for (int i = 0; i < count; ++i)
                {
                    var missionElem = elements[i];

                    if (MissionEntries.Contains(missionElem))
                        continue;

                    if (m_newEntries.Contains(missionElem))
                        continue;

                    var data = missionElem.MissionData;
                    // An element joins when its ActivateAtId is targetId, when its own ID is
                    // targetId, or when it waits on an objective admitted earlier in this loop.
                    // The unallocated guard stops targetId -2 from matching elements that have no
                    // activation id.
                    if ((data.ActivateAtId != c_unallocatedId && data.ActivateAtId == targetId )
                        || data.ID == targetId
                        || activateObjectives.Contains(data.ActivateAtId))
                    {
                        m_newEntries.Add(missionElem);
                        MissionEntries.Add(missionElem);

                        var obj = missionElem as Mission.Interfaces.IObjectiveBase;
                        if (obj != null)
                        {
                            MissionObjectives.Add(obj);
                            activateObjectives.Add(data.ID);
                            reloop = true;
                        }

                        // Only OnPreActivate runs here; OnActivate waits in m_newEntries until
                        // FinalizeProgress.
                        missionElem.OnPreActivate();
                    }

                    if (stopWatch.ElapsedMilliseconds > 20)
                    {
                        yield return new WaitForEndOfFrame();
                        stopWatch.Reset();
                        stopWatch.Start();
                    }
                }
            } while (reloop);
        }

        /// <summary>
        /// Activates everything Progress admitted since the last call, in admission order, then
        /// empties the list, refreshes player vision and raises OnProgress.
        /// </summary>
        public void FinalizeProgress()
        {
            for (int i = 0; i < m_newEntries.Count; ++i)
            {
                var entry = m_newEntries[i];
                entry.OnActivate();
            }
            global::Assets.Scripts.Engine.Helpers.ClearIfNotEmpty(m_newEntries);
            PlayerHelper.UpdateVision();

            if (OnProgress != null)
            {
                OnProgress();
            }
        }

        public void Deactivate()
        {
            // Deactivates and removes only objectives whose IsActive is true; inactive objectives
            // and non-objective entries stay. The index advances only when nothing was removed.
            for (int i = 0; i < MissionObjectives.Count;)
            {
                var obj = MissionObjectives[i];
                if (obj.IsActive)
                {
                    obj.OnDeactivate();
                    MissionObjectives.RemoveAt(i);
                    MissionEntries.Remove(obj);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Marks a link as absent: for ActivateAtId it means active from Load, for RemoveAtId never
        /// removed by Progress, and for OnFailId or OnSuccessId no follow-up step.
        /// </summary>
        private const long c_unallocatedId = -2L;

        private readonly BBList<Mission.Interfaces.IObjectiveBase> m_objectives = new BBList<Mission.Interfaces.IObjectiveBase>();
        /// <summary>
        /// Scratch copy used only inside Update; empty between calls.
        /// </summary>
        private readonly BBList<Mission.Interfaces.IObjectiveBase> m_updateObjectives = new BBList<Mission.Interfaces.IObjectiveBase>();
        /// <summary>
        /// Non-optional objectives that ended while the phase was still undecided; they are
        /// replayed by the next Progress call that gets past the parking check.
        /// </summary>
        private readonly BBList<Mission.Interfaces.IObjectiveBase> m_waitingObjectives = new BBList<Mission.Interfaces.IObjectiveBase>();
        /// <summary>
        /// Entries pre-activated by Progress that are waiting for OnActivate in FinalizeProgress.
        /// </summary>
        private BBList<Mission.Interfaces.IMissionBase> m_newEntries = new BBList<Mission.Interfaces.IMissionBase>();
        /// <summary>
        /// The turn for which UpdateTurn last ran.
        /// </summary>
        private int m_lastUpdateTurn = -1;

    }
}
