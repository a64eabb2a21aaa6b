// ReSharper disable RedundantUsingDirective
using System;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using static Assets.Scripts.Mission.Definitions.EntityData;
using static Assets.Scripts.Mission.Definitions.NpcData;
using static Assets.Scripts.Mission.Logic.CharacterPooling.LogicAdapter;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using AcierProtocol;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;
// ReSharper restore RedundantUsingDirective

namespace Assets.Scripts.Mission.Logic
{
    /// <summary>
    /// Shared tuning values for mission logic, two priority enums, and a process-wide table of
    /// default movement speeds that stays null until InitializeDefaultSpeeds runs with an
    /// AnimationController.
    /// </summary>
    public static class LogicConstants
    {
        public const float PigeonryInteractionDurationSec = 2f;
        public const float AssassinationStealthPatrolSidetrackedDurationSec = 2.0f;
        public const float HidingInPatrolMinDuration = 1.5f;    // time in seconds
        public const float HidingInPatrolRejoinDelay = 1.0f;    // time in seconds
        public const float SelectionRange = 20f;
        public const float EnterCombatPointOfNoReturnDistance = 5f;
        public const float EnterCombatUnsheathWeaponHighProfileDistance = 10f;
        public const float EnterCombatUnsheathWeaponLowProfileDistance = 7f;
        public const float StartCombatDistance = 4f;
        public const float StartCombatDistanceVariation = 3f;
        public const float StartCombatReferenceSpeed = 6.28f;
        public const float ChasingSuccessDistance = 1f;
        /// <summary>
        /// The Sqr constants are the base distance multiplied by itself, for comparing against
        /// squared distances: 1 * 1 = 1 here, and 4 * 4 = 16 for the parkour variant.
        /// </summary>
        public const float ChasingSuccessDistanceSqr = ChasingSuccessDistance * ChasingSuccessDistance;
        public const float ChasingSuccessDistanceParcour = 4f;
        public const float ChasingSuccessDistanceParcourSqr = ChasingSuccessDistanceParcour * ChasingSuccessDistanceParcour;
        public const float InspectionPokingSuccessDistance = 0.7f;
        /// <summary>
        /// Squared forms: 0.7 * 0.7 = 0.49 for poking, and 4 * 4 = 16 for
        /// InspectionSuccessDistanceSqr below.
        /// </summary>
        public const float InspectionPokingSuccessDistanceSqr = InspectionPokingSuccessDistance * InspectionPokingSuccessDistance;
        public const float InspectionSuccessDistance = 4.0f;
        public const float InspectionSuccessDistanceSqr = InspectionSuccessDistance * InspectionSuccessDistance;
        public const float PushDistance = 0.7f;
        /// <summary>
        /// 0.7 * 0.7 = 0.49; the abort radius squared below is 2 * 2 = 4, so the abort distance is
        /// larger than the push distance.
        /// </summary>
        public const float PushDistanceSqr = PushDistance * PushDistance;
        public const float PushAbortDistance = 2f;
        public const float PushAbortDistanceSqr = PushAbortDistance * PushAbortDistance;
        public const float StartTalkDistance = 2f;
        public const float StartDeliveryDistance = 1.5f;
        public const float StartFreeCapturedNpcsDistance = 1f;
        public const float StartHidingDistance = 3f;
        public const float StartOffMeshLinkDistance = 1f;
        public const float ClickDistanceLeaveHotspotAndMoveTo = 2f;
        public const float HideoutSearchRange = 4f;
        public const float MinLeapOfFaithHeight = 2f;
        public const float LeapOfFaithConeStartHeight = 5;
        public const float LeapOfFaithConeEndHeight = 50;
        public const float LeapOfFaithConeStartDistance = 10;
        public const float LeapOfFaithConeEndDistance = 20;

        public const int MaxSkillRank = 5;

        public const int DeathTurnDuration = 70;
        public const float BenchInactiveAfterAssassinationDurationSec = 10f;   // Set bench to inactive after the assassination for a few seconds, so the player can quit his first assassination
        public const int RecentlyEnemyKilledAfterCombatTurns = 50;             // How many turns after combat will an enemy be marked as recently killed
        public const float MaxEnemyAwareDistance = 25f;

        public const int MaxClimbingHitCount = 1;
        public const int TurnUpdateableBucketScaling = 20;
        public const float NearBucketMaxRadius = 10;
        public const float SkipEntityRatio = 0.5f;                  // how many entities will remain actually turn-updating during a heavy load? [0.0f-1.0f]
        public const float MinHealthThreshold = 1f;
        public const int TurnUpdateableRegisterOffset = 7;

        public const float SeduceApproachedDistancePatrol = 4.0f;
        public const float SeduceApproachedDistancePatrolCheck = 1.0f;
        public const float SeduceApproachedDistanceEnemy = 3.0f;
        /// <summary>
        /// 3 * 3 = 9; the two patrol distances above have no squared form.
        /// </summary>
        public const float SeduceApproachedDistanceEnemySqr = SeduceApproachedDistanceEnemy * SeduceApproachedDistanceEnemy;
        public const float SeduceRange = 7.9f;
        public const float MaxSeduceDancingDuration = 10.0f;

        /// <summary>
        /// Only the squared form is public: 0.75 * 0.75 = 0.5625, and the sticky bomb pair below
        /// gives the same 0.5625.
        /// </summary>
        private const float GreedyApproachedDistance = 0.75f;

        public const float GreedyApproachedDistanceSqr = GreedyApproachedDistance * GreedyApproachedDistance;
        private const float StickyBombApproachedDistance = 0.75f;

        public const float StickyBombApproachedDistanceSqr = StickyBombApproachedDistance * StickyBombApproachedDistance;

        //distance an enemy runs away from a sticky bomb before it explodes
        public const float StickyBombPanicRunDistance = 2.5f;

        public const float AlertedNotorietyMin = 0.5f;
        public const float ExposedNotorietyThreshold = 0.99f;
        public const float NotorityEqualityThreshold = 0.001f;
        public const float NotorietyMax = 1f;

        /// <summary>
        /// The base radii stay private and are exposed only as squares: escort 3.5 * 3.5 = 12.25,
        /// captive 2 * 2 = 4.
        /// </summary>
        private const float ThreatEscortDistanceEnemy = 3.5f;
        public const float ThreatEscortDistanceEnemySqr = ThreatEscortDistanceEnemy * ThreatEscortDistanceEnemy;
        private const float ThreatCaptiveDistanceEnemy = 2f;
        public const float ThreatCaptiveDistanceEnemySqr = ThreatCaptiveDistanceEnemy * ThreatCaptiveDistanceEnemy;

        /// <summary>
        /// Bitwise OR of the walkable preset and every listed traversal layer mask, so a NavMesh
        /// query given this mask may use any of these layers; SpawnHelper.SpawnHireling passes it
        /// to ComputeSpawnPos for its path checks.
        /// </summary>
        public static readonly int AutoPassableNavMeshLayerMask = NavMeshLayers.WalkableLayerMaskPreset
                                                                  | NavMeshLayers.ClimbLayerMask
                                                                  | NavMeshLayers.JumpDownLayerMask
                                                                  | NavMeshLayers.BalanceLayerMask
                                                                  | NavMeshLayers.JumpHorizontalLayerMask
                                                                  | NavMeshLayers.RunPassOverLayerMask
                                                                  | NavMeshLayers.RunPassOverDownLayerMask
                                                                  | NavMeshLayers.ParkourSequenceLayerMask;

        public const int KillTokenCooldownBleeding = 9;

        /// <summary>
        /// Members take implicit values from 0 in listed order, Definition 0 up to LogicInterface
        /// 36, so inserting a member renumbers every one after it; new members belong before
        /// LogicInterface to keep it last.
        /// </summary>
        public enum ComponentPriorities
        {
            Definition = 0, //always first
            UnityComponentCache,
            EntityTracking,
            Effect,
            GameObjectProxy,
            WeaponHandlerCache,
            NavAgentSurrogate,
            StateMachines,
            Patrol,
            CharacterAi,
            SpawnPoint,
            Participant,
            HeadIcon,
            SelectionIcon,
            RooftopgardenClothes,
            InteractableLocators,
            CodexEntry,
            Vision,
            Highlight,
            Projectile,
            PlayerEventHandler,
            AssassinInteraction,
            KillFromHaystack,
            KillFromBench,
            KillFromRooftopGarden,
            CharacterAppearance,
            PigeonryComponent,
            StalkingZoneComponent,
            MissionResult,
            SelectionCollider,
            Escort,
            Captive,
            Rules,
            Skills,
            Buffs,
            EntityStats,
            LogicInterface // always last
        }

        /// <summary>
        /// Enum.GetValues yields an EDetectionRange array; the cast to int[] works only while the
        /// enum's underlying type is int and would throw InvalidCastException otherwise. Computed
        /// once when the class is initialized.
        /// </summary>
        public static readonly int[] DetectionRangeValues = (int[])System.Enum.GetValues(typeof(EDetectionRange));

        /// <summary>
        /// Values are explicit, 0 to 6, so reordering these lines does not change any number.
        /// </summary>
        public enum BuffPriorities
        {
            Overwriting = 0,
            NumberMaximum = 1,
            NumberMinimum = 2,
            NumberAdditive = 3,
            NumberMultiplicative = 4,
            BooleanAnd = 5,
            BooleanOr = 6
        }


        /// <summary>
        /// Indexed by (int)EMovementSpeed; null until InitializeDefaultSpeeds runs, then shared by
        /// every caller for the rest of the process.
        /// </summary>
        private static float[] DefaultSpeeds;

        public static bool AreDefaultSpeedsInitialized
        {
            get
            {
                return DefaultSpeeds != null;
            }
        }

        /// <summary>
        /// Extension lookup into the table; throws NullReferenceException if called before
        /// InitializeDefaultSpeeds, and returns 0 for any speed other than the five filled in
        /// there.
        /// </summary>
        public static float GetDefaultSpeedValue(this EMovementSpeed _speed)
        {
            return DefaultSpeeds[(int)_speed];
        }

        /// <summary>
        /// Only the first call builds the table; later calls return at once and ignore their
        /// controller, so the values come from whichever AnimationController was passed first.
        /// </summary>
        public static void InitializeDefaultSpeeds(AnimationController _animationController)
        {
            if (DefaultSpeeds != null)
            {
                // Already initialized
                return;
            }

            // Sized by the member count, which matches the (int) indexing only while
            // EMovementSpeed values run contiguously from 0; a value at or above the count throws
            // IndexOutOfRangeException here or in GetDefaultSpeedValue.
            DefaultSpeeds = new float[System.Enum.GetValues(typeof(EMovementSpeed)).Length];

            SetDefaultSpeed(_animationController, EMovementSpeed.Stance_Walk);
            SetDefaultSpeed(_animationController, EMovementSpeed.Stance_Crouch);
            SetDefaultSpeed(_animationController, EMovementSpeed.Stance_Run);
            SetDefaultSpeed(_animationController, EMovementSpeed.Stance_Default);
            SetDefaultSpeed(_animationController, EMovementSpeed.Stance_GreedyRun);
        }

        /// <summary>
        /// Stores the controller's computed speed for one stance; relies on DefaultSpeeds already
        /// being allocated by the caller.
        /// </summary>
        private static void SetDefaultSpeed(AnimationController _animationController, EMovementSpeed _movementSpeed)
        {
            DefaultSpeeds[(int)_movementSpeed] = _animationController.CalculateSpeed(_movementSpeed);
        }
    }

    /// <summary>
    /// Usage: add this to LogicExecutor while executing, and to AwarenessEventManager::NeutralizeTradeoff to delay awareness event processing.
    /// Executes after the actual frame with a specific delay between them.
    /// </summary>
    public class SimpleLogicExecutorFrameJob : ILogicExecutorJob, ILogicExecutorFrameJob
    {
        /// <summary>
        /// No validation: any time and a null action are accepted, and a null action only fails
        /// later when Execute runs.
        /// </summary>
        public SimpleLogicExecutorFrameJob(float _time, Action _action)
        {
            ExecutionGameTime = _time;
            Action = _action;
        }

        /// <summary>
        /// Fixed at construction; Execute does not compare it with any clock, so timing is left to
        /// whatever calls Execute.
        /// </summary>
        public float ExecutionGameTime { get; private set; }

        public Action Action { get; private set; }

        public void Execute()
        {
            // Runs the stored delegate directly; exceptions from it propagate to the caller.
            Action.Invoke();
        }
    }

    /// <summary>
    /// Usage: add this to LogicExecutor while executing, and to AwarenessEventManager::NeutralizeTradeoff to delay awareness event processing.
    /// Executes after the actual turn with a specific delay between them.
    /// </summary>
    public class SimpleLogicExecutorTurnJob : ILogicExecutorJob, ILogicExecutorTurnJob
    {
        /// <summary>
        /// Same shape as the frame job, but keyed by an int game turn instead of a float game time.
        /// </summary>
        public SimpleLogicExecutorTurnJob(int _turn, Action _action)
        {
            ExecutionGameTurn = _turn;
            Action = _action;
        }

        /// <summary>
        /// Fixed at construction and not checked by Execute.
        /// </summary>
        public int ExecutionGameTurn { get; private set; }

        public Action Action { get; private set; }

        public void Execute()
        {
            // Throws NullReferenceException if the job was built with a null action.
            Action.Invoke();
        }
    }
}
