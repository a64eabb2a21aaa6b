/*
 * Wraps a single lure-reaction animation state in a base-layer task. The constructor adds one
 * AnimationStateLureReaction built from the parameters' animation controller. Parameters carries
 * nothing beyond the base task parameters, and the parameterless constructor uses the shared
 * template from Properties.
 */
using SharedBaseLib.System;

/// <summary>
/// Task for lure object reaction.
/// </summary>
public class AnimationTaskLureReaction : AnimationTaskBase
{
    public const AnimationTaskType sTaskType = AnimationTaskType.LureReaction;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.LureReaction; } }
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    public AnimationTaskLureReaction() : this(ParametersTemplate)
    {
    }

    public AnimationTaskLureReaction(Parameters _parameters) : base(_parameters)
    {
        OnAddState<AnimationStateLureReaction>(new AnimationStateLureReaction(_parameters.AnimationController));
    }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.LureReaction) { }
    }
}
