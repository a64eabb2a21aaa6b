/*
 * Base class for in-game UI subsystems. Each subclass supplies a widget type and a Details
 * behaviour, and this class derives visibility and the UI root from them and tracks mission
 * lifecycle flags. Most hooks are empty virtuals for subclasses to override. The load hooks mark
 * the subsystem inactive while the scene loader is in the Animus. OnMissionUnloaded clears
 * IsActive and IsInitialized, so a subclass that keys its setup on IsInitialized runs it again for
 * the next mission.
 */
using FensaZa.AssetBundles;
using AcierProtocol;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using AssetBundleData;
using FensaZa.Communication;
using FensaZa.Provider;
using Database;
using SharedBaseLib;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;
using SolraDor.Messenger;

namespace Assets.Scripts.Mission.UI
{
    public abstract class UIBase : UISubSystemLayout, IUiSubSystem
    {
        private UIRoot m_uiRoot;

        public bool IsActive { get; protected set; }
		public bool IsActiveOnSceneLoaded { get; protected set; }
        public virtual bool IsVisible
        {
            get
            {
                // activeInHierarchy also requires every parent to be active, so a hidden parent
                // makes this false even if the widget itself is enabled.
                return Details != null
                        && Details.gameObject != null
                        && Details.gameObject.activeInHierarchy;
            }
        }

        public bool IsInitialized { get; protected set; }
        public bool HasMissionEnded { get; private set; }

        public virtual UIRoot UIMainRoot
        {
            get
            {
                // The first UIRoot found on the UI layer is cached. If none exists yet, the field
                // stays null and the search runs again on the next call, so callers must handle a
                // null result.
                if (m_uiRoot == null)
                {
                    for (int i = 0; i < UIRoot.list.Count; ++i)
                    {
                        UIRoot ui = UIRoot.list[i];
                        if (ui.gameObject.layer == Layers.UILayer)
                        {
                            m_uiRoot = ui;
                            break;
                        }
                    }
                }
                return m_uiRoot;
            }
        }

        public virtual bool InitiallyVisible { get { return true; } }
        public abstract Assets.Scripts.UI.UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get; }
        public abstract UIBaseBehaviour Details { get; }

        public virtual void UpdateFrame(float _deltaTime) { }
        public virtual bool Tap(TapEvent _gesture) { return false; }
        public virtual bool IsOnUi(Vector2 _position) { return UICamera.isOverUI; }
        /// <summary>
        /// Inside the Animus the subsystem is flagged inactive for the newly loaded scene.
        /// </summary>
        public virtual void OnSceneLoaded() { HasMissionEnded = false; IsActiveOnSceneLoaded = !Main.Instance.SceneLoader.InAnimus; }
        public virtual void OnSceneUnload() { }
        public virtual void OnCameraCreated() { }
        public virtual void OnSharedUILoaded() { }
        public virtual void OnUIAlignmentChanged(bool _isRightHanded) { }
        public virtual void OnUIReadyToUse() { }
        public virtual void SetVisible(bool _value) 
        {
            if (Details != null)
                Details.SetVisibility(_value);
        }

        public virtual void OnMissionEnded() { HasMissionEnded = true; }
        public virtual void OnMissionOutroStarted() { }
        public virtual void OnMissionLoad() { }
        public virtual void OnMissionLoaded() { HasMissionEnded = false; IsActive = !Main.Instance.SceneLoader.InAnimus; }
        public virtual void OnMissionUnload() { }
        /// <summary>
        /// Resetting IsInitialized here makes the subclass initialise again when the next mission
        /// is used.
        /// </summary>
        public virtual void OnMissionUnloaded() { IsActive = false; IsInitialized = false; }
    }
}
