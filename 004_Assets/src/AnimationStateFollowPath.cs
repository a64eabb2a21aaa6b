/*
 * Moves a character along its navigation agent's path by setting animator parameters and root
 * motion, instead of letting the agent move the transform. Each OnUpdate works out a stopping
 * distance, a target speed slowed by sharp angles and low inertia, an avoidance nudge and a
 * facing. It then chooses between moving, a turn animation, idling and turning to a requested
 * direction. A turn stores a turn direction plus a leftover correction angle that is folded into
 * the rotation gradually. The TurnEnd animator event ends the turn and starts a 0.3 s cooldown.
 * The state finishes once arrived and facing its target, or on an off-mesh link.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Motion;
using UnityEngine;

public class AnimationStateFollowPath : AnimationStateBase, IAnimatorEventListener
{
    /// <summary>
    /// Used as the facing target after arrival, and only when EnableFacing is set.
    /// </summary>
    public Vector3 FacingDirection;

    public AnimationStateFollowPath(AnimationController _animationController, bool _accelerate, bool _resetMovementState, float _stoppingDistanceSq)
        : base(AnimationStateType.FollowPath, _animationController) {
        // Inertia runs from 0 to 1. At 0 the target speed is halved and position correction is
        // strongest. Starting at 1 skips that acceleration.
        m_inertia = _accelerate ? 0f : 1f;
        StoppingDistanceSq = _stoppingDistanceSq;
        ResetMovementState = _resetMovementState;
        AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
    }

    public static float FaceDirectionDamping = 0.15f;
    public static float TurnAroundMinSpeed = 0.5f;
    public static float TurnAroundMinAngle = 110f;
    public static float SpeedAtMaxTurnAngle = 0.2f;
    public static float TurnAngleForMaxSlow = 90f;
    public static float SmallTurnMaxSpeed = 0.5f;
    public static float SmallTurnMinAngle = 90f;
    public static float IdleTurnMinAngle = 90f;
    public static float FacingTurnMinAngle = 15f;
    public static float SpeedAtNavMeshEdge = 1f;
    public static float NavMeshEdgeDistance = 1.2f;
    public const float FacingDamping = 0.2f;
    public const float MaxFacingAngle = 5f;
    public const float WalkStoppingDistance = 0.25f;
    public const float RunStoppingDistance = 0.75f;
    public const float Acceleration = 250f;
    public const float AngularSpeed = 1440f;
    private float m_inertia;
    private NpcTurnDirection m_turnDirection = NpcTurnDirection.Invalid;
    private bool m_turning;
    private float m_turningMinTime;
    /// <summary>
    /// The part of the path angle that the turn clip's fixed angle does not cover. It is damped
    /// toward zero while the turn plays.
    /// </summary>
    private float m_turnCorrectionAngle;
    /// <summary>
    /// Latches true once the character is within the stopping distance.
    /// </summary>
    private bool m_arrived;
    /// <summary>
    /// Scales the avoidance nudge. It is set to zero for the player character.
    /// </summary>
    private float m_avoidanceCorrectionFactor = 1f;

    public bool EnableFacing { get; set; }
    public float StoppingDistanceSq { get; set; }
    public bool ResetMovementState { get; set; }

    public override void OnEnter() {
        base.OnEnter();

        if (AnimationController.CrouchValue.Scalar > 0) {
            AnimationController.Animator.SetCurrentIdleType(IdleType.LowProfile);
        }

        AnimationController.Agent.acceleration = Acceleration;
        AnimationController.Agent.angularSpeed = AngularSpeed;
        AnimationController.Agent.autoBraking = true;
        AnimationController.Agent.autoTraverseOffMeshLink = false;
        // The agent only plans. Position and rotation come from root motion through NextPosition
        // and NextRotation.
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.ApplyRootMotion = true;

        if (AnimationController.EntityId.Entity.Type == Assets.Scripts.Mission.Logic.Entities.EntityTypes.EType.PlayerCharacter) {
            m_avoidanceCorrectionFactor = 0;
        }

        bool isIdle = AnimationController.Animator.GetCurrentMovementState() == MovementState.Idle;
        m_turning = false;
        m_arrived = false;

        if (isIdle && AnimationController.Agent.hasPath && AnimationController.CrouchValue.Scalar <= 0) {
            Quaternion pathRotation = Quaternion.LookRotation(AnimationController.Agent.steeringTarget - AnimationController.Agent.nextPosition);
            // Signed yaw from the facing to the path direction, positive when the path lies to the
            // facing's right. Example: a steering target 120° to the right gives 120, which is
            // above IdleTurnMinAngle, so a turn starts from idle.
            float pathDeltaAngle = Vector3.Angle(pathRotation * Vector3.forward, AnimationController.NextRotation * Vector3.forward) *
                Mathf.Sign(Vector3.Dot(pathRotation * Vector3.forward, AnimationController.NextRotation * Vector3.right));

            if (Mathf.Abs(pathDeltaAngle) > IdleTurnMinAngle && !m_turning && LogicMain.CurrentTime > m_turningMinTime) {
                m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0f, pathDeltaAngle);
                // The turn clip covers a fixed angle. The remainder is kept so that OnUpdate can
                // add it gradually.
                m_turnCorrectionAngle = pathDeltaAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);

                AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
                AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
                m_turning = true;
            }
        }
    }

    public override void OnDispose() {
        base.OnDispose();
        AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
    }

    public bool OnAnimatorEvent(AnimatorEvent _event) {
        switch (_event.Type) {
            case AnimatorEventType.TurnEnd:
                if (m_turning) {
                    // Arriving during a turn ends in idle instead of movement.
                    AnimationController.Animator.SetCurrentMovementState(m_arrived ? MovementState.Idle : MovementState.Movement);
                }

                m_turningMinTime = LogicMain.CurrentTime + 0.3f; // Prevent retrigger if the animation didn't really start.
                m_turning = false;
                break;
        }

        return false;
    }

    public override void OnUpdate() {
        Vector3 pathDelta = AnimationController.Agent.pathEndPosition - AnimationController.NextPosition;
        float distance = pathDelta.magnitude;

        NavMeshAgent agent = AnimationController.Agent;
        // The stopping distance runs from 0.25 at no-move speed to 0.75 at run speed, and Lerp
        // clamps its factor. Example: an agent speed halfway between the two gives 0.5.
        float minDistance = Mathf.Lerp(WalkStoppingDistance, RunStoppingDistance, (AnimationController.Agent.speed - AnimationController.CalculateSpeed(AcierProtocol.EMovementSpeed.NoMove)) / (AnimationController.CalculateSpeed(AcierProtocol.EMovementSpeed.Run) - AnimationController.CalculateSpeed(AcierProtocol.EMovementSpeed.NoMove)));
        // Capped by the requested distance. StoppingDistanceSq 0.09 gives 0.3, so 0.3 wins over
        // 0.5.
        minDistance = Mathf.Min(Mathf.Sqrt(StoppingDistanceSq), minDistance);
        AnimationController.Agent.stoppingDistance = minDistance;
        // Once arrived, the flag stays set for the rest of this state.
        m_arrived = m_arrived || distance <= minDistance;

        // The difference the agent's avoidance makes to its planned velocity. It is used below to
        // nudge the position.
        Vector3 avoidanceCorrection = agent.velocity - agent.desiredVelocity;
        float avoidanceCorrectionDelta = avoidanceCorrection.magnitude;

        // While travelling, the character faces the steering target. After arrival it faces
        // FacingDirection if that is enabled, otherwise its current rotation, which makes the
        // angle below zero.
        Quaternion pathRotation = (AnimationController.Agent.hasPath && !m_arrived) ? 
            Quaternion.LookRotation(agent.steeringTarget - agent.nextPosition) :
            (EnableFacing ? Quaternion.LookRotation(FacingDirection) : AnimationController.NextRotation);

        float speed = AnimationController.Animator.GetCurrentSpeed();
        float pathDeltaAngle = Vector3.Angle(pathRotation * Vector3.forward, AnimationController.NextRotation * Vector3.forward) *
            Mathf.Sign(Vector3.Dot(pathRotation * Vector3.forward, AnimationController.NextRotation * Vector3.right));

        // The player probes the free space ahead up to 2 units. Other characters use
        // NavMeshEdgeDistance, which makes the edge factor below equal 1.
        float clearDistance = AnimationController.gameObject == LogicMain.Player ? ParcourHelper.ClearDistanceForward(agent.nextPosition, AnimationController.NextRotation * Vector3.forward, 2f) : NavMeshEdgeDistance;

        float targetSpeed = AnimationController.GetSpeed(agent.velocity);
        // Slows the speed for sharper angles: 0° keeps 1, 45° gives 0.6, and 90° or more gives
        // 0.2. The cap is not applied while a turn plays.
        float maxTurnSlowFactor = Mathf.Lerp(1f, SpeedAtMaxTurnAngle, m_turning ? 0f : Mathf.Clamp01(Mathf.Abs(pathDeltaAngle) / TurnAngleForMaxSlow));
        // Near a navmesh edge the cap moves toward SpeedAtNavMeshEdge. With its default of 1, this
        // cap stays at 1.
        maxTurnSlowFactor = Mathf.Min(maxTurnSlowFactor, Mathf.Lerp(SpeedAtNavMeshEdge, 1f, clearDistance / NavMeshEdgeDistance));
        // Low inertia halves the speed. Example: a target of 1 at inertia 0 gives 0.5, which is
        // under a 45° cap of 0.6.
        targetSpeed = Mathf.Min(Mathf.Lerp(targetSpeed / 2f, targetSpeed, m_inertia), maxTurnSlowFactor);

        float speedDamping = AnimationController.CrouchValue.Scalar > 0 ? 0.5f : 0.1f;
        float newSpeed = AnimationController.Damping(speed, targetSpeed, speedDamping);

        AnimationController.Animator.SetCurrentSpeed(newSpeed);

        // Small corrections are ignored. The value is positive only when exp(-0.25·d) < 0.8, that
        // is, when d is above about 0.89. Example: d = 4 gives (1-0.37-0.2)/0.8 ≈ 0.54.
        float avoidanceAcceptableSpeed = (1 - Mathf.Exp(-avoidanceCorrectionDelta * WalkStoppingDistance) - FacingDamping) / (1f - FacingDamping);
        avoidanceAcceptableSpeed *= m_avoidanceCorrectionFactor;

        if (avoidanceAcceptableSpeed > 0) {
            // Multiplying by the frame time makes the nudge a rate per second.
            AnimationController.NextPosition += avoidanceCorrection * avoidanceAcceptableSpeed * LogicMain.FrameTime;
        }

        // The correction strength falls from 0.5 at zero inertia to 0.025 at full inertia.
        AnimationController.CorrectPosition(Mathf.Lerp(0.5f, 0.025f, m_inertia));

        // Moving branch. It is taken while a path remains, the character has not arrived, and the
        // agent is not on an off-mesh link.
        if (AnimationController.Agent.hasPath && !m_arrived && !AnimationController.Agent.isOnOffMeshLink) {
            float bankLeftRight = AnimationController.Animator.GetCurrentBankLeftRight();
            float navMeshBankLeftRight = AnimationController.GetBankAmount(AnimationController.Agent);

            // Bank is damped toward the agent's bank amount, reusing the 0.25 constant as the
            // damping value.
            AnimationController.Animator.SetCurrentBankLeftRight(AnimationController.Damping(bankLeftRight, navMeshBankLeftRight, WalkStoppingDistance));

            if (!m_turning) {
                AnimationController.FaceDirection(pathRotation * Vector3.forward, FaceDirectionDamping);
            } else {
                // Folds the turn remainder in gradually. Each frame, the step from the old damped
                // angle to the new one is applied as yaw.
                float nextTurnCorrectionAngle = Damping.Damp(m_turnCorrectionAngle, 0.0f, FacingDamping, 1f);
                AnimationController.NextRotation = Quaternion.Euler(0f, m_turnCorrectionAngle - nextTurnCorrectionAngle, 0f) * AnimationController.NextRotation;
                m_turnCorrectionAngle = nextTurnCorrectionAngle;
            }

            // A turn-around needs speed, no crouch and more than 1 unit of clear space. The sign
            // of the angle picks Back or Forward.
            if (Mathf.Abs(pathDeltaAngle) > TurnAroundMinAngle && speed > TurnAroundMinSpeed && !m_turning && LogicMain.CurrentTime > m_turningMinTime &&
                AnimationController.CrouchValue.Scalar <= 0 && clearDistance > 1f) {
                m_turnDirection = pathDeltaAngle < 0f ? NpcTurnDirection.Back : NpcTurnDirection.Forward;
                m_turnCorrectionAngle = pathDeltaAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
                m_turning = true;
            }

            // Skipped when the turn-around above has already started a turn, because m_turning is
            // then set.
            if (Mathf.Abs(pathDeltaAngle) > SmallTurnMinAngle && speed <= SmallTurnMaxSpeed && !m_turning && LogicMain.CurrentTime > m_turningMinTime && AnimationController.CrouchValue.Scalar <= 0) {
                m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0f, pathDeltaAngle);
                m_turnCorrectionAngle = pathDeltaAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
                m_turning = true;
            }

            if (!m_turning) {
                AnimationController.Animator.SetCurrentMovementState(MovementState.Movement);
            } else {
                AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
                AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            }

            // Inertia grows at 5/(1+|angle|/45) per second. From 0 it reaches 1 in 0.2 s on a
            // straight path and in 0.6 s at 90°.
            m_inertia = Mathf.Clamp01(m_inertia + LogicMain.FrameTime / (1f + Mathf.Abs(pathDeltaAngle) / 45f) * 5f);
        } else if (!AnimationController.Agent.isOnOffMeshLink) {
            if (ResetMovementState) {
                AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
            }

            if (EnableFacing) {
                if (!m_turning) {
                    AnimationController.FaceDirection(FacingDirection, FacingDamping);
                } else {
                    float correctionAngle = Damping.Damp(m_turnCorrectionAngle, 0.0f, FacingDamping, 1f);
                    AnimationController.NextRotation = Quaternion.Euler(0f, m_turnCorrectionAngle - correctionAngle, 0f) * AnimationController.NextRotation;
                    m_turnCorrectionAngle = correctionAngle;
                }

                // A turn clip starts above 15°. Smaller differences are left to the FaceDirection
                // damping.
                if (Mathf.Abs(pathDeltaAngle) > FacingTurnMinAngle && !m_turning && AnimationController.CrouchValue.Scalar <= 0) {
                    m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0f, pathDeltaAngle);
                    m_turnCorrectionAngle = pathDeltaAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
                    m_turning = true;
                }

                if (!m_turning) {
                    AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
                } else {
                    AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
                    AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
                }

                // The |= keeps an earlier finish. Facing counts as done once no turn plays and the
                // angle is under 15°.
                IsFinished |= !m_turning && Mathf.Abs(pathDeltaAngle) < FacingTurnMinAngle;
            } else {
                IsFinished = true;
            }
        } else {
            // Reached only on an off-mesh link, where this state ends.
            IsFinished = true;
        }

        if (IsFinished) {
            SetCrouchIdleTypeIfNeeded();
        }
    }

    public override void OnExit(bool _isCanceled) {
        base.OnExit(_isCanceled);

        // Leaving mid-turn sets the movement state, so the animator is not left in Turn.
        if (m_turning) {
            AnimationController.Animator.SetCurrentMovementState(MovementState.Movement);
        }

        if (_isCanceled) {
            SetCrouchIdleTypeIfNeeded();

            if (ResetMovementState) {
                AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
            }
        }
    }

    private void SetCrouchIdleTypeIfNeeded() {
        // The crouch idle is not chosen while IsLeavingCrouch reports true.
        if (AnimationController.CrouchValue.Scalar > 0 && !AnimationController.IsLeavingCrouch()) {
            AnimationController.Animator.SetCurrentIdleType(IdleType.Crouch);
        }
    }
}
