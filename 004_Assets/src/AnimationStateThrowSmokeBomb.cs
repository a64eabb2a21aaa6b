/*
 * Plays a smoke-bomb throw on the upper-body animator layer and fades that layer's weight by hand.
 * OnEnter zeroes the weight and requests the ThrowSmokeBomb upper-body action. State-entered and
 * state-exited handlers, subscribed in the constructor, clear that request once the ThrowSmokeBomb
 * state begins and finish the state when it ends. OnUpdate shapes the weight from the clip's
 * normalized time, and OnExit zeroes it and removes both handlers.
 */
using Assets.Scripts.Animation;
using UnityEngine;


public class AnimationStateThrowSmokeBomb : AnimationStateBase
{
    public AnimationStateThrowSmokeBomb(AnimationController _animationController) : base(AnimationStateType.ThrowSmokeBomb, _animationController)
    {
        // Subscribed at construction but removed only in OnExit.
        AnimationController.StateMachine.StateEntered += OnStateEntered;
        AnimationController.StateMachine.StateExited += OnStateExited;
    }

    private void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_ThrowSmokeBomb))
        {
            // Clearing the action once its state has started keeps the request from staying set
            // after the throw begins.
            AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.Invalid);
        }
    }

    private void OnStateExited(object sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_ThrowSmokeBomb))
        {
            IsFinished = true;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, 0.0f);
        AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionTypeUpperBody.ThrowSmokeBomb);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        AnimatorStateInfo asi = AnimationController.Animator.GetCurrentAnimatorStateInfo((int)AnimationTaskManager.ELayer.UpperBody);

        // Weight is driven only while the upper-body layer is in the throw state; otherwise it
        // keeps its last value.
        if (asi.fullPathHash == AnimationStateHashes.State_ThrowSmokeBomb.NameHash)
        {
            float fadeInPreRatio = 0.3f;
            float weight = 0.0f;

            // With fadeInPreRatio 0.3: time 0.15 gives 0.5, time 0.3 gives 1, time 0.65 gives 1 -
            // 0.35/0.7 = 0.5, and time 1 gives 0.
            if (asi.normalizedTime < fadeInPreRatio)
            {
                weight = 1f * (asi.normalizedTime / fadeInPreRatio);
            }
            else
            {
                weight = 1f - ((asi.normalizedTime - fadeInPreRatio) / (1f - fadeInPreRatio));
            }

            // Clamp01 keeps the weight in range; time 1.2, for example, gives about -0.29 and is
            // set to 0.
            AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, Mathf.Clamp01(weight));
        }
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, 0.0f);
        AnimationController.StateMachine.StateEntered -= OnStateEntered;
        AnimationController.StateMachine.StateExited -= OnStateExited;
    }
}
