using Xunit;
using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

namespace Acier.Tests.MissionLogic
{
	[Collection("Engine")]
	public class RulesTests
	{
		/// <summary>The passive skill's rule (ArmorRatingBonusRule, +10) has a birth trigger: it applies in the player's first turn.</summary>
		[Fact]
		public void PassiveSkillsRuleFiresInTheBirthTurnAndRaisesTheArmourRating()
		{
			using (var f = new MissionLogicFixture("Character_Skills=Tough_Skin|;Character_Conflict_BaseArmourRating=50", ""))
			{
				f.Frames(1);
				Assert.Equal(50f, f.Player.EntityStats.Get_float(EStat.Character_Conflict_ActualArmourRating));
				f.Frames(40);
				Assert.Equal(60f, f.Player.EntityStats.Get_float(EStat.Character_Conflict_ActualArmourRating));
			}
		}
	}
}
