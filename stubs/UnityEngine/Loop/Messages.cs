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

		/// <summary>The method of that name taking <paramref name="args"/> parameters (0 or 1; else the other count), searched up the class chain; or null.</summary>
		internal static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (cache.TryGetValue(key, out var m)) return m;
			m = FindExact(type, name, args);
			if (m == null) m = FindExact(type, name, 1 - args);
			return cache[key] = m;
		}

		static MethodInfo FindExact(Type type, string name, int args)
		{
			MethodInfo m = null;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(Flags))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == args) { m = mi; break; }
			return m;
		}

		/// <summary>Calls the method if the target has it; an exception is logged, as the engine does. A returned IEnumerator runs as a coroutine.</summary>
		internal static bool Send(MonoBehaviour target, string name, object arg = null)
		{
			var m = Find(target.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target.m_GameObject != null && target.m_GameObject.activeCache) EngineHost.StartCoroutine(target, e, name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, target); }
			catch (ArgumentException ex) { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + ex.Message); }
			return true;
		}
	}
}
