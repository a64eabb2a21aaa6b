using System;
using System.Collections;
using System.Collections.Generic;

namespace SolraDor.Utils
{
    /// <summary>
    /// The game clock. Step, once a frame, reads the engine's unscaled frame time: realTime always
    /// runs, game time (time, deltaTime) runs scaled by timeScale and stands still while paused.
    /// Callbacks added with AddCallback run every interval until they return false.
    /// </summary>
    public class Timer : Singleton<Timer>
    {
        /// <summary>
        /// Why the clock is paused; None (and its other names) means it runs.
        /// </summary>
        public enum EPauseState
        {
            None = 0,
            NONE = None,
            e_None = None,
            Running = None,
            Unpaused = None,
            Enabled = None,
            NothingActive = None,
            PAUSE_NOTHING = None,
            Paused,
            ManuallyPaused,
            OnePause,
            TotalPause,
            PauseForPanel,
            PauseGameForUI,
            PauseOverlayMenu,
            PAUSE_MENU,
            GAME_PAUSED,
            e_Options,
            PopUp,
            UI,
            Interaction,
            Intro,
            ePtr_myTimerOff,
        }

        public delegate void OnPauseChangeHandler(EPauseState _pauseState);

        private class Callback
        {
            public Func<float, bool> Function;
            public float Interval;
            public float Elapsed;
            public bool RealTime;
        }

        private readonly List<Callback> m_callbacks = new List<Callback>();
        private float m_timeScale = 1f;
        private float m_smoothedDelta = -1f;

        public float time { get; private set; }
        public float deltaTime { get; private set; }
        public float realTime { get; private set; }
        public float realDeltaTime { get; private set; }
        public int frameCount { get; private set; }

        /// <summary>
        /// Share of each new frame time taken into the game's frame time (1: no smoothing).
        /// </summary>
        public float smoothFactor = 1f;

        public EPauseState PauseState { get; private set; }

        public OnPauseChangeHandler OnPauseChanged;
        public Action<float> OnScaleChanged;
        public Action OnReset;

        public float timeScale
        {
            get { return m_timeScale; }
            set
            {
                m_timeScale = value;
                if (OnScaleChanged != null)
                    OnScaleChanged(value);
            }
        }

        public bool IsPaused() { return PauseState != EPauseState.None; }

        public void Pause(EPauseState _pauseState)
        {
            if (PauseState == _pauseState)
                return;
            PauseState = _pauseState;
            if (OnPauseChanged != null)
                OnPauseChanged(_pauseState);
        }

        public void Unpause() { Pause(EPauseState.None); }

        public void Step()
        {
            realDeltaTime = UnityEngine.Time.unscaledDeltaTime;
            realTime += realDeltaTime;
            ++frameCount;
            m_smoothedDelta = m_smoothedDelta < 0f ? realDeltaTime : m_smoothedDelta + (realDeltaTime - m_smoothedDelta) * smoothFactor;
            deltaTime = IsPaused() ? 0f : m_smoothedDelta * m_timeScale;
            time += deltaTime;

            foreach (Callback callback in m_callbacks.ToArray())
            {
                callback.Elapsed += callback.RealTime ? realDeltaTime : deltaTime;
                if (callback.Elapsed < callback.Interval || !m_callbacks.Contains(callback))
                    continue;
                float elapsed = callback.Elapsed;
                callback.Elapsed = 0f;
                if (!callback.Function(elapsed))
                    m_callbacks.Remove(callback);
            }
        }

        /// <summary>
        /// Game time back to 0, unpaused, callbacks dropped; then OnReset lets owners add theirs again.
        /// </summary>
        public void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            m_callbacks.Clear();
            Unpause();
            if (OnReset != null)
                OnReset();
        }

        public void AddCallback(Func<float, bool> _callback, float _interval, bool _realTime)
        {
            m_callbacks.Add(new Callback { Function = _callback, Interval = _interval, RealTime = _realTime });
        }

        public void RemoveCallback(Func<float, bool> _callback)
        {
            m_callbacks.RemoveAll(c => c.Function == _callback);
        }

        /// <summary>
        /// Coroutine that waits the given real (unscaled, unpaused) seconds.
        /// </summary>
        public static IEnumerator WaitForSecondsUnscaled(float _seconds)
        {
            float end = Instance.realTime + _seconds;
            while (Instance.realTime < end)
                yield return null;
        }
    }
}
