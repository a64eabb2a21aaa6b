using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.Helper;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using UnityEngine;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.Mission.Logic.Combat
{
    /// <summary>
    /// One fighter in the CombatController: its current combat behaviour, targets, queued action,
    /// attack flags and scheduler data. It is also the runtime data of its combat behaviour tree,
    /// which Behave runs.
    /// </summary>
    public class CombatParticipant : TreeRuntimeData, IPositionProvider, IAnimatorEventListener
    {
        public enum EActionQueuedType
        {
            Attack,
            Taunt
        }

        public delegate void ExitCombatHandler(CombatParticipant _participant);

        public delegate void TargetChangedHandler(CombatParticipant _old, CombatParticipant _new);

        public delegate void FlagChangedHandler(bool _old, bool _new);

        public delegate void BehaviourTypeChangedHandler(ECombatBehaviourType _type, params object[] _params);

        public event ExitCombatHandler OnExitCombat;
        public event TargetChangedHandler CurrentTargetChanged;
        public event FlagChangedHandler AttackWasKillMoveChanged;
        public event BehaviourTypeChangedHandler OnCombatBehaviourTypeChanged;

        private readonly CombatBehaviour[] m_behaviours;
        private IBehaviorTreeHolder m_treeHolder;
        private CombatParticipant m_currentTarget;
        private bool m_attackWasKillMove;
        private int m_actionCount;

        public CombatParticipant(CombatController _combatController)
        {
            CombatController = _combatController;
            // The slot order must follow the ECombatBehaviourType values, because SwitchBehaviour
            // and SkillQueued index this array by (int)type. Slot 0 is null, so the type with
            // value 0 has no behaviour to switch to.
            m_behaviours = new CombatBehaviour[]
            {
                null,
                new InitAttackBehaviour(this),
                new InitUnawareBehaviour(this),
                new InitWithSkillBehaviour(this),
                new IdleBehaviour(this),
                new AttackBehaviour(this),
                new ParryBehaviour(this),
                new GetHitBehaviour(this),
                new DieBehaviour(this),
                new SkillActBehaviour(this),
                new SkillReactBehaviour(this),
                new ExternalBehaviour(this),
                new TauntBehaviour(this)
            };
        }

        public CombatController CombatController { get; private set; }
        public CombatParticipantProxy Proxy { get; set; }
        public CombatBehaviour ActiveBehaviour { get; private set; }

        /// <summary>
        /// Proxy must be set before any of these are read. Only IsInCombat tolerates a null Proxy.
        /// </summary>
        public Character Character { get { return Proxy.Character; } }
        public Character Entity { get { return Proxy.Character; } }
        public GameEntity GameEntity { get { return Proxy.Character; } }
        public GameObject GameObject { get { return Proxy.GameObject; } }
        public Highlight Highlight { get { return Character.Highlight; } }
        public NavMeshAgent Agent { get { return Character.UnityComponentCache.NavMeshAgent; } }

        public bool IsPlayer { get { return Proxy.IsPlayer; } }
        public bool IsInCombat { get { return Proxy != null && Proxy.IsInCombat; } }
        private bool m_isDead;
        public bool IsDead
        {
            // This is also true while the character is about to die, so setting it to false does
            // not clear it while the helper reports death.
            get { return m_isDead || CharacterHelper.GetDeadOrAboutToDie(Character); }
            set { m_isDead = value; }
        }
        public bool KnowinglyInCombat { get; set; }
        public bool WantsToFlee { get; set; }

        public Vector3 Position
        {
            get { return Character.Position; }
            set { Character.Position = value; }
        }

        public Quaternion Rotation
        {
            get { return Character.Rotation; }
            set { Character.Rotation = value; }
        }

        public Vector3 Scale
        {
            get { return Character.Scale; }
            set { Character.Scale = value; }
        }

        /// <summary>
        /// Where the eyes are: the head bone while attached, otherwise eye height above the feet.
        /// </summary>
        public Vector3 PositionEyes
        {
            get
            {
                Transform head = Character.UnityComponentCache.HeadTransform;
                // With no head bone, a character standing at (0, 0, 0) looks from (0, 1.7, 0).
                return head != null ? head.position : Position + Vector3.up * 1.7f;
            }
        }

        /// <summary>
        /// The target chosen for the next action; it is kept by the proxy, which tells the
        /// interface about the player's choice.
        /// </summary>
        public CombatParticipant NextTarget
        {
            get { return Proxy.NextTarget; }
            set { Proxy.NextTarget = value; }
        }

        public CombatParticipant CurrentTarget
        {
            get { return m_currentTarget; }
            set
            {
                CombatParticipant old = m_currentTarget;
                m_currentTarget = value;
                // The event is raised only when the reference changes, and only after the new
                // target is stored. Setting the same target again raises nothing.
                if (old != value && CurrentTargetChanged != null)
                    CurrentTargetChanged(old, value);
            }
        }

        public CombatParticipant LastAttacker { get; set; }

        // Attack state of the current swing.
        public bool AttackHasHit { get; set; }
        public float AttackTime { get; set; }
        public bool AttackWasCombo { get; set; }
        public int AttackComboCount { get; set; }
        public bool AttackWasDodged { get; set; }
        public bool AttackWasParried { get; set; }
        public bool KillMoveWasParried { get; set; }

        public bool AttackWasKillMove
        {
            get { return m_attackWasKillMove; }
            set
            {
                bool old = m_attackWasKillMove;
                m_attackWasKillMove = value;
                if (old != value && AttackWasKillMoveChanged != null)
                    AttackWasKillMoveChanged(old, value);
            }
        }

        // Reactions the behaviour tree allows.
        public bool EnableDodge { get; set; }
        public bool EnableParry { get; set; }
        public bool EnableParryKillMove { get; set; }
        public bool IsAttackedFlag { get; set; }
        public int AllyDiedFlag { get; set; }
        public int AllyFledFlag { get; set; }
        public float WarningEndTime { get; set; }

        // Queued actions.
        public EActionQueuedType ActionQueuedType { get; private set; }
        /// <summary>
        /// A count of 0 or less reads as nothing queued.
        /// </summary>
        public bool ActionQueued { get { return m_actionCount > 0; } }

        public bool SkillQueued
        {
            // This is read from the InitWithSkill behaviour, independent of the action count. The
            // cast requires that slot to hold an InitWithSkillBehaviour.
            get { return ((InitWithSkillBehaviour)m_behaviours[(int)ECombatBehaviourType.InitWithSkill]).QueuedSkillType != Enum<SkillTypes>.Invalid; }
        }

        public bool ActionOrSkillQueued { get { return ActionQueued || SkillQueued; } }

        // Scheduler.
        public bool SchedulerCanAttack { get; set; }
        public float SchedulerCooldownMultiplier { get; set; }
        public float SchedulerCooldownStartTime { get; set; }
        public float SchedulerPriority { get; set; }
        public float GlobalSchedulerCooldownMultiplier { get; set; }
        public float GlobalFleeChanceMultiplier { get; set; }

        // Positioning, filled by the controller's full updates.
        public bool DoFullUpdate { get; set; }
        public float LastFullUpdate { get; set; }
        public float TargetPathDistance { get; set; }
        public float CouldNotReachTarget { get; set; }
        public Vector3 DesiredPosition { get; set; }
        public Vector3 DesiredPositionUndisturbed { get; set; }
        public float DesiredTargetDistance { get; set; }
        public float DesiredTargetDistanceInternal { get; set; }

        /// <summary>
        /// Joins combat: clears the state of any earlier fight, loads the combat tree and starts
        /// the entry behaviour that matches _mode.
        /// </summary>
        public void EnterCombat(EnterCombatMode _mode)
        {
            Init();
            Proxy.IsInCombat = true;
            KnowinglyInCombat = _mode != EnterCombatMode.Unaware;
            WantsToFlee = false;
            m_actionCount = 0;
            // Cleared through the property, so a target left over from an earlier fight raises
            // CurrentTargetChanged here.
            CurrentTarget = null;
            LastAttacker = null;
            AttackWasKillMove = false;
            AttackHasHit = AttackWasCombo = AttackWasDodged = AttackWasParried = KillMoveWasParried = false;
            AttackComboCount = AllyDiedFlag = AllyFledFlag = 0;
            EnableDodge = EnableParry = EnableParryKillMove = IsAttackedFlag = false;
            // float.MinValue puts the warning end before any current time.
            WarningEndTime = float.MinValue;
            SchedulerCanAttack = false;
            // A value of 1 leaves cooldowns and flee chance unscaled.
            SchedulerCooldownMultiplier = GlobalSchedulerCooldownMultiplier = GlobalFleeChanceMultiplier = 1;
            // The cooldown counts from the moment of joining.
            SchedulerCooldownStartTime = LogicMain.CurrentTime;
            SchedulerPriority = Entity.EntityStats.Get_float(Stats.StatTypes.EStatType.Character_Conflict_BaseSchedulerPriorityInitial);
            DoFullUpdate = true;
            LastFullUpdate = 0;
            // Stays at float.MaxValue until a full update measures the path.
            TargetPathDistance = float.MaxValue;
            CouldNotReachTarget = 0;
            DesiredPosition = DesiredPositionUndisturbed = Position;
            DesiredTargetDistance = DesiredTargetDistanceInternal = CombatController.EnemyBestAttackDistance;
            m_treeHolder = Proxy.RequestBehaviorTreeHolder();
            // Subscribed before the entry behaviour starts, so animator events raised by its Start
            // reach it.
            ListenToAnimator(true);

            // Runs before the switch, so the entry behaviour starts with whatever target this
            // picks.
            CombatController.FindClosestTarget(this);
            switch (_mode)
            {
                case EnterCombatMode.Attack:
                    SwitchBehaviour(ECombatBehaviourType.InitAttack);
                    break;
                case EnterCombatMode.Unaware:
                    SwitchBehaviour(ECombatBehaviourType.InitUnaware);
                    break;
                case EnterCombatMode.Skill:
                    SwitchBehaviour(ECombatBehaviourType.InitWithSkill);
                    break;
                case EnterCombatMode.External:
                    SwitchBehaviour(ECombatBehaviourType.External);
                    break;
                // Any other mode starts idle.
                default:
                    SwitchBehaviour(ECombatBehaviourType.Idle);
                    break;
            }
        }

        /// <summary>
        /// Leaves combat: ends the behaviour, drops targets and queued actions, then tells the
        /// listeners (the controller detaches the participant).
        /// </summary>
        public void ExitCombat()
        {
            // Makes a second call, or a call with no proxy, do nothing.
            if (!IsInCombat)
                return;

            CombatBehaviour behaviour = ActiveBehaviour;
            // Cleared before End, so animator callbacks or a SwitchBehaviour made during End find
            // no active behaviour and do not end it a second time.
            ActiveBehaviour = null;
            if (behaviour != null)
                behaviour.End();
            // Leaving combat before the listeners run stops Behave and makes QueueAction refuse
            // from here on.
            Proxy.IsInCombat = false;
            ListenToAnimator(false);
            CancelAction();
            LookAtDisable();
            NextTarget = null;
            CurrentTarget = null;
            LastAttacker = null;
            // The listeners run last, once targets, actions and look-at are already cleared.
            if (OnExitCombat != null)
                OnExitCombat(this);
        }

        public void SwitchBehaviour(ECombatBehaviourType _type, params object[] _params)
        {
            // The old behaviour ends before the listeners hear of the new one, and they hear of it
            // before it starts. Switching to the active type ends and restarts that same object.
            if (ActiveBehaviour != null)
                ActiveBehaviour.End();
            ActiveBehaviour = m_behaviours[(int)_type];
            if (OnCombatBehaviourTypeChanged != null)
                OnCombatBehaviourTypeChanged(_type, _params);
            ActiveBehaviour.Start(_params);
        }

        /// <summary>
        /// Runs the combat behaviour tree once, which sets this participant's reactions and
        /// queued actions.
        /// </summary>
        public void Behave()
        {
            // Does nothing before EnterCombat or after ExitCombat.
            if (m_treeHolder != null && IsInCombat)
                m_treeHolder.UpdateTurn(this);
        }

        /// <summary>
        /// One frame of the active behaviour; a queued action the behaviour carries out is used
        /// up.
        /// </summary>
        public void Update()
        {
            if (ActiveBehaviour == null)
                return;
            ActiveBehaviour.Update();
            // Checked again because Update may have left combat and cleared the behaviour. At most
            // one action is consumed per frame, and only when Act returns true.
            if (ActiveBehaviour != null && ActionQueued && ActiveBehaviour.Act())
                ConsumeAction();
        }

        /// <summary>
        /// Queues _count actions of one type, replacing what was queued. Refused out of combat or
        /// when dead.
        /// </summary>
        public bool QueueAction(EActionQueuedType _type, int _count)
        {
            // _count is not checked, so a count of 0 or less queues nothing.
            if (!IsInCombat || IsDead)
                return false;
            ActionQueuedType = _type;
            // Replaces what was queued rather than adding to it.
            m_actionCount = _count;
            return true;
        }

        public void ConsumeAction()
        {
            // The count never goes below zero.
            if (m_actionCount > 0)
                m_actionCount--;
        }

        public void CancelAction()
        {
            m_actionCount = 0;
        }

        /// <summary>
        /// The scheduler lets an enemy attack only while it idles next to a living target.
        /// </summary>
        public bool CanAttack()
        {
            // Checks NextTarget, the target chosen for the next action, not CurrentTarget.
            return !IsDead && ActiveBehaviour != null && ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle
                   && NextTarget != null && !NextTarget.IsDead;
        }

        public bool CanParry()
        {
            // A parry is allowed from Idle, or again from Parry.
            return EnableParry && !IsDead && IsWeaponUnsheathed() && ActiveBehaviour != null
                   && (ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle || ActiveBehaviour.BehaviourType == ECombatBehaviourType.Parry);
        }

        public bool CanParryKillMove()
        {
            return EnableParryKillMove && CanParry();
        }

        public bool CanDodge()
        {
            return EnableDodge && !IsDead;
        }

        public bool CanTaunt()
        {
            return !IsDead && NextTarget != null && ActiveBehaviour != null && ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle;
        }

        public bool ReadyForExitCombat()
        {
            // A dead participant, or one with no behaviour, can always leave. Otherwise only Idle
            // or External may leave.
            if (ActiveBehaviour == null || IsDead)
                return true;
            ECombatBehaviourType type = ActiveBehaviour.BehaviourType;
            return type == ECombatBehaviourType.Idle || type == ECombatBehaviourType.External;
        }

        public bool InAttackDistanceMax()
        {
            float max = IsPlayer ? CombatController.PlayerMaxAttackDistance : CombatController.EnemyMaxAttackDistance;
            // The check is inclusive and measured in the XZ plane, so differences in height do not
            // count.
            return NextTarget != null && DistanceToNextTarget() <= max;
        }

        public bool InAttackDistanceMin()
        {
            // The player has no minimum distance.
            return NextTarget != null && (IsPlayer || DistanceToNextTarget() >= CombatController.EnemyMinAttackDistance);
        }

        public bool IsWeaponUnsheathed()
        {
            ICharacterDrawMeleeWeaponCarrier carrier = Character.StateMachines as ICharacterDrawMeleeWeaponCarrier;
            // A character without the draw-weapon machine counts as armed.
            return carrier == null || carrier.CharacterDrawMeleeWeapon.CurrentStateType == EStateType.CharacterDrawWeapon_Unsheathed;
        }

        public void TryUnsheathMelee()
        {
            ICharacterDrawMeleeWeaponCarrier carrier = Character.StateMachines as ICharacterDrawMeleeWeaponCarrier;
            // Asks only when Unsheathed is not already the chosen state, so repeated calls do not
            // request it again.
            if (carrier != null && carrier.CharacterDrawMeleeWeapon.ChosenWeaponState != EWeaponState.Unsheathed)
                CharacterHelper.ChooseWeaponState(Character, EWeaponCategory.Melee, EWeaponState.Unsheathed);
        }

        /// <summary>
        /// Paths the agent to _position, at move speed when _run, else at strafe speed.
        /// </summary>
        public void MoveToPosition(Vector3 _position, bool _run)
        {
            NavMeshAgent agent = Agent;
            if (agent == null)
                return;
            agent.speed = _run ? CombatController.AgentMoveSpeed : CombatController.AgentStrafeSpeed;
            agent.SetDestination(_position);
        }

        /// <summary>
        /// Keeps the agent on the character, which root motion moves.
        /// </summary>
        public void FollowAgent()
        {
            NavMeshAgent agent = Agent;
            if (agent == null || !CombatController.EnableFollowAgent)
                return;
            // Moves the agent part of the way to the character. With FollowAgentDamping 0.8 and a
            // 1 m gap, the agent closes 0.2 m on this call; with damping 0 it snaps to the
            // character.
            agent.nextPosition = Vector3.Lerp(agent.nextPosition, Position, 1.0f - CombatController.FollowAgentDamping);
        }

        public void LookAtPosition(Vector3 _position)
        {
            AnimationController controller = Character.UnityComponentCache.AnimationController;
            if (controller == null)
                return;
            controller.SetLookAtPosition(_position);
            controller.SetLookAtWeight(1.0f);
        }

        public void LookAtDisable()
        {
            AnimationController controller = Character.UnityComponentCache.AnimationController;
            if (controller != null)
                controller.SetLookAtWeight(0.0f);
        }

        /// <summary>
        /// While in combat the body's animator drives the active behaviour: its state graph's transitions and entered states and
        /// machines, and the clip events (hit, combo, dodge, parry, reaction start, allow react) its data controller fires.
        /// </summary>
        private void ListenToAnimator(bool _listen)
        {
            AnimationController controller = Character.UnityComponentCache.AnimationController;
            AnimatorDataController events = Proxy.GameObject.GetComponent<AnimatorDataController>();
            // If any of these is missing, nothing is subscribed, and nothing is removed on exit
            // either.
            if (controller == null || controller.StateMachine == null || events == null)
                return;
            // Removing first keeps handlers from being added twice when this is called again. It
            // also serves as the whole unsubscribe path when _listen is false.
            controller.StateMachine.TransitionStarted -= OnAnimatorTransitionStarted;
            controller.StateMachine.StateEntered -= OnAnimatorStateEntered;
            controller.StateMachine.StateMachineEntered -= OnAnimatorStateMachineEntered;
            events.UnregisterEventListener(this);
            if (!_listen)
                return;
            controller.StateMachine.TransitionStarted += OnAnimatorTransitionStarted;
            controller.StateMachine.StateEntered += OnAnimatorStateEntered;
            controller.StateMachine.StateMachineEntered += OnAnimatorStateMachineEntered;
            events.RegisterEventListener(this);
        }

        private void OnAnimatorTransitionStarted(object _sender, AnimatorStateMachine.TransitionEventArgs _transition)
        {
            if (ActiveBehaviour != null)
                ActiveBehaviour.OnAnimatorTransitionStarted(_sender, _transition);
        }

        private void OnAnimatorStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _state)
        {
            if (ActiveBehaviour != null)
                ActiveBehaviour.OnAnimatorStateEntered(_sender, _state);
        }

        private void OnAnimatorStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _machine)
        {
            if (ActiveBehaviour != null)
                ActiveBehaviour.OnAnimatorStateMachineEntered(_sender, _machine);
        }

        public bool OnAnimatorEvent(AnimatorEvent _event)
        {
            // Read once, so every branch uses the same behaviour.
            CombatBehaviour behaviour = ActiveBehaviour;
            if (behaviour == null)
                return false;
            switch (_event.Type)
            {
                case AnimatorEventType.Hit: behaviour.OnHitEvent(_event); break;
                case AnimatorEventType.Combo: behaviour.OnComboEvent(_event); break;
                case AnimatorEventType.Dodge: behaviour.OnDodgeEvent(_event); break;
                case AnimatorEventType.Parry: behaviour.OnParryEvent(_event); break;
                case AnimatorEventType.ReactionStart: behaviour.OnReactionStartEvent(_event); break;
                case AnimatorEventType.AllowReact: behaviour.OnAllowReactEvent(_event); break;
            }
            // Always returns false, whether or not the event was passed on.
            return false;
        }

        private float DistanceToNextTarget()
        {
            // NextTarget must not be null, and the callers check it first.
            return Position.DistanceXZ(NextTarget.Position);
        }
    }
}
