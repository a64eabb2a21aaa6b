/*
 * A HUD pause button whose icon switches between sound and options sprites. NGUI press and drag
 * messages drive its up/down background and the OnTapPause callback.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIPauseBehaviour : UIBaseBehaviour
    {


        #region Unity Editor

        [SerializeField]
        private UISprite m_pauseButtonBackground;

        [SerializeField]
        private UISprite m_pauseIcon;
        #endregion

        #region  Delegates/Events

        public delegate void TapPause();

        /// <summary>
        /// Invoked on release only while the pointer is still over this button, so pressing and
        /// then dragging off cancels the tap.
        /// </summary>
        public TapPause OnTapPause;

        #endregion

        #region BaseScreenWidget members
        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.Pause; }
        }
        #endregion

        private void Awake()
        {

        }
 
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        public void SetToSoundButton(bool _isSoundOn)
        {
            m_pauseIcon.spriteName = _isSoundOn ? "aUI_icon_soundon" : "aUI_icon_soundoff";
        }

        public void SetToOptionButton()
        {
            m_pauseIcon.spriteName = "hud_icon_options";
        }

        #region NGUI Event
        // ReSharper disable UnusedMember.Local
        private void OnPress(bool _isPressed)
        {
            if (_isPressed == false && UICamera.hoveredObject == gameObject)
            {
                if (OnTapPause != null)
                    OnTapPause();
            }
            // The background follows the press state: down while held and up on release, whether
            // or not the tap fired.
            UpdateButtonBackground(_isPressed);
        }

        /// <summary>
        /// During a drag, the background shows down only while the pointer is over the button.
        /// </summary>
        private void OnDrag()
        {
            UpdateButtonBackground(UICamera.hoveredObject == gameObject);
        }
        // ReSharper restore UnusedMember.Local
        #endregion

        private void UpdateButtonBackground(bool _pressed)
        {
            // The final sprite is either hud_btn_toggle_down or hud_btn_toggle_up.
            m_pauseButtonBackground.spriteName = "hud_btn_toggle_" + (_pressed ? "down" : "up");
        }
    }
}
