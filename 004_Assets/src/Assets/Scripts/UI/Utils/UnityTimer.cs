/*
 * Calls a callback at roughly fixed real-time intervals, using a coroutine on the given
 * MonoBehaviour that checks once at the end of each frame. Start resets the counters and restarts
 * the coroutine. Stop resets the counters and ends the loop. Pause ends the loop but keeps the
 * counters. Setting Enabled to false mutes the callback while the time is still counted.
 */
using System.Collections;

using SolraDor;

using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class UnityTimer
    {
        const string m_CoroutineName = "co_UpdateTimer";
        public delegate void OnIntevalHandler(float _total, int _loop);

        readonly MonoBehaviour m_behaviour;
        bool m_enabled = true;
        bool m_running;
        int m_loopCount;
        float m_total;
        float m_interval;
        Coroutine m_coroutine;

        public OnIntevalHandler OnInteval;

        public UnityTimer(MonoBehaviour _behaviour)
        {
            m_behaviour = _behaviour;
        }    
        public UnityTimer(MonoBehaviour _behaviour, float _interval)
        {
            m_behaviour = _behaviour;
            m_interval = _interval;
        }
        public UnityTimer(MonoBehaviour _behaviour, float _interval, OnIntevalHandler _callback)
        {
            m_behaviour = _behaviour;
            m_interval = _interval;
            OnInteval += _callback;
        }

        /// <summary>
        /// Negative values are clamped to 0, and an interval of 0 makes the coroutine exit at once
        /// on the next Start.
        /// </summary>
        public float Interval { set { m_interval = Mathf.Max(0, value); } }

        public bool Enabled 
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Any earlier coroutine is stopped before a new one starts, so only one loop per timer
        /// updates the counters.
        /// </summary>
        public void Start()
        {
            Clear();
            m_running = true;
            if (m_coroutine != null)
            {
                m_behaviour.StopCoroutine(m_coroutine);
            }
            m_coroutine = m_behaviour.StartCoroutine(co_UpdateTimer());
        }

        public void Stop()
        {
            Clear();
            m_running = false;
        }

        public void Pause()
        {
            m_running = false;
        }

        private void Clear()
        {
            m_loopCount = 0;
            m_total = 0;
        }

        /// <summary>
        /// The interval is checked only when the coroutine starts, so changing it later affects
        /// only the elapsed-time test. For example, with an interval of 1 and a frame at 1.02 s,
        /// m_total grows by 1.02, m_loopCount becomes 1 and timing restarts from that frame. Any
        /// overshoot goes into the total rather than being carried over.
        /// </summary>
        private IEnumerator co_UpdateTimer()
        {
            if (m_interval <= 0)
            {
                yield break;
            }

            var waitForFrame = new WaitForEndOfFrame();
            float start = RealTime.time;
            while (m_running)
            {
                yield return waitForFrame;
                // m_running is checked again after the yield, so a Stop or Pause during the wait
                // skips that tick.
                if (m_running && RealTime.time - start > m_interval)
                {
                    m_total += RealTime.time - start;
                    m_loopCount++;
                    start = RealTime.time;

                    if (OnInteval != null && Enabled)
                    {
                        OnInteval(m_total, m_loopCount);
                    }
                }
            }
        }
    }
}
