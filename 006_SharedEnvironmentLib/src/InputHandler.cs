using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the components that read the player's input; isEnabled switches one off, and
/// ToggleAllHandlers switches all of them.
/// </summary>
public class InputHandler : MonoBehaviour
{
    private static readonly List<InputHandler> s_handlers = new List<InputHandler>();

    public bool isEnabled = true;

    /// <summary>
    /// The handler of type T under _parent, created on a child object of that name if missing.
    /// </summary>
    public static T FindOrCreate<T>(Transform _parent) where T : InputHandler
    {
        T handler = _parent.GetComponentInChildren<T>();
        if (handler == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.parent = _parent;
            handler = go.AddComponent<T>();
        }
        if (!s_handlers.Contains(handler))
            s_handlers.Add(handler);
        return handler;
    }

    public static void ToggleAllHandlers(bool _enabled)
    {
        s_handlers.RemoveAll(handler => handler == null);
        foreach (InputHandler handler in s_handlers)
            handler.isEnabled = _enabled;
    }
}
