/*
 * Base class for animation tasks, which run an ordered list of animation states one after another.
 * Subclasses queue states in their constructors through OnAddState. OnUpdate enters the task on
 * its first call, then enters, updates, exits and advances states, notifying the controller's
 * TaskManager at each step. A task without states finishes only when a subclass sets IsFinished.
 * Cancellation goes through OnExit(true), which exits the current state as canceled.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using SolraDor.Debug;
using UnityEngine;

public abstract class AnimationTaskBase : Assets.Scripts.Mission.Utilities.AutoUpdating.AutoUpdateablesCarrier, IAnimation, IAnimationTask
{
	/// <summary>
	/// Shared counter that gives each task a new ID at construction, starting at 1.
	/// </summary>
	private static int s_idCounter = 0;

    private readonly int m_ID = ++s_idCounter;
	private bool m_TaskStarted = false;
	private bool m_IsFinished = false;
	private string m_ProfilerTag;

    public AnimationController AnimationController { get; private set; }

    public AnimationTaskManager.ELayer Layer { get; private set; }

    public abstract AnimationTaskType TaskType { get; }

    public int StateCount
    {
        get { return m_States.Count; }
    }

    public EntityId Owner
    {
        get { return AnimationController.EntityId; }
    }

    protected List<AnimationStateBase> States
    {
        get { return m_States; }
        private set { m_States = value; }
    }

    public bool IsFinished
    {
        get { return m_IsFinished; }
        // Setting true also stops the carried auto-updateables. Setting false does not restart
        // them.
        protected set
        {
            m_IsFinished = value;
	        if (m_IsFinished)
	        {
		        StopAutoUpdateables();
	        }
        }
    }
    public int CurrentStateIndex { get { return m_CurrentStateIndex; } }

    public AnimationStateBase CurrentState
    {
        get
        {
            // The index is -1 before the first update and equals Count after the last state, and
            // both give null.
            if (m_CurrentStateIndex >= 0 && m_CurrentStateIndex < m_States.Count)
                return m_States[m_CurrentStateIndex];
            return null;
        }
    }

    private List<AnimationStateBase> m_States = new List<AnimationStateBase>();
    private int m_CurrentStateIndex = -1;

    public int ID { get { return m_ID; } }

	public virtual EStartIdleAnimAfterTaskPolicy StartIdleWhenFinishedPolicy
	{
		get { return EStartIdleAnimAfterTaskPolicy.DontCare; }
	}

    protected AnimationTaskBase(AnimationTaskParameters _parameters)
    {
	    // Gives a tag such as "Balance::OnUpdate" for the profiler sample in OnUpdate.
	    m_ProfilerTag = string.Format("{0}::OnUpdate", _parameters.AnimationTaskType.ToString());
        AnimationController = _parameters.AnimationController;
        Layer = _parameters.Layer;
    }

    public override string ToString()
    {
        return string.Format("{0} ({1})", GetType().ToString(), ID);
    }

    public virtual bool CanCancel()
    {
        bool canCancel = true;

        var state = CurrentState;

        if (state != null)
        {
            canCancel = state.CanCancel();
        }

        return canCancel;
    }

    protected AnimationStateBase GetState(int _stateIndex)
    {
        AnimationStateBase animationState = null;

        if (_stateIndex >= 0 && _stateIndex < m_States.Count)
        {
            animationState = m_States[_stateIndex];
        }

        return animationState;
    }

    public string GetStateName(int _stateIndex)
    {
        string result = string.Empty;

        AnimationStateBase animationState = this.GetState(_stateIndex);

        if (animationState != null)
        {
            result = animationState.ToString();
        }

        return result;
    }

    public bool GetIsStateEnabled(int _stateIndex)
    {
        bool result = false;

        AnimationStateBase animationState = this.GetState(_stateIndex);

        if (animationState != null)
        {
            result = animationState.IsEnabled;
        }

        return result;
    }

    /// <summary>
    /// Matches the exact runtime type only, so subclasses of T are not returned, and returns the
    /// first match.
    /// </summary>
    protected T GetState<T>() where T : AnimationStateBase
    {
        for (int i = 0; i < m_States.Count; i++)
        {
            var state = m_States[i];

            if (state.GetType() == typeof (T))
            {
                return state as T;
            }
        }

        return null;
    }

    /// <summary>
    /// Sets the state's back-reference to this task. States run in the order they are added.
    /// </summary>
    protected T OnAddState<T>(T _state) where T : AnimationStateBase
    {
        _state.Task = this;

        m_States.Add(_state);

        return _state;
    }

    protected virtual void OnStateExited(AnimationStateBase _state, bool _canceled)
    { }

    public virtual void OnDrawGizmos()
    {
        for (int i = 0; i < m_States.Count; i++)
        {
            m_States[i].OnDrawGizmos();
        }
    }

    public virtual void OnEnter()
    {
		StartAutoUpdateables();
        AnimationController.TaskManager.OnAnimationTaskEnter(this);
    }

    public virtual void OnExit(bool _isCanceled)
    {
		StopAutoUpdateables();
        // On cancel, the running state gets its exit with canceled=true. Normal exits happen
        // inside OnUpdate.
        if (_isCanceled && CurrentState != null)
            HandleAnimationStateExit(CurrentState, true);

        AnimationController.TaskManager.OnAnimationTaskExit(this, _isCanceled);
    }

    public virtual void OnUpdate()
    {
		Profiling.Start(m_ProfilerTag, float.MaxValue);

        // OnEnter runs lazily on the first update, not at construction.
        if (!m_TaskStarted)
        {
            OnEnter();
            m_TaskStarted = true;
        }

        // Stays true unless some state is still running or was just entered.
        bool taskFinished = true;

        if (m_States.Count > 0)
        {
            // The first update enters state 0. A disabled state is skipped without enter or exit
            // calls.
            if (m_CurrentStateIndex < 0)
            {
                m_CurrentStateIndex = 0;

                if (CurrentState.IsEnabled)
                {
                    HandleAnimationStateEnter(CurrentState);
                }

                taskFinished = false;
            }

            if (CurrentState != null)
            {
                bool ready = true;
                // A state that finishes, or is disabled, is exited and the next one is entered.
                // The loop then repeats in the same frame, so the new state also updates at once.
                // It stops when a state keeps running or the list runs out.
                do
                {
                    if (CurrentState.IsEnabled)
                    {
                        var currentState = CurrentState;

						Profiling.Start(currentState.ProfilerTag, float.MaxValue);

                        currentState.OnUpdate();

						Profiling.Stop();
                    }

                    if (CurrentState.IsFinished || !CurrentState.IsEnabled)
                    {
                        if (CurrentState.IsEnabled)
                        {
                            HandleAnimationStateExit(CurrentState, false);
                        }

                        m_CurrentStateIndex++;

                        if (m_CurrentStateIndex < m_States.Count)
                        {
                            if (CurrentState.IsEnabled)
                            {
                                HandleAnimationStateEnter(CurrentState);
                            }

                            ready = false;

                            taskFinished = false;
                        }
                    }
                    else
                    {
                        ready = true;

                        taskFinished = false;
                    }
                }
                while (!ready && CurrentState != null);
            }
        }
        else
        {
            // With no states, the task ends only when a subclass has set IsFinished.
            taskFinished = IsFinished;
        }

        if (taskFinished)
        {
            // When the last state has exited, the task exits as not canceled.
            OnExit(false);
        }

		Profiling.Stop();
    }

    public void Restart()
    {
        // The next update re-enters state 0. OnEnter is not called again, because the started flag
        // stays set.
        m_CurrentStateIndex = -1;
    }

    public void SetCurrentStateIndex(int _index)
    {
        // An index outside the list makes CurrentState null.
        m_CurrentStateIndex = _index;
    }

    private void HandleAnimationStateEnter(AnimationStateBase _animationState)
    {
        // The manager is notified before preconditions are checked and before the state's own
        // OnEnter.
        AnimationController.TaskManager.OnAnimationStateEnter(_animationState, this);

        _animationState.CheckPreConditions();
        _animationState.OnEnter();
    }

    private void HandleAnimationStateExit(AnimationStateBase _animationState, bool _canceled)
    {
        // Order on exit: the state's OnExit, the manager notification, the subclass hook, and then
        // the postcondition check.
        _animationState.OnExit(_canceled);

        AnimationController.TaskManager.OnAnimationStateExit(_animationState, this, _canceled);

        OnStateExited(_animationState, _canceled);

        _animationState.CheckPostConditions();
    }

    public virtual void OnDispose()
    {
        for (int i = 0; i < m_States.Count; i++)
        {
            m_States[i].OnDispose();
        }
    }
}
