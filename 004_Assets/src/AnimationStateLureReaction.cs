/*
 * Plays the awareness reaction as a simple animation, choosing a low-profile idle when the
 * controller's entity resolves as an AssassinCharacter and a neutral idle otherwise.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic.Entities;

internal class AnimationStateLureReaction : AnimationStatePlaySimple
{
    private const string StateName = "LureReaction";

    public AnimationStateLureReaction(AnimationController _animationController)
        : base(
        _animationController, 
        new ParameterValues { ReactionType = ReactionType.GetAwarenessReaction }, 
        AnimationStateMachineHashes.StateMachine_GetAwareness, 
        StateName,
        1)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Root motion moves the character, so the nav agent stops driving position and rotation.
        AnimationController.ApplyRootMotion = true;
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        var target = AnimationController.EntityId.TryGetEntity<AssassinCharacter>();
        if (target != null)
        {
            AnimationController.Animator.SetCurrentIdleType(IdleType.LowProfile);
        }
        else
        {
            AnimationController.Animator.SetCurrentIdleType(IdleType.Neutral);
        }
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        // Resets the reaction type and returns the movement state to idle on every exit, whether
        // canceled or not.
        AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
    }

    public override bool CanCancel()
    {
        return true;
    }
}
