/*
 * Base MonoBehaviour for debug menu entries: subclasses supply a name and the OnMenu, OnOpen and
 * OnApply handlers, and are handed their DebugMenu through an internal setter.
 */
using UnityEngine;

namespace SolraDor.Debug.UI
{
public abstract class DebugMenuItem : MonoBehaviour {
    protected DebugMenu m_debugMenu;
    public abstract string GetName();

    public abstract void OnMenu();
    public abstract void OnOpen();
    public abstract void OnApply();

    internal DebugMenu DebugMenu { set { m_debugMenu = value; } }

    protected void Toggle(ref bool value, string label) { value = GUILayout.Toggle(value, label); }
}

} 
