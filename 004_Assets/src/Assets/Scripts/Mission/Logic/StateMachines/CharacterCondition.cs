/*
 * Decides which condition a character is in, such as stunned, knocked down, panicking, seated on a
 * bench, captured or normal, and starts the animation task that goes with it. Updates come from
 * periodic OnUpdate, animation task exits, the animator's RestartCondition event, ExternalChange
 * and attachment, and all of them pass through OnUpdateInternal. OnUpdateInternal asks
 * GetCondition for the first matching row of ConditionPriorities and changes state when the
 * current row permits it. Each state's enter callback then calls ChooseAndStartAnimationTask,
 * which sets the head icon and creates the task. Buff add and remove events are also counted here
 * so that status effects can be switched on and off, and replayed on Attach and Detach.
 */
using System;
using UnityEngine;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Messenger;
using SolraDor.Utils.Extensions;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.States;
using Assets.Scripts.Mission.Definitions;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Motion.Hotspots;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class CharacterCondition : StateMachineUnityComponentListeningBase<Character, CharacterCondition>, IAnimatorEventListener
    {
        /// <summary>
        /// InitCharacterCondition walks every enum value from StateStart to StateEnd inclusive, so
        /// every state whose numeric value lies in this range gets a transition to every other
        /// state in it.
        /// </summary>
        private const EStateType StateStart = EStateType.CharacterCondition_Normal;
        private const EStateType StateEnd = EStateType.CharacterCondition_Captured;

        #region Condition

        /// <summary>
        /// Immutable row describing one condition: the state it maps to, the stat whose positive
        /// value selects it, the head icon, the animation task it plays, and which reactions and
        /// actions it permits. IsStateChangeAllowed false keeps OnUpdateInternal from leaving the
        /// condition. IsOnlyExplicit rows are picked by GetCondition only on an explicit request,
        /// or kept while already current and not restarting. IsNoReaction is forwarded to the
        /// animator in ChooseAndStartAnimationTask.
        /// </summary>
        public class Condition
        {
            /// <summary>
            /// The last three parameters default to a row that can be left, reacts to hits and can
            /// be selected by its stat alone.
            /// </summary>
            public Condition(EStateType _state, EStatType _characterStat, IconMaterial _icon, AnimationTaskType _animTaskType, EAnimAllowed _animAllowed, EActionAllowed _action,
                                bool _isStateChangeAllowed = true, bool _isNoReaction = false, bool _isOnlyExplicit = false)
            {
                State = _state;
                CharacterStat = _characterStat;
                Icon = _icon;
                AnimTaskType = _animTaskType;
                AnimationAllowed = _animAllowed;
                ActionAllowed = _action;
                IsStateChangeAllowed = _isStateChangeAllowed;
                IsNoReaction = _isNoReaction;
                IsOnlyExplicit = _isOnlyExplicit;
            }

            public EStateType State { get; private set; }
            public EStatType CharacterStat { get; private set; }
            public IconMaterial Icon { get; private set; }
            public AnimationTaskType AnimTaskType { get; private set; }
            public EAnimAllowed AnimationAllowed { get; private set; }
            public EActionAllowed ActionAllowed { get; private set; }
            public bool IsStateChangeAllowed { get; private set; }
            public bool IsOnlyExplicit { get; private set; }
            public bool IsNoReaction { get; private set; }
        }

        /// <summary>
        /// IsAnimationAllowed requires every requested bit to be set. For example, Stunned carries
        /// GetHit|StunReaction, so asking for Dodge or GetHit|Dodge returns false, while asking for
        /// GetHit returns true.
        /// </summary>
        [Flags]
        public enum EAnimAllowed
        {
            None = 0,
            GetHit = 1 << 0,
            Dodge = 1 << 1,
            StunReaction = 1 << 2,
        }

        /// <summary>
        /// Checked like EAnimAllowed: Fleeing has None, so IsActionAllowed(AutoEnterCombat) is
        /// false for it, while asking for None is true for every condition.
        /// </summary>
        [Flags]
        public enum EActionAllowed
        {
            None = 0,
            StunningStrike = 1 << 0,
            AutoEnterCombat = 1 << 1,
        }
        #endregion

        /// <summary>
        /// The row whose flags answer IsAnimationAllowed, IsActionAllowed and IsStateChangeAllowed.
        /// It is replaced before ChangeState so that enter callbacks see the new row.
        /// </summary>
        private Condition m_currentCondition;
        /// <summary>
        /// The row that was current before the last state change. ChooseAndStartAnimationTask uses
        /// it to tell whether the running base task is a leftover of that condition.
        /// </summary>
        private Condition m_previousCondition;
        /// <summary>
        /// Order is priority: GetCondition scans from index 0 and returns the first row that
        /// matches, so Knockdowned wins over every stun variant. The final three rows are read by
        /// position through BenchCondition (length-3), NpcCapturedCondition (length-2) and
        /// NormalCondition (last), so any new row must go before OnBench. Blackjacked,
        /// StunningStrike and Stunned share the IsStunned stat. Because the first two are
        /// explicit-only, a positive IsStunned normally yields Stunned.
        /// </summary>
        private static readonly Condition[] ConditionPriorities = new[]
        {
			//    EStateType,                                   characterStat,                                             icon,                             animTask,                                         animAllowed,
            new Condition(EStateType.CharacterCondition_Knockdowned,        EStatType.Character_Condition_IsKnockdowned,        IconMaterial.Invalid,           AnimationTaskType.Knockdowned,                          EAnimAllowed.GetHit,                              EActionAllowed.AutoEnterCombat),
            //                                                  actionAllowed                           isStateChangeAllowed
            new Condition(EStateType.CharacterCondition_Blackjacked,        EStatType.Character_Condition_IsStunned,            IconMaterial.ConditionStunned,  AnimationTaskType.BlackjackTarget,                      EAnimAllowed.GetHit | EAnimAllowed.StunReaction,  EActionAllowed.AutoEnterCombat,                   true, false, true),
            new Condition(EStateType.CharacterCondition_StunningStrike,     EStatType.Character_Condition_IsStunned,            IconMaterial.ConditionStunned,  AnimationTaskType.StunningStrikeReaction,               EAnimAllowed.GetHit | EAnimAllowed.StunReaction,  EActionAllowed.AutoEnterCombat,                   true, false, true),
            new Condition(EStateType.CharacterCondition_Stunned,            EStatType.Character_Condition_IsStunned,            IconMaterial.ConditionStunned,  AnimationTaskType.Stunned,                              EAnimAllowed.GetHit | EAnimAllowed.StunReaction,  EActionAllowed.AutoEnterCombat),
            new Condition(EStateType.CharacterCondition_StickyBombPanic, EStatType.Character_Condition_IsStickyBombPaniced, IconMaterial.Invalid, AnimationTaskType.Unknown, EAnimAllowed.GetHit | EAnimAllowed.StunReaction, EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
			new Condition(EStateType.CharacterCondition_Sanded,             EStatType.Character_Condition_IsSanded,             IconMaterial.ConditionStunned,  AnimationTaskType.ThrowSandReaction,                    EAnimAllowed.GetHit | EAnimAllowed.StunReaction,  EActionAllowed.AutoEnterCombat,                   true, false, true),
			new Condition(EStateType.CharacterCondition_SmokeBombed,        EStatType.Character_Condition_IsSmokeBombed,        IconMaterial.ConditionStunned,  AnimationTaskType.SmokeBombReaction,                    EAnimAllowed.GetHit | EAnimAllowed.StunReaction,  EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat),
            new Condition(EStateType.CharacterCondition_Fleeing,            EStatType.Character_Condition_IsFleeing,            IconMaterial.Invalid,           AnimationTaskType.Unknown,                              EAnimAllowed.GetHit | EAnimAllowed.StunReaction,  EActionAllowed.None,                              true, true),
			new Condition(EStateType.CharacterCondition_Confused,           EStatType.Character_Condition_IsConfused,           IconMaterial.ConditionSidetracked, AnimationTaskType.Unknown,                               EAnimAllowed.GetHit | EAnimAllowed.StunReaction,  EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
			new Condition(EStateType.CharacterCondition_Seduced,            EStatType.Character_Condition_IsSeduced,            IconMaterial.Invalid,           AnimationTaskType.Unknown,                              EAnimAllowed.GetHit,                              EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
            new Condition(EStateType.CharacterCondition_Greedy,             EStatType.Character_Condition_IsGreedy,             IconMaterial.Invalid,           AnimationTaskType.Unknown,                              EAnimAllowed.GetHit,                              EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
			new Condition(EStateType.CharacterCondition_JackBoxed,          EStatType.Character_Condition_IsJackBoxed,          IconMaterial.ConditionSidetracked, AnimationTaskType.Unknown,                               EAnimAllowed.GetHit,                              EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
			new Condition(EStateType.CharacterCondition_LuredBySweetMusic, EStatType.Character_Condition_IsLuredBySweetMusic, IconMaterial.ConditionSidetracked, AnimationTaskType.Unknown, EAnimAllowed.GetHit, EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
            new Condition(EStateType.CharacterCondition_ThreateningVictim,  EStatType.Character_Condition_IsThreateningVictim,  IconMaterial.CombatEnter,       AnimationTaskType.Unknown,                              EAnimAllowed.GetHit,                              EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
            new Condition(EStateType.CharacterCondition_OnBench,            EStatType.Invalid,                                  IconMaterial.Invalid,           AnimationTaskType.Unknown,                              EAnimAllowed.None,                                EActionAllowed.None,                              false, true),
            new Condition(EStateType.CharacterCondition_Captured,           EStatType.Invalid,                                  IconMaterial.Invalid,           AnimationTaskType.Unknown,                              EAnimAllowed.None,                                EActionAllowed.None,                              true, true),
            new Condition(EStateType.CharacterCondition_Normal,             EStatType.Invalid,                                  IconMaterial.Invalid,           AnimationTaskType.Unknown,                              EAnimAllowed.GetHit | EAnimAllowed.Dodge | EAnimAllowed.StunReaction,  EActionAllowed.StunningStrike | EActionAllowed.AutoEnterCombat, true, true),
        };

        /// <summary>
        /// Makes the next OnUpdateInternal behave like a restart: the task is replayed even without
        /// a state change, and explicit-only conditions are not kept. It is cleared at the end of
        /// that call.
        /// </summary>
        private bool m_firstUpdateAfterAttach;
        /// <summary>
        /// Number of live instances of each buff type, indexed by (int)EBuffType. OnBuffEvent adds
        /// or subtracts one, and Attach and Detach replay effects once per counted instance.
        /// </summary>
        private readonly int[] m_activeBuffs = new int[(int)EBuffType.Count];

        public CharacterCondition(Character _entity) : base(_entity)
        {
            // Starts from the Normal row, which OnRegistered then replaces with a stat-based
            // choice.
            m_currentCondition = m_previousCondition = NormalCondition;
            // Subscribed in the constructor rather than on attach, so buff counts keep
            // accumulating while the character is detached.
            _entity.Buffs.OnBuffEvent += OnBuffEvent;
        }

        // This order is used to initiate NL alert propagation on transition away from alarmed states
        public static readonly int[] AlarmedStates = new[] {
            (int) EStateType.CharacterCondition_Stunned,
            (int) EStateType.CharacterCondition_Sanded,
            (int) EStateType.CharacterCondition_SmokeBombed,
            (int) EStateType.CharacterCondition_Knockdowned,
            (int) EStateType.CharacterCondition_Blackjacked,
            (int) EStateType.CharacterCondition_StunningStrike,
        };

        public override EStateMachineType Type { get { return EStateMachineType.CharacterCondition; } }

        #region Static Initialization

        /// <summary>
        /// Registers the shared states, transitions and controlling links for every
        /// CharacterCondition instance, so it has to run before any instance is registered. Most
        /// states use the plain OnEnter, OnExit and OnUpdate callbacks. The typed states such as
        /// LastKnownAreaState and TargetConditionState carry payloads that OnExit and
        /// GetTargetFromCondition read.
        /// </summary>
        public static void InitCharacterCondition()
        {
            InitStateMachineUnityComponentListeningBase();

            // Common states for Player and NPC
            AddState<State<Character>>(EStateType.CharacterCondition_Normal,            OnEnter, OnExit, OnUpdate);
			AddState<State<Character>>(EStateType.CharacterCondition_StunningStrike,    OnEnter, OnExit, OnUpdate);
            AddState<State<Character>>(EStateType.CharacterCondition_Stunned,           OnEnter, OnExit, OnUpdate);
            AddState<State<Character>>(EStateType.CharacterCondition_Knockdowned,       OnEnter, OnExit, OnUpdate);
			AddState<State<Character>>(EStateType.CharacterCondition_Blackjacked,       OnEnter, OnExit, OnUpdate);
            // SmokeBombed also sheathes the melee weapon on enter, and its LastKnownAreaState
            // payload gives OnExit the area around which the alarm position is randomised.
            AddState<LastKnownAreaState>(EStateType.CharacterCondition_SmokeBombed,     OnEnterSheathInstant, OnExit, OnUpdate);
            AddState<State<Character>>(EStateType.CharacterCondition_Sanded,            OnEnter, OnExit, OnUpdate);
            AddState<StickyBombPanicConditionState>(EStateType.CharacterCondition_StickyBombPanic,     OnEnter, OnExit, OnUpdate);
            AddState<FleeingConditionState>(EStateType.CharacterCondition_Fleeing,      OnEnter, OnExit, OnUpdate);
            AddState<GreedyConditionState>(EStateType.CharacterCondition_Greedy,        OnEnter, OnExit, OnUpdate);
            AddState<TargetConditionState>(EStateType.CharacterCondition_Seduced,       OnEnter, OnExit, OnUpdate);
            AddState<JackBoxConditionState>(EStateType.CharacterCondition_JackBoxed,    OnEnter, OnExit, OnUpdate);
            AddState<TargetConditionState>(EStateType.CharacterCondition_ThreateningVictim, OnEnter, OnExit, OnUpdate);
            AddState<State<Character>>(EStateType.CharacterCondition_Confused,          OnEnter, OnExit, OnUpdate);
            AddState<State<Character>>(EStateType.CharacterCondition_LuredBySweetMusic, OnEnterSweetMusic, OnExitSweetMusic, OnUpdate);
            AddState<State<Character>>(EStateType.CharacterCondition_Captured,          OnEnter, OnExit, OnUpdate);

            // Builds a complete graph over the range: with n states in it, n*(n-1) directed
            // transitions are added, and self-transitions are skipped.
            for (var src = StateStart; src <= StateEnd; ++src)
            {
                for (var dest = StateStart; dest <= StateEnd; ++dest)
                {
                    if (src != dest)
                        AddTransition(src, dest);
                }
            }

            // Common state for Network and NPC – meant to be centralized on local player.
            AddState<State<Character>>(EStateType.CharacterCondition_OnBench, OnEnter, OnExit, OnUpdate);
            // Only one transition involving OnBench is added in this method, the one from Normal
            // into it.
            AddTransition(EStateType.CharacterCondition_Normal, EStateType.CharacterCondition_OnBench);

            //seduction state machine
            AddControlling(EStateType.CharacterCondition_Seduced, EStateMachineType.PatrolSeduce, EStateType.PatrolSeduce_Dancing);
            AddControlling(EStateType.CharacterCondition_Normal, EStateMachineType.PatrolSeduce, EStateType.PatrolSeduce_Dancing);

            //knockdowned state machine
            AddControlling(EStateType.CharacterCondition_Knockdowned, EStateMachineType.ProjectileFlight, EStateType.Projectile_Arrived);
            AddControlling(EStateType.CharacterCondition_Knockdowned, EStateMachineType.EnemyVitality, EStateType.Character_Alive);

            //confuse
            AddControlling(EStateType.CharacterCondition_Confused, EStateMachineType.ProjectileFlight, EStateType.Projectile_Arrived);
            AddControlling(EStateType.CharacterCondition_Confused, EStateMachineType.CharacterAwareness, EStateType.CharacterAwareness_Alarmed);
        }

        #endregion

        /// <summary>
        /// Uses restart semantics (true) with no request, so the first condition comes from stats
        /// alone and no explicit-only row is kept. If the base state machine started elsewhere, it
        /// is moved directly to that row's state.
        /// </summary>
        public override void OnRegistered()
        {
            base.OnRegistered();

            // Initial condition to use
            m_currentCondition = GetCondition(EStateType.Invalid, true);

            // Check just in case
            if (m_currentCondition.State != CurrentStateType)
                ChangeState(m_currentCondition.State);

            // Bind right away
            if (Entity.IsAttached)
                m_firstUpdateAfterAttach = true;
        }

        /// <summary>
        /// Turns back on the effects of every buff counted while detached. Each live instance calls
        /// UpdateBuffEffect once, which also fires the start effects again. For example, two
        /// stacked instances of one buff type call OnEffectOn twice per status effect name.
        /// </summary>
        public override void Attach()
        {
            base.Attach();

            for (int buffEffectIndex = 0; buffEffectIndex < m_activeBuffs.Length; buffEffectIndex++)
            {
                if (m_activeBuffs[buffEffectIndex] > 0)
                {
                    BuffData.IBuffDefinition buffDef = BuffData.Instance.GetDefinition((EBuffType)buffEffectIndex);
                    for (int count = 0; count < m_activeBuffs[buffEffectIndex]; count++)
                        UpdateBuffEffect(buffDef, false);
                }
            }
        }

        /// <summary>
        /// Binds to task exits and animator events, then runs an immediate update. Because the
        /// first-update flag is set, that update replays the animation task for the current
        /// condition even when the state does not change.
        /// </summary>
        public override void OnAttachedAndInitialized()
        {
            base.OnAttachedAndInitialized();
            Entity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited += OnAnimationTaskExited;
            Entity.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
            m_firstUpdateAfterAttach = true;

            OnUpdateInternal(false, EStartIdleAnimAfterTaskPolicy.DontCare);
        }

        /// <summary>
        /// Unbinds the listeners added in OnAttachedAndInitialized before the base detach. It then
        /// switches off the effects of every counted buff instance, firing their end effects as
        /// well, while leaving the counts intact for the next Attach.
        /// </summary>
        public override void Detach()
        {
            Entity.UnityComponentCache.AnimationController.TaskManager.AnimationTaskExited -= OnAnimationTaskExited;
            Entity.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);

            for (int buffEffectIndex = 0; buffEffectIndex < m_activeBuffs.Length; buffEffectIndex++)
            {
                if (m_activeBuffs[buffEffectIndex] > 0)
                {
                    BuffData.IBuffDefinition buffDef = BuffData.Instance.GetDefinition((EBuffType)buffEffectIndex);
                    for (int count = 0; count < m_activeBuffs[buffEffectIndex]; count++)
                        UpdateBuffEffect(buffDef, true);
                }
            }

            base.Detach();
        }

        public override int TurnUpdateIntervalTurns { get { return BucketTurnUpdateIntervalTurns; } }

        public override EStateType InitialState { get { return EStateType.CharacterCondition_Normal; } }

        /// <summary>
        /// Reads the target stored in the given state's payload, typed as
        /// TargetConditionState.Payload, and returns InvalidId when that target is not valid.
        /// </summary>
        public EntityId GetTargetFromCondition(EStateType _conditionType)
        {
            var payload = GetPayload<TargetConditionState.Payload>(_conditionType);
            return payload.Target.IsValid ? payload.Target : EntityId.InvalidId;
        }

        /// <summary>
        /// Requests a condition from outside. Parameters are stored only when the request differs
        /// from the current state, and OnUpdateInternal clears them afterwards, so they only reach
        /// a task created during this call's state change. Requesting Normal never matches a row
        /// inside the GetCondition loop. It yields Normal only when no condition stat is set. The
        /// default Invalid request runs a plain stat-based update.
        /// </summary>
        public void ExternalChange(EStateType _externalRequest = EStateType.Invalid, AnimationTaskParameters _externalParameters = null)
        {
            m_externalParameters = null;
            m_externalDontStartTask = false;
            if (_externalRequest != CurrentStateType)
            {
                m_externalParameters = _externalParameters;
                OnUpdateInternal(false, EStartIdleAnimAfterTaskPolicy.DontCare, _externalRequest);
            }
        }

        /// <summary>
        /// Re-evaluates the condition from stats while suppressing task creation:
        /// ChooseAndStartAnimationTask still sets the icon but returns before creating any task.
        /// The flag is reset when OnUpdateInternal finishes.
        /// </summary>
        public void ExternalChangeNoTask()
        {
            m_externalParameters = null;
            m_externalDontStartTask = true;
            OnUpdateInternal(false, EStartIdleAnimAfterTaskPolicy.DontCare, EStateType.Invalid);
        }

        public bool IsAnimationAllowed(EAnimAllowed _animAllowed)
        {
            return ((m_currentCondition.AnimationAllowed & _animAllowed) == _animAllowed);
        }

        public bool IsActionAllowed(EActionAllowed _action)
        {
            return ((m_currentCondition.ActionAllowed & _action) == _action);
        }

        /// <summary>
        /// Only the OnBench row sets this to false, which keeps OnUpdateInternal from moving a
        /// seated character to another condition.
        /// </summary>
        public bool IsStateChangeAllowed
        {
            get { return m_currentCondition.IsStateChangeAllowed; }
        }

        #region Enter/Exit/Update

        /// <summary>
        /// Runs after OnUpdateInternal has already swapped m_currentCondition, so the task chosen
        /// is the one for the condition being entered.
        /// </summary>
        private static void OnEnter(IStateMachine<Character> _stateMachine, IPayload _payload, IState<Character> _prevState, IState<Character> _currentState)
        {
            var conditionMachine = _stateMachine.Cast<CharacterCondition>();
            conditionMachine.ChooseAndStartAnimationTask(EStartIdleAnimAfterTaskPolicy.DontCare);
        }
        /// <summary>
        /// Only enemy characters raise an alarm, and only when leaving one of AlarmedStates for a
        /// state outside it. For example, Stunned to Knockdowned raises nothing, while Stunned to
        /// Normal does.
        /// </summary>
        private static void OnExit(IStateMachine<Character> _stateMachine, IPayload _payload, IState<Character> _currentState, IState<Character> _nextState)
        {
            if (!(_stateMachine.Entity is EnemyCharacter))
                return;

            // Catch out of alarmed states, and alert if we are leaving it
            bool wasAlarmed = false;
            bool becomingAlarmed = false;
            for (int i = 0; i < AlarmedStates.Length; i++)
            {
                wasAlarmed |= AlarmedStates[i] == (int)_currentState.StateType;
                becomingAlarmed |= AlarmedStates[i] == (int)_nextState.StateType;
            }
            if (wasAlarmed && !becomingAlarmed)
            {
                var position = _stateMachine.Entity.Position;
                // A LastKnownAreaState payload (SmokeBombed) moves the alarm to a random point
                // around its position. For example, angle 90 and distance 3 rotate forward onto
                // +X, giving Position + (3, 0, 0). Distance is drawn uniformly, so points cluster
                // toward the centre.
                var payloadLastKnownArea = _payload as LastKnownAreaState.Payload;
                if (payloadLastKnownArea != null)
                {
                    var lastKnownAreaAngle = LogicMain.Random.Rand(0.0f, 360.0f);
                    var lastKnownAreaDist = LogicMain.Random.Rand(0.0f, payloadLastKnownArea.Radius);
                    position = payloadLastKnownArea.Position + Quaternion.Euler(0, lastKnownAreaAngle, 0) * Vector3.forward * lastKnownAreaDist;
                }

                Assets.Scripts.Mission.Logic.RuleSystem.Effects.EffectsHelper.CharacterAlarmed(position, _stateMachine.Entity);
            }
        }

		/// <summary>
		/// Runs the common enter, then instantly sheathes the melee weapon when the entity's state
		/// machines implement the draw-weapon carrier interface.
		/// </summary>
		private static void OnEnterSheathInstant(IStateMachine<Character> _stateMachine, IPayload _payload, IState<Character> _prevState, IState<Character> _currentState)
        {
            OnEnter(_stateMachine, _payload, _prevState, _currentState);
            var carrier = _stateMachine.Entity.CharacterStateMachines as ICharacterDrawMeleeWeaponCarrier;
            if (carrier != null)
                carrier.CharacterDrawMeleeWeapon.ForceInstantSheathedWeapon();
        }

        /// <summary>
        /// Keeps the character out of the pool for as long as it stays lured. The exit callback
        /// makes it poolable again before running the common exit.
        /// </summary>
        private static void OnEnterSweetMusic(IStateMachine<Character> _statemachine, IPayload _payload, IState<Character> _prevstate, IState<Character> _currentstate)
        {
            OnEnter(_statemachine, _payload, _prevstate, _currentstate);
            _statemachine.Entity.CanBePooled = false;
        }

        private static void OnExitSweetMusic(IStateMachine<Character> _statemachine, IPayload _payload, IState<Character> _currentstate, IState<Character> _nextstate)
        {
            _statemachine.Entity.CanBePooled = true;
            OnExit(_statemachine, _payload, _currentstate, _nextstate);
        }

        /// <summary>
        /// Periodic check. While Normal it does nothing unless the character is dead or about to
        /// die, so a stat change alone does not move a character out of Normal through this path.
        /// Other states re-evaluate without a restart, and only when MayChangeCondition allows it.
        /// </summary>
        private static void OnUpdate(IStateMachine<Character> _stateMachine, IPayload _payload, IState<Character> _currentState)
        {
            if (_stateMachine.CurrentStateType == EStateType.CharacterCondition_Normal)
            {
                if (!_stateMachine.Entity.GetDeadOrAboutToDie())
                    return;
            }

            if (MayChangeCondition(_stateMachine))
            {
                var conditionMachine = _stateMachine.Cast<CharacterCondition>();
                conditionMachine.OnUpdateInternal(false, EStartIdleAnimAfterTaskPolicy.DontCare);
            }
        }

        /// <summary>
        /// Re-evaluates the condition when a base-layer task finishes normally. Canceled tasks,
        /// other layers, and cases where a new base task is already queued are ignored. Hay stack
        /// and rooftop garden tasks, including their idle tasks, are followed by their idle task,
        /// so those idles loop until another task replaces them.
        /// </summary>
        private void OnAnimationTaskExited(object _sender, AnimationTaskManager.AnimationTaskEventArgs _eventArgs)
        {
            if (_eventArgs.Canceled)
                return;

            // We're only listening to actual end of tasks
            if (_eventArgs.AnimationTask.Layer != AnimationTaskManager.ELayer.Base)
                return;

            var taskManager = Entity.UnityComponentCache.AnimationController.TaskManager;

            // If we can directly see that another task has already been added, skip the resulting condition update (since we already flushed that task manager).
            var currentTasks = taskManager.GetCurrentTasks(AnimationTaskManager.ELayer.Base);
            if (currentTasks.Count > 0)
                return;

            switch (_eventArgs.AnimationTask.TaskType)
            {
                case AnimationTaskType.BenchExit:
                {
                    var benchExit = (AnimationTaskBenchExit)_eventArgs.AnimationTask;
                    // After a bench exit, the condition is restarted unless the exit started
                    // running and the assassin is navigating. The entity is cast to
                    // AssassinCharacter here.
                    if (!benchExit.StartRunning || !AssassinExtensions.GetIsNavigating(Entity.Cast<AssassinCharacter>()))
                        OnUpdateInternal(true, EStartIdleAnimAfterTaskPolicy.DontCare);
                    break;
                }
                case AnimationTaskType.InteractableObject:
                    break;
                case AnimationTaskType.BenchEnter:
                    taskManager.CreateAnimationTaskBenchIdle();
                    break;
                case AnimationTaskType.HayStackEnter:
                case AnimationTaskType.HayStackIdle:
                case AnimationTaskType.HayStackKillInstigator:
                case AnimationTaskType.LeapOfFaith:
                    {
                        Debug.Log("CreateAnimationTaskHayStackIdle");
                        taskManager.CreateAnimationTaskHayStackIdle();
                        break;
                    }
                case AnimationTaskType.HayStackKillTarget:
                case AnimationTaskType.RooftopGardenKillTarget:
                    {
                        // Being killed inside a hideout is recorded before the update, so
                        // ChooseAndStartAnimationTask skips the Dead task and detaches the weapon
                        // instead.
                        m_wasKilledFromHideout = true;
                        OnUpdateInternal(true, EStartIdleAnimAfterTaskPolicy.DontCare);

                        break;
                    }
                case AnimationTaskType.RooftopGardenEnter:
                case AnimationTaskType.RooftopGardenKillInstigator:
                {
                    taskManager.CreateAnimationTaskRooftopGardenIdle();
                    break;
                }
                default:
                    // Any other task restarts the condition using the idle policy the finished
                    // task carries.
                    OnUpdateInternal(true, _eventArgs.AnimationTask.StartIdleWhenFinishedPolicy);
                    break;
            }
        }

        /// <summary>
        /// Set by hideout kills and not reset anywhere in this class.
        /// </summary>
        private bool m_wasKilledFromHideout;

        /// <summary>
        /// A RestartCondition event restarts the current condition's task without starting an idle
        /// afterwards. The method always returns false.
        /// </summary>
        public bool OnAnimatorEvent(AnimatorEvent _event)
        {
            if (_event.Type == AnimatorEventType.RestartCondition)
            {
                OnUpdateInternal(true, EStartIdleAnimAfterTaskPolicy.No);
            }

            return false;
        }

        /// <summary>
        /// Per-call scratch values: they are set just before OnUpdateInternal and cleared at its
        /// end, so they only affect tasks started during that call.
        /// </summary>
        private AnimationTaskParameters m_externalParameters;
        private bool m_externalDontStartTask;

        /// <summary>
        /// Single path for every condition update. Computed stats are refreshed first so
        /// GetCondition reads current values. A restart or the first update after attach counts as
        /// a restart. For example, when IsStunned drops to 0 while Stunned and a task exit arrives,
        /// GetCondition returns Normal and the state changes. While OnBench, no change happens and
        /// only the task is replayed.
        /// </summary>
        private void OnUpdateInternal(bool _restartTask, EStartIdleAnimAfterTaskPolicy _startIdle, EStateType _externalRequest = EStateType.Invalid)
        {
            Entity.EntityStats.UpdateComputedStatsExplicit();

            var nextCondition = GetCondition(_externalRequest, _restartTask || m_firstUpdateAfterAttach);
            if (m_currentCondition.IsStateChangeAllowed && nextCondition.State != CurrentStateType)
            {
                GetCondition(_externalRequest, _restartTask || m_firstUpdateAfterAttach);
                // Both rows are updated before ChangeState, because the enter callbacks it
                // triggers read m_currentCondition and m_previousCondition.
                m_previousCondition = m_currentCondition;
                m_currentCondition = nextCondition;
                ChangeState(nextCondition.State);
            }
            else if (_restartTask || m_firstUpdateAfterAttach)
            {
                // The condition is unchanged, so external parameters are dropped and the task is
                // replayed with defaults.
                m_externalParameters = null;
                ChooseAndStartAnimationTask(_startIdle);
            }

            m_firstUpdateAfterAttach = false;
            m_externalParameters = null;
            m_externalDontStartTask = false;
        }

        /// <summary>
        /// Sets the head icon even while detached, then creates the task for the current state. The
        /// visibility predicate is installed only when none is set.
        /// </summary>
        private void ChooseAndStartAnimationTask(EStartIdleAnimAfterTaskPolicy _startIdle)
        {
            var icon = m_currentCondition.Icon;

            // Hack: Special case for panic, the FSM's state CharacterCondition_Threatening is not related to the behavior of the same name, and should not show an icon
            if (m_currentCondition.State == EStateType.CharacterCondition_ThreateningVictim &&
                GetTargetFromCondition(m_currentCondition.State).GameEntity.Cast<NpcCharacter>().Patrol.VictimComponent is Captive)
            {
                icon = IconMaterial.Invalid;
            }

            Entity.HeadIcon.IconAttachment.SetIcon(icon);

            if (Entity.HeadIcon.IconAttachment.VisibilityPredicate == null)
                Entity.HeadIcon.IconAttachment.VisibilityPredicate = IconVisibilityPredicate;

            // The icon is kept up to date, but no task is created while detached or during
            // ExternalChangeNoTask.
            if (!Entity.IsAttached || m_externalDontStartTask)
                return;

            var animationController = Entity.UnityComponentCache.AnimationController;
            var taskManager = animationController.TaskManager;
            animationController.Animator.SetCurrentNoConditionActive(m_currentCondition.IsNoReaction);

            var startNormalTask = false;
            switch (CurrentStateType)
            {
                case EStateType.CharacterCondition_Knockdowned:
                    // Knockdown parameters passed through ExternalChange supply the source, target
                    // and force flag. Otherwise the character knocks itself down, forcing the view
                    // unless the base layer is in one of the PushBack states.
                    if (m_externalParameters is AnimationTaskKnockdowned.Parameters)
                    {
                        var parameters = m_externalParameters.Cast<AnimationTaskKnockdowned.Parameters>();
                        taskManager.CreateAnimationTaskKnockdowned(parameters.Source, parameters.Target, parameters.ForceToGround, true);
                    }
                    else
                    {
                        var stateHash = animationController.StateMachine.GetCurrentState(AnimationTaskManager.ELayer.Base);
                        var forceView = !AnimationStateHashes.IsStateContainedInArray(stateHash, AnimationStateHashes.States_PushBack);
                        taskManager.CreateAnimationTaskKnockdowned(null, Entity, forceView, true);
                    }
                    break;
                case EStateType.CharacterCondition_StunningStrike:
                    taskManager.CreateAnimationTaskStunningStrikeReaction(Entity);
                    break;
                case EStateType.CharacterCondition_Stunned:
                    var stateMachineHash = animationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base);
                    var isPushBack = stateMachineHash == AnimationStateMachineHashes.StateMachine_PushBack.NameHash;
                    taskManager.CreateAnimationTaskStunned(Entity, isPushBack);
                    break;
                // No task is created here for Blackjacked.
                case EStateType.CharacterCondition_Blackjacked:
                    break;
                case EStateType.CharacterCondition_Sanded:
                    taskManager.CreateAnimationTaskThrowSandReaction();
                    break;
                case EStateType.CharacterCondition_SmokeBombed:
                    taskManager.CreateAnimationTaskSmokeBombReaction();
                    break;
                // Comes from the network, but in doubt, we do MSM if it matches.
                case EStateType.CharacterCondition_StickyBombPanic:
                case EStateType.CharacterCondition_Fleeing:
                case EStateType.CharacterCondition_Greedy:
                case EStateType.CharacterCondition_Seduced:
                case EStateType.CharacterCondition_JackBoxed:
                case EStateType.CharacterCondition_ThreateningVictim:
                case EStateType.CharacterCondition_Confused:
                case EStateType.CharacterCondition_LuredBySweetMusic:
                    // These states play no dedicated task. Normal handling runs only if the
                    // current base task type appears in some row. Because several rows use
                    // Unknown, an Unknown current task finds the StickyBombPanic row and
                    // qualifies, while a GetHit task matches no row and starts nothing.
                    var activeTask = taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
                    var condition = Array.Find(ConditionPriorities, _c => (_c.AnimTaskType == activeTask));
                    startNormalTask = condition != null;
                    break;
                case EStateType.CharacterCondition_Normal:
                    startNormalTask = true;
                    break;
                case EStateType.CharacterCondition_OnBench:
                    taskManager.CreateAnimationTaskNpcBenchIdle(
                        Singleton<HotspotService>.Instance.BenchManager.GetBenchSeatByEntityId(Entity.Id));
                    break;
                case EStateType.CharacterCondition_Captured:
                    break;
            }

            //MSM
            if (startNormalTask)
            {
                // Dead or dying characters get the Dead task unless they already play it or a
                // hideout kill task, or were killed from a hideout. A hideout victim that is dead
                // instead has its melee weapon detached and hidden.
                var currentTaskType = taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
                if (Entity.GetDeadOrAboutToDie())
                {
                    if (currentTaskType != AnimationTaskType.Dead && currentTaskType != AnimationTaskType.HayStackKillTarget
                        && currentTaskType != AnimationTaskType.RooftopGardenKillTarget && !m_wasKilledFromHideout)
                        taskManager.CreateAnimationTaskDead();
                    else if (m_wasKilledFromHideout && Entity.GetIsDead() && Entity.StateMachines is ICharacterDrawMeleeWeaponCarrier)
                    {
                        CharacterDrawWeaponMelee stateMachine = (CharacterDrawWeaponMelee)Entity.StateMachines.GetStateMachine(EStateMachineType.CharacterDrawWeaponMelee);
                        stateMachine.ChosenWeaponState = EWeaponState.Detached;
                        WeaponHandler weaponHandler = stateMachine.GetWeaponHandler();
                        if (weaponHandler != null)
                            weaponHandler.ShowWeapon(false);
                    }
                }
                else if (currentTaskType == AnimationTaskType.Unknown || currentTaskType == m_previousCondition.AnimTaskType ||  m_previousCondition.AnimTaskType == AnimationTaskType.Unknown)
                {
                    var participantCarrier = Entity as IParticipantCarrier;
                    if (participantCarrier != null && participantCarrier.CombatParticipantProxy.IsInCombat)
                    {
                        taskManager.CreateAnimationTaskCombat(participantCarrier);
                    }
                    else if (_startIdle != EStartIdleAnimAfterTaskPolicy.No)
                    {
                        var assassin = Entity as AssassinCharacter;
                        if (_startIdle == EStartIdleAnimAfterTaskPolicy.Yes || assassin == null || !assassin.GetIsNavigating())
                            taskManager.CreateAnimationTaskIdle();
                    }
                }
            }
        }

        /// <summary>
        /// The condition icon is visible only within 20 m of the player, measured on the horizontal
        /// XZ plane.
        /// </summary>
        private bool IconVisibilityPredicate()
        {
            Vector3 playerPosition = LogicMain.PlayerEntity.Position;
            Vector3 entityPosition = Entity.Position;

            return (playerPosition - entityPosition).LengthXZ() <= 20.0f; // Metric: m
        }

        private static void SetEffectEnabled(IEffectsCarrier _entity, string _effect, bool _enabled)
        {
            if (_enabled)
                _entity.Effects.OnEffectOn(_effect);
            else
                _entity.Effects.OnEffectOff(_effect);
        }

        /// <summary>
        /// Detached characters may always change condition. Attached ones may not while their
        /// combat behaviour is GetHit or Die, or while the base layer is playing a GetHit task.
        /// </summary>
        private static bool MayChangeCondition(IStateMachine<Character> _stateMachine)
        {
            if (!_stateMachine.Entity.IsAttached)
                return true;

            // Don't change condition while getting hit or dying in combat
            var participantCarrier = _stateMachine.Entity as IParticipantCarrier;
            if (participantCarrier != null)
            {
                var proxy = participantCarrier.CombatParticipantProxy;
                if (proxy.IsInCombat)
                {
                    var behaviourType = proxy.CombatParticipant.ActiveBehaviour.BehaviourType;
                    if (behaviourType == ECombatBehaviourType.GetHit || behaviourType == ECombatBehaviourType.Die)
                        return false;
                }
            }

            var taskManager = _stateMachine.Entity.UnityComponentCache.AnimationController.TaskManager;
            var currentTaskType = taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
            switch (currentTaskType)
            {
                // Don't change condition if in the middle of certain tasks

                case AnimationTaskType.GetHit:
                    return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Resolution order: dying checks (only with no explicit request, for combat participants,
        /// unless ignored), then captured, then seated on a bench, then the priority table without
        /// its last row, then Normal. A request bypasses the dying checks but not the captured or
        /// bench checks. An earlier row with a positive stat still beats a later requested row:
        /// requesting Confused while IsStunned &gt; 0 returns Stunned.
        /// </summary>
        public Condition GetCondition(EStateType _externalRequest, bool _restartTask, bool _ignoreDeath = false)
        {
            // Don't check priorities if dying
            if (_externalRequest == EStateType.Invalid && Entity is IParticipantCarrier && !_ignoreDeath)
            {
                if (Entity.GetHasZeroHealth())
                    return NormalCondition;

                // An about-to-die character keeps its current condition on ordinary updates and
                // falls back to Normal on restarts.
                if (Entity.CharacterStats.Get_bool(EStatType.Character_Conflict_AboutToDie))
                    return _restartTask ? NormalCondition : m_currentCondition;
            }

            if (Entity.GetIsCaptured())
                return NpcCapturedCondition;

            if (Singleton<HotspotService>.Instance != null)
            {
                var seat = Singleton<HotspotService>.Instance.BenchManager.GetBenchSeatByEntityId(Entity.Id);

                if (seat != null)
                    return BenchCondition;
            }

            var stats = Entity.CharacterStats;
            for (int i = 0; i < ConditionPriorities.Length - 1; ++i)
            {
                var def = ConditionPriorities[i];
                if (def.State == _externalRequest)
                    return def;

                // Explicit-only rows skip the stat test unless they are already current and this
                // is not a restart, which lets a blackjack or stunning strike persist while
                // IsStunned stays positive.
                if (def.IsOnlyExplicit && (def != m_currentCondition || _restartTask))
                    continue;

                // Rows with an Invalid stat (OnBench, Captured) are reached in this loop only
                // through an explicit request.
                if (def.CharacterStat != EStatType.Invalid && stats.Get_int(def.CharacterStat) > 0)
                    return def;
            }
            return NormalCondition;
        }

        /// <summary>
        /// These three read the table by position from its end, so they depend on OnBench, Captured
        /// and Normal staying the final three rows in that order.
        /// </summary>
        private static Condition NormalCondition { get { return ConditionPriorities[ConditionPriorities.Length - 1]; } }
        private static Condition BenchCondition { get { return ConditionPriorities[ConditionPriorities.Length - 3]; } }
        private static Condition NpcCapturedCondition { get { return ConditionPriorities[ConditionPriorities.Length - 2]; } }

        /// <summary>
        /// Buffs without a definition are ignored entirely. Otherwise the per-type count moves by
        /// one, and effects are applied immediately whether or not the character is attached.
        /// </summary>
        private void OnBuffEvent(BuffEvent _event)
        {
            BuffData.IBuffDefinition buffDef = _event.Buff.Definition;
            if (buffDef == null)
                return;

            int buffCount = m_activeBuffs[(int)_event.Buff.Type];
            buffCount += _event.Removed ? -1 : 1;

            m_activeBuffs[(int)_event.Buff.Type] = buffCount;
            UpdateBuffEffect(buffDef, _event.Removed);
        }

        /// <summary>
        /// Switches each status effect on or off, then fires the one-shot end effects on removal or
        /// start effects on addition.
        /// </summary>
        private void UpdateBuffEffect(BuffData.IBuffDefinition _buffDef, bool _removed)
        {
            for (int effectIndex = 0; effectIndex < _buffDef.StatusEffectNames.Length; effectIndex++) //handling for effect on/off
            {
                SetEffectEnabled(Entity, _buffDef.StatusEffectNames[effectIndex], !_removed);
            }
            if (_removed) //play end transition effect and sound
            {
                for (int effectEndIndex = 0; effectEndIndex < _buffDef.EndEffectNames.Length; effectEndIndex++)
                    Entity.Effects.OnEffectTrigger(_buffDef.EndEffectNames[effectEndIndex]);
            }
            if (!_removed) //play start transition effect and sound
            {
                for (int effectStartIndex = 0; effectStartIndex < _buffDef.StartEffectNames.Length; effectStartIndex++)
                    Entity.Effects.OnEffectTrigger(_buffDef.StartEffectNames[effectStartIndex]);
            }
        }
    }
}
