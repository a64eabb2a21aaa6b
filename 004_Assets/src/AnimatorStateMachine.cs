/*
 * Watches an Animator and turns changes in its per-layer state and transition info into C# events.
 * It uses AnimatorStateMachineStatic, fetched from AnimationMain, to map hashes to state, state
 * machine and transition objects. Update must be called regularly: it compares each layer's
 * current info with the copy from the previous call, and on a change runs OnStateChange, which
 * raises the state events and then, when the parent state machine differs, the state-machine
 * events. Routes between state machines are computed once and cached in the shared static data.
 * Event-argument objects are reused for every raise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolraDor;
using SolraDor.Debug;
using Assets.Scripts.Animation;
using SharedBaseLib.Core;

public class AnimatorStateMachine
{
	/// <summary>
	/// Indexed by layer and sized at construction. They start as default structs, so a fullPathHash
	/// of 0 means nothing has been recorded yet for that layer.
	/// </summary>
	private AnimatorStateInfo[] m_LastCurrentStateInfo;
	private AnimatorTransitionInfo[] m_LastTransitionInfo;

	private Animator m_Animator;

	/// <summary>
	/// Stays null when AnimationMain was not available at construction; OnStateChange returns early
	/// in that case.
	/// </summary>
	private AnimatorStateMachineStatic m_AnimatorStateMachineStatic;

	public event EventHandler<StateChangeEventArgs> StateChanged;
	/// <summary>
	/// One instance of each argument type is reused for every raise. A handler that keeps the
	/// reference sees its fields overwritten by the next event, so it should copy what it needs.
	/// </summary>
	private StateMachineEventArgs m_StateMachineEventArgs = new StateMachineEventArgs();
	private StateMachineChangeEventArgs m_StateMachineChangeEventArgs = new StateMachineChangeEventArgs();
	private StateChangeEventArgs m_StateChangeEventArgs = new StateChangeEventArgs();
	private StateEventArgs m_StateEventArgs = new StateEventArgs();
	private TransitionEventArgs m_TransitionEventArgs = new TransitionEventArgs();
	/// <summary>
	/// Its fullPathHash is 0. It is stored while a layer is not in transition, so a later
	/// transition, even a repeat of the last one, compares as new.
	/// </summary>
	private static AnimatorTransitionInfo s_EmptyTransitionInfo = new AnimatorTransitionInfo();
	/// <summary>
	/// Static lookup key shared by all instances. GetSortedStateMachinePath overwrites its fields
	/// on each call, and cache entries are stored under a fresh route object instead.
	/// </summary>
	private static AnimatorStateMachineStatic.StateMachineRoute s_route = new AnimatorStateMachineStatic.StateMachineRoute();
	

	public AnimatorStateMachine( Animator _animator )
	{
		m_Animator = _animator;
		// An Animator that reports no layers is rebound first, so the arrays below are sized from
		// the layer count after rebinding.
		if ( m_Animator.layerCount == 0 )
		{
			m_Animator.Rebind();
		}
		m_LastCurrentStateInfo = new AnimatorStateInfo[m_Animator.layerCount];
		m_LastTransitionInfo = new AnimatorTransitionInfo[m_Animator.layerCount];

		if ( AnimationMain.IsAvailable )
		{
			m_AnimatorStateMachineStatic = AnimationMain.Instance.GetAnimatorStateMachineStatic( m_Animator );
		}
	}

	public Dictionary<int, AnimatorStateMachineStatic.Parameter> DefaultParameters
	{
		get { return m_AnimatorStateMachineStatic.DefaultParameters; }
	}


	public void Update()
	{
		Profiling.Start( "AnimatorStateMachine::Update", float.MaxValue );

		for ( int i = 0; i < m_Animator.layerCount; i++ )
		{
			// Three cases count as a new state: a different full path hash; normalizedTime going
			// down, as when the same state restarts (0.8 to 0.1); or its whole part going up, as
			// when a loop completes (0.95 to 1.02, floor 0 to 1). A completed loop therefore
			// raises the state events with the same previous and current state.
			AnimatorStateInfo currentStateInfo = m_Animator.GetCurrentAnimatorStateInfo( i );

			//Verify new state
			if ( m_LastCurrentStateInfo[i].fullPathHash != currentStateInfo.fullPathHash ||
				m_LastCurrentStateInfo[i].normalizedTime > currentStateInfo.normalizedTime ||
			     Mathf.Floor( currentStateInfo.normalizedTime ) > Mathf.Floor( m_LastCurrentStateInfo[i].normalizedTime ) )
			{
				// A zero hash is recorded but not reported. The stored copy is updated either way,
				// so the next comparison runs against it.
				if ( currentStateInfo.fullPathHash != 0 )
				{
					OnStateChange( i, m_LastCurrentStateInfo[i], currentStateInfo );
				}
				m_LastCurrentStateInfo[i] = currentStateInfo;
			}

			//verify link change
			if ( m_Animator.IsInTransition( i ) )
			{
				AnimatorTransitionInfo transitionInfo = m_Animator.GetAnimatorTransitionInfo( i );
				// Only a change of transition hash is reported, so a transition that lasts many
				// frames raises its event once.
				if ( m_LastTransitionInfo[i].fullPathHash != transitionInfo.fullPathHash )
				{
					OnTransitionChange( i, m_LastTransitionInfo[i], transitionInfo );
					m_LastTransitionInfo[i] = transitionInfo;
				}
			}
			else
			{
				m_LastTransitionInfo[i] = s_EmptyTransitionInfo;
			}
		}

		Profiling.Stop();
	}

	/// <summary>
	/// Returns null when the recorded state is not found in the static data. The layer enum's
	/// integer value is used as the Animator layer index.
	/// </summary>
	public AnimatorStateMachineStatic.StateMachine GetCurrentStateMachine( AnimationTaskManager.ELayer _layer = AnimationTaskManager.ELayer.Base )
	{
		int stateMachineHash = GetCurrentStateMachineHash( _layer );
		if ( stateMachineHash != 0 )
		{
			return m_AnimatorStateMachineStatic.StateMachines[stateMachineHash];
		}

		return null;
	}

	public string GetStateNameByNameHash( int _nameHash )
	{
		return m_AnimatorStateMachineStatic.GetStateNameByNameHash( _nameHash );
	}

	public string GetTransitionNameByNameHash( int _nameHash )
	{
		return m_AnimatorStateMachineStatic.GetTransitionNameByNameHash( _nameHash );
	}

	public AnimatorStateMachineStatic.Transition GetTransition( int _nameHash )
	{
		return m_AnimatorStateMachineStatic.GetTransition( _nameHash );
	}

	/// <summary>
	/// Reads the info cached by the last Update rather than querying the Animator, so it can lag by
	/// one frame.
	/// </summary>
	public int GetCurrentState( AnimationTaskManager.ELayer _layer = AnimationTaskManager.ELayer.Base )
	{
		return m_LastCurrentStateInfo[(int)_layer].fullPathHash;
	}

	public int GetCurrentStateMachineHash( AnimationTaskManager.ELayer _layer = AnimationTaskManager.ELayer.Base )
	{
		AnimatorStateMachineStatic.State state;
		if (m_AnimatorStateMachineStatic.States.TryGetValue(m_LastCurrentStateInfo[(int)_layer].fullPathHash, out state) )
		{
			return state.ParentStateMachine.NameHash;
		}

		return 0;
	}

	/// <summary>
	/// Restores every default parameter, then plays the default states of the base and upper-body
	/// state machines on their layers. The cached per-layer info is left alone, so Update reports
	/// the jump once the Animator shows the new state.
	/// </summary>
	public void Reset()
	{
		BBDictionary<int, AnimatorStateMachineStatic.Parameter> parameters = m_AnimatorStateMachineStatic.DefaultParameters;
		foreach ( KeyValuePair<int, AnimatorStateMachineStatic.Parameter> kvp in parameters )
		{
			// Parameters driven by a curve are skipped, because the Animator computes their values
			// itself.
			if ( !m_Animator.IsParameterControlledByCurve( kvp.Value.NameHash ) )
			{
				switch ( kvp.Value.Type )
				{
					case AnimatorStateMachineStatic.Parameter.EType.Bool:
						{
							m_Animator.SetBool( kvp.Value.NameHash, kvp.Value.ValueBool );
							break;
						}
					case AnimatorStateMachineStatic.Parameter.EType.Float:
						{
							m_Animator.SetFloat( kvp.Value.NameHash, kvp.Value.ValueFloat );
							break;
						}
					case AnimatorStateMachineStatic.Parameter.EType.Integer:
						{
							m_Animator.SetInteger( kvp.Value.NameHash, kvp.Value.ValueInteger );
							break;
						}
					case AnimatorStateMachineStatic.Parameter.EType.Trigger:
						{
							// Triggers have no stored default, so they are only cleared.
							m_Animator.ResetTrigger( kvp.Value.NameHash );
							break;
						}
				}
			}
		}

		AnimatorStateMachineStatic.StateMachine stateMachine = m_AnimatorStateMachineStatic.StateMachines[AnimationStateMachineHashes.StateMachine_Base.NameHash];
		if ( stateMachine != null )
		{
			m_Animator.Play( stateMachine.DefaultStateHash, (int)AnimationTaskManager.ELayer.Base );
		}

		stateMachine = m_AnimatorStateMachineStatic.StateMachines[AnimationStateMachineHashes.StateMachine_UpperBodyLayer.NameHash];
		if ( stateMachine != null )
		{
			m_Animator.Play( stateMachine.DefaultStateHash, (int)AnimationTaskManager.ELayer.UpperBody );
		}
	}

	/// <summary>
	/// Raises events in a fixed order: StateChanged, StateExited for the previous state,
	/// StateEntered, then the state-machine events. The previous state is left null when its hash
	/// is 0, as for the first state seen on a layer.
	/// </summary>
	private void OnStateChange( int _layer, AnimatorStateInfo _previous, AnimatorStateInfo _current )
	{
		if ( m_AnimatorStateMachineStatic == null )
		{
			return;
		}

		AnimatorStateMachineStatic.State currentState = null;
		AnimatorStateMachineStatic.State previousState = null;

		currentState = m_AnimatorStateMachineStatic.States[_current.fullPathHash];

		if ( _previous.fullPathHash != 0 )
		{
			previousState = m_AnimatorStateMachineStatic.States[_previous.fullPathHash];
		}

		//change
		if( StateChanged != null )
		{
			m_StateChangeEventArgs.PreviousState = previousState;
			m_StateChangeEventArgs.CurrentState = currentState;
			StateChanged( this, m_StateChangeEventArgs );
		}

		//exit
		if ( StateExited != null && previousState != null )
		{
			// LoopCount is written only in the enter branch, so during StateExited it still holds
			// the value from the previous enter.
			m_StateEventArgs.State = previousState;
			m_StateEventArgs.Layer = _layer;
			StateExited( this, m_StateEventArgs );
		}

		//enter
		if ( StateEntered != null )
		{
			m_StateEventArgs.State = currentState;
			m_StateEventArgs.Layer = _layer;
			// Whole loops completed at the moment of detection; for example, a normalizedTime of
			// 2.3 gives 2.
			m_StateEventArgs.LoopCount = Mathf.FloorToInt( _current.normalizedTime );
			StateEntered( this, m_StateEventArgs );
		}

		//state machine change
		if ( previousState == null || previousState.ParentStateMachine != currentState.ParentStateMachine )
		{
			// A null previous state yields an empty path, so the first state seen raises no
			// state-machine events.
			OnStateMachineChange( _layer, previousState != null ? previousState : null, currentState );
		}

	}

	/// <summary>
	/// Walks consecutive pairs of the path. When the later machine has the earlier one as a child,
	/// the earlier machine is exited (moving up); when the earlier has the later as a child, the
	/// later is entered (moving down). A path [B, A, C] exits B and then enters C.
	/// </summary>
	private void OnStateMachineChange( int _layer, AnimatorStateMachineStatic.State _previousState, AnimatorStateMachineStatic.State _currentState )
	{
		List<AnimatorStateMachineStatic.StateMachine> stateMachines = GetSortedStateMachinePath( _previousState, _currentState );

		//send events for each individual upwards and downwards
		for ( int i = 0; i < stateMachines.Count - 1; i++ )
		{
			if( StateMachineChanged != null )
			{
				m_StateMachineChangeEventArgs.PreviousStateMachine = stateMachines[i];
				m_StateMachineChangeEventArgs.CurrentStateMachine = stateMachines[i + 1];
				StateMachineChanged( this, m_StateMachineChangeEventArgs );
			}

			if ( stateMachines[i+1].HasChild( stateMachines[i] ) && StateMachineExited != null )
			{
				m_StateMachineEventArgs.StateMachine = stateMachines[i];
				StateMachineExited( this, m_StateMachineEventArgs );
			}

			if ( stateMachines[i].HasChild( stateMachines[i + 1] ) && StateMachineEntered != null )
			{
				m_StateMachineEventArgs.StateMachine = stateMachines[i+1];
				StateMachineEntered( this, m_StateMachineEventArgs );
			}

		}
	}

	private void OnTransitionChange( int _layer, AnimatorTransitionInfo _previous, AnimatorTransitionInfo _current )
	{
		if ( TransitionStarted != null && _current.fullPathHash != 0 )
		{
			AnimatorStateMachineStatic.Transition currentTransition = null;
			// Transitions missing from the static data are ignored and raise no event.
			m_AnimatorStateMachineStatic.Transitions.TryGetValue( _current.fullPathHash, out currentTransition);

			if (currentTransition != null)
			{
				m_TransitionEventArgs.Transition = currentTransition;
				TransitionStarted(this, m_TransitionEventArgs);
			}
			
		}
	}

	/// <summary>
	/// Builds the chain of state machines from the previous state's parent up to a common ancestor
	/// and back down to the current state's parent. For example, going from A.B.D to A.C gives [D,
	/// B, A, C]. The result is cached per route and returned as the shared cached list, so callers
	/// must only read it.
	/// </summary>
	private List<AnimatorStateMachineStatic.StateMachine> GetSortedStateMachinePath( AnimatorStateMachineStatic.State _previousState, AnimatorStateMachineStatic.State _currentState )
	{
		s_route.Start = _previousState;
		s_route.End = _currentState;

		BBList<AnimatorStateMachineStatic.StateMachine> res = null;
		if (!m_AnimatorStateMachineStatic.StateMachineRoutes.TryGetValue(s_route, out res))
		{
			res = new BBList<AnimatorStateMachineStatic.StateMachine>();
			if (_previousState != null && _previousState.ParentStateMachine != _currentState.ParentStateMachine)
			{
				BBList<AnimatorStateMachineStatic.StateMachine> startPath = new BBList<AnimatorStateMachineStatic.StateMachine>();
				BBList<AnimatorStateMachineStatic.StateMachine> endPath = new BBList<AnimatorStateMachineStatic.StateMachine>();

				AnimatorStateMachineStatic.StateMachine startFSM = _previousState.ParentStateMachine;
				AnimatorStateMachineStatic.StateMachine endFSM = _currentState.ParentStateMachine;

				// Climbs both chains one level per pass and stops once either chain has reached a
				// machine already on the other path, or once both sides meet at the same machine.
				while (!startPath.Contains(endFSM) && !endPath.Contains(startFSM))
				{
					startPath.Add(startFSM);
					if (startFSM != endFSM)
					{
						endPath.Add(endFSM);
					}
					else
					{
						break;
					}

					// A machine with no parent stays where it is, so the shallower side waits at
					// the root while the deeper side keeps climbing.
					if (startFSM.ParentStateMachine != null)
					{
						startFSM = startFSM.ParentStateMachine;
					}
					if (endFSM.ParentStateMachine != null)
					{
						endFSM = endFSM.ParentStateMachine;
					}
				}

				res.AddRange(startPath);

				// The end path was collected bottom-up, so it is reversed to run downward toward
				// the current state's parent.
				endPath.Reverse();
				res.AddRange(endPath);
			}

			m_AnimatorStateMachineStatic.StateMachineRoutes.Add(
				new AnimatorStateMachineStatic.StateMachineRoute( 
					_previousState, 
					_currentState ), 
				res);
		}

		return res;
	}

	public class StateChangeEventArgs : EventArgs
	{
		public AnimatorStateMachineStatic.State PreviousState { get; set; }
		public AnimatorStateMachineStatic.State CurrentState { get; set; }
	}

	public class StateMachineChangeEventArgs : EventArgs
	{
		public AnimatorStateMachineStatic.StateMachine PreviousStateMachine { get; set; }
		public AnimatorStateMachineStatic.StateMachine CurrentStateMachine { get; set; }
	}

	public event EventHandler<TransitionEventArgs> TransitionStarted;
	public class TransitionEventArgs : EventArgs
	{
		public AnimatorStateMachineStatic.Transition Transition { get; set; }
	}

	public event EventHandler<StateEventArgs> StateEntered;
	public event EventHandler<StateEventArgs> StateExited;
	public class StateEventArgs : EventArgs
	{
		public AnimatorStateMachineStatic.State State { get; set; }
		public int Layer { get; set; }
		/// <summary>
		/// Set only for StateEntered, as the floor of normalizedTime when the state was detected.
		/// </summary>
		public int LoopCount { get; set; }
	}

	public event EventHandler<StateMachineChangeEventArgs> StateMachineChanged;
	public event EventHandler<StateMachineEventArgs> StateMachineEntered;
	public event EventHandler<StateMachineEventArgs> StateMachineExited;
	public class StateMachineEventArgs : EventArgs
	{
		public AnimatorStateMachineStatic.StateMachine StateMachine { get; set; }
	}
}
