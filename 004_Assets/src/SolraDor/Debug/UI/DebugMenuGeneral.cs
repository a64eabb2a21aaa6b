namespace SolraDor.Debug.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Debug menu page listing the registered code modules with their defines, and the switches other
    /// code listens to (e.g. network logging).
    /// </summary>
    public class DebugMenuGeneral : DebugMenuItem
    {
        public enum EExternalToggle
        {
            eNetworkLogState,
        }

        private readonly Dictionary<string, string[]> m_modules = new Dictionary<string, string[]>();
        private readonly Dictionary<EExternalToggle, bool> m_toggles = new Dictionary<EExternalToggle, bool>();
        private readonly Dictionary<EExternalToggle, Action<bool>> m_listeners = new Dictionary<EExternalToggle, Action<bool>>();

        public void RegisterModule(string _name, string[] _defines)
        {
            m_modules[_name] = _defines;
        }

        public void RegisterToggleListener(EExternalToggle _toggle, Action<bool> _listener)
        {
            Action<bool> listeners;
            m_listeners.TryGetValue(_toggle, out listeners);
            m_listeners[_toggle] = listeners + _listener;
            if (!m_toggles.ContainsKey(_toggle))
            {
                m_toggles[_toggle] = false;
            }
        }

        public override string GetName()
        {
            return "General";
        }

        public override void OnMenu()
        {
            foreach (KeyValuePair<string, string[]> module in m_modules)
            {
                GUILayout.Label(module.Key + ": " + string.Join(", ", module.Value));
            }
            foreach (EExternalToggle toggle in new List<EExternalToggle>(m_toggles.Keys))
            {
                bool value = m_toggles[toggle];
                Toggle(ref value, toggle.ToString());
                if (value != m_toggles[toggle])
                {
                    m_toggles[toggle] = value;
                    m_listeners[toggle](value);
                }
            }
        }

        public override void OnOpen()
        {
        }

        public override void OnApply()
        {
        }
    }
}
