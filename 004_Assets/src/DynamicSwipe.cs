using UnityEngine;

/// <summary>
/// The shine that sweeps once across a widget of the given size, slanted (skewed) one way or,
/// for the double skew, both ways.
/// </summary>
public class DynamicSwipe : MonoBehaviour
{
	public float Duration = 0.5f;

	private bool m_fromRight;
	private bool m_doubleSkew;
	private int m_width;
	private int m_height;
	private float m_time = -1f;

	public void Initialize(bool _fromRight, int _width, int _height)
	{
		m_fromRight = _fromRight;
		m_doubleSkew = false;
		m_width = _width;
		m_height = _height;
	}

	public void InitializeDoubleSkew(bool _fromRight, int _width, int _height)
	{
		Initialize(_fromRight, _width, _height);
		m_doubleSkew = true;
	}

	/// <summary>
	/// Starts the sweep from the start edge.
	/// </summary>
	public void Animate()
	{
		m_time = 0f;
		enabled = true;
	}

	/// <summary>
	/// Shows the swipe object and starts the sweep.
	/// </summary>
	public void ActivateAnimation()
	{
		gameObject.SetActive(true);
		Animate();
	}

	private void Update()
	{
		if (m_time < 0f)
			return;

		m_time += Time.deltaTime;
		float progress = Mathf.Clamp01(m_time / Mathf.Max(Duration, 0.001f));
		float x = (m_fromRight ? 1f - progress : progress) * m_width;
		transform.localPosition = new Vector3(x, m_doubleSkew ? -m_height * 0.5f : 0f, transform.localPosition.z);
		if (progress >= 1f)
		{
			m_time = -1f;
			enabled = false;
		}
	}
}
