/*
 * Drives an assassin character toward a chosen entity or position and, on arrival, hands off to
 * the matching interaction: a skill, melee combat, NPC or object interaction, entering a patrol,
 * or parkour over an off-mesh link. Public SetTarget calls store the target, reason and optional
 * locator, then configure a shared TargetApproacher from properties derived from the reason and
 * any buffed approach skill. The Idle and Approaching states then poll the approacher. Each update
 * re-evaluates the interaction reason and dispatches to a per-target-type UpdateRunning overload.
 * Every path ends in Stop, which clears the target through SetTarget and forces the machine back
 * to Idle.
 */
using System;


using UnityEngine;

using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic.Combat;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.Entities;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;

using AcierProtocol;

using SolraDor.Utils;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    /// <summary>
    /// A two-state machine bound to one AssassinCharacter. The target id, reason, locator and the
    /// approacher are per-instance state shared by the public setters and the static state
    /// callbacks, which cast the machine back to this type.
    /// </summary>
    public class AssassinApproachingTarget : StateMachineBase<AssassinCharacter, AssassinApproachingTarget>
    {
        //----------------------------------------------------------------------
        #region Setup / Constructors
        //----------------------------------------------------------------------

        private EntityId m_TargetId = EntityId.InvalidId;
        /// <summary>
        /// Drives most derived values below: speed, range, height, mode flags and the approach
        /// skill definition are all looked up from this reason.
        /// </summary>
        private EInteractionReason m_Reason = EInteractionReason.Invalid;
        private Locator m_Locator;
        /// <summary>
        /// A single approacher is reused for every target. It is reconfigured through SetData on
        /// each new target and reset when the target is cleared.
        /// </summary>
        private readonly TargetApproacher m_TargetApproacher = new TargetApproacher()
            {
                UpdateInterval = 0.5f,
            };
        /// <summary>
        /// Snapshot of the player main state at the moment a target was set. It is left untouched
        /// while FreezeStartApproachingStatus is true.
        /// </summary>
        private EStateType m_PlayerMainStateOnSetTarget;
        private readonly ISelectionProvider m_SelectionProvider;
        /// <summary>
        /// Holds a squared XZ distance, not a plain distance. It stays float.MaxValue until a
        /// reachable target has been measured.
        /// </summary>
        private float m_TargetDistanceOnSetTarget = float.MaxValue;
        /// <summary>
        /// Invalid means nothing was queued explicitly. In that case the public getter may still
        /// report the slot-activated approach skill.
        /// </summary>
        private Enum<SkillTypes> m_QueuedCombatSkillType;

        public AssassinApproachingTarget(AssassinCharacter _entity, ISelectionProvider _selectionProvider)
            : base(_entity)
        {
            m_SelectionProvider = _selectionProvider;
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.AssassinApproachingTarget; }
        }

        /// <summary>
        /// Static registration of the states and transitions shared by all instances.
        /// InitStateMachineBase runs first so the base tables exist before states are added.
        /// </summary>
        public static void InitAssassinApproachingTarget()
        {
            InitStateMachineBase();

            // Idle has only an update callback, which moves to Approaching once a target id is
            // present.
            AddState<State<AssassinCharacter>>(EStateType.AssassinApproachingTarget_Idle,
                 /* _onEnter  */ null,
                 /* _onLeave  */ null,
                 /* _onUpdate */ OnUpdateIdle);

            AddState<State<AssassinCharacter>>(EStateType.AssassinApproachingTarget_Approaching,
                 /* _onEnter  */ OnEnterApproaching,
                 /* _onLeave  */ null,
                 /* _onUpdate */ OnUpdateApproaching);

            // Transitions exist in both directions only. Any other target state would not be a
            // registered transition.
            AddTransition(EStateType.AssassinApproachingTarget_Idle,
                          EStateType.AssassinApproachingTarget_Approaching);

            AddTransition(EStateType.AssassinApproachingTarget_Approaching,
                          EStateType.AssassinApproachingTarget_Idle);
        }

        public override EStateType InitialState {
            get { return EStateType.AssassinApproachingTarget_Idle; }
        }

        #endregion

        //----------------------------------------------------------------------
        #region Public Interface
        //----------------------------------------------------------------------

        public EntityId TargetId
        {
            get { return m_TargetId; }
        }

        public EInteractionReason Reason
        {
            get { return m_Reason; }
        }

        public Locator Locator
        {
            get { return m_Locator; }
        }

        public Enum<SkillTypes> QueuedCombatSkillType
        {
            get {
                // Falls back to the buffed approach skill for the current reason when no skill was
                // queued. It is only used when that skill has a Slots activation bit, so a plain
                // approach skill still reads as Invalid.
                if (m_QueuedCombatSkillType == Enum<SkillTypes>.Invalid)
                {
                    var approachDefinition = Singleton<SkillData>.Instance.GetBuffedApproachSkillDefinition(Reason, Entity);
                    if (approachDefinition != null && (approachDefinition.ActivationType & ESkillActivationType.Slots) != 0)
                    {
                        return approachDefinition.Type;
                    }
                }

                return m_QueuedCombatSkillType;
            }

            private set {
                m_QueuedCombatSkillType = value;
            }
        }

        /// <summary>
        /// Each public overload first sets the queued skill. A locator or position target therefore
        /// always clears any earlier queued combat skill.
        /// </summary>
        public bool SetTarget(EntityId _targetId, EInteractionReason _reason, Locator _locator = null, bool _stopMoving = true)
        {
            QueuedCombatSkillType = Enum<SkillTypes>.Invalid;
            return SetTarget_Internal(_targetId, _reason, _locator, _stopMoving, Vector3.zero, false);
        }

        public bool SetTarget(EntityId _targetId, EInteractionReason _reason, Vector3 _targetPosition, bool _stopMoving = true)
        {
            QueuedCombatSkillType = Enum<SkillTypes>.Invalid;
            return SetTarget_Internal(_targetId, _reason, null, _stopMoving, _targetPosition, true);
        }

        /// <summary>
        /// Used when a combat skill is queued. Movement is always stopped and no locator or
        /// position is used.
        /// </summary>
        public bool SetTarget(EntityId _targetId, EInteractionReason _reason, Enum<SkillTypes> _queuedCombatSkillType)
        {
            QueuedCombatSkillType = _queuedCombatSkillType;
            return SetTarget_Internal(_targetId, _reason, null, true, Vector3.zero, false);
        }

        /// <summary>
        /// MAY AFFECT LATENCY OF ASSASSIN-PLAYER ! In the context of player kick deliberately not using Entity.PlayerMainCarrier.PlayerMain.CurrentStateType,
        /// because that may not have changed yet when player updates before assassin and assassin main would ChangeStateForced() unregistering the agile state machine before having
        /// received the request to LockSimulationState().
        /// </summary>
        public bool FreezeStartApproachingStatus { get; set; }

        public EStateType PlayerMainStateOnSetTarget
        {
            get { return m_PlayerMainStateOnSetTarget; }
        }

        public float TargetDistanceOnSetTarget
        {
            get { return m_TargetDistanceOnSetTarget; }
        }


        /// <summary>
        /// Central setter. A null or unreachable target clears state and returns to Idle. A
        /// reachable one selects it, records the start snapshot and enters or restarts Approaching.
        /// _useTargetPosition takes priority over _locator when both are given.
        /// </summary>
        private bool SetTarget_Internal(EntityId _targetId, EInteractionReason _reason, Locator _locator, bool _stopMoving, Vector3 _targetPosition, bool _useTargetPosition)
        {
            // Same id and reason is treated as already set. It returns true without restarting the
            // approach or touching the queued skill snapshot.
            if (_targetId == m_TargetId && _reason == m_Reason)
            {
                return true;
            }

            // Resolves through ISelectable because the target is later written into the selection
            // provider.
            var target = _targetId.TryGetEntity<ISelectable>();

            // in the context of player kick deliberately not using Entity.PlayerMainCarrier.PlayerMain.CurrentStateType,
            // because that may not have changed yet when player updates before assassin and assassin main would ChangeStateForced()
            // unregistering the agile state machine before having received the request to LockSimulationState()
            if (!FreezeStartApproachingStatus)
            {
                // The snapshot is taken before knowing whether the target is valid, so clearing a
                // target also overwrites it unless frozen.
                m_PlayerMainStateOnSetTarget = Entity.PlayerMainCarrier.PlayerMain.CurrentStateType;
                m_TargetDistanceOnSetTarget = float.MaxValue;
            }

            // Covers both an explicit clear via EntityId.InvalidId and an id that no longer
            // resolves to a selectable entity. Reason and locator are cleared in both cases.
            if (target == null)
            {
                // The passed id is stored as given even on this path. The reason is always reset
                // to Invalid.
                m_TargetId = _targetId;
                m_Reason = EInteractionReason.Invalid;
                m_Locator = null;
                m_TargetApproacher.Reset();

                if (_stopMoving)
                {
                    StopMoving(true);
                }

                // Sheathes the melee weapon only outside combat, so clearing a target mid-fight
                // leaves the weapon state alone.
                var participantCarrier = Entity as IParticipantCarrier;
                if (participantCarrier != null && !participantCarrier.CombatParticipantProxy.IsInCombat)
                {
                    CharacterHelper.ChooseWeaponState(Entity, EWeaponCategory.Melee, EWeaponState.Sheathed);
                }

                // Forced change so that leaving Approaching does not wait for a scheduled
                // transition.
                if (CurrentStateType != EStateType.AssassinApproachingTarget_Idle)
                {
                    ChangeStateForced(EStateType.AssassinApproachingTarget_Idle);
                }

                return true;
            }

            m_TargetId = _targetId;
            m_Reason = _reason;
            m_Locator = _locator;

            // Picks the approacher mode: explicit position, then target entity with unlimited
            // extra range, then locator.
            if (_useTargetPosition)
            {
                m_TargetApproacher.SetData(Entity.Id, _targetPosition, MovementSpeed, InteractionRangeSqr);
            }
            else if (m_Locator == null)
            {
                m_TargetApproacher.SetData(Entity.Id, m_TargetId, MovementSpeed, InteractionRangeSqr, float.MaxValue);
            }
            else
            {
                m_TargetApproacher.SetData(Entity.Id, m_Locator, MovementSpeed, InteractionRangeSqr);
            }

            // These must be set after SetData and after m_Reason is assigned, since each getter
            // reads the new reason.
            m_TargetApproacher.RetainPathOnCancel = RetainPathOnCancel;
            m_TargetApproacher.StartIdleAnimAfterTaskPolicy = StartIdleAnimAfterTaskPolicy;
            m_TargetApproacher.ApproachHeight = InteractionHeight;
            m_TargetApproacher.ModeFlags = ApproachingModeFlags;

            // Reachability is only known after SetData has configured the approacher for the new
            // target.
            if (m_TargetApproacher.IsTargetReachable)
            {
                // Selecting the target matters later: the UpdateRunning overloads stop as soon as
                // the selection no longer equals the target.
                m_SelectionProvider.Selection = target;

                if (!FreezeStartApproachingStatus)
                {
                    // Stored squared on the XZ plane. For example, a target 3 units along X and 4
                    // along Z gives 25, not 5.
                    m_TargetDistanceOnSetTarget = Entity.Position.DistanceXZSquared(m_TargetApproacher.ActualTargetPos);
                }

                // From Idle, OnEnterApproaching starts the approach. Already in Approaching,
                // re-entering would not fire OnEnter, so the approach is started directly.
                if (CurrentStateType == EStateType.AssassinApproachingTarget_Idle)
                {
                    ChangeStateForced(EStateType.AssassinApproachingTarget_Approaching);
                }
                else
                {
                    // Restarts the approacher with the data just set, replacing any approach in
                    // progress.
                    StartApproaching();
                }

                return true;
            }
            else
            {
                // An unreachable target is cleared via the public overload, which also resets the
                // queued skill. The result is whatever that clearing call returns.
                return SetTarget(EntityId.InvalidId, _reason);
            }
        }

        /// <summary>
        /// Every Stop goes through SetTarget with InvalidId. _stopMoving false leaves the agent and
        /// animations running for a hand-off to another system.
        /// </summary>
        public void Stop(bool _stopMoving = true)
        {
            SetTarget(EntityId.InvalidId, EInteractionReason.Invalid, null, _stopMoving);
        }

        /// <summary>
        /// Decides why the assassin would interact with an entity, in priority order: dead NPC,
        /// selected skill, approach skill, then type-specific rules for enemies, crowd members,
        /// interaction NPCs, patrols and objects. _availabilityFlags is only filled in by the
        /// approach-skill lookup and is Unknown otherwise.
        /// </summary>
        public EInteractionReason EvaluateInteractionReason(EntityId _entityId, EInteractionReason _preferredReason, out ESkillAvailabilityFlags _availabilityFlags)
        {
            var entity = _entityId.TryGetEntity<IGameEntity>();
            var npc = entity as Character;
            _availabilityFlags = ESkillAvailabilityFlags.Unknown;

            if (npc != null)
            {
                // A dead character never yields an interaction, even for skills.
                if (npc.GetIsDead())
                {
                    return EInteractionReason.Invalid;
                }

                var data = new EntityIdSkillPayload(_entityId);

                ESkillAvailabilityFlags asssassinSkillAvailability;
                // The selected skill wins over every approach skill and type-based reason.
                if (Entity.CanTriggerSelectedSkill(data, out asssassinSkillAvailability))
                {
                    return EInteractionReason.TriggerSelectedSkill;
                }

                var approachingSkill = Singleton<SkillData>.Instance.GetBuffedApproachSkillDefinition(_preferredReason, Entity);
                // With no preferred reason any available approach skill is considered. With a
                // preferred reason, approach skills are only checked if that reason maps to an
                // approach skill definition; Combat without such a definition skips this block.
                var useApproachingSkill = _preferredReason == EInteractionReason.Invalid || approachingSkill != null;
                if (useApproachingSkill)
                {
                    var skill = Entity.Skills.GetAvailableApproachSkill(data, approachingSkill, /* _restrictMatchingCondition */ true, out _availabilityFlags);
                    // Slot-activated skills must match exactly; if a different skill is returned,
                    // the interaction becomes Invalid instead of falling through.
                    if (approachingSkill != null && (approachingSkill.ActivationType & ESkillActivationType.Slots) != 0)
                    {
                        // trigger must be same otherwise left grip quick equipping and drop when releasing trigger can falsely indicate that the selected skill is no longer available,
                        // also letting the UI shortly display that the combat interaction became unavailable because of that tiny hickup - even though that then only applies to the selected command
                        if (skill != approachingSkill)
                        {
                            return EInteractionReason.Invalid;
                        }
                    }

                    if (skill != null)
                    {
                        return skill.InteractionReason;
                    }
                }

                // Reached when no skill applied; enemies then get courtesan or combat reasons.
                var enemy = npc as EnemyCharacter;

                if (enemy != null)
                {
                    // While hidden among courtesans, only threatening or normal enemies can be
                    // seduced. Any other enemy state yields Invalid rather than Combat.
                    if (Entity.GetIsHidingInCourtesans())
                    {
                        if (enemy.GetIsThreateningOrNormal())
                        {
                            return EInteractionReason.LetCourtesansSeduce;
                        }
                        else
                        {
                            return EInteractionReason.Invalid;
                        }
                    }

                    // Combat is only offered when no assassination is running and the entity can
                    // take part in combat.
                    if (!Entity.GetIsPerformingAssassination() && Entity is IParticipantCarrier)
                    {
                        return EInteractionReason.Combat;
                    }
                }
                else if (npc is CrowdCharacter)
                {
                    // A crowd member in a patrol is evaluated as that patrol. The patrol's own
                    // rules below then decide the reason.
                    var crowdNpc = (CrowdCharacter)npc;
                    var patrol = crowdNpc.Patrol;
                    if (patrol != null)
                    {
                        return EvaluateInteractionReason(patrol.Id, _preferredReason, out _availabilityFlags);
                    }
                }
                else if (npc is InteractionCharacter)
                {
                    return EInteractionReason.InteractWithNpc;
                }
            }
            else if (entity is Patrol)
            {
                var patrol = (Patrol)entity;
                // A patrol is not offered if this entity is already at its hiding spot or the
                // patrol is on a sidetrack. The reason comes from the patrol definition.
                if (patrol.PatrolComponent.Formation.EntityAtHidingSpot != Entity.Id && !PatrolHelper.IsOnSidetrack(patrol))
                {
                    return patrol.PatrolDefinition.Definition.InteractionReason;
                }
            }
            else if (entity is InteractableObject)
            {
                return EInteractionReason.InteractWithObject;
            }

            return EInteractionReason.Invalid;
        }

        /// <summary>
        /// Convenience overload with no preferred reason, so any available approach skill is
        /// considered and the flags are discarded.
        /// </summary>
        public EInteractionReason EvaluateInteractionReason(EntityId _entityId)
        {
            ESkillAvailabilityFlags availabilityFlags;
            return EvaluateInteractionReason(_entityId, EInteractionReason.Invalid, out availabilityFlags);
        }

        #endregion

        //----------------------------------------------------------------------
        #region State Handling
        //----------------------------------------------------------------------

        private void StartApproaching()
        {
            // Starts the approacher and immediately runs one update, so reason checks and dispatch
            // happen in the same frame as the start.
            m_TargetApproacher.Approach();
            UpdateRunning();
        }

        /// <summary>
        /// Scheduled rather than forced, so the change to Approaching takes effect through the base
        /// machine's scheduling.
        /// </summary>
        private static void OnUpdateIdle(IStateMachine<AssassinCharacter> stateMachine, IPayload payload, IState<AssassinCharacter> currentState)
        {
            var aa = (AssassinApproachingTarget)(stateMachine);
            if (aa.m_TargetId != EntityId.InvalidId)
            {
                stateMachine.ScheduleStateChange(EStateType.AssassinApproachingTarget_Approaching);
            }
        }

        /// <summary>
        /// Entering Approaching always starts the approacher with whatever data SetTarget
        /// configured.
        /// </summary>
        private static void OnEnterApproaching(IStateMachine<AssassinCharacter> stateMachine, IPayload payload, IState<AssassinCharacter> prevState, IState<AssassinCharacter> currentState)
        {
            var aa = (AssassinApproachingTarget)(stateMachine);
            aa.StartApproaching();
        }

        private static void OnUpdateApproaching(IStateMachine<AssassinCharacter> stateMachine, IPayload payload, IState<AssassinCharacter> currentState)
        {
            var aa = (AssassinApproachingTarget)(stateMachine);

            bool targetDead = false;
            IPositionEntity targetEntity = null;

            if (aa.m_TargetId != EntityId.InvalidId)
            {
                targetEntity = aa.m_TargetId.GetEntity<IPositionEntity>();
                var character = targetEntity as Character;
                targetDead = (character == null || !character.GetIsDead());
            }

            if ((targetEntity != null) && !targetDead)
            {
                aa.SetTarget(EntityId.InvalidId, EInteractionReason.Invalid);

                targetEntity = null;
            }

            if (aa.m_TargetId == EntityId.InvalidId)
            {
                aa.Stop();

                return;
            }

            // While the approacher is still running the per-type update continues. Otherwise the
            // machine only stops if the approach skill says so; without a skill definition
            // StopAfterApproaching is true.
            if (aa.m_TargetApproacher.Status == TargetApproacher.EStatus.Running)
            {
                aa.UpdateRunning();
            }
            else if (aa.StopAfterApproaching)
            {
                aa.Stop();
            }
        }

        /// <summary>
        /// Per-update driver: re-derives the reason, refreshes the approacher parameters that
        /// depend on it, then dispatches by target type. An unresolved type stops the approach.
        /// </summary>
        private void UpdateRunning()
        {
            if (m_TargetId == EntityId.InvalidId)
            {
                return;
            }

            ESkillAvailabilityFlags availabilityFlags;
            // The current reason is passed as preferred, so an approach skill chosen earlier keeps
            // priority while it stays available. Invalid stops the approach.
            m_Reason = EvaluateInteractionReason(m_TargetId, m_Reason, out availabilityFlags);
            if (m_Reason == EInteractionReason.Invalid)
            {
                Stop();
                return;
            }

            // Reapplied each update because the reason, profile state or buffs may have changed
            // the derived values since SetTarget.
            m_TargetApproacher.SpeedType          = MovementSpeed;
            m_TargetApproacher.ApproachDistanceSqr = InteractionRangeSqr;
            m_TargetApproacher.ApproachHeight      = InteractionHeight;
            m_TargetApproacher.RetainPathOnCancel = RetainPathOnCancel;
            m_TargetApproacher.StartIdleAnimAfterTaskPolicy = StartIdleAnimAfterTaskPolicy;
            m_TargetApproacher.ModeFlags = ApproachingModeFlags;

            // Dispatch order: NPCs (enemy, then interaction character), then interactable objects,
            // patrols and off-mesh links. Any other NPC subtype or entity type stops.
            var target = m_TargetId.TryGetEntity<NpcCharacter>();
            if (target != null)
            {
                var enemy = target as EnemyCharacter;
                if (enemy != null)
                {
                    UpdateRunning(enemy);
                }
                else
                {
                    var character = target as InteractionCharacter;
                    if (character != null)
                    {
                        UpdateRunning(character);
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
            else
            {
                var interactable = m_TargetId.TryGetEntity<InteractableObject>();
                if (interactable != null)
                {
                    UpdateRunning(interactable);
                }
                else
                {
                    var patrol = m_TargetId.TryGetEntity<Patrol>();
                    if (patrol != null)
                    {
                        UpdateRunning(patrol);
                    }
                    else
                    {
                        // Off-mesh links are resolved last and do not depend on the selection.
                        var offMeshLinkEntity = m_TargetId.TryGetEntity<OffMeshLinkEntity>();
                        if (offMeshLinkEntity != null)
                        {
                            UpdateRunning(offMeshLinkEntity);
                        }
                        else
                        {
                            Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles an enemy target. While running, it draws the melee weapon once close enough for
        /// combat. On arrival it triggers the approach skill or enters InitCombat for a player. Any
        /// other approacher status or a changed selection stops.
        /// </summary>
        private void UpdateRunning(EnemyCharacter _target)
        {
            if (m_SelectionProvider.Selection == _target)
            {
                if (m_TargetApproacher.Update(false))
                {
                    // Only for plain Combat with the weapon not yet drawn. Approach skills manage
                    // their own weapon state.
                    if (m_Reason == EInteractionReason.Combat && Entity.AssassinCharacterStateMachines.CharacterDrawMeleeWeapon.ChosenWeaponState != EWeaponState.Unsheathed)
                    {
                        bool isHigh = Entity.AssassinCharacterStateMachines.PlayerProfile.CurrentStateType == EStateType.PlayerProfile_High;
                        float distance = (_target.Position - Entity.Position).magnitude;
                        // Uses full 3D distance. For example, at 8 units the weapon is drawn in
                        // the high profile (threshold 10) but not in the normal one (threshold 7).
                        float distThreshold = isHigh ? 10f : 7f;
                        if (distance <= distThreshold)
                        {
                            CharacterHelper.ChooseWeaponState(Entity, EWeaponCategory.Melee, EWeaponState.Unsheathed);
                        }
                    }
                }
                else if (m_TargetApproacher.Status == TargetApproacher.EStatus.Arrived)
                {
                    // With an approach skill, arrival triggers it on the target. A failed trigger
                    // stops with movement cancelled.
                    var approachSkillDefinition = ApproachSkillDefinition;
                    if (approachSkillDefinition != null)
                    {
                        if (Entity.Skills.Trigger(approachSkillDefinition.Type, new EntityIdSkillPayload(_target.Id)))
                        {
                            // Freezing keeps the player-state and distance snapshots from
                            // SetTarget intact while Stop clears the target, so the triggered
                            // skill can still read them.
                            FreezeStartApproachingStatus = true;
                            if (ApproachSkillDefinition.StopAfterApproaching)
                            {
                                Stop();
                            }
                            FreezeStartApproachingStatus = false;
                        }
                        else
                        {
                            Stop();
                        }
                    }
                    else
                    {
                        // Without an approach skill only a player character enters InitCombat. Its
                        // agent is stopped but the movement animation keeps running until combat
                        // takes over.
                        var player = Entity as PlayerCharacter;
                        if (player != null)
                        {
                            CharacterHelper.ChooseWeaponState(Entity, EWeaponCategory.Melee, EWeaponState.Unsheathed);
                            StopMoving(false);
                            // keep the navigation handle alive but don't change anything
                            // since we keep really running until changing the animation away from movement after having triggered InitCombat
                            if (PlayerHelper.EnterInitCombat(_target, false))
                            {
                                Stop(false);
                            }
                            else // no call to ProfilePlayer_CancelAttack Handler because that would break our particular InitCombat
                            {
                                Stop();
                            }
                        }
                        else
                        {
                            // A non-player enemy approach without a skill ends without cancelling
                            // movement.
                            Stop(false);
                        }
                    }
                }
                else
                {
                    Stop();
                }
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Handles an NPC conversation target. On arrival movement and animation stop. The
        /// interaction is entered only if allowed; otherwise it stops normally.
        /// </summary>
        private void UpdateRunning(InteractionCharacter _target)
        {
            if (m_SelectionProvider.Selection == _target)
            {
                if (m_TargetApproacher.Update(false))
                {
                }
                else if (m_TargetApproacher.Status == TargetApproacher.EStatus.Arrived)
                {
                    // Cancels movement animation before deciding, so the NPC interaction starts
                    // from an idle pose.
                    StopMoving(true);

                    if (Entity.AssassinInteraction.CanInteractWithNpc(m_TargetId))
                    {
                        Entity.AssassinInteraction.EnterNpcInteraction(m_TargetId);
                        Stop(false);
                    }
                    else
                    {
                        Stop();
                    }

                }
                else
                {
                    Stop();
                }
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Handles an object target. On arrival it enters the object interaction only for the
        /// InteractWithObject reason, passing the approacher's resolved locator.
        /// </summary>
        private void UpdateRunning(InteractableObject _target)
        {
            if (m_SelectionProvider.Selection == _target)
            {
                if (m_TargetApproacher.Update(false))
                {
                }
                else if (m_TargetApproacher.Status == TargetApproacher.EStatus.Arrived)
                {
                    StopMoving(true);

                    // Other reasons leave the machine in Approaching with movement stopped. The
                    // next update then sees a non-running approacher and applies
                    // StopAfterApproaching.
                    switch (m_Reason)
                    {
                        case EInteractionReason.InteractWithObject:
                            Entity.AssassinInteraction.EnterObjectInteraction(m_TargetId, m_TargetApproacher.TargetLocator);
                            Stop(false);
                            break;
                    }
                }
                else
                {
                }
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Handles parkour over an off-mesh link. Unlike the other overloads it does not require
        /// the link to be selected.
        /// </summary>
        private void UpdateRunning(OffMeshLinkEntity _target)
        {
            if (m_TargetApproacher.Update(false))
            {
            }
            else if (m_TargetApproacher.Status == TargetApproacher.EStatus.Arrived)
            {
                StopMoving(false);
                // Movement animation is kept so parkour can follow on from running. A reason other
                // than OffMeshLink stops and cancels instead.
                switch (m_Reason)
                {
                    case EInteractionReason.OffMeshLink:
                        Entity.AssassinInteraction.EnterParcour(m_TargetId.GetEntity<OffMeshLinkEntity>(), m_TargetApproacher.TargetLocator);
                        Stop(false);
                        break;
                    default:
                        Stop();
                        break;
                }
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Handles a patrol target. On arrival it enters the patrol with the current reason and
        /// then stops with movement and animation cancelled.
        /// </summary>
        private void UpdateRunning(Patrol _patrol)
        {
            if (m_SelectionProvider.Selection == _patrol)
            {
                if (m_TargetApproacher.Update(false))
                {
                }
                else if (m_TargetApproacher.Status == TargetApproacher.EStatus.Arrived)
                {
                    // The patrol is entered before Stop clears m_Reason, which is why the reason
                    // is passed here.
                    Entity.AssassinInteraction.EnterPatrol(_patrol.Id, m_Reason);
                    Stop();
                }
                else
                {
                    Stop();
                }
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Speed defaults to Running. An approach skill's own speed wins unless it is Invalid, in
        /// which case the player profile decides. Without a skill, InteractWithNpc walks and the
        /// listed reasons follow the profile.
        /// </summary>
        AcierProtocol.EMovementSpeed MovementSpeed
        {
            get {
                AcierProtocol.EMovementSpeed res = AcierProtocol.EMovementSpeed.Running;
                var approachSkillDefinition = ApproachSkillDefinition;
                if (approachSkillDefinition != null)
                {
                    // The skill speed is cast to the protocol enum so Invalid can be compared
                    // directly.
                    if ((AcierProtocol.EMovementSpeed)approachSkillDefinition.Speed != AcierProtocol.EMovementSpeed.Invalid)
                    {
                        res = (AcierProtocol.EMovementSpeed)approachSkillDefinition.Speed;
                    }
                    else
                    {
                        res = Helpers.ToPlayerSpeed(Entity.AssassinCharacterStateMachines.PlayerProfile.CurrentStateType, /* _hasExtendedMovForceAndSpeed */ Entity);
                    }
                }
                else
                {
                    switch (m_Reason)
                    {
                    case EInteractionReason.InteractWithNpc:
                        res = AcierProtocol.EMovementSpeed.Walk;
                        break;

                    case EInteractionReason.Combat:
                    case EInteractionReason.InteractWithObject:
                    case EInteractionReason.HidingInPatrol:
                    case EInteractionReason.OffMeshLink:
                    case EInteractionReason.FreeCapturedNpcs:
                        res = Helpers.ToPlayerSpeed(Entity.AssassinCharacterStateMachines.PlayerProfile.CurrentStateType, /* _hasExtendedMovForceAndSpeed */ Entity);
                        break;
                    }
                }

                // SlowWalk is never used for approaching; it is raised to Walk.
                if (res == AcierProtocol.EMovementSpeed.SlowWalk)
                {
                    res = AcierProtocol.EMovementSpeed.Walk;
                }

                return res;
            }
        }

        /// <summary>
        /// Looked up fresh on each access, so it follows the current m_Reason and any buff changes.
        /// </summary>
        SkillData.IApproachSkillDefinition ApproachSkillDefinition {
            get {
                return Singleton<SkillData>.Instance.GetBuffedApproachSkillDefinition(m_Reason, Entity);
            }
        }

        /// <summary>
        /// False unless an approach skill asks to keep its path after approaching.
        /// </summary>
        bool RetainPathOnCancel {
            get {
                bool retainPath = false;
                var approachSkillDefinition = ApproachSkillDefinition;
                if (approachSkillDefinition != null)
                {
                    retainPath = approachSkillDefinition.RetainPathAfterApproaching;
                }

                return retainPath;
            }
        }

        /// <summary>
        /// Defaults to true without an approach skill, so plain interactions end the approach once
        /// the approacher stops running.
        /// </summary>
        bool StopAfterApproaching {
            get {
                var approachSkillDefinition = ApproachSkillDefinition;
                if (approachSkillDefinition != null)
                {
                    return approachSkillDefinition.StopAfterApproaching;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Stopping approaches wait for the task to finish before going idle. Continuing ones
        /// schedule idle on cancel.
        /// </summary>
        EStartIdleAnimAfterTaskPolicy StartIdleAnimAfterTaskPolicy {
            get {
                return StopAfterApproaching ? EStartIdleAnimAfterTaskPolicy.TaskFinished : EStartIdleAnimAfterTaskPolicy.CancelScheduled;
            }
        }

        /// <summary>
        /// Starts from InDistance. Combat adds a walkable-distance check. Haystacks without a
        /// locator and codices may have an obstacle in plain sight. Any other reason takes the
        /// skill's flags instead.
        /// </summary>
        TargetApproacher.EModeFlags ApproachingModeFlags {
            get {
                var modeFlags = TargetApproacher.EModeFlags.InDistance;
                switch (Reason)
                {
                    case EInteractionReason.Combat:
                        modeFlags |= TargetApproacher.EModeFlags.InWalkableDistance;
                        break;

                    case EInteractionReason.InteractWithObject:
                        // Other object types keep only InDistance.
                        switch (TargetId.Type) {
                            case EType.Haystack:
                                if (m_Locator == null)
                                {
                                    modeFlags |= TargetApproacher.EModeFlags.AllowObstacleInPlainSight;
                                }
                                break;
                            case EType.Codex:
                                modeFlags |= TargetApproacher.EModeFlags.AllowObstacleInPlainSight;
                                break;
                        }
                        break;

                    // Skill flags replace InDistance rather than adding to it. With no skill,
                    // InDistance alone remains.
                    default:
                        var approachSkillDefinition = ApproachSkillDefinition;
                        if (approachSkillDefinition != null)
                        {
                            modeFlags = approachSkillDefinition.ApproachingModeFlags;
                        }
                        break;
                }

                return modeFlags;
            }
        }

        /// <summary>
        /// Returned squared to match the squared distances the approacher uses. For example, Combat
        /// with no skill gives 4 squared, which is 16.
        /// </summary>
        private float InteractionRangeSqr
        {
            get
            {
                float range;

                var approachSkillDefinition = ApproachSkillDefinition;
                if (approachSkillDefinition != null)
                {
                    range = approachSkillDefinition.StartDistance;
                }
                else
                {
                    // Fixed ranges apply only when no approach skill is defined. Objects use the
                    // distance from their own definition.
                    switch (m_Reason)
                    {
                        case EInteractionReason.Combat:
                            range = 4.0f;
                            break;

                        case EInteractionReason.FreeCapturedNpcs:
                            range = 1.0f;
                            break;

                        case EInteractionReason.InteractWithNpc:
                            range = 2.0f;
                            break;

                        case EInteractionReason.HidingInPatrol:
                            range = 3.0f;
                            break;

                        case EInteractionReason.InteractWithObject:
                            range = m_TargetId.GetEntity<InteractableObject>().InteractableObjectDefinition.Definition.InteractionDistance;
                            break;

                        case EInteractionReason.OffMeshLink:
                            range = 1.0f;
                            break;

                        // Returned directly instead of squared, because float.MaxValue squared
                        // overflows to infinity.
                        default:
                            return float.MaxValue;
                    }
                }

                // A skill StartDistance of 2.5 becomes 6.25 here.
                return range * range;
            }
        }

        /// <summary>
        /// Zero unless an approach skill defines a start height.
        /// </summary>
        private float InteractionHeight
        {
            get
            {
                var height = 0.0f;

                var approachSkillDefinition = ApproachSkillDefinition;
                if (approachSkillDefinition != null)
                {
                    height = approachSkillDefinition.StartHeight;
                }

                return height;
            }
        }

        #endregion

        //----------------------------------------------------------------------
        #region Helpers
        //----------------------------------------------------------------------

        private void StopMoving(bool _cancelAnimation = false)
        {
            // The agent is only stopped while enabled.
            if (Entity.UnityComponentCache.NavMeshAgent.enabled)
            {
                Entity.UnityComponentCache.NavMeshAgent.Stop();
            }

            // cancel any currently running movement-related animations so that the looping last one hold after we instantly touched the agent path and removed it from the ground
            if (_cancelAnimation)
            {
                // Without a base-layer task an idle task is created. A running movement or parkour
                // task is cancelled. Any other task is left alone.
                var baseLayerTask = Entity.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
                if (baseLayerTask == null)
                {
                    Entity.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdle();
                }
                else if (baseLayerTask.IsMovementTask() || baseLayerTask.IsParkourTask())
                {
                    Entity.UnityComponentCache.AnimationController.TaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base, true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Clears every per-target value each time the machine is registered, so no target,
        /// snapshot or queued skill carries over from an earlier use.
        /// </summary>
        public override void OnRegistered()
        {
            base.OnRegistered();

            FreezeStartApproachingStatus = false;

            m_TargetId = EntityId.InvalidId;
            m_Reason = EInteractionReason.Invalid;
            m_Locator = null;

            m_PlayerMainStateOnSetTarget = EStateType.Invalid;
            m_TargetDistanceOnSetTarget = float.MaxValue;

            m_TargetApproacher.Reset();

            m_QueuedCombatSkillType = Enum<SkillTypes>.Invalid;
        }
    }
}
