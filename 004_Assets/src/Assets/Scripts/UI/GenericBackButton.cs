using SolraDor.Utils;
using System.Collections.Generic;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// This component keeps the on-screen back button in line with the current screen after every
    /// screen change and every overlay close.
    /// </summary>
    public class GenericBackButton : MonoBehaviour
    {

        [SerializeField]
        private UIExtendedButton m_button;

        [SerializeField]
        private EScreenID m_previousScreenID;

        [HideInInspector]
        /// <summary>
        /// Callbacks to be executed before executing the code which triggers navigation back.
        /// </summary>
        public List<EventDelegate> OnBeforeTapBack = new List<EventDelegate>();

        /// <summary>
        /// don't do anything after back button is tapped
        /// </summary>
        public bool StopBackTapEvent { get; set; }

        public void UpdateBackButtonVisibility()
        {
            UIScreen currentScreen = Singleton<UIScreenManager>.Instance.CurrentScreen;

            // The current screen must not be null when a screen change fires.
            SetVisibility(currentScreen.ShowBackButton);
            // The target is replaced on every screen change, so the serialized value only holds
            // until the first change.
            m_previousScreenID = currentScreen.m_previousScreen;
        }
        /// <summary>
        /// Enables or disables the visual representation (children!) and the collider of the backbutton.
        /// </summary>
        /// <param name="_status">if set to <c>true</c> _status.</param>
        private void SetVisibility(bool _status)
        {
            m_button.isEnabled = _status;
            transform.SetChildrensVisibility( _status );
        }

        private void Start()
        {
            EventDelegate.Add(Singleton<UIScreenManager>.Instance.onScreenChanged, UpdateBackButtonVisibility);
            OptionsMenuNavigation.OverlayMenuClosed += UpdateBackButtonVisibility;
        }

        private void OnDestroy()
        {
            OnBeforeTapBack.Clear();
            // Unsubscribing here stops the singleton and the static event from calling a destroyed
            // button.
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onScreenChanged, UpdateBackButtonVisibility);
            OptionsMenuNavigation.OverlayMenuClosed -= UpdateBackButtonVisibility;
        }

        private void OnClick()
        {
            // The callbacks run first so they can set StopBackTapEvent and cancel this navigation.
            EventDelegate.Execute(OnBeforeTapBack);

            // A result of Invalid means no navigation happens.
            EScreenID previousScreenId = UIScreenChangerHelper.IsScreenChangeValid(m_previousScreenID); 

            if (!StopBackTapEvent
                && previousScreenId != EScreenID.Invalid)
            {
                Singleton<UIScreenManager>.Instance.ChangeScreen(previousScreenId, new UITweenHandle(null, null));
            }

            // The flag is reset so a cancel applies to a single tap only.
            StopBackTapEvent = false;
        }

        /// <summary>
        /// Trigger go back to previous screen. Works if this component is attached on the Back button.
        /// </summary>
        /// <param name="_screenId"> Screen ID to change, if invalid, navigate to the default previous screen
        ///  of this component</param>
        public void TriggerGoBack(EScreenID _screenId = EScreenID.Invalid)
        {
            // Unlike OnClick, this does not run OnBeforeTapBack; only a flag set beforehand
            // cancels the navigation.
            if (_screenId == EScreenID.Invalid)
            {
                _screenId = m_previousScreenID;
            }

            if (!StopBackTapEvent
                && _screenId != EScreenID.Invalid)
            {
                Singleton<UIScreenManager>.Instance.ChangeScreen(_screenId, new UITweenHandle(null, null));
            }

            StopBackTapEvent = false;
        }

    }
}
