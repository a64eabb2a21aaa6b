/*
 * Seats the character on a bench in two queued states. It first approaches the chosen locator's
 * position, keeping its current horizontal heading, and then plays the bench-enter state for that
 * bench and locator.
 */
using Assets.Scripts.Animation;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskBenchEnter : AnimationTaskBase
{
	public const AnimationTaskType sTaskType = AnimationTaskType.BenchEnter;

	public static readonly AnimationTaskProperties Properties = 
        new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

    public override AnimationTaskType TaskType
    {
        get { return sTaskType; }
    }

	public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

	public AnimationTaskBenchEnter()
		: this(ParametersTemplate)
	{}

	public AnimationTaskBenchEnter(Parameters _parameters)
		: base(_parameters)
	{
		Vector3 worldForward = _parameters.AnimationController.Agent.transform.forward;
		// Flattening the agent's forward to the ground plane keeps the approach rotation upright.
		// A forward pointing straight up or down would normalize to zero.
		worldForward.y = 0f;

		worldForward.Normalize();

        OnAddState(new AnimationStateApproachLink(_parameters.AnimationController,
                                                  _parameters.SelectedLocator.Position.transform.position,
                                                  Quaternion.LookRotation(worldForward)));

        OnAddState(new AnimationStateBenchEnter(_parameters.AnimationController, _parameters.Bench, _parameters.SelectedLocator));
	}

	public override bool CanCancel()
	{
		return false;
	}

	public class Parameters : AnimationTaskParameters
	{
		public Parameters() : 
            base(AnimationTaskType.BenchEnter)
		{}

		public Bench Bench { get; set; }

		public Locator SelectedLocator { get; set; }
	}
}
