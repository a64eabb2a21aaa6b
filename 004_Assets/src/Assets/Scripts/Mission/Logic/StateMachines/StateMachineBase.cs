/*
 * Provides a table-driven state machine attached to one entity. States and allowed transitions
 * live in static arrays indexed by EStateType, filled by Init methods once per closed generic
 * type. Each instance keeps only its current state, an optional scheduled state and one payload
 * per registered state. ChangeState switches at once, while ScheduleStateChange defers the switch
 * to the next DoTurnUpdate, which otherwise runs the current state's update handler. Every switch
 * goes through InternalChangeState, which runs the exit handler, then the enter handler, then
 * reports through the StateChanged event and a broadcast message.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using SharedBaseLib.Core;
using SolraDor.Messenger;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
	/// <summary>
	/// Each machine reuses one instance and overwrites From and To before every broadcast, so a
	/// listener that keeps the message later sees other values.
	/// </summary>
	public class StateChangedMessage<TStateMachine> : Message where TStateMachine : IStateMachine
	{
		public StateChangedMessage(TStateMachine _stateMachine)
		{
			StateMachine = _stateMachine;
		}

		public TStateMachine StateMachine { get; private set; }
		public EStateType From { get; set; }
		public EStateType To { get; set; }
	}

	public abstract class StateMachineBaseBase
	{
		/// <summary>
		/// This is static on a non-generic class, so all state machines share it; it is true only
		/// while InternalChangeState runs.
		/// </summary>
		public static bool IsInStateChange { get; protected set; }
		public abstract EStateMachineType Type { get; }

		protected StateMachineBaseBase()
		{
		}

		protected static void InitStateMachineBaseBase()
		{
		}
	}

	public abstract class StateMachineBase<T, TThis> : StateMachineBaseBase, IUpdateable, ITurnUpdateable, IStateMachine<T, TThis>
		where T : IEntity, IStateMachinesCarrier
		where TThis : StateMachineBase<T, TThis>
	{
		protected StateMachineBase(T _entity)
		{
			m_entity = _entity;

			// Only registered states get a payload here; every other slot stays null.
			for ( int i = 0; i < s_StateList.Count; ++i )
			{
				m_Payload[(int)s_StateList[i].StateType] = s_StateList[i].CreatePayload(this);
			}

			m_StateChangedMessage = new StateChangedMessage<TThis>((TThis)this);
		}

		private readonly StateChangedMessage<TThis> m_StateChangedMessage;

        public event StateChangedHandler StateChanged
        {
            add { m_StateChanged += value; }
            remove { m_StateChanged -= value; }
        }

		private event StateChangedHandler m_StateChanged;

		public bool IsActive { get; set; }

		public int BucketTurnUpdateIntervalTurns
		{
			get
			{
				return Entity.StateMachines.BucketTurnUpdateIntervalTurns;
			}
		}
		public virtual int TurnUpdateIntervalTurns
		{
			get
			{
				return (int) ETurnUpdateIntervals.IndependentOfBucket;
			}
		}
		/// <summary>
		/// Uses the entity id to offset a machine's updates within its interval, so machines
		/// sharing an interval do not all update on the same turn.
		/// </summary>
		public int TurnUpdateOffsetTurns
		{
			get
			{
				System.Diagnostics.Debug.Assert((uint)ETurnUpdateIntervals.IndependentOfBucket == 0);
				return (int)(uint)Entity.Id;
			}
		}
		public int LastTurnUpdateTurn { get; private set; }
		public int NextTurnUpdateTurn { get; private set; }
		public int TurnsSinceTurnUpdate
		{
			get
			{
				return LogicMain.CurrentTurn - LastTurnUpdateTurn;
			}
		}
		public float TimeSinceTurnUpdate
		{
			get
			{
				// Each turn is 0.1 s, so 25 turns gives 2.5 s.
				return TurnsSinceTurnUpdate * 0.1f;
			}
		}
		/// <summary>
		/// Makes the machine due on the current turn. Resetting the last update turn also brings
		/// TurnsSinceTurnUpdate to 0.
		/// </summary>
		public void ScheduleTurnUpdate(bool _resetLastTurnUpdateTurn)
		{
			NextTurnUpdateTurn = LogicMain.CurrentTurn;
			if ( _resetLastTurnUpdateTurn )
			{
				LastTurnUpdateTurn = LogicMain.CurrentTurn;
			}
		}

		public abstract EStateType InitialState { get; }

		public TThis This { get { return (TThis)this; } }

		public IEntity EntityBase
		{
			get { return this.m_entity; }
		}

		public T Entity
		{
			get { return this.m_entity; }
		}

		public EStateType CurrentStateType
		{
			get { return this.m_CurrentStateType; }
		}

		public IPayload CurrentStatePayload
		{
			get { return this.m_Payload[(int)this.m_CurrentStateType]; }
		}

		public EStateType ScheduledStateType
		{
			get { return this.m_ScheduledStateType; }
		}

		/// <summary>
		/// Fails if the current state has no registered transition, Regular or Undesired, to the
		/// target. It also fails if a change is already scheduled.
		/// </summary>
		public bool ChangeState(EStateType _stateType)
		{
			if ( !CheckTransition(_stateType) )
			{
				return false;
			}
			if ( !CheckScheduledState(_stateType) )
			{
				return false;
			}

			InternalChangeState(_stateType);

			return true;
		}

		/// <summary>
		/// Ignores any pending scheduled change, and InternalChangeState then discards it.
		/// </summary>
		public bool ChangeStateForced(EStateType _stateType)
		{
			if ( !CheckTransition(_stateType) )
			{
				return false;
			}

			InternalChangeState(_stateType);

			return true;
		}

		public void ClearScheduledStateChange()
		{
			if ( m_ScheduledStateType != EStateType.Invalid )
			{
				m_ScheduledStateType = EStateType.Invalid;
				StoreSchedulingInfo();
			}
		}

		/// <summary>
		/// Rescheduling the same state succeeds without checks. The transition is checked against
		/// the current state now; every state change clears the schedule, so that state is still
		/// current when DoTurnUpdate applies it.
		/// </summary>
		public bool ScheduleStateChange(EStateType _stateType)
		{
			if ( _stateType == this.m_ScheduledStateType )
			{
				return true;
			}
			if ( !CheckTransition(_stateType) )
			{
				return false;
			}
			if ( !CheckScheduledState(_stateType) )
			{
				return false;
			}

			this.m_ScheduledStateType = _stateType;
			StoreSchedulingInfo();

			return true;
		}

		/// <summary>
		/// Replaces a pending scheduled state instead of failing.
		/// </summary>
		public bool ScheduleStateChangeForced(EStateType _stateType)
		{
			if ( _stateType == m_ScheduledStateType )
			{
				return true;
			}
			if ( !CheckTransition(_stateType) )
			{
				return false;
			}

			this.m_ScheduledStateType = _stateType;
			StoreSchedulingInfo();

			return true;
		}

		/// <summary>
		/// Casts directly, so a payload of another type throws InvalidCastException, and a missing
		/// one returns null.
		/// </summary>
		public TPayload GetPayload<TPayload>(EStateType _type) where TPayload : class, IPayload
		{
			return (TPayload)m_Payload[(int)_type];
		}
		public TPayload TryGetPayload<TPayload>(EStateType _type) where TPayload : class, IPayload
		{
			return m_Payload[(int)_type] as TPayload;
		}

		public bool HasState(EStateType _type)
		{
			return HasStateStatic(_type);
		}
		public static bool HasStateStatic(EStateType _type)
		{
			return s_States[(int)_type] != null;
		}

		public bool HasTransition(EStateType _from, EStateType _to)
		{
			return HasTransitionStatic(_from, _to);
		}
		public bool HasRegularTransition(EStateType _from, EStateType _to)
		{
			return HasRegularTransitionStatic(_from, _to);
		}
		/// <summary>
		/// Undesired transitions count here, so ChangeState accepts them.
		/// </summary>
		public static bool HasTransitionStatic(EStateType _from, EStateType _to)
		{
			return s_Transitions[(int)_from, (int)_to].TransitionType != ETransitionType.None;
		}
		public static bool HasRegularTransitionStatic(EStateType _from, EStateType _to)
		{
			return s_Transitions[(int)_from, (int)_to].TransitionType == ETransitionType.Regular;
		}

		public bool IsCurrentOrScheduled(EStateType _stateType)
		{
			return CurrentStateType == _stateType || ScheduledStateType == _stateType;
		}

		protected static void InitStateMachineBase()
		{
			InitStateMachineBaseBase();

			// Registers Invalid as a state with no handlers so it has a table entry; a machine's
			// Init method calls this before adding its own states.
			AddState<State<T>>(EStateType.Invalid, null, null, null);
		}
		/// <summary>
		/// Puts the machine in InitialState and resets every payload. The initial state's enter
		/// handler does not run and no change is reported.
		/// </summary>
		public virtual void OnRegistered()
		{
			IsActive = true;
			Reset();
		}
		public virtual void OnUnregistered()
		{
		}
		public void DoTurnUpdate( int _deltaTurns )
		{
			// A pending scheduled change replaces the update handler for this turn.
			if (m_ScheduledStateType != EStateType.Invalid)
			{
				InternalChangeState(m_ScheduledStateType);
			}
			else
			{
				this.CurrentState.Update(this, CurrentStatePayload);
			}

			LastTurnUpdateTurn = LogicMain.CurrentTurn;
			var turnInterval = TurnUpdateIntervalTurns;
			// For example, interval 10, last update turn 53 and entity id 7 give 53 + 10 - 3 + 7 =
			// 67, and the turn after 67 gives 77; an interval of 0 gives 0.
			NextTurnUpdateTurn = (turnInterval > 0)?(LastTurnUpdateTurn + turnInterval - (LastTurnUpdateTurn%turnInterval) + TurnUpdateOffsetTurns % turnInterval):0;
		}
		public virtual void Attach()
		{
		}
		public virtual void Detach()
		{
		}

		protected virtual void InitState(EStateType _initStateType)
		{
			m_CurrentStateType = _initStateType;
		}
		protected static void AddState(EStateType _stateType, State<T>.OnEnterHandler _onEnterHandler = null, State<T>.OnExitHandler _onExitHandler = null, State<T>.OnUpdateHandler _onUpdateHandler = null)
		{
			AddState<State<T>>(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler);
		}
		protected static void AddState<TState>(EStateType _stateType, State<T>.OnEnterHandler _onEnterHandler = null, State<T>.OnExitHandler _onExitHandler = null, State<T>.OnUpdateHandler _onUpdateHandler = null) where TState : State<T>
		{
			// TState needs a public constructor taking the state type and three handlers, or
			// CreateInstance throws. Adding a state type again replaces its table slot but appends
			// it to the list a second time.
			State<T> state = (State<T>) Activator.CreateInstance(typeof (TState), _stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler);

			s_States[(int)_stateType] = state;
			s_StateList.Add(state);
		}
		protected static void OverrideStateHandlers(EStateType _stateType, State<T>.OnEnterHandler _onEnterHandler, State<T>.OnExitHandler _onExitHandler, State<T>.OnUpdateHandler _onUpdateHandler)
		{
			if ( Engine.Helpers.Verify(s_States[(int) _stateType] != null) )
			{
				s_States[(int) _stateType].OverrideStateHandlers(_onEnterHandler, _onExitHandler, _onUpdateHandler);
			}
		}

		/// <summary>
		/// Both states must already be added and the pair not yet linked; otherwise Verify fails
		/// and the table is left unchanged.
		/// </summary>
		protected static void AddTransition(EStateType _from, EStateType _to)
		{
			if (
				Engine.Helpers.Verify(HasStateStatic(_from)) &&
				Engine.Helpers.Verify(HasStateStatic(_to)) &&
				Engine.Helpers.Verify(!HasTransitionStatic(_from, _to))
				)
			{
				s_Transitions[(int) _from, (int) _to].TransitionType = ETransitionType.Regular;
			}
		}
		
		protected static void AddUndesiredTransition(EStateType _from, EStateType _to)
		{
			if (
				Engine.Helpers.Verify(HasStateStatic(_from)) &&
				Engine.Helpers.Verify(HasStateStatic(_to)) &&
				Engine.Helpers.Verify(!HasTransitionStatic(_from, _to))
				)
			{
				s_Transitions[(int) _from, (int) _to].TransitionType = ETransitionType.Undesired;
			}
		}
		
		protected static void AddControlling(EStateType _controlledState, EStateMachineType _controllingStateMachineType, EStateType _controllingState)
		{
		}

		private State<T> CurrentState
		{
			get { return s_States[(int)m_CurrentStateType]; }
		}

		private void Reset()
		{
			InitState(InitialState);

			IPayload payload = null;
			for ( int i = 0; i < s_StateList.Count; ++i )
			{
				payload = m_Payload[(int)s_StateList[i].StateType];
				if ( payload != null )
				{
					payload.Reset();
				}
			}
		}

		private void OnStateChanged(IStateMachine _statemachine, EStateType _from, EStateType _to)
		{
			// Copies the event to a local so a handler removed between the null check and the call
			// does not leave a null to invoke.
			var stateChanged = m_StateChanged;
			if ( stateChanged != null )
			{
				stateChanged(_statemachine, _from, _to);
			}

			m_StateChangedMessage.From = _from;
			m_StateChangedMessage.To = _to;
			SolraDor.Messenger.Messenger.Instance.Broadcast(m_StateChangedMessage, SendMode.NoListenerRequired);
		}

		private void InternalChangeState(EStateType _stateType)
		{
			// The schedule is cleared before any handler runs, so an exit or enter handler can
			// change or schedule state again without CheckScheduledState failing.
			m_ScheduledStateType = EStateType.Invalid;
			m_LastSchedulingStateMachineType = EStateMachineType.Invalid;
			m_LastSchedulingStateType = EStateType.Invalid;

			IsInStateChange = true;

			CurrentState.Exit(this, CurrentStatePayload, s_States[(int)_stateType]);

			EStateType prevStateType = m_CurrentStateType;

			m_CurrentStateType = _stateType;
			CurrentState.Enter(this, CurrentStatePayload, s_States[(int)prevStateType]);

			// If the enter handler already switched to another state, that nested switch reported
			// itself, so this outer switch stays silent.
			if ( m_CurrentStateType == _stateType )
			{
				OnStateChanged(this, prevStateType, m_CurrentStateType);
			}

			IsInStateChange = false;
		}

		private bool CheckTransition(EStateType _stateType)
		{
			return HasTransition(m_CurrentStateType, _stateType);
		}

		/// <summary>
		/// Returns false, through a failed Verify with a diagnostic, while a scheduled state is
		/// pending.
		/// </summary>
		private bool CheckScheduledState(EStateType _stateType)
		{
			return Engine.Helpers.Verify(
				m_ScheduledStateType == EStateType.Invalid,
				"Entity {0} ({1}), state machine {2}: Must not change to state {3} because scheduled state is already {4} (was scheduled by state machine {5} in state {6}).",
				Entity.Id, Entity.Type,
				this,
				_stateType,
				m_ScheduledStateType,
				m_LastSchedulingStateMachineType, m_LastSchedulingStateType
				);
		}

		private void StoreSchedulingInfo()
		{
		}

		/// <summary>
		/// None is 0, so a fresh transition table starts with no links.
		/// </summary>
		private enum ETransitionType : int
		{
			None = 0,
			Regular = 1,
			Undesired = 2
		}

		private struct Transition
		{
			public ETransitionType TransitionType { get; set; }
		}

		private readonly T m_entity;
		private EStateType m_CurrentStateType;
		private EStateType m_ScheduledStateType;

		/// <summary>
		/// Indexed by EStateType, so every state type value must be below 83; the two static tables
		/// share this bound.
		/// </summary>
		private readonly IPayload[] m_Payload = new IPayload[83];
		private EStateMachineType m_LastSchedulingStateMachineType = EStateMachineType.Invalid;
		private EStateType m_LastSchedulingStateType;

		private static readonly State<T>[] s_States = new State<T>[83];
		private static readonly BBList<State<T>> s_StateList = new BBList<State<T>>();
		private static readonly Transition[,] s_Transitions = new Transition[83,83];
	}
}
