using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows or hides every boundary wall of the scene together (the cameras hide them in the intro,
/// outro and codex views).
/// </summary>
public class BarrierManager : MonoBehaviour
{
	private readonly List<Barrier> m_barriers = new List<Barrier>();

	public bool IsVisible { get; private set; } = true;

	/// <summary>
	/// Gathers the scene's walls and gives them the current visibility.
	/// </summary>
	public void Init()
	{
		m_barriers.Clear();
		m_barriers.AddRange(FindObjectsOfType<Barrier>());
		SetVisible(IsVisible);
	}

	public void SetVisible(bool _visible)
	{
		IsVisible = _visible;
		for (int i = 0; i < m_barriers.Count; i++)
		{
			if (m_barriers[i] != null)
			{
				m_barriers[i].gameObject.SetActive(_visible);
			}
		}
	}
}
