/*
 * Contracts for UI subsystems. The layout part carries a screen anchor, a border offset and the
 * subsystem key. The full subsystem adds activity and initial visibility state, per-frame updates
 * and tap input that reports a bool. It also adds a hit test for a mouse position, an explicit
 * visibility setter and hooks for mission, scene, camera, shared UI, outro and alignment events.
 */
using Assets.Scripts.Mission.HUD;
using SolraDor.Messenger;
using UnityEngine;

namespace Assets.Scripts.Mission.UI
{
    public interface IUISubSystemLayout
    {
        Vector2 BorderOffset { get; set; }
        ScreenAnchor ScreenAnchor { get; set; }
        EUISubSystem SubSystem { get; }
    }

    public interface IUiSubSystem : IUISubSystemLayout
    {
        bool IsActive { get; }
        bool InitiallyVisible { get; }

        void UpdateFrame (float _deltaTime);
        
        bool Tap(TapEvent _event);

        void OnMissionLoad();
        void OnMissionLoaded();
        void OnMissionUnload();
        void OnMissionUnloaded();

        bool IsOnUi(Vector2 _mousePosition);

        void OnSceneLoaded();
        void OnSceneUnload();
        void OnCameraCreated();

        void OnSharedUILoaded();
        void OnMissionEnded();
        void OnMissionOutroStarted();

        void OnUIAlignmentChanged(bool _isRightHanded);
        void OnUIReadyToUse();
        void SetVisible(bool _value);
    }
}
