/*
 * Spawns and shows the mission outro logo overlay. When a mission loads and the manager's DoOutro
 * flag is set, Init instantiates the MissionOutro prefab from Resources under the UI root named
 * "UI InGame Root". When the outro starts, the overlay is shown and the outro's ShowLogo and
 * HideLogo animation events toggle it, with a sound on ShowLogo. Mission unload unsubscribes,
 * destroys the spawned object and hides the overlay.
 */
using SolraDor.Utils;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.Audio;
using UnityEngine;
using Assets.Scripts.Mission.UI;

namespace Assets.Scripts.Mission.HUD
{
    public class UIMissionOutro : UIBase
    {
        private UIMissionOutroBehaviour m_missionOutroBehaviour;
        /// <summary>
        /// Taken from the Outro object when the outro starts, and kept so the unload can remove the
        /// same handler.
        /// </summary>
        private AnimationEventListener m_listener;
        
        public UIMissionOutro()
            : base()
        { }

        #region Properties

        public override bool InitiallyVisible { get { return false; } }
        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.MissionOutro; } }
        public override UIBaseBehaviour Details { get { return m_missionOutroBehaviour; } }

        #endregion

        #region Override Handlers

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();

            if (!IsActive)
            {
                return;
            }

            Init();           
        }

        public override void OnMissionUnloaded()
        {
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnloaded();

            if (m_listener != null)
            {
                m_listener.OnEvent -= OnAnimationEvent;
            }
            // The spawned instance is destroyed on each unload, so every mission spawns a fresh
            // one through Init.
            IsInitialized = false;
            if (m_missionOutroBehaviour != null)
            {
                GameObject.Destroy(m_missionOutroBehaviour.gameObject);
            }
            m_missionOutroBehaviour = null;

            SetVisible(false);
        }

        public override void OnMissionEnded()
        {
            base.OnMissionEnded();

            if (!IsActive)
            {
                return;
            }

            SetVisible(false);
        }

        public void Init()
        {
            if (m_missionOutroBehaviour != null)
            {
                return;
            }

            // only spawn outro stuff if it should be done
            if (Singleton<MissionManager>.Instance.DoOutro)
            {
                GameObject prefab = Resources.Load("UI/Logos/MissionOutro") as GameObject;

                if (prefab != null)
                {
                    UIRoot inGameRoot = null;

                    // The loop does not break, so if several roots share the name, the last one in
                    // UIRoot.list is used.
                    for (int i = 0; i < UIRoot.list.Count; ++i)
                    {
                        UIRoot root = UIRoot.list[i];
                        if (root.gameObject.name == "UI InGame Root")
                        {
                            inGameRoot = root;
                        }
                    }

                    // Without that root nothing is spawned and IsInitialized stays false.
                    if (inGameRoot == null)
                    {
                        return;
                    }
                    // AddChild instantiates the prefab under the root; from here on, the prefab
                    // variable holds the new instance, not the loaded asset.
                    prefab = NGUITools.AddChild(inGameRoot.gameObject, prefab);
                    m_missionOutroBehaviour = prefab.GetComponent<UIMissionOutroBehaviour>();
                    // Unity's object truth test; IsInitialized is set only when the spawned object
                    // carries the outro behaviour.
                    if (m_missionOutroBehaviour)
                    {
                        m_missionOutroBehaviour.Init();
                        IsInitialized = true;
                    }
                }
            }
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();

            // The overlay is shown as soon as the outro starts, before any ShowLogo event arrives.
            if (IsActive)
            {
                SetVisible(true);

                m_listener = Outro.Instance.GetComponent<AnimationEventListener>();

                if (m_listener != null)
                {
                    m_listener.OnEvent += OnAnimationEvent;
                }
            }
        }

        private void OnAnimationEvent(string _desc)
        {
            // Events are ignored when no outro was spawned, for example when DoOutro was false or
            // the root was missing.
            if(m_missionOutroBehaviour == null)
            {
                return;
            }

            if (_desc == "ShowLogo")
            {
                SetVisible(true);
                // The sound plays only on ShowLogo; HideLogo just hides the overlay.
                Assets.Scripts.Audio.AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_tutorial_eaglescream_noducking);

            }
            else if (_desc == "HideLogo")
            {
                SetVisible(false);
            }
        }
        #endregion
    }
}
