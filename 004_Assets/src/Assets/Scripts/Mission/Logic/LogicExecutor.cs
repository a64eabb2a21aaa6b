/*
 * Defers logic jobs until their due game time or turn. AddJob only appends to a pending list.
 * UpdateFrame first moves each pending job into a time-keyed queue if it is a frame job and into a
 * turn-keyed queue if it is a turn job, so a job that is both lands in both queues and runs twice.
 * It then runs jobs from the front of each queue while they are due against LogicMain's current
 * time and turn.
 */
using System.Collections.Generic;
using Assets.Scripts.Engine;
using SolraDor.Debug;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic
{
    public class LogicExecutor
    {
        private readonly BBSortedList<float, ILogicExecutorFrameJob> m_FrameJobs = new BBSortedList<float, ILogicExecutorFrameJob>();
        private readonly BBSortedList<int, ILogicExecutorTurnJob> m_TurnJobs = new BBSortedList<int, ILogicExecutorTurnJob>();
        private readonly BBList<ILogicExecutorJob> m_PendingJobs = new BBList<ILogicExecutorJob>();

        public LogicExecutor()
        {
        }

        public void AddJob(ILogicExecutorJob _job)
        {
            m_PendingJobs.Add(_job);
        }

        public void UpdateFrame()
        {
            Profiling.Start("LogicMain.LogicExecutor.UpdateFrame()");
            for(int i=0, endI = m_PendingJobs.Count; i < endI; ++i)
            {
                ILogicExecutorFrameJob frameJob = m_PendingJobs[i] as ILogicExecutorFrameJob;
                if(frameJob != null)
                {
                    m_FrameJobs.Add(frameJob.ExecutionGameTime, frameJob);
                }
                ILogicExecutorTurnJob turnJob = m_PendingJobs[i] as ILogicExecutorTurnJob;
                if (turnJob != null)
                {
                    m_TurnJobs.Add(turnJob.ExecutionGameTurn, turnJob);
                }
            }
            // Jobs added while the jobs below execute land in the emptied pending list and are
            // queued on the next call, so index 0 of each sorted queue is still the job that just
            // executed when RemoveAt(0) runs.
            m_PendingJobs.ClearIfNotEmpty();

            while(m_FrameJobs.Count > 0)
            {
                IEnumerator<KeyValuePair<float, ILogicExecutorFrameJob>> enumJob = m_FrameJobs.GetEnumerator();
                enumJob.MoveNext();
                // The test is strictly greater, so a job due exactly now runs: at CurrentTime 5.0
                // a job keyed 5.0 executes, while one keyed 5.1 stops the loop and waits.
                if(enumJob.Current.Value.ExecutionGameTime > LogicMain.CurrentTime)
                {
                    break;
                }
                enumJob.Current.Value.Execute();
                m_FrameJobs.RemoveAt(0);
            }

            while (m_TurnJobs.Count > 0)
            {
                IEnumerator<KeyValuePair<int, ILogicExecutorTurnJob>> enumJob = m_TurnJobs.GetEnumerator();
                enumJob.MoveNext();
                if(enumJob.Current.Value.ExecutionGameTurn > LogicMain.CurrentTurn)
                {
                    break;
                }
                enumJob.Current.Value.Execute();
                m_TurnJobs.RemoveAt(0);
            }
            Profiling.Stop();
        }
    }
}
