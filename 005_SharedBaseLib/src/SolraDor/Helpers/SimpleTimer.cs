/*
 * One-shot countdown on Time.time: Start stores a deadline, Finished becomes true once the timer
 * is started and the deadline is reached, and Reset returns it to the unstarted state.
 */
using UnityEngine;

namespace SolraDor.Helpers {
public class SimpleTimer {

    private const float INVALID_VALUE = float.PositiveInfinity;
    private float m_time = float.PositiveInfinity;
    private bool started = false;

    public void Start(float _delay) {
        m_time = Time.time + _delay;
        started = true;
    }

    public void Reset() {
        m_time = INVALID_VALUE;
        started = false;
    }

    public bool Finished() {
        return (started && Time.time >= m_time);
    }

    public bool Started() {
        return started;
    }

    public float TimeToFinish() {
        // Never below 0. Before Start or after Reset, the deadline is infinity, so the result is
        // infinity.
        return Mathf.Clamp(m_time - Time.time, 0f, m_time);
    }
}
}
