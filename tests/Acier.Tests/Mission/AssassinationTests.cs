using System;
using System.Linq;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using SolraDor.Messenger;
using UnityEngine;
using Xunit;

namespace Acier.Tests.Mission
{
	[Collection("Engine")]
	public class AssassinationTests : TutorialMission
	{
		/// <summary>The campaign mission played, the user's first tap on its drawn guard selects it.</summary>
		static EnemyCharacter SelectTheGuard(out MissionPhase _phase)
		{
			_phase = MissionScreenTests.PlayCampaignMission();
			EnemyCharacter guard = Entity<EnemyCharacter>(_phase, "Guard");
			// The character pool gives the guard its body once it is in the camera's view: then it can be tapped.
			Assert.True(Run(() => guard.IsAttached));
			Assert.True(PlayerHelper.AssassinInteraction.TapEntity(guard.Id));
			Assert.Equal(EStateType.AssassinApproachingTarget_Idle, Player.AssassinCharacterStateMachines.AssassinApproachingTarget.CurrentStateType);
			return guard;
		}

		static AssassinCharacter Player => LogicMain.PlayerEntity;

		/// <summary>
		/// In the campaign mission, the user taps the drawn guard twice (MoveInterpreter's tap → AssassinInteraction.TapEntity): the
		/// first tap selects it, the second makes the profile's assassin approach it for its approach skill (Assassination.xml; the
		/// avatars' default template in Avatars.xml gives it to the assassin built from the profile); on arrival the skill's rule switches
		/// PlayerMain to the stealth assassination, whose end kills the guard, and the kill objective is fulfilled.
		/// </summary>
		[Fact]
		public void TappingTheGuardTwiceMakesTheCampaignAssassinApproachAndAssassinateIt()
		{
			EnemyCharacter target = SelectTheGuard(out MissionPhase phase);
			ObjectiveKill kill = phase.MissionObjectives.OfType<ObjectiveKill>().Single();
			Assert.True(PlayerHelper.AssassinInteraction.TapEntity(target.Id));
			Assert.Equal(EInteractionReason.AssassinationStealth, Player.AssassinCharacterStateMachines.AssassinApproachingTarget.Reason);

			bool assassinating = false;
			Assert.True(Run(() => (assassinating |= Player.PlayerMainCarrier.PlayerMain.CurrentStateType == EStateType.PlayerMain_AssassinationStealth) && target.GetIsDead()));
			Assert.True(Run(() => kill.Result == global::Mission.EObjectiveResult.Fulfilled));
		}

		/// <summary>
		/// A double tap on the selected guard makes the assassin approach it to fight: on arrival the player is in combat, and the guard
		/// strikes back (its combat tree, Combat/Default, dodges a blow only when its dodge roll succeeds, else queues its attack): the
		/// player's health drops. The user's taps in the fight (the active interpreter, the combat one, queues an attack per tap) land
		/// blows of the profile assassin's weapon damage (the server's base weapon, 6) and strength damage (its class's 25 × 0.1; the
		/// avatars' default template lets strength count): the guard dies of them and the kill objective is fulfilled.
		/// </summary>
		[Fact]
		public void DoubleTappingTheGuardStartsAFightWhichTheAssassinsBlowsWin()
		{
			EnemyCharacter guard = SelectTheGuard(out MissionPhase phase);
			ObjectiveKill kill = phase.MissionObjectives.OfType<ObjectiveKill>().Single();
			Assert.True(PlayerHelper.AssassinInteraction.DoubleTapEntity(guard.Id));
			Assert.Equal(EInteractionReason.Combat, Player.AssassinCharacterStateMachines.AssassinApproachingTarget.Reason);
			var health = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType.Character_Conflict_Health;
			float full = Player.EntityStats.Get_float(health);
			Assert.True(Run(() => Player.PlayerMainCarrier.PlayerMain.CurrentStateType == EStateType.CombatCharacterMain_Combat));
			Assert.True(Run(() => Player.EntityStats.Get_float(health) < full));
			Assert.False(guard.GetIsDead());

			// The user taps about twice a second.
			int frame = 0;
			bool TapUntil(Func<bool> _done) => Run(() =>
			{
				if (++frame % 15 == 0) AcierInputHandler.Instance.ActiveInterpreter.OnTap(new TapEvent(Vector2.zero, EFingerId.Finger1, 1));
				return _done();
			});
			float before = guard.EntityStats.Get_float(health);
			Assert.True(TapUntil(() => guard.EntityStats.Get_float(health) < before));
			Assert.Equal(before - 8.5f, guard.EntityStats.Get_float(health));
			Assert.True(TapUntil(() => guard.GetIsDead()));
			Assert.True(Run(() => kill.Result == global::Mission.EObjectiveResult.Fulfilled));
		}
	}
}
