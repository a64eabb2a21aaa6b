/*
 * Shared flow for entering a hideout. OnEnter stops and disables the agent. It then either plays a
 * turn toward the face direction first, moving on at the TurnEnd event, or starts the enter action
 * at once. During the enter animation, MatchStart events match a foot to the step point and, after
 * a MatchEnd, the root to the hideout center. Leaving an enter state calls OnStartJump, and
 * entering the hideout idle state finishes. OnExit places the character at the hideout center and
 * restores root motion.
 */
using Assets.Scripts.Animation;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using System;
using UnityEngine;


public abstract class AnimationStateHideoutEnterBase : AnimationStateBase, IAnimatorEventListener
{
    public AnimationStateHideoutEnterBase(AnimationStateType _stateType, AnimationController _animationController, HideoutObject _hideout, Locator _selectedLocator) : 
        base(_stateType, _animationController) {
        m_jumpPhase = false;

        m_hideoutObject = _hideout;
        // Defaults to the locator's step. Subclass constructors run after this one and may replace
        // it and m_faceDirection.
        m_CurrentMatchTarget = _selectedLocator.Step.transform.position;
        m_faceDirection = _selectedLocator.Orientation * Vector3.forward;
        AnimationController.StateMachine.StateEntered += OnStateEntered;
        AnimationController.StateMachine.StateExited += OnStateExited;
        AnimationController.DataController.RegisterEventListener(this);
    }

    public static float TurnMinAngle = 90;


    protected Vector3 m_CurrentMatchTarget = Vector3.zero;

    protected HideoutObject m_hideoutObject;

    private bool m_RootMotion;

    private bool m_waitForTurn;
    private NpcTurnDirection m_turnDirection;
    private float m_turnCorrectionAngle;
    protected Vector3 m_faceDirection;

    protected abstract Vector3 GetHideoutCenter();

    private bool m_askMatch;

    private bool m_jumpPhase;

    /// <summary>
    /// Matches position only. The rotation weight is zero, so the rotation passed to MatchTarget
    /// has no effect.
    /// </summary>
    private static MatchTargetWeightMask s_WeightMask = new MatchTargetWeightMask(Vector3.one, 0f);


    /// <summary>
    /// Returns the point where the line from referencePoint through targetCenter crosses the line
    /// through edgePoint that runs at right angles to the edge-to-center direction. The shift is
    /// clamped to range either way. Example: center 1 beyond the edge, reference 3 behind the
    /// center and 1 to the side gives dot 3, cross 1, shift 1/3.
    /// </summary>
    protected Vector3 Slide(Vector3 edgePoint, Vector3 targetCenter, Vector3 referencePoint, float range) {
        // Heights are flattened to the edge's level so that only horizontal geometry counts.
        targetCenter.y = edgePoint.y;
        referencePoint.y = edgePoint.y;

        Vector3 nlocator = (targetCenter - edgePoint).normalized;
        Vector3 nnormal = Vector3.Cross(nlocator, Vector3.up);
        Vector3 ntoref = targetCenter - referencePoint;

        float dot = Vector3.Dot(ntoref, nlocator);
        float cross = -Vector3.Dot(ntoref, nnormal);

        // Similar triangles: the reference's sideways offset is scaled by the edge distance over
        // the along-axis distance.
        float dist = (targetCenter - edgePoint).magnitude / dot;

        float shift = dist * cross;
        shift = Mathf.Clamp(shift, -range, range);

        var targetpos = edgePoint + nnormal * shift;
        return targetpos;
    }

    public override void OnEnter() {
        base.OnEnter();
        // Saved so that OnExit can restore it.
        m_RootMotion = AnimationController.ApplyRootMotion;
        AnimationController.ApplyRootMotion = true;
        AnimationController.Agent.Stop();
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.Agent.enabled = false;


        // Signed angle from the current forward to the face direction, positive toward the right.
        float deltaAngle = Vector3.Angle(m_faceDirection, AnimationController.transform.forward) * Mathf.Sign(Vector3.Dot(m_faceDirection, AnimationController.transform.right));
        if (Mathf.Abs(deltaAngle) > TurnMinAngle) {
            float curSpeed = AnimationController.Animator.GetCurrentSpeed();
            // Caps the speed at zero before the turn.
            float maxspeed = Mathf.Min(curSpeed, 0);
            AnimationController.Animator.SetCurrentSpeed(maxspeed);

            m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0f, deltaAngle);
            // The remainder beyond the turn clip's fixed angle. OnUpdate folds it in while waiting
            // for the turn to end.
            m_turnCorrectionAngle = deltaAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
            AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
            AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
            m_waitForTurn = true;
        } else {
            StartEnterHideout();
        }
    }

    private void StartEnterHideout() {
        AnimationController.Animator.SetCurrentActionType(ActionType.ToHayStack);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
        // GetRightFoot picks which foot is matched to the step.
        m_CurrentMatchTargetIK = AnimationController.GetRightFoot() ? AvatarTarget.RightFoot : AvatarTarget.LeftFoot;
    }

    public override void OnUpdate() {
        // After finishing, updates are ignored.
        if (IsFinished)
            return;

        base.OnUpdate();

        if (m_waitForTurn) {
            // Each frame applies the damped step of the remaining angle as yaw.
            var nextangle = Damping.Damp(m_turnCorrectionAngle, 0.0f, 0.2f, 1f);
            AnimationController.NextRotation = Quaternion.Euler(0f, m_turnCorrectionAngle - nextangle, 0f) * AnimationController.NextRotation;
            m_turnCorrectionAngle = nextangle;
            // No facing or matching happens until TurnEnd.
            return;
        }


        AnimationController.FaceDirection(m_faceDirection, 0.1f);

        if (m_askMatch)
            TryStartMatching();
    }


    private void TryStartMatching() {
        float offset, delay;
        bool found = AnimationHelper.GetMatchTargetData(AnimationController, out offset, out delay);

        AnimatorStateInfo animatorStateInfo = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);

        // When no data is found, m_askMatch stays set, so OnUpdate retries each frame.
        if (!found)
            return;


        // The end time is kept at least 0.01 past the current normalized time, so the match window
        // never ends before now.
        AnimationController.Animator.MatchTarget(m_CurrentMatchTarget, Quaternion.identity, m_CurrentMatchTargetIK, s_WeightMask,  offset, Mathf.Max(animatorStateInfo.normalizedTime + 0.01f, delay));
        m_askMatch = false;
    }

    private AvatarTarget m_CurrentMatchTargetIK;

    public override void OnExit(bool _isCanceled) {
        base.OnExit(_isCanceled);
        AnimationController.ApplyRootMotion = m_RootMotion;
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
        // Places the character at the hideout center, whatever the matching achieved.
        AnimationController.NextPosition = GetHideoutCenter();
    }

    public override void OnDispose() {
        base.OnDispose();
        AnimationController.DataController.UnregisterEventListener(this);
    }

    public override bool CanCancel() {
        // Entering cannot be cancelled.
        return false;
    }

    protected virtual void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs _event) {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_HayStack_Idle)) {
            // Entering the haystack idle state ends this state.
            IsFinished = true;
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
        }
    }
    private void OnStateExited(object sender, AnimatorStateMachine.StateEventArgs _event) {
        if (_event.State.CompareNameHash(AnimationStateHashes.State_HayStackEnter_Left) || _event.State.CompareNameHash(AnimationStateHashes.State_HayStackEnter_Right)) {
            AnimationController.StateMachine.StateExited -= OnStateExited;
            // Leaving either enter variant marks the jump. Subclasses hook in through OnStartJump.
            OnStartJump();
        }
    }

    protected virtual void OnStartJump() {

    }


    public virtual bool OnAnimatorEvent(AnimatorEvent _event) {
        switch (_event.Type) {
            case AnimatorEventType.TurnEnd:
                if (m_waitForTurn) {
                    StartEnterHideout();
                }

                m_waitForTurn = false;
                break;

            case AnimatorEventType.MatchStart:
                // The second MatchStart, after MatchEnd, targets the hideout center with the root.
                if (m_jumpPhase) {
                    m_CurrentMatchTarget = GetHideoutCenter();
                    m_CurrentMatchTargetIK = AvatarTarget.Root;
                }
                m_askMatch = true;
                TryStartMatching();
                break;
            case AnimatorEventType.MatchEnd:
                // Marks the step match as done.
                m_jumpPhase = true;
                break;
            default:
                break;

        }

        return false;
    }

    
}
