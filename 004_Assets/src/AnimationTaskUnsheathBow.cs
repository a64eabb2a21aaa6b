/*
 * Switches a character into bow combat while a separate bow Animator plays along. OnEnter sets
 * idle type and movement state on the character animator, then clears the stop-action flag and
 * sets the CombatRangeBow general state on both the character and bow animators, and subscribes to
 * state entries. Entering the UnsheathBow state marks the task finished and unsubscribes.
 * OnDispose also unsubscribes, covering a task disposed before that state is reached. The task can
 * always be canceled.
 */
using FensaZa.Communication;
using Assets.Scripts.Animation;
using UnityEngine;

class AnimationTaskUnsheathBow : AnimationTaskBase
{
    #region Static

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    public const AnimationTaskType sTaskType = AnimationTaskType.UnsheathBow;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.UnsheathBow; } }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.UnsheathBow) {}

        public Animator BowAnimator { get; set; }
    }

    /// <summary>
    /// Taken from the parameters at construction; it receives the same stop-action and
    /// general-state values as the character animator.
    /// </summary>
    public Animator BowAnimator { get; private set; }

    public AnimationTaskUnsheathBow() : this(ParametersTemplate) { }

    public AnimationTaskUnsheathBow(Parameters _parameters) : base(_parameters)
    {
        BowAnimator = _parameters.BowAnimator;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        AnimationController.Animator.SetCurrentIdleType(IdleType.Neutral);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);

        OnEnterSetParameters(AnimationController.Animator);
        // Running the same helper on both animators keeps the bow's parameters in step with the
        // character's.
        OnEnterSetParameters(BowAnimator);

        AnimationController.StateMachine.StateEntered += OnStateEntered;
    }

    public override bool CanCancel()
    {
        return true;
    }

    public override void OnDispose()
    {
        base.OnDispose();

        AnimationController.StateMachine.StateEntered -= OnStateEntered;
    }

    /// <summary>
    /// Finishes as soon as the UnsheathBow state is entered, not when it ends.
    /// </summary>
    private void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _stateArgs)
    {
        if (_stateArgs.State.CompareNameHash(AnimationStateHashes.State_UnsheathBow))
        {
            IsFinished = true;
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
        }
    }

    private void OnEnterSetParameters(Animator _animator)
    {
        _animator.SetCurrentStopAction(false);
        _animator.SetCurrentGeneralState(GeneralState.CombatRangeBow);
    }
}
