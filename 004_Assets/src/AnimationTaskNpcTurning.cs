/*
 * Turns an NPC in place until it faces either a target position or a fixed yaw angle. The
 * constructor fixes the target rotation once and takes the angle tolerance from the accuracy
 * setting. OnEnter measures the signed angle to the target and then either finishes at once,
 * starts an animated turn, or falls back to idle. While the turn animation plays, OnUpdate eases
 * out the leftover correction angle; once the animator's TurnEnd event clears m_turning, OnUpdate
 * rotates straight toward the target until it is within tolerance. OnDispose removes the event
 * listener added by the constructor and restores the agent speed saved in OnEnter.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// This animation task provides the turning animations of an NPC.<br/>
/// </summary>
public class AnimationTaskNpcTurning : AnimationTaskBase, IAnimatorEventListener
{
    /// <summary>
    /// Defines the type of this task.
    /// </summary>
    public const AnimationTaskType sTaskType = AnimationTaskType.NpcTurning;
    /// //////////////////////////////////////////////////
    // STATIC SHARED PART

    /// <summary>
    /// Properties and Factory for this task.
    /// </summary>
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters(),
    };

    /// <inheritdoc />
    public override AnimationTaskType TaskType { get { return AnimationTaskType.NpcTurning; } }

    /// <summary>
    /// Parameters get/set for parameters that allow on updating
    /// </summary>
    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    // END OF STATIC SHARED PART
    /// //////////////////////////////////////////////////
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.NpcTurning)
        {
        }
        public float TargetAngle { get; set; }
        public IPositionProvider TargetProvider { get; set; }
        public TurnAccuracy TurnAccuracy { get; set; }
    }

    public enum TurnAccuracy
    {
        High,
        Low,
    }

    private NpcTurnDirection m_turnDirection;
    private bool m_turning;
    /// <summary>
    /// The part of the turn that the chosen turn animation does not cover, applied by hand in
    /// OnUpdate; for example, if the chosen direction stands for 90 degrees, a 100-degree turn
    /// leaves 10.
    /// </summary>
    private float m_turnCorrectionAngle;
    private Quaternion m_targetRotation;
    private readonly float m_maxAngle;
    private readonly TurnAccuracy m_turnAccuracy;
    private float m_lastAgentSpeed;

    /// <summary>
    /// Indexed by the TurnAccuracy value, so its order must match the enum: High (0) allows 2.5
    /// degrees and Low (1) allows 15 degrees.
    /// </summary>
    public static readonly float[] MaxFacingAngle = new float[] { 2.5f, 15.0f };

    /// <summary>
    /// Constructs a new <see cref="AnimationTaskNpcTurning"/> object.
    /// </summary>
    public AnimationTaskNpcTurning()
        : this(ParametersTemplate)
    {
    }

    /// <summary>
    /// Constructs a new <see cref="AnimationTaskNpcTurning"/> objects using the given parameters.
    /// </summary>
    /// <param name="_parameters">Viable parameters for this task.</param>
    public AnimationTaskNpcTurning(Parameters _parameters)
        : base(_parameters)
    {
        if (_parameters.TargetProvider != null)
        {
            Vector3 targetVector = _parameters.TargetProvider.Position - AnimationController.transform.position;
            // Zeroing the height keeps the look rotation a pure yaw, even when the target sits
            // higher or lower than the NPC.
            targetVector.y = 0.0f;
            targetVector.Normalize();
            m_targetRotation = Quaternion.LookRotation(targetVector, Vector3.up);
        }
        else
        {
            // Used only when there is no position provider; the angle is a yaw in degrees around
            // world up.
            m_targetRotation = Quaternion.Euler(0.0f, _parameters.TargetAngle, 0.0f);
        }
        m_turnAccuracy = _parameters.TurnAccuracy;
        m_maxAngle = MaxFacingAngle[(int)m_turnAccuracy];

        // Without this registration the TurnEnd event never reaches OnAnimatorEvent, and m_turning
        // would stay set.
        AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
    }

    /// <inheritdoc />
    public override void OnEnter()
    {
        base.OnEnter();
        // Saved so that OnDispose can restore it after the zero speed set below.
        m_lastAgentSpeed = AnimationController.Agent.speed;
        // Vector3.Angle is unsigned (0 to 180), so the sign comes from the target direction dotted
        // with the current right vector. For example, facing +z with the target at +x gives 90 and
        // a dot of 1, so the result is +90.
        var turnAngle = Vector3.Angle(m_targetRotation * Vector3.forward, AnimationController.NextRotation * Vector3.forward) * Mathf.Sign(Vector3.Dot( m_targetRotation * Vector3.forward, AnimationController.NextRotation * Vector3.right));
        if (Mathf.Abs(turnAngle) <= m_maxAngle)
        {
            IsFinished = true;
            return;
        }
        
        // Root motion moves the character while the agent only follows its position; the zero
        // speed keeps the agent from pushing it anywhere.
        AnimationController.Agent.updatePosition = true;
        AnimationController.Agent.updateRotation = false;
        AnimationController.ApplyRootMotion = true;
        AnimationController.Agent.speed = 0.0f;

        m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0.0f, turnAngle);
        m_turnCorrectionAngle = turnAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
        // With no matching turn animation, the NPC goes idle and the else branch of OnUpdate
        // rotates it directly.
        if (m_turnDirection != NpcTurnDirection.Invalid)
        {
            AnimationController.Animator.SetCurrentIdleType(IdleType.Neutral);
            AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
            m_turning = true;
        }
        else
        {
            AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
            m_turning = false;
        }
    }

    /// <inheritdoc />
    public override void OnUpdate()
    {
        base.OnUpdate();

        if (m_turning)
        {
            // Each frame the correction is damped toward zero, and the difference is applied as
            // yaw, so the frame steps add up to the full correction angle.
            float nextTurnCorrectionAngle = Damping.Damp(m_turnCorrectionAngle, 0.0f, 0.2f, 1f);
            AnimationController.NextRotation = Quaternion.Euler(0.0f, m_turnCorrectionAngle - nextTurnCorrectionAngle, 0.0f) * AnimationController.NextRotation;
            m_turnCorrectionAngle = nextTurnCorrectionAngle;
        }
        else
        {
            // Runs after the turn animation has ended, or when none was chosen, and keeps rotating
            // until the angle is within m_maxAngle.
            AnimationController.FaceDirection(m_targetRotation * Vector3.forward, 0.1f);

            var turnAngle = Vector3.Angle(m_targetRotation * Vector3.forward, AnimationController.NextRotation * Vector3.forward) * Mathf.Sign(Vector3.Dot(m_targetRotation * Vector3.forward, AnimationController.NextRotation * Vector3.right));
            if (Mathf.Abs(turnAngle) <= m_maxAngle)
            {
                IsFinished = true;
            }
        }
    }

    public override void OnDispose()
    {
        base.OnDispose();
        AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
        AnimationController.Agent.speed = m_lastAgentSpeed;
    }

    public override bool CanCancel()
    {
        return true;
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.TurnEnd:
            {
                // The movement state is switched to Idle only while a turn is still running, so a
                // repeated TurnEnd event changes nothing.
                if (m_turning)
                {
                    AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
                }
                m_turning = false;
                break;
            }
        }
        return false;
    }
}
