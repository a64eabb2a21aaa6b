using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: for the given time the camera is offset at random within the
/// range, fading out towards the end.
/// </summary>
public class TorbevoCameraController : MonoBehaviour
{
	public static TorbevoCameraController Instance { get; private set; }

	private Vector2 m_range;
	private float m_duration;
	private float m_remaining;
	private Vector3 m_offset;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void StartAnimating(Vector2 _range, float _time)
	{
		m_range = _range;
		m_duration = Mathf.Max(_time, 0.001f);
		m_remaining = _time;
	}

	private void LateUpdate()
	{
		transform.localPosition -= m_offset;
		m_offset = Vector3.zero;
		if (m_remaining <= 0f)
		{
			return;
		}
		m_remaining -= Time.deltaTime;
		float strength = Mathf.Clamp01(m_remaining / m_duration);
		m_offset = new Vector3(Random.Range(-m_range.x, m_range.x), Random.Range(-m_range.y, m_range.y), 0f) * strength;
		transform.localPosition += m_offset;
	}
}
