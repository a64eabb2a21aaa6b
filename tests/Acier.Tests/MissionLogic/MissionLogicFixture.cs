using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Selection;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Acier.Tests.MissionLogic
{
	/// <summary>
	/// The least of a loaded mission that the logic core needs: a game definition, a player and one guard, read from
	/// GameDB entries by the game's serializer, registered and attached as the mission's spawners do
	/// (Helpers.CreateRegisterAttachEntity), with what MissionManager and LogicMain set when a mission loads.
	/// </summary>
	public class MissionLogicFixture : IDisposable
	{
		private const string Humanoid = "22222222-0000-0000-0000-000000000001";

		public PlayerCharacter Player { get; private set; }
		public EnemyCharacter Guard { get; private set; }

		private static string Entry(string _type, string _id, string _name, string _attributes, string _stats, string _after = "")
		{
			string[] stats = _stats.Split(';', StringSplitOptions.RemoveEmptyEntries);
			string body = "";
			foreach (string stat in stats)
			{
				string[] pair = stat.Split('=');
				string[] values = pair[1].Split('|');
				body += values.Length == 1
					? "<Element StatType=\"" + pair[0] + "\" Type=\"StatValue`1\"><Value value=\"" + pair[1] + "\" levelIncrement=\"0\" /></Element>"
					: "<Element StatType=\"" + pair[0] + "\" Type=\"StatCollectionValue`1\"><CollectionValues ItemCount=\"" + values.Length + "\"><Value value=\""
						+ string.Join("\" /><Value value=\"", values) + "\" /></CollectionValues></Element>";
			}
			return "<RuntimeAsset Type=\"" + _type + ", Assembly-CSharp\" GameID=\"" + _id + "\" Name=\"" + _name + "\" Status=\"Production\" " + _attributes + ">"
				+ "<StatValueCollection ItemCount=\"" + stats.Length + "\">" + body + "</StatValueCollection>" + _after + "</RuntimeAsset>";
		}

		/// <summary>The logic tests' guard on that humanoid: it does nothing but look, 5/10/20 m ahead, with these stats.</summary>
		private static string Npc(string _humanoid, string _stats)
		{
			return Entry("Assets.Scripts.Mission.Definitions.NpcData+NpcDefinition", "11111111-0000-0000-0000-000000000001", "Guard",
				"HumanoidGameID=\"" + _humanoid + "\" ColorSet=\"\" EntityType=\"EnemyCharacter\"", "Npc_BehaviorTreePath=AI/BehaviorTrees/DoNothing;CharacterDetection_DetectionDistances=5|10|20;"
					+ "CharacterDetection_DetectionAngles=180|120|60;CharacterDetection_DetectionAnglesVertical=90|60|30;" + _stats,
				"<IdleTypes><Pairs ItemCount=\"0\" /></IdleTypes>");
		}

		private static readonly string Game = Entry("Assets.Scripts.Mission.Definitions.GameData+GameDefinition", "44444444-0000-0000-0000-000000000001", "Game", "", "Game_KillMoveDeflectDamageMultiplier=1;Game_NotoritiesContinuous=0|0|0|-0.5");

		/// <summary>Where the guard stands (6 m from the player along z) and faces, when given.</summary>
		private readonly float? m_guardYaw;

		public MissionLogicFixture(string _playerStats, string _guardStats)
		{
			EngineHost.Reset();
			// A new run of the game: the last one's Main said it was shutting down when the host destroyed it.
			SharedMain.IsShuttingDown = false;
			string dir = Repo.Root;
			EngineHost.ResourcesFolder = Path.Combine(dir, "004_Assets", "Resources");
			DefinitionManager.Initialize();
			// The rest of what Main's start does for the logic (its clock, the state machines' tables), Main kept from booting.
			Main.Instance.enabled = false;
			Timer.Shutdown();
			Timer.Initialize();
			Assets.Scripts.Mission.Logic.Components.StateMachines.InitStateMachines();

			string resource = " ResourcePath=\"\" Guid=\"\" ";
			string humanoid = "<RuntimeAsset Type=\"Database.HumanoidDef, Assembly-CSharp\" GameID=\"" + Humanoid + "\" Name=\"Humanoid\" Status=\"Production\" Head=\"\" ColorTable=\"\" AccessoryTable=\"\">"
				+ "<Body" + resource + "/><BodyPortrait" + resource + "/><BodyPortraitMask" + resource + "/><BodyPortraitOrgSize />"
				+ "<BodyItemImage" + resource + "/><BodyItemImageMask" + resource + "/><BodyItemImageOrgSize />"
				+ "<BodyItemShopImage" + resource + "/><BodyItemShopImageMask" + resource + "/><BodyItemShopImageOrgSize />"
				+ "<ShopItemOffset /><ShopItemUVPosition /><BannerUVPosition /><BodyColor0 /><BodyColor1 /><BodyAtlasMaterials ItemCount=\"0\" /></RuntimeAsset>";
			string xml = "<root AssetBundleAvailable=\"False\"><Variations ItemCount=\"6\">" + humanoid
				+ Game
				+ Entry("Assets.Scripts.Mission.Definitions.AvatarData+AvatarDefinition", "33333333-0000-0000-0000-000000000001", "Assassin",
					"HumanoidGameID=\"" + Humanoid + "\" ColorSet=\"\" EntityType=\"PlayerCharacter\" WeaponGameID=\"\" HeadGameID=\"\"", _playerStats)
				+ Npc(Humanoid, _guardStats)
				// A passive skill of one rank and its rule: 10 armour rating.
				+ "<RuntimeAsset Type=\"Assets.Scripts.Mission.Definitions.SkillData+SkillDefinition, Assembly-CSharp\" GameID=\"55555555-0000-0000-0000-000000000001\" Name=\"Tough_Skin\" Status=\"Production\" ActivationType=\"Passive\" Categories=\"MainStates\" Priority=\"0\" Abortable=\"False\" ForceSkillWheel=\"False\" Blocking=\"False\" MaxRank=\"1\" NameLocaKey=\"0\" DescriptionLocaKey=\"0\">"
					+ "<IconUp" + resource + "/><IconDown" + resource + "/></RuntimeAsset>"
				+ Entry("Assets.Scripts.Mission.Definitions.RuleData+RuleDefinition", "55555555-0000-0000-0000-000000000002", "Skill_Tough_Skin",
					"EffectPackageGameID=\"\" ClassType=\"Assets.Scripts.Mission.Logic.RuleSystem.Rules.ArmorRatingBonusRule, Assembly-CSharp\"", "Rule_ArmourRatingBonus=10")
				+ "</Variations></root>";
			GameDBSerializer.ReadGameDBFromString(xml, out List<DBEntry> entries, out _);

			// What the boot and MissionManager.PreInitMissionSystem set before LogicMain.OnMissionLoad.
			string db = Path.Combine(Path.GetTempPath(), "logic3." + Guid.NewGuid().ToString("N") + ".bin");
			var deps = new Dictionary<DBEntry, GameDBSerializer.AssetBundleDep>();
			foreach (DBEntry entry in entries)
				deps[entry] = new GameDBSerializer.AssetBundleDep { OwnAssetBundleID = -1, DepAssetBundleID = new short[0] };
			GameDBSerializer.WriteGameDB(db, "Win", new MultiMap<short, AssetBundleData.AssetBundleInfo>(), deps);
			typeof(Main).GetProperty("GameDB").SetValue(Main.Instance, new GameDB(db, global::AcierProtocol.EQualityAssetBundle.High));
			File.Delete(db);
			Start(Main.Instance.GameDB.GetItem<AvatarData.AvatarDefinition>(new GameID("33333333-0000-0000-0000-000000000001", null)),
				Main.Instance.GameDB.GetItem<NpcData.NpcDefinition>(new GameID("11111111-0000-0000-0000-000000000001", null)), GameData.Instance.Definition, Body("Player"), Body("Guard"));
		}

		/// <summary>
		/// The logic on the bodies a scene load gives (Motion.HumanoidScene, which read the served GameDB): the player and the guard are
		/// the served definitions of these ids; the game's rules are the logic tests' own.
		/// </summary>
		public MissionLogicFixture(string _avatar, string _npc, GameObject _playerBody, GameObject _guardBody)
			: this(_avatar, null, _npc, null, _playerBody, _guardBody)
		{
		}

		/// <summary>As above, but the guard is the logic tests' own (on the player's humanoid) with these stats, placed as the first constructor's.</summary>
		public MissionLogicFixture(string _avatar, string _guardStats, float _guardYaw, GameObject _playerBody, GameObject _guardBody)
			: this(_avatar, _guardStats, null, _guardYaw, _playerBody, _guardBody)
		{
		}

		private MissionLogicFixture(string _avatar, string _guardStats, string _npc, float? _guardYaw, GameObject _playerBody, GameObject _guardBody)
		{
			m_guardYaw = _guardYaw;
			Assets.Scripts.Mission.Logic.Components.StateMachines.InitStateMachines();
			GameDB gameDB = Main.Instance.GameDB;
			var avatar = gameDB.GetItem<AvatarData.AvatarDefinition>(gameDB.FindGameIdFromGuid(_avatar));
			GameDBSerializer.ReadGameDBFromString("<root AssetBundleAvailable=\"False\"><Variations ItemCount=\"" + (_guardStats != null ? 2 : 1) + "\">" + Game
				+ (_guardStats != null ? Npc(avatar.HumanoidGameID.GuidString, _guardStats) : "") + "</Variations></root>", out List<DBEntry> game, out _);
			Start(avatar, _guardStats != null ? (NpcData.NpcDefinition)game[1] : gameDB.GetItem<NpcData.NpcDefinition>(gameDB.FindGameIdFromGuid(_npc)), (GameData.IGameDefinition)game[0],
				_playerBody.AddComponent<EntityWrapperComponent>(), _guardBody.AddComponent<EntityWrapperComponent>());
		}

		private void Start(AvatarData.AvatarDefinition _avatar, NpcData.NpcDefinition _npc, GameData.IGameDefinition _game, EntityWrapperComponent _playerBody, EntityWrapperComponent _guardBody)
		{
			// The build's settings, which the boot reads on the game's platform (the rules ask them for the hireling).
			EngineHost.Platform = RuntimePlatform.Android;
			typeof(Main).GetProperty("BuildDefinition").SetValue(Main.Instance, new BuildDefinition());
			typeof(MissionManager).GetProperty("AreaManager").SetValue(Singleton<MissionManager>.Instance, new Assets.Scripts.Mission.Utilities.AreaManager());

			// What LogicMain.OnMissionLoad does for the logic core.
			typeof(LogicMain).GetProperty("Random").SetValue(null, new global::SharedBaseLib.System.Random32(1));
			LogicMain.EntityManager.OnMissionLoad();
			var gameLogic = (GameLogic)typeof(LogicMain).GetField("m_gameLogic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			gameLogic.GameDefinition.Definition = _game;

			// AvatarData.PrepareMission: the player's rule collection, from its definition's skills and rules (the GameDB
			// made its DefinitionManager pass when it read them).
			typeof(CharacterData.CharacterDefinition).GetMethod("BuildRulesCollection", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_avatar, null);

			// The scene's main camera, and the mission's input handler: its move decals and its combat interpreter (AcierInputHandler.OnMissionLoaded).
			new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			// (The target indicator prefab holds the effect that the decals pause, with its two emitters.)
			var indicator = Resources.Load<GameObject>("Environment/Indicators/MoveInterpreter/TargetIndicator/Prefabs/target_indicator");
			var effect = indicator.AddComponent<IndicatorEffect>();
			effect.MainEmitter = effect.SubEmitter = indicator.AddComponent<ParticleSystem>();
			SolraDor.Acier.MoveInterpreterDecals.Create();
			typeof(AcierInputHandler).GetProperty("CombatInterpreter").SetValue(new GameObject("Input").AddComponent<AcierInputHandler>(), new CombatInterpreter());

			// The humanoid prefab's parts that the entities attach to.
			Player = Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<PlayerCharacter>(_avatar, _playerBody);
			LogicMain.InitPlayer(Player.GameObject);
			Guard = Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<EnemyCharacter>(_npc, _guardBody);
			if (m_guardYaw.HasValue)
				Assets.Scripts.Mission.Helpers.SetTransformAndActivate(Guard.GameObject, new Vector3(0f, 0f, 6f), Quaternion.Euler(0f, m_guardYaw.Value, 0f));
			LogicMain.EntityManager.DoHouseKeeping();
			Player.OnActivate();
			Guard.OnActivate();

			// LogicMain.OnMissionLoad/OnMissionLoaded: the selection and the combat controller (the "Combat" prefab holds it).
			SelectionManager.Initialize();
			var combat = new GameObject("Combat").AddComponent<CombatController>();
			typeof(LogicMain).GetField("m_CombatController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, combat);
			combat.LoadMission();
			// Of the game logic's activation (LogicMain.OnMissionLoaded), the logic interface the UI triggers skills through.
			gameLogic.LogicInterface.OnActivate();
			typeof(LogicMain).GetProperty("IsRunning").SetValue(null, true);
		}

		/// <summary>Frames as MissionManager.Update runs them while a mission is in progress: the clock, the engine, the logic's turn loop.</summary>
		public void Frames(int _n)
		{
			for (int i = 0; i < _n; i++)
			{
				Timer.Instance.Step();
				EngineHost.Step();
				LogicMain.UpdateFrame(Timer.Instance.deltaTime);
			}
		}

		private static EntityWrapperComponent Body(string _name)
		{
			GameObject body = UnityEngine.Object.Instantiate(global::Player.Humanoids.Create(_name, HumanoidDef.ECharType.Player));
			return body.AddComponent<EntityWrapperComponent>();
		}

		public void Dispose()
		{
			// The scene goes first (its bodies' animator data, an engine asset, is not here to reset), then the logic's
			// mission unload.
			EngineHost.Reset();
			LogicMain.OnMissionUnloaded();
			// The audio's ids and view of the GameDB, read once a process from Main's: here perhaps this fixture's own, in which
			// a later test's boot would find none of its sounds.
			ForgetAudioIds();
		}

		/// <summary>The audio's ids and its view of the GameDB go; the next boot reads them from Main's GameDB again.</summary>
		internal static void ForgetAudioIds()
		{
			Singleton<Assets.Scripts.Audio.AudioGameIds>.Shutdown();
			Singleton<Assets.Scripts.Audio.MixGroupGameIds>.Shutdown();
			Singleton<Assets.Scripts.Audio.MixStateGameIds>.Shutdown();
			typeof(Assets.Scripts.Audio.AudioManager).GetField("m_dbInitializer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
	}
}
