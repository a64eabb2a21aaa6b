// The short host example: does the engine's part and no more (the data folders, the first scene's __Main, the frame loop).
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = int.MaxValue;
			string data = null;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				switch (args[i])
				{
					case "--frames": frames = int.Parse(args[++i]); break;
					case "--seconds": frames = (int)Math.Ceiling(float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture) / EngineHost.FrameTime); break;
					case "--data": data = args[++i]; break;
				}
			}
			string assets = FindAssets();
			EngineHost.DataFolder = Path.GetFullPath(data ?? Path.Combine(Path.GetTempPath(), "acier-player"));
			EngineHost.ResourcesFolder = Path.Combine(assets, "Resources");
			EngineHost.StreamingAssetsPath = Path.Combine(assets, "StreamingAssets");

			// The game's start component, once it is in the build (Assembly-CSharp).
			var main = Type.GetType("Main, Assembly-CSharp");
			if (main == null)
			{
				Console.WriteLine("Player: the game's Main component is not in the build yet.");
				return 1;
			}
			new GameObject("__Main").AddComponent(main);
			int run = EngineHost.RunFrames(frames);
			Console.WriteLine("Player: ran " + run + " frames (" + Time.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s)" + (EngineHost.QuitRequested ? ", the game quit." : "."));
			return 0;
		}

		/// <summary>The game's 004_Assets folder, found upward from the working folder or the program's.</summary>
		static string FindAssets()
		{
			foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "004_Assets"))) return Path.Combine(d.FullName, "004_Assets");
			return Path.Combine(Directory.GetCurrentDirectory(), "004_Assets");
		}
	}
}
