/*
 * Contract for an entity carrying the MissionResult component, plus a read-only view of what a
 * mission accumulates: kill, combat, movement, skill, hotspot and challenge tallies, lowest health
 * values, damage sums, playtime and failure ids. Lookup methods break the counts down by alert
 * level, skill name, NPC type, hotspot, character state or kill type.
 */
using System.Collections.ObjectModel;
using AcierProtocol;
using Assets.Scripts.Mission.Logic.StateMachines;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IMissionResultCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
	{
		MissionResult MissionResult { get; }
	}

	/// <summary>
	/// Exposes only getters and query methods, so code handed this type reads the tallies without a
	/// way to change them through it.
	/// </summary>
	public interface IReadOnlyMissionResult
	{
		int AssassinationCount { get; }

		int CombatCount { get; }

		int EnemiesKilledInCombatCount { get; }

		int GroundTurnCount { get; }

		int MaxGroundTurnCount { get; }

		int EnterGroundCount { get; }

		int EnterRoofCount { get; }

		int FledCount { get; }

		int EnemiesFledCount { get; }

		int EnemiesKilledCount { get; }

		int EnemiesKilledWithin10MinutesCount { get; }

		int EnemiesShreddedCount { get; }

		int FrightenedTurnCount { get; }

		int CausedSplinterBombBleedingTurnCount { get; }

		int TracedBySeekersTurnCount { get; }

		float LowestBaseHealth { get; }

		float LowestBaseHealthMax { get; }

		/// <summary>
		/// The sum and count together give an average: 300 damage over 4 regular hits comes to 75
		/// per hit.
		/// </summary>
		float RegularDamageDealtSum { get; }

		int RegularDamageDealtCount { get; }

		int UsedHidingSpotCount { get; }

		int SentCourtesanGroupsCount { get; }

		int UsedSkillsCount { get; }

		int KilledEnemiesBySkillCount { get; }

		int EnemiesOnRooftopsKilledCount { get; }

		int KilledEnemiesFromCivilianCoverCount { get; }

		int EnemiesKilledWithLowPlayerHealthCount { get; }

		int EnemiesKilledWithCombo { get; }

		int EnemiesKilledWithBomb { get; }

		int PlayerDeathsCount { get; }

		int PlayerDiedByOwnBombCount { get; }

		int LostCaptivesCount { get; }

		int SuccessfullyParried { get; }

		int SwitchedTarget { get; }

		int SuccessfullHirelingAttacks { get; }

		int CriticalHitCount { get; }

		int CrowsKilledCount { get; }

		/// <summary>
		/// Challenges arrive as a ReadOnlyCollection of int, so callers can read the list but not
		/// add to it.
		/// </summary>
		ReadOnlyCollection<int> SucceededChallenges { get; }

		float Playtime { get; }

		long FailMissionID { get; }

		int FailMissionLocaID { get; }

		int TreasureChestsOpenedInMission { get; }

		int MessagesDeliveredInMission { get; }

		int AssassinatedMissionTargets { get; }

		int ConsumedLockPicks { get; }

		int ReviveWithAdColonyCount { get; }

		/// <summary>
		/// Notoriety is asked for per EAlertLevel rather than kept as one total.
		/// </summary>
		int GetNotoriety(EAlertLevel _level);

		/// <summary>
		/// Skill usage is keyed by the skill name string; one method gives the number of uses and
		/// the other the duration in turns.
		/// </summary>
		int GetSkillUsageCount(string _skillName);

		int GetSkillUsageTurnDuration(string _skillName);

		/// <summary>
		/// This overload counts only the uses of a skill against one NPC type.
		/// </summary>
		int GetSkillUsageCount(string _skillName, Definitions.NpcData.NpcType _targetNpcType);

		int GetUsedHotspotCount(EHotspot _hotspot);

		int GetHotspotDuration(EHotspot _hotspot);

		/// <summary>
		/// Killed enemies can be counted by state type or by primary kill type; the enum passed
		/// picks the overload.
		/// </summary>
		int GetKilledEnemyCount(EStateType _charCondition);

		int GetKilledEnemyCount(EKillType _primaryKillType);
	}
}
