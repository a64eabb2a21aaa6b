using UnityEngine;

/// <summary>
/// A tab of the options menu: its trigger (a direct child) is tapped to show it; a shown tab has
/// its page and highlight on, a hidden one has them off.
/// </summary>
public class GenericOptionsTab : MonoBehaviour
{
	public UIEventTrigger m_tabTrigger;

	[SerializeField]
	private GameObject m_page;

	[SerializeField]
	private GameObject m_highlight;

	public void GetActivated()
	{
		SetShown(true);
	}

	public void GetDeactivated()
	{
		SetShown(false);
	}

	private void SetShown(bool _shown)
	{
		if (m_page != null) m_page.SetActive(_shown);
		if (m_highlight != null) m_highlight.SetActive(_shown);
	}
}
