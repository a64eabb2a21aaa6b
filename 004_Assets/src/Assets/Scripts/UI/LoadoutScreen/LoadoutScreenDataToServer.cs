/*
 * Wires one button that starts the currently selected mission with a tutorial popup. On each
 * screen activation, the button is enabled only when the current assassin id, viewed as a
 * UIStringType, is non-null. The click handler is added in OnEnable and removed in OnDisable, so
 * clicks are handled only while the component is enabled.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Ingame.Behaviours.Misc;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using AcierProtocol;
using SharedEnvironmentLib;
using SolraDor;
using UnityEngine;
using Assets.Scripts.UI.Helpers;

namespace Assets.Scripts.UI.LoadoutScreen
{
  public class LoadoutScreenDataToServer : UIScreenChild
  {
    [SerializeField]
    private UIButton m_button;

        #region Initialisation
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, OnScreenActivated);
        }
        
        protected override void OnScreenDestroy()
        {
            // m_screen may already be gone at destroy time, so removal is guarded.
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivated);
            }
        }
    #endregion

    #region Events
        void OnEnable()
        {
            EventDelegate.Add(m_button.onClick, OnButtonClick);
        }

        void OnDisable()
        {
            EventDelegate.Remove(m_button.onClick, OnButtonClick);
        }

        private void OnScreenActivated()
        {
            m_button.isEnabled = (UIStringType)StateManager.Instance.ProfileManager.CurrentAssassinId != null;
        }

        private void OnButtonClick()
        {
            UIMissionHelper.StartCurrentSelectedMissionWithTutorialPopup();
        }

        #endregion
    }
}
