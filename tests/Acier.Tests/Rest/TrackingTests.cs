using System.IO;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Tracking;
using SharedBaseLib.Serialization;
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
			long seen = 0;
			Assert.True(Pump(() => { long now = File.Exists(TrackingFile()) ? new FileInfo(TrackingFile()).Length : 0; bool held = now > 0 && now == seen; seen = now; return held; }));

			Run("DoStaticRequests");
			Run("DoLicenseCheckRequest");
			Run("DoAccountRequests");
			Assert.True(Main.IsNetworkEnabled);
			Assert.Contains(Server.TrackingEvents, e => e.eventType == ETrackingEventType.AppLaunch);
			Assert.Contains(Server.TrackingEvents, e => e.eventType == ETrackingEventType.Gamepad && e.trackingParams.Any(p => p.key == "used_in" && p.value == "Mission"));
			// Cleared in memory; the file follows on a worker thread, whose saves may finish out of order.
			Assert.Empty(TrackingManager.GetFullReport().Events);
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

		[Fact]
		public void AShopCategoryVisitReadBackFromItsSaveReportsTheSame()
		{
			var visit = new ShopCategoryTrackPoint(EShopCategory.Shopcat_Premium);
			visit.CloseCategory();
			var stream = new MemoryStream();
			using (var ser = new DataBinarySerializer(stream, EMode.Save))
				visit.Serialize(ser);
			var read = new ShopCategoryTrackPoint();
			using (var ser = new DataBinarySerializer(new MemoryStream(stream.ToArray()), EMode.Load))
				read.Serialize(ser);

			Assert.Equal(Report(visit), Report(read));
		}

		private static string[] Report(TrackPoint _point)
		{
			var reporter = new ProtoBufReporter();
			_point.Report(reporter, 1);
			return ((ProtobufReport)reporter.MakeReport()).Events.Single().trackingParams.Select(p => p.key + "=" + p.value).ToArray();
		}
	}
}
