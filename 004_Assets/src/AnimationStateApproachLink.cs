/*
 * Animation state that brings a character to the start of an off-mesh link, facing the link's
 * orientation. OnEnter stops the agent and hands motion to the animator. If the character faces
 * more than TurnMinAngle away, it first plays a turn animation and waits for its TurnEnd event
 * before sliding. OnUpdate then damps position and facing toward the target until both are within
 * the controller's margins, which finishes the state. The state cannot be cancelled, and it
 * unregisters from animator events only on dispose.
 */
using System;
using Assets.Scripts.Animation;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Entities;

public class AnimationStateApproachLink : AnimationStateBase, IAnimatorEventListener
{
    private Vector3 m_TargetPosition;

    /// <summary>
    /// Face vector to correct orientation at entering link.
    /// </summary>
    private Quaternion m_TargetOrientation;
    private Vector3 m_faceDirection = Vector3.zero;

    private bool m_UpdateRotation = true;
    private bool m_UpdateTranslation = true;

    public static float TurnMinAngle = 90f;

    /// <summary>
    /// See <see cref="AnimationController.CorrectPosition"/> and <see cref="AnimationController.FaceDirection"/>
    /// </summary>
    public static float SlideDamping = 0.05f;

    private bool m_waitForTurn;
    private NpcTurnDirection m_turnDirection;
    private float m_turnCorrectionAngle;

    public AnimationStateApproachLink(AnimationController _animationController,
        Vector3 _targetPosition, Quaternion _targetOrientation) :
        base(AnimationStateType.ApproachLink, _animationController)
    {
        this.m_TargetPosition = _targetPosition;
        this.m_TargetOrientation = _targetOrientation;
    }

    public AnimationStateApproachLink(AnimationController _animationController, OffMeshLinkEntity _link) :
        base(AnimationStateType.ApproachLink, _animationController)
    {
        this.m_TargetPosition = _link.StartPosition;
        this.m_TargetOrientation = _link.Rotation;
    }

    public override void OnDrawGizmos()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();

        AnimationController.Agent.Stop();

        AnimationController.ApplyRootMotion = true;
        // With the agent's position and rotation updates off, the agent does not write the
        // transform while this state positions the character.
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        this.m_faceDirection = this.m_TargetOrientation * Vector3.forward;

        this.AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
        // Perform a sharp turn to make sure that each link leave animation is correct.
        var _Angle = Vector3.Angle(m_faceDirection, AnimationController.transform.forward) *
                     Mathf.Sign(Vector3.Dot(m_faceDirection, AnimationController.transform.right));
        // The sign comes from the dot product with the character's right vector, so the angle is
        // positive when the link faces to the right. Vector3.Angle alone only yields 0 to 180
        // degrees.
        if (Mathf.Abs(_Angle) > TurnMinAngle)
        {
            var _currentSpeed = AnimationController.Animator.GetCurrentSpeed();
            // The current speed is capped at 0.4 before the turn; lower speeds are kept as they
            // are.
            var _clampedSpeed = Mathf.Min(_currentSpeed, 0.4f);
            AnimationController.Animator.SetCurrentSpeed(_clampedSpeed);

            this.m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0.0f, _Angle);
            // Each turn direction stands for a fixed angle. The part of the measured angle that
            // the turn does not cover is stored here and applied by OnUpdate while waiting.
            this.m_turnCorrectionAngle = _Angle - AnimationHelper.NpcTurnDirectionToAngle(this.m_turnDirection);
            AnimationController.Animator.SetCurrentNpcTurnDirection(this.m_turnDirection);
            AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            this.m_waitForTurn = true;
        }
        else
        {
            // No turn is needed, so sliding starts right away.
            StartApproachLink();
        }
    }

    public void StartApproachLink()
    {
        // Start link movement, from now on we apply the movement!
        AnimationController.ApplyRootMotion = false;
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
    }

    public override void OnDispose()
    {
        base.OnDispose();
        // The listener stays registered until dispose, not until OnExit.
        this.AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
    }

    public override void OnUpdate()
    {
        if (IsFinished)
            return;

        if (this.m_waitForTurn)
        {
            // Each frame the correction is damped toward zero. The amount removed this frame is
            // applied as extra yaw, so the rest of the turn is spread over several frames.
            var _correctedAngle = Damping.Damp(this.m_turnCorrectionAngle, 0f, _damping: 0.2f, _speed: 1.0f);
            this.AnimationController.NextRotation = Quaternion.Euler(0f, this.m_turnCorrectionAngle - _correctedAngle, 0f) * this.AnimationController.NextRotation;
            this.m_turnCorrectionAngle = _correctedAngle;
            return;
        }

        if (m_UpdateRotation || m_UpdateTranslation)
        {
            if (m_UpdateTranslation)
            {
                AnimationController.CorrectPosition(m_TargetPosition, SlideDamping);
                // Once the position is within TranslateMargin, this flag drops and is never
                // re-checked, so later drift is not corrected.
                m_UpdateTranslation = (m_TargetPosition - AnimationController.NextPosition).magnitude > AnimationController.TranslateMargin;
            }

            if (m_UpdateRotation)
            {
                AnimationController.FaceDirection(m_TargetOrientation * Vector3.forward, SlideDamping);
                m_UpdateRotation = Quaternion.Angle(AnimationController.NextRotation, m_TargetOrientation) > AnimationController.RotationMargin;
            }
        }

        // The state finishes only after both the slide and the rotation have settled. While a turn
        // is pending, the early return keeps it from finishing.
        IsFinished = !m_UpdateRotation && !m_UpdateTranslation;
    }

    public override bool CanCancel()
    {
        return false;
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.TurnEnd:
                {
                    if (this.m_waitForTurn)
                    {
                        StartApproachLink();
                    }
                    // A TurnEnd event with no pending turn changes nothing. The method always
                    // returns false.
                    this.m_waitForTurn = false;
                    break;
                }
            default:
                {
                    break;
                }
        }
        return false;
    }
}
