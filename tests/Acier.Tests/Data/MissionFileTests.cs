using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using AcierProtocol;
using Xunit;

namespace Acier.Tests.Data
{
	public class MissionFileTests
	{
		/// <summary>
		/// The folder the test server serves from; GameDBTests uses it too.
		/// </summary>
		public static string ServerData()
		{
			string dir = Repo.Root;
			return Path.Combine(dir, "004_Assets", "ServerData");
		}

		[Fact]
		public void TutorialMissionFileReadsIntoTheNodeTree()
		{
			var server = new GameServer.GameServer();
			server.Start(0, ServerData());
			try
			{
				byte[] bytes = new HttpClient().GetByteArrayAsync(server.BaseUrl + "Missions/tutorial_0001.bin").Result;
				var file = (MissionFile)new AcierProtocolSerializer().Deserialize(new MemoryStream(bytes), null, typeof(MissionFile));

				// Single throws unless the root node has exactly one mission root component.
				MissionRootContent root = file.RootNode.Components.Single(c => c.Type == SerializedNodeComponent.NodeType.NodeType_MissionRootContent).MissionRootContent;
				Assert.Equal("TutorialScene_01", root.Scene);
				Assert.Equal(new[] { "PlayerSpawn", "ReachTheTower", "Tower", "Guard", "Target", "KillTheTarget" }, file.RootNode.Children.Select(c => c.Name));
				// Children[1] is "ReachTheTower", given the order asserted just above.
				Assert.Equal(20f, file.RootNode.Children[1].PositionZ);
				Assert.Equal(3, file.RootNode.Children[1].Components[0].ObjectiveGetInRangeStaticContent.ObjectiveGetInRangeContent.ObjectiveTargetContent.ObjectiveBaseContent.MissionBaseContent.ID);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
