/*
 * Shows the mission outro screen with a logo chosen for the current language. Init sets the logo
 * texture and activates the inner container while hiding the object itself, so the screen appears
 * only when SetVisibility(true) is called later. Update reapplies the logo's computed alpha every
 * frame.
 */
using Assets.Scripts.UI.Helpers;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIMissionOutroBehaviour : UIBaseBehaviour
    {
        [SerializeField]
        private UITexture m_logo;
        public UITexture Logo { get { return m_logo; } }

        [SerializeField]
        private GameObject m_mainContainer;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.MissionOutro; }
        }

        public override void SetVisibility(bool _visible)
        {
            gameObject.SetActive(_visible);
        }

        public void Update()
        {
            UIRect logoRect = Logo.GetComponent<UIRect>();
            logoRect.alpha = logoRect.CalculateFinalAlpha(0);
        }

        public void Init()
        {
            Logo.mainTexture = UIImageLocalizationHelper.GetLogoForCurrentLanguage();
            // The object is hidden first; SetVisibility toggles only this object, so the inner
            // container remains active for later shows.
            gameObject.SetActive(false);
            m_mainContainer.SetActive(true);
        }
    }
}
