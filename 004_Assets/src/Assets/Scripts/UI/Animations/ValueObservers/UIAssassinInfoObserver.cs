/*
 * Shows the scene's assassin container when enabled and hides it when disabled. OnDisable
 * null-checks the scene data and container so it can run after they are gone; OnEnable requires
 * both to exist.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Animations;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Animations.ValueObservers
{
    public class UIAssassinInfoObserver : IAnimationObserver
    {
        void OnEnable()
        {
            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Show();
        }

        void OnDisable()
        {
            if (Singleton<UIScreenManager>.Instance.SceneData != null &&
                Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Hide();
            }
        }
    }
}
