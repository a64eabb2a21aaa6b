using System.IO;
using System.Reflection;
using MissionFile = AcierProtocol.MissionFile;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using Database;
using UnityEngine;
using Xunit;
using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

namespace Acier.Tests.MissionLogic
{
	/// <summary>A chest looted on the scene's bodies: the player's interaction, its loot-chest animation, the chest's own machine.</summary>
	[Collection("Engine")]
	public class LootTests : Motion.HumanoidScene
	{
		// GameDB/Loot.xml; the fighter and the sparring guard 40 m behind him: CombatSceneTests.Fight.
		private const string Chest = "c0ba7000-0101-4c3e-8a51-000000000101";

		/// <summary>A chest's geometry: its middle, and one locator 1 m before it on the player's side, facing it.</summary>
		private static GameObject Geometry()
		{
			var go = new GameObject("TreasureChest");
			new GameObject("Middle").transform.SetParent(go.transform, false);
			var locators = new GameObject("Locators");
			locators.transform.SetParent(go.transform, false);
			var front = new GameObject("Front_locator_footl");
			front.transform.SetParent(locators.transform, false);
			front.transform.localPosition = new Vector3(0f, 0f, -1f);
			return go;
		}

		/// <summary>A chest as the scene places it, 2 m ahead of the player.</summary>
		private static InteractableMissionObject PlaceChest()
		{
			GameObject go = Geometry();
			go.transform.position = new Vector3(0f, 0f, 2f);
			GameDB db = Main.Instance.GameDB;
			var chest = Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<InteractableMissionObject>(
				db.GetItem<InteractableObjectData.InteractableObjectDefinition>(db.FindGameIdFromGuid(Chest)), go.AddComponent<EntityWrapperComponent>());
			LogicMain.EntityManager.DoHouseKeeping();
			chest.OnActivate();
			return chest;
		}

		/// <summary>The player's interaction with the chest, as its head icon's tap asks it, through to its end.</summary>
		private static void Open(MissionLogicFixture _f, InteractableObject _chest, System.Action _frame)
		{
			var main = _f.Player.StateMachines.GetStateMachine(EStateMachineType.PlayerMain);
			Assert.True(_chest.CanInteract());
			Assert.True(PlayerHelper.AssassinInteraction.EnterObjectInteraction(_chest.Id, null));
			Assert.True(Until(_frame, () => main.CurrentStateType == EStateType.PlayerMain_ObjectInteraction, 30));
			Assert.True(Until(_frame, () => _f.Player.UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachineHash()
				== Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_LootChest.NameHash, 90));
			// The loot plays out and the player roams again.
			Assert.True(Until(_frame, () => main.CurrentStateType == EStateType.CombatCharacterMain_Roaming, 120));
		}

		[Fact]
		public void PlayerOpensTheChestItsLootAnimationPlaysAndTheChestIsTriggered()
		{
			using (var f = CombatSceneTests.Fight(-40f))
			{
				InteractableMissionObject chest = PlaceChest();
				f.Frames(1);
				Open(f, chest, () => f.Frames(1));
				f.Frames(1);
				Assert.Equal(EStateType.Object_Disabled, chest.InteractableObjectStateMachines.ObjectInteraction.CurrentStateType);
				Assert.True(chest.EntityStats.Get_bool(EStat.Interaction_Triggered));
				Assert.False(chest.CanInteract());
			}
		}

		[Fact]
		public void AnAbortedLootLeavesTheChestClosedAndItCanBeOpenedAfter()
		{
			using (var f = CombatSceneTests.Fight(-40f))
			{
				InteractableMissionObject chest = PlaceChest();
				f.Frames(1);
				var main = f.Player.StateMachines.GetStateMachine(EStateMachineType.PlayerMain);
				Assert.True(PlayerHelper.AssassinInteraction.EnterObjectInteraction(chest.Id, null));
				Assert.True(Until(() => f.Frames(1), () => main.CurrentStateType == EStateType.PlayerMain_ObjectInteraction, 30));
				// The player breaks off on the way (a chest's interaction can be aborted): it roams, the chest is neither spent nor triggered.
				Assert.True(PlayerHelper.AssassinInteraction.AbortInteractions());
				Assert.True(Until(() => f.Frames(1), () => main.CurrentStateType == EStateType.CombatCharacterMain_Roaming, 30));
				f.Frames(2);
				Assert.Equal(EStateType.Object_Enabled, chest.InteractableObjectStateMachines.ObjectInteraction.CurrentStateType);
				Assert.False(chest.EntityStats.Get_bool(EStat.Interaction_Triggered));
				Open(f, chest, () => f.Frames(1));
			}
		}

		[Fact]
		public void TheMissionsLootObjectiveCountsTheChestThePlayerOpensAndIsFulfilled()
		{
			using (var f = CombatSceneTests.Fight(-40f))
			{
				// The mission's chest (Missions/mission_0001.json, 3 m ahead) and its loot objective, read as the mission loader
				// reads the served file, then deserialized, pre-activated and activated as MissionLoader and MissionPhase.Load do.
				EngineHost.Prefabs["Environment/Props/TreasureChest"] = Geometry;
				// (The boot's scene loader, which the mission UI listens to, and of the UI's OnMissionLoad the logic interface its icons ask.)
				typeof(Main).GetProperty("SceneLoader").SetValue(Main.Instance, new SceneLoader());
				typeof(Assets.Scripts.Mission.UI.UiMain).GetProperty("LogicInterface").SetValue(SolraDor.Utils.Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance, LogicMain.LogicInterface);
				// (Of the input handler's OnMissionLoaded, the move interpreter the chest's approach icon asks.)
				typeof(AcierInputHandler).GetProperty("MoveInterpreter").SetValue(AcierInputHandler.Instance, new SolraDor.Acier.MoveInterpreter());
				Assets.Scripts.Mission.Mission.MissionMetaDataManager.Instance.Clear(false); // no server goals come with these nodes (a mission played before left its own)
				SerializedNode mission;
				using (var stream = File.OpenRead(Path.Combine(Data.MissionFileTests.ServerData(), "Missions", "mission_0001.bin")))
					mission = MissionSerializer.Convert(MissionSerializer.ReadBinaryStream<MissionFile>(stream));
				var root = new GameObject("MissionRoot");
				foreach (string node in new[] { "TreasureChest", "LootTheChest" })
					MissionLoader.BuildTree(mission.Children.Find(_n => _n.Name == node), root, false);
				MissionMonoBehaviour[] entries = root.GetComponentsInChildren<MissionMonoBehaviour>();
				foreach (MissionMonoBehaviour entry in entries)
					Assert.True(entry.OnDeserialized());
				foreach (MissionMonoBehaviour entry in entries)
					entry.OnPreActivate();
				foreach (MissionMonoBehaviour entry in entries)
					entry.OnActivate();
				var loot = root.GetComponentInChildren<ObjectiveLoot>();
				var chest = (InteractableMissionObject)root.GetComponentInChildren<MissionSpawnObject>().GameEntity;
				// Frames as MissionManager runs them while the mission is in progress, with the mission phase's update of its objectives.
				FieldInfo state = typeof(MissionManager).GetField("m_missionState", BindingFlags.NonPublic | BindingFlags.Instance);
				object before = state.GetValue(MissionManager.Instance);
				state.SetValue(MissionManager.Instance, global::Mission.EMissionState.InProgress);
				try
				{
					System.Action frame = () => { f.Frames(1); loot.UpdateFrame(); };
					frame();
					Assert.Equal(0, loot.Value);

					Open(f, chest, frame);
					Assert.True(Until(frame, () => loot.Value == 1, 5));
					Assert.Equal(1, loot.TotalCount);
					Assert.Equal(global::Mission.EObjectiveResult.Fulfilled, loot.Result);
				}
				finally
				{
					state.SetValue(MissionManager.Instance, before);
				}
			}
		}
	}
}
