using System;
using System.IO;
using System.Net.Http;
using AcierProtocol;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using global::FensaZa;
using global::FensaZa.Provider;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Acier.Tests.Motion
{
	/// <summary>
	/// The humanoids as a mission's scene load leaves them: the boot's part (the served GameDB, the global ids), the animators bundle
	/// the mission load downloads (the bundle list's enforced one), then HumanoidData.OnSceneLoad; a body is a humanoid prefab's copy.
	/// </summary>
	public abstract class HumanoidScene : IDisposable
	{
		private readonly GameServer.GameServer m_server = new GameServer.GameServer();
		private static uint s_slot;

		protected HumanoidScene()
		{
			m_server.Start(0, Data.MissionFileTests.ServerData());
			EngineHost.Reset();
			SharedMain.IsShuttingDown = false;
			string dir = Path.Combine(Path.GetTempPath(), "motion-tests");
			Directory.CreateDirectory(dir);
			EngineHost.DataFolder = dir;
			EngineHost.ResourcesFolder = Path.Combine(Repo.Root, "004_Assets", "Resources");
			global::Player.Humanoids.Add();
			Timer.Shutdown();
			Timer.Initialize();
			// As Main's start, before the GameDB is read: the stat types and the definitions' tables.
			Assets.Scripts.Mission.Logic.Stats.StatTypes.Initialize();
			Assets.Scripts.Mission.Definitions.DefinitionManager.Initialize();

			string db = Path.Combine(dir, "GameDB_Win.bin");
			File.WriteAllBytes(db, new HttpClient().GetByteArrayAsync(m_server.BaseUrl + "GameDB_Win.bin").Result);
			Main.Instance.enabled = false;
			typeof(Main).GetProperty("GameDB").SetValue(Main.Instance, new GameDB(db, EQualityAssetBundle.High));
			GlobalGameIDs.Instance.InitializeIDs(Main.Instance.GameDB);

			NetworkProvider.Instance.Initialize(new GameObject("AsyncProvider"), m_server.BaseUrl);
			bool loaded = false;
			var input = new MissionProviderInput { AssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>(Main.Instance.GameDB.GetEnforcedLoadingAssetBundleInfos()) };
			NetworkProvider.Instance.Request<global::FensaZa.Provider.MissionData>((_result, _data) => loaded = _result.IsCompleted, input);
			if (!EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(1); return loaded; }, 5000))
				throw new TimeoutException("the animators bundle did not load");
			HumanoidData.OnSceneLoad(EEra.Italy);
		}

		public virtual void Dispose()
		{
			HumanoidData.OnSceneUnload();
			m_server.Stop();
			EngineHost.Reset();
		}

		/// <summary>A copy of the player's humanoid prefab, the entity's body, woken at its place.</summary>
		protected static GameObject Body(GameEntity _entity, Vector3 _at)
		{
			GameObject go = HumanoidData.GetInfo(HumanoidDef.ECharType.Player).GetPrefab();
			_entity.Id = EntityId.GetOrCreateEntityId(++s_slot, 0, _entity);
			go.AddComponent<EntityWrapperComponent>().Entity = _entity;
			Assets.Scripts.Mission.Helpers.SetTransformAndActivate(go, _at, Quaternion.identity);
			return go;
		}

		protected static void Frames(int _n) => Until(() => false, _n);

		/// <summary>Runs frames as the game does (its clock, then the engine's) until done or out of frames.</summary>
		protected static bool Until(Func<bool> _done, int _frames) => Until(() => { Timer.Instance.Step(); EngineHost.Step(); }, _done, _frames);

		/// <summary>Runs the frame given until done or out of frames.</summary>
		protected static bool Until(Action _frame, Func<bool> _done, int _frames)
		{
			for (int i = 0; i < _frames && !_done(); i++)
				_frame();
			return _done();
		}
	}
}
