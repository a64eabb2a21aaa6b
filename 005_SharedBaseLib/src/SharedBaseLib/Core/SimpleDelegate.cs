using System;
using System.Collections.Generic;

namespace SharedBaseLib.Core
{
    /// <summary>
    /// A list of callbacks that all take the same arguments (described by ArgTypes), triggered
    /// together. Callbacks added or removed while it triggers take effect on the next Trigger.
    /// </summary>
    public class SimpleDelegate
    {
        public delegate void CallbackFunction(params object[] _params);

        private readonly List<CallbackFunction> m_callbacks = new List<CallbackFunction>();

        public SimpleDelegate(object _owner, params Type[] _argTypes)
        {
            Owner = _owner;
            ArgTypes = _argTypes ?? new Type[0];
        }

        public object Owner { get; private set; }
        public Type[] ArgTypes { get; private set; }

        public void Add(CallbackFunction _callback) { m_callbacks.Add(_callback); }

        public void AddUnique(CallbackFunction _callback)
        {
            if (!m_callbacks.Contains(_callback))
                m_callbacks.Add(_callback);
        }

        public void Remove(CallbackFunction _callback) { m_callbacks.Remove(_callback); }

        public void Trigger(params object[] _params)
        {
            foreach (CallbackFunction callback in m_callbacks.ToArray())
                callback(_params);
        }

        public static SimpleDelegate operator +(SimpleDelegate _delegate, CallbackFunction _callback)
        {
            _delegate.Add(_callback);
            return _delegate;
        }

        public static SimpleDelegate operator -(SimpleDelegate _delegate, CallbackFunction _callback)
        {
            _delegate.Remove(_callback);
            return _delegate;
        }
    }
}
