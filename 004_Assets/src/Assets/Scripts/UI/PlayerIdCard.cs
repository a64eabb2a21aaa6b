/*
 * Fills the player card's front name, back name and back ID labels each time the object is
 * enabled. It reads the current profile and falls back to placeholder text when there is no
 * profile manager or no profile. SetUserName can later overwrite both name labels.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.SocialScreen;
using Assets.Scripts.UI.State;
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class PlayerIdCard : MonoBehaviour
	{
		[SerializeField]
		private Renderer m_renderer;

		[SerializeField]
		private UIExtendedLabel m_lblFrontName;

		[SerializeField]
		private UIExtendedLabel m_lblBackName;

		[SerializeField]
		private UIExtendedLabel m_lblBackUserId;

		public void SetUserName(string _userName)
		{
			// A null or empty name is ignored, so the labels keep whatever OnEnable or an earlier
			// call wrote.
			if (!string.IsNullOrEmpty(_userName))
			{
				m_lblFrontName.text = _userName;
				m_lblBackName.text = _userName;
			}
		}

		private void OnEnable()
		{
			m_renderer.useLightProbes = true;
			string userName = "User Name";
			string userId = "User Id";
			if (Singleton<StateManager>.Instance.ProfileManager != null)
			{
				UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
				if (profile != null)
				{
					userName = profile.userName;
					// The back label shows the readable form of the ID hash rather than the raw
					// value.
					userId = FriendUtil.ToHumanReadableUserHash(profile.userIdHash);
				}
			}
			Set(userName, userId);
		}

		private void Set(string _name, string _userId)
		{
			m_lblFrontName.text = _name;
			m_lblBackName.text = _name;
			m_lblBackUserId.text = _userId;
		}
	}
}
