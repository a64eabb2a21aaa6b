/*
 * Shows a modal in-game popup in response to InfoEvent messages and pauses the game timer while
 * the popup is open. OnSceneLoaded fetches the popup behaviour from the screen widget manager,
 * OnMissionLoaded subscribes OnSendInfoEvent to the logic interface, and OnMissionUnload removes
 * that subscription and hides the popups. A confirm popup gets an OK button and a half-second
 * real-time delay before a dismissal is accepted; UpdateFrame counts that delay down only once the
 * popup is fully visible. An external popup has no button and closes on a PopupCloseExternal event
 * or a call to the public OnPopupDismissed. While a popup waits, IsOnUi reports every position as
 * on the UI.
 */
using Assets.Scripts.Mission.UI;
using UnityEngine;
using SolraDor.Messenger;
using ETextAnnotationMode = Assets.Scripts.Mission.UI.InfoEvent.ETextAnnotationMode;
using SolraDor.Utils;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Helpers;

namespace Assets.Scripts.Mission.HUD
{    
    public class UIIngamePopup : UIBase
    {
        /// <summary>
        /// Set while a popup is open; IsOnUi returns it for any position, so every touch counts as
        /// landing on this UI until the popup is dismissed.
        /// </summary>
        private bool m_waitForTap = false;
        private UIIngamePopupBehavior m_uiIngamePopupBehavior = null;
        /// <summary>
        /// Mode of the popup now shown, or Invalid after dismissal; IsClosedableByGamepad allows a
        /// gamepad close only for PopupOpenConfirm.
        /// </summary>
        private ETextAnnotationMode m_mode;
        /// <summary>
        /// Remaining real seconds before a dismissal is accepted; OnPopupDismissed refuses while
        /// this is above zero.
        /// </summary>
        private float m_closeInputWaitClock = 0f;

        /// <summary>
        /// Applied only to confirm popups. For example, with 0.016 s real frames it takes about 32
        /// fully visible frames before the OK button can close the popup.
        /// </summary>
        private const float c_closeInputWait = 0.5f;

        public UIIngamePopup()
            : base()
        { }

        #region Properties

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.IngamePopup; } }
        public override UIBaseBehaviour Details { get { return m_uiIngamePopupBehavior; } }
        public override bool IsVisible { get { return m_uiIngamePopupBehavior != null && m_uiIngamePopupBehavior.IsVisible; } }
        public bool IsFullyVisible { get { return m_uiIngamePopupBehavior != null && m_uiIngamePopupBehavior.FullyVisible; } }
        /// <summary>
        /// True only for a visible confirm popup while the options screen is not open, so the
        /// gamepad close does not apply to external popups or to a popup behind the options screen.
        /// </summary>
        public bool IsClosedableByGamepad { get { return IsVisible && m_mode == ETextAnnotationMode.PopupOpenConfirm && !OptionsScreenHelper.IsOptionsScreen(); } }

        #endregion

        #region Public Methods

        /// <summary>
        /// The position is ignored: while a popup waits for a tap, the whole screen counts as on
        /// the UI.
        /// </summary>
        public override bool IsOnUi(Vector2 _position)
        {
            return m_waitForTap;
        }

        public override void SetVisible(bool _value)
        {
            m_uiIngamePopupBehavior.transform.gameObject.SetActive(_value);
        }

        #endregion

        #region Override Handlers

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            // The behaviour is fetched once per scene, and OnSceneUnload clears it so the next
            // scene fetches it again. IsInitialized becomes true whether or not a matching widget
            // was found.
            if (m_uiIngamePopupBehavior == null)
            {
                UIBaseBehaviour uiBase = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
                if (uiBase != null)
                {
                    m_uiIngamePopupBehavior = uiBase as UIIngamePopupBehavior;
                }
                IsInitialized = true;
            }
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();
            
            m_uiIngamePopupBehavior = null;

            m_waitForTap = false;

            IsInitialized = false;
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();

            // Subscribes only when the scene step has run and a logic interface exists; otherwise
            // no InfoEvent reaches this popup during the mission.
            if (IsInitialized && Singleton<UiMain>.Instance.LogicInterface != null)
            {
                Singleton<UiMain>.Instance.LogicInterface.AddListener<InfoEvent>(OnSendInfoEvent);
            }
        }

        public override void OnMissionUnload()
        {
            base.OnMissionUnload();
   
            if (Singleton<UiMain>.Instance.LogicInterface != null)
            {
                Singleton<UiMain>.Instance.LogicInterface.RemoveListener<InfoEvent>(OnSendInfoEvent);
            }
            
            m_uiIngamePopupBehavior.HidePopups();
        }
        
        #endregion

        #region EventHandlers

        private void OnSendInfoEvent(InfoEvent _infoEvent)
        {
            // Events that arrive after the mission has ended are dropped, so no popup or pause
            // starts then.
            if (HasMissionEnded)
            {
                return;
            }

            ETextAnnotationMode mode = _infoEvent.AnnotationMode;

            if ((mode == ETextAnnotationMode.PopupOpenConfirm) ||
               (mode == ETextAnnotationMode.PopupOpenExternal))
            {
                string message = UIOnScreenMessageBehaviour.GetMessage(_infoEvent);
                string header = UIOnScreenMessageBehaviour.GetHeader(_infoEvent);
            
                // An empty message cancels the open before the game is paused, so nothing is left
                // waiting for a tap.
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }

                m_waitForTap = true;
                // Game time stops for the popup; OnPopupDismissed resumes it with Unpause.
                Singleton<Timer>.Instance.Pause(Timer.EPauseState.PauseGameForUI);

                if (mode == ETextAnnotationMode.PopupOpenConfirm)
                {
                    // Arms the dismissal delay: OK presses in the first 0.5 real seconds of full
                    // visibility return false and leave the popup open.
                    m_closeInputWaitClock = c_closeInputWait;

                    string buttonText = LocalizationManager.Instance.Get(StringId.SIID_OK);
                    // OnPopupDismissed is passed as the button callback; its bool result reports
                    // whether the press was accepted.
                    m_uiIngamePopupBehavior.ShowPopup(header, message, buttonText, OnPopupDismissed);
                }
                else // ETextAnnotationMode.PopupOpenExternal
                {
                    // External popups have no button and no delay; they close through a
                    // PopupCloseExternal event or the public OnPopupDismissed.
                    m_closeInputWaitClock = 0f;
                    m_uiIngamePopupBehavior.ShowPopup(header, message, null, null);
                }

                // Stored after the popup is shown. The close branch leaves it alone, and
                // OnPopupDismissed resets it to Invalid.
                m_mode = mode;
            }
            else if (mode == ETextAnnotationMode.PopupCloseExternal)
            {
                // The delay is cleared first, so an external close goes through even on a confirm
                // popup whose countdown is still running.
                m_closeInputWaitClock = 0f;
                OnPopupDismissed();
            }
            
        }

        /// <summary>
        /// Public entry point that discards the result; it does nothing while the dismissal delay
        /// is running.
        /// </summary>
        public void OnPopupDismissed()
        {
            OnPopupDismissed(null);
        }

        private bool OnPopupDismissed(object _userData)
        {
            if (m_closeInputWaitClock > 0f)
            {
                return false;
            }

            
            // Undoes the opening steps: the tap wait ends, the mode becomes Invalid, the timer is
            // unpaused and the popups are hidden. Unpause is called even if no popup was open.
            m_waitForTap = false;
            m_mode = ETextAnnotationMode.Invalid;
            Singleton<Timer>.Instance.Unpause();
            m_uiIngamePopupBehavior.HidePopups();
            return true;
        }

        public override void OnUIAlignmentChanged(bool _isRightHanded)
        {
            base.OnUIAlignmentChanged(_isRightHanded);

            if (m_uiIngamePopupBehavior != null)
            {
                m_uiIngamePopupBehavior.OnUIAlignmentChanged(_isRightHanded);
            }
        }

        #endregion
        #region Update

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);

            // Counts down by the timer's realDeltaTime, not by _deltaTime, while game time is
            // paused for this popup. Nothing is subtracted until the behaviour reports
            // FullyVisible, so the 0.5 s starts only after that.
            if (m_closeInputWaitClock > 0f && IsFullyVisible)
            {
                m_closeInputWaitClock -= Singleton<SolraDor.Utils.Timer>.Instance.realDeltaTime;
            }
        }
        #endregion
    }
}
