/*
 * Declares the enums and the death delegate shared by the mission's state machines. EKillType is a
 * bit set whose low byte holds primary kill kinds and whose higher bits hold logic flags, so one
 * value can carry both. EStateMachineType numbers the machines, and EStateType lists the states of
 * all of them, each name prefixed by its group. EStateType starts at Invalid = 0, unlike the -1
 * used by the other enums here, so a default-initialised state already reads as Invalid, None or
 * Undefined.
 */
using System;
using System.ComponentModel;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
	public delegate void CharacterDiedEventHandler(ICharacterVitalityCarrierEntity _entity);

	/// <summary>
	/// Type of kill.
	/// 
	/// Important - must be binary numbers! (bitflags!)
	/// </summary>
	[Flags]
	public enum EKillType
	{
		None = 0,

		/// <summary>
		/// Bits 0 to 7 are the primary kinds: Scripted 1, Combat 2, and six assassination kinds
		/// from 4 up to 128.
		/// </summary>
		Scripted = 1 << 0,
		Combat = 1 << 1,
		AssassinationStealth = 1 << 2,
		AssassinationLeap = 1 << 3,
		AssassinationAir = 1 << 4,
		AssassinationBench = 1 << 5,
		AssassinationHaystack = 1 << 6,
		AssassinationRooftopGarden = 1 << 7,


		// logic kill types
		Skill = 1 << 8,
		/// <summary>
		/// The logic flags run from Skill = 256 to Bomb = 8192, outside Primary's mask, so in a
		/// kill such as Combat | Skill = 258 both parts can be recovered by masking.
		/// </summary>
		DoT = 1 << 9,
		Token = 1 << 10,
		Meelee = 1 << 11,
		Suicide = 1 << 12,
		Bomb = 1 << 13,

		/// <summary>
		/// 4|8|16|32|64|128 = 252, so (kill &amp; Assassination) != 0 matches any of the six
		/// assassination kinds.
		/// </summary>
		Assassination =
			AssassinationStealth
			| AssassinationLeap
			| AssassinationAir
			| AssassinationBench
			| AssassinationHaystack
			| AssassinationRooftopGarden,

		/// <summary>
		/// 1|2|252 = 255, the whole low byte.
		/// </summary>
		Primary = Scripted | Combat | Assassination,

		/// <summary>
		/// 256|512|1024|2048|4096|8192 = 16128; this mask and Primary never overlap, and together
		/// they cover every named bit.
		/// </summary>
		Flags = Skill | DoT | Token | Meelee | Suicide | Bomb
	}

	/// <summary>
	/// CharacterAwareness is 0 and PlayerStalkingZone 23, so Count is 24, with Invalid at -1
	/// outside the range.
	/// </summary>
	public enum EStateMachineType
	{
		Invalid = -1,
		CharacterAwareness,
		CharacterCondition,
		CharacterVitality,
		EnemyVitality,
		PlayerVitality,
		InteractionCharacterMain,
		ObjectInteraction,
		PlayerAlertLevel,
		AssassinApproachingTarget,
		PlayerProfile,
		PlayerVision,
		CharacterDrawWeaponMelee,
		CharacterDrawWeaponRanged,
		CharacterInteraction,
		EnemyMain,
		CrowdMain,
		PlayerMain,
		HirelingMain,
		PlayerDisguise,
		ProjectileFlight,
		PatrolMain,
		PatrolSeduce,
		GameMain,
		PlayerStalkingZone,
		Count
	}

	public enum EStateType
	{
		/// <summary>
		/// Zero rather than -1; None and Undefined below alias it, so all three compare equal and a
		/// fresh EStateType field holds them.
		/// </summary>
		Invalid = 0,

		// codebase states
		[Description("Anim Wait")]
		Generic_WaitingForAnim,

		/// <summary>
		/// Description comes from System.ComponentModel and is read through reflection; several
		/// states share the text N/A, so the text cannot tell states apart.
		/// </summary>
		[Description("Cancelable Anim Wait")]
		Generic_WaitingForAnimCancelable,

		/// <summary>
		/// Has no Description, so a reflection lookup for it finds no attribute.
		/// </summary>
		Game_Running,

		// general states
		[Description("Alive")]
		Character_Alive,

		[Description("N/A")]
		Character_Immortal,
		[Description("Dead")]
		Character_Dead,

		// alert level states
		[Description("Anonymous")]
		CharacterAlertLevel_Anonymous,
		[Description("Alerted")]
		CharacterAlertLevel_Alerted,
		[Description("Exposed")]
		CharacterAlertLevel_Exposed,

		// awareness states
		[Description("Undefined")]
		CharacterAwareness_Undefined,
		[Description("Unaware")]
		CharacterAwareness_Unaware,
		[Description("Low")]
		CharacterAwareness_Low,
		[Description("Medium")]
		CharacterAwareness_High,
		[Description("Alarmed")]
		CharacterAwareness_Alarmed,

		//condition states
		[Description("Normal")]
		CharacterCondition_Normal,

		[Description("Stunning Strike")]
		CharacterCondition_StunningStrike,
		[Description("Stunned")]
		CharacterCondition_Stunned,
		[Description("Knockdowned")]
		CharacterCondition_Knockdowned,
		[Description("Blackjacked")]
		CharacterCondition_Blackjacked,
		[Description("Inhaling Gas")]
		CharacterCondition_SmokeBombed,
		[Description("Sanded")]
		CharacterCondition_Sanded,
		[Description("Sticky Bomb Panic")]
		CharacterCondition_StickyBombPanic,
		[Description("Fleeing")]
		CharacterCondition_Fleeing,
		[Description("Greedy")]
		CharacterCondition_Greedy,
		[Description("Seduced")]
		CharacterCondition_Seduced,
		[Description("Jackboxed")]
		CharacterCondition_JackBoxed,
		[Description("Threatening Victim")]
		CharacterCondition_ThreateningVictim,
		[Description("Confused")]
		CharacterCondition_Confused,
		[Description("Sweet Music")]
		CharacterCondition_LuredBySweetMusic,
		[Description("Captured")]
		CharacterCondition_Captured,
		[Description("On Bench")]
		CharacterCondition_OnBench,

		//draw weapon states
		[Description("Sheathed")]
		CharacterDrawWeapon_Sheathed,
		[Description("Unsheathed")]
		CharacterDrawWeapon_Unsheathed,
		[Description("Detached")]
		CharacterDrawWeapon_Detached,

		//projectile states
		[Description("Flying")]
		Projectile_Flying,
		[Description("Arrived")]
		Projectile_Arrived,
		[Description("Expire")]
		Projectile_Expire,

		//object states
		[Description("N/A")]
		Object_Enabled,
		[Description("N/A")]
		Object_Disabled,

		//crowd states
		[Description("N/A")]
		CrowdMain_Roaming,
		[Description("N/A")]
		CrowdMain_Scared,

		// character interaction
		[Description("N/A")]
		CharacterInteraction_Despawned,
		[Description("N/A")]
		CharacterInteraction_Enabled,
		[Description("N/A")]
		CharacterInteraction_OfferOpen,
		[Description("N/A")]
		CharacterInteraction_OfferAccepted,
		[Description("N/A")]
		CharacterInteraction_OfferRejected,
		[Description("N/A")]
		CharacterInteraction_Disabled,
		[Description("N/A")]
		CharacterInteraction_MissionDeliver,

		// character interaction main
		[Description("N/A")]
		CharacterInteractionMain_Idle,
		[Description("N/A")]
		CharacterInteractionMain_Busy,
		[Description("N/A")]
		CharacterInteractionMain_MissionAlerted,

		[Description("Roaming")]
		CombatCharacterMain_Roaming,
		[Description("InCombat")]
		CombatCharacterMain_Combat,
		[Description("Traversing")]
		CombatCharacterMain_Parcour,

		// enemy main states
		[Description("N/A")]
		EnemyMain_Chasing,

		// hireling states
		[Description("Executing Tasks")]
		HirelingMain_ExecutingTasks,
		[Description("Idling till Task is issued")]
		HirelingMain_TasksFinished,
		[Description("Leaving...")]
		HirelingMain_Leaving,
		[Description("Despawned.")]
		HirelingMain_Despawned,

		// player states
		[Description("N/A")]
		PlayerMain_HidingInObject,
		[Description("N/A")]
		PlayerMain_HidingInObjectExitAndMoveTo,
		[Description("N/A")]
		PlayerMain_HidingInPatrol,
		[Description("N/A")]
		PlayerMain_NpcInteraction,
		[Description("N/A")]
		PlayerMain_ObjectInteraction,
		[Description("N/A")]
		PlayerMain_BeingChased,
		[Description("N/A")]
		PlayerMain_AssassinationLeap,
		[Description("N/A")]
		PlayerMain_AssassinationStealth,
		[Description("N/A")]
		PlayerMain_AssassinationAir,

		//player approching enemy states
		[Description("Idle")]
		AssassinApproachingTarget_Idle,
		[Description("Approaching")]
		AssassinApproachingTarget_Approaching,

		// player vision states
		[Description("N/A")]
		PlayerVision_Normal,
		[Description("N/A")]
		PlayerVision_EagleEye,

		// player profile states
		[Description("N/A")]
		PlayerProfile_Low,
		[Description("N/A")]
		PlayerProfile_High,
		[Description("N/A")]
		PlayerProfile_Chase,

		// player disguise states
		[Description("N/A")]
		PlayerDisguise_Disguised,
		[Description("N/A")]
		PlayerDisguise_Undisguised,

		// player stalking zone states
		[Description("Player stalking")]
		PlayerStalkingZone_Stalking,
		[Description("Not player stalking")]
		PlayerStalkingZone_NotStalking,

		// Sweet patrol seduce
		[Description("Undefined")]
		PatrolSeduce_Undefined,
		[Description("Approaching")]
		PatrolSeduce_Approaching,
		[Description("Dancing")]
		PatrolSeduce_Dancing,

		// states that rules and the mission result name but no state machine of this game enters
		CharacterCondition_Swooning,
		CharacterCondition_Watched,
		CharacterCondition_Intimate,
		CharacterCondition_Unconscious,
		CharacterCondition_Drunk,
		CharacterCondition_Frightened,
		CharacterCondition_SplinterBombBleeding,
		CharacterCondition_Distracted,
		Movable_TestBeingAnimated,
		Movable_BeingMoved,
		Movable_BeingThrown,
		PlayerMain_LeavingActionZone,
		PlayerMain_ControlModeCut,
		PlayerMain_CuttedControlExecuteAction,
		PlayerMain_CuttedControlSwitchTargets,
		PlayerMain_CuttedControlTraverseTarget,

		/// <summary>
		/// Count follows the trailing block of names, so it counts those too; values are implicit,
		/// so inserting any state above renumbers every later state and Count.
		/// </summary>
		Count,

		/// <summary>
		/// These aliases come after Count and take Invalid's explicit value, so they leave Count
		/// unchanged.
		/// </summary>
		None = Invalid,
		Undefined = Invalid,
	}
}
