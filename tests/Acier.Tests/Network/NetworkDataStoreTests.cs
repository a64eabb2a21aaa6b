using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Thread = System.Threading.Thread;
using AcierProtocol;
using Assets.Scripts.Native;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.Network.Session;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Network
{
	/// <summary>
	/// The game's data store against the server stand-in on loopback, wired as Main wires it: the store in
	/// StateManager's ProfileManager, pumped each frame as Main.LateUpdate does. Main's own boot stays off.
	/// </summary>
	[Collection("Engine")]
	public class NetworkDataStoreTests : IDisposable
	{
		private GameServer.GameServer m_server = new GameServer.GameServer();
		private readonly string m_serverData;

		public NetworkDataStoreTests()
		{
			string dir = Repo.Root;
			m_serverData = Path.Combine(dir, "004_Assets", "ServerData");
			m_server.Start(0, m_serverData);

			EngineHost.Reset();
			EngineHost.Platform = RuntimePlatform.Android;	// the game's platform: its native tools and keychain
			EngineHost.ResourcesFolder = Path.Combine(dir, "004_Assets", "Resources");
			SharedMain.IsShuttingDown = false;
			Main.Instance.enabled = false;	// Main's boot is not under test; it only runs the coroutines
			// What Co_Initialize_Startup does first, and the login's tracking info reads.
			typeof(Main).GetProperty("BuildDefinition").SetValue(Main.Instance, new BuildDefinition());
			StateManager.Shutdown();
			Timer.Shutdown();
			Timer.Initialize();
			NativeTools.DeleteStringFromKeyChain("credentials");
		}

		public void Dispose()
		{
			m_server.Stop();
			EngineHost.Reset();
			EngineHost.Platform = RuntimePlatform.LinuxPlayer;
			SharedMain.IsShuttingDown = false;
			StateManager.Shutdown();
		}

		private string Api { get { return m_server.BaseUrl + "api"; } }

		/// <summary>Main.DoStaticRequests: the store, once its version is checked, goes into the ProfileManager.</summary>
		private static NetworkDataStore Store(string _url, bool _checkVersion = false)
		{
			var store = new NetworkDataStore(_url, _checkVersion);
			StateManager.Instance.ProfileManager.SetDataStore(store);
			return store;
		}

		/// <summary>Frames as Main.LateUpdate runs them, until done (at most 20 s of real time).</summary>
		private static bool Run(Func<bool> _done)
		{
			var clock = Stopwatch.StartNew();
			while (!_done() && clock.ElapsedMilliseconds < 20000)
			{
				EngineHost.Step();
				StateManager.Instance.ProfileManager.Update();
				Timer.Instance.Step();
				Thread.Sleep(1);
			}
			return _done();
		}

		/// <summary>Main.DoAccountRequests: FirstLogin, pumped while the session opens.</summary>
		private static ESessionState Login(NetworkDataStore _store)
		{
			_store.FirstLogin();
			Run(() => { _store.Update(); return _store.State() != ESessionState.SessionStateOpening; });
			return _store.State();
		}

		/// <summary>ProfileManager.UpdateUserProfile through UINetworkAdaptor, as the screens call it.</summary>
		private static IAsyncResult UpdateProfile(Recorder _handler)
		{
			IAsyncResult result = null;
			UINetworkAdaptor.NetworkRequest(_ar => StateManager.Instance.ProfileManager.UpdateUserProfile(_ar), _handler, _ar => result = _ar);
			Assert.True(Run(() => result != null));
			return result;
		}

		private sealed class Recorder : IUIErrorHandler
		{
			public AcierErrorException Error;

			public void Handle(AcierErrorException _error, UINetworkAdaptor.DataStoreRequest _request, AsyncCallback _callback, bool _isBlocked)
			{
				Error = _error;
			}
		}

		[Fact]
		public void VersionCheckPassesAgainstTheServer()
		{
			var store = Store(Api, true);
			Assert.True(Run(() => store.VersionChecked));
		}

		[Fact]
		public void FirstLoginRegistersAndTheProfileLandsInTheProfileManager()
		{
			var store = Store(Api);
			Assert.Equal(ESessionState.SessionStateOpen, Login(store));
			Assert.NotNull(store.SessionToken);
			string id = StateManager.Instance.ProfileManager.Profile.id;
			Assert.False(string.IsNullOrEmpty(id));

			// The next start authenticates with the credentials the first one kept, and gets the same profile.
			StateManager.Shutdown();
			var again = Store(Api);
			Assert.Equal(ESessionState.SessionStateOpen, Login(again));
			Assert.Equal(id, StateManager.Instance.ProfileManager.Profile.id);
			Assert.NotEqual(store.SessionToken, again.SessionToken);
		}

		[Fact]
		public void AFacebookStatusQueryReachesTheCallersCallback()
		{
			var store = Store(Api);
			Assert.Equal(ESessionState.SessionStateOpen, Login(store));
			IAsyncResult result = null;
			store.QueryFBStatus("token", ESocialNetwork.Facebook, _ar => result = _ar, store.Dispatcher);
			Assert.True(Run(() => { store.Update(); return result != null; }));
		}

		[Fact]
		public void ARequestWithASessionTheServerNoLongerKnowsReconnectsElseReachesTheCallerAsRetryLimit()
		{
			var store = Store(Api);
			Assert.Equal(ESessionState.SessionStateOpen, Login(store));
			string token = store.SessionToken;

			// A login elsewhere with the same credentials ends this session: the game re-authenticates and the request goes through.
			Assert.Equal(ESessionState.SessionStateOpen, Login(new NetworkDataStore(Api)));
			var handler = new Recorder();
			Assert.False(UpdateProfile(handler).IsError());
			Assert.Null(handler.Error);
			Assert.NotEqual(token, store.SessionToken);

			// A server that lost session and account alike: the retries run out, and the caller and its handler get RetryLimitReached.
			m_server.Stop();
			int port = m_server.Port;
			m_server = new GameServer.GameServer();
			m_server.Start(port, m_serverData);
			IAsyncResult result = UpdateProfile(handler);
			AcierErrorException error = result.GetException();
			Assert.Equal(ErrorCode.RetryLimitReached, error.Error.ErrorCode);
			Assert.Equal(ErrorCategory.RETRY_REQUEST, error.Error.ErrorCategory);
			Assert.Equal(ErrorCode.SESSION_INVALID, ((AcierErrorException)error.InnerException).Error.ErrorCode);
			Assert.Same(error, handler.Error);
		}

		[Fact]
		public void AnUnreachableServerGivesTheReachabilityError()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var store = Store("http://127.0.0.1:" + port + "/api");

			// Login: the connection failure leaves the session in SessionLcf, which Main shows as that error.
			Assert.Equal(ESessionState.SessionLcf, Login(store));

			// A request: the ProfileManager asks DetermineReachabilityError and gives up at once.
			var handler = new Recorder();
			AcierErrorException error = UpdateProfile(handler).GetException();
			Assert.Equal(ErrorCode.NoInternetAccess, error.Error.ErrorCode);
			Assert.Equal(ErrorCategory.Reachability, error.Error.ErrorCategory);
			Assert.Equal(ErrorCode.WESConnectFailure, ((AcierErrorException)error.InnerException).Error.ErrorCode);
			Assert.Same(error, handler.Error);
		}
	}
}
