// Part of the Unity engine stand-in: what Instantiate copies (a hierarchy with its components' serialized fields, references inside it remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object CloneAsset(Object original)
		{
			var copy = original.ShallowCopy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal static Object CloneTree(Object original, Transform parent, Vector3 pos, Quaternion rot, bool local)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = Shell(src, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			root.name = src.name + "(Clone)";
			var t = root.transform;
			if (parent != null) t.SetParent(parent, false);
			if (local) { t.localPosition = pos; t.localRotation = rot; }
			else { t.position = pos; t.rotation = rot; }
			root.RefreshActive();
			return (Object)map[original];
		}

		/// <summary>Builds the copy of the tree, inactive for now, its components blank.</summary>
		static GameObject Shell(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, isStatic = src.isStatic };
			go.isAsset = false;
			EngineHost.Register(go);
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			var st = src.transform;
			map[st] = go.transform;
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuiet(b.enabled);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in st.children)
			{
				var cg = Shell(child.gameObject, map);
				cg.transform.SetParentQuiet(go.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					bool engineOwn = type.Assembly == engine;
					if (!engineOwn && !Serialized(f)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, engineOwn));
				}
		}

		static bool Serialized(FieldInfo f) =>
			(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType);

		static object Copy(object v, Dictionary<object, object> map, bool shallow)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (shallow) return v;
			if (v is Array a)
			{
				var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, false), i);
				return r;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) r.Add(Copy(e, map, false));
				return r;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Assembly != typeof(object).Assembly)
			{
				var r = type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, r, map);
				return r;
			}
			// Here a value of a type Unity does not serialize, such as a dictionary, is shared
			// with the original. Unity leaves such a field at the copy's own initial value.
			return v;
		}
	}
}
