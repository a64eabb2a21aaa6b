using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// Simple component with responsibility to process animator slow motion events.
/// </summary>
public class SlowMotionEventManager : MonoBehaviour, IAnimatorEventListener, ITimeScaleProvider
{
    /// <summary>
    /// Initialization.
    /// </summary>
    void Start()
    {
        // Until Start runs, the reference is float.MinValue. An Evaluate before then gets a huge
        // dt and ends every running slow motion at once.
        m_lastRealtime = Timer.Instance.realTime;
    }

    /// <summary>
    /// Registers itself at TimeScaleManager.
    /// </summary>
    void OnEnable()
    {
        // Registration follows enable and disable so a disabled object no longer slows the game.
        TimeScaleManager.RegisterSlowMotion(this);

        m_animatorDataController = GetComponent<AnimatorDataController>();
        m_animatorDataController.RegisterEventListener(this);
    }

    /// <summary>
    /// Unregisters itself from TimeScaleManager.
    /// </summary>
    void OnDisable()
    {
        TimeScaleManager.UnregisterSlowMotion(this);

        m_animatorDataController.UnregisterEventListener(this);
        m_animatorDataController = null;
    }

    /// <summary>
    /// Evaluates time scale. Used by TimeScaleManager.
    /// </summary>
    public float Evaluate()
    {
        var realtime = Timer.Instance.realTime;

        float result;
        // While paused, this reports normal speed and does not advance the effects. Because
        // m_lastRealtime is still updated below, paused time is not counted against them.
        if (Timer.Instance.PauseState == Timer.EPauseState.Paused)
        {
            result = 1f;
        }
        else if (m_running.Count > 0)
        {
            var dt = realtime - m_lastRealtime;
            foreach (var script in m_running)
            {
                // float.MinValue marks a finished effect. Removal waits until after the loop,
                // since the list cannot change while it is being enumerated.
                if (script.Update(dt) == float.MinValue)
                    m_finished.Add(script);
            }
            foreach (var script in m_finished)
            {
                m_running.Remove(script);
            }

            if (m_running.Count > 0)
            {
                // Overlapping effects do not stack; the slowest one wins. For example, 0.1 and 0.5
                // give 0.1.
                result = m_running[0].TimeScale;

                for (int i = 1; i < m_running.Count; ++i)
                {
                    result = Mathf.Min(m_running[i].TimeScale, result);
                }
            }
            else
            {
                result = 1f;
            }
        }
        else
        {
            result = 1f;
        }

        m_lastRealtime = realtime;
        return result;
    }

    /// <summary>
    /// Adds the given slow motion and runs it.
    /// </summary>
    /// <param name="_slowMotion">The slow motion.</param>
    public void AddSlowMotion(SlowMotionEventData _slowMotion)
    {
        m_running.Add(new RunningSlowMotion(_slowMotion));
    }

    /// <summary>
    /// Clears all running slow motions.
    /// </summary>
    public void ClearSlowMotion()
    {
        m_running.Clear();
    }

    /// <summary>
    /// Called when animator event was caught.
    /// Creates new slow motion from event payload.
    /// </summary>
    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.SlowMotion:
                var slowMotion = _event.Payload as SlowMotionEventData;
                m_running.Add(new RunningSlowMotion(slowMotion));
                break;

            default:
                break;
        }

        return false;
    }

    private AnimatorDataController m_animatorDataController;

    private List<RunningSlowMotion> m_running = new List<RunningSlowMotion>();
    private List<RunningSlowMotion> m_finished = new List<RunningSlowMotion>();

    private float m_lastRealtime = float.MinValue;

    /// <summary>
    /// Controller of temporarily running slow motion as defined by SlowMotionEventData.
    /// </summary>
    internal class RunningSlowMotion
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_data">The data to use for configuration.</param>
        public RunningSlowMotion(SlowMotionEventData _data)
        {
            m_eventData = _data;
            // Counts down from the total, and the phase follows from the time left. With
            // 0.25/1/0.25: above 1.25 s is fade-in, 0.25 to 1.25 s is full effect, and below 0.25
            // s is fade-out.
            m_remainingTime = _data.FadeInDuration + _data.Duration + _data.FadeOutDuration;
        }

        /// <summary>
        /// The current time scale.
        /// </summary>
        public float TimeScale
        {
            get { return m_result; }
        }

        /// <summary>
        /// Computes current offset from "normal" time scale.
        /// </summary>
        private float Evaluate()
        {
            // The result is the effect weight, where 1 means full effect. In fade-out, the
            // fraction falls from 1 to 0 as time runs out.
            if (m_remainingTime <= m_eventData.FadeOutDuration)
            {
                // fade out
                return Interpolate.Ease01( m_eventData.FadeOutEase, m_remainingTime / m_eventData.FadeOutDuration );
            }
            
            var remaining = m_remainingTime - m_eventData.FadeOutDuration;
            if (remaining <= m_eventData.Duration)
            {
                // effect - full effect time scale
                return 1f;
            }

            // fade in
            remaining -= m_eventData.Duration;
            // The fade-in fraction rises from 0 at the start to 1 where the full effect begins.
            return Interpolate.Ease01( m_eventData.FadeInEase, 1f - remaining / m_eventData.FadeInDuration );
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <param name="dt">Time delta.</param>
        /// <returns>Current time scale</returns>
        public float Update(float dt)
        {
            m_remainingTime -= dt;
            if (m_remainingTime <= 0f)
                return float.MinValue;

            // Weight 0 gives scale 1 and weight 1 gives the event's TimeScale. For example, weight
            // 0.5 with 0.1 gives 0.55.
            return m_result = Mathf.Lerp(1f, m_eventData.TimeScale, Evaluate());
        }

        private SlowMotionEventData m_eventData;
        private float m_remainingTime;

        /// <summary>
        /// Stays float.MinValue until the first Update that still has time left.
        /// </summary>
        private float m_result = float.MinValue;
    }
}
