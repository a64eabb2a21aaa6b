using Assets.Scripts.UI.State;

namespace Assets.Scripts.Network.Useable
{
	/// <summary>
	/// The app was sent to the background and back: the server's state may have moved on meanwhile, so the
	/// profile is fetched again on resume.
	/// </summary>
	public class InterruptHandler
	{
		private bool m_paused = false;

		public void OnPause(bool _pause)
		{
			if (!_pause && m_paused && Main.Instance.IsNetworkEnabled)
			{
				StateManager.Instance.ProfileManager.UpdateUserProfile();
			}
			m_paused = _pause;
		}
	}
}
