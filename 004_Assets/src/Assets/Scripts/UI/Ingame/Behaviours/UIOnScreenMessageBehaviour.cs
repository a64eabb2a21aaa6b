/*
 * Shows a timed on-screen message made of a text label, an image, or both. ShowMessage records
 * which parts are present and the display time, then SetVisibility(true) runs one reveal coroutine
 * per part. The owner must call UpdateScreenMessage repeatedly; it counts m_showTime down in real
 * time while the game Timer is not paused. Once the time drops below zero, it calls
 * SetVisibility(false), which raises Hidden. m_isFadingOut limits that hide to once per message.
 * The static GetHeader and GetMessage helpers turn an InfoEvent's type into localized header and
 * body text.
 */
using System;
using System.Collections;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Models;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    using Animation = UnityEngine.Animation;
    public class UIOnScreenMessageBehaviour : UIBaseBehaviour
    {
        #region Events

        /// <summary>
        /// Raised from SetVisibility(false), whether the call comes from the countdown in
        /// UpdateScreenMessage or from outside.
        /// </summary>
        public event Action Hidden;

        #endregion

        #region Unity Editor members

        /// <summary>
        /// ShowMessage deactivates both animation objects first. Each one is reactivated only by
        /// its own coroutine, when the message uses that part.
        /// </summary>
        [SerializeField]
        private Animation m_labelAnimation;

        [SerializeField]
        private Animation m_imageAnimation;

        [SerializeField]
        private UIExtendedLabel m_messageLabel;

        [SerializeField]
        private UITexture m_messageImage;

        #endregion

        #region Private members

        /// <summary>
        /// These flags record which parts the current message uses. They decide which coroutines
        /// start and which animations Update adjusts.
        /// </summary>
        private bool m_labelUsed;
        private bool m_imageUsed;
        /// <summary>
        /// Remaining display time in seconds. UpdateScreenMessage lowers it and hiding sets it back
        /// to zero.
        /// </summary>
        private float m_showTime;
        /// <summary>
        /// Set once hiding has begun and cleared by ShowMessage. While it is set, the countdown
        /// does not call SetVisibility(false) again.
        /// </summary>
        private bool m_isFadingOut;

        #endregion

        #region BaseScreenWidget members

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.OnScreenMessage; }
        }

        /// <summary>
        /// A message with neither text nor texture is dropped and leaves the current display as it
        /// is. _displayTime is in seconds, compared against RealTime.deltaTime, so 3 gives about
        /// three unpaused seconds before hiding.
        /// </summary>
        public void ShowMessage(UIOnScreenMessage.QueueMessage _message, int _displayTime)
        {
            if (string.IsNullOrEmpty(_message.Message) && _message.Texture == null)
                return;

            m_showTime = _displayTime;
            m_imageAnimation.gameObject.SetActive(false);
            m_labelAnimation.gameObject.SetActive(false);
            m_labelUsed = !string.IsNullOrEmpty(_message.Message);
            if (m_labelUsed)
            {
                m_messageLabel.text = _message.Message;
            }
            m_imageUsed = _message.Texture != null;
            if (m_imageUsed)
            {
                m_messageImage.mainTexture = _message.Texture;
            }

            m_isFadingOut = false;
            SetVisibility(true);
        }

        /// <summary>
        /// Showing stops every earlier reveal and starts one coroutine per used part, so a message
        /// with both label and image runs two in parallel.
        /// </summary>
        public override void SetVisibility(bool _visible)
        {
            base.SetVisibility(_visible);
            if (_visible)
            {
                gameObject.SetActive(true);
                StopAllCoroutines();
                if (m_labelUsed)
                {
                    StartCoroutine(OnShowMessage(m_labelAnimation));
                }
                if (m_imageUsed)
                {
                    StartCoroutine(OnShowMessage(m_imageAnimation));
                }
            }
            else
            {
                // Hiding zeroes the remaining time and marks fading out, so a later
                // UpdateScreenMessage does not hide again. This override does not deactivate the
                // GameObject.
                m_showTime = 0.0f;
                m_isFadingOut = true;
                OnHidden();
            }
        }

        /// <summary>
        /// It samples frame 0 with alpha zero and waits one end of frame before restoring alpha and
        /// playing the clip. It then waits 0.6 seconds before polling isPlaying, and ends without
        /// hiding anything, because hiding is left to the countdown.
        /// </summary>
        private IEnumerator OnShowMessage(Animation _animation)
        {
            UIWidget widget = _animation.gameObject.GetComponent<UIWidget>();
            _animation.gameObject.SetActive(true);
            _animation.SampleAnimation(0.0f);
            
            if (widget != null)
                widget.alpha = 0.0f;

            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            yield return wait;
            
            if (widget != null)
                widget.alpha = 1.0f;

            _animation.PlayFirstClip();
            yield return new WaitForSeconds(0.6f);
            while (_animation.isPlaying)
            {
                yield return wait;
            }
        }

        /// <summary>
        /// RealTime.deltaTime is unscaled, so time-scale changes do not alter the display time,
        /// while a paused Timer freezes the countdown. Nothing counts down while the GameObject is
        /// inactive.
        /// </summary>
        public void UpdateScreenMessage()
        {
            if (gameObject.activeSelf && SolraDor.Utils.Singleton<Timer>.Instance.IsPaused() == false)
            {
                m_showTime -= RealTime.deltaTime;
                if (m_showTime < 0.0f && !m_isFadingOut)
                {
                    SetVisibility(false);
                    m_isFadingOut = true;
                }
            }
        }

        #endregion

        #region Event Invokations

        protected virtual void OnHidden()
        {
            if (Hidden != null)
            {
                Hidden();
            }
        }

        #endregion

        #region Unity Callback

        private void Update()
        {
            if (m_labelUsed)
                m_labelAnimation.UpdateAnimationSpeed(1.0f);
            if (m_imageUsed)
                m_imageAnimation.UpdateAnimationSpeed(1.0f);
        }
        #endregion
        
        #region Utility methods

        /// <summary>
        /// Only TextAnnotation events take their header from their own HeaderTextId and
        /// StringMapper. Every other type gets the same fixed localized header.
        /// </summary>
        public static string GetHeader(InfoEvent _info)
        {
            LocalizationManager lLocalizationMngr = LocalizationManager.Instance;
            string lHeader = string.Empty;

            switch (_info.InfoType)
            {
                case global::AcierProtocol.EInfoEventType.TextAnnotation:
                    lHeader = lLocalizationMngr.Get((StringId) _info.HeaderTextId, _info.StringMapper);
                    break;
                default:
                    lHeader = lLocalizationMngr.Get((StringId) 3792);
                    break;
            }
            
            return lHeader;
        }

        /// <summary>
        /// Each listed InfoType maps to one fixed localized string, and TextAnnotation uses the
        /// event's own TextId with its StringMapper.
        /// </summary>
        public static string GetMessage(InfoEvent _info)
        {
            LocalizationManager lLocalizationMngr = LocalizationManager.Instance;
            string lMessage = string.Empty;
            switch (_info.InfoType)
            {
                case global::AcierProtocol.EInfoEventType.POINTS:
                    lMessage = lLocalizationMngr.Get((StringId) 719);
                    break;
                case global::AcierProtocol.EInfoEventType.POINTS_ADDED:
                    lMessage = lLocalizationMngr.Get((StringId) 1504);
                    break;
                case global::AcierProtocol.EInfoEventType.SCORE:
                    lMessage = lLocalizationMngr.Get((StringId) 716);
                    break;
                case global::AcierProtocol.EInfoEventType.CASH:
                    lMessage = lLocalizationMngr.Get((StringId) 717);
                    break;
                case global::AcierProtocol.EInfoEventType.GEMS:
                    lMessage = lLocalizationMngr.Get((StringId) 718);
                    break;
                case global::AcierProtocol.EInfoEventType.CASH_ADDED:
                    lMessage = lLocalizationMngr.Get((StringId) 1505);
                    break;
                case global::AcierProtocol.EInfoEventType.NEW_GAME_PLUS_POINTS:
                    lMessage = lLocalizationMngr.Get((StringId) 4491);
                    break;
                case global::AcierProtocol.EInfoEventType.TextAnnotation:
                    // A TextId of -1 means there is no body text, so the message stays empty.
                    if (_info.TextId != -1)
                    {
                        lMessage = lLocalizationMngr.Get((StringId) _info.TextId, _info.StringMapper);
                    }
                    break;
                case global::AcierProtocol.EInfoEventType.ECONTROLS_SWITCHED_TO_KB:
                    lMessage = lLocalizationMngr.Get((StringId) 2223);
                    break;
                case global::AcierProtocol.EInfoEventType.ECONTROLS_SWITCHED_TO_JOYSTICK:
                    lMessage = lLocalizationMngr.Get((StringId) 2224);
                    break;
                case global::AcierProtocol.EInfoEventType.ECONTROLS_SWITCH_ERROR_MSG:
                    lMessage = lLocalizationMngr.Get((StringId) 4597);
                    break;
                case global::AcierProtocol.EInfoEventType.ECONTROLS_TARGETENEMY_ENEMY_NOT_FOUND:
                    lMessage = lLocalizationMngr.Get((StringId) 4598);
                    break;
                default:
                    // For unlisted types, the enum value is inserted as argument {0} of a
                    // localized format string. A template without {0} simply drops it.
                    lMessage = String.Format(lLocalizationMngr.Get((StringId) 4494), _info.InfoType);
                    break;
            }
            return lMessage;
        }

        #endregion
    }
}
