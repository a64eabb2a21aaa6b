using System.Linq;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Xunit;

namespace Acier.Tests.Mission
{
	[Collection("Engine")]
	public class AssassinationTests : TutorialMission
	{
		/// <summary>
		/// The user taps the drawn target (MoveInterpreter's tap → AssassinInteraction.TapEntity): the first tap selects it, the second
		/// makes the player approach it for the avatar's approach skill (Assassination.xml); on arrival the skill's rule switches PlayerMain
		/// to the stealth assassination, whose end kills the target, and the kill objective is fulfilled.
		/// </summary>
		[Fact]
		public void TappingTheTargetTwiceMakesThePlayerApproachAndAssassinateIt()
		{
			MissionPhase phase = Start();
			ObjectiveKill kill = phase.MissionObjectives.OfType<ObjectiveKill>().Single();
			EnemyCharacter target = Entity<EnemyCharacter>(phase, "Target");
			var player = (AssassinCharacter)LogicMain.PlayerEntity;
			AssassinApproachingTarget approach = player.AssassinCharacterStateMachines.AssassinApproachingTarget;
			// The character pool gives the target its body once it is in the camera's view: then it can be tapped.
			Assert.True(Run(() => target.IsAttached));

			Assert.True(PlayerHelper.AssassinInteraction.TapEntity(target.Id));
			Assert.Equal(EStateType.AssassinApproachingTarget_Idle, approach.CurrentStateType);
			Assert.True(PlayerHelper.AssassinInteraction.TapEntity(target.Id));
			Assert.Equal(EInteractionReason.AssassinationStealth, approach.Reason);

			bool assassinating = false;
			Assert.True(Run(() => (assassinating |= player.PlayerMainCarrier.PlayerMain.CurrentStateType == EStateType.PlayerMain_AssassinationStealth) && target.GetIsDead()));
			Assert.True(Run(() => kill.Result == global::Mission.EObjectiveResult.Fulfilled));
		}
	}
}
