/*
 * Boots the UI scene. On Awake it resets the environment bridge, initializes localization and
 * registers the scene's UISceneData with UIScreenManager. On Start it activates the startup screen
 * as soon as the screen manager reports it is initialized, either at once or through a one-shot
 * callback. On destroy it purges both managers.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Localization;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    public class UISceneStartup : MonoBehaviour
    {
        [SerializeField]
        private UISceneData m_sceneData;

        private void Awake()
        {
            EnvironmentBridgeMain.ResetManager();

            LocalizationManager.Initialize();

            UIScreenManager.Instance.SceneData = m_sceneData;

        }

        private void Start()
        {
            if (UIScreenManager.Instance.IsInitialized)
            {
                OnScreenManagerInitialized();
            }
            else
            {
                // NGUI's oneShot flag (true) removes this delegate after it fires once.
                EventDelegate.Add(UIScreenManager.Instance.onScreenManagerInitialized, OnScreenManagerInitialized, true);
            }
        }

        private void OnScreenManagerInitialized()
        {
            AudioManager.Instance.EventManager.OnAnimusFullyLoadedAndInitialized();
            UIScreenManager.Instance.ActivateStartupScreen();
        }

        private void OnDestroy()
        {
            if (LocalizationManager.Instance != null)
            {
                LocalizationManager.Instance.PurgeManager();
            }
            // The cast to object makes this a plain reference check, bypassing any == operator
            // overload on the manager's type.
            if ((object)UIScreenManager.Instance != null)
            {
                UIScreenManager.Instance.PurgeManager();
            }
        }

    }

}
