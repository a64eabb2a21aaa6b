/*
 * Places a prefab inside an NGUI widget. In play mode, Awake calls Init, which instantiates the
 * prefab as a child, gives the child this widget's depth, tag and layer, copies the child's
 * minimum size back onto this widget, and anchors the child to this widget. On destroy, the
 * instance is destroyed and its references cleared. Subclasses can override Init and OnSetup and
 * reach the child through PrefabInstance.
 */
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.NGUI_Extensions;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.Engine.ExtensionMethods;

using System;

using UnityEngine;

using SolraDor;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.UI.Utils
{
    [ExecuteInEditMode]
    public abstract class UIPrefabProxy : UIWidget
    {
        public Action OnSetupFinished;

        [SerializeField]
        private GameObject m_prefab;

        private GameObject m_root;

        protected GameObject m_instance;

        protected UIPrefabProxy()
        { }

        /// <summary>
        /// Init checks this flag so that it never spawns a second instance over an existing one.
        /// </summary>
        public bool IsInitalized { get { return (m_instance != null && m_prefab != null); } }

        public GameObject PrefabInstance { get { return m_instance; } }

        public virtual void Init()
        {
            if (IsInitalized)
            {
                return;
            }
            m_instance = this.AddChild(m_prefab);
            var instanceWidget = m_instance.AddComponentIfNotExist<UIWidget>();
            instanceWidget.autoResizeBoxCollider = true;
            // The child takes this widget's depth, so it draws at the proxy's level in the panel.
            instanceWidget.depth = this.depth;
            SetTagRecurcive(instanceWidget.gameObject, this.gameObject.tag);
            SetLayerRecurcive(instanceWidget.gameObject, this.gameObject.layer);
            // The minimum size flows from the instance back to the proxy, so layout limits come
            // from the prefab.
            this.minWidth = instanceWidget.minWidth;
            this.minHeight = instanceWidget.minHeight;
            // Anchoring to this object with all offsets at 0 makes the instance follow the proxy's
            // rectangle.
            instanceWidget.SetAnchor(this.gameObject, 0, 0, 0, 0);
        }

        protected override void Awake()
        {
            base.Awake();
            // Because the class runs in edit mode, this check stops Awake from spawning instances
            // in the editor outside play mode.
            if (Application.isPlaying)
            {
                Init();
            }
        }

        protected virtual void OnSetup()
        { }

        private void OnDestroy()
        {
            RemoveProxy();
        }

        /// <summary>
        /// A wrapper methods that add a child this UIWidget. Used in order to parent this to the NGUI pipeline, especialy the
        /// anchors and panels.
        /// </summary>
        private GameObject AddChild(GameObject _prefab)
        {
            return NGUITools.AddChild(this.gameObject, _prefab);
        }

        /// <summary>
        /// Separate NGUI Widget from proxy GameObjects. 
        /// </summary>
        private void RemoveProxy()
        {
            // Both references are set to null, so IsInitalized reports false afterwards.
            NGUITools.Destroy(m_root);
            NGUITools.Destroy(m_instance);
            m_root = null;
            m_instance = null;
        }

        /// <summary>
        /// Applies the tag to the root and then recursively to every descendant, depth first.
        /// </summary>
        private static void SetTagRecurcive(GameObject _root, string _tag)
        {
            _root.gameObject.tag = _tag;
            foreach (var child in _root.transform.GetChildren())
            {
                SetTagRecurcive(child.gameObject, _tag);
            }
        }

        private static void SetLayerRecurcive(GameObject _root, int _layer)
        {
            _root.gameObject.layer = _layer;
            foreach (var child in _root.transform.GetChildren())
            {
                SetLayerRecurcive(child.gameObject, _layer);
            }
        }
    }
}
