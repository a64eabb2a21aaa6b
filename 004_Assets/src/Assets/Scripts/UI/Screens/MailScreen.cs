/*
 * Runs the mail screen. Controllers are initialized once at init and cleared on destroy, while
 * listeners for the send button, receiver list and mail headers are attached on each activation
 * and detached on deactivation. Two panes alternate: reading a selected mail, with send enabled,
 * and picking a receiver, with send disabled. Picking a receiver opens the send-mail dialog, and a
 * sent mail plays a sound and shows a confirmation message.
 */
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Mission.HUD;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using AcierProtocol;

namespace Assets.Scripts.UI.Screens
{
    public class MailScreen : UIScreenChild
    {
        [SerializeField]
        [CheckAssigned]
        UIButton m_sendButton;

        [SerializeField]
        [CheckAssigned]
        SendMailController m_sendMailController;
        [SerializeField]
        [CheckAssigned]
        RecieverListController m_recievers;
        [SerializeField]
        [CheckAssigned]
        MailController m_mailController;
        [SerializeField]
        [CheckAssigned]
        MailHeadersController m_headersController;

        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);
            m_mailController.Initialize();
            m_recievers.Initialize();
            m_headersController.Initialize();
        }

        protected override void OnScreenDestroy()
        {
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
            }

            if (m_recievers != null)
            {
                m_recievers.Clear();
            }
            if (m_mailController != null)
            {
                m_mailController.Clear();
            }
            if(m_headersController)
            {
                m_headersController.Clear();
            }
        }

        /// <summary>
        /// Every activation starts in reading mode: send enabled, mail pane shown and receiver list
        /// hidden.
        /// </summary>
        private void OnScreenActivate()
        {
            m_sendButton.isEnabled = true;
            m_recievers.ScreenActivate();
            // Paired with DeactivateListeners in OnScreenDeActivate, so handlers are only attached
            // while the screen is active.
            ActivateListeners();
            m_headersController.UpdateData();
            m_mailController.Visible = true;
            m_recievers.Visible = false;
        }

        private void OnScreenDeActivate()
        {
            m_headersController.ScreenDeactivate();
            DeactivateListeners();
        }

        void ActivateListeners()
        {
            EventDelegate.Add(m_sendButton.onClick, OnSendMailClicked);
            m_recievers.OnRecieverSelected += OnRecieverSelected;
            m_headersController.OnMailSelected += OnMailSelected;
        }

        void DeactivateListeners()
        {
            EventDelegate.Remove(m_sendButton.onClick, OnSendMailClicked);
            m_recievers.OnRecieverSelected -= OnRecieverSelected;
            m_headersController.OnMailSelected -= OnMailSelected;
        }

        /// <summary>
        /// Switches to receiver picking. It deselects the current header, hides the mail pane and
        /// disables the send button until a mail is selected or the screen reactivates.
        /// </summary>
        private void OnSendMailClicked()
        {
            if (m_headersController != null)
            {
                m_headersController.DeselectCurrentHeader();
            }

            if(m_mailController.Visible)
            {
                m_mailController.Visible = false;
            }

            m_sendButton.isEnabled = false;
            m_recievers.ResetWrapScrollView();
            m_recievers.Visible = true;
        }

        /// <summary>
        /// Returns to reading mode and shows the chosen mail, re-enabling send and hiding the
        /// receiver list.
        /// </summary>
        private void OnMailSelected(MailHeader _header)
        {
            m_sendButton.isEnabled = true;
            m_recievers.Visible = false;

            m_mailController.UpdateMail(_header);
            if(!m_mailController.Visible) m_mailController.Visible = true;
        }



        /// <summary>
        /// Opens the send-mail dialog for the chosen friend's id and user name; OnMailSent is
        /// called back once the mail is sent.
        /// </summary>
        void OnRecieverSelected(FriendProfile _reciever)
        {
            m_sendMailController.Show(new SendMailConfiguration()
            {
                RecieverId = _reciever.id,
                RecieverName = _reciever.userName,
                OnMailSent = OnMailSent
            }
            );
        }

        void OnMailSent(string _recieverId)
        {
            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_social_email_send);
            SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.screen_social_mail_confirmation_txt), false, null);
        }

        /// <summary>
        /// The first back press closes an open send-mail dialog; otherwise it returns to
        /// SocialSelectionScreen.
        /// </summary>
        public override void OnBackKey()
        {
            if (m_sendMailController.gameObject.activeSelf)
            {
                m_sendMailController.HideMailScreen();
            }
            else
            {
                Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.SocialSelectionScreen, new UITweenHandle(null, null));
            }
        }
    }
}
