using UnityEngine;

/// <summary>
/// Vignette post effect on a camera: each source (Type) sets its own colour and strength; the
/// strongest one is shown.
/// </summary>
public class Vignette : MonoBehaviour
{
	public enum Type
	{
		Color,
		LowHealth,
		EagleVision,
		Count,
	}

	private readonly Color[] m_colors = new Color[(int)Type.Count];
	private readonly float[] m_alphas = new float[(int)Type.Count];

	private Color m_color;
	private float m_alpha;

	public void SetVignetteColor(Type _type, Color _color, float _alpha)
	{
		m_colors[(int)_type] = _color;
		m_alphas[(int)_type] = _alpha;

		m_alpha = 0f;
		m_color = Color.black;
		for (int i = 0; i < m_alphas.Length; ++i)
		{
			if (m_alphas[i] > m_alpha)
			{
				m_alpha = m_alphas[i];
				m_color = m_colors[i];
			}
		}
		enabled = m_alpha > 0f;
	}
}
