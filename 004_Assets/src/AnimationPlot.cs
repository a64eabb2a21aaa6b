/*
 * Wraps one animation task as an entry of a plot state. OnStart subscribes to the task manager's
 * exit event, forcibly cancels whatever runs on the entry's layer, then builds a task of type T
 * from the stored parameters and queues it. When the manager reports that exact task exited, the
 * entry unsubscribes, marks itself finished and notifies its owning state, so Owner must be set
 * before then.
 */
using System;
using UnityEngine;

/// <summary>
/// State class for a plot entry which handles an animation task.
/// Note: Every AnimationTask must have a Parameter.Layer set which doesnt conflict with another layer of this entry!!!
/// </summary>
public class AnimationPlotEntry<T> : AnimationPlotEntryBase where T : AnimationTaskBase, new()
{
    public AnimationPlotEntry(AnimationTaskParameters _parameters) 
		: base(_parameters)
	{

	}

    public override void OnStart() 
    {
        base.OnStart();
        Parameters.AnimationController.TaskManager.CancelCurrentTaskForced(Parameters.Layer);

        // T needs a public constructor that takes AnimationTaskParameters. The new() constraint
        // does not guarantee one, and Activator throws if it is missing.
        this.AnimationTask = (AnimationTaskBase)Activator.CreateInstance(typeof(T), this.Parameters);
        Parameters.AnimationController.TaskManager.AddAnimationTask(this.AnimationTask);
    }
}

public abstract class AnimationPlotEntryBase
{
    public AnimationPlotStateBase Owner { get; set; }
    public bool Finished { get; private set; }
    public AnimationTaskParameters Parameters { get; private set; }
    public AnimationTaskBase AnimationTask { get; protected set; }

    public AnimationPlotEntryBase(AnimationTaskParameters _parameters)
	{
        this.Parameters = _parameters;
    }

    public virtual void OnStart()
    {
        Parameters.AnimationController.TaskManager.AnimationTaskExited += OnAnimationTaskExited;
    }

    protected void OnAnimationTaskExited(object _sender, AnimationTaskManager.AnimationTaskEventArgs _eventArgs)
	{
        // Exits of other tasks are ignored, and Finished blocks a second report for the same task.
        if (!this.Finished && _eventArgs.AnimationTask == this.AnimationTask)
        {
            Parameters.AnimationController.TaskManager.AnimationTaskExited -= OnAnimationTaskExited;
            this.Finished = true;
            this.Owner.OnEntryFinished(this);
        }
    }
}
