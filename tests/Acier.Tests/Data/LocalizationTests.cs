using System.IO;
using System.Linq;
using System.Net.Http;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using Database;
using SolraDor.Utils;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Data
{
	[Collection("Engine")]
	public class LocalizationTests
	{
		/// <summary>
		/// The translations the data build makes from Localization/en_GB.json: loaded at LocalizationManager's first use, then
		/// again as Main's boot switches to the final language named by the served GameDB's TranslationsDef.
		/// </summary>
		[Fact]
		public void TheBuiltTranslationsLoadAndAStringIdTranslatesWithItsPlaceholderFilled()
		{
			string serverData = MissionFileTests.ServerData();
			var server = new GameServer.GameServer();
			server.Start(0, serverData);
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, new HttpClient().GetByteArrayAsync(server.BaseUrl + "GameDB_Win.bin").Result);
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

				var translation = new GameDB(file, EQualityAssetBundle.High).GetSubDB(typeof(TranslationsDef)).Data.Select(d => (TranslationsDef)d.Value).Single(t => t.Language == ELanguages.en_GB);
				var change = loca.ChangeLanguageAsync(translation);
				var clock = System.Diagnostics.Stopwatch.StartNew();
				while (change.MoveNext() && clock.ElapsedMilliseconds < 10000)
					System.Threading.Thread.Sleep(1);	// the file is read on the thread pool
				Assert.True(loca.IsFinalLanguageInitilized && LocalizationManager.LanguageLoaded);
				Assert.Equal(ELanguages.en_GB, loca.CurrentLanguage);
				Assert.Equal("No thanks", loca.Get(StringId.UIButtonNoThanks));
			}
			finally
			{
				EngineHost.Reset();
				EngineHost.Platform = RuntimePlatform.LinuxPlayer;
				File.Delete(file);
			}
		}
	}
}
