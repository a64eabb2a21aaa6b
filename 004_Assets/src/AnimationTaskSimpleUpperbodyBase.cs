/*
 * Base for upper-body tasks that play one animator state on the upper-body layer and fade that
 * layer's weight around it. OnEnter subscribes to state enter and exit events, optionally zeroes
 * the layer weight and sets the upper-body action type. Entering the target state resets the
 * action type to Invalid, and leaving it finishes the task. OnUpdate derives the layer weight each
 * frame from the time elapsed in the state, and OnExit and OnDispose undo the weight and the
 * subscriptions.
 */
using UnityEngine;

public abstract class AnimationTaskSimpleUpperbodyBase : AnimationTaskBase
{
    [System.Flags]
    public enum EFade
    {
        /// <summary>
        /// Flags: In is 1, Out is 2, InOut is 3.
        /// </summary>
        In      = 1 << 0,
        Out     = 1 << 1,
        InOut   = In | Out
    }

    protected AnimationTaskSimpleUpperbodyBase(AnimationTaskParameters _parameters, Assets.Scripts.Animation.ActionTypeUpperBody _actionType, AnimatorStateMachineStatic.StateHashValue _animationState, float _fadeInTimeFactor, float _fadeOutTimeFactor, EFade _fade = EFade.InOut)
        : base(_parameters)
    {
        ActionType = _actionType;
        AnimationState = _animationState;

        // Factors whose sum is over 1 are rescaled to sum to 1; 0.8 and 0.6 become about 0.571 and
        // 0.429. Smaller sums are kept as given.
        float sumFactors = _fadeInTimeFactor + _fadeOutTimeFactor;
        if(sumFactors > 1f)
        {
            _fadeInTimeFactor /= sumFactors;
            _fadeOutTimeFactor /= sumFactors;
        }
        FadeInTimeFactor = _fadeInTimeFactor;
        FadeOutTimeFactor = _fadeOutTimeFactor;
        Fade = _fade;
    }

    protected Assets.Scripts.Animation.ActionTypeUpperBody ActionType { get; private set; }
    protected AnimatorStateMachineStatic.StateHashValue AnimationState { get; private set; }
    protected float FadeInTimeFactor { get; private set; }
    protected float FadeOutTimeFactor { get; private set; }
    protected EFade Fade { get; private set; }

    public override bool CanCancel()
    {
        return false;
    }

    private void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (_event.State.CompareNameHash(AnimationState))
        {
            this.AnimationController.Animator.SetCurrentActionTypeUpperBody(Assets.Scripts.Animation.ActionTypeUpperBody.Invalid);
        }

    }

    private void OnStateExited(object _sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (_event.State.CompareNameHash(AnimationState))
        {
            IsFinished = true;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        this.AnimationController.StateMachine.StateEntered += OnStateEntered;
        this.AnimationController.StateMachine.StateExited += OnStateExited;

        if ((Fade & EFade.In) != 0)
        {
        this.AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, 0f);
        }

        this.AnimationController.Animator.SetCurrentActionTypeUpperBody(ActionType);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        Animator animator = this.AnimationController.Animator;

        int upperBody_Layer = (int)AnimationTaskManager.ELayer.UpperBody;
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(upperBody_Layer);

        // We are still in transition
        if (state.fullPathHash != AnimationState.NameHash && animator.IsInTransition(upperBody_Layer))
        {
            state = animator.GetNextAnimatorStateInfo(upperBody_Layer);
        }

        if (state.fullPathHash == AnimationState.NameHash)
        {
            // Fade windows in seconds, capped at 0.2 s in and 1 s out; a 2 s state with factors
            // 0.15 and 0.2 fades in over 0.2 s and out over 0.4 s. A zero window never takes its
            // branch, since elapsed time is never negative.
            float testLenght = Mathf.Min(state.length * FadeInTimeFactor, 0.2f); // Max 0.2 seconds
            float range = Mathf.Min(state.length * FadeOutTimeFactor, 1f); // Max 1 seconds
            float normalizedTimeLenght = state.normalizedTime * state.length;
            float theWeight = 1f;
            if (normalizedTimeLenght < testLenght)
            {
                theWeight = ((Fade & EFade.In) != 0) ? Interpolate.Ease01(Interpolate.EaseType.In, normalizedTimeLenght / testLenght) : 1f;
            }
            else if (normalizedTimeLenght > state.length - range)
            {
                // Eases by the share of the fade-out window still left; at 1.8 s of a 2 s state
                // with a 0.4 s window the input is 0.5.
                theWeight = ((Fade & EFade.Out) != 0) ? Interpolate.Ease01(Interpolate.EaseType.Out, (state.length - normalizedTimeLenght) / range) : 1f;
            }

            animator.SetLayerWeight(upperBody_Layer, theWeight);
        }
        else if (Fade == EFade.InOut)
        {
            // Outside the target state only InOut tasks hold the weight at 0; In-only or Out-only
            // tasks leave it unchanged.
            animator.SetLayerWeight(upperBody_Layer, 0f);
        }
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        if ((Fade & EFade.Out) != 0)
        {
            this.AnimationController.Animator.SetLayerWeight((int)AnimationTaskManager.ELayer.UpperBody, 0f);
        }

    }

    public override void OnDispose()
    {
        base.OnDispose();

        this.AnimationController.StateMachine.StateEntered -= OnStateEntered;
        this.AnimationController.StateMachine.StateExited -= OnStateExited;
    }
}
