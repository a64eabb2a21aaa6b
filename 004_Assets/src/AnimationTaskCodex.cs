/*
 * Makes the character walk to a chosen locator at a codex entity, then lets that approach run to
 * completion. The constructor records the codex id, takes position and rotation control away from
 * the navigation agent, sets the animator to no link and idle, and queues an
 * AnimationStateApproachLink aimed at the locator's position and orientation. The task cannot be
 * cancelled.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;

public class AnimationTaskCodex : AnimationTaskBase
{
	public class Parameters : AnimationTaskParameters
	{
		public Codex Codex
		{
			get;
			set;
		}

		public Locator SelectedLocator
		{
			get;
			set;
		}

		public Parameters()
			: base(AnimationTaskType.Codex)
		{
		}
	}

	public const AnimationTaskType sTaskType = AnimationTaskType.Codex;

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new Parameters()
	};

	public override AnimationTaskType TaskType => AnimationTaskType.Codex;

	public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

	public EntityId CodexId { get; private set; }

	public AnimationTaskCodex()
		: this(ParametersTemplate)
	{
	}

	/// <summary>
	/// Codex and SelectedLocator must both be set in the parameters, since the constructor reads
	/// from each.
	/// </summary>
	public AnimationTaskCodex(Parameters _parameters)
		: base(_parameters)
	{
		CodexId = _parameters.Codex.Id;
		AnimationController.Agent.updatePosition = false;
		AnimationController.Agent.updateRotation = false;
		AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
		AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
		// The approach target comes from the transform the locator's Position refers to, paired
		// with the locator's own orientation.
		OnAddState(new AnimationStateApproachLink(_parameters.AnimationController, _parameters.SelectedLocator.Position.transform.position, _parameters.SelectedLocator.Orientation));
	}

	public override bool CanCancel()
	{
		return false;
	}
}
