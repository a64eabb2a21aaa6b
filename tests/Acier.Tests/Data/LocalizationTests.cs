using System.IO;
using Assets.Scripts.UI.Localization;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Data
{
	[Collection("Engine")]
	public class LocalizationTests
	{
		[Fact]
		public void TheBuiltTranslationsLoadAndAStringIdTranslatesWithItsPlaceholderFilled()
		{
			string serverData = MissionFileTests.ServerData();
			var server = new GameServer.GameServer();
			server.Start(0, serverData);
			server.Stop();
			EngineHost.Reset();
			EngineHost.DataFolder = Directory.CreateTempSubdirectory("loca").FullName;
			EngineHost.ResourcesFolder = Path.Combine(serverData, "..", "Resources");
			EngineHost.Platform = RuntimePlatform.Android;
			Assert.NotNull(Main.Instance);
			EngineHost.Step();

			LocalizationManager loca = LocalizationManager.Instance;
			Assert.Equal("No thanks", loca.Get(StringId.UIButtonNoThanks));
			Assert.Equal("Level 7", loca.Get(StringId.UI_CS_CONTRACT_MISSION_LEVEL, new StringMapper { { "unlock_level", 7 } }));
			Assert.Equal(string.Empty, loca.Get(new StringId(99999)));
		}
	}
}
