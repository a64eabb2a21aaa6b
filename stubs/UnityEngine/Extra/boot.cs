// Part of the Unity engine stand-in: the saved content of the game's scenes, which the host gives in code (scenes are not written as files).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>By scene name: makes the objects that scene holds when it loads; a scene not listed loads empty.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
	}
}
