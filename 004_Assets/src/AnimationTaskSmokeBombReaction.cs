/*
 * Plays a smoke-bomb reaction on the base layer with root motion forced on. The constructor
 * subscribes to state entry; when a smoke-bombed state is entered, the reaction type is cleared
 * and the handler unsubscribes. If the task exits before that happens, OnExit clears the reaction
 * type instead. OnEnter saves root motion and OnExit restores it.
 */
using Assets.Scripts.Animation;
using UnityEngine;

public class AnimationTaskSmokeBombReaction : AnimationTaskBase
{
    public const AnimationTaskType sTaskType = AnimationTaskType.SmokeBombReaction;

    public static readonly AnimationTaskProperties Properties =
      new AnimationTaskProperties()
      {
          Layer = AnimationTaskManager.ELayer.Base,
          ParametersTemplate = new Parameters()
      };

    /// <summary>
    /// Root motion setting saved in OnEnter and restored in OnExit.
    /// </summary>
    private bool m_rootMotion = false;

    /// <summary>
    /// Stays true until a smoke-bombed state is entered; it tells OnExit whether the reaction type
    /// still needs clearing.
    /// </summary>
    private bool m_resetParameter = false;

    public AnimationTaskSmokeBombReaction()
      : this(ParametersTemplate)
    {
    }

    public AnimationTaskSmokeBombReaction(Parameters _parameters)
      : base(_parameters)
    {
        m_resetParameter = true;
        // Subscribed at construction rather than in OnEnter; OnDispose removes it in case no
        // matching state was ever entered.
        AnimationController.StateMachine.StateEntered += OnStateEntered;
    }

    public override AnimationTaskType TaskType
    {
        get
        {
            return AnimationTaskType.SmokeBombReaction;
        }
    }

    public static Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    private void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (Assets.Scripts.Animation.AnimationStateHashes.IsStateContainedInArray(_event.State, Assets.Scripts.Animation.AnimationStateHashes.States_SmokeBombed))
        {
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
            m_resetParameter = false;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        m_rootMotion = AnimationController.ApplyRootMotion;
        AnimationController.ApplyRootMotion = true;

        // Stop-action is false while reacting and is set back to true in OnExit.
        AnimationController.Animator.SetCurrentStopAction(false);
        AnimationController.Animator.SetCurrentReactionType(ReactionType.SmokeBombReaction);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        AnimationController.Animator.SetCurrentStopAction(true);

        AnimationController.ApplyRootMotion = m_rootMotion;

        if (m_resetParameter)
        {
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        }
    }

    public override void OnDispose()
    {
        base.OnDispose();
        AnimationController.StateMachine.StateEntered -= OnStateEntered;
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
          : base(AnimationTaskType.SmokeBombReaction)
        {
        }
    }
}
