/*
 * Runs the attacker's side of a stealth assassination. The constructor halts the nav agent, turns
 * root motion off and subscribes to state and state machine events and animator events. OnUpdate
 * steps through a fixed order over several frames: cross-fade to an idle pose, detect the idle
 * state, start the camera, snap next to the target, then request the kill with root motion on.
 * Entering the stealth state machine clears the request, and leaving it sets idle and finishes the
 * task. The final direction is cached so the victim's task, which reads it, uses the same side.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;

using UnityEngine;

public class AnimationTaskAssassinateStealthInstigator : AnimationTaskBase, IAnimatorEventListener
{
    /// <summary>
    /// Must stay declared above Properties. Properties' initializer creates Parameters, whose base
    /// call reads sTaskType, and static initializers run in textual order.
    /// </summary>
    public new static readonly AnimationTaskType sTaskType = AnimationTaskType.AssassinateStealthInstigator;

    public new static readonly AnimationTaskProperties Properties = new AnimationTaskProperties { Layer = AnimationTaskManager.ELayer.Base, ParametersTemplate = new Parameters() };

    /// <summary>
    /// Set once the idle cross-fade has been issued.
    /// </summary>
    private bool m_triggeredIdle;

    /// <summary>
    /// Set when the idle state is seen, either by the StateEntered event or by polling in OnUpdate.
    /// </summary>
    private bool m_enteredIdle;

    private bool m_cameraStarted;

    /// <summary>
    /// Set once the attacker has been snapped beside and facing the target.
    /// </summary>
    private bool m_realignmentDone;

    private bool m_initiated;

    /// <summary>
    /// Cached by GetFinalDirection while it no longer holds Invalid.
    /// </summary>
    private AnimationController.Direction m_finalDirection;


    public AnimationTaskAssassinateStealthInstigator()
        : this(ParametersTemplate)
    { }

    public AnimationTaskAssassinateStealthInstigator(Parameters _parameters)
        : base(_parameters)
    {
        Instigator = _parameters.Instigator;
        Target = _parameters.Target;

        this.AnimationController.ApplyRootMotion = false;
        // StateEntered is used only to notice the idle state.
        this.AnimationController.StateMachine.StateEntered += this.OnStateEntered;
        this.AnimationController.StateMachine.StateMachineEntered += this.OnStateMachineEntered;
        this.AnimationController.StateMachine.StateMachineExited += this.OnStateMachineExited;
        this.AnimationController.DataController.RegisterEventListener(this);

        // The agent is halted and its path cleared so only the explicit position writes and root
        // motion move the attacker.
        this.AnimationController.Agent.Stop();
        this.AnimationController.Agent.ResetPath();
        this.AnimationController.Agent.updatePosition = false;
        this.AnimationController.Agent.updateRotation = false;
    }

    private void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs _event)
    {
        if (_event.State.NameHash == Assets.Scripts.Animation.AnimationStateHashes.State_HighProfile_Idle_Footl.NameHash)
        {
            m_enteredIdle = true;
        }
    }

    private void OnStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_AssassinationStealth))
        {
            this.AnimationController.Animator.SetCurrentActionType(Assets.Scripts.Animation.ActionType.Default);
            this.AnimationController.StateMachine.StateMachineEntered -= this.OnStateMachineEntered;
        }
    }

    private void OnStateMachineExited(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_AssassinationStealth))
        {
            this.AnimationController.Animator.SetCurrentMovementState(Assets.Scripts.Animation.MovementState.Idle);
            IsFinished = true;
            this.AnimationController.StateMachine.StateMachineExited -= this.OnStateMachineExited;
        }
    }

    public override AnimationTaskType TaskType
    {
        get { return sTaskType; }
    }

    public static new Parameters ParametersTemplate
    {
        get { return (Parameters)AnimationTaskAssassinateStealthInstigator.Properties.ParametersTemplate; }
    }

    public GameObject Target
    {
        get;
        private set;
    }

    public GameObject Instigator
    {
        get;
        private set;
    }

    public override void OnUpdate()
    {
        // call base first so m_IsFinished will return false if it waits for a path
        base.OnUpdate();

        // Runs two frames after the camera starts. The camera starts in frame N, the block below
        // realigns in N+1 because it is checked before the camera start, and the kill is requested
        // here in N+2.
        if (m_realignmentDone && !m_initiated)
        {
            m_initiated = true;
            this.AnimationController.ApplyRootMotion = true;
            this.AnimationController.Animator.SetCurrentActionType(Assets.Scripts.Animation.ActionType.AssassinateStealth);
            // Uses the cached direction, so the victim task reads the same value.
            this.AnimationController.Animator.SetTargetDirection(GetFinalDirection());
        }

        // show target idle
        if (!m_triggeredIdle)
        {
            // Issued only on the first update; 0.1 is the cross-fade's normalized transition
            // duration.
            this.AnimationController.Animator.CrossFade(Assets.Scripts.Animation.AnimationStateHashes.State_HighProfile_Idle_Footl.NameHash, 0.1f);
            m_triggeredIdle = true;
        }

        // realign instigator an target towards each other
        if (m_cameraStarted && !m_realignmentDone)
        {
            // A scale of 1 places and turns the attacker fully in one frame.
            float realignmentScale = 1;
            UpdatePosition(realignmentScale);
            UpdateRotation(realignmentScale);
            m_realignmentDone = true;
        }

        // wait for idle state event
        if (m_enteredIdle == false)
        {
            // skip animation event
            int currentStateHash = this.AnimationController.Animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
            // Polls layer 0 in case the StateEntered event did not report the idle state.
            if (currentStateHash == Assets.Scripts.Animation.AnimationStateHashes.State_HighProfile_Idle_Footl.NameHash)
            {
                m_enteredIdle = true;
            }
        }

        // start camera
        if (m_cameraStarted == false && m_enteredIdle == true)
        {
            CameraStateHelper.OnCameraStart();
            m_cameraStarted = true;
        }
    }

    public override bool CanCancel()
    {
        return false;
    }

    public override void OnDispose()
    {
        base.OnDispose();
        this.AnimationController.DataController.UnregisterEventListener(this);
        this.AnimationController.StateMachine.StateMachineEntered -= this.OnStateMachineEntered;
        this.AnimationController.StateMachine.StateMachineExited -= this.OnStateMachineExited;
        this.AnimationController.StateMachine.StateEntered -= this.OnStateEntered;
    }
    /// <summary>
    /// Used as a struct for add/update
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskAssassinateStealthInstigator.sTaskType)
        { }

        public GameObject Instigator { get; set; }
        public GameObject Target { get; set; }
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.CameraEnd:
                CameraStateHelper.OnCameraEnd();
                break;
        }

        return false;
    }

    private Vector3 GetTargetPosition()
    {
        // Points from target to instigator, so the result lies on the attacker's side of the
        // target.
        Vector3 offset = Instigator.transform.position - Target.transform.position;
        offset.Normalize();

        AnimationController.Direction finalDirection = GetFinalDirection();

        // Example: instigator 1 unit along +x on the Left side gives (0.95,0,0) plus the world-x
        // shift 0.2, so the spot is target + (1.15,0,0). The lateral shift is fixed in world x
        // whatever the facing. Any direction not listed keeps unit length.
        switch (finalDirection)
        {
            case AnimationController.Direction.Left:
                // offset (pixel based)
                offset *= 0.95f;
                // lateral offset (pixel based)
                offset += new Vector3(0.2f, 0.0f);
                break;

            case AnimationController.Direction.Right:
                // offset (pixel based)
                offset *= 0.9f;
                break;

            case AnimationController.Direction.Back:
                // offset (pixel based)
                offset *= 0.8f;
                // lateral offset (pixel based)
                offset += new Vector3(0.1f, 0.0f);
                break;

            case AnimationController.Direction.Front:
                // offset (pixel based)
                offset *= 1.0f;
                break;
        }

        return Target.transform.position + offset;
    }

    /// <summary>
    /// Public because the stealth target task calls it through the instigator's current task; the
    /// value is computed while the field still holds Invalid and reused after that.
    /// </summary>
    public AnimationController.Direction GetFinalDirection()
    {
        if (m_finalDirection == AnimationController.Direction.Invalid)
        {
            m_finalDirection = AnimationHelper.DetermineDirection(Instigator, Target);
        }

        return m_finalDirection;
    }

    private void UpdateRotation(float _scalar)
    {
        // ignore pitch
        Vector3 lookRotation = Target.transform.position - Instigator.transform.position;
        // Pitch is dropped so the attacker only turns around the vertical axis.
        lookRotation.y = 0.0f;

        // calculate target rotation
        this.AnimationController.NextRotation = Quaternion.Slerp(Instigator.transform.rotation, Quaternion.LookRotation(lookRotation), _scalar);
    }

    private void UpdatePosition(float _scalar)
    {
        Vector3 instigatorPos = Instigator.transform.position;
        Vector3 targetPos = GetTargetPosition();
        Vector3 missingDistance = targetPos - instigatorPos;
        // Linear blend toward the spot from GetTargetPosition: 1 lands exactly on it and 0.5 goes
        // halfway.
        this.AnimationController.NextPosition = instigatorPos + missingDistance * _scalar;
    }
}
