/*
 * Plays the thrown-sand reaction on the base layer and finishes itself by watching animator
 * transitions. The constructor subscribes to transition starts, and OnEnter saves and enables root
 * motion and sets the ThrowSandReaction reaction type. A transition into the ThrowSandReaction
 * state machine from outside clears the reaction type, and a transition from inside it to outside
 * sets IsFinished. OnExit clears the reaction type, restores root motion and unsubscribes.
 */
using FensaZa.Communication;
using Assets.Scripts.Animation;

public class AnimationTaskThrowSandReaction : AnimationTaskBase
{
    #region Static

    /// <summary>
    /// The template is an AnimationTaskSmokeBombReaction.Parameters instance, and both
    /// ParametersTemplate and the constructor use that type.
    /// </summary>
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new AnimationTaskSmokeBombReaction.Parameters()
    };

    public const AnimationTaskType sTaskType = AnimationTaskType.ThrowSandReaction;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.ThrowSandReaction; } }

    public static AnimationTaskSmokeBombReaction.Parameters ParametersTemplate { get { return (AnimationTaskSmokeBombReaction.Parameters)Properties.ParametersTemplate; } }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.ThrowSandReaction) {}
    }

    private bool m_rootMotion;

    public AnimationTaskThrowSandReaction() : this(ParametersTemplate) {}

    public AnimationTaskThrowSandReaction(AnimationTaskSmokeBombReaction.Parameters _parameters) : base(_parameters)
    {
        AnimationController.StateMachine.TransitionStarted += OnTransitionStarted;
    }

    private void OnTransitionStarted(object _sender, AnimatorStateMachine.TransitionEventArgs _event)
    {
        AnimatorStateMachineStatic.StateMachine sourceStateMachine = _event.Transition.SourceState.ParentStateMachine;
        AnimatorStateMachineStatic.StateMachine targetStateMachine = _event.Transition.TargetState.ParentStateMachine;

        // Each side of the transition is tested by its parent state machine, so a transition
        // between two states inside the reaction machine sets both flags and matches neither
        // branch.
        bool isSourceInState = sourceStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_ThrowSandReaction);
        bool isTargetInState = targetStateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_ThrowSandReaction);

        // Example: idle to reaction machine gives false then true, clearing the trigger once the
        // reaction has begun; reaction machine to idle gives true then false and finishes the
        // task.
        if ((!isSourceInState) && (isTargetInState))
        {
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        }
        else if ((isSourceInState) && (!isTargetInState))
        {
            IsFinished = true;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        m_rootMotion = AnimationController.ApplyRootMotion;
        AnimationController.ApplyRootMotion = true;

        AnimationController.Animator.SetCurrentReactionType(ReactionType.ThrowSandReaction);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        // Cleared again on exit to cover a task that ends before the reaction machine was entered.
        AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        AnimationController.ApplyRootMotion = m_rootMotion;
        // The subscription made in the constructor stays active until this point.
        AnimationController.StateMachine.TransitionStarted -= OnTransitionStarted;
    }
}
