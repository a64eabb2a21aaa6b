/*
 * Plays the pushing character's side of a close-range push through the simple play state, with
 * CloseRangePush as its reaction parameter and the Push state machine as its reset and finish
 * marker. On enter it turns on root motion, listens to its own entity's animator events and starts
 * a fire-and-forget rotation toward the target. A ReactionStart event only sets a flag, and OnExit
 * reads it: a cancel that comes before that event also cancels the target's base-layer task if
 * that task is PushTarget. Exit clears the reaction type, sets movement to idle and turns root
 * motion off.
 */
using System;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;


internal class AnimationStatePushInstigator : AnimationStatePlaySimple, IAnimatorEventListener
{
    private const string StateName = "Push";

    private EntityId m_target = EntityId.InvalidId;
    /// <summary>
    /// Set only by a ReactionStart event and cleared on each entry; it tells OnExit whether a
    /// cancel came before the reaction began.
    /// </summary>
    bool m_hadReactionStart = false;

    /// <summary>
    /// Passes no start trigger, so the CloseRangePush parameter is written as soon as the state is
    /// entered, with a loop count of 1.
    /// </summary>
    public AnimationStatePushInstigator(AnimationController _animationController, EntityId _target) : base(
        _animationController,
        new ParameterValues { ReactionType = ReactionType.CloseRangePush },
        AnimationStateMachineHashes.StateMachine_Push, StateName, 1)
    {
        m_target = _target;
    }

    public override void OnEnter()
    {
        // Cleared before base.OnEnter so a state entered again does not keep the flag from an
        // earlier run.
        m_hadReactionStart = false;
        base.OnEnter();

        AnimationController.ApplyRootMotion = true;

        AnimationController.EntityId.GameEntity.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);

        AutoAnimationRotationToTarget autoRotate = new AutoAnimationRotationToTarget(
    AnimationController.EntityId.GameEntity,
    m_target.GameEntity);
        autoRotate.FireAndForget = true;
        autoRotate.Speed = 2;
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled); 

        AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);

        if (_isCanceled && !m_hadReactionStart)
        {
            Character targetCharacter = m_target.TryGetEntity<Character>();
            if (targetCharacter != null)
            {
                AnimationTaskManager taskManager = targetCharacter.UnityComponentCache.AnimationController.TaskManager;
                // The task type check limits the cancel to the push reaction and leaves any other
                // base-layer task the target runs untouched.
                if (taskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.PushTarget)
                {
                    taskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base, true);
                }
            }
        }
        AnimationController.ApplyRootMotion = false;
    }

    public override void OnDispose()
    {
        base.OnDispose();
        GameEntity ge = AnimationController.EntityId.TryGetEntity<GameEntity>();
        // Unregisters only while the entity can still be found and is attached, because its data
        // controller is reached through it.
        if (ge != null && ge.IsAttached)
        {
            ge.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
        }
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        if (_event.Type == AnimatorEventType.ReactionStart)
        {
            m_hadReactionStart = true;
        }

        return false;
    }
}
