// The short host example: does the engine's part and no more (the data folders, the first scene's __Main, the frame loop).
using System;
using System.IO;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Screens.Popup;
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
			EngineHost.Platform = RuntimePlatform.Android;	// the game's platform: its native tools, keychain and licence check

			Scenes.Add();
			// The first scene's one object, tagged as there: the mission load finds it by its tag.
			new GameObject("__Main") { tag = "Main" }.AddComponent<global::Main>();
			// Frames at the pace of the clock, so that the server's answers come in game time as on a device.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			int run = 0;
			for (; run < frames && !EngineHost.QuitRequested; run++)
			{
				EngineHost.Step();
				if (run % 30 == 29 && TapPopup() == null) TapDownloadScreen();
				int wait = (int)((run + 1) * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds);
				if (wait > 0) System.Threading.Thread.Sleep(wait);
			}
			Console.WriteLine("Player: ran " + run + " frames (" + Time.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s)" + (EngineHost.QuitRequested ? ", the game quit." : "."));
			return 0;
		}

		/// <summary>What a user does with the game's popups: reads for a second, then taps the first button. Gives the popup tapped, if any.</summary>
		public static UIPopup TapPopup()
		{
			foreach (var button in UnityEngine.Object.FindObjectsOfType<UIExtendedButton>())
			{
				var popup = button.GetComponentInParent<UIPopup>();
				if (button.isEnabled && popup != null && popup == Assets.Scripts.UI.ScreenManager.UIScreenManager.Instance.CurrentModalScreen)
				{
					Console.WriteLine("Player: taps '" + button.name + "' on " + popup.name);
					EventDelegate.Execute(button.onClick);
					return popup;
				}
			}
			return null;
		}

		/// <summary>What a user does when the download screen over a loaded mission asks for a tap: taps it (NGUI sends the touched collider OnClick).</summary>
		static void TapDownloadScreen()
		{
			UIDownloadScreen screen = UIDownloadScreen.Instance;
			if (screen != null && screen.State == UIDownloadScreen.EState.WaitForTap)
			{
				Console.WriteLine("Player: taps the download screen");
				screen.Details.gameObject.SendMessage("OnClick");
			}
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
