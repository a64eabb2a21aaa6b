using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// Smoothly transition to a given time scale.
/// </summary>
public class SlowMotionDamped : ITimeScaleProvider
{
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="_damping">The damping.</param>
	public SlowMotionDamped( float _damping )
	{
		m_damping = _damping;
		m_lastRealtime = Timer.Instance.realTime;
	}
	
	/// <summary>
	/// Damping time.
	/// </summary>
	public float Damping
	{
		set { m_damping = value; }
	}
	
	/// <summary>
	/// Target time scale of transition.
	/// </summary>
	public float TargetTimeScale
	{
		set { m_target = value; }
	}

	/// <summary>
	/// Evaluates time scale. Used by TimeScaleManager.
	/// </summary>
	public float Evaluate()
	{
		var realtime = Timer.Instance.realTime;
		var diff = realtime - m_lastRealtime;

		// Each call closes diff * damping of the gap. For example, damping 5 with a 0.02 s gap
		// moves 10% toward the target. A gap of 1/damping or more jumps straight there, because
		// Lerp clamps.
		m_timeScale = Mathf.Lerp( m_timeScale, m_target, diff * m_damping );
		m_lastRealtime = realtime;

		return m_timeScale;
	}

	private float m_damping;

	private float m_lastRealtime;
	private float m_timeScale    = 1f;
	private float m_target       = 1f;
}
