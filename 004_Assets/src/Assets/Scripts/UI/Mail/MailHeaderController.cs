/*
 * Drives one row of the mail list: it shows a header's sender, subject, date and unread marker,
 * and animates the row between its selected and unselected looks. The list fills the row through
 * UpdateData. A tap publishes the row in the static Current only while the OnMailClick delegates
 * run, so a handler can tell which row was tapped. SetSelected animates the change, while
 * SetSelectedInstant jumps the tweens straight to their end state. Rows also listen to the mail
 * cache, so the unread marker hides when a mail is marked read.
 */
#region Using Directives

using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.Mail
{
	public class MailHeaderController : MonoBehaviour
	{
		#region Statics

		/// <summary>
		/// Set to the tapped row only during OnMailSelected, and null at all other times.
		/// </summary>
		public static MailHeaderController Current { get; private set; }

		/// <summary>
		/// Alpha of the passive background for read mails; unread mails use full alpha.
		/// </summary>
		private const float k_readAlpha = 0.8f;
		private const float k_unReadAlpha = 1f;

		private static readonly Color s_selectedColor = new Color(6f / 255f, 88f / 255f, 102f / 255f);
		private static readonly Color s_unselectedColor = Color.white;

		#endregion

		#region Events

		public List<EventDelegate> OnMailClick = new List<EventDelegate>();

		#endregion

		#region Editor

		[SerializeField]
		private UIExtendedLabel m_senderLabel;

		[SerializeField]
		private UIExtendedLabel m_subjectLabel;

		[SerializeField]
		private UIExtendedLabel m_dateLabel;

		[SerializeField]
		private UISprite m_newIcon;

		[SerializeField]
		private BBTweenAlpha m_highlight;

		[SerializeField]
		private BBTweenScale m_scale;

		[SerializeField]
		private BBTweenAlpha m_activeBackground;

		[SerializeField]
		private BBTweenAlpha m_passiveBackground;

		[SerializeField]
		private UISprite m_passiveBackgroundWidget;

		[SerializeField]
		private BBTweenColor m_senderColor;
		
		[SerializeField]
		private BBTweenColor m_subjectColor;

		[SerializeField]
		private BBTweenColor m_dateColor;

		[SerializeField]
		private UIWidget m_widget;

		[SerializeField] private Font m_unreadFont;
		[SerializeField] private Font m_readFont;

		#endregion

		#region Members

		#region Properties

		public MailHeader MailHeader { get; private set; }

		public bool IsSelected { get; private set; }

		#endregion

		private BBTweenColor[] m_colorTweens;
		private Font[] m_fonts;
		private UIExtendedLabel[] m_labels;
		#endregion

		#region Unity Methods

		private void Awake()
		{
			// These arrays let the selection code set all three label colors and fonts in one
			// loop.
			m_colorTweens = new[]
							{
								m_senderColor,
								m_subjectColor,
								m_dateColor
							};

			// Order matters: UpdateFont uses index 0 for the read font and index 1 for the unread
			// font.
			m_fonts = new[] { m_readFont, m_unreadFont };
			m_labels = new[] { m_senderLabel, m_dateLabel, m_subjectLabel };
			m_scale.SetTweenToBeginning();
		}

		private void OnEnable()
		{
			MailCache.OnMailRead += OnMailRead;
		}

		private void OnDisable()
		{
			MailCache.OnMailRead -= OnMailRead;
		}

		#endregion

		#region Event Handlers

		private void OnMailRead(MailHeader _header, bool _read)
		{
			// Only the row currently bound to the changed header reacts, and the marker follows
			// that header's own isRead flag.
			if (_header != MailHeader)
			{
				return;
			}

			m_newIcon.gameObject.SetActive(!MailHeader.isRead);
		}

		private void OnClick()
		{
			OnMailSelected();
		}

		#endregion

		#region Methods

		private void OnMailSelected()
		{
			// Current is cleared right after the delegates run, so it only has meaning inside a
			// click handler.
			Current = this;
			EventDelegate.Execute(OnMailClick);
			Current = null;
		}

		public void UpdateData(bool _selected, MailHeader _header)
		{
			// A null header hides the row by setting alpha to 0 and leaves the previous MailHeader
			// and label texts in place.
			if (_header == null)
			{
				m_widget.alpha = 0f;
				return;
			}

			bool read = _header.isRead;
			m_widget.alpha = 1f;
			MailHeader = _header;
			m_senderLabel.text = _header.GetSenderName();
			m_newIcon.gameObject.SetActive(!read);
			m_subjectLabel.text = _header.GetSubject();
			// Read mails get a slightly faded background: 0.8 against 1 for unread.
			m_passiveBackgroundWidget.alpha = read ? k_readAlpha : k_unReadAlpha;
			m_dateLabel.text = new UIDate(ServerTimeManager.ToLocalTime(_header.creationDate),
			  UIDate.EDisplayType.Date, UIDate.ETimeFormat.Normal)
			  .ToString();

			// The instant variant lets a refilled row show its selection state at once, without
			// animating.
			SetSelectedInstant(_selected);
		}

		#region Private Methods

		/// <summary>
		/// Animated selection: retargets the color tweens, then plays the scale, highlight,
		/// backgrounds and colors toward the new state.
		/// </summary>
		public void SetSelected(bool _selected)
		{
			IsSelected = _selected;
			UpdateColors(_selected, MailHeader);
			m_scale.Play(_selected);
			m_highlight.Play(_selected);
			if (_selected)
			{
				m_activeBackground.StartTweenPlayForward();
				m_passiveBackground.StartTweenPlayReverse();
			}
			else
			{
				m_activeBackground.StartTweenPlayReverse();
				m_passiveBackground.StartTweenPlayForward();
			}
			for (int i = 0; i < m_colorTweens.Length; i++)
			{
				// The color tweens always play forward because UpdateColors has already changed
				// their target color.
				m_colorTweens[i].StartTweenPlayForward();
			}

			UpdateFont(_selected, MailHeader);
		}

		public void SetSelectedInstant(bool _selected)
		{
			IsSelected = _selected;
			Color color = GetColor(_selected, MailHeader);

			// Sampling at 1 or 0 places the scale and highlight directly at their selected or
			// unselected end.
			float val = _selected ? 1f : 0f;
			m_scale.Sample(val, false);
			m_highlight.Sample(val, false);

			if (_selected)
			{
				m_activeBackground.SetTweenToEnd();
				m_passiveBackground.SetTweenToBeginning();
			}
			else
			{
				m_activeBackground.SetTweenToBeginning();
				m_passiveBackground.SetTweenToEnd();
			}
			for (int i = 0; i < m_colorTweens.Length; i++)
			{
				m_colorTweens[i].to = color;
				m_colorTweens[i].SetTweenToEnd();
			}

			UpdateFont(_selected, MailHeader);
		}

		private void UpdateColors(bool _selected, MailHeader _header)
		{
			Color color = GetColor(_selected, _header);

			for (int i = 0; i < m_colorTweens.Length; i++)
			{
				m_colorTweens[i].to = color;
			}
		}

		private static Color GetColor(bool _selected, MailHeader _header)
		{
			Color color = _selected ? s_selectedColor : s_unselectedColor;
			return color;
		}

		/// <summary>
		/// Picks the read font only for a read mail that is not selected. An unread mail, any
		/// selected mail, or a null header gets index 1, the unread font.
		/// </summary>
		private void UpdateFont(bool _selected, MailHeader _header)
		{
			var index = _header != null
				&& _header.isRead
				&& !_selected
					? 0 : 1;

			for (int i = 0; i < m_labels.Length; i++)
			{
				m_labels[i].trueTypeFont = m_fonts[index];
			}
		}

		#endregion

		#endregion
	}
}
