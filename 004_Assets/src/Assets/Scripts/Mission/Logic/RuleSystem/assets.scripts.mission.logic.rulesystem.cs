/*
 * Declares the vocabulary of the rule system: numbered enums for effect kinds, trigger kinds,
 * skill activation modes, trigger categories, frequencies and signs, plus the interfaces that tie
 * rules, triggers and effects together. An IRule owns its Triggers, MandatoryTriggers and Effects,
 * and each ITrigger and IEffect points back through Owner. A rule is checked against an
 * IRulesCarrier with IsFulfilled or MeetsActivityConditions, and its Apply writes effects into a
 * list the caller supplies. An IEffect's Apply yields an IEffectInstance that holds the
 * per-application state, and category flags are tested through GetIsCategoryMatching on triggers
 * and effects and GetAreCategoryFlagsMatching on rules.
 */
using System;
using System.Collections.ObjectModel;
using Assets.Scripts.Mission.Utilities;
using System.ComponentModel;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.Data;
using static Assets.Scripts.Mission.Definitions.RuleData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using UnityEngine;


namespace Assets.Scripts.Mission.Logic.RuleSystem
{
	/// <summary>
	/// Invalid is -1 and the rest count up from ExitCombat at 0, so Count ends at 42 and can size a
	/// per-type array indexed directly by any valid value. Values are implicit, so inserting a
	/// member renumbers every one after it.
	/// </summary>
	public enum EEffectType
	{
		Invalid = -1,
		ExitCombat,
		Fearsome,
		CombatInitSkill,
		CombatSwitchBehaviour,
		CombatReactSkill,
		CombatTargetMatchPayload,
		WeaponDamage,
		GeneralDamage,
		Buff,
		SuperBuff,
		BuffAnimListening,
		MutipleTargetsWrapper,
		WrappedAnimListening,
		WrappedTargetCollecting,
		WrappedPassiveSkillEffects,
		WrappedDelayEffects,
		SilentDagger,
		SpawnFx,
		ChangeTargetStats,
		SwitchStateMachine,
		SpawnProjectile,
		SpawnProjectiles,
		StopApproaching,
		SkillFired,
		Action,
		AbortSkill,
		NotorietyChange,
		SweepWrapper,
		ChangeSkillRank,
		GiveHpByChance,
		SpawnHireling,
		RemoveSkill,
		ChooseAssassinSpeed,
		ExplicitStatsUpdate,
		GreedyArea,
		JackArea,
		CountdownTimer,
		UpdateLastKnownPosition,
		AddCrowdHotspot,
		Achievement,
		Pickpocket,
		Exposing,
		Count
	}

	/// <summary>
	/// Composite members are unions of the single bits: Slots = 2|4 = 6, Actives = 1|6 = 7,
	/// Passives = 8|16 = 24 and All = 31, so a mask test such as (value &amp; Actives) != 0 matches
	/// any active mode.
	/// </summary>
	[Flags]
	public enum ESkillActivationType
	{
		None = 0,
		Trigger = 1 << 0,
		TriggerSlot = 1 << 1,
		SelectSlot = 1 << 2,
		Passive = 1 << 3,
		PassiveHireling = 1 << 4,
		Slots = TriggerSlot | SelectSlot,
		Actives = Trigger | Slots,
		Passives = Passive | PassiveHireling,
		All = Actives | Passives,

		/// <summary>
		/// Dynamic has the same value 1 as Trigger, so the two cannot be told apart at run time and
		/// ToString may print either name.
		/// </summary>
		Dynamic = Trigger,
	}

	public enum ETargetSource
	{
		RuleOwner, // the skillowner
		Payload,
		Player,
		Custom
	}

	/// <summary>
	/// Indexes run from Roaming at 0 to NoBirth at 10, with Count at 11; each index becomes one bit
	/// of ETriggerCategoryFlags, so the order here fixes that bit layout.
	/// </summary>
	public enum ETriggerCategory
	{
		Invalid = -1,
		Roaming,
		InCombat,
		HidingInObject,
		HidingInPatrol,
		HidingInStalkingZone,
		BeingChased,
		Parcour,
		Other,
		NonInteractive,
		NoSkillFired,
		NoBirth,
		Count
	}

	/// <summary>
	/// Each flag is 1 shifted by its category index: Roaming 1, InCombat 2, HidingInObject 4,
	/// HidingInPatrol 8, HidingInStalkingZone 16, BeingChased 32, Parcour 64, Other 128,
	/// NonInteractive 256, NoSkillFired 512, NoBirth 1024; Count is the next bit, 2048, not a
	/// member count.
	/// </summary>
	[Flags]
	public enum ETriggerCategoryFlags
	{
		None = 0,
		Roaming = 1 << (int)ETriggerCategory.Roaming,
		InCombat = 1 << (int)ETriggerCategory.InCombat,
		HidingInObject = 1 << (int)ETriggerCategory.HidingInObject,
		HidingInPatrol = 1 << (int)ETriggerCategory.HidingInPatrol,
		HidingInStalkingZone = 1 << (int)ETriggerCategory.HidingInStalkingZone,
		BeingChased = 1 << (int)ETriggerCategory.BeingChased,
		Parcour = 1 << (int)ETriggerCategory.Parcour,
		Other = 1 << (int)ETriggerCategory.Other,
		NonInteractive = 1 << (int)ETriggerCategory.NonInteractive,
		NoSkillFired = 1 << (int)ETriggerCategory.NoSkillFired,
		NoBirth = 1 << (int)ETriggerCategory.NoBirth,
		Count = 1 << (int)ETriggerCategory.Count,
		/// <summary>
		/// Sums to 239, every bit below 256 except HidingInStalkingZone (16), which MainStates adds
		/// back to reach 255.
		/// </summary>
		PlayerMainStates = Roaming | InCombat | HidingInObject | HidingInPatrol | BeingChased | Parcour | Other,
		MainStates = PlayerMainStates | HidingInStalkingZone,
		/// <summary>
		/// 256|512|1024 = 1792, the three bits above the main states, so MainStates and Exclusions
		/// never overlap.
		/// </summary>
		Exclusions = NonInteractive | NoSkillFired | NoBirth,

		// masks the rules take out of their categories; no category of this version carries them
		Interruptable = None,
		NoLock = None,
	}

	public enum ETriggerFrequency
	{
		Framewise,
		Turnwise,
		/// <summary>
		/// Count is 2, the number of distinct frequencies; the aliases below reuse existing values,
		/// so Frame == Framewise and Turn == Turnwise compare true.
		/// </summary>
		Count,
		// Frame (Turnless) triggers pass at any time, Turn triggers only in a turn update.
		Frame = Framewise,
		Turnless = Framewise,
		Turn = Turnwise,
	}

	public enum ETriggerSign
	{
		/// <summary>
		/// Positive is 0, so an unassigned sign field reads as Positive.
		/// </summary>
		Positive,
		Negative
	}

	/// <summary>
	/// SkillFired is 0 and AvatarClass 41, making Count 42, with Invalid at -1 outside that range.
	/// </summary>
	public enum ETriggerType
	{
		Invalid = -1,
		SkillFired,
		RuleApplied,
		MaximumTriggeredSkills,
		SkillRank,
		BlockingSkillActive,
		CombatActive,
		CombatIdle,
		CombatCanReact,
		KillTokens,
		Birth,
		StateMachineState,
		MainStateMachineState,
		ProfileStateMachineState,
		EntityInRange,
		EntityInMinRange,
		EntityInMinRangeApproaching,
		EntityInMaxRange,
		EntityInWalkableRange,
		ClosestEnemyInRange,
		TargetPredicate,
		AllReadyForExitCombat,
		Category,
		EntityValid,
		PlayerExposed,
		LivingEnemy,
		AnimationStateMachineState,
		AnimationStateMachine,
		EnemyKilled,
		KilledEnemiesCount,
		AwareEnemiesCount,
		AssassinSpeed,
		AssassinChosenSpeed,
		CombatParticipantJoined,
		CombatPlayerFleeAllowed,
		EnemySelected,
		NavMeshLayer,
		HasTargetsNavMeshLayer,
		SweetMusic,
		AboveTarget,
		PlayerStalking,
		ConditionState,
		AvatarClass,
		Count
	}

	public interface IActivityConditionTrigger : ITrigger
	{
		bool ActivityCondition { get; }
	}

	public interface IApproachSkillRule : IRule, ISkillRule
	{
		float ApproachMaxDistance { get; }

		float ApproachMinDistance { get; }

		float ApproachMinHeight { get; }

		float ApproachStartDistance { get; }
	}

	/// <summary>
	/// Apply takes the carrier plus a stats handle and returns an IEffectInstance, whose Effect
	/// property leads back here; Reset is declared on the effect, not on the instance.
	/// </summary>
	public interface IEffect
	{
		ETriggerCategoryFlags Categories { get; }

		EEffectType Type { get; }

		bool GetIsCategoryMatching(IRulesCarrier _entity);

		IRule Owner { get; }

		void Prepare(IRulesCarrier _entity);

		IEffectInstance Apply(IRulesCarrier _entity, IBuffedStatsCollectionHandle _stats);

		Predicate<IEffect, IRulesCarrier> Predicate { get; }

		void Reset();
	}

	/// <summary>
	/// Update and Abort take the same carrier the effect was applied to, while DemandAbortAll and
	/// Result are only read.
	/// </summary>
	public interface IEffectInstance
	{
		bool Update(IRulesCarrier _entity);

		IEffect Effect { get; }

		bool DemandAbortAll { get; }

		void Abort(IRulesCarrier _entity);

		IEffectInstaceResult Result { get; }
	}

	public interface IMultipleTargetsCarrier
	{
		BBList<EntityId> TargetEntityIds { get; }
	}

	/// <summary>
	/// Triggers and MandatoryTriggers are separate read-only lists, and the rule carries its own
	/// buffed stat collection.
	/// </summary>
	public interface IRule
	{
		Enum<RuleTypes> Type { get; }

		IRuleDefinition Definition { get; }

		BuffedReadonlyStatValueCollection StatValueCollection { get; }

		ReadOnlyCollection<ITrigger> Triggers { get; }

		ReadOnlyCollection<ITrigger> MandatoryTriggers { get; }

		ReadOnlyCollection<IEffect> Effects { get; }

		bool GetAreCategoryFlagsMatching(IRulesCarrier _entity);

		/// <summary>
		/// The caller's predicate receives each ITrigger together with the carrier; the out flags
		/// are assigned on every return path, as C# requires of out parameters.
		/// </summary>
		bool IsFulfilled(IRulesCarrier _entity, Predicate<ITrigger, IRulesCarrier> _triggerCondition,
			out ESkillAvailabilityFlags _availabilityFlags);

		bool MeetsActivityConditions(IRulesCarrier _entity, out ESkillAvailabilityFlags _availabilityFlags);

		/// <summary>
		/// Returns nothing and writes into the caller's _cumulatedEffects list, so the caller owns
		/// that list.
		/// </summary>
		void Apply(IRulesCarrier _entity, BBList<IEffect> _cumulatedEffects);
	}

	public interface IRulesCollectionCarrier : IDefinition
	{
		RulesCollection RulesCollection { get; }
	}

	/// <summary>
	/// Skill effects have two Apply overloads: the inherited IEffect one, taking a rules carrier
	/// and a stats handle, and this one, taking only an ISkillsCarrier.
	/// </summary>
	public interface ISkillEffect : ISkillPayloadCarrier, ITargetCarrier, IEffect, ITargetEffect
	{
		IEffectInstance Apply(ISkillsCarrier _entity);
	}

	public interface ISkillEffectInstanceResult : IEffectInstaceResult
	{
		bool AllowsSkipCooldown { get; }
	}

	public interface ISkillPayloadCarrier
	{
		ISkillPayload Payload { get; set; }
	}

	public interface ISkillRule : IRule
	{
		Enum<SkillTypes> SkillType { get; }

		ISkillDefinition SkillDefinition { get; }

		ETriggerCategoryFlags SkillCategories { get; }

		ETriggerFrequency SkillFrequency { get; }

		/// <summary>
		/// The class constraint limits TPayload to reference types, so the result can be tested
		/// against null.
		/// </summary>
		TPayload GetSkillPayload<TPayload>(ISkillsCarrier _entity) where TPayload : class, ISkillPayload;
	}

	public interface ISkillTrigger : ISkillPayloadCarrier, ITargetCarrier, ITrigger, IActivityConditionTrigger, ITargetTrigger
	{
		bool DelayedCheck { get; }
	}

	public interface ITargetCarrier
	{
		EntityId TargetEntityId { get; set; }
	}

	public interface ITargetEffect : ITargetCarrier, IEffect
	{
		ETargetSource TargetSource { get; }

		void ComputeTargetEntityId(IRulesCarrier _rulesCarrier);
	}

	public interface ITargetTrigger : ITargetCarrier, ITrigger
	{
		ETargetSource TargetSource { get; }
	}

	/// <summary>
	/// Predicate and IsActive both take the carrier and a stats handle, while GetAvailabilityFlags
	/// needs only the carrier.
	/// </summary>
	public interface ITrigger
	{
		ETriggerFrequency Frequency { get; }

		ETriggerCategoryFlags Categories { get; }

		ETriggerSign Sign { get; }

		ETriggerType Type { get; }

		bool GetIsCategoryMatching(IRulesCarrier _entity);

		bool IsFrequencyMatching { get; }

		bool TriggerCondition { get; }

		bool IsMandatory { get; }

		IRule Owner { get; }

		Predicate<ITrigger, IRulesCarrier, IBuffedStatsCollectionHandle> Predicate { get; }

		ESkillAvailabilityFlags GetAvailabilityFlags(IRulesCarrier _entity);

		bool IsActive(IRulesCarrier _entity, IBuffedStatsCollectionHandle _stats);

		void Reset();
	}
}
