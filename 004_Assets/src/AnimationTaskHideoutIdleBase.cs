/*
 * Shared base for hideout idle tasks: construction first sets the general state to Default with
 * Idle movement, then to HayStack, so every hideout idle enters the haystack general state.
 * TaskType returns the type the subclass passed, and the task can always be cancelled.
 */
using Assets.Scripts.Animation;

public abstract class AnimationTaskHideoutIdleBase : AnimationTaskBase
{
	public readonly AnimationTaskType sTaskType;

	public AnimationTaskHideoutIdleBase(AnimationTaskHideoutIdleBase.Parameters _parameters, AnimationTaskType _taskType) : base(_parameters)
	{
		this.sTaskType = _taskType;
		AnimatorExtensions.SetCurrentGeneralState(this.AnimationController.Animator, GeneralState.Default);
		AnimatorExtensions.SetCurrentMovementState(this.AnimationController.Animator, MovementState.Idle);
		AnimatorExtensions.SetCurrentGeneralState(this.AnimationController.Animator, GeneralState.HayStack);
	}

	public class Parameters : AnimationTaskParameters
	{
		public Parameters(AnimationTaskType _taskType) : base(_taskType)
		{
		}
	}

	public override AnimationTaskType TaskType
	{
		get
		{
			return this.sTaskType;
		}
	}

	public override bool CanCancel()
	{
		return true;
	}
}
