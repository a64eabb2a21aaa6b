// Part of the Unity engine stand-in: the saved content of the game's scenes and prefabs, which the host gives in code (scenes and prefabs are not written as files).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>By scene name: makes the objects that scene holds when it loads; a scene not listed loads empty.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		/// <summary>By Resources path: makes a prefab the host gives (an asset, not in the scene); a prefab not listed is the blank placeholder.</summary>
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>A blank prefab the host fills (with components; they wake in the copies Instantiate makes).</summary>
		public static GameObject Prefab(string name) => new GameObject(name, true);
	}
}
