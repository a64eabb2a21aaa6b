/*
 * Runs the mission's melee combat encounter from one scene instance. It keeps a pool of
 * participant objects and attaches the player and nearby enemies to a live list. Each active frame
 * it refreshes shared multipliers, flags participants for navmesh position updates, grants one
 * enemy at a time the right to attack through a weighted random draw, and drives every
 * participant's behaviour. A participant leaves through its exit event, which queues it for return
 * to the pool at the end of FrameUpdate. EnterCombat attaches the player first, so loops that
 * start at index 1 treat index 0 as the player.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Audio;
using Assets.Scripts.Crowd;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Debug;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic
{
    /// <summary>
    /// Also receives entity-removal callbacks, so a participant whose entity leaves the entity list
    /// is made to exit combat.
    /// </summary>
    public class CombatController : MonoBehaviour, IEntityRemovedFromListHandler
    {
        public float KillTokenDecayTime = 5;

        /// <summary>
        /// When set, each active frame pulls in every eligible enemy within AutoEnterCombatDistance
        /// of the player, measured on the XZ plane, through CloseEnemiesEnterCombat.
        /// </summary>
        public bool EnableAutoEnterCombat;
        /// <summary>
        /// When cleared, IsTooFarFromEnemies reports true only once the player is the last
        /// participant left.
        /// </summary>
        public bool EnableAutoExitCombat = true;
        /// <summary>
        /// Squared before use and compared against the horizontal squared distance to the player.
        /// </summary>
        public float AutoEnterCombatDistance = 10;
        /// <summary>
        /// Squared and compared against the full 3D squared distance from each enemy to the player.
        /// </summary>
        public float AutoExitCombatDistance = 10;
        public float PlayerMaxAttackDistance = 3.5f;
        /// <summary>
        /// Sets how many pooled participants LoadMission creates and the cap that
        /// CanParticipantJoin enforces, freeing a slot by making an idle enemy leave.
        /// </summary>
        public int MaxParticipantCount = 8;
        public float ExitCombatHoldIdle = 2;

        /// <summary>
        /// Scales LastFullUpdate into the smoothing weight s = t*k/(t*k + 0.1); for example t = 0.2
        /// and k = 3 give 0.6/0.7, about 0.857, so longer gaps between updates move positions
        /// further per update.
        /// </summary>
        public float EnemyPositioningSensitivity = 3;
        public float EnemyMinAttackDistance = 2;
        public float EnemyMaxAttackDistance = 3;
        /// <summary>
        /// Lower clamp for an enemy's internal desired distance and the point at which the surround
        /// weight reaches full strength.
        /// </summary>
        public float EnemyBestAttackDistance = 2.2f;
        /// <summary>
        /// Multiplied by the strafing factor and added to an enemy's desired target distance, so
        /// player movement toward or away from an enemy shifts its spacing.
        /// </summary>
        public float EnemyVariationAttackDistance = 0.5f;
        public float EnemyCancelAttackThreshold = 1;
        /// <summary>
        /// Path length that bounds how far one undisturbed-position update may move a participant,
        /// and the ± band for the straight-line fallback distance.
        /// </summary>
        public float EnemySolutionDistance = 1.5f;
        /// <summary>
        /// Lower bound of AvoidDistance, so small agents still keep at least this spacing.
        /// </summary>
        public float EnemyAvoidanceRadius = 2.0f;
        public float EnemyAvoidanceDamping = 0.2f;
        /// <summary>
        /// Enemies whose path distance to the target is at or above this skip surround and fallback
        /// logic; it is also the upper clamp of the internal desired distance.
        /// </summary>
        public float EnemySurroundMaxRadius = 6;
        /// <summary>
        /// When the midpoint of the open arc deviates from the current bearing by no more than this
        /// many degrees, the enemy is not rotated around its target.
        /// </summary>
        public float EnemySurroundIgnoreAngle = 10;
        /// <summary>
        /// Starting left and right cover in degrees when no neighbour narrows either side.
        /// </summary>
        public float EnemySurroundCoverAngle = 120;
        public float EnemySurroundDamping = 0.2f;
        public float EnemyFinalDamping = 0.2f;
        public float EnemyFallbackDamping = 0.1f;
        /// <summary>
        /// Starting sum of the fallback term; alone it gives (2 * -0.75)^5 ≈ -7.6, clamped to -1,
        /// so an enemy with no closer neighbours drifts inward.
        /// </summary>
        public float EnemyFallbackFactorBase = -0.75f;
        /// <summary>
        /// Distance at which a closer neighbour stops adding to the fallback sum; the neighbour's
        /// contribution is 1 - (d/this)^2.
        /// </summary>
        public float EnemyFallbackDistance = 2.5f;
        public float EnemyStopParryDistance = 4.5f;
        public float MaxCouldNotReachTargetTime = 1;
        /// <summary>
        /// A waiting time below this lets ScheduleFullUpdates stop after one pick; it is also the
        /// minimum added to CouldNotReachTarget per failed path.
        /// </summary>
        public float MaxFullUpdateInterval = 0.49f;
        /// <summary>
        /// Distance cutoff for player target searches; the angle limit below is turned into a
        /// cosine threshold in FindTargetInDirection.
        /// </summary>
        public float MaxTargetDistance = 20;
        public float MaxTargetAngle = 60;
        public bool EnableComboChangeTarget;

        /// <summary>
        /// EnableKillTokenKill is true only when both the preset and runtime switches are set.
        /// </summary>
        public bool EnableKillTokenKillPreset = true;
        public bool EnableKillTokenKillRuntime = true;
        public float KillTokenDecayDurationCombat = 5;
        public float KillTokenDecayDurationNormal = 3;
        public float KillTokenModeDecayDurationCombat = 5;
        public float KillTokenModeDecayDurationNormal = 3;

        public bool EnableEnemyAttack = true;
        public float EnemyBehaviourAllyFlagMaxAge = 5;

        public float ParryStanceDuration = 0.3f;

        public bool ForceAttackAnimationId = false;
        public int AttackAnimationId = 1;
        public bool ForceComboAnimationId = false;
        public int ComboAnimationId = 1;
        public bool ForceRandomAnimationParam = false;
        public float RandomAnimationParam = -1.0f;

        /// <summary>
        /// Minimum seconds between two attack grants, multiplied by the smallest
        /// GlobalSchedulerCooldownMultiplier among participants; for example 4 * 0.5 allows a grant
        /// every 2 s.
        /// </summary>
        public float SchedulerGlobalCooldown = 4;

        public float AgentParrySpeed = 1;
        public float AgentStrafeSpeed = 2;
        public float AgentMoveSpeed = 5.12f;
        public float AgentAcceleration = 25;
        public float AgentAngularSpeed = 1080 * 4.0f / 3.0f;

        public bool EnableFollowAgent = true;
        public float FollowAgentDamping = 0.2f;
        public bool EnableSpeedBoost = true;
        public float SpeedBoostFactor = 0.3f;
        public float SpeedReduceFactor = 0.2f;
        public float SpeedBoostThresholdMax = 7;
        public float SpeedBoostThresholdMin = 3.5f;

        public float StayOnNavMeshDamping = 0.1f;
        public float StrafeDistanceStart = 0.3f;
        public float StrafeDistanceStop = 0.15f;

        public float HitDistance = 1.5f;
        public float HitTimeOffset;
        public float HitCorrectionDamping = 0.2f;

        public SlowMotionEventData SlowMotionParryKillMove;

        /// <summary>
        /// Keyed by attack type as int; GetTargetHitTime reads element 0 as the hit time in seconds
        /// from the start of the next animator state, and a negative value makes it fall through to
        /// the animation's Hit event.
        /// </summary>
        public BBDictionary<int, float[]> HitDistanceOverride = new BBDictionary<int, float[]>
                                                                {
                                                                    {(int) AttackMeleeType.Normal_01, new[] {0.6f, 1.5f}},
                                                                    {(int) AttackMeleeType.HeavyAttack_01, new[] {0.6f, 0.8f}},
                                                                    {(int) AttackMeleeType.SlamAttack_01, new[] {0.6f, 1.5f}},
                                                                    {(int) AttackMeleeType.WaveAttack_01, new[] {0.5f, 1.2f}},
                                                                    {(int) AttackMeleeType.Assassination_01, new[] {0.6f, 1.5f}},
                                                                };

        public CombatUiData CombatUiData = new CombatUiData();

        public bool DebugPlayerImmortal = false;
        public bool DebugEnemiesImmortal = false;
        public bool DebugDisableCriticalDamage;
        public bool DebugShowInfo;

        /// <summary>
        /// Set only by AddParticipant when a new participant actually attaches, not for the player
        /// or for repeat calls on someone already in combat.
        /// </summary>
        public int LastParticipantJoinedTurn
        {
            get { return m_LastParticipantJoinedTurn; }
        }

        public IParticipantCarrier LastJoinedParticipant
        {
            get { return m_LastJoinedParticipant; }
        }

        private int m_LastParticipantJoinedTurn;
        private IParticipantCarrier m_LastJoinedParticipant;

        public bool EnableKillTokenKill
        {
            get { return EnableKillTokenKillPreset && EnableKillTokenKillRuntime; }
        }

        public CombatParticipant GetParticipant(int _i)
        {
            return m_participants[_i];
        }

        public int ParticipantCount()
        {
            return m_participants.Count;
        }

        /// <summary>
        /// Clamped at zero because AttachParticipant itself does not check the cap, so the live
        /// count can exceed MaxParticipantCount; for example 9 participants with a cap of 8 still
        /// report 0.
        /// </summary>
        public int AvailableParticipantSlots()
        {
            return Mathf.Max(MaxParticipantCount - ParticipantCount(), 0);
        }

        // Caches to prevent garbage generation.
        private readonly BBList<CombatParticipant> m_participantCache = new BBList<CombatParticipant>();
        /// <summary>
        /// Participants detached during this frame; FrameUpdate moves them into the cache only at
        /// its end, so an object leaving combat is not handed out again mid-frame.
        /// </summary>
        private readonly BBList<CombatParticipant> m_participantRemove = new BBList<CombatParticipant>();
        /// <summary>
        /// Live participants in attach order; the player is at index 0 when EnterCombat starts from
        /// an empty list.
        /// </summary>
        private readonly BBList<CombatParticipant> m_participants = new BBList<CombatParticipant>();
        /// <summary>
        /// Scratch list that ScheduleAttacks refills each call with enemies whose own cooldown has
        /// elapsed.
        /// </summary>
        private readonly BBList<CombatParticipant> m_localCooldownCompleted = new BBList<CombatParticipant>();

        public CombatParticipant PlayerParticipant { get; private set; }
        /// <summary>
        /// Static so the static IsPlayerEscapeAllowed can read it; EnterCombat sets it and
        /// ExitCombat, LoadMission and UnloadMission clear it.
        /// </summary>
        public static bool IsActive { get; private set; }
        public EnterCombatMode PlayerEnterCombatMode { get; set; }
        public ExitCombatMode PlayerExitCombatMode { get; set; }

        /// <summary>
        /// Minimum of all participants' flee multipliers, never above 1, recomputed on each active
        /// frame.
        /// </summary>
        public float GlobalFleeChanceMultiplier { get; private set; }
        /// <summary>
        /// Both timestamps start at float.MinValue in EnterCombat, so the time since either event
        /// reads as huge until something sets them.
        /// </summary>
        public float GlobalAllyGotComboKilledTime { get; set; }
        public float GlobalAllyGotAttackedTime { get; set; }

        /// <summary>
        /// Set once RecommendedCameraMode sees a camera event and reset whenever FinalKillTarget is
        /// assigned, so a new target waits for a fresh event.
        /// </summary>
        private bool m_finalKillCameraStarted;

        private EntityId m_finalKillTarget = EntityId.InvalidId;

        public EntityId FinalKillTarget
        {
            get { return m_finalKillTarget; }
            // Any assignment, including the same or an invalid id, resets the camera-started flag.
            private set
            {
                m_finalKillTarget = value;
                m_finalKillCameraStarted = false;
            }
        }

        /// <summary>
        /// Nesting counter rather than a flag: fleeing is allowed while it is zero or below.
        /// </summary>
        private int m_isFleeingAllowed;

        public bool IsFleeingAllowed
        {
            get { return m_isFleeingAllowed <= 0; }
            // Each false adds one block and each true removes one; for example false, false, true
            // leaves 1, so fleeing stays disallowed until one more true.
            set { m_isFleeingAllowed += value ? -1 : 1; }
        }

        /// <summary>
        /// Last logic turn processed; starting at -1 makes the first active frame count as a new
        /// turn.
        /// </summary>
        private int m_updateTurn = -1;
        /// <summary>
        /// True only on the first frame of a new logic turn, so Behave runs once per turn while
        /// Update runs every frame.
        /// </summary>
        private bool m_isTurnUpdate;

        private int m_killTokenCountRequired;

        public int KillTokenCountRequired
        {
            get { return 0; }
            set { m_killTokenCountRequired = value; }
        }

        public AudioCombatController AudioController { get; private set; }

        private Highlight m_activeHighlight;

        /// <summary>
        /// Moves the combat highlight layer from the old participant to the new one; assigning the
        /// current value does nothing, and null just removes it.
        /// </summary>
        public Highlight ActiveHighlight
        {
            get { return m_activeHighlight; }
            set
            {
                if (value == m_activeHighlight)
                    return;

                if (m_activeHighlight != null)
                    m_activeHighlight.RemoveMode(Highlight.EHighlightLayer.Combat);
                m_activeHighlight = value;
                if (m_activeHighlight != null)
                    m_activeHighlight.SetMode(Highlight.EHighlightLayer.Combat, Highlight.ESelectionMode.On);
            }
        }

        public bool PlayerIsFleeing
        {
            get { return PlayerParticipant != null && PlayerParticipant.WantsToFlee; }
        }

        /// <summary>
        /// Requires active combat, the check method, and no pending state change on the player's
        /// main state machine, so an escape cannot override a scheduled state.
        /// </summary>
        public static bool IsPlayerEscapeAllowed
        {
            get
            {
                return  IsActive &&
                        Instance.CheckPlayerEscapeAllowed() &&
                        LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerMain.ScheduledStateType == EStateType.Invalid;
            }
        }

        /// <summary>
        /// Assigned in Awake, Initialize and LoadMission, and cleared in Release and OnDestroy.
        /// </summary>
        public static CombatController Instance { get; private set; }

        /// <summary>
        /// Shared scratch results for navmesh sampling, raycasts and path queries, reused across
        /// participants to avoid allocations each frame.
        /// </summary>
        private UnityEngine.NavMeshHit m_dummyHit;
        private readonly NavMeshPath m_pathPart1 = new NavMeshPath();
        private readonly NavMeshPath m_pathPart2 = new NavMeshPath();

        private float m_schedulerGlobalCooldownMultiplier = 1;
        /// <summary>
        /// Time of the most recent attack grant, compared against the scaled global cooldown.
        /// </summary>
        private float m_schedulerLastCooldownTime;
        private float m_minSeenGlobalFleeChanceMultiplier = 1;
        private static GameObject m_GameObject;

        /// <summary>
        /// Creates the combat object from the "Combat" asset through the mission helper and stores
        /// both the object and its component for later lookup and Release.
        /// </summary>
        public static void Initialize()
        {
            m_GameObject = Assets.Scripts.Mission.Helpers.Instantiate("Combat", false);
            Instance = m_GameObject.GetComponent<CombatController>();
        }

        /// <summary>
        /// Destroying the object also runs OnDestroy, which clears Instance and releases the audio
        /// controller.
        /// </summary>
        public void Release()
        {
            Destroy(m_GameObject);
            Instance = null;
        }

        /// <summary>
        /// Resets the encounter state for a new mission and registers for entity-removal callbacks.
        /// </summary>
        public void LoadMission()
        {
            Instance = this;
            IsActive = false;
            PlayerParticipant = null;
            KillTokenCountRequired = LogicMain.PlayerEntity.PlayerStats.Get_int(StatTypes.EStatType.Player_KillTokenRequiredForKill);
            // Pre-fills the pool so the first MaxParticipantCount joins reuse objects instead of
            // allocating.
            for (int i = 0; i < MaxParticipantCount; ++i)
                m_participantCache.Add(new CombatParticipant(this));
            LogicMain.EntityManager.RegisterHandler(this);
        }

        /// <summary>
        /// Drops all live participants and clears the highlight; pooled entries in the cache are
        /// kept.
        /// </summary>
        public void UnloadMission()
        {
            KillTokenCountRequired = 0;
            m_participants.ClearIfNotEmpty();
            IsActive = false;
            ActiveHighlight = null;
        }

        /// <summary>
        /// One frame of combat while it is active: nearby enemies join, multipliers, positions and
        /// the attack schedule are updated, every participant runs its behaviour (and, once per
        /// turn, its behaviour tree), and combat ends when the player flees or no enemy is near.
        /// Participants that left are returned to the pool.
        /// </summary>
        public void FrameUpdate()
        {
            if (IsActive)
            {
                // Comparing against the stored turn lets several frames share one logic turn.
                m_isTurnUpdate = m_updateTurn != LogicMain.CurrentTurn;
                m_updateTurn = LogicMain.CurrentTurn;

                if (EnableAutoEnterCombat)
                    CloseEnemiesEnterCombat();
                // Multipliers are refreshed first so ScheduleAttacks uses this frame's cooldown
                // multiplier, and full updates are flagged before UpdateDesiredPositions, which
                // recomputes only flagged participants.
                UpdateGlobalMultipliers();
                ScheduleFullUpdates();
                UpdateDesiredPositions();
                // No new attack is granted while any enemy's attack, taunt or skill has not yet
                // hit.
                if (EnableEnemyAttack && !EnemyAttackInProgress())
                    ScheduleAttacks();

                // Backwards, since a participant that exits is removed from the list.
                for (int i = m_participants.Count - 1; i >= 0; --i)
                {
                    // One participant's update can make several others exit, leaving the index
                    // beyond the shrunken list.
                    if (i >= m_participants.Count)
                        continue;
                    CombatParticipant participant = m_participants[i];
                    if (m_isTurnUpdate)
                        participant.Behave();
                    participant.Update();
                }

                // Checked again because a participant's update can already have ended combat.
                if (IsActive)
                {
                    // With the player detached, combat closes as EnemiesTooFar; fleeing or
                    // distance ends it only once the player participant reports it is ready to
                    // exit.
                    if (PlayerParticipant == null)
                        ExitCombat(ExitCombatMode.EnemiesTooFar);
                    else if (PlayerParticipant.WantsToFlee && PlayerParticipant.ReadyForExitCombat())
                        ExitCombat(ExitCombatMode.PlayerFlee);
                    else if (IsTooFarFromEnemies() && PlayerParticipant.ReadyForExitCombat())
                        ExitCombat(ExitCombatMode.EnemiesTooFar);
                }
            }

            // Runs even when combat is inactive, so participants detached by ExitCombat return to
            // the pool at the end of that frame's call.
            for (int i = 0; i < m_participantRemove.Count; ++i)
                m_participantCache.Add(m_participantRemove[i]);
            m_participantRemove.ClearIfNotEmpty();
        }

        /// <summary>
        /// The audio controller is created here because AttachParticipant and DetachParticipant
        /// report to it.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            AudioController = new AudioCombatController();
        }

        private void OnDestroy()
        {
            Instance = null;
            AudioController.Release();
        }

        /// <summary>
        /// Takes the front pooled object, or allocates one when the pool is empty, binds it to the
        /// carrier's proxy and appends it, so the first attach after an empty list lands at index
        /// 0.
        /// </summary>
        private CombatParticipant AttachParticipant(IParticipantCarrier _carrier)
        {
            Profiling.Start("CombatController::AttachParticipant()");

            CombatParticipant loParticipant;
            if (m_participantCache.Count == 0)
            {
                loParticipant = new CombatParticipant(this);
            }
            else
            {
                loParticipant = m_participantCache[0];
                m_participantCache.RemoveAt(0);
            }
            loParticipant.Proxy = _carrier.CombatParticipantProxy;
            // Undone in DetachParticipant, so a pooled object carries no handler from its previous
            // use.
            loParticipant.OnExitCombat += OnCharacterExit;

            m_participants.Add(loParticipant);

            Profiling.Start("AudioController.OnParticipantEnter");
            AudioController.OnParticipantEnter(loParticipant);
            Profiling.Stop();

            Profiling.Stop();
            return loParticipant;
        }

        /// <summary>
        /// Removes from the live list at once but defers pooling through the remove list, and
        /// clears the highlight if it pointed at this participant.
        /// </summary>
        private void DetachParticipant(CombatParticipant _participant)
        {
            m_participantRemove.Add(_participant);
            m_participants.Remove(_participant);
            AudioController.OnParticipantExit(_participant);
            _participant.OnExitCombat -= OnCharacterExit;

            if (ActiveHighlight == _participant.Highlight)
                ActiveHighlight = null;
        }

        /// <summary>
        /// Resetting PlayerExitCombatMode to Invalid re-enables CloseEnemiesEnterCombat for this
        /// encounter.
        /// </summary>
        public void EnterCombat()
        {
            ActiveHighlight = null;
            IsActive = true;
            PlayerExitCombatMode = ExitCombatMode.Invalid;
            SelectionManager.Instance.UpdateSelection();

            // The player is attached before any enemy, which places it at index 0 for loops that
            // skip it.
            CombatParticipant playerParticipant = AttachParticipant(LogicMain.PlayerEntity);
            playerParticipant.EnterCombat(PlayerEnterCombatMode);
            PlayerParticipant = playerParticipant;

            GlobalFleeChanceMultiplier = 1;
            GlobalAllyGotComboKilledTime = float.MinValue;
            GlobalAllyGotAttackedTime = float.MinValue;
        }

        /// <summary>
        /// Returns whether the carrier ends up in combat; the carrier must be a Character, because
        /// of the cast passed to CanParticipantJoin.
        /// </summary>
        public bool AddParticipant(IParticipantCarrier _participant, EnterCombatMode _mode)
        {
            // A repeat join only marks the existing participant as knowingly in combat, which
            // makes it eligible for full updates, and does not attach it again.
            if (_participant.CombatParticipantProxy.IsInCombat)
            {
                _participant.CombatParticipantProxy.CombatParticipant.KnowinglyInCombat = true;
                return true;
            }

            // When the cap is reached, this may make an idle enemy leave to free a slot, or make
            // the candidate flee instead.
            if (CanParticipantJoin((Character) _participant) == false)
            {
                return false;
            }

            CombatParticipant participant = AttachParticipant(_participant);
            participant.EnterCombat(_mode);

            m_LastParticipantJoinedTurn = LogicMain.CurrentTurn;
            m_LastJoinedParticipant = _participant;
            return true;
        }

        /// <summary>
        /// Both minimums start at 1, so values above 1 never raise them; for example 0.8 and 1.5
        /// give 0.8, and an empty list gives 1.
        /// </summary>
        public void UpdateGlobalMultipliers()
        {
            m_schedulerGlobalCooldownMultiplier = 1;
            m_minSeenGlobalFleeChanceMultiplier = 1;
            for (int i = 0; i < m_participants.Count; i++)
            {
                CombatParticipant participant = m_participants[i];
                m_schedulerGlobalCooldownMultiplier = Mathf.Min(participant.GlobalSchedulerCooldownMultiplier, m_schedulerGlobalCooldownMultiplier);
                m_minSeenGlobalFleeChanceMultiplier = Mathf.Min(participant.GlobalFleeChanceMultiplier, m_minSeenGlobalFleeChanceMultiplier);
            }
            GlobalFleeChanceMultiplier = m_minSeenGlobalFleeChanceMultiplier;
        }

        /// <summary>
        /// Predicts the absolute time of the coming hit from the state that animator layer 0 is
        /// transitioning into; callers compare the result with LogicMain.CurrentTime.
        /// </summary>
        public float GetTargetHitTime(CombatBehaviour _behaviour, AttackMeleeType _attackMeleeType)
        {
            AnimatorStateInfo loCurrent = _behaviour.Animator.GetNextAnimatorStateInfo(0);

            float[] data;
            if (HitDistanceOverride.TryGetValue((int) _attackMeleeType, out data))
            {
                float hitTimeOverride = data[0];
                // For example, at time 10 with override 0.6, normalized time 0.25 and length 1.2,
                // the hit is expected at 10 + 0.6 - 0.3 = 10.3.
                if (hitTimeOverride >= 0)
                    return LogicMain.CurrentTime + hitTimeOverride - loCurrent.normalizedTime * loCurrent.length;
            }

            // The first clip with a Hit event wins; the event time is normalized, so it is
            // multiplied by the state length in the same way as the elapsed part.
            AnimatorClipInfo[] clipInfo = _behaviour.Animator.GetNextAnimatorClipInfo(0);
            for (int i = 0; i < clipInfo.Length; i++)
            {
                UnityEngine.AnimationClip clip = clipInfo[i].clip;
                AnimatorData.Event evnt = _behaviour.AnimatorDataController.GetEventByMotion(clip, AnimatorEventType.Hit);
                if (evnt != null)
                    return LogicMain.CurrentTime + evnt.m_time * loCurrent.length - loCurrent.normalizedTime * loCurrent.length;
            }

            // With neither an override nor a Hit event, the hit is assumed to happen almost at
            // once.
            return LogicMain.CurrentTime + 0.1f;
        }

        /// <summary>
        /// Participants flagged last frame restart their timer at zero, then every timer advances
        /// by the frame time, so a just-updated participant reads one frame.
        /// </summary>
        private void ScheduleFullUpdates()
        {
            float frameTime = LogicMain.FrameTime;
            for (int i = 0; i < m_participants.Count; ++i)
            {
                CombatParticipant participant = m_participants[i];
                if (participant.DoFullUpdate)
                {
                    participant.LastFullUpdate = 0;
                    participant.DoFullUpdate = false;
                }
                participant.LastFullUpdate += frameTime;
            }

            // Each pass flags the knowingly-in-combat participant with the longest wait above the
            // current threshold; a wait under MaxFullUpdateInterval ends the search after that
            // pass, otherwise the threshold is reset to the interval and the scan repeats, bounded
            // by the participant count. For example, waits of 0.3 and 0.2 flag only the 0.3
            // participant.
            float longestDelay = 0;
            for (int i = 0; i < m_participants.Count; ++i)
            {
                CombatParticipant candidate = null;
                for (int j = 0; j < m_participants.Count; ++j)
                {
                    CombatParticipant currentCandidate = m_participants[j];
                    float currentDelay = currentCandidate.LastFullUpdate;
                    // Participants not knowingly in combat are never flagged, so their timers keep
                    // growing.
                    if (currentDelay <= longestDelay ||
                        currentCandidate.KnowinglyInCombat == false)
                        continue;
                    longestDelay = currentDelay;
                    candidate = currentCandidate;
                }

                if (candidate == null)
                    break;

                candidate.DoFullUpdate = true;
                if (longestDelay < MaxFullUpdateInterval)
                    break;
                longestDelay = MaxFullUpdateInterval;
            }
        }

        /// <summary>
        /// Grants at most one enemy the right to attack per call, through roulette selection over
        /// SchedulerPriority.
        /// </summary>
        private void ScheduleAttacks()
        {
            // With only the player left there is no enemy to schedule.
            if (m_participants.Count <= 1)
                return;

            if (LogicMain.CurrentTime - m_schedulerLastCooldownTime < SchedulerGlobalCooldown * m_schedulerGlobalCooldownMultiplier)
                return;

            m_localCooldownCompleted.ClearIfNotEmpty();
            // Starts at 1 to skip the player; enemies already holding a grant are left out.
            for (int i = 1; i < m_participants.Count; ++i)
            {
                CombatParticipant participant = m_participants[i];
                if (participant.SchedulerCanAttack)
                    continue;

                EnemyCharacter character = participant.Character as EnemyCharacter;
                EntityStats entityStats = participant.Entity.EntityStats;

                float timeSinceCooldown = LogicMain.CurrentTime - participant.SchedulerCooldownStartTime;
                float delayFactor = EnemyHelper.GetAttackDelayFactor(character);
                float baseCooldown = entityStats.Get_float(StatTypes.EStatType.Character_Conflict_BaseSchedulerCooldown);
                // Each enemy's own cooldown is base stat × attack delay factor × its multiplier;
                // for example 3 × 1.5 × 1 needs more than 4.5 s since its cooldown started.
                if (timeSinceCooldown > baseCooldown * delayFactor * participant.SchedulerCooldownMultiplier)
                {
                    if (participant.CanAttack())
                        m_localCooldownCompleted.Add(participant);
                }
            }

            if (m_localCooldownCompleted.Count == 0)
                return;

            // Roulette selection: with priorities 1 and 3, total 4 and a roll of 0.5 gives 2; the
            // first entry reaches 1 (below 2), the second reaches 4, so the second is chosen.
            float totalPriority = 0;
            for (int i = 0; i < m_localCooldownCompleted.Count; i++)
                totalPriority += m_localCooldownCompleted[i].SchedulerPriority;

            float setPriority = LogicMain.Random.RandF() * totalPriority;

            float prio = 0;
            CombatParticipant choice = null;
            // If the running sum never reaches the roll, for example through rounding, the last
            // candidate stays chosen.
            for (int i = 0; i < m_localCooldownCompleted.Count; i++)
            {
                choice = m_localCooldownCompleted[i];
                prio += choice.SchedulerPriority;
                if (setPriority <= prio)
                    break;
            }

            choice.SchedulerCanAttack = true;
            m_schedulerLastCooldownTime = LogicMain.CurrentTime;

            // Candidates that lost have their priority scaled by their stat multiplier, which
            // changes their odds on the next draw while the winner keeps its value.
            for (int i = 0; i < m_localCooldownCompleted.Count; ++i)
            {
                CombatParticipant participant = m_localCooldownCompleted[i];
                if (participant != choice)
                    participant.SchedulerPriority *= participant.Entity.EntityStats.Get_float(StatTypes.EStatType.Character_Conflict_BaseSchedulerPriorityMultiplier);
            }
        }

        /// <summary>
        /// Reports whether any enemy is still mid-attack, so ScheduleAttacks does not stack a new
        /// grant on top.
        /// </summary>
        private bool EnemyAttackInProgress()
        {
            bool loSomeStillAttacking = false;

            // The loop stops at the first enemy whose attack, taunt or skill has not yet hit.
            for (int i = 1;
                i < m_participants.Count && loSomeStillAttacking == false;
                i++) //start at 1 to skip the player
                switch (m_participants[i].ActiveBehaviour.BehaviourType)
                {
                    case ECombatBehaviourType.SkillAct:
                    case ECombatBehaviourType.Taunt:
                    case ECombatBehaviourType.Attack:
                        loSomeStillAttacking |= !m_participants[i].AttackHasHit;
                        break;
                    default:
                        break;
                }

            return loSomeStillAttacking;
        }

        /// <summary>
        /// Pulls nearby enemies into the running encounter; AddParticipant can still refuse them
        /// when the participant cap is reached.
        /// </summary>
        private void CloseEnemiesEnterCombat()
        {
            // Any set exit mode, such as EndOfCombatImminent from PlayerWantsToFlee, stops new
            // enemies from joining.
            if (PlayerExitCombatMode != ExitCombatMode.Invalid) return;

            Vector3 lPlayerPos = PlayerParticipant.Position;
            float lThresholdSqr = AutoEnterCombatDistance * AutoEnterCombatDistance;
            EntityManager entityManager = LogicMain.EntityManager;
            int characterCount = entityManager.EnemyCharacterCount;
            for (int i = 0; i < characterCount; i++)
            {
                EnemyCharacter lCharacter = entityManager.GetEnemyCharacter(i);

                // Enemies that are detached, already fighting, dead or about to die are skipped
                // before any distance work.
                if (lCharacter.IsAttached == false) continue;
                if (lCharacter.CombatParticipantProxy.IsInCombat) continue;
                if (CharacterHelper.GetDeadOrAboutToDie(lCharacter)) continue;

                Vector3 lPosition = lCharacter.Position;

                // Horizontal distance only, so height differences do not keep an enemy out.
                if (VectorExtensions.DistanceXZSquared(lPosition, lPlayerPos) > lThresholdSqr) continue;
                if (lCharacter.EnemyCharacterStateMachines.CharacterCondition.IsActionAllowed(CharacterCondition.EActionAllowed.AutoEnterCombat) == false) continue;
                if (CharacterHelper.GetIsInParcour(lCharacter)) continue;
                if (EnemyHelper.GetIsRangedUnsheathedOrInAnim(lCharacter, EWeaponType.Crossbow)) continue;
                // Reachability is tested last, after the other checks have filtered most
                // candidates.
                if (CombatHelper.IsCombatReachable(lPosition, lPlayerPos) == false) continue;

                AddParticipant(lCharacter, EnterCombatMode.Auto);
            }
        }

        /// <summary>
        /// Only the first participant with the removed entity's id is made to exit; its exit event
        /// then detaches it, and nothing happens while combat is inactive.
        /// </summary>
        public void OnEntityRemovedFromList(IEntity _entity, int _idx)
        {
            if (IsActive)
            {
                for (int i = 0, c = m_participants.Count; i < c; ++i)
                {
                    CombatParticipant participant = m_participants[i];
                    if (participant.Entity.Id == _entity.Id)
                    {
                        participant.ExitCombat();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs three passes in order: snap every participant onto walkable navmesh, compute
        /// undisturbed positions for flagged participants, then solve final positions, because
        /// solving reads the undisturbed positions of all others.
        /// </summary>
        private void UpdateDesiredPositions()
        {
            int walkableLayerMask = NavMeshLayers.WalkableLayerMaskPreset;

            // Attempt to sample the NavMesh to ensure the player is not trying to go on the water. Also their movement might be blocked by the water otherwise.
            for (int i = 0; i < m_participants.Count; ++i)
            {
                CombatParticipant participant = m_participants[i];
                if (NavigationHelper.CascadingSamplePosition(participant.Position, out m_dummyHit, walkableLayerMask))
                    participant.Position = m_dummyHit.position;
            }

            for (int i = 0; i < m_participants.Count; ++i)
            {
                if (m_participants[i].DoFullUpdate)
                    UpdateUndisturbedPosition(m_participants[i]);
            }

            for (int i = 0; i < m_participants.Count; ++i)
            {
                if (m_participants[i].DoFullUpdate)
                    UpdateSolvedPosition(m_participants[i]);
            }
        }

        /// <summary>
        /// Measures the path distance to the target, then places the undisturbed position at
        /// DesiredTargetDistance back along the path from the target, limited to
        /// EnemySolutionDistance of travel per update.
        /// </summary>
        private void UpdateUndisturbedPosition(CombatParticipant _participant)
        {
            int walkableLayerMask = NavMeshLayers.WalkableLayerMaskPreset;

            CombatParticipant target = _participant.NextTarget;
            if (_participant.IsDead || target == null) return;

            Vector3 lOwnPos = _participant.Position;
            Vector3 lTargetPos = target.Position;

            if (NavMesh.CalculatePath(lOwnPos, lTargetPos, walkableLayerMask, m_pathPart1) &&
                m_pathPart1.status == NavMeshPathStatus.PathComplete)
            {
                _participant.TargetPathDistance = m_pathPart1.CalculateLength();
                _participant.CouldNotReachTarget = 0;
            }
            else
            {
                _participant.TargetPathDistance = float.MaxValue;
                // Each failed path adds at least MaxFullUpdateInterval, so for example two
                // failures at 0.49 add 0.98 even when updates came faster.
                _participant.CouldNotReachTarget += Mathf.Max(_participant.LastFullUpdate, MaxFullUpdateInterval);
            }

            // Provide a fallback when the target position is fairly close to the current position.
            float lDistFirst = 0;
            float lDistSecond = 0;
            bool lFoundInFirst = false;
            // First leg is the current position to the previous desired position; a failed query
            // leaves its length at zero.
            if (NavMesh.CalculatePath(lOwnPos, _participant.DesiredPosition, walkableLayerMask, m_pathPart1) &&
                m_pathPart1.status == NavMeshPathStatus.PathComplete)
            {
                lDistFirst = m_pathPart1.CalculateLength();
            }
            if (NavMesh.CalculatePath(_participant.DesiredPosition, lTargetPos, walkableLayerMask, m_pathPart2) &&
                m_pathPart2.status == NavMeshPathStatus.PathComplete)
            {
                float lTotal = 0;
                // Walks the second leg backward from the target; for example with segments of 1.0
                // then 2.0 from the target and a desired distance of 2.2, the point lies in the
                // second segment at factor (2.2 - 1.0) / 2.0 = 0.6.
                for (int i=m_pathPart2.corners.Length-1; i>=1; --i)
                {
                    float lDist = Vector3.Distance(m_pathPart2.corners[i], m_pathPart2.corners[i -1]);
                    if (lFoundInFirst == false && lTotal + lDist >= _participant.DesiredTargetDistance)
                    {
                        float lFactor = (_participant.DesiredTargetDistance - lTotal) / lDist;
                        _participant.DesiredPositionUndisturbed = Vector3.Lerp(m_pathPart2.corners[i], m_pathPart2.corners[i - 1], lFactor);
                        lFoundInFirst = true;
                    }
                    lTotal += lDist;
                }
                lDistSecond = lTotal;
            }
            // When both legs together exceed the desired distance by more than
            // EnemySolutionDistance, the position is instead cut to EnemySolutionDistance of
            // travel.
            if (lFoundInFirst)
            {
                if (lDistFirst + lDistSecond - _participant.DesiredTargetDistance > EnemySolutionDistance)
                {
                    // The first leg is used when it alone is longer than the step; otherwise the
                    // point lies on the second leg with the first leg's length already counted,
                    // for example 1.0 counted leaves 0.5 along the second leg for a step of 1.5.
                    NavMeshPath path = lDistFirst > EnemySolutionDistance ? m_pathPart1 : m_pathPart2;
                    float totalDist = lDistFirst > EnemySolutionDistance ? 0.0f : lDistFirst;
                    for (int i = 1; i < path.corners.Length; i++)
                    {
                        float dist = Vector3.Distance(path.corners[i], path.corners[i - 1]);
                        if (totalDist + dist >= EnemySolutionDistance)
                        {
                            float factor = (EnemySolutionDistance - totalDist) / dist;
                            _participant.DesiredPositionUndisturbed = Vector3.Lerp(path.corners[i - 1], path.corners[i], factor);
                            break;
                        }
                        totalDist += dist;
                    }
                }
            }
            else
            {
                // Straight-line fallback: a direction toward the target, or the character's
                // forward direction when it is within 0.01.
                Vector3 lFinalDir = lTargetPos - lOwnPos;
                float lFinalDist = lFinalDir.magnitude;
                lFinalDir = lFinalDist > 0.01f ? lFinalDir / lFinalDist : _participant.Character.UnityComponentCache.Transform.forward;
                // For example, 6 away from the target with a desired distance of 2.2 and a step of
                // 1.5 clamps to 4.5, so the participant aims 4.5 short of the target.
                lFinalDist = Mathf.Clamp(_participant.DesiredTargetDistance, lFinalDist - EnemySolutionDistance, lFinalDist + EnemySolutionDistance);
                _participant.DesiredPositionUndisturbed = lTargetPos - lFinalDir * lFinalDist;
                if (NavigationHelper.CascadingSamplePosition(_participant.DesiredPositionUndisturbed, out m_dummyHit, walkableLayerMask))
                    _participant.DesiredPositionUndisturbed = m_dummyHit.position;
            }
        }

        private void UpdateSolvedPosition(CombatParticipant _participant)
        {
            // Computed before the early return, so the same smoothing weight governs avoidance,
            // surround, fallback and the final blend.
            float lSmoother = (_participant.LastFullUpdate * EnemyPositioningSensitivity);
            lSmoother = lSmoother / (lSmoother + 0.1f);
            int walkableLayerMask = NavMeshLayers.WalkableLayerMaskPreset;

            CombatParticipant target = _participant.NextTarget;
            if (_participant.IsDead || target == null) return;

            Vector3 lOwnPos = _participant.Position;
            Vector3 lTargetPos = target.Position;
            Vector3 lDesPosition = _participant.DesiredPositionUndisturbed;

            // Sums horizontal pushes away from other participants' undisturbed positions, ignoring
            // the shared target.
            Vector3 lAvoidanceOffset = Vector3.zero;
            for (int i = 0; i < m_participants.Count; i++)
            {
                CombatParticipant lParticipant = m_participants[i];
                if (lParticipant == _participant || lParticipant == target) continue;

                Vector3 lParticipantOffset = lDesPosition - lParticipant.DesiredPositionUndisturbed;
                lParticipantOffset.y = 0;
                float lOffsetDist = lParticipantOffset.magnitude;

                float lAvoidDistance = AvoidDistance(lParticipant, _participant);
                if (lOffsetDist >= lAvoidDistance) continue;

                // Coincident positions get the character's forward direction, so the push never
                // divides by zero.
                if (lOffsetDist < 0.001f)
                {
                    lParticipantOffset = _participant.Character.UnityComponentCache.Transform.forward;
                    lParticipantOffset.y = 0;
                    lParticipantOffset.Normalize();
                }
                else
                {
                    lParticipantOffset /= lOffsetDist;
                }

                if (Vector3.Dot(lParticipantOffset, lOwnPos - lTargetPos) > 0.0f)
                {
                    // if not behind the player
                    float lFactor = lOffsetDist / lAvoidDistance;
                    // Quartic falloff, strong close up and zero at the edge; for example d = 1
                    // with an avoid distance of 2 gives 1 - 0.0625 = 0.9375.
                    lFactor = 1.0f - lFactor * lFactor * lFactor * lFactor;
                    lAvoidanceOffset += lParticipantOffset * lFactor;
                }
            }

            // Moves only part of the way, by smoothing × damping, and stops at the first navmesh
            // boundary between the two points.
            lDesPosition = NavMeshRaycastLerp(lDesPosition, lDesPosition + lAvoidanceOffset, Mathf.Clamp01(lSmoother * EnemyAvoidanceDamping), walkableLayerMask);

            // Surround and fallback apply only to enemies already within EnemySurroundMaxRadius by
            // path.
            if (_participant.TargetPathDistance < EnemySurroundMaxRadius && _participant.IsPlayer == false)
            {
                Vector3 lToTarget = lTargetPos - lDesPosition;
                lToTarget.y = 0;
                float lPlayerDist = (lTargetPos - lOwnPos).magnitude;
                // Horizontal perpendicular of the to-target vector, used to sort neighbours into
                // left and right sides.
                Vector3 lLeft = new Vector3(lToTarget.z, 0, -lToTarget.x);

                // Neighbours narrow each side's open arc, and the midpoint of the remaining arc
                // later decides the rotation.
                float lLeftCover = EnemySurroundCoverAngle;
                float lRightCover = -EnemySurroundCoverAngle;
                float lFallback = EnemyFallbackFactorBase;

                for (int i = 0; i < m_participants.Count; i++)
                {
                    CombatParticipant lParticipant = m_participants[i];
                    if (lParticipant == _participant || lParticipant == target) continue;

                    Vector3 lParticipantTarget = lTargetPos - lParticipant.DesiredPositionUndisturbed;
                    lParticipantTarget.y = 0;
                    float lParticipantPlayerDist = (lTargetPos - lParticipant.Position).magnitude;

                    float lAvoidDistance = AvoidDistance(lParticipant, _participant);
                    // Only neighbours about as far from the target as this enemy, within the avoid
                    // distance, constrain its arc.
                    if (Mathf.Abs(lPlayerDist - lParticipantPlayerDist) > lAvoidDistance) continue;

                    float lAngle = Vector3.Angle(lParticipantTarget, lToTarget);
                    // Neighbours farther out count as wider angles and constrain less; for example
                    // 0.5 farther with an avoid distance of 2 multiplies the angle by 1.75.
                    if (lParticipantPlayerDist > lPlayerDist) lAngle *= 1.0f + 3.0f * ((lParticipantPlayerDist - lPlayerDist) / lAvoidDistance);

                    // Left neighbours lower the left cover, and right neighbours raise the
                    // negative right cover toward zero.
                    if (Vector3.Dot(lParticipantTarget, lLeft) > 0)
                    {
                        lLeftCover = Mathf.Min(lLeftCover, lAngle);
                    }
                    else
                    {
                        lRightCover = Mathf.Max(lRightCover, -lAngle);
                    }

                    // Each neighbour closer to the target pushes this enemy outward; for example
                    // one 1.25 away with a fallback distance of 2.5 adds 1 - 0.25 = 0.75.
                    if (lPlayerDist > lParticipantPlayerDist)
                    {
                        float lTooClose = (lParticipant.Position - lOwnPos).magnitude / EnemyFallbackDistance;
                        lFallback += Mathf.Max(1 - lTooClose * lTooClose, 0);
                    }
                }

                // The fifth power keeps the sign and acts like a soft switch: sum 0 gives 0, 0.75
                // gives 1.5^5 ≈ 7.6 clamped to 1, and the base of -0.75 alone gives -1.
                lFallback = Mathf.Pow(2 * lFallback, 5);
                lFallback = Mathf.Clamp(lFallback, -1, 1);
                // Change per update is fallback × smoothing × damping, for example 1 × 0.857 × 0.1
                // ≈ 0.086, then clamped to the best-attack to surround-radius range.
                _participant.DesiredTargetDistanceInternal += lFallback * lSmoother * EnemyFallbackDamping;
                _participant.DesiredTargetDistanceInternal = Mathf.Clamp(_participant.DesiredTargetDistanceInternal, EnemyBestAttackDistance, EnemySurroundMaxRadius);
                if (_participant.IsPlayer)
                {
                    _participant.DesiredTargetDistance = _participant.DesiredTargetDistanceInternal;
                }
                else
                {
                    // The strafe term follows how much the player's velocity points toward this
                    // enemy.
                    Vector3 lVelocity = PlayerParticipant.Agent.velocity;
                    Vector3 lOwnOffset = _participant.Position - PlayerParticipant.Position;

                    float lVelMag = lVelocity.magnitude;
                    float lOwnOffsetMag = lOwnOffset.magnitude;
                    float lStrafeFactor = AcierInputHandler.Instance.CombatInterpreter.StrafingFactor;

                    // Both vectors are shortened to length 0.1, so the dot product divided by 0.01
                    // is their cosine, for example 1 when the player moves straight at the enemy.
                    if (lVelMag > 0.1f)
                        lVelocity *= 0.1f / lVelMag;
                    if (lOwnOffsetMag > 0.1f)
                        lOwnOffset *= 0.1f / lOwnOffsetMag;
                    lStrafeFactor *= Vector3.Dot(lVelocity, lOwnOffset) / (0.1f * 0.1f);

                    // For example, a strafing factor of 1 with the player moving straight at the
                    // enemy adds 1 × 0.5 to the desired distance.
                    _participant.DesiredTargetDistance = _participant.DesiredTargetDistanceInternal + lStrafeFactor * EnemyVariationAttackDistance;
                }

                // Midpoint of the open arc; for example left 120 and right -40 give 40 degrees of
                // rotation.
                float lAngleDiff = (lLeftCover + lRightCover) * 0.5f;
                if (Mathf.Abs(lAngleDiff) > EnemySurroundIgnoreAngle)
                {
                    // Closer enemies reposition more; for example a path distance of 4.1 with
                    // bounds 6 and 2.2 gives (6 - 4.1) / (6 - 2.2) = 0.5.
                    float lFactor = Mathf.InverseLerp(EnemySurroundMaxRadius, EnemyBestAttackDistance, _participant.TargetPathDistance);
                    lFactor = Mathf.Clamp01(lFactor);
                    // Rotating the to-target vector about Y keeps the same radius around the
                    // target and moves the enemy along the circle.
                    Vector3 lSurroundPosition = lTargetPos - (Quaternion.Euler(0, lAngleDiff, 0) * lToTarget);
                    lDesPosition = NavMeshRaycastLerp(lDesPosition, lSurroundPosition, Mathf.Clamp01(lSmoother * EnemySurroundDamping * lFactor), walkableLayerMask);
                }
            }

            // Final blend from the previous desired position, so positions change gradually
            // between full updates.
            lDesPosition = Vector3.Lerp(_participant.DesiredPosition, lDesPosition, Mathf.Clamp01(lSmoother * EnemyFinalDamping));
            // A navmesh boundary between the undisturbed and the blended point stops the result at
            // that boundary.
            if (NavigationHelper.SafeRaycast(_participant.DesiredPositionUndisturbed, lDesPosition, ref m_dummyHit, walkableLayerMask))
                _participant.DesiredPosition = m_dummyHit.position;
            else
                _participant.DesiredPosition = lDesPosition;
        }

        /// <summary>
        /// For example, agent radii 0.5 and 0.5 plus a stop distance of 0.15 give 1.15, so an
        /// avoidance radius of 2.0 wins.
        /// </summary>
        private float AvoidDistance(CombatParticipant _participant1, CombatParticipant _participant2)
        {
            return Mathf.Max(_participant1.Agent.radius + _participant2.Agent.radius + StrafeDistanceStop, EnemyAvoidanceRadius);
        }

        /// <summary>
        /// Lerps toward the desired point, then clips the result at the first navmesh boundary from
        /// the current point.
        /// </summary>
        private static Vector3 NavMeshRaycastLerp(Vector3 _current, Vector3 _desired, float _factor, int _walkableMask)
        {
            _desired = Vector3.Lerp(_current, _desired, _factor);
            NavMeshHit loHit = new NavMeshHit();
            if (NavigationHelper.SafeRaycast(_current, _desired, ref loHit, _walkableMask))
                _desired = loHit.position;
            return _desired;
        }

        private bool IsTooFarFromEnemies()
        {
            // A lone player ends combat whatever the auto-exit setting.
            if (ParticipantCount() == 1)
                return true;

            // With auto-exit off, combat with enemies left never ends through distance.
            if (!EnableAutoExitCombat)
                return false;

            bool loResult = true;

            float lThresholdSquare = AutoExitCombatDistance * AutoExitCombatDistance;

            for (int i = 0, c = m_participants.Count; i < c; ++i)
            {
                CombatParticipant participant = m_participants[i];
                // The player's own entry gets an infinite distance, so only its behaviour type can
                // keep combat going.
                float ownMagnitudeSquared = participant.IsPlayer
                                                ? float.MaxValue
                                                : (participant.Position - PlayerParticipant.Position).sqrMagnitude;
                ECombatBehaviourType behaviourType = participant.ActiveBehaviour.BehaviourType;
                // Any enemy within AutoExitCombatDistance, or any participant starting an attack
                // or a skill opening, keeps combat going.
                if (ownMagnitudeSquared < lThresholdSquare ||
                    behaviourType == ECombatBehaviourType.InitAttack ||
                    behaviourType == ECombatBehaviourType.InitWithSkill)
                {
                    loResult = false;
                    break;
                }
            }

            return loResult;
        }

        /// <summary>
        /// Ends the encounter: forces every participant out, leaves a crowd flee hotspot at their
        /// average position and sets the player's next state from the mode.
        /// </summary>
        private void ExitCombat(ExitCombatMode _mode)
        {
            // IsActive is cleared before participants exit, so OnCharacterExit does not raise ally
            // died or fled flags during this mass exit.
            PlayerExitCombatMode = _mode;
            IsActive = false;
            m_LastJoinedParticipant = null;

            Vector3 lAveragePosition = Vector3.zero;
            int lAverageCount = 0;

            // The loop depends on each participant's ExitCombat removing it from the list through
            // its exit event.
            while (m_participants.Count > 0)
            {
                CombatParticipant lParticipant = m_participants[0];
                if (lParticipant.IsInCombat)
                {
                    lAveragePosition += lParticipant.Position;
                    lAverageCount++;
                    lParticipant.ExitCombat();
                }
            }
            // The hotspot center is the mean position of everyone who exited; for example two
            // participants at x = 0 and x = 4 give x = 2.
            if (lAverageCount > 0)
            {
                lAveragePosition /= lAverageCount;

                Crowd.Crowd loCrowd = Crowd.Crowd.Instance;
                CrowdHotspotData loHotspotData = new CrowdHotspotData();
                loHotspotData.DynamicWeight = 0;
                // The hotspot lasts 20 seconds of logic time.
                loHotspotData.EndTime = LogicMain.CurrentTime + 20;
                loHotspotData.Radius = Crowd.Crowd.FleeCombatRadius;
                loHotspotData.Position = lAveragePosition;
                loHotspotData.Flee = true;
                loCrowd.AddHotspot(loHotspotData);
            }

            // A flee counts toward mission results and schedules the chase state, a disguise
            // forces roaming at once, and other modes schedule roaming only while the player is
            // alive.
            if (PlayerExitCombatMode == ExitCombatMode.PlayerFlee)
            {
                LogicMain.MissionResult.IncreaseFledCounter();
                PlayerHelper.PlayerMain.ScheduleStateChange(EStateType.PlayerMain_BeingChased);
            }
            else if (PlayerExitCombatMode == ExitCombatMode.Disguise)
            {
                PlayerHelper.PlayerMain.ChangeStateForced(EStateType.CombatCharacterMain_Roaming);
            }
            else if (PlayerHelper.PlayerVitality.CurrentStateType == EStateType.Character_Alive)
            {
                PlayerHelper.PlayerMain.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
            }

            // Notoriety reduction from camouflage applies only when enemies drifted too far, not
            // after a flee or a disguise.
            if (PlayerExitCombatMode == ExitCombatMode.EnemiesTooFar)
                HandleCamouflage();
            
            ActiveHighlight = null;
            // The fleeing highlight is set after the combat highlight is cleared, so the player
            // shows in hiding mode.
            if (_mode == ExitCombatMode.PlayerFlee)
                PlayerHelper.Entity.Highlight.SetMode(Highlight.EHighlightLayer.Fleeing, Highlight.ESelectionMode.Hiding);
        }

        /// <summary>
        /// Lowers notoriety when the player has the camouflage skill and its profile is not in the
        /// chase state.
        /// </summary>
        private static void HandleCamouflage()
        {
            Enum<SkillTypes> lCamouflage = "Camouflage_01".ToEnum<SkillTypes>();
            PlayerCharacter lPlayer = LogicMain.PlayerEntity;
            if (lPlayer.Skills.Has(lCamouflage) && lPlayer.PlayerProfileCarrier.PlayerProfile.CurrentStateType != EStateType.PlayerProfile_Chase)
            {
                float lOldNotoriety = lPlayer.EntityStats.Get_float(StatTypes.EStatType.Character_Conspicuous_Notoriety);
                // The result is floored at zero; for example 0.3 minus a decrease of 0.5 becomes
                // 0.
                float lNewNotoriety = lOldNotoriety - lPlayer.Skills.GetBuffedStat_float(lCamouflage, StatTypes.EStatType.Rule_NotorietyDecrease);
                lNewNotoriety = Mathf.Max(lNewNotoriety, 0.0f);
                // Notoriety is forced only when it actually dropped, so a player already at zero
                // is left alone.
                if (lNewNotoriety < lOldNotoriety)
                    lPlayer.PlayerCharacterStateMachines.PlayerAlertLevel.ForceNotoriety(lNewNotoriety);
            }
        }

        /// <summary>
        /// Runs through each participant's exit event, before the participant is detached and
        /// queued for the pool.
        /// </summary>
        private void OnCharacterExit(CombatParticipant _participant)
        {
            // Once the player leaves, FrameUpdate ends combat on its next check.
            if (_participant.IsPlayer)
                PlayerParticipant = null;

            // While combat is running, every other enemy hears of the loss; a death takes
            // precedence over a flee, and each counter stops at 5.
            if (_participant.IsPlayer == false && IsActive)
            {
                for (int i = 1; i < m_participants.Count; i++)
                {
                    CombatParticipant them = m_participants[i];
                    if (them == _participant)
                        continue;

                    if (_participant.IsDead)
                        them.AllyDiedFlag = Mathf.Min(them.AllyDiedFlag + 1, 5);
                    else if (_participant.WantsToFlee)
                        them.AllyFledFlag = Mathf.Min(them.AllyFledFlag + 1, 5);
                }
            }

            // The logic interface is told before detaching, while the proxy is still bound to the
            // participant.
            LogicMain.LogicInterface.Combat_Exit(_participant.Proxy.Character);

            DetachParticipant(_participant);
        }

        /// <summary>
        /// Only marks the player as fleeing; FrameUpdate ends combat once the player participant
        /// reports it is ready to exit.
        /// </summary>
        public void PlayerWantsToFlee()
        {
            if (IsActive == false) return;

            // An exit mode already set is kept; setting one also stops new enemies from
            // auto-joining.
            if (PlayerExitCombatMode == ExitCombatMode.Invalid)
                PlayerExitCombatMode = ExitCombatMode.EndOfCombatImminent;
            PlayerParticipant.WantsToFlee = true;
        }

        /// <summary>
        /// Ends combat at once with the given mode; nothing happens when combat is inactive.
        /// </summary>
        public void EndLikeNothingHappened(ExitCombatMode _exitMode)
        {
            if (IsActive)
                ExitCombat(_exitMode);
        }

        public void UpdateFinalKillTarget(CombatParticipant _participant)
        {
            // A kill move while only the player and one enemy remain records that target for the
            // kill camera; anything else clears it.
            if (_participant.AttackWasKillMove && ParticipantCount() <= 2)
                FinalKillTarget = _participant.CurrentTarget.Character.Id;
            else
                FinalKillTarget = EntityId.InvalidId;
        }

        /// <summary>
        /// Picks the camera mode from the final-kill target and whether a camera event is under
        /// way.
        /// </summary>
        public ECombatCameraMode RecommendedCameraMode(bool _inCameraEvent)
        {
            IParticipantCarrier lFinalKillTarget = FinalKillTarget.TryGetEntity<IParticipantCarrier>();
            // A camera event marks the kill camera as started, and shows the kill view while the
            // target entity still resolves.
            if (_inCameraEvent)
            {
                m_finalKillCameraStarted = true;
                if (lFinalKillTarget != null) return ECombatCameraMode.Kill;
            }

            // Until a camera event starts after the last target assignment, the regular combat
            // camera stays.
            if (m_finalKillCameraStarted == false) return ECombatCameraMode.Combat;
            if (IsActive == false) return ECombatCameraMode.None;

            // Counts the player plus the final-kill target if it is still in combat; for example 3
            // participants with the target present give Combat, and 2 give None.
            int realParticipantCount = 1;
            if (lFinalKillTarget != null && lFinalKillTarget.CombatParticipantProxy.IsInCombat)
                realParticipantCount += 1;
            return (ParticipantCount() > realParticipantCount) ? ECombatCameraMode.Combat : ECombatCameraMode.None;
        }

        /// <summary>
        /// Enemies always target the living player; the player picks the participant under the
        /// screen point.
        /// </summary>
        public bool FindTargetAtScreenPosition(CombatParticipant _source, Vector2 _screenPosition)
        {
            if (_source.IsPlayer == false)
            {
                _source.NextTarget = !PlayerParticipant.IsDead ? PlayerParticipant : null;
                return true;
            }

            CombatParticipant lWinner = null;
            float lCandidateDistance = float.PositiveInfinity;

            // Among participants whose first child collider the ray hits, the one whose bounds
            // center projects closest to the point wins, by squared pixel distance.
            Ray lRay = UnityEngine.Camera.main.ScreenPointToRay(_screenPosition);
            for (int i = 0, c = m_participants.Count; i < c; ++i)
            {
                CombatParticipant lParticipant = m_participants[i];
                if (lParticipant.IsDead || lParticipant == _source ||
                    lParticipant.GameObject == null)
                    continue;

                // Only the first collider found in the participant's children is tested.
                Collider lCollider = lParticipant.GameObject.GetComponentInChildren<Collider>();
                if (lCollider != null)
                {
                    RaycastHit lHit;
                    if (lCollider.Raycast(lRay, out lHit, float.PositiveInfinity))
                    {
                        Vector3 lPoint = UnityEngine.Camera.main.WorldToScreenPoint(lCollider.bounds.center);

                        Vector2 lPointPlane = new Vector2((lPoint.x - _screenPosition.x), (lPoint.y - _screenPosition.y));
                        float lDist = lPointPlane.sqrMagnitude;
                        if (lDist < lCandidateDistance)
                        {
                            lCandidateDistance = lDist;
                            lWinner = lParticipant;
                        }
                    }
                }
            }
            // A changed target is counted in the mission results; with no hit, the previous target
            // is kept and false is returned.
            if (lWinner != null)
            {
                if (_source.NextTarget != lWinner)
                    LogicMain.MissionResult.IncreaseSwitchedTarget();
                _source.NextTarget = lWinner;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the living participant most aligned with the aim direction within
        /// MaxTargetDistance; the dot product is a cosine only for a unit-length aim.
        /// </summary>
        public bool FindTargetInDirection(CombatParticipant _source, Vector3 _aim)
        {
            if (_source.IsPlayer == false)
            {
                _source.NextTarget = !PlayerParticipant.IsDead ? PlayerParticipant : null;
                return true;
            }

            Vector3 lOwnPosition = _source.Position;
            // The cosine bar rises with each winner, but the distance bar stays fixed, so distance
            // is only a cutoff; for example enemies at 30 and 10 degrees give the 10 degree one
            // even if farther.
            float lCandidateCosine = Mathf.Cos(MaxTargetAngle * Mathf.Deg2Rad);
            float lCandidateDistance = MaxTargetDistance;
            CombatParticipant lWinner = null;
            for (int i = 0, c = m_participants.Count; i < c; ++i)
            {
                CombatParticipant lParticipant = m_participants[i];
                if (lParticipant.IsDead || lParticipant == _source)
                    continue;

                Vector3 lTheirPosition = lParticipant.Position;
                Vector3 lOffset = lTheirPosition - lOwnPosition;
                Vector3 lDirection = lOffset.normalized;
                float lDist = lOffset.magnitude;
                float lDot = Vector3.Dot(lDirection, _aim);
                // The default 60 degree limit means a candidate must score above cos 60 = 0.5.
                if (lDot > lCandidateCosine && lDist < lCandidateDistance)
                {
                    lCandidateCosine = lDot;
                    lWinner = lParticipant;
                }
            }
            if (lWinner != null)
            {
                if (_source.NextTarget != lWinner)
                    LogicMain.MissionResult.IncreaseSwitchedTarget();
                _source.NextTarget = lWinner;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the nearest living participant within MaxTargetDistance; unlike the other
        /// searches, it clears NextTarget when none is found.
        /// </summary>
        public bool FindClosestTarget(CombatParticipant _source)
        {
            if (_source.IsPlayer == false)
            {
                _source.NextTarget = PlayerParticipant != null && !PlayerParticipant.IsDead ? PlayerParticipant : null;
                return true;
            }

            Vector3 lOwnPosition = _source.Position;
            float lCandidateDistance = MaxTargetDistance;
            CombatParticipant lWinner = null;
            for (int i = 0, c = m_participants.Count; i < c; ++i)
            {
                CombatParticipant lParticipant = m_participants[i];
                if (lParticipant.IsDead || lParticipant == _source)
                    continue;

                Vector3 lTheirPosition = lParticipant.Position;
                float lDist = (lTheirPosition - lOwnPosition).magnitude;
                if (lDist < lCandidateDistance)
                {
                    lCandidateDistance = lDist;
                    lWinner = lParticipant;
                }
            }
            // The result is assigned even when null, and the return value tells whether a target
            // exists.
            _source.NextTarget = lWinner;
            return lWinner != null;
        }

        private bool CheckPlayerEscapeAllowed()
        {
            return true;
        }

        /// <summary>
        /// Each enemy, from index 1, gets its own flee roll; a success sets WantsToFlee, and a
        /// failure leaves any earlier decision in place.
        /// </summary>
        public void TriggerFleeRoll(CombatParticipant _victim, float _fearFactor)
        {
            for (int i = 1; i < m_participants.Count; ++i)
            {
                CombatParticipant participant = m_participants[i];
                // The decision takes the player, this enemy, the victim whose fate caused the
                // roll, and the fear factor.
                if (CombatHelper.DecideToFlee(PlayerParticipant, participant, _victim, _fearFactor))
                    participant.WantsToFlee = true;
            }
        }

        /// <summary>
        /// Below the cap a candidate always joins; at the cap, the farthest idle enemy that is
        /// clearly farther out than the candidate is made to flee and leave to free a slot.
        /// </summary>
        public bool CanParticipantJoin(Character _newCandidate)
        {
            // The cap counts the player as one participant.
            if (ParticipantCount() < MaxParticipantCount) return true;

            const float CONST_fAutoEnterDistanceSqrMax = 0.5f*0.5f;

            // Squared half of the auto-enter distance, for example (10 × 0.5)^2 = 25.
            float lAutoEnterDistanceSqr = AutoEnterCombatDistance * AutoEnterCombatDistance * CONST_fAutoEnterDistanceSqrMax;

            Vector3 lPlayerPosition = PlayerParticipant.Position;
            
            // A kicked enemy must be at least 1.5 farther from the player than the candidate; the
            // value is squared to compare with squared distances.
            float lKickDistance = Vector3.Distance(_newCandidate.Position, lPlayerPosition) + 1.5f;
            lKickDistance *= lKickDistance;

            //find a enemy that is not in action and is as far away from player as possible
            CombatParticipant lKickCandidate = null;
            // Starts at 1 to skip the player; only enemies in normal condition and idle or without
            // a behaviour are eligible.
            for (int i = 1; i < m_participants.Count; i++)
            {
                CombatParticipant candidate = m_participants[i];
                ICharacterConditionCarrier lCondition = candidate.Character.CharacterStateMachines as ICharacterConditionCarrier;
                if (lCondition.CharacterCondition.CurrentStateType != EStateType.CharacterCondition_Normal) continue;
                if (candidate.ActiveBehaviour != null &&
                    candidate.ActiveBehaviour.BehaviourType != ECombatBehaviourType.Idle) continue;

                float candidateDist = VectorExtensions.DistanceSquared(candidate.Position, lPlayerPosition);
                // The bar rises with each pick, so the farthest eligible enemy is chosen.
                if (candidateDist > lKickDistance)
                {
                    lKickDistance = candidateDist;
                    lKickCandidate = candidate;
                }
            }

            Character lFleeCandidate = null;
            // With nobody to kick, a close candidate flees instead; for example one 3 away gives
            // (3 + 1.5)^2 = 20.25, below 25, while one 6 away is simply refused.
            if (lKickCandidate != null)
                lFleeCandidate = lKickCandidate.Character;
            else if (lKickDistance < lAutoEnterDistanceSqr)
                lFleeCandidate = _newCandidate;
            if (lFleeCandidate != null)
                CombatHelper.StartFleeing(lFleeCandidate, FleeingConditionState.Reason.WalkFromCombat);

            // The kicked enemy's exit detaches it before the caller attaches the candidate.
            if (lKickCandidate != null)
            {
                lKickCandidate.ExitCombat();
                return true;
            }
            return false;
        }
    }
}
