using System;
using System.IO;
using Assets.Scripts.Native;
using UnityEngine;

namespace Acier.Tests.Boot
{
	/// <summary>
	/// A first start of the game on the engine stand-in as Player runs it: the in-process server, the game's resources with their build
	/// definition pointing at it, a data folder of its own and no account on the device; the game's objects and the server go after.
	/// </summary>
	public abstract class BootedGame : IDisposable
	{
		protected readonly GameServer.GameServer m_server = new GameServer.GameServer();
		protected readonly string m_temp;

		protected BootedGame(string _name)
		{
			m_temp = Path.Combine(Path.GetTempPath(), _name + "." + Guid.NewGuid().ToString("N"));
			m_server.Start(0, Path.Combine(Repo.Root, "004_Assets", "ServerData"));
			string resources = BootTests.Resources(m_temp, m_server.BaseUrl);
			BootTests.Clean();
			EngineHost.DataFolder = Path.Combine(m_temp, "data");
			EngineHost.ResourcesFolder = resources;
			EngineHost.Platform = RuntimePlatform.Android;
			NativeTools.DeleteStringFromKeyChain("credentials");	// a first start: the device holds no account of an earlier server
			Player.Scenes.Add();
		}

		public virtual void Dispose()
		{
			BootTests.Clean();
			EngineHost.Scenes.Clear();
			EngineHost.Platform = RuntimePlatform.LinuxPlayer;
			m_server.Stop();
			try { Directory.Delete(m_temp, true); } catch (IOException) { }
		}
	}
}
