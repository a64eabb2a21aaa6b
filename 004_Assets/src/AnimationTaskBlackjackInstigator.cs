/*
 * Drives the attacking character through a blackjack takedown. On entry it stops the navigation
 * agent and works out a facing toward the target. Each update then turns the character toward that
 * facing and, after a delay that depends on the goal yaw, sets the animator parameters that start
 * the blackjack action. Animator events from the blackjack states feed back in: a hit stops the
 * turning, and a match-start event places the root beside the target through MatchTarget, retried
 * each update until match data is available. The task finishes when the animator leaves the
 * blackjack state machine, and OnExit restores the root-motion setting that the constructor
 * switched on.
 */
using UnityEngine;
using SolraDor.Utils;

using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

public class AnimationTaskBlackjackInstigator : AnimationTaskBase, IAnimatorEventListener
{
    /// <summary>
    /// Instigator must resolve to a Character when the task is built, because the constructor
    /// fetches it with GetEntity; Target is only looked up later through TryGetEntity and may no
    /// longer exist.
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.BlackjackInstigator) { }

        public EntityId Instigator { get; set; }

        public EntityId Target { get; set; }

        public AnimationController.Direction TargetDir { get; set; }
    }

    public const AnimationTaskType sTaskType = AnimationTaskType.BlackjackInstigator;
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        ParametersTemplate = new Parameters(),
        Layer = AnimationTaskManager.ELayer.Base
    };

    /// <summary>
    /// Length of the turn toward the target in seconds, counted by adding LogicMain.FrameTime each
    /// update.
    /// </summary>
    private const float SlerpDurationSec = 0.2f;

    /// <summary>
    /// Seconds of delay per 180 degrees: the wait before the blackjack starts is this value times
    /// the goal yaw divided by 180.
    /// </summary>
    private const float PlayIdleBeforeBlackJack = 0.8f;

    public override AnimationTaskType TaskType
    {
        get { return AnimationTaskType.BlackjackInstigator; }
    }

    private EntityId m_target = EntityId.InvalidId;

    private readonly Character m_instigatorChar;

    private readonly AnimationController.Direction m_targetDir;

    private float m_slerpCurrent;

    private bool m_initiated;

    private bool m_targetReactionStarted;

    private Quaternion m_initialRotation = Quaternion.identity;

    private Quaternion m_targetRotation = Quaternion.identity;

    private float m_startTime;

    private readonly bool m_rootMotion;

    /// <summary>
    /// Full weight on all three position axes and on rotation, so MatchTarget moves the root fully
    /// onto the computed position and facing.
    /// </summary>
    private static readonly MatchTargetWeightMask WeightMask = new MatchTargetWeightMask(
        new Vector3(1, 1, 1),
        1);

    /// <summary>
    /// Set by a MatchStart event and cleared once match data is available, so OnUpdate keeps
    /// retrying until then.
    /// </summary>
    private bool m_askMatch;

    public static Parameters ParametersTemplate
    {
        get { return (Parameters)Properties.ParametersTemplate; }
    }

    public GameObject Target { get { return m_target.TryGetEntity<Character>().GameObject; } }

    public AnimationTaskBlackjackInstigator() : this(ParametersTemplate) { }

    public AnimationTaskBlackjackInstigator(Parameters _parameters) : base(_parameters)
    {
        m_instigatorChar = _parameters.Instigator.GetEntity<Character>();

        m_target = _parameters.Target;
        m_targetDir = _parameters.TargetDir;

        // The previous root-motion setting is kept here and written back in OnExit.
        m_rootMotion = AnimationController.ApplyRootMotion;
        AnimationController.ApplyRootMotion = true;

        // Both handlers remove themselves once the blackjack state machine is entered or exited;
        // OnDispose removes them again, which does nothing for a handler already removed.
        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;
        AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;
        AnimationController.DataController.RegisterEventListener(this);
    }

    /// <summary>
    /// Runs once: on entering the blackjack state machine it puts the action type back to Default
    /// and unsubscribes.
    /// </summary>
    private void OnStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Blackjack))
        {
            AnimatorExtensions.SetCurrentActionType(AnimationController.Animator, ActionType.Default);
            AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
        }
    }

    /// <summary>
    /// Exiting the blackjack state machine is the only place this task sets IsFinished; the
    /// movement state is set to Idle first.
    /// </summary>
    private void OnStateMachineExited(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_Blackjack))
        {
            AnimatorExtensions.SetCurrentMovementState(AnimationController.Animator, MovementState.Idle);

            IsFinished = true;
            AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Start of the delay measured in OnUpdate, read from the shared Timer rather than from the
        // logic frame time.
        m_startTime = Singleton<Timer>.Instance.time;

        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.Agent.Stop();
        AnimationController.Agent.ResetPath();
        m_initialRotation = AnimationController.NextRotation;

        // Without an attached target the goal rotation is the start rotation, so the slerp in
        // OnUpdate leaves the facing unchanged.
        var target = m_target.TryGetEntity<Character>();
        if (target != null && target.IsAttached) 
        {
            m_targetRotation = AnimationHelper.AlignInstigatorToTarget(m_instigatorChar.GameObject, target.GameObject);
        }
        else
        {
            m_targetRotation = m_initialRotation;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Retries a pending match on each update until TryStartMatching finds match data.
        if (m_askMatch)
        {
            TryStartMatching();
        }
        
        // When the target no longer resolves, the distance stays zero, which counts as in range
        // and forces Idle below.
        var distanceVec = Vector3.zero;
        var target = m_target.TryGetEntity<Character>();
        if (target != null)
        {
            distanceVec = m_instigatorChar.Position - target.Position;
        }

        // Within one unit (squared length under 1), any movement state other than Idle is forced
        // to Idle.
        if ((AnimatorExtensions.GetCurrentMovementState(AnimationController.Animator) != MovementState.Idle) && (distanceVec.sqrMagnitude < 1))
        {
            AnimatorExtensions.SetCurrentMovementState(AnimationController.Animator, MovementState.Idle);
        }

        // we want to rotate on the spot/ 360 is here to make sure to always get the smallest angle no matter how the quaternion is calculated
        var r = Quaternion.RotateTowards(m_initialRotation, m_targetRotation, 360);
        // r equals m_targetRotation, so this is its yaw in degrees (0 to 360) divided by 180;
        // multiplied by 0.8 it gives the delay. For example, a yaw of 90 gives 0.5 and a 0.4 s
        // wait, and a yaw of 270 gives 1.2 s.
        var angle = r.eulerAngles.y / 180f;
        var rotationAnimationPaused = angle * PlayIdleBeforeBlackJack;
        // Elapsed time is clamped into the range 0 to the delay, and a zero delay skips the wait.
        var duration = rotationAnimationPaused > float.Epsilon 
            ? Mathf.Clamp(Singleton<Timer>.Instance.time - m_startTime, 0, rotationAnimationPaused)
            : 0.0f;

        var isInitiated = false;
        // Dividing by the delay turns elapsed time into a fraction from 0 to 1 that reaches 1 once
        // the delay has passed; a zero duration, whether from no delay or from no elapsed time,
        // counts as initiated at once.
        if (duration > 0)
        {
            duration /= rotationAnimationPaused;
            duration = Mathf.Clamp01(duration);
            isInitiated = duration >= 1.0f;
        }
        else
        {
            isInitiated = true;
        }

        // The blackjack parameters are written only once, on the first update that counts as
        // initiated.
        if (!m_initiated && isInitiated)
        {
            m_initiated = true;
            AnimatorExtensions.SetCurrentMovementState(AnimationController.Animator, MovementState.Idle);
            AnimatorExtensions.SetCurrentActionType(AnimationController.Animator, ActionType.Blackjack);
            AnimatorExtensions.SetTargetDirection(AnimationController.Animator, m_targetDir);
        }

        // The turn runs only while the delay is pending and stops for good once a Hit event
        // arrives; after 0.2 s of frame time the slerp factor stays at 1 and holds the goal
        // rotation.
        if (!m_targetReactionStarted && !isInitiated)
        {
            duration = Mathf.Clamp01(m_slerpCurrent / SlerpDurationSec);
            AnimationController.NextRotation = Quaternion.Slerp(m_initialRotation, m_targetRotation, duration);
            m_slerpCurrent += LogicMain.FrameTime;
        }
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        // Restores the root-motion flag saved in the constructor.
        AnimationController.ApplyRootMotion = m_rootMotion;
    }

    public override bool CanCancel()
    {
        // Never cancellable; this task sets IsFinished only when the blackjack state machine is
        // exited.
        return false;
    }

    public override void OnDispose()
    {
        base.OnDispose();

        AnimationController.DataController.UnregisterEventListener(this);
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
        AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        // Only events raised from blackjack states are handled, and the method returns false on
        // every path.
        if (!AnimationStateHashes.IsStateContainedInArray(
                    _event.StateNameHash,
                    AnimationStateHashes.States_Blackjack))
        {
            return false;
        }

        switch (_event.Type)
        {
            case AnimatorEventType.Hit:
                {
                    // Stops the turn in OnUpdate.
                    m_targetReactionStarted = true;
                    break;
                }
            case AnimatorEventType.MatchStart:
                {
                    // The flag stays set if this first attempt finds no match data, so OnUpdate
                    // retries.
                    m_askMatch = true;
                    TryStartMatching();
                    break;
                }
            default:
                {
                    // nothing
                    break;
                }
        }
        
        return false;
    }

    private float GetBlackjackRange(AnimationController.Direction _direction)
    {
        // Same range for every direction: 1.1 units from the target's position.
        return 1.1f;
    }

    private void TryStartMatching()
    {
        // get match target data. if we are not in transition we need to retry
        float startTime, duration;
        const int layerIndex = 0;
        const int stateIndex = 0;
        // The returned flag tells whether match data is available; when it is false, m_askMatch
        // stays set and the call is repeated on the next update.
        var isInTransition = AnimationHelper.GetMatchTargetData(AnimationController, out startTime, out duration, layerIndex, stateIndex);
        if (!isInTransition )
        {
            // one more time
            return;
        }

        // Cleared before the target check, so a vanished target drops the match instead of
        // retrying.
        m_askMatch = false;
        
        var target = m_target.TryGetEntity<Character>();
        if (target!=null) 
        {
            // Offset from the target toward the instigator, scaled to the range. An instigator at
            // (3,0,0) and a target at the origin give (1.1,0,0); coincident positions normalize to
            // zero and leave the goal at the target's own position.
            var distanceVector = m_instigatorChar.Position - target.Position;
            distanceVector.Normalize();
            distanceVector *= GetBlackjackRange(m_targetDir);

            // match the instigator so that its weapons are in the right position
            var targetPos = target.Position + distanceVector;
            NavMeshHit navHit;
            // If sampling fails, the unsnapped point is used.
            if (NavigationHelper.CascadingSamplePosition(targetPos, out navHit, SharedBaseLib.System.NavMeshLayers.WalkableLayerMaskPreset))
            {
                targetPos = navHit.position;
            }

            // since we match by time we add the time we already played in transition
            var info = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
            // Matching starts at the current normalized time of layer 0 and ends at the duration
            // from GetMatchTargetData, using the rotation computed in OnEnter.
            AnimationController.Animator.MatchTarget(targetPos, m_targetRotation, AvatarTarget.Root, WeightMask, info.normalizedTime, duration);
        }
    }
}
