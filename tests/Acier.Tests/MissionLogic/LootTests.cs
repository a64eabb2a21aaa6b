using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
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
		// GameDB/Combat.xml, GameDB/Loot.xml.
		private const string Fighter = "c0ba7000-0001-4c3e-8a51-000000000001";
		private const string SparringGuard = "c0ba7000-0002-4c3e-8a51-000000000002";
		private const string Chest = "c0ba7000-0101-4c3e-8a51-000000000101";

		private static GameObject At(Vector3 _at)
		{
			GameObject go = HumanoidData.GetInfo(HumanoidDef.ECharType.Player).GetPrefab();
			Assets.Scripts.Mission.Helpers.SetTransformAndActivate(go, _at, Quaternion.identity);
			return go;
		}

		/// <summary>A chest as the scene places it, 2 m ahead of the player: its middle and one locator on the player's side, facing it.</summary>
		private static InteractableMissionObject PlaceChest()
		{
			var go = new GameObject("Chest");
			go.transform.position = new Vector3(0f, 0f, 2f);
			new GameObject("Middle").transform.SetParent(go.transform, false);
			var locators = new GameObject("Locators");
			locators.transform.SetParent(go.transform, false);
			var front = new GameObject("Front_locator_footl");
			front.transform.SetParent(locators.transform, false);
			front.transform.localPosition = new Vector3(0f, 0f, -1f);
			GameDB db = Main.Instance.GameDB;
			var chest = Assets.Scripts.Mission.Logic.Helpers.CreateRegisterAttachEntity<InteractableMissionObject>(
				db.GetItem<InteractableObjectData.InteractableObjectDefinition>(db.FindGameIdFromGuid(Chest)), go.AddComponent<EntityWrapperComponent>());
			LogicMain.EntityManager.DoHouseKeeping();
			chest.OnActivate();
			return chest;
		}

		[Fact]
		public void PlayerOpensTheChestItsLootAnimationPlaysAndTheChestIsTriggered()
		{
			using (var f = new MissionLogicFixture(Fighter, SparringGuard, At(Vector3.zero), At(new Vector3(0f, 0f, -40f))))
			{
				// The head icons' display, as CombatUI preloads it (see CombatSceneTests): the chest shows the interaction icon.
				EngineHost.Prefabs["UI/Combat/IconDisplay"] = () => { var p = EngineHost.Prefab("IconDisplay"); p.AddComponent<MeshRenderer>(); p.AddComponent<IconDisplay>(); p.SetActive(false); return p; };
				new GameObject("IconPool").transform.parent = new GameObject("Camera Icon UI") { tag = "UiIconCamera" }.transform;
				IconDisplay.Preload();
				SolraDor.Utils.Singleton<IconManager>.Initialize();
				InteractableMissionObject chest = PlaceChest();
				f.Frames(1);
				var main = f.Player.StateMachines.GetStateMachine(EStateMachineType.PlayerMain);
				Assert.True(chest.CanInteract());
				Assert.True(PlayerHelper.AssassinInteraction.EnterObjectInteraction(chest.Id, null));
				Assert.True(Until(f, () => main.CurrentStateType == EStateType.PlayerMain_ObjectInteraction, 30));
				Assert.True(Until(f, () => f.Player.UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachineHash()
					== Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_LootChest.NameHash, 90));
				// The loot plays out; the player roams again and the chest is spent.
				Assert.True(Until(f, () => main.CurrentStateType == EStateType.CombatCharacterMain_Roaming, 120));
				f.Frames(1);
				Assert.Equal(EStateType.Object_Disabled, chest.InteractableObjectStateMachines.ObjectInteraction.CurrentStateType);
				Assert.True(chest.EntityStats.Get_bool(EStat.Interaction_Triggered));
				Assert.False(chest.CanInteract());
			}
		}

		private static bool Until(MissionLogicFixture _f, System.Func<bool> _done, int _frames)
		{
			for (int i = 0; i < _frames && !_done(); i++)
				_f.Frames(1);
			return _done();
		}
	}
}
