using System.Linq;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Ingame.Behaviours;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Mission
{
	/// <summary>The tutorial's HUD, its subsystems (UiMain) on the widgets of the host's in-game UI scene.</summary>
	[Collection("Engine")]
	public class HudTests : TutorialMission
	{
		/// <summary>The tutorial started and its download screen gone.</summary>
		static MissionPhase Play()
		{
			MissionPhase phase = Start();
			Assert.True(Run(() => !UIDownloadScreen.IsLoadedAndFullyVisible));
			return phase;
		}

		static T Widget<TSubSystem, T>() where TSubSystem : UIBase where T : UIBaseBehaviour => Assert.IsType<T>(UiMain.Instance.GetSubSystemByType<TSubSystem>().Details);

		/// <summary>Near the chest, the action button offers its interaction; the user's tap on it makes the player open the chest.</summary>
		[Fact]
		public void TheActionButtonOpensTheChestThePlayerIsNear()
		{
			MissionPhase phase = MissionScreenTests.PlayCampaignMission();
			var button = Widget<UIAction, UIActionBehaviour>();
			var chest = (InteractableMissionObject)phase.Root.GetComponentsInChildren<MissionSpawnObject>().Single().GameEntity;
			// The button shows the chest's interaction icon (the nearest interactable icon's; blank art, Resources/UI/Icons/Textures/Action).
			UITexture icon = button.GetComponentInChildren<UITexture>();
			Assert.True(Run(() => icon.enabled && icon.mainTexture == IconManager.Instance.GetTexture(IconMaterial.InteractObject)));
			var triggered = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Interaction_Triggered;
			Assert.False(chest.EntityStats.Get_bool(triggered));
			button.OnPress(true);
			button.OnPress(false);
			Assert.True(Run(() => chest.EntityStats.Get_bool(triggered)));
		}

		/// <summary>The movement toggle shows the speed the player chose; a tap on it switches between walking and running.</summary>
		[Fact]
		public void TheMovementToggleSwitchesThePlayerBetweenWalkingAndRunning()
		{
			Play();
			var toggle = Widget<UIMovement, UIMovementBehaviour>();
			ILogicInterface logic = UiMain.Instance.LogicInterface;
			Assert.True(Run(() => toggle.CurrentState != UIMovementBehaviour.EProfile.None));
			UIMovementBehaviour.EProfile before = toggle.CurrentState;
			global::AcierProtocol.EMovementSpeed speed = logic.PlayerChosenSpeed;
			toggle.OnPress(true);
			UICamera.hoveredObject = toggle.gameObject;	// released over the button
			toggle.OnPress(false);
			UICamera.hoveredObject = null;
			Assert.NotEqual(speed, logic.PlayerChosenSpeed);
			Assert.True(Run(() => toggle.CurrentState != before));
			Assert.Equal(logic.PlayerChosenSpeed == global::AcierProtocol.EMovementSpeed.Run ? UIMovementBehaviour.EProfile.Run : UIMovementBehaviour.EProfile.Walk, toggle.CurrentState);
		}

		/// <summary>
		/// The kill token bar is hidden until the player's blow kills (AttackBehaviour counts a token for it): the player enters kill token
		/// mode and the bar shows; with no further kill the mode decays (3 s) and the bar hides again. (The combat controller's required
		/// token count reads 0 as shipped, so no token fills.)
		/// </summary>
		[Fact]
		public void TheKillTokenBarShowsAfterAKillAndHidesAsItsModeDecays()
		{
			Play();
			var bar = Widget<UIKillTokenBar, UIKillTokenBarBehavior>();
			Assert.True(Run(() => !bar.gameObject.activeSelf));
			typeof(EApplyDamageFlags).Assembly.GetType("Assets.Scripts.Mission.Logic.Combat.CombatHelper").GetMethod("IncreaseKillTokenCount").Invoke(null, new object[] { true });
			Assert.True(Run(() => bar.gameObject.activeSelf));
			Assert.True(Run(() => !bar.gameObject.activeSelf));
		}

		/// <summary>
		/// The intro mission, won (the tower reached) by a player who has not finished it, plays its outro before the win: the outro's
		/// logo, hidden until then, shows; the mission is won as the outro (its animation) ends.
		/// </summary>
		[Fact]
		public void TheIntroMissionsWinPlaysItsOutroWithItsLogo()
		{
			MissionPhase phase = Play();
			var logo = Widget<UIMissionOutro, UIMissionOutroBehaviour>();
			Assert.False(logo.gameObject.activeSelf);
			WalkToTheTower(phase);
			Assert.Equal(global::Mission.EMissionState.ShowOutro, MissionManager.Instance.MissionState);
			Assert.True(logo.gameObject.activeSelf);
			Assert.True(Run(() => MissionManager.Instance.MissionState == global::Mission.EMissionState.Success));
		}

		[Fact]
		public void ThePlayersUnitFrameShowsTheHealthAHitTakes()
		{
			MissionPhase phase = Play();
			var frame = Widget<UIPlayerUnitFrame, UIPlayerUnitFrameBehaviour>();
			Assert.Equal(1f, frame.HealthProgressBar.value);
			// The guard's blow lands as its attack lands one (AttackBehaviour): its weapon's 10 off the player's 90.
			typeof(EApplyDamageFlags).Assembly.GetType("Assets.Scripts.Mission.Logic.Combat.CombatHelper").GetMethod("ApplyWeaponDamage", new[] { typeof(Character), typeof(Character), typeof(EApplyDamageFlags) })
				.Invoke(null, new object[] { Entity<EnemyCharacter>(phase, "Guard"), LogicMain.PlayerEntity, EApplyDamageFlags.StandardAttack });
			Assert.True(Run(() => frame.Health < 1f));
			Assert.Equal(80f / 90f, frame.HealthProgressBar.value, 3);
			Assert.True(frame.DamageProgressBar.gameObject.activeSelf);	// the lost part shrinks away
		}

		[Fact]
		public void TheObjectiveTrackerShowsTheObjectiveAndMarksItFulfilled()
		{
			MissionPhase phase = Play();
			var tracker = Widget<UIObjectiveTracker, UIObjectiveTrackerBehaviour>();
			Assert.Equal("Kill the guard", tracker.MainObjectiveText.text);
			Assert.False(tracker.BoxMarker.enabled);
			Entity<EnemyCharacter>(phase, "Target").KillCharacter(EKillType.AssassinationStealth);
			// The tracker closes, ticks the fulfilled objective, then opens on the next one.
			Assert.True(Run(() => tracker.BoxMarker.enabled));
			Assert.Equal("hud_Checkbox_true", tracker.BoxMarker.spriteName);
			Assert.True(Run(() => tracker.MainObjectiveText.text == "Reach the tower"));
		}

		/// <summary>The user taps the skill wheel open, then taps the smoke bomb's button (the avatar's skill, GameDB/Avatars.xml).</summary>
		[Fact]
		public void TappingTheSmokeBombOnTheSkillWheelThrowsIt()
		{
			Play();
			var wheel = Widget<UISkills, UISkillsWheelBehaviour>();
			UICamera.currentTouch = new UICamera.MouseOrTouch();
			wheel.OnWheelAreaPressed();
			wheel.OnWheelAreaReleased();
			Assert.True(wheel.IsOpen);
			UISkillButtonBehaviour button = wheel.GetAllSkillButtons().Single(b => b.SkillType != SkillTypes.Invalid);
			Assert.Equal("Smoke_Bomb_01", button.SkillType.ToString());
			button.OnPressed();
			UICamera.hoveredObject = button.GetComponentInChildren<UITexture>().gameObject;	// released over its icon
			button.OnReleased();
			UICamera.hoveredObject = null;
			Assert.False(wheel.IsOpen);
			// The button shows the skill triggered, and the skill's rule makes the player throw.
			Assert.True(Run(() => button.CurrentSkillStatus == UISkillButtonBehaviour.ESkillStatus.Activated));
			var main = LogicMain.PlayerEntity.StateMachines.GetStateMachine(EStateMachineType.PlayerMain);
			Assert.True(Run(() => main.CurrentStateType == EStateType.Generic_WaitingForAnim));
		}

		/// <summary>The user taps the guard (selects it): the enemy unit frame, which shows only a target with a portrait (blank art: GameDB/Humanoids.xml), shows its name and full health.</summary>
		[Fact]
		public void SelectingAnEnemyShowsItsUnitFrame()
		{
			MissionPhase phase = Play();
			var frame = Widget<UIEnemyUnitFrame, UIEnemyUnitFrameBehaviour>();
			EnemyCharacter guard = Entity<EnemyCharacter>(phase, "Guard");
			Assert.True(Run(() => guard.IsAttached));
			Assert.False(frame.gameObject.activeSelf);
			Assert.True(PlayerHelper.AssassinInteraction.TapEntity(guard.Id));
			Assert.True(Run(() => frame.gameObject.activeSelf));
			Assert.Equal("Guard", frame.UnitName.text);	// its name (Npcs.xml: text 107)
			Assert.Equal(1f, frame.HealthProgressBar.value);
		}

		/// <summary>The kill objective's phase message (tutorial_0001's PhaseCompletedMessage) shows on screen as the objective ends.</summary>
		[Fact]
		public void AnObjectivesEndMessageShowsOnScreen()
		{
			MissionPhase phase = Play();
			var message = Widget<UIOnScreenMessage, UIOnScreenMessageBehaviour>();
			Assert.False(message.gameObject.activeSelf);
			Entity<EnemyCharacter>(phase, "Target").KillCharacter(EKillType.AssassinationStealth);
			Assert.True(Run(() => message.gameObject.activeSelf));
			Assert.Equal("The guard is dead.", message.GetComponentInChildren<UIExtendedLabel>(true).text);
		}

		/// <summary>An image annotation without text (MissionTextAnnotation's send, TextId -1) shows its picture on screen.</summary>
		[Fact]
		public void AnImageAnnotationWithoutTextShowsItsPicture()
		{
			Play();
			var message = Widget<UIOnScreenMessage, UIOnScreenMessageBehaviour>();
			var picture = new Texture2D(4, 4);
			LogicMain.LogicInterface.OnSendInfo(global::AcierProtocol.EInfoEventType.TextAnnotation, -1, InfoEvent.ETextAnnotationMode.ImageOpen, 0, picture, null, true);
			Assert.True(Run(() => message.gameObject.activeSelf && message.GetComponentsInChildren<UITexture>(true).Any(t => t.mainTexture == picture)));
		}
	}
}
