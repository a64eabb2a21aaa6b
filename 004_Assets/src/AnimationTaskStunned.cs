/*
 * Plays a stun or knock-down reaction on the base layer while keeping the given target on the nav
 * mesh. The constructor subscribes to state entries. OnEnter saves the root-motion setting, turns
 * root motion on, and sets idle movement, the stop-action flag from FromGround, and the reaction
 * type KnockDown or Stunned. Entering either stunned foot state clears the reaction type and stop
 * flag and unsubscribes. OnExit unsubscribes again, sets the stop flag and restores the saved
 * root-motion setting.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

public class AnimationTaskStunned : AnimationTaskBase
{
    #region Static

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    public const AnimationTaskType sTaskType = AnimationTaskType.Stunned;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.Stunned; } }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.Stunned) { }

        public Character Target { get; set; }
        public bool FromGround { get; set; }
    }

    /// <summary>
    /// Root-motion setting captured in OnEnter and put back in OnExit.
    /// </summary>
    private bool m_rootMotion;
    private readonly Character m_target;
    private readonly bool m_fromGround;

    public AnimationTaskStunned() : this(ParametersTemplate) { }

    public AnimationTaskStunned(Parameters _parameters) : base(_parameters)
    {
        m_target = _parameters.Target;
        m_fromGround = _parameters.FromGround;

        // Subscribed at construction, before OnEnter runs; removed either by the handler itself or
        // in OnExit.
        AnimationController.StateMachine.StateEntered += OnStateEntered;
    }

    private void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if ((_event.State.CompareNameHash(AnimationStateHashes.State_Stunned_Footl))
            || (_event.State.CompareNameHash(AnimationStateHashes.State_Stunned_Footr)))
        {
            // Once either stunned state is reached the trigger parameters are reset and the
            // handler removes itself, so later entries into these states do nothing here.
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
            AnimationController.Animator.SetCurrentStopAction(false);
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        m_rootMotion = AnimationController.ApplyRootMotion;
        AnimationController.ApplyRootMotion = true;

        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
        // With FromGround true the stop flag is set and KnockDown is chosen; with false the stop
        // flag is cleared and Stunned is chosen.
        AnimationController.Animator.SetCurrentStopAction(m_fromGround);
        AnimationController.Animator.SetCurrentReactionType(m_fromGround ? ReactionType.KnockDown : ReactionType.Stunned);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        AnimationHelper.StayOnNavMesh(m_target);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        // Covers an exit that happens before either stunned state was entered, when the handler is
        // still attached.
        AnimationController.StateMachine.StateEntered -= OnStateEntered;

        AnimationController.Animator.SetCurrentStopAction(true);
        AnimationController.ApplyRootMotion = m_rootMotion;
    }
}
