/*
 * Shows in-game popups on the side that matches the HUD's handedness, using one slanted popup per
 * side. ShowPopup fills in the chosen popup and slides it in. HidePopups slides out any popup that
 * is on screen. The OnMoveOutFinished handler, subscribed in Awake, deactivates a popup once its
 * slide-out completes.
 */
using Assets.Scripts.UI.Screens.Popup;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIIngamePopupBehavior : UIBaseBehaviour
    {
        [SerializeField]
        private UISlantedPopup m_leftPopup;
        [SerializeField]
        private UISlantedPopup m_rightPopup;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.IngamePopup; }
        }

        public void ShowPopup(string _header, string _text, string _button, UISlantedPopup.SlantedPopupEventDelegateWithResult _callback)
        {
            UISlantedPopup targetPopup = m_leftPopup;
            // A right-handed layout uses the right popup; otherwise the left one is used.
            if (IsRightHandedAlignment) targetPopup = m_rightPopup;
            targetPopup.gameObject.SetActive(true);
            targetPopup.SetHeaderText(_header);
            targetPopup.SetDescriptionText(_text);
            targetPopup.SetButtonText(_button);
            targetPopup.SetCallback(_callback);
            targetPopup.MoveIn();
        }

        public void HidePopups()
        {
            // Only active popups in the OnScreen state are moved out; popups still moving in or
            // already hidden are left alone.
            if (m_leftPopup != null && m_leftPopup.gameObject.activeSelf && m_leftPopup.State == UISlantedPopup.EState.OnScreen)
            {
                m_leftPopup.MoveOut();
            }

            if (m_rightPopup != null && m_rightPopup.gameObject.activeSelf && m_rightPopup.State == UISlantedPopup.EState.OnScreen)
            {
                m_rightPopup.MoveOut();
            }
        }

        public override void SetVisibility(bool _visible)
        {
            base.SetVisibility(_visible);

            // The base version only fades, so activating here lets a deactivated object appear.
            // Hiding leaves the object active and relies on the fade.
            if (_visible)
            {
                gameObject.SetActive(true);
            }
        }

        private void Awake()
        {
            m_leftPopup.OnMoveOutFinished += OnMoveOutFinished;
            m_rightPopup.OnMoveOutFinished += OnMoveOutFinished;
        }

        private void OnDestroy()
        {
            if (m_leftPopup != null)
            {
                m_leftPopup.OnMoveOutFinished -= OnMoveOutFinished;
            }

            if (m_rightPopup != null)
            {
                m_rightPopup.OnMoveOutFinished -= OnMoveOutFinished;
            }
        }

        private void OnMoveOutFinished(UISlantedPopup _popup)
        {
            _popup.gameObject.SetActive(false);
        }
    }
}
