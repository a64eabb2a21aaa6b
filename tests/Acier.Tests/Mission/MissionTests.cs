using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using AcierProtocol;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Utilities.AutoUpdating;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Xunit;
using MissionState = global::Mission.EMissionState;

namespace Acier.Tests.Mission
{
	/// <summary>A mission through the game's loader, manager and logic, on the engine stand-in against the server stand-in.</summary>
	[Collection("Engine")]
	public class MissionTests : IDisposable
	{
		private readonly GameServer.GameServer m_server = new GameServer.GameServer();
		private readonly string m_dir = Path.Combine(Path.GetTempPath(), "mission3." + Guid.NewGuid().ToString("N"));
		private SceneLoader.ELoadingStep m_step;

		public MissionTests()
		{
			string data = Data.MissionFileTests.ServerData();
			m_server.Start(0, data);
			EngineHost.Reset();
			SharedMain.IsShuttingDown = false; // a new run of the game: the last test's Main was destroyed with the scene
			Directory.CreateDirectory(m_dir);
			EngineHost.DataFolder = m_dir;
			EngineHost.Platform = RuntimePlatform.Android;
			EngineHost.ResourcesFolder = Path.Combine(Path.GetDirectoryName(data), "Resources");
		}

		public void Dispose()
		{
			m_server.Stop();
			EngineHost.Reset();
		}

		/// <summary>What the boot (Main.Co_Initialize_Startup, Startup.FetchData) sets; the boot itself is not run here.</summary>
		private static void Boot(object _target, string _property, object _value)
		{
			_target.GetType().GetProperty(_property).SetValue(_target, _value);
		}

		/// <summary>The boot's part: Main (kept from starting the boot), its build definition, GameDB, scene list and providers.</summary>
		private void BootGame(string _scene)
		{
			string db = Path.Combine(m_dir, "GameDB_Win.bin");
			File.WriteAllBytes(db, new HttpClient().GetByteArrayAsync(m_server.BaseUrl + "GameDB_Win.bin").Result);
			Main main = Main.Instance;
			main.enabled = false;
			main.gameObject.tag = "Main";
			Boot(main, "BuildDefinition", new BuildDefinition());
			Boot(main, "BaseURL", m_server.BaseUrl);
			Assets.Scripts.Mission.Logic.Stats.StatTypes.Initialize();
			Assets.Scripts.Mission.Logic.Components.StateMachines.InitStateMachines();
			Boot(main, "GameDB", new Database.GameDB(db, EQualityAssetBundle.High));
			GlobalGameIDs.Instance.InitializeIDs(main.GameDB);
			Boot(main, "SceneLoader", new SceneLoader());
			Startup startup = main.gameObject.AddComponent<Startup>();
			Boot(startup, "Quality", EQualityAssetBundle.High);
			Boot(startup, "QualitySettings", new global::AcierProtocol.QualitySettings());
			Boot(startup, "SceneDictionary", new BBDictionary<string, AssetBundleData.SceneAssetBundle> { { _scene, new AssetBundleData.SceneAssetBundle { Name = _scene } } });
			Boot(main, "Startup", startup);
			InputHandler.FindOrCreate<AcierInputHandler>(main.transform);
			Boot(main, "PerformanceTracker", main.gameObject.AddComponent<Assets.Scripts.Network.Useable.PerformanceTracker>());
			var provider = new GameObject("AsyncProvider");
			global::FensaZa.NetworkProvider.Instance.Initialize(provider, main.BaseURL);
			global::FensaZa.NetworkProvider.Instance.RegisterProvider<MissionLoaderProvider>(provider);
		}

		/// <summary>One frame as Main.LateUpdate runs the mission, then the engine's frame.</summary>
		private static void Frame()
		{
			TimeScaleManager.Step();
			Timer.Instance.Step();
			AutoUpdateManager.UpdateFrame(Timer.Instance.deltaTime);
			MissionManager.Instance.Update();
			EngineHost.Step();
		}

		private static void Until(Func<bool> _done, int _frames)
		{
			for (int i = 0; i < _frames && !_done(); i++)
			{
				Frame();
				System.Threading.Thread.Sleep(2); // the server's replies come in real time
			}
			Assert.True(_done());
		}

		/// <summary>The mission's data as the loading screen asks for it: the scene loader hands the url to the game's MissionLoaderProvider, which downloads and converts it.</summary>
		private SceneLoader PrepareScene(string _url, string _scene)
		{
			BootGame(_scene);
			Timer.Initialize();
			SceneLoader loader = Main.Instance.SceneLoader;
			loader.OnStep += _step => m_step = _step;
			loader.PrepareScene(_url, false);
			Until(() => m_step != SceneLoader.ELoadingStep.LoadingStart, 300);
			return loader;
		}

		[Fact]
		public void MissionFileLoadsIntoTheTreeOfMissionNodes()
		{
			SceneLoader loader = PrepareScene("Missions/mission_0001.bin", "MonteRiggioni_DayTime");
			Assert.Equal(SceneLoader.ELoadingStep.LoadingMissionDone, m_step);
			Assert.Equal("MonteRiggioni_DayTime", loader.CurrentMissionDescription.Scene);

			var root = new GameObject("MissionRoot");
			MissionLoader.BuildTree(loader.LoadedMissionData.MissionNode, root, false);

			Assert.Equal(EMissionType.Mission_EMissionType, root.GetComponentInChildren<MissionRoot>().Data.MissionType);
			MissionNpcSpawn guard = root.GetComponentInChildren<MissionNpcSpawn>();
			Assert.Equal("Npc_Guard", guard.NpcType.Definition.Name);
			Assert.Same(guard, Assert.Single(root.GetComponentInChildren<ObjectiveKill>().Targets));
		}

		/// <summary>An interpolation its finished handler starts again, inside the manager's frame, is refused there and can be started after that frame.</summary>
		[Fact]
		public void AnInterpolationRestartedByItsFinishedHandlerRunsWhenStartedAgain()
		{
			AutoUpdateManager.Reset();
			int finished = 0;
			var crouch = new AutoScalarInterpolation { From = 0f, To = 1f, Speed = 10f };
			crouch.CurrentFinishedHandler = _ => { finished++; crouch.Start(); };
			crouch.Start();
			for (int i = 0; i < 5; i++) AutoUpdateManager.UpdateFrame(0.1f);
			crouch.Start();
			for (int i = 0; i < 5; i++) AutoUpdateManager.UpdateFrame(0.1f);
			AutoUpdateManager.Reset();
			Assert.Equal(2, finished);
		}

		/// <summary>An interpolation another one's finished handler stops, inside the manager's frame, is refused there: it runs on, and a start then is refused, not registered twice.</summary>
		[Fact]
		public void AnInterpolationStoppedByAnothersFinishedHandlerRunsOnOnce()
		{
			AutoUpdateManager.Reset();
			int finished = 0;
			var walk = new AutoScalarInterpolation { From = 0f, To = 1f, Speed = 1f };
			walk.CurrentFinishedHandler = _ => finished++;
			var crouch = new AutoScalarInterpolation { From = 0f, To = 1f, Speed = 10f };
			crouch.CurrentFinishedHandler = _ => walk.Stop();
			walk.Start();
			crouch.Start();
			AutoUpdateManager.UpdateFrame(0.1f);
			walk.Start();
			for (int i = 0; i < 20; i++) AutoUpdateManager.UpdateFrame(0.1f);
			AutoUpdateManager.Reset();
			Assert.Equal(1, finished);
		}

		[Fact]
		public void AMissionTheServerDoesNotHaveFailsTheLoading()
		{
			SceneLoader loader = PrepareScene("Missions/no_such_mission.bin", "MonteRiggioni_DayTime");
			Assert.Equal(SceneLoader.ELoadingStep.LoadingFailed, m_step);
			Assert.Null(loader.LoadedMissionData);
		}
	}

	/// <summary>The ending as UiMain reports it, after the game's own start steps logged in: the mission opened on the server, then ended won with the logic's MissionResult counters.</summary>
	[Collection("Engine")]
	public class MissionEndTests : Rest.GameLogin
	{
		[Fact]
		public void TheEndOfAMissionSendsItsResultAndTheRewardReachesTheProfile()
		{
			Login();
			typeof(Main).GetProperty("PerformanceTracker").SetValue(Main, Main.gameObject.AddComponent<Assets.Scripts.Network.Useable.PerformanceTracker>());
			var profiles = StateManager.Instance.ProfileManager;
			long coins = profiles.Profile.resources.GetResourceAmountByType(EResourceType.SoftCurrency);
			bool opened = false;
			profiles.OpenMission("mission_0001", profiles.Profile.assassins.assassins[0].id, null, "campaign_01", 0, false, _r => opened = true);
			Assert.True(Pump(() => opened));
			Assert.Equal("mission_0001", profiles.MissionToken.missionFile.RootNode.Name);

			MissionReward reward = null;
			profiles.EndMission(LogicMain.MissionResult.ToProtobuf(), profiles.MissionTicket.Value, true, _r => reward = ((Assets.Scripts.Network.IAsyncDataResult<EndMissionResponse>)_r).Result().missionReward);
			Assert.True(Pump(() => reward != null));
			Assert.Equal(150, reward.finalXp);
			Assert.Equal(120, reward.finalSc);
			Assert.Equal(coins + 120, profiles.Profile.resources.GetResourceAmountByType(EResourceType.SoftCurrency));
		}
	}
}
