/*
 * Drives a downward drop from a start point to a lower end point by feeding link, distance and
 * movement parameters into the animator and then letting animator events steer the rest. OnEnter
 * either starts the drop at once or, when the character faces far away from the drop direction,
 * first plays a turn, and the TurnEnd event then calls StartJump. A MatchStart event pins the
 * chosen body part onto the landing point with MatchTarget and may slow the animator so the clip
 * lasts about as long as the computed fall. The jump counts as complete on MatchEnd, on PinEnd or
 * after a timeout, and the state finishes once the base layer has left the jump-down state
 * machine.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor.Messenger;
using SolraDor.Utils.Extensions;


public class AnimationStateJumpDown : AnimationStateBase, IAnimation, IParkourAnimation, IAnimatorEventListener
{
    /// <summary>
    /// Read by the TaskEnd handler: when true, a TaskEnd after completion finishes the state.
    /// </summary>
    public static bool CompleteOnTaskEndEvent = true;
    private Vector3 m_startPosition;
    private Vector3 m_endPosition;
    private Vector3 m_faceDirection;
    /// <summary>
    /// Movement state sent when the jump starts and at the timeout; parkour input rewrites it.
    /// </summary>
    private MovementState m_nextMovementState = MovementState.Movement;
    private float m_fallDuration;
    private Transform m_matchTransform;
    /// <summary>
    /// Body part that MatchTarget aims at the landing point; animator switch events change it
    /// before MatchStart.
    /// </summary>
    private AvatarTarget m_matchBodyPart = AvatarTarget.LeftHand;
    private bool m_jumpCompleted;
    private bool m_jumpStarted;
    /// <summary>
    /// Time after which OnUpdate treats the jump as complete. StartJump sets a three-second
    /// fallback, and TryStartMatching replaces it with the end of the match window.
    /// </summary>
    private float m_completeJumpTime;
    private float m_jumpStartTime;
    private bool m_askMatch;
    public static float MatchYOffset = 0.2f;

    /// <summary>
    /// True from a turn started in OnEnter until the TurnEnd event. While it is set, OnUpdate only
    /// applies turn correction, and input is stored but not sent to the animator.
    /// </summary>
    private bool m_waitForTurn = false;
    private NpcTurnDirection m_turnDirection;
    /// <summary>
    /// Part of the required turn left over after the animator turn's nominal angle; OnUpdate adds
    /// it by hand.
    /// </summary>
    private float m_turnCorrectionAngle;

    /// <summary>
    /// Full position weight on all three axes and zero rotation weight, so matching moves the body
    /// part but leaves its orientation alone.
    /// </summary>
    private static MatchTargetWeightMask s_weightMask = new MatchTargetWeightMask(Vector3.one, 0f);

    /// <summary>
    /// Turn threshold in degrees; at 90, only a drop that lies behind the character's side triggers
    /// a turn first.
    /// </summary>
    public static float TurnMinAngle = 90f;

    public Vector3 Destination
    {
        get { return m_endPosition; }
    }

    /// <summary>
    /// Start height minus end height, so positive for a drop; e.g. a start at 5 and an end at 1
    /// give 4.
    /// </summary>
    public float Height
    {
        get { return (m_startPosition - m_endPosition).y; }
    }

    public float LandTime
    {
        get { return m_completeJumpTime; }
    }

    public float StartTime
    {
        get { return m_jumpStartTime; }
    }

    public AnimationStateJumpDown(AnimationController _animationController, Vector3 _startPosition, Vector3 _endPosition)
        : base(AnimationStateType.JumpDown, _animationController)
    {
        m_startPosition = _startPosition;
        m_endPosition = _endPosition;
        // Horizontal unit direction of the drop; a drop straight down leaves a zero vector after
        // Normalize.
        m_faceDirection = m_endPosition - m_startPosition;
        m_faceDirection.y = 0;
        m_faceDirection.Normalize();

        // Both listeners are added here in the constructor and removed only in OnDispose.
        if (this.GetHandlesParkourInputEvents())
        {
            Messenger.Instance.AddListener<ParcourInputEvent>(OnParcourInputEvent);
        }

        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;
        AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
    }

    public void OnParcourInputEvent(ParcourInputEvent _event)
    {
        // Input whose direction is valid relative to the drop direction gives state 1, otherwise
        // 0.
        m_nextMovementState = (MovementState)(ParcourHelper.ComputeRelativeDirection(_event.Direction, m_faceDirection) == eDirection.Invalid ? 0 : 1);

        // During the turn only the stored value changes; StartJump sends it later.
        if (!m_waitForTurn)
            AnimationController.Animator.SetCurrentMovementState(m_nextMovementState);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        AnimationController.ApplyRootMotion = true;

        // Root motion moves the character, so the nav agent stops driving position and rotation
        // and drops its path.
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.Agent.ResetPath();



        // Signed yaw from the current forward to the drop direction, positive when the drop lies
        // to the right; e.g. a drop 120 degrees to the right gives +120, which exceeds
        // TurnMinAngle and starts a turn.
        float angle = Vector3.Angle(m_faceDirection, AnimationController.transform.forward) * Mathf.Sign(Vector3.Dot(m_faceDirection, AnimationController.transform.right));

        if (Mathf.Abs(angle) > TurnMinAngle)
        {

            float currentSpeed = AnimationController.Animator.GetCurrentSpeed();
            // Speed is capped at 0.4 for the turn; e.g. 1.0 becomes 0.4, while 0.2 stays 0.2.
            float reducedSpeed = Mathf.Min(currentSpeed, 0.4f); 
            AnimationController.Animator.SetCurrentSpeed(reducedSpeed);

            m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0, angle);
            // The animator turn covers a fixed angle for the chosen direction; the rest is kept
            // for OnUpdate to add.
            m_turnCorrectionAngle = angle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
            AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);

            AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            
            m_waitForTurn = true;
        }
        else//Jump Normal
        {
            StartJump();
        }


    }

    private void StartJump()
    {
        Vector3 offset = m_endPosition - m_startPosition;
        offset.y = 0;
        float height = m_startPosition.y - m_endPosition.y;
        // The animator gets the drop's full 3D length, its vertical drop and its horizontal
        // distance.
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Fall);
        AnimationController.Animator.SetCurrentLinkLength((m_startPosition - m_endPosition).magnitude);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);
        AnimationController.Animator.SetCurrentJumpDistanceY(height);
        AnimationController.Animator.SetCurrentJumpDistanceZ(offset.magnitude);
        AnimationController.Animator.SetCurrentMovementState(m_nextMovementState);
        // Free distance ahead of the landing point, checked up to 2 units, is sent as the edge
        // distance; TryStartMatching sends it again once matching begins.
        float clearDistanceForward = ParcourHelper.ClearDistanceForward(m_endPosition, m_faceDirection, 2f, -1);
        AnimationController.Animator.SetCurrentEdgeDistanceZ(clearDistanceForward);

        // Square root of the height over 9.8; e.g. a 4.9 drop gives about 0.71 seconds.
        // TryStartMatching slows the animator only when this exceeds 0.5, which means drops above
        // 2.45.
        m_fallDuration = Mathf.Sqrt(Mathf.Abs((height) / -9.8f));
        // Fallback completion three seconds out, in case no match or pin event ends the jump.
        m_completeJumpTime = LogicMain.CurrentTime + 3f;
        m_jumpStartTime = LogicMain.CurrentTime;

        m_waitForTurn = false;
    }


    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        AnimationController.Animator.SetCurrentLinkType(eLinkType.None);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
        AnimationController.Animator.speed = 1.0f;
        // The agent did not follow root motion during the state, so it is warped to where the
        // character ended up.
        AnimationController.Agent.Warp(AnimationController.NextPosition);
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
    /// Finishes only after the jump is complete and when neither the given state machine nor any of
    /// its parents is the jump-down machine; a null machine counts as outside it.
    /// </summary>
    public void CheckIsFinished(AnimatorStateMachineStatic.StateMachine _stateMachine)
    {
        if (!m_jumpCompleted)
            return;

        for (; _stateMachine != null; _stateMachine = _stateMachine.ParentStateMachine)
        {
            if (_stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_JumpDown))
                return;
        }

        IsFinished = true;
    }

    public override void OnUpdate()
    {
     if(m_waitForTurn)
     {
         // Each frame the damped value becomes the new remainder, and the part taken off is added
         // as yaw on NextRotation, so the leftover angle is fed in gradually during the turn.
         float angle = Damping.Damp(m_turnCorrectionAngle, 0f, 0.2f, 1f);
         AnimationController.NextRotation = Quaternion.Euler(0, m_turnCorrectionAngle - angle, 0) * AnimationController.NextRotation;
         m_turnCorrectionAngle = angle;

         return;
     }
      
      // Timeout path: when no match or pin event completed the jump in time, it is completed here
      // at normal speed with the pending movement state.
      if (LogicMain.CurrentTime > m_completeJumpTime && !m_jumpCompleted)
      {
          AnimationController.Animator.speed = 1.0f;
          AnimationController.Animator.SetCurrentMovementState(m_nextMovementState);
          CompleteJump();
      }

      CheckIsFinished();

      if (IsFinished)
          return;

      // Keeps turning toward the drop direction every frame until the state finishes.
      AnimationController.FaceDirection(m_faceDirection, 0.1f);

      // Matching is retried each frame until match data becomes available.
      if (m_askMatch)
      {
          TryStartMatching();
      }
        
    }

    public override bool CanCancel()
    {
        return false;
    }

    /// <summary>
    /// Lets the state finish as soon as a new state machine is entered, without waiting for the
    /// next update.
    /// </summary>
    private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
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
                // The link type is cleared once the drop animation reaches its match window;
                // matching starts now or on a later update.
                AnimationController.Animator.SetCurrentLinkType(eLinkType.None); 
                m_askMatch = true;
                m_jumpStarted = true;
                TryStartMatching();
                // Only the player records the fall height.
                if (AnimationController.gameObject == LogicMain.Player)
                    PlayerHelper.Entity.SetLastFallHeight(Height);
                break;
            case AnimatorEventType.MatchEnd:
                // Match end and pin end complete the jump only after MatchStart has been seen, and
                // they restore normal animator speed.
                if (m_jumpStarted)
                {
                    AnimationController.Animator.speed = 1.0f;
                    if (!m_jumpCompleted)
                    {
                        CompleteJump();
                    }
                }
                break;
            case AnimatorEventType.PinEnd:
                if (m_jumpStarted)
                {
                    AnimationController.Animator.speed = 1.0f;
                    if (!m_jumpCompleted)
                    {
                        CompleteJump();
                    }
                }
                break;
            case AnimatorEventType.TaskEnd:
                if (m_jumpCompleted)
                    IsFinished |= CompleteOnTaskEndEvent;
                break;
            case AnimatorEventType.TurnEnd:
                // Starts the drop after a turn begun in OnEnter; a TurnEnd at any other time only
                // clears the wait.
                if(m_waitForTurn)
                {
                    StartJump();
                }
                m_waitForTurn = false;
                break;
            default:
                break;
        }
        // Returns false for every event type.
        return false;
    }

    private void CompleteJump()
    {
        m_jumpCompleted = true;
    }

    private void TryStartMatching()
    {
        float start, end;
        // start and end are normalized times of the match window within the current base-layer
        // clip.
        bool matchTargetDataFound = AnimationHelper.GetMatchTargetData(AnimationController, out start, out end);
        var currentAnimationState = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
        if (matchTargetDataFound)
        {
            // Completion time is the clip time left until the window ends; e.g. end 0.8,
            // normalized time 0.3 and a 2-second clip give 1 second.
            m_completeJumpTime = LogicMain.CurrentTime + (end - currentAnimationState.normalizedTime) * currentAnimationState.length;


            m_matchTransform = AnimationController.Agent.transform.FindChildRecursive(m_matchBodyPart.ToString());

            // The landing target sits MatchYOffset above the end position.
            AnimationController.Animator.MatchTarget(m_endPosition + Vector3.up * MatchYOffset, Quaternion.identity, m_matchBodyPart, s_weightMask, start, end);
            if (m_fallDuration > 0.5f)
                AnimationController.Animator.speed = Mathf.Min(AnimationController.Animator.speed, (end - start) * currentAnimationState.length / m_fallDuration);

            m_askMatch = false;

            float clearDistanceForward = ParcourHelper.ClearDistanceForward(m_endPosition, m_faceDirection, 2f, -1);
            AnimationController.Animator.SetCurrentEdgeDistanceZ(clearDistanceForward);
        }
    }
}
