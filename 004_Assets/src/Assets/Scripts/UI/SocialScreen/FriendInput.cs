/*
 * Takes a friend ID from the native touch screen keyboard and requests adding that friend. Show
 * opens the sub screen and the keyboard. Update polls the keyboard each frame and calls Hide once
 * it is done, cancelled or closed. Hide sends the typed text only for a confirmed entry and then
 * changes to the friends list screen.
 */
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.SocialScreen
{
	public class FriendInput : MonoBehaviour
	{
		[SerializeField] private InviteScreen m_inviteScreen;
		[SerializeField] private SubScreen    m_subScreen;

		[SerializeField] private GameObject m_background;
		[SerializeField] private GameObject m_fakeKeyboard;

		[SerializeField]
		private UIInput m_fakeKeyboardLabel;


		[SerializeField]
		private UIExtendedButton m_fakeKeyboardButton;

		private TouchScreenKeyboard m_keyboard;
		private bool                m_visible;

		void Awake()
		{
			m_fakeKeyboard.SetActive(false);
		}

		void Update()
		{
			if (m_visible)
			{
				// Hide clears m_visible, so this triggers only once per Show.
				if (m_keyboard.done ||
				    m_keyboard.wasCanceled ||
				    !m_keyboard.active)
				{
					Hide();
				}
			}

			// If the sub screen is closed elsewhere, the keyboard is closed and this object
			// deactivates, which stops Update.
			if (!m_subScreen.gameObject.activeSelf)
			{
				m_keyboard.active = false;
				gameObject.SetActive(false);
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
			m_background.SetActive(true);
			m_subScreen.Show();

		    m_visible   = true;

			// Opens a name and phone pad keyboard with autocorrection, multiline, secure and alert
			// all off, showing the given placeholder text.
			m_keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.NamePhonePad, false, false, false, false, "XXX XXXX XXX");


		}

		public void Hide()
		{
			m_background.SetActive(false);
			m_subScreen.Hide();

		    string text = null;
            m_visible   = false;

			// A cancelled or unfinished entry leaves text null, so no request is sent.
			if (m_keyboard.done && !m_keyboard.wasCanceled)
			{
				text = m_keyboard.text;
			}

			if (text != null)
			{
                m_inviteScreen.RequestAddFriend(text);
				
			}

            Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.FriendsListScreen, new UITweenHandle());
		}

	    /// <summary>
	    /// The back key path hides only the background and sub screen; it sends nothing and does
	    /// not change screen.
	    /// </summary>
	    public void HideOnAndroidBackKey()
	    {
	        m_background.SetActive(false);
	        m_subScreen.Hide();
	    }

        
	}
}
