using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Mail
{
	/// <summary>
	/// The form to write a mail: Show fills in the receiver (and a subject and text when replying);
	/// Send sends it to the server and, once it is accepted, tells the caller and closes.
	/// </summary>
	public class SendMailController : MonoBehaviour
	{
		[SerializeField]
		private UILabel m_recieverName;
		[SerializeField]
		private UIInput m_subject;
		[SerializeField]
		private UIInput m_body;

		private SendMailConfiguration m_configuration;

		public void Show(SendMailConfiguration _configuration)
		{
			m_configuration = _configuration;
			m_recieverName.text = _configuration.RecieverName;
			m_subject.value = _configuration.Subject ?? string.Empty;
			m_body.value = _configuration.Body ?? string.Empty;
			gameObject.SetActive(true);
		}

		public void HideMailScreen()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The send button's handler.
		/// </summary>
		public void Send()
		{
			SendMailConfiguration configuration = m_configuration;
			string subject = m_subject.value;
			string body = m_body.value;
			UINetworkAdaptor.BlockedNetworkRequest(_result => Singleton<StateManager>.Instance.ProfileManager.SendMail(configuration.RecieverId, subject, body, _result), null, _ar =>
			{
				if (_ar.IsError())
				{
					return;
				}
				HideMailScreen();
				if (configuration.OnMailSent != null)
				{
					configuration.OnMailSent(configuration.RecieverId);
				}
			});
		}
	}
}
