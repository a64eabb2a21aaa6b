using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Assets.Scripts.Native;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using UnityEngine;

namespace Acier.Tests.Rest
{
	/// <summary>
	/// The game on Android against the server stand-in, started as far as the login by Main's own steps in the order
	/// Co_PrepareStartup runs them (discovery, statics, licence, account). Main's Start (the screens) is not run.
	/// </summary>
	public abstract class GameLogin : IDisposable
	{
		protected readonly GameServer.GameServer Server = new GameServer.GameServer();
		protected readonly Main Main;

		protected GameLogin()
		{
			string dir = Repo.Root;
			EngineHost.Reset();
			SharedMain.IsShuttingDown = false;
			EngineHost.Platform = RuntimePlatform.Android;
			EngineHost.DataFolder = Path.Combine(Path.GetTempPath(), "acier-rest-" + Guid.NewGuid().ToString("N"));
			EngineHost.ResourcesFolder = Path.Combine(dir, "004_Assets", "Resources");
			Server.Start(0, Path.Combine(dir, "004_Assets", "ServerData"));
			// A first start: no profile held, no account kept from an earlier test's server.
			StateManager.Shutdown();
			NativeTools.DeleteStringFromKeyChain("credentials");
			Main = Main.Instance;
			Main.enabled = false;
			typeof(Main).GetProperty("BuildDefinition").SetValue(Main, new BuildDefinition { Url = Server.BaseUrl + "discovery" });
		}

		public void Dispose()
		{
			Server.Stop();
			EngineHost.Reset();
			EngineHost.Platform = RuntimePlatform.LinuxPlayer;
		}

		/// <summary>Runs one of Main's start steps to its end, frame by frame (10 s at most).</summary>
		protected void Run(string _step)
		{
			var step = (IEnumerator)typeof(Main).GetMethod(_step, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Main, null);
			bool done = false;
			Main.StartCoroutine(Then(step, () => done = true));
			Xunit.Assert.True(Pump(() => done), _step);
		}

		protected void Login()
		{
			Run("RetrieveDiscoveryService");
			Run("DoStaticRequests");
			Run("DoLicenseCheckRequest");
			Run("DoAccountRequests");
			Xunit.Assert.True(Main.IsNetworkEnabled);
		}

		/// <summary>Runs frames until done (10 s at most), with Main.LateUpdate's part: the game clock and, once logged in, the profile's replies.</summary>
		protected bool Pump(Func<bool> _done)
		{
			var clock = Stopwatch.StartNew();
			while (!_done() && clock.ElapsedMilliseconds < 10000)
			{
				EngineHost.Step();
				SolraDor.Utils.Timer.Instance.Step();
				if (Main.IsNetworkEnabled)
					StateManager.Instance.ProfileManager.Update();
				Thread.Sleep(2);
			}
			return _done();
		}

		private static IEnumerator Then(IEnumerator _step, Action _done)
		{
			yield return _step;
			_done();
		}
	}
}
