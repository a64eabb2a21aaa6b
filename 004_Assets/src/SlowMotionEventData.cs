using UnityEngine;

/// <summary>
/// Data structure parameterizing a slow motion event.
/// Should be inserted into animation as event payload.
/// </summary>
public class SlowMotionEventData : ScriptableObject
{
	/// <summary>
	/// Duration of time effect.
	/// </summary>
	public float Duration
	{
		get { return m_duration; }
	}

	/// <summary>
	/// Duration of fade-in transition from normal time to effect time.
	/// </summary>
	public float FadeInDuration
	{
		get { return m_fadeInDuration; }
	}

	/// <summary>
	/// Ease type of fade-in transition.
	/// </summary>
	public Interpolate.EaseType FadeInEase
	{
		get { return m_fadeInEase; }
	}

	/// <summary>
	/// Duration of fade-out transition from effect time to normal time.
	/// </summary>
	public float FadeOutDuration
	{
		get { return m_fadeOutDuration; }
	}

	/// <summary>
	/// Ease type of fade-out transition.
	/// </summary>
	public Interpolate.EaseType FadeOutEase
	{
		get { return m_fadeOutEase; }
	}

	/// <summary>
	/// The time scale of effect time.
	/// </summary>
	public float TimeScale
	{
		get { return m_timeScale; }
	}

	[SerializeField]
	private Interpolate.EaseType m_fadeInEase;

	[SerializeField]
	private Interpolate.EaseType m_fadeOutEase;

	/// <summary>
	/// One event runs for FadeInDuration + Duration + FadeOutDuration, which is 1.5 s with these
	/// defaults.
	/// </summary>
	[SerializeField]
	private float m_duration      = 1f;

	[SerializeField]
	private float m_fadeInDuration    = 0.25f;

	[SerializeField]
	private float m_fadeOutDuration   = 0.25f;

	/// <summary>
	/// Scale at full effect; 0.1 runs the game at a tenth of normal speed.
	/// </summary>
	[SerializeField]
	private float m_timeScale     = 0.1f;
}
