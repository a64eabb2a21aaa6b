/*
 * Drives an entity's leap from its current position into a haystack. The constructor subscribes to
 * state-entered events and registers for animator events. OnEnter works out the fall geometry,
 * then either starts the leap or first plays an NPC turn when the haystack is more than
 * TurnMinAngle off the entity's forward. Animator events move the task along: TurnEnd starts the
 * leap, MatchStart asks for target matching toward a match point, and MatchEnd hands movement from
 * root motion to a scripted fall in OnUpdate. Entering the haystack idle state finishes the task
 * and warps the agent to the haystack center.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.System;
using System;
using SolraDor.Utils;
using UnityEngine;

public class AnimationTaskLeapOfFaith : AnimationTaskBase, IAnimatorEventListener
{
    public const AnimationTaskType sTaskType = AnimationTaskType.LeapOfFaith;

    public override AnimationTaskType TaskType { get { return AnimationTaskType.LeapOfFaith; } }

    /// <summary>
    /// The angle is in degrees. A fall direction further off than this from the entity's forward
    /// needs a turn first.
    /// </summary>
    public static float TurnMinAngle = 90.0f;

    /// <summary>
    /// Distance to the haystack center at which the haystack's jump-in animation is triggered.
    /// </summary>
    public static float HaystackReactionTriggerDistance = 3.0f;
    /// <summary>
    /// Limits the vertical distance sent to the animator and used for the match point.
    /// </summary>
    public static float MaxMatchHeight = 30.0f;
    public static float MinMatchRatio = 0.7f;
    public static float MatchRatioMult = 0.5f;

    public static float FallVelocityDamping = 0.15f;
    /// <summary>
    /// Added to the fall speed each second during the scripted fall. At 0 the speed stays constant.
    /// </summary>
    public static float FallAcceleration = 0.0f;
    public static float MinDampingHeight = 2.0f;
    public static float MaxDampingHeight = 4.0f;

    public static float PerceivedVelocityDamping = 0.05f;
    /// <summary>
    /// Matches all three position axes and gives rotation weight 0, so the identity rotation passed
    /// to MatchTarget is ignored.
    /// </summary>
    private static MatchTargetWeightMask s_weightMask = new MatchTargetWeightMask(new Vector3(1.0f, 1.0f, 1.0f), 0.0f);

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    private Haystack m_haystack;

    private Vector3 m_startPosition;
    private Vector3 m_endPosition;
    private Vector3 m_fallOffset;
    private Vector3 m_fallFacing;
    private float m_fallHeight;
    private float m_fallLength;
    private bool m_haystackReactionPlayed;

    /// <summary>
    /// True from MatchEnd until landing. While it is set, OnUpdate moves the entity itself.
    /// </summary>
    private bool m_fallToHaystack;
    /// <summary>
    /// Replaced at MatchEnd by the magnitude of the perceived velocity.
    /// </summary>
    private float m_fallSpeed = 1.0f;
    private Vector3 m_perceivedVelocity = Vector3.zero;

    private Transform m_hipTransform;
    private Vector3 m_lastHipPosition = Vector3.zero;

    private Vector3 m_matchPoint = Vector3.zero;
    private AvatarTarget m_matchBodyPart = AvatarTarget.Body;
    /// <summary>
    /// Set by MatchStart and kept until GetMatchTargetData succeeds, so matching is retried every
    /// update.
    /// </summary>
    private bool m_askMatch;

    private bool m_waitForTurn;
    private NpcTurnDirection m_turnDirection;
    /// <summary>
    /// The angle still left after the chosen turn animation. OnUpdate damps it down to 0.
    /// </summary>
    private float m_turnCorrectionAngle;

    public AnimationTaskLeapOfFaith() : this(ParametersTemplate)
    {
    }

    public AnimationTaskLeapOfFaith(Parameters _parameters) : base(_parameters)
    {
        m_haystack = _parameters.Haystack;
        // Removed in OnStateEntered once the haystack idle state is entered.
        AnimationController.StateMachine.StateEntered += OnStateEntered;
        // Unregistered in OnDispose.
        AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
    }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    public override void OnEnter()
    {
        base.OnEnter();

        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        // Root motion moves the entity until MatchEnd switches it off.
        AnimationController.ApplyRootMotion = true;

        // Start and end position in world space
        m_startPosition = AnimationController.NextPosition;
        m_endPosition = m_haystack.InteractionLocators.Center.transform.position;

        // Calculate required jump distances
        m_fallOffset = m_endPosition - m_startPosition;
        // Positive when the haystack is below the start.
        m_fallHeight = -m_fallOffset.y;
        m_fallFacing = m_fallOffset;
        m_fallFacing.y = 0.0f;
        m_fallLength = m_fallFacing.magnitude;
        m_fallFacing.Normalize();

        // Calculate match ratio, i.e. as soon as the assigned ratio is reached, the entity will start falling into the hay
        float heightMatchRatio = (m_fallHeight - MaxMatchHeight) / m_fallHeight;
        // Falls of MaxMatchHeight or less give a ratio of 1. For a 40 m fall, (40-30)/40 = 0.25,
        // times 0.5 = 0.125, which gives Lerp(1, 0.7, 0.125) = 0.9625. Because (h-30)/h stays
        // below 1, these defaults keep the ratio above 0.85.
        float matchRatio = Mathf.Lerp(1.0f, MinMatchRatio, Mathf.Clamp01(heightMatchRatio * MatchRatioMult));

        // Set animator data
        AnimationController.Animator.SetCurrentJumpDistanceY(Mathf.Min(m_fallHeight, MaxMatchHeight));
        AnimationController.Animator.SetCurrentJumpDistanceZ(m_fallLength);

        // Set match point
        m_matchPoint = m_startPosition + m_fallFacing * m_fallLength * matchRatio + Vector3.down * Mathf.Min(m_fallHeight, MaxMatchHeight);

        // Trigger turn
        float fallAngle = Vector3.Angle(m_fallFacing, AnimationController.transform.forward) * Mathf.Sign(Vector3.Dot(m_fallFacing, AnimationController.transform.right));

        // fallAngle is signed, positive toward the entity's right. A haystack straight behind
        // gives 180, so a turn is played.
        if (Mathf.Abs(fallAngle) > TurnMinAngle)
        {
            // Limit the speed to the sprint maximum (0.4f) while turning
            float speed = AnimationController.Animator.GetCurrentSpeed();
            // Speed is clamped to at most 0.4 during the turn.
            float maxSpeed = Mathf.Min(speed, 0.4f);
            AnimationController.Animator.SetCurrentSpeed(maxSpeed);

            m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0.0f, fallAngle);
            // For example, if fallAngle is 135 and the chosen direction maps to 90, the remaining
            // 45 degrees is rotated in OnUpdate.
            m_turnCorrectionAngle = fallAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);

            AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
            AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            m_waitForTurn = true;
        }
        else
            StartLeap();
    }

    private void StartLeap()
    {
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Custom);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);
        AnimationController.Animator.SetCurrentStopAction(false);

        // Caches the hip bone and seeds the previous position used for the perceived-velocity
        // estimate.
        m_hipTransform = AnimationController.Animator.GetBoneTransform(HumanBodyBones.Hips);
        m_lastHipPosition = m_hipTransform.position;
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        AnimationController.Animator.SetCurrentLinkType(eLinkType.None);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
        AnimationController.Animator.SetCurrentStopAction(false);

        // Snaps to the haystack center on every exit, including cancellation.
        AnimationController.NextPosition = m_endPosition;
    }

    public override void OnDispose()
    {
        base.OnDispose();
        AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
    }

    private void OnStateEntered(object _sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_HayStack_Idle))
        {
            IsFinished = true;
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
            // The agent is warped so it matches the final position.
            AnimationController.Agent.Warp(m_endPosition);
        }
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.MatchStart:

                m_askMatch = true;
                TryStartMatching();
                break;

            case AnimatorEventType.MatchEnd:

                m_fallToHaystack = true;
                // The scripted fall starts at the speed the entity was already moving, so the
                // handover from root motion keeps its pace.
                m_fallSpeed = m_perceivedVelocity.magnitude;
                AnimationController.ApplyRootMotion = false;
                break;

            case AnimatorEventType.TurnEnd:

                // StartLeap runs only if OnEnter chose to turn first.
                if (m_waitForTurn)
                    StartLeap();
                m_waitForTurn = false;
                break;
        }

        return false;
    }

    private void TryStartMatching()
    {
        float normalizedTime, normalizedDuration;
        eCurveName curveName = eCurveName.PROC_LINK_CUST_0;

        bool success = AnimationHelper.GetMatchTargetData(AnimationController, out normalizedTime, out normalizedDuration, (int)curveName, (int)eCurveName.PROC_LINK_CUST_0);

        AnimatorStateInfo info = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);

        if (success)
        {
            // Matching starts at the current normalized time and lasts for the window read from
            // the curve. m_askMatch is cleared only on success.
            AnimationController.Animator.MatchTarget(m_matchPoint, Quaternion.identity, m_matchBodyPart, s_weightMask, info.normalizedTime, normalizedDuration);
            m_askMatch = false;
        }
    }

    public override bool CanCancel()
    {
        return false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (m_waitForTurn)
        {
            // Only the difference between the old and new correction is applied each frame, so
            // over time the rotations add up to the full correction. The return holds off all leap
            // logic until TurnEnd.
            float newTurnCorrectionAngle = Damping.Damp(m_turnCorrectionAngle, 0.0f, 0.2f, 1.0f);
            AnimationController.NextRotation = Quaternion.Euler(0.0f, m_turnCorrectionAngle - newTurnCorrectionAngle, 0.0f) * AnimationController.NextRotation;
            m_turnCorrectionAngle = newTurnCorrectionAngle;

            return;
        }

        AnimationController.FaceDirection(m_fallFacing, 0.1f);

        if (m_askMatch)
            TryStartMatching();

        if (AnimationController.Animator.isMatchingTarget)
        {
            Vector3 currentPoint = m_hipTransform.position;
            var diff = m_matchPoint - currentPoint;
        }

        Vector3 fallDirection = m_endPosition - AnimationController.NextPosition;
        Vector3 fallDirectionN = fallDirection.normalized;
        float currentFallHeight = -fallDirection.y;
        float distanceToTarget = fallDirection.magnitude;

        // The reaction plays only once, whichever of the two checks fires first.
        if (distanceToTarget <= HaystackReactionTriggerDistance && !m_haystackReactionPlayed)
        {
            m_haystackReactionPlayed = true;
            m_haystack.TriggerJumpInAnimation();
        }

        if (m_fallToHaystack)
        {
            m_fallSpeed += FallAcceleration * LogicMain.FrameTime;
            Vector3 fallVelocity = fallDirectionN * m_fallSpeed;
            // The damping value scales with the remaining height. It is 0 at or below
            // MinDampingHeight and the full FallVelocityDamping at or above MaxDampingHeight. For
            // example, 3 m gives half of 0.15, which is 0.075.
            Vector3 dampedFallVelocity = Vector3.Lerp(m_perceivedVelocity, fallVelocity, Damping.CalculateFactor(FallVelocityDamping * Mathf.Clamp01((currentFallHeight - MinDampingHeight) / (MaxDampingHeight - MinDampingHeight)), 1.0f));
            m_perceivedVelocity = dampedFallVelocity;

            // Predicts this frame's step. If it would reach or pass the haystack's height, the
            // entity is snapped to the end position instead of overshooting.
            if (AnimationController.NextPosition.y + (dampedFallVelocity.y * LogicMain.FrameTime) <= m_endPosition.y)
            {
                AnimationController.Animator.SetCurrentStopAction(true);
                m_fallToHaystack = false;
                AnimationController.NextPosition = m_endPosition;
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_body_enter_hay);

                // Covers a landing where the distance trigger never fired.
                if (!m_haystackReactionPlayed)
                {
                    m_haystackReactionPlayed = true;
                    m_haystack.TriggerJumpInAnimation();
                }
            }
            else
                AnimationController.NextPosition += dampedFallVelocity * LogicMain.FrameTime;
        }
        else
        {
            // Exponential smoothing with weight dt/(dt+0.05). For example, dt 0.05 gives a weight
            // of 0.5 for the new sample.
            m_perceivedVelocity = Vector3.Lerp(m_perceivedVelocity, (AnimationController.NextPosition - m_lastHipPosition) / LogicMain.FrameTime,
                LogicMain.FrameTime / (LogicMain.FrameTime + PerceivedVelocityDamping));
            m_lastHipPosition = AnimationController.NextPosition;
        }
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.LeapOfFaith) { }

        public Haystack Haystack { get; set; }
    }
}
