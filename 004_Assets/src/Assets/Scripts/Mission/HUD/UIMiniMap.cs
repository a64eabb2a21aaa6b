/*
 * Forwards frame, scene and mission updates to the minimap widget behaviour and tells it when
 * areas change. OnSceneLoaded looks up the behaviour. OnMissionLoaded initializes it and
 * subscribes OnAreasChanged to the area manager's dirty-flag event, and the unload handlers
 * unsubscribe and release it. Taps are never consumed here, and the map is hidden when the outro
 * starts.
 */
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;

using SolraDor.Messenger;
using SolraDor.Utils;

using TapEvent = SolraDor.Messenger.TapEvent;

namespace Assets.Scripts.Mission.HUD
{
    public class UIMiniMap : Assets.Scripts.Mission.UI.UIBase
    {
        private UIMiniMapBehaviour m_uiMiniMapBehaviour;

        public UIMiniMap()
            : base()
        { }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.MiniMap; } }

        public override UIBaseBehaviour Details { get { return m_uiMiniMapBehaviour; } }

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);

            if (m_uiMiniMapBehaviour != null)
            {
                m_uiMiniMapBehaviour.UpdateFrame(_deltaTime);
            }
        }

        /// <summary>
        /// Reports every tap as unhandled.
        /// </summary>
        public override bool Tap(TapEvent _event)
        {
            return false;
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            
            if (!IsActiveOnSceneLoaded)
            {
                return;
            }

            Init();
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();

            m_uiMiniMapBehaviour = null;
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();
            SetVisible(false);
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();

            if (!IsActive)
            {
                return;
            }

            InitLogic();
        }

        /// <summary>
        /// The behaviour gets its own OnMissionUnload and the reference is dropped, so InitLogic
        /// does nothing until a later Init fetches the behaviour again.
        /// </summary>
        public override void OnMissionUnloaded()
        {
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnloaded();

            if (m_uiMiniMapBehaviour != null)
            {
                m_uiMiniMapBehaviour.OnMissionUnload();
                m_uiMiniMapBehaviour = null;
            }
        }

        public override void OnMissionUnload()
        {
            // Runs on every mission unload without the IsActive check used elsewhere; removing a
            // handler that was never added to a C# event has no effect.
            Singleton<MissionManager>.Instance.AreaManager.OnDirtyFlagSet -= OnAreasChanged;

            base.OnMissionUnload();
        }

        private void Init()
        {  
            if (m_uiMiniMapBehaviour != null)
            {
                return;
            }

            UIBaseBehaviour uiBase = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
            if (uiBase != null)
            {
                m_uiMiniMapBehaviour = uiBase as UIMiniMapBehaviour;
            }

            // Set even when no minimap widget is found, which is why InitLogic also checks the
            // behaviour for null.
            IsInitialized = true;
        }

        private void InitLogic()
        {
            // The behaviour is initialized before its mission-loaded hook, and the dirty-flag
            // subscription is added last, so OnAreasChanged reaches only a map that has completed
            // both steps.
            if (IsInitialized && m_uiMiniMapBehaviour != null)
            {
                m_uiMiniMapBehaviour.Init();

                m_uiMiniMapBehaviour.OnMissionLoaded();

                Singleton<MissionManager>.Instance.AreaManager.OnDirtyFlagSet += OnAreasChanged;
            }
        } 
       
        /// <summary>
        /// The null check covers dirty-flag events that arrive after the behaviour reference has
        /// been cleared, for example by OnSceneUnload, while the subscription is still in place.
        /// </summary>
        private void OnAreasChanged()
        {
            if (m_uiMiniMapBehaviour != null)
            {
                m_uiMiniMapBehaviour.OnAreasChanged();
            }
        }
    }
}
