using System.IO;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Tracking;
using Xunit;

namespace Acier.Tests.Rest
{
	public class TrackingTests : GameLogin
	{
		/// <summary>The file the manager keeps its points in (fixed at its first use in the process).</summary>
		private static string TrackingFile()
		{
			return (string)typeof(TrackingManager).GetField("DataPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		}

		[Fact]
		public void TrackedPointsAreStoredSentWithTheNextLoginAndThenCleared()
		{
			TrackingManager.InitAsync();
			Assert.True(Pump(() => TrackingManager.Initialized));
			Run("RetrieveDiscoveryService");
			TrackingManager.AddGamePadTrackPoint("Mission", true);
			Assert.EndsWith("/track/tracking.bin", TrackingFile());
			// The saves run on a worker thread: the stored size is the one that holds over two frames.
			long stored = -1, seen = 0;
			Assert.True(Pump(() => { long now = File.Exists(TrackingFile()) ? new FileInfo(TrackingFile()).Length : 0; bool held = now > 0 && now == seen; stored = seen = now; return held; }));

			Run("DoStaticRequests");
			Run("DoLicenseCheckRequest");
			Run("DoAccountRequests");
			Assert.True(Main.IsNetworkEnabled);
			Assert.Contains(Server.TrackingEvents, e => e.eventType == ETrackingEventType.AppLaunch);
			Assert.Contains(Server.TrackingEvents, e => e.eventType == ETrackingEventType.Gamepad && e.trackingParams.Any(p => p.key == "used_in" && p.value == "Mission"));
			Assert.Empty(TrackingManager.GetFullReport().Events);
			Assert.True(Pump(() => new FileInfo(TrackingFile()).Length < stored));
		}

		[Fact]
		public void ALoginThatFailsKeepsThePointsForTheNextOne()
		{
			TrackingManager.InitAsync();
			Assert.True(Pump(() => TrackingManager.Initialized));
			Run("RetrieveDiscoveryService");
			Run("DoStaticRequests");
			Run("DoLicenseCheckRequest");
			Server.Stop();
			Run("DoAccountRequests");
			Assert.False(Main.IsNetworkEnabled);
			Assert.Contains(TrackingManager.GetFullReport().Events, e => e.eventType == ETrackingEventType.AppLaunch);
		}
	}
}
