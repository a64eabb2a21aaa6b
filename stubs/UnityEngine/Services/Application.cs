// Part of the Unity engine stand-in: Application (paths under the host's folders, platform, quit) and scene loading, which completes with the objects the host gives for that scene (EngineHost.Scenes), else none.
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Spanish = 34, Unknown = 42 }

	public static partial class Application
	{
		static string levelName = "";
		static int level;

		public static string dataPath => Folder(Path.Combine(EngineHost.DataFolder, "Data"));
		public static string persistentDataPath => Folder(EngineHost.PersistentDataPath);
		public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;
		public static string temporaryCachePath => Folder(Path.Combine(EngineHost.DataFolder, "Cache"));
		static string Folder(string p) { Directory.CreateDirectory(p); return p; }

		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static RuntimePlatform platform => EngineHost.Platform;
		public static NetworkReachability internetReachability => EngineHost.Reachability;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get; set; } = "1.0";
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { PlayerPrefs.Save(); EngineHost.QuitRequested = true; }
		/// <summary>
		/// Only logs the address here, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

		public static string loadedLevelName => levelName;
		/// <summary>
		/// Both overloads always say yes here, unlike Unity, which says no for a scene not in the
		/// build.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) => true;
		public static bool CanStreamedLevelBeLoaded(int levelIndex) => true;

		public static void LoadLevel(string name) => Load(name, -1, false);
		public static void LoadLevel(int index) => Load(null, index, false);
		public static void LoadLevelAdditive(string name) => Load(name, -1, true);
		public static void LoadLevelAdditive(int index) => Load(null, index, true);
		public static AsyncOperation LoadLevelAsync(string name) => Load(name, -1, false);
		public static AsyncOperation LoadLevelAsync(int index) => Load(null, index, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Load(name, -1, true);
		public static AsyncOperation LoadLevelAdditiveAsync(int index) => Load(null, index, true);

		/// <summary>Scenes are not written: a load ends next frame with the host's objects for it, if any; a single load first destroys what is not kept.</summary>
		static AsyncOperation Load(string name, int index, bool additive)
		{
			var op = new AsyncOperation();
			if (!additive)
				foreach (var go in EngineHost.SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) Object.Destroy(go);
			EngineHost.OnNextFrame(() =>
			{
				if (name != null && EngineHost.Scenes.TryGetValue(name, out var content)) content();
				if (!additive)
				{
					levelName = name ?? "Level" + index;
					level = index >= 0 ? index : 0;
					Time.LevelLoaded();
					foreach (var b in EngineHost.behaviours.ToArray()) if (b.live) Messages.Send(b, "OnLevelWasLoaded", level);
				}
				op.m_Done = true;
			});
			return op;
		}

		internal static void ResetLevel() { levelName = ""; level = 0; }
	}
}
