using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AcierProtocol;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.Network.Session;
using Xunit;

namespace Acier.Tests.Network
{
	/// <summary>The game's data store against the server stand-in on loopback.</summary>
	public class NetworkDataStoreTests : IDisposable
	{
		private readonly GameServer.GameServer m_server = new GameServer.GameServer();

		public NetworkDataStoreTests()
		{
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "004_Assets")))
				dir = Path.GetDirectoryName(dir);
			m_server.Start(0, Path.Combine(dir, "004_Assets", "ServerData"));
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		/// <summary>Pumps the store as the game's frames do until the call is answered.</summary>
		private static T Wait<T>(SharedNetworkDataStore _store, IAsyncDataResult<T> _result)
		{
			var clock = Stopwatch.StartNew();
			while (!_result.IsCompleted && clock.ElapsedMilliseconds < 10000)
			{
				_store.Update();
				Thread.Sleep(5);
			}
			Assert.True(_result.IsCompleted);
			return _result.Result();
		}

		[Fact]
		public void VersionCheckPassesAgainstTheServer()
		{
			var store = new SharedNetworkDataStore(m_server.BaseUrl + "api", true);
			bool called = false;
			store.CheckVersion(_result => called = true);
			var clock = Stopwatch.StartNew();
			while (!called && clock.ElapsedMilliseconds < 10000)
			{
				store.Update();
				Thread.Sleep(5);
			}
			Assert.True(called);
			Assert.True(store.VersionChecked);
		}

		[Fact]
		public void ARequestWithoutAKnownSessionIsAnInvalidSessionThatReconnects()
		{
			var store = new SharedNetworkDataStore(m_server.BaseUrl + "api", true);
			Request request = store.CreateRequest();
			request.getUserProfileRequest = new GetUserProfileRequest();
			var error = Assert.IsType<AcierErrorException>(Record.Exception(() => Wait(store, store.SendGenericRequest(request, _r => _r.getUserProfileResponse))));
			Assert.Equal(ErrorCode.SESSION_INVALID, error.Error.ErrorCode);
			Assert.Equal(Assets.Scripts.Network.Error.Error.DataStoreRetryResult.Reconnect, error.Error.DataStoreResult);
			Assert.True(ErrorWhiteList.IsOnWhiteList(error.Error.ErrorCategory, error.Error.ErrorCode));
		}

		[Fact]
		public void AnUnreachableServerGivesTheReachabilityError()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var store = new SharedNetworkDataStore("http://127.0.0.1:" + port + "/api", true);
			Request request = store.CreateRequest();
			request.checkVersionRequest = new CheckVersionRequest { protocolVersion = AcierProtocolConstants.protocolVersion };
			var error = Assert.IsType<AcierErrorException>(Record.Exception(() => Wait(store, store.SendGenericRequest(request, _r => _r.checkVersionResponse))));
			Assert.Equal(ErrorCode.WESConnectFailure, error.Error.ErrorCode);

			var state = new ErrorState();
			var reachability = state.DetermineReachabilityError(error);
			while (reachability.MoveNext()) { }
			Assert.Equal(ErrorCode.NoInternetAccess, state.ErrorCode);
			Assert.Equal(ErrorCategory.Reachability, state.ErrorGroup);
		}
	}
}
