/*
 * Lets an agent coast to a stop. Each update copies the agent's velocity into the controller and
 * the animator speed, and the state finishes once that velocity reaches zero.
 */
using Assets.Scripts.Animation;
using UnityEngine;

public class AnimationStateDecelerate : AnimationStateBase
{
    public AnimationStateDecelerate(AnimationController _animationController)
        : base(AnimationStateType.Decelerate, _animationController) {}

    public override void OnUpdate() {
        IsFinished = AnimationController.Agent.velocity.magnitude <= 0f;
        if (!IsFinished) {
            AnimationController.Velocity = AnimationController.Agent.velocity;
        }

        AnimationController.Animator.SetCurrentSpeed(AnimationController.GetSpeed(AnimationController.Agent.velocity));
    }
}
