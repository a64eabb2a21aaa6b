namespace Assets.Scripts.Mission.Logic.StateMachines
{
    using System.Collections.Generic;

    using Assets.Scripts.Mission.AI.Formations;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.States;
    using Assets.Scripts.Mission.Logic.Stats;
    using Assets.Scripts.Mission.Selection;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;

    using SolraDor.Utils;
    using SolraDor.Utils.Extensions;

    using UnityEngine;

    using Camera = UnityEngine.Camera;
    using Layers = SharedBaseLib.System.Layers;
    using NavMeshLayers = SharedBaseLib.System.NavMeshLayers;

    using SharedBaseLib.Core;

    using EPatrolType = AcierProtocol.EPatrolType;

    using EStatType = Assets.Scripts.Mission.Logic.Stats.StatTypes.EStatType;

    /// <summary>
    /// Behaviour state machine controlling the courtesans.
    /// </summary>
    /// <remarks>
    /// Included states:
    ///   PatrolSeduce_Undefined      - no behaviour is running
    ///   PatrolSeduce_Approaching    - courtesans are moving towards a meeting point near the target
    ///   PatrolSeduce_Dancing        - courtesans drive the guards to sleep
    /// </remarks>
    public class PatrolSeduce : StateMachineBase<Patrol, PatrolSeduce>
    {
        #region Public Fields and Properties

        /// <summary>
        /// The state machine type enum.
        /// </summary>
        public override EStateMachineType Type
        {
            get
            {
                return EStateMachineType.PatrolSeduce;
            }
        }
        
        /// <summary>
        /// The initial state of the state machine.
        /// </summary>
        public override EStateType InitialState
        {
            get
            {
                return EStateType.PatrolSeduce_Undefined;
            }
        }

        #endregion Public Fields and Properties

        #region Private Static Fields and Properties

        /// <summary>
        /// Time courtesans lull guards into a stop shortly after moving towards a meeting point.
        /// </summary>
        private const float StopGuardsDelay = 2;

        /// <summary>
        /// List of guards which are relevant for the code of the current seduction run for the local patrol.
        /// </summary>
        /// <remarks>
        /// This list is active only during execution of the behaviour.
        /// </remarks>
        private static readonly BBList<EnemyCharacter> GuardsInRange = new BBList<EnemyCharacter>();

        #endregion Private Static Fields and Properties

        #region Class Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrolSeduce"/> class. 
        /// </summary>
        /// <param name="_entity">
        /// Courtesan patrol of which this is a part.
        /// </param>
        public PatrolSeduce(Patrol _entity)
            : base(_entity)
        {
        }

        #endregion Class Constructors

        #region Public Static Methods

        /// <summary>
        /// Initializes the static properties of the state machine.
        /// </summary>
        public static void InitPatrolSeduce()
        {
            InitStateMachineBase();

            // Undefined has no enter or exit handler. Its update only auto-selects a target for
            // hiding-spot patrols.
            AddState<State<Patrol>>(EStateType.PatrolSeduce_Undefined, null, null, OnUpdateUndefined);
            AddState<ApproachingState>(EStateType.PatrolSeduce_Approaching, OnEnterApproaching, OnExitApproaching, OnUpdateApproaching);
            AddState<DancingState>(EStateType.PatrolSeduce_Dancing, OnEnterDancing, OnExitDancing, OnUpdateDancing);

            // Dancing can only be reached from Approaching, and both active states can only return
            // to Undefined.
            AddTransition(EStateType.PatrolSeduce_Undefined, EStateType.PatrolSeduce_Approaching);
            AddTransition(EStateType.PatrolSeduce_Approaching, EStateType.PatrolSeduce_Undefined);
            AddTransition(EStateType.PatrolSeduce_Approaching, EStateType.PatrolSeduce_Dancing);
            AddTransition(EStateType.PatrolSeduce_Dancing, EStateType.PatrolSeduce_Undefined);
        }

        #endregion Public Static Methods

        #region Private Static Methods

        /// <summary>
        /// Called for each tick when this is the current state and no state change has been requested.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_currentstate">
        /// <paramref name="_statemachine"/>'s current state.
        /// </param>
        private static void OnUpdateUndefined(IStateMachine<Patrol> _statemachine, IPayload _payload, IState<Patrol> _currentstate)
        {
            var patrol = _statemachine.Entity;

            // Auto-targeting only runs for hiding-spot patrols with someone at the spot, and only
            // while nothing is selected. Once a target is selected here, this block stops running.
            if (patrol.PatrolComponent.MissionData.Data.Type == EPatrolType.HIDING_SPOT_GUARD &&
                patrol.PatrolComponent.EntityAtHidingSpot != EntityId.InvalidId &&
                Singleton<SelectionManager>.Instance.Selection == null)
            {
                // Check if the seduction target needs to change
                EnemyCharacter newTarget  = null;

                Vector3 patrolPosition = patrol.Position;

                // Guards are gathered within 20 units of the courtesan patrol, not of the camera.
                var entitiesInVicinity = LogicMain.EntityManager.CollectEntitiesInRadius<EnemyCharacter>(patrolPosition, 20f);
                bool casterIsOnScreen = false;
                float casterDistance = float.MinValue;
                foreach (EnemyCharacter enemyCharacter in entitiesInVicinity)
                {
                    if (!enemyCharacter.IsAttached || CharacterHelper.GetIsDead(enemyCharacter))
                    {
                        continue;
                    }

                    var aimPosition = CharacterHelper.GetHeadPosition(enemyCharacter);
                    Camera camera = Camera.main;
                    var casterDiff = camera.transform.position - aimPosition;
                    float distance = casterDiff.magnitude;
                    // Once an on-screen candidate is held, any candidate nearer the camera than it
                    // is skipped. Before that, casterDistance is float.MinValue, so nothing is
                    // skipped here.
                    if (distance < casterDistance && casterIsOnScreen)
                    {
                        continue;
                    }

                    // Check if Line of Sight to the target point is open
                    var ray = casterDiff.normalized;
                    // Cast from the guard's head towards the camera over exactly the
                    // head-to-camera distance. Any static collider in between means the guard is
                    // hidden and cannot be picked.
                    if (UnityEngine.Physics.Raycast(aimPosition, ray, distance, (int)Layers.StaticCollidersLayersMaskPreset))
                    {
                        continue;
                    }

                    bool isOnScreen = PatrolSeduce.IsPositionOnScreen(camera, aimPosition);
                    // The first guard with a clear view is taken even if off screen. Any later
                    // on-screen guard that reaches this point replaces the current pick.
                    if (newTarget == null || isOnScreen)
                    {
                        casterIsOnScreen = isOnScreen;
                        casterDistance = distance;
                        newTarget = enemyCharacter;
                    }
                }

                ESkillAvailabilityFlags availability;
                // Selection is only changed when the approach evaluation for this guard names
                // courtesan seduction as the interaction.
                if (newTarget != null &&
                    PlayerHelper.Entity.PlayerCharacterStateMachines.AssassinApproachingTarget.EvaluateInteractionReason(newTarget.Id, EInteractionReason.Invalid, out availability) == EInteractionReason.LetCourtesansSeduce)
                {
                    Singleton<SelectionManager>.Instance.Selection = newTarget;
                }
            }
        }

        /// <summary>
        /// Called when the state machine requests a state change to <see cref="EStateType.PatrolSeduce_Approaching"/>.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_prevstate">
        /// <paramref name="_statemachine"/>'s current state.
        /// </param>
        /// <param name="_currentstate">
        /// <paramref name="_statemachine"/>'s new state.
        /// </param>
        private static void OnEnterApproaching(IStateMachine<Patrol> _statemachine, IPayload _payload, IState<Patrol> _prevstate, IState<Patrol> _currentstate)
        {
            // The interaction is marked as triggered before movement starts.
            _statemachine.Entity.EntityStats.Set_bool(EStatType.Interaction_Triggered, true);

            LetCourtesansApproachMeetingPoint(_statemachine, _payload);

            var payload = (ApproachingState.Payload)_payload;
            // The stop timer is started only when the target is moving at entry. A guard standing
            // still is left alone until the dance begins.
            if (payload.IsTargetMoving)
            {
                payload.StopGuardsTimer.Start(StopGuardsDelay);
            }

            // Save courtesans in Dancing behaviour
            var patrolDancingPayload = _statemachine.GetPayload<DancingState.Payload>(EStateType.PatrolSeduce_Dancing);
            // Courtesan ids are appended to the Dancing payload before that state runs. The list
            // is not cleared here, so it is emptied only by Payload.Reset.
            BBList<MemberInfo> courtesans = _statemachine.Entity.PatrolComponent.Formation.Entities;
            foreach (MemberInfo courtesanInfo in courtesans)
	        {
                patrolDancingPayload.Courtesans.Add(courtesanInfo.m_id);
	        }
       }

        /// <summary>
        /// Called for each tick when this is the current state and no state change has been requested.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_currentstate">
        /// The <paramref name="_statemachine"/>'s current state.
        /// </param>
        private static void OnUpdateApproaching(IStateMachine<Patrol> _statemachine, IPayload _payload, IState<Patrol> _currentstate)
        {
            var payload = (ApproachingState.Payload)_payload;
            // Arrival needs all three conditions: the patrol is within 1 unit of the meeting
            // point, the patrol component idles, and the squared member deviation is below 1,
            // meaning members are within 1 unit of their slots.
            if (HaveCourtesansArrived(_statemachine, _payload) &&
                _statemachine.Entity.PatrolComponent.Idles &&
                _statemachine.Entity.PatrolComponent.Approacher.MinMemberDeviationSqr < 1f
                )
            {
                _statemachine.ScheduleStateChange(EStateType.PatrolSeduce_Dancing);
            }
            else if (payload.IsTargetMoving && payload.StopGuardsTimer.IsFinished)
            {
                // Only enemy characters can be seduced; any other target entity makes this tick do
                // nothing.
                EnemyCharacter target = payload.Target.GameEntity as EnemyCharacter;
                if (target != null)
                {
                    // Get guards in range
                    GuardsInRange.Clear();

                    Patrol targetPatrol = target.Patrol;
                    DancingState.Payload patrolDancingPayload = _statemachine.GetPayload<DancingState.Payload>(EStateType.PatrolSeduce_Dancing);
                    patrolDancingPayload.TargetId = target.Id;

                    for (int i = 0; i < targetPatrol.PatrolComponent.Formation.MemberCount; ++i)
                    {
                        EnemyCharacter guard = targetPatrol.PatrolComponent.Formation.Entities[i].m_id.TryGetEntity<EnemyCharacter>();
                        // Formation members whose entity no longer resolves are skipped.
                        if (guard != null)
                        {
                            GuardsInRange.Add(guard);
                        }
                    }
                    SeduceGuards(patrolDancingPayload, GuardsInRange, _statemachine.Entity);
                }
            }
        }

        /// <summary>
        /// Called with a minimum of 1 tick when leaving this state.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_currentstate">
        /// <paramref name="_statemachine"/>'s current state.
        /// </param>
        /// <param name="_nextstate">
        /// <paramref name="_statemachine"/>'s new state.
        /// </param>
        private static void OnExitApproaching(IStateMachine<Patrol> _statemachine, IPayload _payload, IState<Patrol> _currentstate, IState<Patrol> _nextstate)
        {
            // Guards seduced early by the stop timer keep their buff into Dancing. On any other
            // exit their buffs are removed here, so they do not stay stopped.
            if (_nextstate.StateType != EStateType.PatrolSeduce_Dancing)
            {
                // Ensure guards return to their default behaviour if the dance does not start
                DancingState.Payload patrolDancingPayload = _statemachine.GetPayload<DancingState.Payload>(EStateType.PatrolSeduce_Dancing);
                StopSeduceGuards(patrolDancingPayload);
            }
        }
        
        /// <summary>
        /// Called when the state machine requests a state change to <see cref="EStateType.PatrolSeduce_Dancing"/>.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_prevstate">
        /// <paramref name="_statemachine"/>'s current state.
        /// </param>
        /// <param name="_currentstate">
        /// <paramref name="_statemachine"/>'s new state.
        /// </param>
        private static void OnEnterDancing(IStateMachine<Patrol> _statemachine, IPayload _payload, IState<Patrol> _prevstate, IState<Patrol> _currentstate)
        {
            var payload = (DancingState.Payload)_payload;
            // The dance lasts 10 timer units, after which OnUpdateDancing returns to Undefined.
            payload.ActiveTimer.Start(10f);
            var patrol = _statemachine.Entity;

            // 7.9 matches the largest target distance Init allows for the meeting point. Guards
            // already seduced during approach are filtered out again by SeduceGuards.
            EnemyHelper.FindEnemiesInRange(patrol.PatrolComponent.CurrentWaypoint.Position, LogicConstants.SeduceRange, EnemyHelper.CanBeSeduced, GuardsInRange);

            SeduceGuards(payload, GuardsInRange, patrol);
        }
        
        /// <summary>
        /// Called for each tick when this is the current state and no state change has been requested.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_currentstate">
        /// The <paramref name="_statemachine"/>'s current state.
        /// </param>
        private static void OnUpdateDancing(IStateMachine<Patrol> _statemachine, IPayload _payload, IState<Patrol> _currentstate)
        {
            var payload = (DancingState.Payload)_payload;
            if (payload.ActiveTimer.IsFinished)
            {
                _statemachine.ScheduleStateChange(EStateType.PatrolSeduce_Undefined);
            }
        }

        /// <summary>
        /// Called with a minimum of 1 tick when leaving this state.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_currentstate">
        /// The <paramref name="_statemachine"/>'s current state.
        /// </param>
        /// <param name="_nextstate">
        /// The <paramref name="_statemachine"/>'s new state.
        /// </param>
        private static void OnExitDancing(IStateMachine<Patrol> _statemachine, IPayload _payload, IState<Patrol> _currentstate, IState<Patrol> _nextstate)
        {
            var patrol = _statemachine.Entity;
            // Ending the sidetrack lets the courtesans return to their normal route after the
            // dance.
            if (patrol.PatrolComponent.IsOnSidetrack)
            {
                patrol.PatrolComponent.StopSidetrack();
            }

            var payload = (DancingState.Payload)_payload;

            StopSeduceGuards(payload);

            // Only the timer is reset here. Courtesans and TargetId keep their values.
            payload.ActiveTimer.Reset();
        }

        /// <summary>
        /// Let the courtesan patrol approach the meeting point.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">	
        /// The payload provided by the state machine.
        /// </param>
        private static void LetCourtesansApproachMeetingPoint(IStateMachine<Patrol> _statemachine, IPayload _payload)
        {
            var payload = (ApproachingState.Payload)_payload;
            Assets.Scripts.Mission.Logic.Components.Patrol patrolComponent = _statemachine.Entity.PatrolComponent;
            // Run to the meeting point as a sidetrack so the regular route can be resumed
            // afterwards.
            patrolComponent.StartSidetrack(payload.MeetingPoint, false, true, -1, false, AcierProtocol.EMovementSpeed.Run);
        }
       
        /// <summary>
        /// Check if courtesan patrol arrived near the point they should approach.
        /// </summary>
        /// <param name="_statemachine">
        /// The hosting state machine.
        /// </param>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <returns>
        /// True if courtesans are at the approaching point; otherwise, false.
        /// </returns>
        private static bool HaveCourtesansArrived(IStateMachine<Patrol> _statemachine, IPayload _payload)
        {
            var patrol = _statemachine.Entity;

            Vector3 patrolPosition = patrol.Position;

            var payload = (ApproachingState.Payload)_payload;
            Vector3 distanceToMeetingPoint = payload.MeetingPoint - patrolPosition;
            // This is the full 3D distance, not a squared value. Height difference therefore
            // counts towards the 1-unit arrival limit.
            float sqMag = distanceToMeetingPoint.magnitude;
            return sqMag < 1f;
        }

        /// <summary>
        /// Removes the input guards from the time control before seducing the rest of the guards and then adds them again to the time control.
        /// </summary>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        /// <param name="_enemiesToSeduce">
        /// All guards in range except for <paramref name="_payload"/>'s time controlled "guards".
        /// </param>  
        /// <param name="_courtesanPatrol">
        /// The courtesan patrol the guard becomes the charm target of.
        /// </param> 
        private static void SeduceGuards(DancingState.Payload _payload, BBList<EnemyCharacter> _enemiesToSeduce, Patrol _courtesanPatrol)
        {
            // Check if the list contains all guards controlled by dancers
            int enemyCount = _payload.Enemies.Count;
            for (int timeControlledEnemyIndex = 0; timeControlledEnemyIndex < enemyCount; ++timeControlledEnemyIndex)
            {
                EnemyCharacter timeControlledEnemy = _payload.Enemies[timeControlledEnemyIndex];
                // Guards already seduced by this payload are dropped from the caller's list, which
                // is changed in place. This keeps repeated calls from stacking a second Seduced
                // buff on the same guard.
                _enemiesToSeduce.Remove(timeControlledEnemy);
            }

            // Seduce the remaining guards
            int enemiesToSeduceCount = _enemiesToSeduce.Count;
            for (int enemyIndex = 0; enemyIndex < enemiesToSeduceCount; ++enemyIndex)
            {
                EnemyCharacter guard = _enemiesToSeduce[enemyIndex];
                CharacterCondition guardStateMachine = guard.EnemyCharacterStateMachines.CharacterCondition;
                var seduce = guardStateMachine.GetPayload<TargetConditionState.Payload>(EStateType.CharacterCondition_Seduced);
                // The seduced state's target must be set before the state is forced, so the guard
                // is charmed by this courtesan patrol.
                seduce.Target = _courtesanPatrol.Id;
                guard.Buffs.AddBuff(new AdditiveNumberBuff(EBuffType.Seduced, 1f));
                guardStateMachine.ExternalChange(EStateType.CharacterCondition_Seduced, null);
            }

            // Newly seduced guards are recorded so that StopSeduceGuards can later remove their
            // buffs. A guard listed twice in _enemiesToSeduce is buffed and recorded twice.
            _payload.Enemies.AddRange(_enemiesToSeduce);
        }

        /// <summary>
        /// Remove time control of guards (and take back possession).
        /// </summary>
        /// <param name="_payload">
        /// The payload provided by the state machine.
        /// </param>
        private static void StopSeduceGuards(DancingState.Payload _payload)
        {
            List<EnemyCharacter> guards = _payload.Enemies;
            int guardsInRangeCount = guards.Count;
            for (int guardIndex = 0; guardIndex < guardsInRangeCount; ++guardIndex)
            {
                EnemyCharacter guard = guards[guardIndex];

                guard.Buffs.RemoveBuffs(EBuffType.Seduced, int.MaxValue);
            }
            // Clearing makes a second call harmless and lets a later SeduceGuards treat every
            // guard as new.
            guards.Clear();
        }

        public static bool IsPositionOnScreen(Camera _camera, Vector3 _position)
        {
            var screenPoint = _camera.WorldToScreenPoint(_position);
            // A negative z means the point is behind the camera. Without this check, such a point
            // would project onto the screen as if it were in front.
            if (screenPoint.z < 0)
            {
                return false;
            }

            // Pixel bounds include 0 but exclude width and height. On a 1920x1080 screen, x = 1920
            // counts as off screen.
            if (screenPoint.x >= 0 && screenPoint.x < Screen.width && screenPoint.y >= 0 && screenPoint.y < Screen.height)
            {
                return true;
            }

            return false;
        }

        #endregion Private Static Methods

        #region Nested Classes

        /// <summary>
        /// Time control locks the movement of guards so that other courtesans can pretend they are busy for a while.
        /// </summary>
        public class DancingState : State<Patrol>
        {
            #region Public Constants

            /// <summary>
            /// Initial list capacities only; both lists grow beyond them.
            /// </summary>
            public const int DefaultCapacityEnemies = 10;

            public const int DefaultCapacityCourtesans = 5;

            #endregion Public Constants

            #region Class Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="DancingState" /> class. 
            /// </summary>
            public DancingState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
                : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
            {
            }

            #endregion Class Constructors

            #region Public Methods

            /// <summary>
            /// Create a new payload instance for use by this particular state.
            /// </summary>
            /// <param name="_stateMachine">
            /// The hosting state machine.
            /// </param>
            /// <returns>
            /// The instantiated payload instance.
            /// </returns>
            public override IPayload CreatePayload(IStateMachine<Patrol> _stateMachine)
            {
                return new Payload();
            }

            #endregion Public Methods

            /// <summary>
            /// State specific payload.
            /// </summary>
            public class Payload : IPayload
            {
                #region Class Constructors

                /// <summary>
                /// Initializes a new instance of the <see cref="DancingState.Payload" /> class. 
                /// </summary>
                public Payload()
                {
                    this.ActiveTimer = new SimpleGameTimer();

                    this.Enemies = new BBList<EnemyCharacter>(DefaultCapacityEnemies);
                    this.Courtesans = new BBList<EntityId>(DefaultCapacityCourtesans);
                }

                #endregion Class Constructors

                #region Public Fields and Properties

                /// <summary>
                /// Time control that removes guards from behaviour, or mission ends.
                /// </summary>
                public SimpleGameTimer ActiveTimer { get; private set; }

                /// <summary>
                /// Guards that are currently frozen in time.
                /// </summary>
                /// <remarks>
                /// Will be needed to start their unfreezing after the end of the courtesan seduction behaviour.
                /// </remarks>
                public BBList<EnemyCharacter> Enemies { get; private set; }

                /// <summary>
                /// Courtesans that take part in the seduction.
                /// </summary>
                public BBList<EntityId> Courtesans { get; private set; }

                /// <summary>
                /// The Id of the seduction target, can be stored to check if the target has changed.
                /// </summary>
                public EntityId TargetId { get; set; }

                #endregion Public Fields and Properties

                #region Public Methods

                /// <summary>
    		    /// Reset the timer and remove possible time control from guards.
    		    /// </summary>
    		    public void Reset()
                {
                    this.ActiveTimer.Reset();
                    this.Enemies.Clear();
                    this.Courtesans.Clear();
                    this.TargetId = EntityId.InvalidId;
                }

                #endregion Public Methods
            }
        }

        /// <summary>
        /// Handles the approaching behaviour of both behaviours.
        /// </summary>
        public class ApproachingState : State<Patrol>
        {
            #region Class Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="ApproachingState" /> class. 
            /// </summary>
            public ApproachingState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler)
                : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
            {
            }

            #endregion Class Constructors

            #region Public Methods

            /// <summary>
            /// Create a new payload instance for use by this particular state.
            /// </summary>
            /// <param name="_stateMachine">
            /// The hosting state machine.
            /// </param>
            /// <returns>
            /// The instantiated payload instance.
            /// </returns>
            public override IPayload CreatePayload(IStateMachine<Patrol> _stateMachine)
            {
                return new Payload();
            }

            #endregion Public Methods

            /// <summary>
            /// State specific payload.
            /// </summary>
            public class Payload : IPayload
            {
                #region Private Static Fields and Constants

                private const int MaxMeetingPointIterations = 5;
                #endregion Private Static Fields and Constants

                #region Class Constructors

                /// <summary>
                /// Initializes a new instance of the <see cref="ApproachingState.Payload" /> class. 
                /// </summary>
                public Payload()
                {
                    StopGuardsTimer = new SimpleGameTimer();
                }

                #endregion Class Constructors

                #region Public Fields and Properties

                /// <summary>
                /// The patrol to charm seductively.
                /// </summary>
                public EntityId Target { get; private set; }

                /// <summary>
                /// Get whether the target patrol is currently moving (in case courtesans need to stop guards from walking away).
                /// </summary>
                public bool IsTargetMoving
                {
                    get
                    {
                        GameEntity targetCharacter = this.Target.GameEntity;
                        if (targetCharacter == null)
                        {
                            return false;
                        }
                        var agent = targetCharacter.UnityComponentCache.NavMeshAgent;
                        // Any non-zero agent velocity counts as moving. A missing entity or agent
                        // counts as not moving, and the value is recomputed on every read.
                        return agent != null && agent.velocity.sqrMagnitude > 0;
                    }
                }

                public SimpleGameTimer StopGuardsTimer { get; private set; }

                /// <summary>
                /// Gets the point the courtesans should approach before the dance
                /// </summary>
                public Vector3 MeetingPoint { get; private set; }

                #endregion Public Fields and Properties

                #region Public Methods

                /// <summary>
                /// Initialize data needed for the behaviour.
                /// </summary>
                /// <param name="_courtesanPatrol">
                /// The id of the patrol to behave seductively.
                /// </param>
                /// <param name="_target">
                /// The id of the patrol the seductive patrol needs to distract.
                /// </param>
                public void Init(EntityId _courtesanPatrol, EntityId _target)
                {
                    this.Target = _target;
                    Vector3 targetPosition = _target.GameEntity.Position;
                    // The target position is the fallback meeting point when no sampled candidate
                    // qualifies, for example when the first navmesh sample fails.
                    this.MeetingPoint = targetPosition;

                    // Find a meeting point near the target that keeps away from navmesh edges
                    Vector3 courtesanPosition = _courtesanPatrol.GameEntity.Position;
                    Vector3 diff = targetPosition - courtesanPosition;
                    float magnitude = diff.LengthXZ();
                    float sign = magnitude < 4f ? 1 : -1;
                    // Start from a point 4 units from the target along the courtesan-to-target
                    // line. If the courtesans are less than 4 units away horizontally, the point
                    // lies past the target on the far side; otherwise it lies between them and the
                    // target. Example: courtesans 10 units west of the target give a point 4 units
                    // west of it, while courtesans 2 units west give a point 4 units east. If both
                    // positions coincide, normalized yields a zero vector and the test point is
                    // the target itself.
                    Vector3 testPoint = targetPosition + sign * diff.normalized * 4f;

                    var hitInfo = new UnityEngine.NavMeshHit();
                    float worstDistance = float.MinValue;
                    // At most MaxMeetingPointIterations candidates are tried. The search ends
                    // early when a point cannot be snapped to the ground navmesh or no edge is
                    // found.
                    for (int iteration = 0; iteration < MaxMeetingPointIterations; ++ iteration)
                    {
                        if (!NavigationHelper.CascadingSamplePosition(testPoint, out hitInfo, NavMeshLayers.GroundSurfaceLayerMask))
                        {
                            break;
                        }

                        // The sampled position must be copied out here, because FindClosestEdge
                        // below overwrites hitInfo with the edge data.
                        testPoint = hitInfo.position;

                        if (UnityEngine.NavMesh.FindClosestEdge(testPoint, out hitInfo,  NavMeshLayers.GroundSurfaceLayerMask))
                        {
                            float testDistance = testPoint.DistanceXZ(hitInfo.position);
                            // Keep the candidate farthest from any navmesh edge, but only while it
                            // stays within 7.9 units of the target horizontally. Starting
                            // worstDistance at float.MinValue lets the first in-range candidate
                            // always replace the default.
                            if (testDistance > worstDistance && testPoint.DistanceXZ(targetPosition) < LogicConstants.SeduceRange)
                            {
                                worstDistance = testDistance;
                                this.MeetingPoint = testPoint;
                            }

                            // Set as the new test point
                            if (testDistance > 3f)
                            {
                                // Step size along the edge normal is 3 minus the square root of
                                // the edge distance. Example: 4 gives a step of 1 and 9 gives 0,
                                // so the point stops moving. 16 gives -1, reversing the step.
                                // Distances of 3 or less take the full step of 3 in the else
                                // branch.
                                testPoint += hitInfo.normal * (3f - UnityEngine.Mathf.Sqrt(testDistance));
                            }
                            else
                            {
                                testPoint += hitInfo.normal * 3f;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                /// <summary>
                /// Resets the timer for the guards to stop moving
                /// </summary>
                public void Reset()
                {
                    this.StopGuardsTimer.Reset();
                }

                #endregion Public Methods
            }
        }
        #endregion Nested Classes
    }
}
