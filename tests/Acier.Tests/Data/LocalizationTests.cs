using System.IO;
using Assets.Scripts.UI.Localization;
using SolraDor.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Data
{
	[Collection("Engine")]
	public class LocalizationTests
	{
		/// <summary>The startup language: LocalizationManager's first use loads the file the data build made from Localization/en_GB.json.</summary>
		[Fact]
		public void TheBuiltTranslationsLoadAndAStringIdTranslatesWithItsPlaceholderFilled()
		{
			string serverData = MissionFileTests.ServerData();
			var server = new GameServer.GameServer();
			server.Start(0, serverData);
			server.Stop();
			EngineHost.Reset();
			EngineHost.Platform = RuntimePlatform.Android;
			EngineHost.ResourcesFolder = Path.Combine(serverData, "..", "Resources");
			SharedMain.IsShuttingDown = false;
			try
			{
				Main.Instance.enabled = false;	// Main's boot is not under test; the build definition is what it makes first
				typeof(Main).GetProperty("BuildDefinition").SetValue(Main.Instance, new BuildDefinition());

				LocalizationManager loca = LocalizationManager.Instance;
				Assert.Equal("No thanks", loca.Get(StringId.UIButtonNoThanks));
				Assert.Equal("Level 7", loca.Get(StringId.UI_CS_CONTRACT_MISSION_LEVEL, new StringMapper { { "unlock_level", 7 } }));
				Assert.Equal(string.Empty, loca.Get(new StringId(99999)));
			}
			finally
			{
				EngineHost.Reset();
				EngineHost.Platform = RuntimePlatform.LinuxPlayer;
			}
		}
	}
}
