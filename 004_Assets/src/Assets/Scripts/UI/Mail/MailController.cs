/*
 * Shows the body of one selected mail, using two body controllers as a front and back buffer so a
 * new mail is prepared out of view and then swapped in. UpdateMail asks the mail manager for the
 * body. OnBodyLoaded marks the mail read and starts co_fadeIn, which fills the back buffer, waits
 * for the controllers, swaps their visibility and flips the buffer index. A null header or a null
 * body falls back to the no-mail placeholder. A reply raised by either body controller opens the
 * send-mail view, prefilled from the original mail.
 */
#region Using Directives

using SolraDor.Utils;
using System.Collections;
using AcierProtocol;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MailManager;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.Mail
{
	public class MailController : MonoBehaviour, IInitialized
	{
		#region Static Fields and Constants

		private static readonly StringId s_NoMailLoaded = new StringId(4405);

		#endregion


		#region Editor Fields

		/// <summary>
		/// Holds the body controllers; the buffer properties index elements 0 and 1, so the array
		/// needs at least two entries.
		/// </summary>
		[CheckAssigned] [SerializeField] private MailBodyController[] m_bodyController;
		[CheckAssigned] [SerializeField] private GameObject m_background;
		[CheckAssigned] [SerializeField] private UITexture m_noMailTexture;
		[CheckAssigned] [SerializeField] private UIExtendedLabel m_noMailHeader;
		[CheckAssigned] [SerializeField] private BBTargetedTween m_tween;
		[CheckAssigned] [SerializeField] private SendMailController m_sendMail;

		#endregion

		#region Member Fields

		private MailBody m_mailBody;

		private MailHeader m_mailHeader;
		/// <summary>
		/// Index of the visible body controller, kept at 0 or 1; co_fadeIn flips it after each
		/// swap.
		/// </summary>
		private int m_currentBuffer;
		private bool m_visible;

		private MailBodyController CurrentController
		{
			get { return m_bodyController[m_currentBuffer]; }
		}

		private MailBodyController BufferController
		{
			// The controller not currently shown: with m_currentBuffer 0 this is element 1, and
			// with 1 it is element 0.
			get { return m_bodyController[m_currentBuffer == 0 ? 1 : 0]; }
		}

		#endregion	

		#region Unity Methods

		/// <summary>
		/// The placeholder texture and header start visible and stay visible until a mail body has
		/// been swapped in.
		/// </summary>
		private void Awake()
		{
			m_noMailTexture.gameObject.SetActive(true);
			m_noMailHeader.gameObject.SetActive(true);
		}

		private void OnEnable()
		{
			m_background.SetActive(true);
			m_noMailHeader.SetLocalizationKey(s_NoMailLoaded);
			// Both controllers are subscribed because either one may be showing the mail when
			// reply is pressed; OnDisable removes both.
			CurrentController.OnReply += OnReply;
			BufferController.OnReply += OnReply;
		}

		private void OnDisable()
		{
			CurrentController.OnReply -= OnReply;
			BufferController.OnReply -= OnReply;
		}

		#endregion

		#region Methods

		public void UpdateMail(MailHeader _header)
		{
			m_mailHeader = _header;
			if (_header != null)
			{
				Singleton<StateManager>.Instance.MailManager.GetMailBody(_header, OnBodyLoaded);
			}
			else
			{
				ActivateHelpContent();
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Hides the shown body and restores the placeholder, using a different localized text from
		/// the one set in OnEnable.
		/// </summary>
		private void ActivateHelpContent()
		{
			if (CurrentController.Visible)
			{
				CurrentController.Visible = false;
			}
			m_noMailTexture.gameObject.SetActive(true);
			m_noMailHeader.gameObject.SetActive(true);
			m_noMailTexture.color = Color.white;
			m_noMailHeader.SetLocalizationKey((StringId)6102);
		}

		private void OnReply(MailHeader _mailHeader, MailBody _mailBody)
		{
			// Subject and body come from localized templates, with the original subject and text
			// substituted in.
			var config = new SendMailConfiguration
						{
							RecieverId = _mailHeader.senderId,
							RecieverName = _mailHeader.senderName,
							Subject = LocalizationManager.Instance.Get((StringId)4503, new StringMapper { { "Original_Mail_Subject", _mailHeader.subject } }),
							Body = LocalizationManager.Instance.Get((StringId)4504, new StringMapper { { "Original_Mail_Text", _mailBody.body } }),
							OnMailSent = OnMailSent
						};
			m_sendMail.Show(config);
		}

		private void OnMailSent(string _recieverid)
		{
			Audio.AudioManager.Instance.Play(SolraDor.Utils.Singleton<Audio.AudioGameIds>.Instance.ac_sfx_ui_social_email_send);
			SolraDor.Utils.Singleton<Mission.UI.UiMain>.Instance.GetSubSystemByType<Mission.HUD.UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get((StringId)4570));
		}

		private void OnBodyLoaded(MailBody _body)
		{
			if (_body != null)
			{
				MailCache.MarkAsRead(m_mailHeader, true);
				m_mailBody = _body;
				// Stopping the named coroutine first means a second body arriving mid-fade
				// restarts the swap instead of running two swaps at once.
				StopCoroutine("co_fadeIn");
				StartCoroutine("co_fadeIn");
			}
			else
			{
				ActivateHelpContent();
			}
		}

		private IEnumerator co_fadeIn()
		{
			BufferController.PrepareMail(m_mailHeader, m_mailBody);
			// Waits only while the current controller cannot deactivate and the buffer cannot
			// activate; once either becomes possible, the swap goes ahead.
			while (!CurrentController.CanDeActivate && !BufferController.CanActivate)
			{
				yield return new WaitForEndOfFrame();
			}
			m_noMailTexture.gameObject.SetActive(false);
			m_noMailHeader.gameObject.SetActive(false);
			BufferController.Visible = true;
			CurrentController.Visible = false;
			// After the flip, the controller just shown becomes CurrentController, so the next
			// load prepares the other one.
			m_currentBuffer = m_currentBuffer == 0 ? 1 : 0;
		}

		public bool Visible
		{
			get { return m_visible; }
			// Showing resets the tween to its start and plays it forward. Hiding jumps it to the
			// end and plays it back. Each transition therefore runs its full length whatever state
			// it was in.
			set
			{
				if (value)
				{
					m_background.SetActive(true);
					m_tween.SetTweenToBeginning();
					m_tween.StartTweenPlayForward();
				}
				else
				{
					m_tween.SetTweenToEnd();
					m_tween.StartTweenPlayReverse();
				}
				m_visible = value;
			}
		}

		#endregion

		public void Initialize()
		{
			m_tween.SetTweenToBeginning();
		}

		public void Clear()
		{
			m_tween.SetTweenToBeginning();
		}
	}
}
