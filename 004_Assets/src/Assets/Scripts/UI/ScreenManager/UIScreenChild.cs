/*
 * Base for components that bind to a UIScreen. ScreenInit captures the screen from
 * UIScreen.CurrentUIScreen, so it must be called while that screen's Init runs its onInit
 * listeners. ScreenDestroy deactivates that screen, if it is still activated, before subclass
 * cleanup.
 */
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    public abstract class UIScreenChild : MonoBehaviour
    {
        protected UIScreen m_screen;
        public bool IsDestroyingScreen { get; private set; }

        public virtual void OnBackKey() { }

        public void ScreenInit()
        {
            m_screen = UIScreen.CurrentUIScreen;

            IsDestroyingScreen = false;
            OnScreenInit();
        }

        public void ScreenDestroy()
        {
            IsDestroyingScreen = true;

            if (m_screen != null && m_screen.IsActivated)
            {
                m_screen.DeActivate();
            }

            OnScreenDestroy();

            m_screen = null;
        }

        protected abstract void OnScreenInit();
        protected abstract void OnScreenDestroy();
    }
}
