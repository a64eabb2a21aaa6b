using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Stats;
using Xunit;
using EStat = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

namespace Acier.Tests.MissionLogic
{
	[Collection("Engine")]
	public class StatsTests
	{
		private const string Guard = "Character_Conflict_BaseHealth=60;Character_Conflict_BaseWeaponDamage=20;Character_Conflict_BaseArmourRating=50;Character_Conflict_ArmourDamageReductionOverride=-1";

		[Fact]
		public void ComputedConflictStatsFollowTheirBaseStatsAndBuffs()
		{
			using (var f = new MissionLogicFixture("", Guard))
			{
				var stats = f.Guard.EntityStats;
				Assert.Equal(60f, stats.Get_float(EStat.Character_Conflict_Health));
				Assert.Equal(60f, stats.Get_float(EStat.Character_Conflict_ActualMaxHealth));
				Assert.Equal(20f, stats.Get_float(EStat.Character_Conflict_ActualWeaponDamage));
				// Armour 50 lies in the first band of the diminishing returns: 50 * 0.1.
				Assert.Equal(5f, stats.Get_float(EStat.Character_Conflict_ArmourDamageReduction));

				f.Guard.Buffs.AddBuff(new AdditiveNumberBuff(EStat.Character_Conflict_ActualWeaponDamage, 7f));
				stats.UpdateComputedStatsExplicit();
				Assert.Equal(27f, stats.Get_float(EStat.Character_Conflict_ActualWeaponDamage));
			}
		}

		/// <summary>A copy of a floor or ceiling buff built with a start delay (as blinding's are) waits out the delay as the original does.</summary>
		[Fact]
		public void ClonedBuffsKeepTheirStartDelay()
		{
			using (var f = new MissionLogicFixture("", Guard))
			{
				f.Guard.Buffs.AddBuff((IBuff)new MaximumNumberBuff(EStat.Character_Conflict_ActualWeaponDamage, EBuffDurationType.Finite, 3, 0, 50f, 2).Clone());
				f.Guard.Buffs.AddBuff((IBuff)new MinimumNumberBuff(EStat.Character_Conflict_ActualWeaponDamage, EBuffDurationType.Finite, 3, 0, 5f, 2).Clone());
				f.Guard.EntityStats.UpdateComputedStatsExplicit();
				Assert.Equal(20f, f.Guard.EntityStats.Get_float(EStat.Character_Conflict_ActualWeaponDamage));
			}
		}

		[Fact]
		public void CategoryRangesDecideWhatMayBeWrittenDuringPlay()
		{
			using (var f = new MissionLogicFixture("", Guard))
			{
				var stats = f.Guard.EntityStats;
				Assert.Equal(StatTypes.EStatCategory.Immutable, StatTypes.GetStatCategory(EStat.Character_Conflict_BaseHealth));
				Assert.Equal(StatTypes.EStatCategory.Mutable, StatTypes.GetStatCategory(EStat.Character_Conflict_Health));
				Assert.Equal(StatTypes.EStatCategory.Computed, StatTypes.GetStatCategory(EStat.Character_Conflict_ActualMaxHealth));
				Assert.True(stats.IsWritingAllowed(EStat.Character_Conflict_Health));
				Assert.False(stats.IsWritingAllowed(EStat.Character_Conflict_BaseHealth));
				Assert.False(stats.IsWritingAllowed(EStat.Character_Conflict_ActualMaxHealth));
				// Health, mutable, is held under the computed maximum.
				stats.AddFloat(EStat.Character_Conflict_Health, 100f);
				Assert.Equal(60f, stats.Get_float(EStat.Character_Conflict_Health));
			}
		}
	}
}
