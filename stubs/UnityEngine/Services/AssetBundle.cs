// Part of the Unity engine stand-in: AssetBundle. The stand-in's bundle file is a zip of its assets (an empty file holds none): a text asset loads its bytes, a controller its saved content; a prefab is the one the host gives under the asset's path; anything else is a blank placeholder.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		readonly byte[] content;

		internal AssetBundle(string source, byte[] data) { name = Path.GetFileName(source); content = data; }

		public static AssetBundle CreateFromFile(string path) => File.Exists(path) ? new AssetBundle(path, File.ReadAllBytes(path)) : null;

		public Object mainAsset => new GameObject(name, true);

		/// <summary>The asset is found by its path or its name (without extension), as Unity finds it.</summary>
		public Object LoadAsset(string name, Type type)
		{
			ZipArchiveEntry entry = null;
			ZipArchive zip = content != null && content.Length > 0 ? new ZipArchive(new MemoryStream(content), ZipArchiveMode.Read) : null;
			if (zip != null)
				entry = zip.Entries.FirstOrDefault(e => string.Equals(e.FullName, name, StringComparison.OrdinalIgnoreCase))
					?? zip.Entries.FirstOrDefault(e => string.Equals(Path.GetFileNameWithoutExtension(e.FullName), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase));
			if (entry != null)
				using (var stream = new MemoryStream())
				{
					entry.Open().CopyTo(stream);
					stream.Position = 0;
					if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset { name = Path.GetFileNameWithoutExtension(name), m_Bytes = stream.ToArray() };
					if (type.IsAssignableFrom(typeof(RuntimeAnimatorController))) return RuntimeAnimatorController.Read(stream);
				}
			if (EngineHost.Prefabs.TryGetValue(name, out var prefab) && (type == typeof(Object) || type == typeof(GameObject)))
			{
				GameObject go = prefab();
				// A prefab's animator controller is the asset of that name in its bundle.
				foreach (Animator a in go.GetComponentsInChildren<Animator>(true))
				{
					var over = a.runtimeAnimatorController as AnimatorOverrideController;
					RuntimeAnimatorController c = over != null ? over.runtimeAnimatorController : a.runtimeAnimatorController;
					if (c == null || c.Layers.Count > 0 || !(LoadAsset(c.name, typeof(RuntimeAnimatorController)) is RuntimeAnimatorController found) || found.Layers.Count == 0) continue;
					if (over != null) over.runtimeAnimatorController = found;
					else a.runtimeAnimatorController = found;
				}
				return go;
			}
			return Resources.Placeholder(name, type);
		}

		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type), m_Done = true };
		public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
	}

	public sealed partial class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
