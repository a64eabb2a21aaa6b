/*
 * Shows one mail in the mail screen. PrepareMail stores a header and body, fills the labels and
 * the attachment panel, then waits for a chained layout pass before CanActivate reports true. The
 * attachment controller sends accept or decline requests and reward claims through callbacks that
 * are hooked up here, and those set the pending and animating flags behind CanDeActivate. Delete
 * asks for confirmation in a popup before the mail manager removes the current header, and Reply
 * is passed to whoever subscribes to OnReply.
 */
using AcierProtocol;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MailManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.HUD;
using static Assets.Scripts.UI.Screens.Popup.ErrorPopup.ErrorContent;
using UnityDebug = UnityEngine.Debug;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.NGUIExtensions;


namespace Assets.Scripts.UI.Mail
{
    public class MailBodyController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Root of the mail contents. Awake hides it and only UpdateContent shows it, so the panel
        /// stays hidden until a mail is prepared.
        /// </summary>
        [UnityEngine.SerializeField, CheckAssigned]
        private UnityEngine.GameObject m_content;

        [UnityEngine.SerializeField, CheckAssigned]
        private GameObject m_buttonBar;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIExtendedLabel m_titleLabel;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIExtendedLabel m_senderLabel;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIExtendedLabel m_subjectLabel;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIExtendedLabel m_dateLabel;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIExtendedLabel m_timeLabel;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIExtendedLabel m_bodyLabel;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIButton m_replyButton;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIButton m_deleteButton;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIScrollView m_scrollView;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIAlignmentBox m_vBox;

        [UnityEngine.SerializeField, CheckAssigned]
        private UIAlignmentBox m_senderSubjectAlignment;

        /// <summary>
        /// Played forward when Visible becomes true and in reverse when it becomes false.
        /// </summary>
        [UnityEngine.SerializeField, CheckAssigned]
        private BBTargetedTween m_tween;

        [UnityEngine.SerializeField, CheckAssigned]
        private MailAttachmentController m_attachmentController;

        private MailBody m_mailBody;

        private MailHeader m_mailHeader;

        private bool m_isVisible;

        /// <summary>
        /// Number of reward claim animations still running. OnClaimFinished counts it down and
        /// clears m_animating when it reaches zero.
        /// </summary>
        private int m_animationWaitCounter = 0;

        /// <summary>
        /// True from the moment a process request is sent until the mail manager's callback runs.
        /// While true, CanDeActivate returns false.
        /// </summary>
        private bool m_pendingProcess;

        private bool m_animating;

        /// <summary>
        /// Only OnLayoutFinishedInternal sets this. PrepareMail resets it, so CanActivate stays
        /// false until the new mail has been laid out.
        /// </summary>
        private bool m_layoutFinished;

        /// <summary>
        /// Guards EnableListeners, which both OnEnable and the Visible setter call, so handlers are
        /// not added twice.
        /// </summary>
        private bool m_listenersAdded;

        private UIRecivedItemManager m_itemAnimator;

        #endregion 

        #region Events

        /// <summary>
        /// Invoked by the reply button with the header and body currently shown. Nothing happens if
        /// no handler is set.
        /// </summary>
        public Action<MailHeader, MailBody> OnReply;

        #endregion 

        #region Properties

        private static readonly StringId s_mailDeletedId = new StringId(7794);

        public bool Visible
        {
            get { return m_isVisible; }
            // Each assignment restarts the tween from the matching end, so setting the same value
            // twice replays the animation. Listeners follow visibility, so a hidden body ignores
            // button clicks and gift results.
            set
            {
                if (value)
                {
                    m_tween.SetTweenToBeginning();
                    m_tween.StartTweenPlayForward();
                    EnableListeners();
                }
                else
                {
                    m_tween.SetTweenToEnd();
                    m_tween.StartTweenPlayReverse();
                    DisableListeners();
                }
                m_isVisible = value;
            }
        }

        /// <summary>
        /// False while a process request awaits its callback or a claim animation is still playing,
        /// so the owner should not switch away mid-operation.
        /// </summary>
        public bool CanDeActivate
        {
            get { return !m_pendingProcess && !m_animating; }
        }

        public bool CanActivate
        {
            get { return m_layoutFinished; }
        }

        #endregion

 

        #region Public Methods

        /// <summary>
        /// The header must not be null, because UpdateAttachment reads its attachmentType directly.
        /// </summary>
        public void PrepareMail(MailHeader _header, MailBody _body)
        {
            m_mailHeader = _header;
            m_mailBody = _body;
            m_layoutFinished = false;
            UpdateContent();
        }

        #endregion 

        #region Private Methods

        private void Awake()
        {
            m_content.SetActive(false);
        }

        private void OnEnable()
        {
            m_itemAnimator = UIScreenManager.Instance.SceneData.RecivedItemMgr;
            // This subscription follows enable and disable rather than Visible, so attachment
            // layout completion still reaches UpdateLayout while the body is hidden.
            m_attachmentController.OnLayoutFinished += UpdateLayout;
            EnableListeners();
        }

        private void OnDisable()
        {
            // Clears the shown mail and the animation count so that a re-enable starts fresh.
            // PrepareMail must run again before the content is used.
            m_mailBody = null;
            m_mailHeader = null;
            m_animationWaitCounter = 0;
            m_attachmentController.OnLayoutFinished -= UpdateLayout;
            DisableListeners();
        }

        private void EnableListeners()
        {
            if (m_listenersAdded) return;

            m_listenersAdded = true;
            EventDelegate.Add(m_replyButton.onClick, OnReplyInternal);
            EventDelegate.Add(m_deleteButton.onClick, OnDelete);
            // Assigned rather than added, so only this component receives the attachment panel's
            // process requests. DisableListeners sets it back to null.
            m_attachmentController.OnProcessMailRequest = OnProcessMailRequest;
            StateManager.Instance.MailManager.OnGiftProcessedSuccessful += OnGiftProcessedSuccessful;
        }

        private void DisableListeners()
        {
            // Runs without a guard. Removing handlers that were never added does nothing for both
            // EventDelegate.Remove and event -=.
            m_listenersAdded = false;
            EventDelegate.Remove(m_replyButton.onClick, OnReplyInternal);
            EventDelegate.Remove(m_deleteButton.onClick, OnDelete);
            m_attachmentController.OnProcessMailRequest = null;
            StateManager.Instance.MailManager.OnGiftProcessedSuccessful -= OnGiftProcessedSuccessful;
        }

        private void OnGiftProcessedSuccessful(MailHeader _header, MailBody _body)
        {
            // The counter is reset and then counted up, because one body can be both a resource
            // gift and an item or entitlement gift. Example: such a body sets the counter to 2,
            // and m_animating stays true until both OnClaimFinished calls have run (2, then 1,
            // then 0).
            m_animationWaitCounter = 0;
            if (_body.IsResourceGift())
            {
                m_animationWaitCounter++;
                m_animating = true;
                m_attachmentController.ClaimReward(true, null, OnClaimFinished);
            }                

            if (_body.IsItemGift() || _body.IsEntitlementGift())
            {
                m_animationWaitCounter++;
                m_animating = true;
                m_attachmentController.ClaimReward(true, OnClaimFinished);
            }
        }

        private void OnProcessMailRequest(bool _accept, MailHeader _mail, MailBody _mailBody)
        {
            // Set before the request so CanDeActivate turns false at once. The callback clears it
            // without looking at the returned header list.
            m_pendingProcess = true;
            StateManager.Instance.MailManager.ProcessMail(_mail, _mailBody, _accept,
                (List<MailHeader> _headers) =>
                {
                    m_pendingProcess = false;
                });
        }

        private void OnReplyInternal()
        {
            if (OnReply != null) OnReply(m_mailHeader, m_mailBody);
        }

        private void OnDelete()
        {
            // The heading, button label and description come from localization ids. The only
            // action button confirms the deletion, while the close button just dismisses the
            // popup.
            PopUpConfiguration popUpConfiguration = new PopUpConfiguration()
            {
                Heading = LocalizationManager.Instance.Get(2341),
                Buttons = new PopUpButtonConfiguration[]
                {
					new PopUpButtonConfiguration()
                    {
                        ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                        Label = LocalizationManager.Instance.Get(1835),
                        OnButtonPressed = (object _) =>
                        {
                            // Confirming hides the popup, asks the mail manager to delete the
                            // header shown at click time and plays the delete sound. OnMailDeleted
                            // runs when the manager reports back.
                            UIScreenManager.Instance.HideCurrentPopupScreen();
                            StateManager.Instance.MailManager.DeleteMail(m_mailHeader, OnMailDeleted);
                            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_delete);
                        }                        
                    },				            
                },
                Data = new ErrorData()
                {
                    Description = LocalizationManager.Instance.Get(4562) 
                },
                ShowCloseButton = true,
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                OnCloseButtonClicked = () =>
                {
                     UIScreenManager.Instance.HideCurrentPopupScreen();
                }                
            };

            UIScreenManager.Instance.ShowPopUpScreen(popUpConfiguration);
        }

        private void OnMailDeleted(List<MailHeader> _headers)
        {
            // Shows the localized mail-deleted message. The returned header list is not used.
            SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(s_mailDeletedId));
        }

        private void UpdateContent()
        {
            m_content.SetActive(true);
            UpdateHeader();
            UpdateAttachment();
            UpdateBody();
        }

        private void UpdateHeader()
        {
            // supportEncoding makes NGUI parse the colour tag that is prefixed to the sender name,
            // and any encoding in the subject.
            m_subjectLabel.supportEncoding = true;
            m_senderLabel.supportEncoding = true;
            m_titleLabel.text = m_mailHeader.GetFolderName();
            m_subjectLabel.text = m_mailHeader.GetSubject();
            m_senderLabel.text = ((Color)UIDataMapper.UITextColors.SkillColor).ToNGUIColorString() + m_mailHeader.GetSenderName();
            // creationDate is server time. It is converted to local time before being formatted
            // into separate date and time labels.
            DateTime date = ServerTimeManager.ToLocalTime(m_mailHeader.creationDate);
            m_dateLabel.text = new UIDate(date, UIDate.EDisplayType.Date).ToString();
            m_timeLabel.text = new UIDate(date, UIDate.EDisplayType.Time).ToString();
            m_replyButton.isEnabled = m_mailHeader.CanBeReplied();
            m_deleteButton.isEnabled = m_mailHeader.CanBeDeleted();
            // The bar is hidden only when the mail allows neither reply nor delete. Otherwise each
            // button is disabled on its own as needed.
            m_buttonBar.SetActive(m_mailHeader.CanBeDeleted() || m_mailHeader.CanBeReplied());
        }

        private void UpdateAttachment()
        {
            // With an attachment, the controller's OnLayoutFinished event starts UpdateLayout.
            // Without one, UpdateLayout is called directly, so CanActivate still becomes true.
            if (m_mailHeader.attachmentType != EMailAttachmentType.EMAT_None)
            {
                m_attachmentController.gameObject.SetActive(true);
                m_attachmentController.UpdateData(m_mailHeader, m_mailBody);
            }
            else
            {
                m_attachmentController.Hide();
                UpdateLayout();
            }
        }

        private void UpdateBody()
        {
             m_bodyLabel.text = m_mailBody.GetBody(m_mailHeader);
        }

        private void UpdateLayout()
        {
            // Both handlers are one-shot because of the final true, so each UpdateLayout call runs
            // one chain. Repositioning the sender/subject box fires its OnReposition, which
            // requests a vBox reposition, whose OnReposition then finishes the layout.
            EventDelegate.Add(m_vBox.OnReposition, OnLayoutFinishedInternal, true);
            EventDelegate.Add(m_senderSubjectAlignment.OnReposition, () => { m_vBox.RepositionNow = true; }, true);
            m_senderSubjectAlignment.RepositionNow = true;
        }

        private void OnLayoutFinishedInternal()
        {
            // The scroll view is reset after the final layout so the new mail is shown from the
            // start of its content.
            m_scrollView.ResetPosition();
            m_layoutFinished = true;
        }

        private void OnClaimFinished()
        {
            // The claim sound plays on every completion. Using <= keeps m_animating false if a
            // claim finishes after OnDisable has reset the counter to 0 and the decrement takes it
            // to -1.
            AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
            m_animationWaitCounter--;
            if (m_animationWaitCounter <= 0) m_animating = false;
        }
        #endregion 
    }
}
