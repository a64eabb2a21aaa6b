/*
 * Plays the pushed character's reaction. At construction it turns the character so its yaw matches
 * a front or back push direction relative to the instigator. It then waits for the instigator's
 * ReactionStart animator event before starting a heavy backward stumble. The reaction starts on
 * that event, or in OnUpdate once the instigator's id is no longer valid. Starting it stops
 * listening to the instigator and subscribes to this character's state machine events: entering
 * the Stumble state machine clears the reaction type, and leaving it finishes the state. Each
 * handler removes itself once matched, and OnDispose removes any that remain.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;


public class AnimationStatePushTarget : AnimationStateBase, IAnimatorEventListener
{
    private readonly EntityId m_instigator;
    private AnimationController.Direction m_targetDir;
    /// <summary>
    /// Stops OnUpdate from starting the reaction again once it has begun by either path.
    /// </summary>
    private bool m_startedReaction;

	public AnimationStatePushTarget(AnimationController _animationController, EntityId _instigator) : base(AnimationStateType.PushTarget, _animationController)
    {
        m_instigator = _instigator;
        // Runs in the constructor, so the character is turned when the state is created, not when
        // it is entered.
        CalcTargetDirectionAndRotation();
	}

    public override void OnEnter()
    {
        base.OnEnter();
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
        m_instigator.GameEntity.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        AnimationController.ApplyRootMotion = false;
        AnimationController.Animator.SetCurrentIdleType(AnimationController.ReferenceIdleType);
    }

    public override void OnDispose()
    {
        base.OnDispose();
        if (m_instigator.IsValid && m_instigator.GameEntity.IsAttached)
        {
            m_instigator.GameEntity.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
        }
        // Removing a handler that was never added is a no-op for C# events, so this holds whether
        // or not the reaction started.
        AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.ReactionStart:
                OnStartReaction();
                break;
            default:
                break;
        }

        return false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        AnimationController.CorrectPosition(0.1f);

        // With the instigator's id no longer valid, its ReactionStart event cannot arrive, so the
        // reaction starts without it.
        if (!m_instigator.IsValid && !m_startedReaction)
        {
            OnStartReaction();
        }
    }

    public override bool CanCancel()
    {
        return true;
    }

    private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Stumble))
        {
            // Clears the reaction type once the Stumble state machine has been entered and drops
            // the handler, so this runs once per reaction.
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
            AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
        }
    }

    private void OnStateMachineExited(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Stumble))
        {
            // The state ends only when the Stumble state machine is left.
            IsFinished = true;
            AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
        }
    }

    private void OnStartReaction()
    {
        m_startedReaction = true;

        AnimationController.ApplyRootMotion = true;

        AnimationController.Animator.SetCurrentIdleType(IdleType.Neutral);
        AnimationController.Animator.SetCurrentReactionType(ReactionType.StumbleBackwardHeavy);
        AnimationController.Animator.SetTargetDirection(m_targetDir);
        
        if (m_instigator.IsValid && m_instigator.GameEntity.IsAttached)
        {
            // Stops listening after the first ReactionStart, so later instigator events no longer
            // reach this state.
            m_instigator.GameEntity.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
        }
        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;
        AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;
    }

    private void CalcTargetDirectionAndRotation()
    {
        GameEntity entity = AnimationController.EntityId.GameEntity;
        GameEntity instigator = m_instigator.GameEntity;

        Vector3 direction = instigator.Position - entity.Position;
        float targetAngle = direction.AngleZX();
        float entityY = entity.Rotation.eulerAngles.y;
        // Example: a target angle of 30 and a yaw of 40 differ by 10, so the direction is Back and
        // the yaw becomes 210; a yaw of 200 differs by 170, so the direction is Front and the yaw
        // becomes 30.
        float angle = Mathf.Abs(Mathf.DeltaAngle(targetAngle, entityY));

        m_targetDir = angle < 90 ? AnimationController.Direction.Back : AnimationController.Direction.Front;
        float additionalAngle = m_targetDir == AnimationController.Direction.Back ? 180f : 0f;

        // The yaw snaps to the target angle or its opposite, so the rotation matches the direction
        // sent to the animator.
        entity.Rotation = Quaternion.Euler(0.0f, additionalAngle + targetAngle, 0.0f);
    }
}
