// Part of the Unity engine stand-in: AssetBundle. A bundle's content can't be read here; its assets load as blank placeholders.
using System;
using System.IO;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		internal AssetBundle(string source, byte[] data) { name = Path.GetFileName(source); }

		public static AssetBundle CreateFromFile(string path) => File.Exists(path) ? new AssetBundle(path, null) : null;

		public Object mainAsset => new GameObject(name, true);
		public Object LoadAsset(string name, Type type) => Resources.Placeholder(name, type);
		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type), m_Done = true };
		public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
	}

	public sealed partial class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
