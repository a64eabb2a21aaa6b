/*
 * Keeps a set of UI widgets above an input-blocking overlay by shifting their depth up and later
 * back down. Callers fill the list with SetNonBlocked or AddNonBlocked, then call IncrementDepth
 * and later DecrementDepth. A flag lets each of these run only once per pair and freezes both
 * offsets while raised, so lowering subtracts exactly what raising added.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.System.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial
{
    /// <summary>
    /// Helper class to handle blocking of input and everything else
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    public class FullscreenBlocker : MonoBehaviour
    {
        /// <summary>
        /// True between IncrementDepth and DecrementDepth. While it is set, DepthIncrement cannot
        /// change and the base offset stays cached.
        /// </summary>
        private bool m_depthIncremented;

        [SerializeField]
        private List<UIWidget> m_widgets = new List<UIWidget>();

        [SerializeField]
        private int m_depthIncrement = 100;
        private int m_defaultDepthIncrement;

        public int DepthIncrement
        {
            get { return m_depthIncrement; }
            set { if (!m_depthIncremented) m_depthIncrement = value; }
        }

        /// <summary>
        /// Total shift per widget is the blocker's own widget depth plus the configured increment.
        /// For example, blocker depth 50 with increment 100 shifts each listed widget by 150.
        /// </summary>
        public int FinalDepthIncrement { get { return BaseDepthIncrement + DepthIncrement; } }

        public void SetNonBlocked(UIWidget[] _widgets)
        {
            m_widgets.Clear();
            AddNonBlocked(_widgets);
        }

        public void AddNonBlocked(List<UIWidget> _widgets)
        {
            AddNonBlocked(_widgets.ToArray());
        }

        public void AddNonBlocked(UIWidget[] _widgets)
        {
            for(var i = 0; i < _widgets.Length; ++i)
            {
                var widget = _widgets[i];

                // Prefab Proxy?
                var prefabProxy = widget as UIPrefabProxy;
                // An uninitialised prefab proxy is initialised first so its child widgets exist.
                // Each child except the proxy itself is then added recursively, and the proxy is
                // added after them.
                if (prefabProxy != null && !prefabProxy.IsInitalized)
                {
                    prefabProxy.Init();

                    // Add all children widgets as well
                    var children = prefabProxy.GetComponentsInChildren<UIWidget>(true).ToList();
                    children.Remove(prefabProxy);
                    AddNonBlocked(children);
                }

                m_widgets.Add(_widgets[i]);
            }
        }

        public void IncrementDepth()
        {
            if (m_depthIncremented)
            {
                return;
            }

            // Only widgets in the list at this moment are shifted.
            var finalInc = FinalDepthIncrement;
            for (int i = 0; i < m_widgets.Count; i++)
            {
                m_widgets[i].depth += finalInc;
            }
            m_depthIncremented = true;
        }

        public void DecrementDepth()
        {
            if (!m_depthIncremented)
            {
                return;
            }

            var finalInc = (BaseDepthIncrement + DepthIncrement);
            for (int i = 0; i < m_widgets.Count; i++)
            {
                m_widgets[i].depth -= finalInc;
            }
            m_depthIncremented = false;
        }

        void Awake()
        {
            if (m_widgets == null)
            {
                m_widgets = new List<UIWidget>();
            }
        }

        private int BaseDepthIncrement
        {
            get
            {
                // The blocker's depth is re-read only while not raised, so DecrementDepth
                // subtracts the same base that IncrementDepth added even if that depth changed in
                // between. Without a UIWidget, the last cached value is used, which starts at 0.
                if (!m_depthIncremented)
                {
                    var widget = GetComponent<UIWidget>();
                    if (widget != null)
                        m_defaultDepthIncrement = widget.depth;
                }

                return m_defaultDepthIncrement;
            }
        }

        public void Clear()
        {
            m_widgets.Clear();
        }
    }
}
