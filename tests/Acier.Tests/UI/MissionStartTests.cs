using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Serialization;
using Manager = global::SharedBaseLib.System.Cache.Manager;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The selected campaign mission's start, its scene at hand, opens the mission on the server.</summary>
	public class MissionStartTests : UITestBase
	{
		[Fact]
		public void StartingTheSelectedMissionSendsTheOpenMissionRequest()
		{
			Startup startup = SelectMission();
			// The mission's scene was downloaded before: its bundle is in the cache.
			var bundle = startup.GetSceneBundle("MonteRiggioni_DayTime");
			string url = SolraDor.Helpers.GameFolders.GetAcierDataURL(Server.BaseUrl, bundle.URL);
			Main.Instance.StartCoroutine(Manager.Instance.PrepareFile(url, (uint)bundle.BuildNumber, false, Manager.GetCacheItemType(bundle), 0));
			Pump(() => Manager.Instance.GetEntry(url, (uint)bundle.BuildNumber, true) != null);

			UIMissionHelper.StartCurrentSelectedMission();
			Pump(() => Profiles.MissionToken != null);

			Assert.Equal("mission_0001", Profiles.MissionToken.missionId);
		}

		[Fact]
		public void ConfirmingTheSceneDownloadOfflineShowsTheErrorAndDownloadsNothing()
		{
			var bundle = SelectMission().GetSceneBundle("MonteRiggioni_DayTime");
			// The scene is not downloaded yet (an earlier test of the run may have left it in the cache).
			Manager.Instance.Remove(Manager.Instance.GetEntry(SolraDor.Helpers.GameFolders.GetAcierDataURL(Server.BaseUrl, bundle.URL), (uint)bundle.BuildNumber, true));
			Set(Main.Instance, "IsNetworkEnabled", false);

			UIMissionHelper.StartCurrentSelectedMission();
			Pump(() => UIScreenManager.Instance.IsPopupOpen());
			TapPopupButton(1); // OK: download
			PumpFrames(10);

			Assert.True(ErrorPopupShown());
			Assert.False(UIDownloadScreen.Instance.IsActive);
		}

		/// <summary>The UI with mission_0001 selected and the scenes Startup reads during boot.</summary>
		private Startup SelectMission()
		{
			OpenUI();
			// The scene dictionary Startup reads during boot from the environment dictionary the server serves.
			Startup startup = Main.Instance.gameObject.AddComponent<Startup>();
			startup.enabled = false;
			var scenes = new List<AssetBundleData.SceneAssetBundle>();
			using (Stream file = File.OpenRead(Path.Combine(Server.DataDir, "AssetBundleDict_Win.xml")))
			using (DataSerializerBase ser = new DataXmlSerializer(file, EMode.LOAD))
			{
				ser.SerializeBeginNode("root");
				scenes = ser.SerializeList("Scenes", scenes);
				ser.SerializeEndNode();
			}
			var dictionary = new global::SharedBaseLib.Core.BBDictionary<string, AssetBundleData.SceneAssetBundle>();
			foreach (var scene in scenes)
				dictionary.Add(scene.Name, scene);
			Set(startup, "SceneDictionary", dictionary);
			Set(Main.Instance, "Startup", startup);
			Set(Main.Instance, "BaseURL", Server.BaseUrl); // the discovery reply's cdnUrl
			StateManager.Instance.MissionSelectionManager.CampaignMission = StateManager.Instance.TemplateManager.CampaignCatalog.GetMissionById("mission_0001");
			return startup;
		}
	}
}
