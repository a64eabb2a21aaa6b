using System;
using UnityEngine;

/// <summary>
/// State class for waiting for a given animation event.
/// </summary>
public class AnimationPlotStateWaitForAnimationEvent : AnimationPlotStateBase, IAnimatorEventListener
{
    private AnimatorEventType m_eventType;

    /// <summary>
    /// The trigger's own finish is ignored here, because the base OnEntryFinished does nothing.
    /// Only the awaited event ends this state.
    /// </summary>
    private AnimationPlotEntryBase m_trigger;

    public AnimationPlotStateWaitForAnimationEvent(AnimationPlotEntryBase _trigger, AnimatorEventType _eventType)
	{
        this.m_trigger = _trigger;
        this.m_trigger.Owner = this;
        this.m_eventType = _eventType;
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        // Only the first matching event counts. Events of other types are ignored.
        if (_event.Type == this.m_eventType && !this.Finished)
        {
            this.Finished = true;
            this.Owner.OnStateFinished(this);
        }
        return false;
    }

	/// <summary>
	/// Start the assigned animation entry.
	/// </summary>
	public override void OnStart() 
	{
        base.OnStart();

        // Register for receiving future animator events
        m_trigger.Parameters.AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);

        // Registration happens before the trigger starts, so an event raised while the task starts
        // is still caught.
        this.m_trigger.OnStart();
    }
    
	/// <summary>
	/// Unregister from listening to animation events
	/// </summary>
	public override void OnStop() 
	{
        base.OnStop();

        // Unregister from listening to further animator events. 
        m_trigger.Parameters.AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
    }
}
