using System.Collections.Generic;

namespace Assets.Scripts.Mission.Logic.Stats
{
	/// <summary>
	/// Every stat type with its metadata and template. The order of EStatType matters: the stats
	/// of a group lie between its __Start_* and __End_* markers, and the marker names give the
	/// category (Immutable, Mutable, Computed) of every stat inside them.
	/// </summary>
	public class StatTypes
	{
		/// <summary>
		/// Values are also array and list indexes through (int) casts, so inserting or moving a
		/// member shifts every later index. Count must stay last because it sizes those arrays.
		/// </summary>
		public enum EStatType
		{
			/// <summary>
			/// Value 0 and outside every group, so its category is Invalid and its template null. A
			/// default EStatType reads as Invalid.
			/// </summary>
			Invalid,
			__Start_Mutable_Entity,
			Entity_DisplayNameFallback,
			Entity_DisplayNameLocaKey,
			Entity_FadeDuration,
			Entity_FadeMode,
			Entity_MapIconType,
			__End_Mutable_Entity,
			__Start_Immutable_Character,
			Character_DefaultProjectileSpawnOffset,
			Character_DetectionCastOffset,
			Character_DisplayNameLocaKeys,
			Character_PortraitDisplayNameLocaKeys,
			Character_Rules,
			Character_Skills,
			__End_Immutable_Character,
			__Start_Mutable_Character,
			Character_BirthTurn,
			Character_DeathTurn,
			Character_PortraitDisplayNameLocaKey,
			__End_Mutable_Character,
			/// <summary>
			/// An empty group: End - Start is 1, so a StatsRange over it is empty.
			/// </summary>
			__Start_Computed_Character,
			__End_Computed_Character,
			__Start_Computed_CharacterCondition,
			Character_Condition_IsConfused,
			Character_Condition_IsFleeing,
			Character_Condition_IsGreedy,
			Character_Condition_IsJackBoxed,
			Character_Condition_IsKnockdowned,
			Character_Condition_IsLuredBySweetMusic,
			Character_Condition_IsSanded,
			Character_Condition_IsSeduced,
			Character_Condition_IsSmokeBombed,
			Character_Condition_IsStickyBombPaniced,
			Character_Condition_IsStunned,
			Character_Condition_IsThreateningVictim,
			__End_Computed_CharacterCondition,
			__Start_Immutable_CharacterConflict,
			Character_Conflict_ArmourDamageReductionOverride,
			Character_Conflict_ArmourPiercingFlatOverride,
			Character_Conflict_BaseArmourRating,
			Character_Conflict_BaseAttackWarningDuration,
			Character_Conflict_BaseCourage,
			Character_Conflict_BaseCriticalMultiplier,
			Character_Conflict_BaseEvasion,
			Character_Conflict_BaseHealth,
			Character_Conflict_BasePrecision,
			Character_Conflict_BaseRangedChargingDuration,
			Character_Conflict_BaseRangedChargingResetDuration,
			Character_Conflict_BaseRangedFirstShotDuration,
			Character_Conflict_BaseRangedWeaponDamage,
			Character_Conflict_BaseSchedulerCooldown,
			Character_Conflict_BaseSchedulerPriorityInitial,
			Character_Conflict_BaseSchedulerPriorityMultiplier,
			Character_Conflict_BaseStrength,
			Character_Conflict_BaseWeaponDamage,
			Character_Conflict_BaseWeaponDeflect,
			Character_Conflict_CriticalChanceOverride,
			Character_Conflict_DodgeChanceOverride,
			Character_Conflict_FeintOverride,
			Character_Conflict_MinStrikeDamage,
			Character_Conflict_StrengthDamageOverride,
			Character_Conflict_StrengthDamageReductionOverride,
			__End_Immutable_CharacterConflict,
			__Start_Mutable_CharacterConflict,
			Character_Conflict_AboutToDie,
			Character_Conflict_CurrentDamageFlags,
			Character_Conflict_CurrentSourceCharacter,
			Character_Conflict_CurrentTargetCharacter,
			Character_Conflict_Health,
			Character_Conflict_KillTypeFlags,
			__End_Mutable_CharacterConflict,
			__Start_Computed_CharacterConflict,
			Character_Conflict_ActualArmourRating,
			Character_Conflict_ActualCourage,
			Character_Conflict_ActualCriticalMultiplier,
			Character_Conflict_ActualDamageMultiplier,
			Character_Conflict_ActualEvasion,
			Character_Conflict_ActualMaxHealth,
			Character_Conflict_ActualPrecision,
			Character_Conflict_ActualRangedlWeaponDamage,
			Character_Conflict_ActualStrength,
			Character_Conflict_ActualWeaponDamage,
			Character_Conflict_ActualWeaponDeflect,
			Character_Conflict_ArmourDamageReduction,
			Character_Conflict_ArmourPiercingFactor,
			Character_Conflict_ArmourPiercingFlat,
			Character_Conflict_AttackChance,
			Character_Conflict_BleedingDamage,
			Character_Conflict_BleedingDamageRelative,
			Character_Conflict_CriticalChance,
			Character_Conflict_CriticalDamageBonus,
			Character_Conflict_DodgeChance,
			Character_Conflict_FastFingersStrikeCount,
			Character_Conflict_Feint,
			Character_Conflict_GunpowderDamageBonusFactor,
			Character_Conflict_InitAnonymousBonus,
			Character_Conflict_InitAnonymousDamageMultiplier,
			Character_Conflict_PiercingStrikeCount,
			Character_Conflict_PiercingSurpriseArmourFactor,
			Character_Conflict_PrecisionFactorShredded,
			Character_Conflict_SkillDamageBonusFactor,
			Character_Conflict_WasPickpocketed,
			__End_Computed_CharacterConflict,
			__Start_Mutable_CharacterConspicuous,
			Character_Conspicuous_Notoriety,
			__End_Mutable_CharacterConspicuous,
			__Start_Computed_CharacterConspicuous,
			Character_Conspicuous_NotorietyIncreaseDelay,
			__End_Computed_CharacterConspicuous,
			__Start_Immutable_CharacterDetection,
			CharacterDetection_CloseRangeAudioDistance,
			CharacterDetection_CloseRangeDistanceStalking,
			CharacterDetection_CloseRangeFactorCombat,
			CharacterDetection_CloseRangeFactorStalking,
			CharacterDetection_CloseRangeFactorStealthAssassination,
			CharacterDetection_CloseRangeFactorStrikingAssassination,
			CharacterDetection_DetectionAngles,
			CharacterDetection_DetectionAnglesVertical,
			CharacterDetection_DetectionDistances,
			CharacterDetection_MomentOfChaosTime,
			CharacterDetection_NotoritiesContinuous,
			CharacterDetection_NotoritiesInteractions,
			CharacterDetection_StayAlarmedMinTime,
			__End_Immutable_CharacterDetection,
			__Start_Computed_CharacterDetection,
			Character_Detection_CloseRangeEnterTurn,
			Character_Detection_DeltaAngle,
			Character_Detection_DeltaAngleVertical,
			Character_Detection_Distance,
			Character_Detection_NormalRangeEnterTurn,
			Character_Detection_Range,
			__End_Computed_CharacterDetection,
			__Start_Mutable_MissionCharacter,
			MissionCharacter_CurrentNotoriety,
			MissionCharacter_FleeOnTransgression,
			MissionCharacter_FleePosition,
			MissionCharacter_MaxNotoriety,
			__End_Mutable_MissionCharacter,
			__Start_Immutable_Npc,
			Npc_BehaviorTreePath,
			Npc_CanDoParcour,
			Npc_CombatBehaviorTreePath,
			Npc_FleeSpeed,
			Npc_IgnoreCoins,
			Npc_InteractionIcon,
			Npc_InteractionType,
			Npc_RunSpeedOverwrite,
			__End_Immutable_Npc,
			__Start_Mutable_Npc,
			Npc_AnimatorNpcId,
			Npc_DidSeeBombExplosion,
			Npc_FleeSourcePosition,
			Npc_PatrolId,
			__End_Mutable_Npc,
			__Start_Immutable_Enemy,
			Enemy_HidingSpotInspectionDistance,
			Enemy_HidingSpotInspectionMask,
			Enemy_PickpocketingCoins,
			Enemy_ThreatLevel,
			__End_Immutable_Enemy,
			__Start_Mutable_Enemy,
			Enemy_IsDisguised,
			__End_Mutable_Enemy,
			__Start_Computed_Enemy,
			Enemy_AttackDelayFactor,
			Enemy_FearsomeFactor,
			Enemy_Silenced,
			__End_Computed_Enemy,
			__Start_Immutable_Player,
			Player_BaseFearsomeFactor,
			Player_BaseIncognito,
			Player_Invincible,
			Player_ItemPower,
			Player_KillTokenRequiredForKill,
			Player_Level,
			Player_StalkingZoneEnterDurationSecBase,
			Player_StalkingZoneEnterDurationSecOffset,
			__End_Immutable_Player,
			__Start_Mutable_Player,
			Player_ClimbingHitCount,
			Player_KillTokenCount,
			Player_KillTokenDecayClock,
			Player_KillTokenModeActive,
			Player_LastFallingHeight,
			Player_LastTurnKillTokenFromBleeding,
			Player_MovementPrevented,
			Player_MovementPreventedException,
			Player_ProtectedFromDeath,
			Player_SprintInHighProfileOverride,
			Player_TotalDamage,
			__End_Mutable_Player,
			__Start_Computed_Player,
			Player_ActualFearsomeFactor,
			Player_ActualIncognito,
			Player_AwareEnemies,
			Player_ChasingEnemies,
			Player_ClosestEnemyDistance,
			Player_ClosestEnemyDistanceSqr,
			Player_ClosestEnemyThreateningOrNormal,
			Player_Disguise,
			Player_DoubleIdentityActive,
			Player_EagleVision,
			Player_EnemyEscapeKillTokenChance,
			Player_EnemyPushDelay,
			Player_EnemyWaitAfterStareDuration,
			Player_FallingDamageReductionFactor,
			Player_GlitchHidingSpots,
			Player_Invulnerable,
			Player_IsHiding,
			Player_IsInRestrictedArea,
			Player_NotorietyDecreaseDelay,
			Player_NotorietyDecreaseInterval,
			Player_NotorietyInterval,
			Player_StealthModifier,
			Player_WasJustRevived,
			__End_Computed_Player,
			__Start_Immutable_Patrol,
			Patrol_FormationType,
			Patrol_InteractionReason,
			Patrol_MaxCount,
			Patrol_MaxExtend,
			Patrol_MaxRandomDeviation,
			__End_Immutable_Patrol,
			__Start_Mutable_Patrol,
			Patrol_Enabled,
			__End_Mutable_Patrol,
			__Start_Mutable_Interaction,
			Interaction_IsRelevant,
			Interaction_Triggered,
			__End_Mutable_Interaction,
			__Start_Mutable_Projectile,
			Projectile_Delay,
			Projectile_FlightType,
			Projectile_SourcePosition,
			Projectile_Speed,
			Projectile_TargetDodges,
			Projectile_TargetId,
			Projectile_TriggerDelay,
			Projectile_TriggerRadius,
			__End_Mutable_Projectile,
			__Start_Mutable_StaticObject,
			__End_Mutable_StaticObject,
			__Start_Immutable_Game,
			Game_BowArrowSpeed,
			Game_CrowdFleeAfterStrikingAssasinationExtensionTime,
			Game_CrowdFleeDefaultExtensionTime,
			Game_CrowdFleeDistance,
			Game_CrowdFleeFromBombExplosionMinTime,
			Game_DefaultDaggerSpeed,
			Game_EnemyChaseSpeedFactor,
			Game_EnemyFleeFromCombatDistance,
			Game_EnemyFleeFromCombatDuration,
			Game_EnemyFleeFromCombatViralDistance,
			Game_EnemyFleeFromCombatViralDuration,
			Game_EnemySearchSweepAngle,
			Game_EnemyWalkFromCombatDuration,
			Game_KillMoveDeflectDamageMultiplier,
			Game_MaxNotorietyDecreaseInterval,
			Game_MaxNotorietyInterval,
			Game_MaxPushDelay,
			Game_MaxWaitAfterStareDuration,
			Game_MinNotorietyDecreaseInterval,
			Game_MinNotorietyInterval,
			Game_NotorietyDecreaseDelay,
			Game_NotoritiesContinuous,
			Game_NpcFleeFromCaptureMinTime,
			Game_SlopeNotorietyDecreaseInterval,
			Game_SlopeNotorietyInterval,
			__End_Immutable_Game,
			__Start_Mutable_Game,
			Game_MaxDetectionRange,
			Game_RecentlyKilledEnemyCount,
			Game_RecentlyKilledEnemyTurn,
			__End_Mutable_Game,
			__Start_Computed_Game,
			__End_Computed_Game,
			__Start_Immutable_MapGenerator,
			MapGenerator_Age,
			MapGenerator_MapWeight,
			MapGenerator_UnlockLevel,
			__End_Immutable_MapGenerator,
			__Start_Immutable_Rule,
			Rule_AnonymousDamageMultiplier,
			Rule_ApproachMaxDistance,
			Rule_ApproachMinDistance,
			Rule_ApproachMinHeight,
			Rule_ApproachStartDistance,
			Rule_ApproachStartHeight,
			Rule_ArmorPiercingFlatBonus,
			Rule_ArmourDamageReductionBonus,
			Rule_ArmourRatingBonus,
			Rule_ArmourRatingBonusDuration,
			Rule_ArmourRatingFactor,
			Rule_AssassinClassType,
			Rule_AttractionRange,
			Rule_BleedAmount,
			Rule_BleedAmountRelative,
			Rule_BleedDuration,
			Rule_BleedInterval,
			Rule_BlindedDuration,
			Rule_ChanceFactor,
			Rule_ConfusedDuration,
			Rule_CriticalChanceBonus,
			Rule_CriticalDamageBonus,
			Rule_CriticalEyeDuration,
			Rule_CriticalMultiplierBonus,
			Rule_CriticalMultiplierFactor,
			Rule_Damage,
			Rule_DamageFactor,
			Rule_DodgeChanceBonus,
			Rule_DurationFactor,
			Rule_EffectRadius,
			Rule_EvasionBonus,
			Rule_EvasionFactor,
			Rule_FallingDamageReductionFactor,
			Rule_FastFingersStrikeCount,
			Rule_FearsomeFactor,
			Rule_FearsomeFactorBonus,
			Rule_FearsomeFactorFactor,
			Rule_FeintBonus,
			Rule_FrightenedAttackDelayFactor,
			Rule_FrightenedDuration,
			Rule_FrightenedFearsomeFactor,
			Rule_FxGuid,
			Rule_GlitchHidingSpots,
			Rule_GreedyAttractionRadius,
			Rule_GreedyDuration,
			Rule_GunpowderDamageBonusFactor,
			Rule_HirelingLevelFactor_1,
			Rule_HirelingLevelFactor_2,
			Rule_HirelingLevelFactor_3,
			Rule_HirelingLevelFactor_4,
			Rule_IncognitoBonus,
			Rule_IncognitoBonusDuration,
			Rule_IncognitoFactor,
			Rule_InitAnonymousDamageMultiplierBonus,
			Rule_ItemModWeight,
			Rule_JackBoxStartDelay,
			Rule_KillTokenChance,
			Rule_KnockdownChance,
			Rule_KnockdownDuration,
			Rule_MaxHealthBonus,
			Rule_MaxHealthFactor,
			Rule_NotorietyDecrease,
			Rule_NotorietyIncreaseDelay,
			Rule_ParameterFactor,
			Rule_PickpocketingChance,
			Rule_PickpocketingFactor,
			Rule_PiercingStrikeCount,
			Rule_PiercingSurpriseArmourFactor,
			Rule_PrecisionBonus,
			Rule_PrecisionFactor,
			Rule_PrecisionFactorBonus,
			Rule_ProjectileDelay,
			Rule_ProjectileSpeed,
			Rule_ProjectileTriggerDelay,
			Rule_ProjectileTriggerRadius,
			Rule_RetrieveHealthChance,
			Rule_RetrieveHealthRelative,
			Rule_ShreddedDuration,
			Rule_ShreddedFactor,
			Rule_SilencedDuration,
			Rule_SkillCooldownDuration,
			Rule_SkillCooldownRelativeDurationReduction,
			Rule_SkillDamageFactor,
			Rule_SkillDuration,
			Rule_StealthModifierBonus,
			Rule_StrengthBonus,
			Rule_StrengthFactor,
			Rule_StunDuration,
			Rule_SweetMusicDuration,
			Rule_SweetMusicHidingSpots,
			Rule_ThrowAngle,
			Rule_ThrowRange,
			Rule_ThrowTargets,
			Rule_WeaponDamageBonus,
			Rule_WeaponDamageDeflectBonus,
			Rule_WeaponDamageFactor,
			__End_Immutable_Rule,
			/// <summary>
			/// Not a stat. Every scan stops before it, so it has no slot in the arrays.
			/// </summary>
			Count
		}

		/// <summary>
		/// Member names must match the category word in the marker names exactly. Enum.Parse is
		/// case-sensitive here and throws on an unknown word, which makes the static constructor
		/// fail.
		/// </summary>
		public enum EStatCategory
		{
			Invalid,
			Immutable,
			Mutable,
			Computed
		}

		/// <summary>
		/// Only Rule_ stats get a unit other than Invalid; see UnitFromName.
		/// </summary>
		public enum EStatUnit
		{
			Invalid,
			Chance,
			Factor,
			FactorBonus,
			Turns
		}

		/// <summary>
		/// Explicit is 0, the array default, so every stat missing from s_TurnwiseStats is
		/// Explicit.
		/// </summary>
		public enum EStatUpdateType
		{
			Explicit,
			Framewise,
			Turnwise
		}

		/// <summary>
		/// Start and End are markers and excluded: the range holds Start+1..End-1. The default
		/// range (Invalid, Invalid) is empty.
		/// </summary>
		public struct StatsRange
		{
			public readonly EStatType Start;
			public readonly EStatType End;

			public StatsRange(EStatType _start, EStatType _end)
			{
				Start = _start;
				End = _end;
			}

			/// <summary>
			/// An inverted range, with End before Start, is also empty. Example:
			/// (__Start_Mutable_Enemy, __End_Mutable_Enemy) differ by 2 and hold one stat,
			/// Enemy_IsDisguised.
			/// </summary>
			public bool IsEmpty
			{
				get { return (End - Start) <= 1; }
			}

			public bool Contains(EStatType _type)
			{
				// Both bounds are exclusive, so a range never contains its own markers.
				return (_type > Start) && (_type < End);
			}
		}

		/// <summary>
		/// These lists pick the value wrapper in CreateTemplate. A stat in none of them becomes a
		/// float, and a stat in several takes the first list checked there. Stats handled by the
		/// switch in CreateTemplate ignore the lists.
		/// </summary>
		private static readonly EStatType[] s_IntStats =
		{
			EStatType.Entity_DisplayNameLocaKey, EStatType.Character_BirthTurn, EStatType.Character_DeathTurn,
			EStatType.Character_PortraitDisplayNameLocaKey, EStatType.Character_Condition_IsConfused,
			EStatType.Character_Condition_IsFleeing, EStatType.Character_Condition_IsGreedy,
			EStatType.Character_Condition_IsJackBoxed, EStatType.Character_Condition_IsKnockdowned,
			EStatType.Character_Condition_IsLuredBySweetMusic, EStatType.Character_Condition_IsSanded,
			EStatType.Character_Condition_IsSeduced, EStatType.Character_Condition_IsSmokeBombed,
			EStatType.Character_Condition_IsStickyBombPaniced, EStatType.Character_Condition_IsStunned,
			EStatType.Character_Condition_IsThreateningVictim, EStatType.Character_Conflict_CurrentDamageFlags,
			EStatType.Character_Conflict_KillTypeFlags, EStatType.Character_Conflict_FastFingersStrikeCount,
			EStatType.Character_Conflict_PiercingStrikeCount, EStatType.Character_Detection_CloseRangeEnterTurn,
			EStatType.Character_Detection_NormalRangeEnterTurn, EStatType.Character_Detection_Range,
			EStatType.Npc_InteractionIcon, EStatType.Npc_InteractionType, EStatType.Npc_AnimatorNpcId,
			EStatType.Enemy_HidingSpotInspectionMask, EStatType.Enemy_PickpocketingCoins, EStatType.Enemy_ThreatLevel,
			EStatType.Player_ItemPower, EStatType.Player_KillTokenRequiredForKill, EStatType.Player_Level,
			EStatType.Player_ClimbingHitCount, EStatType.Player_KillTokenCount, EStatType.Player_LastTurnKillTokenFromBleeding,
			EStatType.Player_MovementPreventedException, EStatType.Player_AwareEnemies, EStatType.Player_ChasingEnemies,
			EStatType.Player_GlitchHidingSpots, EStatType.Patrol_FormationType, EStatType.Patrol_InteractionReason,
			EStatType.Patrol_MaxCount, EStatType.Projectile_Delay, EStatType.Projectile_TriggerDelay,
			EStatType.Game_RecentlyKilledEnemyCount, EStatType.Game_RecentlyKilledEnemyTurn, EStatType.MapGenerator_Age,
			EStatType.MapGenerator_MapWeight, EStatType.MapGenerator_UnlockLevel, EStatType.Rule_ArmourRatingBonusDuration,
			EStatType.Rule_BleedInterval, EStatType.Rule_ConfusedDuration, EStatType.Rule_FastFingersStrikeCount,
			EStatType.Rule_FrightenedDuration, EStatType.Rule_GlitchHidingSpots, EStatType.Rule_JackBoxStartDelay,
			EStatType.Rule_PiercingStrikeCount, EStatType.Rule_ProjectileDelay, EStatType.Rule_ProjectileTriggerDelay,
			EStatType.Rule_SkillCooldownDuration, EStatType.Rule_SkillDuration, EStatType.Rule_SweetMusicHidingSpots,
			EStatType.Rule_ThrowTargets, EStatType.Rule_StunDuration
		};

		/// <summary>
		/// Bool stats are never scaled, even immutable ones such as Npc_CanDoParcour.
		/// </summary>
		private static readonly EStatType[] s_BoolStats =
		{
			EStatType.Character_Conflict_AboutToDie, EStatType.Character_Conflict_InitAnonymousBonus,
			EStatType.Character_Conflict_WasPickpocketed, EStatType.MissionCharacter_FleeOnTransgression,
			EStatType.Npc_CanDoParcour, EStatType.Npc_IgnoreCoins, EStatType.Npc_DidSeeBombExplosion,
			EStatType.Enemy_IsDisguised, EStatType.Enemy_Silenced, EStatType.Player_Invincible,
			EStatType.Player_KillTokenModeActive, EStatType.Player_MovementPrevented, EStatType.Player_ProtectedFromDeath,
			EStatType.Player_SprintInHighProfileOverride, EStatType.Player_Disguise, EStatType.Player_DoubleIdentityActive,
			EStatType.Player_EagleVision, EStatType.Player_Invulnerable, EStatType.Player_IsHiding,
			EStatType.Player_IsInRestrictedArea, EStatType.Player_WasJustRevived, EStatType.Patrol_Enabled,
			EStatType.Interaction_IsRelevant, EStatType.Interaction_Triggered, EStatType.Projectile_TargetDodges
		};

		private static readonly EStatType[] s_EntityIdStats =
		{
			EStatType.Character_Conflict_CurrentSourceCharacter, EStatType.Character_Conflict_CurrentTargetCharacter,
			EStatType.Npc_PatrolId, EStatType.Player_ClosestEnemyThreateningOrNormal, EStatType.Projectile_TargetId
		};

		private static readonly EStatType[] s_Vector3Stats =
		{
			EStatType.Character_DefaultProjectileSpawnOffset, EStatType.Character_DetectionCastOffset,
			EStatType.MissionCharacter_FleePosition, EStatType.Npc_FleeSourcePosition, EStatType.Projectile_SourcePosition
		};

		private static readonly EStatType[] s_StringStats =
		{
			EStatType.Entity_DisplayNameFallback, EStatType.Npc_BehaviorTreePath, EStatType.Npc_CombatBehaviorTreePath,
			EStatType.Rule_FxGuid
		};

		/// <summary>
		/// Collection stats are never scaled, even the immutable CharacterDetection_* ones; only
		/// the int and float paths write s_Scaled.
		/// </summary>
		private static readonly EStatType[] s_FloatCollectionStats =
		{
			EStatType.CharacterDetection_DetectionAngles, EStatType.CharacterDetection_DetectionAnglesVertical,
			EStatType.CharacterDetection_DetectionDistances, EStatType.CharacterDetection_NotoritiesContinuous,
			EStatType.CharacterDetection_NotoritiesInteractions, EStatType.Game_NotoritiesContinuous
		};

		private static readonly EStatType[] s_IntCollectionStats =
		{
			EStatType.Character_DisplayNameLocaKeys, EStatType.Character_PortraitDisplayNameLocaKeys
		};

		private static readonly EStatType[] s_StringCollectionStats =
		{
			EStatType.Character_Rules, EStatType.Character_Skills
		};

		/// <summary>
		/// Computed stats refreshed each turn; the other computed stats are refreshed explicitly
		/// (the conflict stats that CharacterConflictStatsHelper.UpdateComputedExplicit writes).
		/// Stats that are not computed count as Explicit, so they may be written outside a turn.
		/// </summary>
		private static readonly EStatType[] s_TurnwiseStats =
		{
			EStatType.Character_Conflict_BleedingDamage, EStatType.Character_Conflict_BleedingDamageRelative,
			EStatType.Character_Conflict_WasPickpocketed, EStatType.Character_Conspicuous_NotorietyIncreaseDelay,
			EStatType.Character_Detection_CloseRangeEnterTurn, EStatType.Character_Detection_DeltaAngle,
			EStatType.Character_Detection_DeltaAngleVertical, EStatType.Character_Detection_Distance,
			EStatType.Character_Detection_NormalRangeEnterTurn, EStatType.Character_Detection_Range,
			EStatType.Enemy_AttackDelayFactor, EStatType.Enemy_FearsomeFactor, EStatType.Enemy_Silenced,
			EStatType.Player_ActualFearsomeFactor, EStatType.Player_ActualIncognito, EStatType.Player_AwareEnemies,
			EStatType.Player_ChasingEnemies, EStatType.Player_ClosestEnemyDistance, EStatType.Player_ClosestEnemyDistanceSqr,
			EStatType.Player_ClosestEnemyThreateningOrNormal, EStatType.Player_Disguise, EStatType.Player_DoubleIdentityActive,
			EStatType.Player_EagleVision, EStatType.Player_EnemyEscapeKillTokenChance, EStatType.Player_EnemyPushDelay,
			EStatType.Player_EnemyWaitAfterStareDuration, EStatType.Player_FallingDamageReductionFactor,
			EStatType.Player_GlitchHidingSpots, EStatType.Player_Invulnerable, EStatType.Player_IsHiding,
			EStatType.Player_IsInRestrictedArea, EStatType.Player_NotorietyDecreaseDelay,
			EStatType.Player_NotorietyDecreaseInterval, EStatType.Player_NotorietyInterval, EStatType.Player_StealthModifier,
			EStatType.Player_WasJustRevived
		};

		/// <summary>
		/// Stats whose changes are announced (StatValueChangedEvent) to their listeners.
		/// </summary>
		private static readonly EStatType[] s_FireEventOnChangeStats =
		{
			EStatType.Character_Conspicuous_Notoriety, EStatType.Entity_MapIconType, EStatType.Player_MovementPrevented
		};

		/// <summary>
		/// Each array has one slot per EStatType value below Count. Each Initialize call replaces
		/// the arrays instead of clearing them.
		/// </summary>
		private static EStatCategory[] s_Categories;
		private static EStatUpdateType[] s_UpdateTypes;
		private static EStatUnit[] s_Units;
		private static bool[] s_FireEventOnChange;
		/// <summary>
		/// CreateTemplate fills this as a side effect, so it holds valid data only after the
		/// template loop in Initialize.
		/// </summary>
		private static bool[] s_Scaled;

		/// <summary>
		/// One template per stat type, indexed by stat; null for the range markers.
		/// </summary>
		public static List<IReadonlyStatValueBase> StatValueTemplates { get; private set; }

		/// <summary>
		/// Runs Initialize before any static member is read, so the getters never see null arrays.
		/// An exception here leaves the type unusable for the rest of the process.
		/// </summary>
		static StatTypes()
		{
			Initialize();
		}

		/// <summary>
		/// The class has only static members. The constructor is protected, so code outside cannot
		/// create an instance but the class can still be derived.
		/// </summary>
		protected StatTypes()
		{
		}

		/// <summary>
		/// Builds the metadata and the templates. Enum wrappers get their start value first, so
		/// the enum templates start at their lowest member.
		/// </summary>
		public static void Initialize()
		{
			EnumStatValueWrapper<AcierProtocol.EMapIconType>.Initialize(typeof(AcierProtocol.EMapIconType));
			EnumStatValueWrapper<AcierProtocol.EFadeMode>.Initialize(typeof(AcierProtocol.EFadeMode));
			EnumStatValueWrapper<EProjectileFlightType>.Initialize(typeof(EProjectileFlightType));
			EnumStatValueWrapper<AcierProtocol.Assassin.EClassTypeId>.Initialize(typeof(AcierProtocol.Assassin.EClassTypeId));

			int count = (int)EStatType.Count;
			s_Categories = new EStatCategory[count];
			s_UpdateTypes = new EStatUpdateType[count];
			s_Units = new EStatUnit[count];
			s_FireEventOnChange = new bool[count];
			s_Scaled = new bool[count];
			// Scan state holding the category of the group being walked. It is reset at each
			// __End_, so any stat placed between groups stays Invalid.
			EStatCategory current = EStatCategory.Invalid;
			for (int i = 0; i < count; i++)
			{
				// Runs once per value at start-up. Renaming a marker changes what this scan sees.
				string name = ((EStatType)i).ToString();
				if (name.StartsWith("__Start_"))
				{
					// Example: "__Start_Mutable_Entity".Split('_') gives "", "", "Start",
					// "Mutable", "Entity", so index 3 is "Mutable". A marker therefore needs
					// exactly two leading underscores and no underscore inside its category word.
					current = (EStatCategory)System.Enum.Parse(typeof(EStatCategory), name.Split('_')[3]);
				}
				else if (name.StartsWith("__End_"))
				{
					current = EStatCategory.Invalid;
				}
				else
				{
					// Markers never reach this branch, so they keep category Invalid and unit
					// Invalid.
					s_Categories[i] = current;
					s_Units[i] = UnitFromName(name);
				}
			}
			// Duplicate entries are harmless because the same value is written twice. The list is
			// not checked against the category, so a non-computed stat listed here would also
			// become Turnwise.
			foreach (EStatType type in s_TurnwiseStats)
			{
				s_UpdateTypes[(int)type] = EStatUpdateType.Turnwise;
			}
			foreach (EStatType type in s_FireEventOnChangeStats)
			{
				s_FireEventOnChange[(int)type] = true;
			}

			// One entry is added per value, in order and nulls included, so the list index equals
			// (int)EStatType. Skipping the null entries would shift every later template.
			StatValueTemplates = new List<IReadonlyStatValueBase>(count);
			for (int i = 0; i < count; i++)
			{
				// Null for Invalid, for every marker and for any stat outside a group.
				StatValueTemplates.Add(s_Categories[i] == EStatCategory.Invalid ? null : CreateTemplate((EStatType)i));
			}
		}

		/// <summary>
		/// No bounds check: Count, a negative value or any cast outside 0..Count-1 throws
		/// IndexOutOfRangeException. The same holds for the other getters.
		/// </summary>
		public static EStatCategory GetStatCategory(EStatType _type)
		{
			return s_Categories[(int)_type];
		}

		public static EStatUpdateType GetStatUpdateType(EStatType _type)
		{
			return s_UpdateTypes[(int)_type];
		}

		public static EStatUnit GetStatUnit(EStatType _type)
		{
			return s_Units[(int)_type];
		}

		/// <summary>
		/// Immutable numbers carry a level increment (the data's levelIncrement).
		/// </summary>
		public static bool GetIsScaled(EStatType _type)
		{
			return s_Scaled[(int)_type];
		}

		/// <summary>
		/// Returns false for every stat; the argument is ignored.
		/// </summary>
		public static bool GetForcedExport(EStatType _type)
		{
			return false;
		}

		public static bool GetFireEventOnChange(EStatType _type)
		{
			return s_FireEventOnChange[(int)_type];
		}

		/// <summary>
		/// Invalid and the markers are neither immutable, mutable nor computed.
		/// </summary>
		public static bool IsImmutable(EStatType _type)
		{
			return GetStatCategory(_type) == EStatCategory.Immutable;
		}

		public static bool IsMutable(EStatType _type)
		{
			return GetStatCategory(_type) == EStatCategory.Mutable;
		}

		public static bool IsComputed(EStatType _type)
		{
			return GetStatCategory(_type) == EStatCategory.Computed;
		}

		/// <summary>
		/// Rule stats are shown with a unit: chances and factors as percent, durations in turns.
		/// </summary>
		private static EStatUnit UnitFromName(string _name)
		{
			if (!_name.StartsWith("Rule_"))
			{
				return EStatUnit.Invalid;
			}
			if (_name.Contains("Chance"))
			{
				return EStatUnit.Chance;
			}
			if (_name.EndsWith("FactorBonus"))
			{
				return EStatUnit.FactorBonus;
			}
			if (_name.Contains("Factor"))
			{
				return EStatUnit.Factor;
			}
			if (_name.EndsWith("Duration") || _name.EndsWith("Delay") || _name.EndsWith("Interval"))
			{
				return EStatUnit.Turns;
			}
			return EStatUnit.Invalid;
		}

		/// <summary>
		/// The switch takes precedence over the type lists, and the lists are tried in order; the
		/// first match decides. Anything unmatched falls through to float. This method also records
		/// in s_Scaled which number stats are scaled.
		/// </summary>
		private static IReadonlyStatValueBase CreateTemplate(EStatType _type)
		{
			bool immutable = IsImmutable(_type);

			switch (_type)
			{
				case EStatType.Entity_MapIconType:
					return new StatValueWithOwner<EnumStatValueWrapper<AcierProtocol.EMapIconType>>(_type, null);
				case EStatType.Entity_FadeMode:
					return new StatValueWithOwner<EnumStatValueWrapper<AcierProtocol.EFadeMode>>(_type, null);
				case EStatType.Projectile_FlightType:
					return new StatValueWithOwner<EnumStatValueWrapper<EProjectileFlightType>>(_type, null);
				case EStatType.Rule_AssassinClassType:
					return new StatValueWithOwner<EnumStatValueWrapper<AcierProtocol.Assassin.EClassTypeId>>(_type, null);
				case EStatType.Character_Conflict_Health:
					// Health never rises above the current maximum.
					return new StatValueClampedByStats<StatValueWrapper_Float>(_type, null, EStatType.Invalid, EStatType.Character_Conflict_ActualMaxHealth);
			}
			// Linear searches, but they run only once per stat, during Initialize.
			if (System.Array.IndexOf(s_IntStats, _type) >= 0)
			{
				// Only immutable ints are scaled; mutable and computed ints are plain.
				s_Scaled[(int)_type] = immutable;
				return immutable ? (IReadonlyStatValueBase)new StatValueWithOwner<StatValueWrapperScalable_Int>(_type, null) : new StatValueWithOwner<StatValueWrapper_Int>(_type, null);
			}
			if (System.Array.IndexOf(s_BoolStats, _type) >= 0)
			{
				return new StatValueWithOwner<StatValueWrapper_Bool>(_type, null);
			}
			if (System.Array.IndexOf(s_EntityIdStats, _type) >= 0)
			{
				return new StatValueWithOwner<StatValueWrapper_EntityId>(_type, null);
			}
			if (System.Array.IndexOf(s_Vector3Stats, _type) >= 0)
			{
				return new StatValueWithOwner<StatValueWrapper_Vector3>(_type, null);
			}
			if (System.Array.IndexOf(s_StringStats, _type) >= 0)
			{
				return new StatValueWithOwner<StatValueWrapper_String>(_type, null);
			}
			if (System.Array.IndexOf(s_FloatCollectionStats, _type) >= 0)
			{
				return new StatCollectionValue<StatValueWrapper_Float>(_type, null);
			}
			if (System.Array.IndexOf(s_IntCollectionStats, _type) >= 0)
			{
				return new StatCollectionValue<StatValueWrapper_Int>(_type, null);
			}
			if (System.Array.IndexOf(s_StringCollectionStats, _type) >= 0)
			{
				return new StatCollectionValue<StatValueWrapper_String>(_type, null);
			}
			// Fallback: any stat in no list, computed ones included, becomes a float. A new
			// non-float stat left out of the lists silently ends up here as a float.
			s_Scaled[(int)_type] = immutable;
			return immutable ? (IReadonlyStatValueBase)new StatValueWithOwner<StatValueWrapperScalable_Float>(_type, null) : new StatValueWithOwner<StatValueWrapper_Float>(_type, null);
		}
	}
}
