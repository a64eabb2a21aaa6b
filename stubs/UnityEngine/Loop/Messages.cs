// Part of the Unity engine stand-in: calls the message methods (Awake, Update, ...) by name, private or public, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The method of that name taking <paramref name="args"/> parameters (0 or 1), searched up the class chain; or null.</summary>
		internal static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (cache.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(Flags))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == args) { m = mi; break; }
			if (m == null && args == 1) m = Find(type, name, 0);
			return cache[key] = m;
		}

		internal static bool Has(MonoBehaviour target, string name) => Find(target.GetType(), name, 0) != null;

		/// <summary>Calls the method if the target has it; an exception is logged, as the engine does. A returned IEnumerator runs as a coroutine.</summary>
		internal static bool Send(MonoBehaviour target, string name, object arg = null)
		{
			var m = Find(target.GetType(), name, 1);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target.m_GameObject != null && target.m_GameObject.activeCache) EngineHost.StartCoroutine(target, e, name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, target); }
			return true;
		}
	}
}
