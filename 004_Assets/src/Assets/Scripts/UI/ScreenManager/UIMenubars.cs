using Assets.Scripts.UI.Screens;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
	/// <summary>
	/// The menu bars of the Animus screens: the top bar with the wallet and the bottom bar with the
	/// header (tab) buttons. Show brings both in, Hide takes them away (a mission, the skill wheel),
	/// Exclude takes them away for a screen that stands alone (account creation, credits, news);
	/// the blockers stop taps on the bars while a tutorial step runs.
	/// </summary>
	public class UIMenubars : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_topBar;
		[SerializeField]
		private GameObject m_bottomBar;
		[SerializeField]
		private UIButtonHeaderManager m_buttonHeaderManager;
		[SerializeField]
		private UIWalletHandler m_walletHandler;
		[SerializeField]
		private GameObject[] m_barBlockers = new GameObject[0];

		public GameObject TopBar { get { return m_topBar; } }
		public UIButtonHeaderManager ButtonHeaderManager { get { return m_buttonHeaderManager; } }
		public UIWalletHandler WalletHandler { get { return m_walletHandler; } }

		public void Show()
		{
			SetBarsActive(true);
		}

		public void Hide()
		{
			SetBarsActive(false);
		}

		public void Exclude()
		{
			SetBarsActive(false);
			EnableBarBlockers(false);
		}

		public void EnableBarBlockers(bool _active)
		{
			foreach (GameObject blocker in m_barBlockers)
			{
				if (blocker != null) blocker.SetActive(_active);
			}
		}

		private void SetBarsActive(bool _active)
		{
			if (m_topBar != null) m_topBar.SetActive(_active);
			if (m_bottomBar != null) m_bottomBar.SetActive(_active);
		}
	}
}
