/*
 * Enumerations naming the parameter types, actions and conditions of NPC behaviour trees, grouped
 * by name prefix such as Common_, Chase_ or Flee_. Prefixes and blank lines only group names;
 * numbering runs on from the previous member across groups, so inserting a member shifts every
 * later number. Anything that keeps the number rather than the name then points at a different
 * member.
 */
namespace Assets.Scripts.Mission.AI.NpcBehavior
{
    /// <summary>
    /// Invalid is 0 and the fifteen parameter types run 1 to 15, ending with
    /// InteractionReasonParameters.
    /// </summary>
    public enum EParametersType
    {
        Invalid = 0,
        AlertLevelParameters,
        DetectionRangeParameters,
        DistanceParameters,
        SkillParameters,
        StateMachineParameters,
        FleeReasonParameters,
        FloatParameters,
        BoolParameters,
        IdleParameters,
        MeleeParameters,
        TargetParameters,
        AnimationTaskParameters,
        AngleParameters,
        VictimParameters,
        InteractionReasonParameters
    }
    /// <summary>
    /// Eight actions numbered 0 to 7; Misc_Idle is 5 and Misc_Turn is 7.
    /// </summary>
    public enum EActionParameterizedType
    {
        Flee_UpdateFleeSpeed = 0,
        Flee_UpdateFleeTimer,
        Misc_SetCharacterAwareness,
        Misc_IncreaseToNotoriety,
        Misc_SetDisguised,
        Misc_Idle,
        Misc_GetKilled,
        Misc_Turn,
    }
    /// <summary>
    /// The Target_ group continues the count, so Target_PlayingTask is 4, not 0.
    /// </summary>
    public enum EConditionalParameterizedType
    {
        Common_IsAffectedBySkill = 0,
        Common_IsInInteractionCharacterMainState,
        Common_IsVictimType,
        Common_IsApproachedByAssassin,

        Target_PlayingTask,
        Target_MaxAngleVertical,
        Target_InParameterRange,
        Target_InParameterDistance,
        Target_InParameterMainState,
    }
    /// <summary>
    /// Numbers run straight through the groups: Chase_ClearHidingSpots is 10,
    /// RangedCombat_UnsheathRanged is 15, the seventeen Sidetracked_ entries take 27 to 43, and
    /// Misc_GetExecutedOnGround ends at 54. Adding one member after Patrol_Patrol would make that
    /// last one 55.
    /// </summary>
    public enum EActionType
    {
        Patrol_ReturnToPatrol = 0,
        Patrol_Patrol,

        Chase_ApproachTarget,
        Chase_Wait,
        Chase_TurnInLastKnownRotationY,
        Chase_LookLeftOftLastKnownRotationY,
        Chase_LookRightOftLastKnownRotationY,
        Chase_Combat,
        Chase_UnsheathMelee,
        Chase_SheathMelee,

        Chase_ClearHidingSpots,
        Chase_CollectHidingSpots,
        Chase_ChooseHidingSpot,
        Chase_MoveToHidingSpot,
        Chase_InspectHidingSpot,

        RangedCombat_UnsheathRanged,
        RangedCombat_AimWithRanged,
        RangedCombat_ShootWithRanged,
        RangedCombat_ThrowDagger,
        RangedCombat_Strafe,

        React_UpdatePushDelay,
        React_StartApproachTimer,
        React_ApproachTargetForPush,
        React_Push,
        React_Dismiss,
        React_StareAtTarget,
        React_RestartWaitAfterStare,

        Sidetracked_SweetMusicLureReaction,
        Sidetracked_ApproachTargetSweetMusic,
        Sidetracked_JackInTheBoxLureReaction,
        Sidetracked_ApproachTargetJackInTheBox,
        Sidetracked_ApproachTargetSeduced,
        Sidetracked_IdleAtTargetSeduced,
        Sidetracked_ApproachTargetGreedy,
        Sidetracked_IdleAtTargetGreedy,
        Sidetracked_ApproachTargetStickyBombPanic,
        Sidetracked_IdleAtTargetStickyBombPanic,
        Sidetracked_ShoutAtEscortee,
        Sidetracked_ApproachTargetThreatVictim,
        Sidetracked_IdleAtTargetThreatVictim,
        Sidetracked_ActionKillEscortee,
        Sidetracked_ActionKillCaptive,
        Sidetracked_RegisterVictimDead,
        Sidetracked_EndThreatening,

        Mission_ApproachMissionAlertedTarget,

        Flee_Flee,
        Flee_EnemyFleeFromCombat,
        Flee_EnemyWait,
        Flee_AlarmNearGuards,

        Courtesan_SeduceWalk,
        Courtesan_SeduceGuards,

        Misc_UpdateLastKnownPosition,
        Misc_RestartAlarmedActivity,
        Misc_PlayerShouldExitHidingSpot,
        Misc_GetExecutedOnGround
    }

    /// <summary>
    /// The Common_ group takes 0 to 32, so Combat_Active is 33; the two blank lines before it don't
    /// change the count.
    /// </summary>
    public enum EConditionalType
    {
        Common_IsAttached = 0,
        Common_CanActCommon,
        Common_IsDisguised,
        Common_IsEnemy,
        Common_IsDead,
        Common_IsUnconscious,
        Common_IsInNormalCondition,
        Common_IsJackBoxed,
        Common_IsSeducing,
        Common_IsSeduced,
        Common_IsGreedy,
        Common_IsStickyBombPaniced,
        Common_IsThreateningVictim,
        Common_IsVictimThreatened,
        Common_IsFleeingFromCombat,
        Common_IsFleeingFromCombatViral,
        Common_IsWalkingFromCombat,
        Common_AwarenessLow,
        Common_AwarnessHigh,
        Common_Alarmed,
        Common_TargetExposedInClosedRange,
        Common_IsCaptured,
        Common_IsFleeingFromCapture,
        Common_IsSilenced,
        Common_IsApproachedToBeAssassinated,
        Common_IsWithinExtendedRangeOfPatrolPosition,
        Common_IsInCameraLOS,
        Common_IsThreateningFinalized,
        Common_IsVictimAttacked,
        Common_IsVictimHit,
        Common_HasArrivedAtVictim,
        Common_IsConfused,
        Common_IsLuredBySweetMusic,


        Combat_Active,
        Combat_InCombat,
        Combat_HasRangedWeapon,
        Combat_HasBow,
        Combat_HasCrossbow,
        Combat_IsRangedSheathed,
        Combat_MeleeWeaponUnsheathedChoosen,
        Combat_DidSeeBombExplosion,
        Combat_ConflictCountBelowCap,

        /// <summary>
        /// The Target_ group continues from Combat_ConflictCountBelowCap (41), so
        /// Target_InAlertedOrExposed is 42.
        /// </summary>
        Target_InAlertedOrExposed,
        Target_InAlerted,
        Target_ChasedByEnemies,
        Target_HidingInObject,
        Target_Hiding,
        Target_Running,
        Target_InDisguise,
        Target_InRestrictedArea,
        Target_Dead,
        Target_Attackable,
        Target_IsPerformingStrikingAssasination,
        Target_IsInCombatDistance,
        Target_EagleVisionIsActive,
        Target_InRangeNotHiding,

        React_IsPushOrTurnPlaying,
        React_IsDismissOrTurnPlaying,
        React_IsPushDelayFinished,
        React_IsPushApproachFinished,
        React_IsDismissCooldownRunning,
        React_IsWaitAfterStareRunning,

        Flee_IsFleeTimerRunning,

        RangedCombat_KeepChargingIsRunning,
        RangedCombat_ChargingIsFinished,
        RangedCombat_ChargingIsRunning,

        Chase_HasHidingSpotsCollected,
        Chase_InspectionAtRouseTime,
        Chase_InspectionRouseForced
    }

    /// <summary>
    /// Extends the general delegate lookup with the NPC actions container and the character
    /// knowledge container.
    /// </summary>
    public interface INpcDelegateHolder : BehaviorLibrary.Components.IDelegateHolder
    {
        Actions.ActionsContainer                    ActionsConditions { get; }
        Knowledge.CharacterKnowledgeContainer       Knowledge { get; }
    }
}
