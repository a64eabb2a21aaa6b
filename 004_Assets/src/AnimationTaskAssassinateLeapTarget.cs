/*
 * Runs the victim's side of a leap assassination. The constructor listens to the instigator's
 * animator events and to this character's state machine entries, and stops its nav agent from
 * moving or steering the body. OnEnter sets idle, computes a facing rotation and starts the
 * reaction at once. OnUpdate blends the rotation over 0.2 seconds and nudges the position each
 * frame. Once the get-assassinated state machine plays, it aligns the body to the navmesh and
 * finishes at the end of the clip. Dispose unregisters from the instigator only while that
 * character is still valid and attached.
 */
using System;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskAssassinateLeapTarget : AnimationTaskBase, IAnimatorEventListener
{
    public const AnimationTaskType sTaskType = AnimationTaskType.AssassinateLeapTarget;

    public readonly static new AnimationTaskProperties Properties = new AnimationTaskProperties { Layer = AnimationTaskManager.ELayer.Base, ParametersTemplate = new Parameters() };

    /// <summary>
    /// Seconds elapsed in the rotation blend, advanced by LogicMain.FrameTime while the blend runs.
    /// </summary>
    private float m_SlerpCurrent;
    private float m_SlerpDurationSec = 0.2f;

    /// <summary>
    /// Set in OnEnter, so no rotation blend happens before the task is entered.
    /// </summary>
    private bool m_StartSlerp = false;

    private Quaternion m_InitialRotation = Quaternion.identity;
    private Quaternion m_TargetRotation = Quaternion.identity;

    private Character m_Instigator;
    private Character m_Target;
    private AnimationController.Direction m_TargetDir;

    /// <summary>
    /// Guards OnStartReaction against running twice and gates the finish check in OnUpdate.
    /// </summary>
    private bool m_reactionStarted;

    public AnimationTaskAssassinateLeapTarget()
        : this(ParametersTemplate)
    { }

    public AnimationTaskAssassinateLeapTarget(Parameters _parameters)
        : base(_parameters)
    {
        m_Instigator = _parameters.Instigator;
        m_Target = _parameters.Target;

        // Registered on the instigator's controller, not this one, so the events come from the
        // attacker's animation.
        m_Instigator.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
        this.AnimationController.StateMachine.StateMachineEntered += this.OnStateMachineEntered;

        this.AnimationController.Agent.updatePosition = false;
        this.AnimationController.Agent.updateRotation = false;
        // Agent steering and avoidance are off so only animation and explicit rotation and
        // position writes move the victim.
        this.AnimationController.Agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
    }

    private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        // Resets the reaction request once its state machine has been entered; the handler
        // unsubscribes itself.
        if (_event.StateMachine.CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedLeap))
        {
            this.AnimationController.Animator.SetCurrentReactionType(Assets.Scripts.Animation.ReactionType.Invalid);
            this.AnimationController.StateMachine.StateMachineEntered -= this.OnStateMachineEntered;
        }
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        // Both cases only break, so the instigator's events change nothing here and false is
        // returned.
        switch (_event.Type)
        {
            case AnimatorEventType.CameraStart:
                break;

            case AnimatorEventType.ReactionStart:
                break;
        }
        return false;
    }

    private void OnStartReaction()
    {
        if (m_reactionStarted == false)
        {
            CameraStateHelper.OnCameraStart();

            this.AnimationController.Animator.SetCurrentReactionType(Assets.Scripts.Animation.ReactionType.GetAssassinatedLeap);
            // The direction from the instigator picks which variant of the reaction the animator
            // plays.
            this.AnimationController.Animator.SetTargetDirection(AnimationHelper.DetermineDirection(m_Instigator.GameObject, m_Target.GameObject));
            this.AnimationController.ApplyRootMotion = true;
            m_reactionStarted = true;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        m_StartSlerp = true;
        this.AnimationController.Animator.SetCurrentMovementState(Assets.Scripts.Animation.MovementState.Idle);

        m_TargetDir = AnimationHelper.DetermineDirection(m_Instigator.GameObject, m_Target.GameObject);
        // Starts the blend from the pending NextRotation rather than the transform's current
        // rotation.
        m_InitialRotation = this.AnimationController.NextRotation;
        m_TargetRotation = AnimationHelper.AlignTargetToTargetDirection(m_TargetDir, m_Instigator.GameObject, m_Target.GameObject);

        OnStartReaction();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Example with FrameTime 0.05: the scale goes 0, 0.25, 0.5, 0.75. At 0.2 seconds it clamps
        // to 1 and the blend stops writing NextRotation.
        float lrpScale = Mathf.Clamp01(m_SlerpCurrent / m_SlerpDurationSec);
        if (m_StartSlerp == true && lrpScale < 1.0f)
        {
            this.AnimationController.NextRotation = Quaternion.Slerp(m_InitialRotation, m_TargetRotation, lrpScale);
            m_SlerpCurrent += LogicMain.FrameTime;
        }

        const float correctionScalar = 0.1f;
        // Each frame a tenth-strength position correction keeps the victim in place during the
        // reaction.
        this.AnimationController.CorrectPosition(correctionScalar);

        if (m_reactionStarted && this.AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base) == Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedLeap.NameHash)
        {
            AnimatorStateInfo animationState = this.AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
            // The navmesh alignment weight follows the clip's normalizedTime directly, so the body
            // settles onto the plane as the clip plays.
            AnimationHelper.AlignEntityToNavMeshPlane(this.AnimationController.EntityId, this.AnimationController.Agent.areaMask, animationState.normalizedTime);
            // Finishes once layer 0's clip reaches its end inside the get-assassinated state
            // machine.
            IsFinished = animationState.normalizedTime >= 1.0f;
        }
    }

    public override bool CanCancel()
    {
        return false;
    }

    public override void OnDispose()
    {
        base.OnDispose();

        // The instigator may already be gone; unregistering is skipped in that case.
        if (m_Instigator.IsValid && m_Instigator.IsAttached)
            m_Instigator.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
    }

    public static new Parameters ParametersTemplate
    {
        get { return (Parameters)AnimationTaskAssassinateLeapTarget.Properties.ParametersTemplate; }
    }

    public override AnimationTaskType TaskType
    {
        get { return AnimationTaskType.AssassinateLeapTarget; }
    }

    /// <summary>
    /// Used as a struct for add/update
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.AssassinateLeapTarget)
        { }

        public Character Instigator { get; set; }
        public Character Target { get; set; }
    }
}
