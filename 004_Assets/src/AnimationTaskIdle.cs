/*
 * Keeps a character idle in a given idle type, with an optional idle type to use while moving
 * between idles. OnEnter subscribes to state machine events, applies the idle type and halts the
 * nav agent. Each update does the following: every ForceIdleInterval it re-forces idle if the base
 * layer is in walk/run, it may start a pushed-by-walk reaction when the agent moves fast, and it
 * re-enables agent movement once position correction has finished. On exit it picks an idle type
 * for what follows and clears a pending push reaction; OnDispose drops the event subscriptions.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Utilities;
using UnityEngine;

using NpcCharacter = Assets.Scripts.Mission.Logic.Entities.NpcCharacter;

public class AnimationTaskIdle : AnimationTaskBase
{

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.Idle) {}

        public IdleType IdleType { get; set; }
        public IdleType IdleTypeOnTransition { get; set; }
        public AnimatorStateMachineStatic.StateHashValue CrossFadeToState { get; set; }
        public float CrossFadeDuration { get; set; }
        public int AnimatorNpcId { get; set; }
    }

    public const AnimationTaskType sTaskType = AnimationTaskType.Idle;

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    /// <summary>
    /// Interval handed to the force-idle timer, which SetIdleType and OnUpdate restart.
    /// </summary>
    private const float ForceIdleInterval = 2f;

    /// <summary>
    /// Agent speed above which a push reaction may start; the push re-arms only below 75% of this
    /// value.
    /// </summary>
    public float PushedVelocityThreshold = 1.0F;

    private IdleType m_idleType = IdleType.Invalid;
    private IdleType m_idleTypeOnTransition = IdleType.Invalid;
    private int m_animatorNpcId;
    private SimpleGameTimer m_forceIdleTimer = new SimpleGameTimer();
    private bool m_exitCalled;
    private bool m_isBeingPushed;
    /// <summary>
    /// Starts false, so a first push needs the speed to drop below the re-arm limit before any push
    /// can fire.
    /// </summary>
    private bool m_canBePushed;

    public AnimationTaskIdle () : this(ParametersTemplate) {}

    public AnimationTaskIdle (Parameters _parameters) : base(_parameters) {
        m_idleType = _parameters.IdleType;
        m_idleTypeOnTransition = _parameters.IdleTypeOnTransition;
        m_animatorNpcId = _parameters.AnimatorNpcId;

        // No crossfade is done when the requested state hash is invalid.
        if (!_parameters.CrossFadeToState.IsInvalid) {
            AnimationController.Animator.CrossFade(_parameters.CrossFadeToState.NameHash, _parameters.CrossFadeDuration);
        }
    }

    public override AnimationTaskType TaskType { get { return AnimationTaskType.Idle; } }

    public static Parameters ParametersTemplate { get { return (Parameters) Properties.ParametersTemplate; } }

    public override void OnEnter() {
        base.OnEnter();

        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;
        AnimationController.StateMachine.StateMachineExited  += OnStateMachineExited;

        SetIdleType(m_idleType, m_idleTypeOnTransition, m_animatorNpcId);

        if (AnimationController.Agent.enabled)
        {
            AnimationController.Agent.Stop();
            AnimationController.Agent.ResetPath();
            AnimationController.Agent.velocity = Vector3.zero;
         } 
    }

    public void OnUpdateIdleType (IdleType _idleType, IdleType _idleTypeOnTransition) {
        // Same idle type means nothing to do; a new transition type alone is ignored.
        if (m_idleType == _idleType) {
            return;
        }

        SetIdleType(_idleType, _idleTypeOnTransition, m_animatorNpcId);
    }

    public override void OnUpdate () {
        base.OnUpdate();

        if (m_forceIdleTimer.IsFinished) {
            // When the timer has run out, re-check the base-layer state machine and restart the
            // timer.
            var currentSm = AnimationController.StateMachine.GetCurrentStateMachine(AnimationTaskManager.ELayer.Base);
            ForceIdleIfWalk(currentSm);
            m_forceIdleTimer.Start(ForceIdleInterval);
        }

        var velocity = AnimationController.Agent.velocity.magnitude;

        // Allowed to be pushed?
        if (!m_isBeingPushed && m_canBePushed && velocity > PushedVelocityThreshold &&
           AnimationController.StateMachineStatic.StateMachines.ContainsKey(AnimationStateMachineHashes.StateMachine_PushedByWalk.NameHash) &&
           !AnimationController.Animator.IsInTransition(0) &&
            AnimationController.StateMachine.GetCurrentState(AnimationTaskManager.ELayer.Base) != AnimationStateHashes.State_Npc_Idle_Sit_Crossed_Legs.NameHash) {
            // Push
            m_isBeingPushed = true;
            m_canBePushed = false;
            AnimationController.Animator.SetCurrentReactionType(ReactionType.GetPushedByWalk);
            // The direction is one of six, from the agent's facing compared with its velocity.
            AnimationController.Animator.SetTargetDirection(
                AnimationHelper.DetermineDirection6Ways(AnimationController.Agent.transform.forward, AnimationController.Agent.velocity));
        }

        // Hysteresis: with the default threshold of 1.0, a push fires above 1.0 and re-arms only
        // below 0.75.
        if (velocity < PushedVelocityThreshold * 0.75f) {
            m_canBePushed = true;
        }

        // While the position is still being corrected, agent updates are left as they are.
        bool isCorrecting = AnimationController.CorrectPosition(0.1f);

        // Reset situation
        if (!isCorrecting) {
            if (!AnimationController.Agent.enabled) {
                // Warps the agent to the current transform before enabling it, so the agent starts
                // from where the character is now.
                AnimationController.Agent.Warp(AnimationController.Agent.transform.position);
                AnimationController.Agent.enabled = true;
            }

            AnimationController.Agent.updatePosition = true;
            AnimationController.Agent.updateRotation = true;
        }

        // A crouch idle is switched to low profile when the controller reports it is leaving
        // crouch.
        if (AnimationController.IsLeavingCrouch() && AnimationController.Animator.GetCurrentIdleType() == IdleType.Crouch) {
            AnimationController.Animator.SetCurrentIdleType(IdleType.LowProfile);
        }
    }

    public override void OnExit (bool _isCanceled) {
        base.OnExit(_isCanceled);

        m_exitCalled = true;

        // Only sets an idle type when no reference idle type overrides it.
        if (AnimationController.ReferenceIdleType == IdleType.Invalid) {
            var idleType = m_idleTypeOnTransition;

            // fallback for leaving to custom events
            if (m_idleTypeOnTransition == IdleType.Invalid && AnimationController.EntityId.Entity is NpcCharacter) {
                idleType = ((NpcCharacter) AnimationController.EntityId.Entity).NpcDefinition.Definition.TransitionIdleType;
            }

            AnimationController.Animator.SetCurrentIdleType(idleType);
        }

        // Was being pushed
        if (m_isBeingPushed && AnimationController.Animator.GetCurrentReactionType() == ReactionType.GetPushedByWalk) {
            m_isBeingPushed = false;
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        }
    }

    public override bool CanCancel () {
        return true;
    }

    private void OnStateMachineEntered (object sender, AnimatorStateMachine.StateMachineEventArgs _event) {

        // Entering the push state machine clears the reaction parameter so the push is not
        // triggered again; m_isBeingPushed stays set until that machine exits.
        if (m_isBeingPushed && _event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_PushedByWalk)) {
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
        }

        // After OnExit, state machine entries no longer change the idle type.
        if (!m_exitCalled && !TrySetFinalIdleType(_event.StateMachine)) {
            ForceIdleIfWalk(_event.StateMachine);
        }
    }

    private void OnStateMachineExited (object sender, AnimatorStateMachine.StateMachineEventArgs _event) {

        if (m_isBeingPushed && _event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_PushedByWalk)) {
            m_isBeingPushed = false;
        }
    }

    public override void OnDispose () {
        base.OnDispose();
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
        AnimationController.StateMachine.StateMachineExited  -= OnStateMachineExited;
    }

    public override string ToString() {
        return string.Format("{0} ({1}) itm:{2} it:{3}", GetType().ToString(), ID, m_idleType, AnimationController.Animator.GetCurrentIdleType());
    }

    /// <summary>
    /// Stores both types, sets root motion from the idle type, writes the NPC id, forces idle and
    /// restarts the force-idle timer.
    /// </summary>
    private void SetIdleType(IdleType _idleType, IdleType _idleTypeOnTransition, int _animatorNpcId) {
        m_idleTypeOnTransition = _idleTypeOnTransition;
        m_idleType             = _idleType;

        AnimationController.ApplyRootMotion = m_idleType.HasRootMotion();
        
        AnimationController.Animator.SetCurrentNpcId(_animatorNpcId);
        ForceIdle();
        m_forceIdleTimer.Start(ForceIdleInterval);
    }

    private void ForceIdle() {
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);

        var currentSm = AnimationController.StateMachine.GetCurrentStateMachine(AnimationTaskManager.ELayer.Base);

        // Without a transition type the target idle is applied directly; a crouch idle also gets
        // walk speed.
        if (m_idleTypeOnTransition == IdleType.Invalid) {
            if (m_idleType == IdleType.Crouch) {
                AnimationController.Animator.SetCurrentSpeed(AnimationController.GetSpeedFactor(AcierProtocol.EMovementSpeed.Walk));
            }
            AnimationController.Animator.SetCurrentIdleType(m_idleType);
        } else if (!TrySetFinalIdleType(currentSm)) {
            // try to set current idle type right away
            if (AnimationController.ReferenceIdleType == IdleType.Invalid) {
                AnimationController.Animator.SetCurrentIdleType(m_idleTypeOnTransition);
            }
        }
    }

    /// <summary>
    /// Tries to set current idle type, according to current state machine.
    /// </summary>
    /// <param name="_stateMachine">The current animator state machine static.</param>
    /// <returns><c>true</c> if final idle type was set or the cross fade event was fired.</returns>
    private bool TrySetFinalIdleType(AnimatorStateMachineStatic.StateMachine _stateMachine) {
        // Applies only when the two idle types differ; it still returns true when a reference idle
        // type stops the write.
        if (m_idleType != m_idleTypeOnTransition && _stateMachine != null && _stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_HighLowProfileWait)) {
            if (AnimationController.ReferenceIdleType == IdleType.Invalid) {
                AnimationController.Animator.SetCurrentIdleType(m_idleType);
            }

            return true;
        }

        return false;
    }

    private void ForceIdleIfWalk(AnimatorStateMachineStatic.StateMachine _stateMachine) {
        // Re-forces idle only while in the walk/run machine and only when the two idle types
        // differ.
        if (m_idleType != m_idleTypeOnTransition && _stateMachine != null && _stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_WalkRun)) {
            ForceIdle();
        }
    }
}
