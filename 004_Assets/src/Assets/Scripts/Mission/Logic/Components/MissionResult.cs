/*
 * Collects per-mission player statistics, feeds achievement counters and builds the protobuf
 * mission result sent at the end of a mission. Counters are raised in two ways: by public Increase
 * methods that other game code calls, and by handlers that OnActivate subscribes to player state
 * machines, skill events and messenger messages. Most increments also go through
 * IncreaseAchievementCounter, which keeps a counter list per ECounterType, seeded from the
 * profile, and asks the achievements manager to check it after each change. Kill and objective
 * bookkeeping lets assassinations be credited to mission targets even when the objective registers
 * after the kill. ToProtobuf turns turn counts into seconds by dividing by ten and adds device and
 * frame-rate data.
 */
using System;
using System.Collections.ObjectModel;
using AcierProtocol;
using Assets.Scripts.Achievements;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.StateMachines;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.HidingInObjectState;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.HidingInPatrolState;
using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain.InteractingWithEntityState;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.State;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SharedBaseLib.System.Extensions;
using SolraDor;
using SolraDor.Messenger;
using SolraDor.Utils;
using UnityEngine;
using EnemyCharacter = Assets.Scripts.Mission.Logic.Entities.EnemyCharacter;

namespace Assets.Scripts.Mission.Logic.Components
{
	/// <summary>
	/// Turn-updated mission component exposing read-only counters. OnActivate resets everything and
	/// subscribes, OnUnregistered unsubscribes and resets again, and DoTurnUpdate adds per-turn
	/// durations and playtime between the two.
	/// </summary>
	public class MissionResult : TurnUpdateableComponent, IReadOnlyMissionResult
	{
		public int AssassinationCount { get; private set; }

		public int CombatCount { get; private set; }

		public int EnemiesKilledInCombatCount { get; private set; }

		public int GroundTurnCount { get; private set; }

		/// <summary>
		/// Highest value GroundTurnCount has reached. ResetGroundTurnCount does not lower it, so
		/// the peak survives between ground stays.
		/// </summary>
		public int MaxGroundTurnCount { get; private set; }

		public int EnterGroundCount { get; private set; }

		public int EnterRoofCount { get; private set; }

		public int FledCount { get; private set; }

		public int EnemiesFledCount { get; private set; }

		public int EnemiesKilledCount { get; private set; }

		public int EnemiesKilledWithin10MinutesCount { get; private set; }

		public int EnemiesShreddedCount { get; private set; }

		public int FrightenedTurnCount { get; private set; }

		public int CausedSplinterBombBleedingTurnCount { get; private set; }

		public int TracedBySeekersTurnCount { get; private set; }

		/// <summary>
		/// Lowest player health seen by DoTurnUpdate. ResetHealthStats starts it at float.MaxValue,
		/// so any real reading replaces it.
		/// </summary>
		public float LowestBaseHealth { get; private set; }

		public float LowestBaseHealthMax { get; private set; }

		public float RegularDamageDealtSum { get; private set; }

		public int RegularDamageDealtCount { get; private set; }

		public int UsedHidingSpotCount { get; private set; }

		public int SentCourtesanGroupsCount { get; private set; }

		public int UsedSkillsCount { get; private set; }

		public int KilledEnemiesBySkillCount { get; private set; }

		public int EnemiesOnRooftopsKilledCount { get; private set; }

		public int KilledEnemiesFromCivilianCoverCount { get; private set; }

		public int EnemiesKilledWithLowPlayerHealthCount { get; private set; }

		public int EnemiesKilledWithCombo { get; private set; }

		public int EnemiesKilledWithBomb { get; private set; }

		public int PlayerDeathsCount { get; private set; }

		public int PlayerDiedByOwnBombCount { get; private set; }

		public int LostCaptivesCount { get; private set; }

		public int SuccessfullyParried { get; private set; }

		public int SwitchedTarget { get; private set; }

		public int SuccessfullHirelingAttacks { get; private set; }

		public int CriticalHitCount { get; private set; }

		public int CrowsKilledCount { get; private set; }

		public int FlushedPigeonsCount { get; private set; }

		public float Playtime { get; private set; }

		/// <summary>
		/// Publicly settable so the code that fails the mission can record the reason. Reset sets
		/// it back to 0.
		/// </summary>
		public long FailMissionID { get; set; }

		public int FailMissionLocaID { get; set; }

		public int TreasureChestsOpenedInMission { get; private set; }

		public int MessagesDeliveredInMission { get; private set; }

		public int AssassinatedMissionTargets { get; private set; }

		public int ConsumedLockPicks { get; private set; }

		/// <summary>
		/// Counts only revives reported as not paid with currency. Every revive still raises the
		/// ReviveCount achievement counter.
		/// </summary>
		public int ReviveWithAdColonyCount { get; private set; }

		/// <summary>
		/// Read-only view over m_SucceededChallenges, not a copy, so callers see later adds,
		/// removes and clears.
		/// </summary>
		public ReadOnlyCollection<int> SucceededChallenges
		{
			get { return m_SucceededChallengesAccess; }
		}

		/// <summary>
		/// Use count per EHotspot value. Increments and GetUsedHotspotCount go through the indexer,
		/// so they depend on the keys seeded in the constructor.
		/// </summary>
		private readonly BBDictionary<int, int> m_hotspotCounters;
		/// <summary>
		/// Turns spent per hotspot. Only the six hotspots DoTurnUpdate can add to are seeded.
		/// GetHotspotDuration uses TryGetValue, so any other hotspot reads as 0.
		/// </summary>
		private readonly BBDictionary<int, int> m_hotspotTurnDuration;
		/// <summary>
		/// Kills counted by the victim's character condition when it died. OnNpcKilled adds a key
		/// for conditions not seeded here, so unseeded conditions are counted too.
		/// </summary>
		private readonly BBDictionary<int, int> m_killedEnemyCountByCondition;
		/// <summary>
		/// Kills counted by the primary part of the kill type flags. It starts empty and gains a
		/// key with each new primary kill type.
		/// </summary>
		private readonly BBDictionary<int, int> m_killedEnemyCountByKillType;
		/// <summary>
		/// Number of times the player entered each alert level. Reset also counts the level the
		/// player is in at that moment.
		/// </summary>
		private readonly BBDictionary<int, int> m_notorietyCounters;
		/// <summary>
		/// Mission-wide use counts and turn durations per skill, keyed by the base skill name.
		/// These are exported as skillStats.
		/// </summary>
		private readonly BBDictionary<string, SkillUsageStats> m_skillUsage;

		/// <summary>
		/// Per NPC type statistics keyed by the NPC GameID Guid. Each entry holds a kill count and
		/// per-skill use against that type.
		/// </summary>
		private readonly BBDictionary<int, NpcStatistics> m_NpcStatistics;
		/// <summary>
		/// One ulong per ECounterType ordinal, sized and zero-filled in the constructor. Reset
		/// reseeds it from the profile counters when a profile exists.
		/// </summary>
		private readonly BBList<ulong> m_AchievementCounters;
		/// <summary>
		/// Copy of each counter taken right after IncreaseAchievementCounter calls the achievements
		/// manager, so during that call the changed counter's entry still holds its old value.
		/// </summary>
		private readonly BBList<ulong> m_AchievementCountersPrevious;
		private readonly BBList<int> m_SucceededChallenges;
		private readonly ReadOnlyCollection<int> m_SucceededChallengesAccess;

		/// <summary>
		/// Skill indices whose per-NPC usage is counted only through
		/// IncreaseSkillUsageOnNpcTargetCounter. OnSkillEvent skips them, so these skills are not
		/// counted twice per NPC.
		/// </summary>
		private readonly BBSimpleList<int> m_ExternallyCountedNpcStatSkillIndices;

		/// <summary>
		/// Kill objectives registered in RegisterObjective and searched by OnNpcKilled to credit
		/// assassinated mission targets.
		/// </summary>
		private readonly BBSimpleList<ObjectiveKill> m_KillObjectives;
		/// <summary>
		/// Kill-by-enemy-type objectives that do not forbid killing. They are matched by NPC type
		/// when no kill objective claims an assassination.
		/// </summary>
		private readonly BBSimpleList<ObjectiveKillEnemyType> m_KillTypeObjectives;
		/// <summary>
		/// Ids of assassinated enemies that no registered objective matched yet. A later
		/// RegisterObjective for a kill objective can still credit them.
		/// </summary>
		private readonly BBSimpleList<EntityId> m_AssassinatedEnemyIds;

		/// <summary>
		/// Set in OnActivate for Halo objective missions. It suppresses achievement checks and
		/// makes ToProtobuf return an empty result.
		/// </summary>
		private bool m_omitCounting;

		/// <summary>
		/// Builds all dictionaries and lists. The achievement lists get exactly
		/// AchievementCounterCount zero entries, so counter ordinals below that count can be
		/// indexed directly.
		/// </summary>
		public MissionResult(IEntity _entity) : base(_entity)
		{
			m_hotspotCounters = new BBDictionary<int, int>
			{
				{(int)EHotspot.EHotspot_Haystack, 0},
				{(int)EHotspot.EHotspot_Bench, 0},
				{(int)EHotspot.EHotspot_RooftopGarden, 0},
				{(int)EHotspot.EHotspot_CivilianCover, 0},
				{(int)EHotspot.EHotspot_Doctor, 0},
				{(int)EHotspot.EHotspot_Captives, 0},
				{(int)EHotspot.EHotspot_Courtesans, 0},
				{(int)EHotspot.EHotspot_Thieves, 0},
				{(int)EHotspot.EHotspot_Chests, 0},
				{(int)EHotspot.EHotspot_PigeonCoup, 0},
				{(int)EHotspot.EHotspot_StalkingZone, 0}
			};
			m_hotspotTurnDuration = new BBDictionary<int, int>
			{
				{(int)EHotspot.EHotspot_Haystack, 0},
				{(int)EHotspot.EHotspot_Bench, 0},
				{(int)EHotspot.EHotspot_RooftopGarden, 0},
				{(int)EHotspot.EHotspot_CivilianCover, 0},
				{(int)EHotspot.EHotspot_Courtesans, 0},
				{(int)EHotspot.EHotspot_StalkingZone, 0},
			};
			m_killedEnemyCountByCondition = new BBDictionary<int, int>
			{
				{(int)EStateType.CharacterCondition_Swooning, 0},
				{(int)EStateType.CharacterCondition_Watched, 0},
				{(int)EStateType.CharacterCondition_SmokeBombed, 0},
				{(int)EStateType.CharacterCondition_Knockdowned, 0},
				{(int)EStateType.CharacterCondition_Intimate, 0},
				{(int)EStateType.CharacterCondition_Greedy, 0},
				{(int)EStateType.CharacterCondition_Unconscious, 0},
				{(int)EStateType.CharacterCondition_Drunk, 0},
				{(int)EStateType.CharacterCondition_Frightened, 0},
				{(int)EStateType.CharacterCondition_SplinterBombBleeding, 0},
				{(int)EStateType.CharacterCondition_Fleeing, 0},
				{(int)EStateType.CharacterCondition_Distracted, 0}
			};
			m_killedEnemyCountByKillType = new BBDictionary<int, int>();
			m_notorietyCounters = new BBDictionary<int, int>
			{
				{(int)EAlertLevel.Anonymous, 0},
				{(int)EAlertLevel.Alerted, 0},
				{(int)EAlertLevel.Exposed, 0}
			};
			m_skillUsage = new BBDictionary<string, SkillUsageStats>();
			m_NpcStatistics = new BBDictionary<int, NpcStatistics>();

			// The capacity argument only reserves space. The loop below adds the actual zero
			// entries that make indices valid.
			m_AchievementCounters = new BBList<ulong>(AchievementsManager.AchievementCounterCount);
			m_AchievementCountersPrevious = new BBList<ulong>(AchievementsManager.AchievementCounterCount);

			m_SucceededChallenges = new BBList<int>();

			m_ExternallyCountedNpcStatSkillIndices = new BBSimpleList<int>(capacity: 0);

			m_KillObjectives = new BBSimpleList<ObjectiveKill>(capacity: 0);
			m_KillTypeObjectives = new BBSimpleList<ObjectiveKillEnemyType>(capacity: 0);
			m_AssassinatedEnemyIds = new BBSimpleList<EntityId>(capacity: 0);

			for (var i = 0; i < AchievementsManager.AchievementCounterCount; ++i)
			{
				m_AchievementCounters.Add(0uL);
				m_AchievementCountersPrevious.Add(0uL);
			}

			m_SucceededChallengesAccess = new ReadOnlyCollection<int>(m_SucceededChallenges);
		}

		public void IncreaseLostCaptivesCount()
		{
			++LostCaptivesCount;
		}

		public void IncreaseSuccessfullyParried()
		{
			++SuccessfullyParried;
		}

		public void IncreaseSwitchedTarget()
		{
			++SwitchedTarget;
		}

		public void IncreaseSuccessfullHirelingAttack()
		{
			++SuccessfullHirelingAttacks;
		}

		public void IncreaseCriticalHitCount()
		{
			++CriticalHitCount;
			IncreaseAchievementCounter(ECounterType.CriticalHits, 1uL);
		}

		/// <summary>
		/// Raises the current ground streak and keeps the peak. For example, 5 increases, a reset,
		/// then 3 increases leave GroundTurnCount at 3 and MaxGroundTurnCount at 5.
		/// </summary>
		public void IncreaseGroundTurnCount()
		{
			++GroundTurnCount;
			MaxGroundTurnCount = Math.Max(val1: MaxGroundTurnCount, val2: GroundTurnCount);
		}

		public void ResetGroundTurnCount()
		{
			GroundTurnCount = 0;
		}

		public void IncreaseEnterGroundCount()
		{
			++EnterGroundCount;
			IncreaseAchievementCounter(ECounterType.EnteredGround, 1uL);
		}

		public void IncreaseEnterRooftopCount()
		{
			++EnterRoofCount;
			IncreaseAchievementCounter(ECounterType.EnteredRoofs, 1uL);
		}
		
		public void IncreaseFledCounter()
		{
			++FledCount;
			IncreaseAchievementCounter(ECounterType.FleesFromCombat, 1uL);
		}

		public void IncreaseFlushedPigeons()
		{
			FlushedPigeonsCount++;
			IncreaseAchievementCounter(ECounterType.FlushedPigeons, 1uL);
		}

		public void IncreaseTreasureChestsOpenedInMission()
		{
			++TreasureChestsOpenedInMission;
		}

		/// <summary>
		/// Adds the whole amount at once to both the mission value and the LockPicksUsed
		/// achievement counter.
		/// </summary>
		public void IncreaseConsumedLockPicks(int _amount)
		{
			ConsumedLockPicks += _amount;
			IncreaseAchievementCounter(ECounterType.LockPicksUsed, (ulong)_amount);
		}

		public void IncreaseReviveCount(bool _paidWithCurrency = true)
		{
			if (!_paidWithCurrency)
			{
				++ReviveWithAdColonyCount;
			}

			IncreaseAchievementCounter(ECounterType.ReviveCount, 1uL);
		}

		/// <summary>
		/// Doctor healings are counted only as a hotspot use. IncreaseUsedHotspotCount raises
		/// UsedDoctorSpots for it.
		/// </summary>
		public void IncreaseDoctorHealings()
		{
			IncreaseUsedHotspotCount(EHotspot.EHotspot_Doctor);
		}

		/// <summary>
		/// Counts a use of one of the externally counted skills against an NPC type, in that NPC's
		/// per-skill statistics. The count happens only when the check passes, that is, when the
		/// skill's base index is in m_ExternallyCountedNpcStatSkillIndices. Entries are created on
		/// first use.
		/// </summary>
		public void IncreaseSkillUsageOnNpcTargetCounter(Assets.Scripts.Mission.Utilities.Enum<SkillTypes> _skillType, NpcType _npcType)
		{
			var skillName = _skillType.Name;
			if (Assets.Scripts.Engine.Helpers.Verify(m_ExternallyCountedNpcStatSkillIndices.Contains(Helpers.GetDefinition(_skillType).BaseSkillType.Index)))
			{
				var npcIntId = _npcType.GameID.Guid;
				NpcStatistics npcStats;
				if (!m_NpcStatistics.TryGetValue(key: npcIntId, value: out npcStats))
				{
					npcStats = new NpcStatistics(_npcType.GameID);
					m_NpcStatistics[npcIntId] = npcStats;
				}

				SkillUsageStats usageStats;
				if (!npcStats.SkillUsage.TryGetValue(key: skillName, value: out usageStats))
				{
					usageStats = new SkillUsageStats(Helpers.GetDefinition(_skillType));
					npcStats.SkillUsage[skillName] = usageStats;
				}

				++usageStats.UsageCounter;
			}
		}

		/// <summary>
		/// Turns are tenths of a second, so the achievement counter gains one per ten turns. For
		/// example, 25 turns raise it at turns 10 and 20, for 2 seconds, matching the integer
		/// division by ten in ToProtobuf.
		/// </summary>
		public void IncreaseCausedSplinterBombBleedingTurnCount()
		{
			++CausedSplinterBombBleedingTurnCount;
			if (CausedSplinterBombBleedingTurnCount % 10 == 0)
			{
				IncreaseAchievementCounter(ECounterType.BleedingSplinterBombSeconds, 1);
			}
		}

		public void IncreaseTracedBySeekersTurnCount()
		{
			++TracedBySeekersTurnCount;
			if (TracedBySeekersTurnCount % 10 == 0)
			{
				IncreaseAchievementCounter(ECounterType.SecondsTracedBySeekers, 1);
			}
		}

		/// <summary>
		/// Always raises the hotspot's local counter. Only some hotspots also feed achievement
		/// counters: a haystack raises two, chests none, and hotspots without a case, such as
		/// courtesans or the stalking zone, only the local count.
		/// </summary>
		public void IncreaseUsedHotspotCount(EHotspot _hotspot)
		{
			++m_hotspotCounters[(int)_hotspot];
			switch (_hotspot)
			{
				case EHotspot.EHotspot_Bench:
					IncreaseAchievementCounter(ECounterType.UsedHidingSpots, 1);
					break;
				case EHotspot.EHotspot_Haystack:
					IncreaseAchievementCounter(ECounterType.HidingsInHaystacks, 1);
					IncreaseAchievementCounter(ECounterType.UsedHidingSpots, 1);
					break;
				case EHotspot.EHotspot_RooftopGarden:
					IncreaseAchievementCounter(ECounterType.UsedHidingSpots, 1);
					break;
				case EHotspot.EHotspot_Chests:
					break;
				case EHotspot.EHotspot_Doctor:
					IncreaseAchievementCounter(ECounterType.UsedDoctorSpots, 1);
					break;
			}
		}

		public void IncreaseEnemiesShreddedCount()
		{
			++EnemiesShreddedCount;
			IncreaseAchievementCounter(ECounterType.EnemiesShredded, 1);
		}

		/// <summary>
		/// Same ten-turns-per-second rule as the bleeding counter. The achievement counter gains 1
		/// on every tenth frightened turn.
		/// </summary>
		public void IncreaseFrightenedTurnCount()
		{
			++FrightenedTurnCount;
			if (FrightenedTurnCount % 10 == 0)
			{
				IncreaseAchievementCounter(ECounterType.FrightenedTimeInSeconds, 1);
			}
		}

		/// <summary>
		/// Mission nodes whose achievement has no counter type map to null and are ignored.
		/// </summary>
		public void OnMissionNodeActivated(MissionAchievementEntry _node)
		{
			var achievementOrdinal = AchievementsManager.ToCounterType(_node.Data.Achievement);
			if (achievementOrdinal != null)
			{
				IncreaseAchievementCounter(achievementOrdinal.Value, 1uL);
			}
		}

		/// <summary>
		/// Keeps challenge ids unique, so adding one twice leaves a single entry.
		/// </summary>
		public void AddSucceededChallenge(int _id)
		{
			if (SucceededChallenges.Contains(_id))
			{
				return;
			}

			m_SucceededChallenges.Add(_id);
		}

		public void RemoveSucceededChallenge(int _id)
		{
			m_SucceededChallenges.Remove(_id);
		}

		public void ClearSucceededChallenges()
		{
			m_SucceededChallenges.Clear();
		}

		public override int Priority
		{
			get { return (int)LogicConstants.ComponentPriorities.MissionResult; }
		}

		/// <summary>
		/// A kill objective first claims earlier assassinations whose enemy id equals a target's
		/// FormerEntityId, then joins the search list for later kills. The loop runs backwards so
		/// RemoveAt does not shift entries still to be visited, and i1 gives the lambda its own
		/// copy of the index.
		/// </summary>
		public void RegisterObjective(IObjectiveBase _objective)
		{
			var killObjective = _objective as ObjectiveKill;
			if (killObjective != null)
			{
				this.m_KillObjectives.Add(killObjective);
				for (var i = this.m_AssassinatedEnemyIds.Count - 1; i >= 0; --i)
				{
					var i1 = i;
					if (killObjective.Targets.Any(x => ((IMissionSpawnEntity)x).FormerEntityId == this.m_AssassinatedEnemyIds[i1]))
					{
						this.IncreaseAssassinatedMissionTargets();
						this.m_AssassinatedEnemyIds.RemoveAt(i);
					}
				}
			}
			else
			{
				// Kill-type objectives marked ForbidToKill are not tracked, so killing that type
				// is never credited as an assassinated mission target.
				var killTypeObjective = _objective as ObjectiveKillEnemyType;
				if (killTypeObjective != null && !killTypeObjective.Data.ForbidToKill)
				{
					this.m_KillTypeObjectives.Add(killTypeObjective);
				}
			}
		}

		/// <summary>
		/// Registered objectives stay in the lists until Reset runs with _onActivated false, which
		/// OnUnregistered does.
		/// </summary>
		public void UnregisterObjective(IObjectiveBase _objective)
		{
		}

		public void RegisterRegularDamageDealt(float _damage)
		{
			RegularDamageDealtSum += _damage;
			++RegularDamageDealtCount;
		}

		/// <summary>
		/// Builds the server result from the current counters. Turn-based values become seconds by
		/// integer division by ten, and per-hotspot and per-skill durations use a 0.1 factor with
		/// truncation.
		/// </summary>
		public AcierProtocol.MissionResult ToProtobuf()
		{
			var mission = new AcierProtocol.MissionResult();
			// Halo missions send a result with every field at its default.
			if (m_omitCounting)
			{
				return mission;
			}

			mission.assassinationCount = AssassinationCount;
			mission.combatCount = CombatCount;
			mission.enemiesKilledInCombatCount = EnemiesKilledInCombatCount;
			mission.enterGroundCount = EnterGroundCount;
			mission.enterRoofCount = EnterRoofCount;
			mission.fledCount = FledCount;
			mission.killedEnemyCount = EnemiesKilledCount;
			mission.lowestBaseHealth = this.LowestBaseHealth;
			mission.lowestBaseHealthMax = this.LowestBaseHealthMax;
			mission.usedHidingSpotCount = UsedHidingSpotCount;
			mission.usedSkillsCount = UsedSkillsCount;
			
			// extensions
			mission.enemiesFledCount = EnemiesFledCount;
			mission.airAssassinationCount = GetKilledEnemyCount(EKillType.AssassinationAir);
			mission.killsWhileGrabbingMoney = GetKilledEnemyCount(EStateType.CharacterCondition_Greedy);
			mission.killsWhileKnockedDown = GetKilledEnemyCount(EStateType.CharacterCondition_Knockdowned);
			mission.killsOutOfSmokeBombCover = GetKilledEnemyCount(EStateType.CharacterCondition_SmokeBombed);
			mission.killsBySkills = KilledEnemiesBySkillCount;
			mission.enemiesKilledOnRooftops = EnemiesOnRooftopsKilledCount;
			mission.enemiesKilledWith5PercentHealth = EnemiesKilledWithLowPlayerHealthCount;
			mission.enemiesKilledWithCombo = EnemiesKilledWithCombo;
			mission.enemiesKilledByBomb = EnemiesKilledWithBomb;
			mission.diesInMission = PlayerDeathsCount;
			mission.enemiesKilledWithin10Minutes = EnemiesKilledWithin10MinutesCount;
			mission.rooftopGardenAssassinationCount = GetKilledEnemyCount(EKillType.AssassinationRooftopGarden);
			mission.sentCourtesansCount = SentCourtesanGroupsCount;
			mission.succeededChallengeIds = mission.succeededChallengeIds.AddRange(SucceededChallenges);
			mission.dieByYourOwnBombCount = PlayerDiedByOwnBombCount;
			// Rounds playtime seconds to the nearest whole number for non-negative values. For
			// example, 12.6 gives 13 and 12.4 gives 12.
			mission.duration = (int)(Playtime + 0.5f);
			mission.failReasonID = this.FailMissionID;
			mission.failReasonLocaID = this.FailMissionLocaID;
			mission.killsFromCivilianCover = this.KilledEnemiesFromCivilianCoverCount;
			mission.flushedPigeons = this.FlushedPigeonsCount;
			mission.bleedingSplinterBombSeconds = CausedSplinterBombBleedingTurnCount / 10;
			mission.successfullyParried = this.SuccessfullyParried;
			mission.switchedTarget = this.SwitchedTarget;
			mission.successfullHirelingAttacks = this.SuccessfullHirelingAttacks;
			mission.lockPickUsed = this.ConsumedLockPicks;
			mission.enemiesShredded = this.EnemiesShreddedCount;
			mission.frightenedTimeInSeconds = FrightenedTurnCount / 10;
			mission.enemiesKilledByBomb = this.EnemiesKilledWithBomb;
			mission.criticalHits = this.CriticalHitCount;
			mission.crowsKilled = CrowsKilledCount;
			mission.secondsTracedBySeekers = TracedBySeekersTurnCount / 10;
			mission.maxSecondsOnGround = this.MaxGroundTurnCount / 10;
			// Counts enemies still alive that are not about to die.
			for (var p = 0; p < LogicMain.EntityManager.EnemyCharacterCount; ++p)
			{
				if (!CharacterHelper.GetDeadOrAboutToDie(LogicMain.EntityManager.GetEnemyCharacter(p)))
				{
					++mission.enemiesRemaining;
				}
			}

			mission.reviveCountOnClient = ReviveWithAdColonyCount;
			mission.assassinatedMissionTargets = this.AssassinatedMissionTargets;
			mission.messagesDeliveredInMission = MessagesDeliveredInMission;
			mission.treasureChestsOpenedInMission = TreasureChestsOpenedInMission;

			mission.performanceTrack = new PerformanceTrack();
			mission.performanceTrack.deviceModelName = QualitySettingsHelper.GetDeviceIdentifier();
			mission.performanceTrack.deviceInfoTrack = DeviceManager.CreateTrackingDeviceInfo();
			mission.performanceTrack.appInfoTrack = DeviceManager.CreateTrackingAppInfo();

			// Adds the asset bundle quality to the environment name, plus a downscaling marker,
			// when startup quality settings exist. Otherwise the plain level name is used.
			string qualityContext = string.Empty;
			if (Main.Instance.Startup != null && Main.Instance.Startup.QualitySettings != null)
			{
				var qualitySettings = Main.Instance.Startup.QualitySettings;
				qualityContext = "_" + qualitySettings.assetBundleQuality.ToString();
				if (qualitySettings.downScaling)
				{
					qualityContext += "_downscaled";
				}
			}

			mission.performanceTrack.environmentName = Application.loadedLevelName + qualityContext;
			// Frame times are clamped to at least 1 before inverting, which caps the result at
			// 1000. A smoothed frame time of 20 gives 1/20*1000 = 50 fps. The minimum fps comes
			// from the maximum frame time and the other way round.
			mission.performanceTrack.maxFps = 1.0f / Mathf.Max(1.0f, Main.Instance.PerformanceTracker.MinSmoothedFrameTime) * 1000.0f;
			mission.performanceTrack.minFps = 1.0f / Mathf.Max(1.0f, Main.Instance.PerformanceTracker.MaxSmoothedFrameTime) * 1000.0f;
			mission.performanceTrack.avgFps = 1.0f / Mathf.Max(1.0f, Main.Instance.PerformanceTracker.AvgSmoothedFrameTime) * 1000.0f;

			foreach (var ownPair in m_NpcStatistics)
			{
				AcierProtocol.MissionResult.NpcStats protobufPair = new AcierProtocol.MissionResult.NpcStats();
				protobufPair.npcTypeGameIdHash = ownPair.Key;
				protobufPair.killCount = ownPair.Value.KillCount;

				// Sized by the key count and filled by stepping the values enumerator once per
				// index, so each skill entry of this NPC type gets one slot.
				var protobufSkillSet = new AcierProtocol.MissionResult.NpcStats.SkillUsageStats[ownPair.Value.SkillUsage.Keys.Count];
				var ownSkillSetEnum = ownPair.Value.SkillUsage.Values.GetEnumerator();
				for (int i = 0; i < ownPair.Value.SkillUsage.Values.Count; ++i)
				{
					ownSkillSetEnum.MoveNext();
					SkillUsageStats ownSkillUsageStats = ownSkillSetEnum.Current;

					protobufSkillSet[i] = new AcierProtocol.MissionResult.NpcStats.SkillUsageStats() {num = ownSkillUsageStats.UsageCounter, ruleGuidHash = ownSkillUsageStats.RuleGuid};
				}

				protobufPair.skillUsageStats = protobufSkillSet;

				mission.npcStats = mission.npcStats.Add(protobufPair);
			}

			// One entry per EAlertLevel value. GetNotoriety reads through the indexer, so every
			// enum value needs a seeded key in m_notorietyCounters.
			var notorietyValues = Enum.GetValues(typeof(EAlertLevel));
			var notorietyStats = new AcierProtocol.MissionResult.NotorietyStats[notorietyValues.Length];
			for (var m = 0; m < notorietyValues.Length; ++m)
			{
				var level = (EAlertLevel)notorietyValues.GetValue(m);
				notorietyStats[m] = new AcierProtocol.MissionResult.NotorietyStats()
				{
					level = level,
					num = GetNotoriety(level)
				};
			}

			mission.notorietyStats = notorietyStats;

			// One entry per EHotspot value, named by the enum name. A duration of 37 turns becomes
			// (int)3.7 = 3 seconds.
			var hotspotValues = Enum.GetValues(typeof(EHotspot));
			var hotspotStats = new AcierProtocol.MissionResult.HotspotStats[hotspotValues.Length];
			for (var m = 0; m < hotspotValues.Length; ++m)
			{
				var hotspot = (EHotspot)hotspotValues.GetValue(m);
				hotspotStats[m] = new AcierProtocol.MissionResult.HotspotStats()
				{
					hotspotName = hotspot.ToString(),
					num = GetUsedHotspotCount(hotspot),
					duration = (int)(GetHotspotDuration(hotspot) * 0.1f)
				};
			}

			mission.hotspotStats = hotspotStats;

			// Per-skill usage across the mission, with the turn duration truncated to whole
			// seconds like the hotspot durations.
			var skillStats = new AcierProtocol.MissionResult.SkillStats[this.m_skillUsage.Keys.Count];
			var x = 0;
			foreach (var pair in this.m_skillUsage)
			{
				var skillStat = new AcierProtocol.MissionResult.SkillStats();
				skillStats[x++] = skillStat;
				skillStat.ruleGuidHash = pair.Value.RuleGuid;
				skillStat.num = pair.Value.UsageCounter;
				skillStat.duration = (int)(pair.Value.UsageTurnDuration * 0.1f);
			}

			mission.skillStats = skillStats;

			return mission;
		}

		/// <summary>
		/// Maps a hiding object to its hotspot and limit type, matching on runtime type in the
		/// order written. For objects that are not tracked it returns false, with Bench and Hiding
		/// as filler values that callers ignore.
		/// </summary>
		public static bool ConvertTrackedHotspotType(InteractableObject _interactObject, out EHotspot _hotspotType, out ELimitType _limitType)
		{
			if (_interactObject is Haystack)
			{
				_hotspotType = EHotspot.EHotspot_Haystack;
				_limitType = ELimitType.HotspotHaystack;
				return true;
			}

			if (_interactObject is Bench)
			{
				_hotspotType = EHotspot.EHotspot_Bench;
				_limitType = ELimitType.HotspotBench;
				return true;
			}

			if (_interactObject is RooftopGarden)
			{
				_hotspotType = EHotspot.EHotspot_RooftopGarden;
				_limitType = ELimitType.HotspotRooftopGarden;
				return true;
			}

			if (_interactObject is Pigeonry)
			{
				_hotspotType = EHotspot.EHotspot_PigeonCoup;
				_limitType = ELimitType.HotspotPigeonCoup;
				return true;
			}

			_hotspotType = EHotspot.EHotspot_Bench;
			_limitType = ELimitType.Hiding;
			return false;
		}

		/// <summary>
		/// Only courtesan and passive hiding patrols are tracked hotspots. Other patrol types
		/// return false with the same filler outputs as the object overload.
		/// </summary>
		public static bool ConvertTrackedHotspotType(EPatrolType _patrolType, out EHotspot _hotspotType, out ELimitType _limitType)
		{
			switch (_patrolType)
			{
				case EPatrolType.Courtesan:
				{
					_limitType = ELimitType.HotspotCourtesans;
					_hotspotType = EHotspot.EHotspot_Courtesans;
					return true;
				}
				case EPatrolType.HidingPassive:
				{
					_hotspotType = EHotspot.EHotspot_CivilianCover;
					_limitType = ELimitType.HotspotCivilianCover;
					return true;
				}
			}

			_hotspotType = EHotspot.EHotspot_Bench;
			_limitType = ELimitType.Hiding;
			return false;
		}

		/// <summary>
		/// Asks each active objective of the current phase that monitors this limit type. It
		/// returns true only when an objective both prevents failing on increase and would fail if
		/// the count rose by one. With no such objective the result is false.
		/// </summary>
		public static bool WillHidingLimitFailOnIncrease(ELimitType _limitType)
		{
			var objectives = SolraDor.Utils.Singleton<MissionManager>.Instance.Phase.MissionObjectives;
			for (int i = 0, count = objectives.Count; i < count; ++i)
			{
				var objective = objectives[i];

				if (objective.IsActive)
				{
					var hidingBehaviour = objective as IMonitoredHidingBehaviour;
					if ((hidingBehaviour != null) && hidingBehaviour.MonitorsLimitType(_limitType))
					{
						if (hidingBehaviour.PreventFailingOnIncrease && hidingBehaviour.WillFailOnIncrease(1))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		public int GetNotoriety(EAlertLevel _level)
		{
			return m_notorietyCounters[(int)_level];
		}

		/// <summary>
		/// The name must form a valid skill type, and that skill must have been started this
		/// mission. Otherwise the result is 0.
		/// </summary>
		public int GetSkillUsageCount(string _skillName)
		{
			var skillIndex = new Assets.Scripts.Mission.Utilities.Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>(_skillName);
			SkillUsageStats usageStats;
			if (skillIndex.IsValid && m_skillUsage.TryGetValue(_skillName, out usageStats))
			{
				return usageStats.UsageCounter;
			}

			return 0;
		}

		public int GetSkillUsageTurnDuration(string _skillName)
		{
			var skillIndex = new Assets.Scripts.Mission.Utilities.Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>(_skillName);
			SkillUsageStats usageStats;
			if (skillIndex.IsValid && m_skillUsage.TryGetValue(_skillName, out usageStats))
			{
				return usageStats.UsageTurnDuration;
			}

			return 0;
		}

		/// <summary>
		/// Reads the per-NPC statistics keyed by the NPC definition's GameID Guid. It returns 0
		/// when either that NPC type or that skill has no entry. Unlike the single-argument
		/// overload, the skill name is not validated.
		/// </summary>
		public int GetSkillUsageCount(string _skillName, NpcType _targetNpcType)
		{
			NpcStatistics npcStats;
			SkillUsageStats usageStats;
			if (m_NpcStatistics.TryGetValue(key: _targetNpcType.Definition.GameID.Guid, value: out npcStats)
			    && npcStats.SkillUsage.TryGetValue(key: _skillName, value: out usageStats))
			{
				return usageStats.UsageCounter;
			}

			return 0;
		}

		public int GetUsedHotspotCount(EHotspot _hotspot)
		{
			return m_hotspotCounters[(int)_hotspot];
		}

		public int GetHotspotDuration(EHotspot _hotspot)
		{
			var hotspotDuration = 0;
			m_hotspotTurnDuration.TryGetValue((int)_hotspot, out hotspotDuration);
			return hotspotDuration;
		}

		public int GetKilledEnemyCount(EStateType _charCondition)
		{
			var killedEnemies = 0;
			m_killedEnemyCountByCondition.TryGetValue((int)_charCondition, out killedEnemies);
			return killedEnemies;
		}

		public int GetKilledEnemyCount(EKillType _primaryKillType)
		{
			int killedCount = 0;
			m_killedEnemyCountByKillType.TryGetValue((int)_primaryKillType, out killedCount);
			return killedCount;
		}

		/// <summary>
		/// Fills the externally counted skill list only while it is empty, so a second registration
		/// does not add duplicates. It then clears succeeded challenges.
		/// </summary>
		public override void OnRegistered()
		{
			base.OnRegistered();
			IsActive = true;

			if (m_ExternallyCountedNpcStatSkillIndices.Count == 0)
			{
				m_ExternallyCountedNpcStatSkillIndices.AddRange(new []
				                                                  {
					                                                  new Assets.Scripts.Mission.Utilities.Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>("Pickpocketing_01").Index, // Skill_Pickpocketing_01
					                                                  new Assets.Scripts.Mission.Utilities.Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>("Lossy_Dreams_Approaching").Index, // SkillLossyDreamsApproaching
					                                                  new Assets.Scripts.Mission.Utilities.Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>("Greed_01").Index // Skill_Greed_01                                           
				                                                  });
			}
			
			EarlyReset();
		}

		/// <summary>
		/// Per-turn bookkeeping: tracks the lowest health, adds one turn to at most one hotspot
		/// duration and advances playtime by a tenth of a second per turn.
		/// </summary>
		public override void DoTurnUpdate(int _deltaTurns)
		{
			base.DoTurnUpdate(_deltaTurns);

			// The player's stats may not have been initialized on turn 1.
			if (LogicMain.CurrentTurn > 1)
			{
				var lowestHealth = LogicMain.PlayerEntity.EntityStats.Get_float(EStatType.Character_Conflict_Health);
				LowestBaseHealth = Math.Min(val1: LowestBaseHealth, val2: lowestHealth);

				var lowestHealthMax = LogicMain.PlayerEntity.EntityStats.Get_float(EStatType.Character_Conflict_ActualMaxHealth);
				LowestBaseHealthMax = Math.Min(val1: LowestBaseHealthMax, val2: lowestHealthMax);
			}

			// The else-if chain gives each turn to the first matching hiding state only, so
			// overlapping states are never counted twice.
			if (PlayerHelper.IsInHaystack)
			{
				++this.m_hotspotTurnDuration[(int)EHotspot.EHotspot_Haystack];
			}
			else if (PlayerHelper.IsOnBench)
			{
				++this.m_hotspotTurnDuration[(int)EHotspot.EHotspot_Bench];
				// The bench rest achievement gains 1 per ten bench turns. For example, 30 turns on
				// a bench give 3.
				if (this.m_hotspotTurnDuration[(int)EHotspot.EHotspot_Bench] % 10 == 0)
				{
					IncreaseAchievementCounter(ECounterType.RestOnBenchSeconds, 1);
				}
			}
			else if (PlayerHelper.IsInRooftopGarden)
			{
				++this.m_hotspotTurnDuration[(int)EHotspot.EHotspot_RooftopGarden];
			}
			else if (PlayerHelper.IsHidingInCourtesans)
			{
				++this.m_hotspotTurnDuration[(int)EHotspot.EHotspot_Courtesans];
			}
			else if (PlayerHelper.IsHidingInPatrol)
			{
				++this.m_hotspotTurnDuration[(int)EHotspot.EHotspot_CivilianCover];
			}
			else if (PlayerHelper.IsStalking)
			{
				++this.m_hotspotTurnDuration[(int)EHotspot.EHotspot_StalkingZone];
			}

			// Each turn is a tenth of a second. For example, a delta of 3 adds 0.3 to Playtime.
			Playtime += _deltaTurns * 0.1f;
		}

		/// <summary>
		/// Subscribes to the player's skill events, the four player state machines and five message
		/// types. These are the same ones OnUnregistered removes.
		/// </summary>
		public override void OnActivate()
		{
			base.OnActivate();

			LogicMain.PlayerEntity.Skills.OnSkillEvent += OnSkillEvent;

			var playerMachines = LogicMain.PlayerEntity.PlayerCharacterStateMachines;
			playerMachines.PlayerMain.StateChanged += PlayerMainOnStateChanged;
			playerMachines.PlayerAlertLevel.StateChanged += PlayerAlertLevelOnStateChanged;
			playerMachines.CharacterVitality.StateChanged += PlayerVitalityOnStateChanged;
			playerMachines.PlayerStalkingZone.StateChanged += PlayerStalkingZoneOnStateChanged;

			Messenger.Instance.AddListener<StateChangedMessage<CharacterInteraction>>(OnCharacterInteractionStateChanged);
			Messenger.Instance.AddListener<StateChangedMessage<ObjectInteraction>>(OnObjectInteractionStateChanged);
			Messenger.Instance.AddListener<StateChangedMessage<PatrolSeduce>>(OnPatrolSeduceStateChanged);
			Messenger.Instance.AddListener<StateChangedMessage<CharacterCondition>>(OnCharConditionStateChanged);
			Messenger.Instance.AddListener<NPCKillEvent>(OnNpcKilled);

			// Passing true keeps objectives registered before activation and any pending
			// assassinated ids. The Halo flag is set after this call because Reset clears
			// m_omitCounting.
			Reset(true);
			
			Singleton<StateManager>.Instance.AchievementsManager.OnMissionLoaded();

			m_omitCounting = Main.Instance.SceneLoader.CurrentMissionDescription.ObjectiveType == AcierProtocol.EObjectiveType.Halo;
		}

		/// <summary>
		/// Unsubscribes the same handlers OnActivate added. Reset(false) then also clears the
		/// objective lists and stored assassination ids.
		/// </summary>
		public override void OnUnregistered()
		{
			base.OnUnregistered();

			LogicMain.PlayerEntity.Skills.OnSkillEvent -= OnSkillEvent;

			var playerMachines = LogicMain.PlayerEntity.PlayerCharacterStateMachines;
			playerMachines.PlayerMain.StateChanged -= PlayerMainOnStateChanged;
			playerMachines.PlayerAlertLevel.StateChanged -= PlayerAlertLevelOnStateChanged;
			playerMachines.CharacterVitality.StateChanged -= PlayerVitalityOnStateChanged;
			playerMachines.PlayerStalkingZone.StateChanged -= PlayerStalkingZoneOnStateChanged;

			Messenger.Instance.RemoveListener<StateChangedMessage<CharacterInteraction>>(OnCharacterInteractionStateChanged);
			Messenger.Instance.RemoveListener<StateChangedMessage<ObjectInteraction>>(OnObjectInteractionStateChanged);
			Messenger.Instance.RemoveListener<StateChangedMessage<PatrolSeduce>>(OnPatrolSeduceStateChanged);
			Messenger.Instance.RemoveListener<StateChangedMessage<CharacterCondition>>(OnCharConditionStateChanged);
			Messenger.Instance.RemoveListener<NPCKillEvent>(OnNpcKilled);

			EarlyReset();
			Reset(false);
		}

		public void ResetHealthStats()
		{
			LowestBaseHealth = float.MaxValue;
			LowestBaseHealthMax = float.MaxValue;
		}

		public void ResetConsumedItems()
		{
			ConsumedLockPicks = 0;
		}

		/// <summary>
		/// Every kill message raises the total and kill achievements, even when the entity is not
		/// an EnemyCharacter. Only enemies get the detailed per-type, per-flag and per-condition
		/// statistics below.
		/// </summary>
		private void OnNpcKilled(NPCKillEvent _message)
		{
			++EnemiesKilledCount;
			IncreaseAchievementCounter(ECounterType.Kills, 1uL);
			
			// Kills made while LogicMain.CurrentTime is below 600 also count toward the ten-minute
			// kill statistic.
			if (LogicMain.CurrentTime < 600f)
			{
				++EnemiesKilledWithin10MinutesCount;
				IncreaseAchievementCounter(ECounterType.KillingSpree10Minutes, 1uL);
			}

			var enemy = _message.LogicEntity as EnemyCharacter;
			if (enemy != null)
			{
				var npcIntId = enemy.NpcDefinition.Definition.GameID.Guid;
				NpcStatistics npcStats;
				if (!this.m_NpcStatistics.TryGetValue(key: npcIntId, value: out npcStats))
				{
					npcStats = new NpcStatistics(enemy.NpcDefinition.Definition.GameID);
					this.m_NpcStatistics[npcIntId] = npcStats;
				}

				npcStats.KillCount++;

				if (enemy.NpcDefinition.Definition.HumanoidGameID == SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.HumanoidCrowleaderGuid)
				{
					IncreaseCrowsKilledCount();
				}

				// The kill type flags are read from the victim's stats. Checks written with != 0
				// accept any bit of a mask, while checks written with == need every bit of it.
				var killType = (EKillType)enemy.EntityStats.Get_int(EStatType.Character_Conflict_KillTypeFlags);
				var primaryKillType = killType & EKillType.Primary;
				var killedEnemiesCount = 0;
				m_killedEnemyCountByKillType.TryGetValue((int)primaryKillType, out killedEnemiesCount);
				killedEnemiesCount++;
				m_killedEnemyCountByKillType[(int)primaryKillType] = killedEnemiesCount;

				if ((killType & EKillType.AssassinationRooftopGarden) != 0)
				{
					IncreaseAchievementCounter(ECounterType.EnemyDragsIntoRoofgarden, 1);
				}

				if ((killType & EKillType.Skill) == EKillType.Skill)
				{
					IncreaseEnemiesKilledBySkillCount();
				}

				if ((killType & EKillType.Bomb) == EKillType.Bomb)
				{
					IncreaseEnemiesKilledWithBomb();
				}

				if ((killType & EKillType.Assassination) != 0)
				{
					++AssassinationCount;
					IncreaseAchievementCounter(ECounterType.AssassinationKills, 1);

					// Credits a mission target at most once per kill. Kill objectives are searched
					// first, by current or former entity id. Kill-type objectives are searched
					// only when i reached the end of that list without a break. When both searches
					// fail, the id is stored for objectives that register later.
					int i = 0;
					for (; i < m_KillObjectives.Count; ++i)
					{
						var killObjective = m_KillObjectives[i];
						if (killObjective.Targets.Any(x =>
						                              {
							                              var y = (IMissionSpawnEntity)x;
							                              return y.EntityID == enemy.Id || y.FormerEntityId == enemy.Id;
						                              }))
						{
							this.IncreaseAssassinatedMissionTargets();
							break;
						}
					}

					if (i == m_KillObjectives.Count)
					{
						for (i = 0; i < m_KillTypeObjectives.Count; ++i)
						{
							var killTypeObjective = m_KillTypeObjectives[i];
							if (killTypeObjective.NpcType == enemy.NpcDefinition.Definition.Type)
							{
								this.IncreaseAssassinatedMissionTargets();
								break;
							}
						}

						if (i == m_KillTypeObjectives.Count)
						{
							this.m_AssassinatedEnemyIds.Add(enemy.Id);
						}
					}

					// Counts a kill from civilian cover when the player was hiding in a patrol,
					// and no more than 7 units from the target, when the assassination target was
					// set.
					if (LogicMain.PlayerEntity.PlayerCharacterStateMachines.AssassinApproachingTarget.PlayerMainStateOnSetTarget == EStateType.PlayerMain_HidingInPatrol
						&& LogicMain.PlayerEntity.PlayerCharacterStateMachines.AssassinApproachingTarget.TargetDistanceOnSetTarget <= 7f)
					{
						IncreeaseKilledEnemiesFromCivilianCoverCount();
					}
				}

				if ((killType & EKillType.AssassinationAir) == EKillType.AssassinationAir)
				{
					IncreaseAchievementCounter(ECounterType.AirAssassinationKills, 1);
				}

				if ((killType & EKillType.Combat) == EKillType.Combat)
				{
					++EnemiesKilledInCombatCount;
				}

				if ((killType & EKillType.Token) == EKillType.Token)
				{
					IncreaseEnemiesKilledWithCombo();
				}

				NavMeshHit navMeshHit;
				// Samples the navmesh within 0.5 units of the victim. The kill counts as a rooftop
				// kill only when the hit's mask contains every roof surface bit.
				if (NavMesh.SamplePosition(enemy.Position, out navMeshHit, 0.5f, NavMeshLayers.WalkableLayerMaskPreset) 
					&& (navMeshHit.mask & NavMeshLayers.RoofSurfaceLayerMask) == NavMeshLayers.RoofSurfaceLayerMask)
				{
					IncreaseEnemiesOnRooftopsKilled();
				}

				// Records the victim's condition at death. A condition without a seeded key gets
				// one here, starting from 0.
				var conditionState = enemy.EnemyCharacterStateMachines.CharacterCondition.GetCondition(EStateType.Invalid, false, true).State;
				int killedEnemiesCountByCondition = 0;
				m_killedEnemyCountByCondition.TryGetValue((int)conditionState, out killedEnemiesCountByCondition);
				killedEnemiesCountByCondition++;
				m_killedEnemyCountByCondition[(int)conditionState] = killedEnemiesCountByCondition;

				switch (conditionState)
				{
					case EStateType.CharacterCondition_Greedy:
						IncreaseAchievementCounter(ECounterType.KillsWhileGrabingMoney, 1);
						break;
					case EStateType.CharacterCondition_Knockdowned:
						IncreaseAchievementCounter(ECounterType.KillsWhileKnockedDown, 1);
						break;
					case EStateType.CharacterCondition_SmokeBombed:
						IncreaseAchievementCounter(ECounterType.KillsOutOfSmokeBombCover, 1);
						break;
				}

				// Uses base health as the divisor. For example, 4 of 100 gives 0.04 and counts,
				// while 5 of 100 does not. Zero health is excluded by the > 0 test.
				var stats = LogicMain.PlayerEntity.PlayerStats;
				float health = stats.Get_float(EStatType.Character_Conflict_Health);
				float maxHealth = stats.Get_float(EStatType.Character_Conflict_BaseHealth);

				float healthPercent = health / maxHealth;
				if (healthPercent > 0f && healthPercent < 0.05f)
				{
					IncreaseEnemiesKilledWithLowPlayerHealth();
				}
			}
		}

		private void OnCharacterInteractionStateChanged(StateChangedMessage<CharacterInteraction> _message)
		{
			if (_message.To == EStateType.CharacterInteraction_OfferAccepted)
			{
				var interactionNpc = _message.StateMachine.Entity;
				if (interactionNpc.NpcDefinition.Definition.InteractionType == Definitions.NpcData.NpcDefinition.ENpcInteractionType.Merchant)
				{
				}
			}
		}

		/// <summary>
		/// Runs when an entrance-category object becomes disabled. Chest and Elevated subcategories
		/// both count as chest hotspot uses, and pigeon coops count as their own hotspot.
		/// </summary>
		private void OnObjectInteractionStateChanged(StateChangedMessage<ObjectInteraction> _message)
		{
			if (_message.To == EStateType.Object_Disabled)
			{
				var targetObject = _message.StateMachine.Entity;
				if (targetObject.InteractableObjectDefinition.Definition.Category == EObjectCategory.Entrance)
				{
					switch (targetObject.InteractableObjectDefinition.Definition.SubCategory)
					{
						case EObjectSubCategory.Chest:
							this.IncreaseUsedHotspotCount(EHotspot.EHotspot_Chests);
							break;
						case EObjectSubCategory.PigeonCoup:
							this.IncreaseUsedHotspotCount(EHotspot.EHotspot_PigeonCoup);
							break;
						case EObjectSubCategory.Elevated:
							this.IncreaseUsedHotspotCount(EHotspot.EHotspot_Chests);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Each courtesan group that starts approaching counts as one sent group.
		/// </summary>
		private void OnPatrolSeduceStateChanged(StateChangedMessage<PatrolSeduce> _message)
		{
			if (_message.To == EStateType.PatrolSeduce_Approaching)
			{
				IncreaseSentCourtesanGroupsCount();
			}
		}

		/// <summary>
		/// Counts each enemy condition change into fleeing, both in the mission and in the
		/// achievements.
		/// </summary>
		private void OnCharConditionStateChanged(StateChangedMessage<CharacterCondition> _message)
		{
			if (_message.To == EStateType.CharacterCondition_Fleeing)
			{
				IncreaseEnemiesFledCounter();
			}
		}

		/// <summary>
		/// On start, counts the skill mission-wide and, for skills not counted externally that have
		/// a target NPC type, also per NPC type. On abort or end, adds the turn duration and
		/// converts it to whole seconds for duration achievements.
		/// </summary>
		private void OnSkillEvent(SkillEvent _message)
		{
			var skillDefinition = Helpers.GetDefinition(_message.SkillType);
			var skillName = skillDefinition.BaseSkillType.Name;

			if (_message.SubType == ESkillEventType.ActivityStart)
			{
				// Passes when every activation bit of the skill lies inside the Slots mask, and
				// also when ActivationType is zero. Only those activations count as used skills.
				if ((skillDefinition.ActivationType & ESkillActivationType.Slots) == skillDefinition.ActivationType)
				{
					++UsedSkillsCount;
					IncreaseAchievementCounter(ECounterType.UsedSkills, 1);
				}

				SkillUsageStats usageStats;
				if (!m_skillUsage.TryGetValue(skillName, out usageStats))
				{
					usageStats = new SkillUsageStats(skillDefinition);
					m_skillUsage[skillName] = usageStats;
				}

				++usageStats.UsageCounter;

				if (!m_ExternallyCountedNpcStatSkillIndices.Contains(skillDefinition.BaseSkillType.Index) && _message.TargetNpcType != null)
				{
					var npcIntId = _message.TargetNpcType.GameID.Guid;
					NpcStatistics npcStats;
					if (!m_NpcStatistics.TryGetValue(key: npcIntId, value: out npcStats))
					{
						npcStats = new NpcStatistics(_message.TargetNpcType.GameID);
						m_NpcStatistics[npcIntId] = npcStats;
					}

					if (!npcStats.SkillUsage.TryGetValue(key: skillName, value: out usageStats))
					{
						usageStats = new SkillUsageStats(skillDefinition);
						npcStats.SkillUsage[skillName] = usageStats;
					}

					++usageStats.UsageCounter;
				}

				switch (skillName)
				{
					case "Smoke_Bomb_01":
						IncreaseAchievementCounter(ECounterType.UsedSmokeBombs, 1);
						break;
					case "Call_Hireling":
						IncreaseAchievementCounter(ECounterType.NumHirelingsUsed, 1);
						break;
				}
			}
			else if (_message.SubType == ESkillEventType.Abort || _message.SubType == ESkillEventType.ActivityEnd)
			{
				if (_message.TurnDuration > 0)
				{
					SkillUsageStats usageStats;
					if (!m_skillUsage.TryGetValue(skillName, out usageStats))
					{
						usageStats = new SkillUsageStats(skillDefinition);
						m_skillUsage[skillName] = usageStats;
					}

					usageStats.UsageTurnDuration += _message.TurnDuration;

					// Truncated to whole seconds. For example, 25 turns give 2.
					var fUsageTurnDuration = (ulong)(_message.TurnDuration * 0.1f);

					switch (skillName)
					{
						case "Disguise_01":
							IncreaseAchievementCounter(ECounterType.DisguiseTimeInSeconds, fUsageTurnDuration);
							break;
						case "Eagle_Vision":
							IncreaseAchievementCounter(ECounterType.EagleVisionUsageInSeconds, fUsageTurnDuration);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Counts each entry into an alert level. Reset also calls this directly with the current
		/// state, so the starting level counts once.
		/// </summary>
		private void PlayerAlertLevelOnStateChanged(IStateMachine _stateMachine, EStateType _from, EStateType _to)
		{
			switch (_to)
			{
				case EStateType.CharacterAlertLevel_Alerted:
					IncreaseNotorietyCounter(EAlertLevel.Alerted);
					break;
				case EStateType.CharacterAlertLevel_Anonymous:
					IncreaseNotorietyCounter(EAlertLevel.Anonymous);
					break;
				case EStateType.CharacterAlertLevel_Exposed:
					IncreaseNotorietyCounter(EAlertLevel.Exposed);
					break;
			}
		}

		/// <summary>
		/// A death counts as death by the player's own bomb only when both the Skill and Suicide
		/// bits are set in the player's kill type flags.
		/// </summary>
		private void PlayerVitalityOnStateChanged(IStateMachine _stateMachine, EStateType _from, EStateType _to)
		{
			switch (_to)
			{
				case EStateType.Character_Dead:
					IncreasePlayerDeathsCount();
					var killType = (EKillType)_stateMachine.EntityBase.EntityStats.Get_int(EStatType.Character_Conflict_KillTypeFlags);
					if ((killType & (EKillType.Skill | EKillType.Suicide)) == (EKillType.Skill | EKillType.Suicide))
					{
						IncreasePlayerDiedByOwnBombCount();
					}
					break;
			}
		}

		/// <summary>
		/// Entering the stalking zone counts both as a hiding spot use and as a stalking zone
		/// hotspot use.
		/// </summary>
		private void PlayerStalkingZoneOnStateChanged(IStateMachine _stateMachine, EStateType _from, EStateType _to)
		{
			switch (_to)
			{
				case EStateType.PlayerStalkingZone_Stalking:
					++UsedHidingSpotCount;
					IncreaseUsedHotspotCount(EHotspot.EHotspot_StalkingZone);
					break;
			}
		}

		/// <summary>
		/// Counts hiding starts for tracked hotspots only, and only when the payload is not flagged
		/// to exit. Mission-type NPC interactions count as delivered messages, and entering combat
		/// counts one combat.
		/// </summary>
		private void PlayerMainOnStateChanged(IStateMachine _stateMachine, EStateType _from, EStateType _to)
		{
			switch (_to)
			{
				case EStateType.PlayerMain_HidingInObject:
					var hidingInObjectPayload = _stateMachine.GetPayload<HidingInObjectPayload>(_to);
					if (!hidingInObjectPayload.ShouldExit)
					{
						var hidingObject = hidingInObjectPayload.EntityId.GetEntity<InteractableObject>();
						EHotspot hotspotType;
						ELimitType limitType;
						if (ConvertTrackedHotspotType(hidingObject, out hotspotType, out limitType))
						{
							++UsedHidingSpotCount;
							IncreaseUsedHotspotCount(hotspotType);
						}
					}

					break;

				case EStateType.PlayerMain_HidingInPatrol:
					var hidingInPatrolPayload = _stateMachine.GetPayload<HidingInPatrolPayload>(_to);
					if (!hidingInPatrolPayload.ShouldExit)
					{
						var hidingPatrol = hidingInPatrolPayload.PatrolId.GetEntity<Entities.Patrol>();
						var patrolType = hidingPatrol.PatrolDefinition.Definition.Type;
						EHotspot hotspotType;
						ELimitType limitType;
						if (ConvertTrackedHotspotType(patrolType, out hotspotType, out limitType))
						{
							++UsedHidingSpotCount;
							IncreaseUsedHotspotCount(hotspotType);
						}
					}

					break;

				case EStateType.PlayerMain_NpcInteraction:
					var interactionNpc = _stateMachine.GetPayload<InteractingWithEntityPayload>(_to).EntityId.GetEntity<InteractionCharacter>();

					if (interactionNpc.NpcDefinition.Definition.InteractionType == Definitions.NpcData.NpcDefinition.ENpcInteractionType.Merchant)
					{
					}
					else if (interactionNpc.NpcDefinition.Definition.InteractionType == Definitions.NpcData.NpcDefinition.ENpcInteractionType.Mission)
					{
						IncreaseMessagesDeliveredInMission();
					}

					break;

				case EStateType.PlayerMain_ObjectInteraction:
					var interactedObject = _stateMachine.GetPayload<InteractingWithEntityPayload>(_to).EntityId.GetEntity<InteractableObject>();
					if (interactedObject.InteractableObjectDefinition.Definition.Category == EObjectCategory.Entrance)
					{
					}

					break;

				case EStateType.CombatCharacterMain_Combat:
					IncreaseCombatCounter();

					break;
			}
		}

		/// <summary>
		/// Ordinals beyond the counter list are ignored. The counter always grows, but the
		/// achievements manager is asked only outside Halo missions. The previous list is updated
		/// afterwards, so during the check it still holds the old value of the changed counter.
		/// </summary>
		private void IncreaseAchievementCounter(ECounterType _counterType, ulong _increase)
		{
			var counterOrdinal = (int)_counterType;
			if (counterOrdinal < m_AchievementCounters.Count)
			{
				m_AchievementCounters[counterOrdinal] += _increase;
				if (!m_omitCounting)
				{
					Singleton<StateManager>.Instance.AchievementsManager.CheckIngameAchievements(_counterType, m_AchievementCounters, m_AchievementCountersPrevious);
				}

				m_AchievementCountersPrevious[counterOrdinal] = m_AchievementCounters[counterOrdinal];
			}
		}

		/// <summary>
		/// Clears only the succeeded challenges. It runs on registration and on unregistration,
		/// while Reset does not touch challenges.
		/// </summary>
		private void EarlyReset()
		{
			m_SucceededChallenges.Clear();
		}

		/// <summary>
		/// Sets all mission statistics back to their starting values. The _onActivated flag decides
		/// whether the objective lists and stored assassination ids survive. Achievement counters
		/// are reloaded only when a profile exists; otherwise they keep their values.
		/// </summary>
		private void Reset(bool _onActivated)
		{
			AssassinationCount = 0;
			CombatCount = 0;
			EnemiesKilledInCombatCount = 0;
			GroundTurnCount = 0;
			MaxGroundTurnCount = 0;
			EnterGroundCount = 0;
			EnterRoofCount = 0;
			FledCount = 0;
			EnemiesFledCount = 0;
			EnemiesKilledCount = 0;
			EnemiesKilledWithin10MinutesCount = 0;
			EnemiesShreddedCount = 0;
			FrightenedTurnCount = 0;
			CriticalHitCount = 0;
			CrowsKilledCount = 0;
			CausedSplinterBombBleedingTurnCount = 0;
			TracedBySeekersTurnCount = 0;
			UsedHidingSpotCount = 0;
			SentCourtesanGroupsCount = 0;
			UsedSkillsCount = 0;
			KilledEnemiesBySkillCount = 0;
			EnemiesOnRooftopsKilledCount = 0;
			KilledEnemiesFromCivilianCoverCount = 0;
			EnemiesKilledWithLowPlayerHealthCount = 0;
			EnemiesKilledWithCombo = 0;
			EnemiesKilledWithBomb = 0;
			PlayerDeathsCount = 0;
			PlayerDiedByOwnBombCount = 0;
			LostCaptivesCount = 0;
			SuccessfullyParried = 0;
			SwitchedTarget = 0;
			SuccessfullHirelingAttacks = 0;
			FlushedPigeonsCount = 0;
			Playtime = 0;
			RegularDamageDealtSum = 0;
			RegularDamageDealtCount = 0;
			FailMissionID = 0;
			FailMissionLocaID = 0;
			TreasureChestsOpenedInMission = 0;
			MessagesDeliveredInMission = 0;
			AssassinatedMissionTargets = 0;
			ReviveWithAdColonyCount = 0;
			m_omitCounting = false;

			// Health minimums restart at float.MaxValue so the next turn reading becomes the
			// minimum.
			ResetHealthStats();

			m_skillUsage.Clear();

			// Keys are copied to a list first because changing a dictionary's values while
			// enumerating its keys collection is not allowed for the standard dictionary types.
			foreach (var key in m_notorietyCounters.Keys.ToList())
			{
				m_notorietyCounters[key] = 0;
			}

			PlayerAlertLevelOnStateChanged(LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerAlertLevel, EStateType.Invalid, LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerAlertLevel.CurrentStateType);

			foreach (var key in m_hotspotCounters.Keys.ToList())
			{
				m_hotspotCounters[key] = 0;
			}

			foreach (var key in m_hotspotTurnDuration.Keys.ToList())
			{
				m_hotspotTurnDuration[key] = 0;
			}

			foreach (var key in m_killedEnemyCountByCondition.Keys.ToList())
			{
				m_killedEnemyCountByCondition[key] = 0;
			}

			m_killedEnemyCountByKillType.Clear();
			m_NpcStatistics.Clear();

			if (!_onActivated)
			{
				this.m_KillObjectives.Clear();
				this.m_KillTypeObjectives.Clear();
				this.m_AssassinatedEnemyIds.Clear();
			}

			if (Singleton<StateManager>.Instance.ProfileManager.Profile != null)
			{
				for (int i = 0; i < m_AchievementCounters.Count; ++i)
				{
					m_AchievementCounters[i] = 0uL;
					m_AchievementCountersPrevious[i] = 0uL;
				}

				// -> any count based achievement that uses a CounterType below currently sums up
				// the increases in this component with the values from the servers profile entry,
				// so we reinitialize with the servers profile values
				foreach (var counter_i in Singleton<StateManager>.Instance.ProfileManager.Profile.counters.counters)
				{
					int i = (int)counter_i.ECounterTypeOrdinal;

					if (i < m_AchievementCounters.Count)
					{
						m_AchievementCounters[i] = (ulong)counter_i.num;
						m_AchievementCountersPrevious[i] = (ulong)counter_i.num;
					}
				}
			}
		}

		/// <summary>
		/// Each of the private helpers below raises one mission counter and, where one exists, the
		/// matching achievement counter.
		/// </summary>
		private void IncreaseEnemiesFledCounter()
		{
			++EnemiesFledCount;
			IncreaseAchievementCounter(ECounterType.EnemyFleesFromCombat, 1);
		}

		private void IncreaseEnemiesKilledBySkillCount()
		{
			++KilledEnemiesBySkillCount;
			IncreaseAchievementCounter(ECounterType.KillsBySkills, 1);
		}

		private void IncreaseEnemiesOnRooftopsKilled()
		{
			++EnemiesOnRooftopsKilledCount;
			IncreaseAchievementCounter(ECounterType.KillsOnRooftops, 1);
		}

		private void IncreeaseKilledEnemiesFromCivilianCoverCount()
		{
			++KilledEnemiesFromCivilianCoverCount;
			IncreaseAchievementCounter(ECounterType.KillsOutOfCivilianCover, 1);
		}

		private void IncreaseEnemiesKilledWithLowPlayerHealth()
		{
			++EnemiesKilledWithLowPlayerHealthCount;
			IncreaseAchievementCounter(ECounterType.KillsWith5PercentageHealth, 1);
		}

		private void IncreaseEnemiesKilledWithCombo()
		{
			++EnemiesKilledWithCombo;
			IncreaseAchievementCounter(ECounterType.KillTokenComboKills, 1);
		}

		private void IncreaseEnemiesKilledWithBomb()
		{
			++EnemiesKilledWithBomb;
			IncreaseAchievementCounter(ECounterType.EnemiesKilledByBomb, 1);
		}

		private void IncreaseCrowsKilledCount()
		{
			++CrowsKilledCount;
			IncreaseAchievementCounter(ECounterType.CrowsKilled, 1);
		}

		private void IncreasePlayerDeathsCount()
		{
			++PlayerDeathsCount;
			IncreaseAchievementCounter(ECounterType.DiesInMissions, 1);
		}

		private void IncreasePlayerDiedByOwnBombCount()
		{
			++PlayerDiedByOwnBombCount;
			IncreaseAchievementCounter(ECounterType.DieByYourOwnBomb, 1);
		}

		private void IncreaseSentCourtesanGroupsCount()
		{
			++SentCourtesanGroupsCount;
			IncreaseAchievementCounter(ECounterType.Sendcourtesans, 1);
		}

		private void IncreaseCombatCounter()
		{
			++CombatCount;
			IncreaseAchievementCounter(ECounterType.Combats, 1);
		}

		private void IncreaseNotorietyCounter(EAlertLevel _level)
		{
			++m_notorietyCounters[(int)_level];
		}

		private void IncreaseMessagesDeliveredInMission()
		{
			++MessagesDeliveredInMission;
		}

		private void IncreaseAssassinatedMissionTargets()
		{
			++AssassinatedMissionTargets;
		}

		/// <summary>
		/// Usage record for one skill. UsageCounter counts activity starts, UsageTurnDuration sums
		/// the turns from abort and end events, and RuleGuid is exported as the rule hash.
		/// </summary>
		private class SkillUsageStats
		{
			public readonly string SkillName;
			public readonly int SkillGuid;
			public readonly int RuleGuid;
			public int UsageCounter;
			public int UsageTurnDuration;

			public SkillUsageStats(Assets.Scripts.Mission.Definitions.SkillData.ISkillDefinition _definition)
			{
				SkillName = _definition.Type.Name;
				SkillGuid = _definition.GameID.Guid;
				RuleGuid = _definition.RuleDefinition.GameID.Guid;
			}
		}

		/// <summary>
		/// Statistics for one NPC type. OnNpcKilled raises KillCount, and SkillUsage holds
		/// per-skill counts keyed by skill name.
		/// </summary>
		private class NpcStatistics
		{
			public readonly SharedBaseLib.Core.BBDictionary<string, SkillUsageStats> SkillUsage = new SharedBaseLib.Core.BBDictionary<string, SkillUsageStats>();

			public NpcStatistics(global::Database.GameID _gameId)
			{
				NpcTypeId = _gameId;
			}

			public int KillCount { get; set; }

			public global::Database.GameID NpcTypeId { get; private set; }
		}
	}
}
