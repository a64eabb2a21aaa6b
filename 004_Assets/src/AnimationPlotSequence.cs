/*
 * Runs plot states strictly one after another. Start launches only the first state, and each
 * state's report through OnStateFinished stops it and starts the next. After the last state
 * reports, IsFinished is set and the stored callback runs with false. An empty sequence starts
 * nothing and never calls the callback.
 */
using System;
using System.Collections.Generic;

public class AnimationPlotSequence
{
    public bool IsFinished { get; private set; }

    private Action<bool> m_actionOnFinish;

    private List<AnimationPlotStateBase> m_states;

    public AnimationPlotSequence()
	{
        this.m_states = new List<AnimationPlotStateBase>();
	}

    public void AddState(AnimationPlotStateBase _state)
	{
        // Set owner
        _state.Owner = this;
        this.m_states.Add(_state);
    }

    public void Start(Action<bool> _actionOnFinish = null)
    {
        this.m_actionOnFinish = _actionOnFinish;

        if (this.m_states.Count > 0)
        {
            this.m_states[0].OnStart();
        }
    }

    public void OnStateFinished(AnimationPlotStateBase _state)
    {
        var indexOfState = this.m_states.IndexOf(_state);
        // States not in the list are ignored. With duplicates, IndexOf picks the first occurrence.
        if (indexOfState < 0) return;

        this.m_states[indexOfState].OnStop();
        if (indexOfState < this.m_states.Count - 1)
        {
            this.m_states[++indexOfState].OnStart();
        }
        else
        {
            this.IsFinished = true;
            if (this.m_actionOnFinish != null)
			{
                this.m_actionOnFinish(false);
            }
        }
    }
}
