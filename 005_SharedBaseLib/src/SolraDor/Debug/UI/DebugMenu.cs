using System.Collections.Generic;
using UnityEngine;

namespace SolraDor.Debug.UI
{
    /// <summary>
    /// The debug menu: holds the registered menu items (components on its object). Opening it tells
    /// each item OnOpen; closing it applies them.
    /// </summary>
    public class DebugMenu : MonoBehaviour
    {
        private readonly List<DebugMenuItem> m_items = new List<DebugMenuItem>();

        public static bool IsVisible { get; private set; }

        public static DebugMenu Create(Transform _parent)
        {
            GameObject go = new GameObject("DebugMenu");
            go.transform.parent = _parent;
            return go.AddComponent<DebugMenu>();
        }

        public T Register<T>() where T : DebugMenuItem
        {
            T item = gameObject.AddComponent<T>();
            item.DebugMenu = this;
            m_items.Add(item);
            return item;
        }

        public void OpenDebugMenu()
        {
            IsVisible = true;
            foreach (DebugMenuItem item in m_items)
                item.OnOpen();
        }

        public void CloseDebugMenu()
        {
            foreach (DebugMenuItem item in m_items)
                item.OnApply();
            IsVisible = false;
        }
    }
}
