/*
 * Drives a jump across a link from a start point to an end point, like the drop state but without
 * a turn phase. OnEnter subscribes to input, animator events and state machine entries and sends
 * the jump type and distances to the animator, while OnUpdate eases the link length parameter
 * toward the real length each frame. MatchStart pins the chosen body part onto the end point from
 * the current clip time, and MatchEnd or the computed timeout marks the jump complete. The state
 * finishes on TaskEnd, or once the base layer has left the horizontal jump state machine after
 * completion.
 */
using System;
using UnityEngine;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor.Messenger;
using SolraDor.Utils.Extensions;

public class AnimationStateJumpHorizontal : AnimationStateBase, IAnimation, IParkourAnimation, IAnimatorEventListener
{
    public static bool CompleteOnTaskEndEvent = true;
    private Vector3 m_startPosition;
    private Vector3 m_endPosition;
    private Vector3 m_faceDirection;
    private Transform m_matchTransform;
    private AvatarTarget m_matchBodyPart = AvatarTarget.LeftHand;
    private bool m_jumpCompleted;
    private float m_completeJumpTime;
    private bool m_askMatch;
    /// <summary>
    /// Zero, so the body part is matched onto the end position itself.
    /// </summary>
    public static float MatchYOffset = 0;

    /// <summary>
    /// Straight-line distance between start and end; the animator's link length parameter is damped
    /// toward it instead of being set at once.
    /// </summary>
    private float m_targetLinkLength;

    /// <summary>
    /// Position weight on all axes and no rotation weight, so only the body part's position is
    /// matched.
    /// </summary>
    private static MatchTargetWeightMask s_weightMask = new MatchTargetWeightMask(Vector3.one, 0f);

    public Vector3 Destination
    {
        get { return m_endPosition; }
    }

    public float Height
    {
        get { return (m_startPosition - m_endPosition).y; }
    }

    /// <summary>
    /// Same as IsFinished but not whole animation
    /// </summary>
    public bool HasFallFinished
    {
        // True from MatchEnd or the timeout, while IsFinished also waits for the jump state
        // machine to be left.
        get { return m_jumpCompleted; }
    }
    public AnimationStateJumpHorizontal(AnimationController _animationController, Vector3 _startPosition, Vector3 _endPosition)
        : base(AnimationStateType.JumpHorizontal, _animationController)
    {
        m_startPosition = _startPosition;
        m_endPosition = _endPosition;
        m_faceDirection = m_endPosition - m_startPosition;
        m_faceDirection.y = 0;
        m_faceDirection.Normalize();
    }

    public void OnParcourInputEvent(ParcourInputEvent _event)
    {
        // Sends state 1 straight to the animator when the input direction is valid relative to the
        // jump direction, else 0.
        AnimationController.Animator.SetCurrentMovementState((MovementState)(ParcourHelper.ComputeRelativeDirection(_event.Direction, m_faceDirection) == eDirection.Invalid ? 0 : 1));
    }

    public override void OnEnter()
    {
        base.OnEnter();
        AnimationController.ApplyRootMotion = true;

        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;

        // Subscriptions happen here on enter and are removed both on exit and on dispose.
        if (this.GetHandlesParkourInputEvents())
        {
            Messenger.Instance.AddListener<ParcourInputEvent>(OnParcourInputEvent);
        }

        AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;

        Vector3 offset = m_endPosition - m_startPosition;
        offset.y = 0;
        float height = m_startPosition.y - m_endPosition.y;
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Jump);
        m_targetLinkLength = (m_startPosition - m_endPosition).magnitude;
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);
        AnimationController.Animator.SetCurrentJumpDistanceY(height);
        AnimationController.Animator.SetCurrentJumpDistanceZ(offset.magnitude);

        // No completion time exists until matching succeeds; MaxValue keeps the timeout in
        // OnUpdate from firing before that.
        m_completeJumpTime = float.MaxValue;
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        AnimationController.Animator.SetCurrentLinkType(eLinkType.None);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
        AnimationController.Animator.speed = 1.0f;
        Messenger.Instance.RemoveListener<ParcourInputEvent>(OnParcourInputEvent);
        AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
    }

    public override void OnDispose()
    {
        base.OnDispose();
        Messenger.Instance.RemoveListener<ParcourInputEvent>(OnParcourInputEvent);
        AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
    }

    public void CheckIsFinished()
    {
        CheckIsFinished(AnimationController.StateMachine.GetCurrentStateMachine(AnimationTaskManager.ELayer.Base));
    }

    /// <summary>
    /// After completion the state is finished unless the machine or one of its parents is the
    /// horizontal jump machine; a null machine counts as outside it.
    /// </summary>
    public void CheckIsFinished(AnimatorStateMachineStatic.StateMachine _stateMachine)
    {
        if (!m_jumpCompleted)
            return;

        for (; _stateMachine != null; _stateMachine = _stateMachine.ParentStateMachine)
        {
            if (_stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_JumpHorizontal))
                return;
        }
        IsFinished = true;
    }

    public override void OnUpdate()
    {
        if (LogicMain.CurrentTime > m_completeJumpTime && !m_jumpCompleted)
        {
            m_jumpCompleted = true;
        }

        float linkLength = AnimationController.Animator.GetCurrentLinkLength();

        // Each frame the animator's current link length is damped toward the target length and
        // written back.
        AnimationController.Animator.SetCurrentLinkLength(Damping.Damp(linkLength, m_targetLinkLength, 0.1f, 1.0f));

        CheckIsFinished();

        if (IsFinished)
            return;

        AnimationController.FaceDirection(m_faceDirection, 0.1f);

        if (m_askMatch)
        {
            TryStartMatching();
        }
    }

    private void TryStartMatching()
    {
        float start, end;
        bool matchTargetDataFound = AnimationHelper.GetMatchTargetData(AnimationController, out start, out end);
        var currentAnimationState = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
        if (matchTargetDataFound)
        {
            // Matching starts at the current normalized time instead of the window start, so an
            // attempt on a later update still matches from where the clip is.
            AnimationController.Animator.MatchTarget(m_endPosition + Vector3.up * MatchYOffset, Quaternion.identity, m_matchBodyPart, s_weightMask, currentAnimationState.normalizedTime, end);
            m_askMatch = false;
            // Completion time is the clip time left until the window ends; e.g. end 0.9,
            // normalized time 0.4 and a 1.5-second clip give 0.75 seconds.
            m_completeJumpTime = LogicMain.CurrentTime + (end - currentAnimationState.normalizedTime) * currentAnimationState.length;
        }
    }

    private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        // Entering the horizontal jump machine clears the link type and ends this subscription;
        // after that only OnUpdate checks for finishing.
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_JumpHorizontal))
        {
            AnimationController.Animator.SetCurrentLinkType(eLinkType.None);
            AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
        }

        // Runs for every entered machine, including the one that caused the unsubscribe.
        CheckIsFinished(_event.StateMachine);
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.SwitchToLeftHand:
            case AnimatorEventType.SwitchToTwoHandsFromLeft:
                m_matchBodyPart = AvatarTarget.LeftHand;
                break;
            case AnimatorEventType.SwitchToRightHand:
            case AnimatorEventType.SwitchToTwoHandsFromRight:
                m_matchBodyPart = AvatarTarget.RightHand;
                break;
            case AnimatorEventType.SwitchToLeftFoot:
                m_matchBodyPart = AvatarTarget.LeftFoot;
                break;
            case AnimatorEventType.SwitchToRightFoot:
                m_matchBodyPart = AvatarTarget.RightFoot;
                break;
            case AnimatorEventType.MatchStart:
                // The body part transform is looked up when matching is requested.
                m_matchTransform = AnimationController.Agent.transform.FindChildRecursive(m_matchBodyPart.ToString());
                m_askMatch = true;
                TryStartMatching();
                if (AnimationController.gameObject == LogicMain.Player)
                    PlayerHelper.Entity.SetLastFallHeight(Height);
                break;
            case AnimatorEventType.MatchEnd:
                // Unlike the drop state, MatchEnd completes the jump without needing MatchStart
                // first.
                m_jumpCompleted = true;
                break;
            case AnimatorEventType.PinEnd:
                // Pin end has no effect in this state.
                break;
            case AnimatorEventType.TaskEnd:
                if (m_jumpCompleted)
                    IsFinished |= CompleteOnTaskEndEvent;
                break;
            default:
                break;
        }

        return false;
    }
}
