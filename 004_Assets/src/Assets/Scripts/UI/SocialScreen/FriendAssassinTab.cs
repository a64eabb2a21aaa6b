/*
 * Holds one assassin tab's editor-assigned widget, portrait, highlight sprite and click trigger,
 * plus the assassin it shows and the tween Clock that FriendAssassinDetails reads and writes each
 * frame.
 */
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.SocialScreen
{
	public class FriendAssassinTab : MonoBehaviour
	{
		[SerializeField] private UIWidget          m_widget        = null;
		[SerializeField] private UIPortraitTexture m_portrait      = null;
		[SerializeField] private UISprite          m_highlight     = null;
		[SerializeField] private UIEventTrigger    m_uiEventTrigger = null;

		public UIWidget Widget
		{
			get { return m_widget; }
		}

		public UIPortraitTexture Portrait
		{
			get { return m_portrait; }
		}

		public UISprite Highlight
		{
			get { return m_highlight; }
		}

		public UIEventTrigger UIEventTrigger
		{
			get { return m_uiEventTrigger; }
		}

		public FriendAssassin  Assassin
		{
			get;
			set;
		}


		/// <summary>
		/// Tween position: runs from 0 to 1 while growing as the selected tab and from 1 to 2 while
		/// shrinking.
		/// </summary>
		public float Clock
		{
			get;
			set;
		}
	}
}
