// Part of the Unity engine stand-in: Resources, reading the host's Resources folder (text, XML, bytes); a missing prefab or art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public string text => Encoding.UTF8.GetString(m_Bytes, m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0, m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? m_Bytes.Length - 3 : m_Bytes.Length);
		public byte[] bytes => m_Bytes;
		public override string ToString() => text;
	}

	public partial class ScriptableObject : Object { }

	public sealed partial class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static partial class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		internal static void Forget() => loaded.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			var key = (path, systemTypeInstance);
			if (loaded.TryGetValue(key, out var o) && o) return o;
			o = Read(path, systemTypeInstance);
			if (o != null) loaded[key] = o;
			return o;
		}

		static Object Read(string path, Type want)
		{
			string file = Find(path);
			string name = Path.GetFileName(path);
			if (file != null && textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
				return want.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { name = name, m_Bytes = File.ReadAllBytes(file) } : null;
			if (file == null && EngineHost.Prefabs.TryGetValue(path, out var prefab)) return typeof(Component).IsAssignableFrom(want) ? prefab().GetComponent(want) : prefab();
			// A missing asset gives a blank placeholder here, unlike Unity, which returns null.
			return Placeholder(name, want);
		}

		static string Find(string path)
		{
			if (EngineHost.ResourcesFolder == null) return null;
			string full = Path.Combine(EngineHost.ResourcesFolder, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		/// <summary>A blank asset for what has no file here: a prefab (with the component asked for), or blank art.</summary>
		internal static Object Placeholder(string name, Type want)
		{
			// An untyped load of a settings asset (EveryplaySettings): the ScriptableObject class of that name.
			if (want == typeof(Object)) want = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null && typeof(ScriptableObject).IsAssignableFrom(t)) ?? want;
			if (want == typeof(Object) || want == typeof(GameObject)) return new GameObject(name, true);
			if (typeof(Component).IsAssignableFrom(want))
			{
				var go = new GameObject(name, true);
				return want.IsAbstract ? null : go.AddComponent(want);
			}
			if (want == typeof(TextAsset) || want.IsAbstract) return null;
			var o = (Object)Activator.CreateInstance(want, true);
			o.name = name;
			return o;
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			if (EngineHost.ResourcesFolder == null) return new Object[0];
			string dir = Path.Combine(EngineHost.ResourcesFolder, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance))
				.Where(o => o != null && systemTypeInstance.IsInstanceOfType(o)).ToArray();
		}

		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		/// <summary>
		/// Loads at once, so the request is already done; in Unity it loads in the background and
		/// is not done at first.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type), m_Done = true };

		public static Object[] FindObjectsOfTypeAll(Type type) =>
			Object.FindObjectsOfType(type).Concat(loaded.Values.Where(o => o && type.IsInstanceOfType(o))).Distinct().ToArray();
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var k in loaded.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToArray()) loaded.Remove(k);
		}
		/// <summary>
		/// Unloads nothing here; Unity frees the assets that nothing refers to.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };
	}
}
