/*
 * Runs the victim's side of a stealth assassination. The constructor listens to the instigator's
 * animator events, subscribes to its own state machine entries, halts its nav agent and turns root
 * motion off. When the instigator's animation raises ReactionStart, the task reads the direction
 * cached by the instigator's task, snaps to face it, requests the reaction and hands movement to
 * root motion. Each frame it aligns to the navmesh over the last quarter of the clip and corrects
 * its position slightly. It finishes once the clip ends inside the get-assassinated state machine.
 */
using System;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskAssassinateStealthTarget : AnimationTaskBase, IAnimatorEventListener
{
    /// <summary>
    /// Must stay declared above Properties, whose initializer creates Parameters and reads it.
    /// </summary>
    public new static readonly AnimationTaskType sTaskType = AnimationTaskType.AssassinateStealthTarget;

    public new static readonly AnimationTaskProperties Properties = new AnimationTaskProperties { Layer = AnimationTaskManager.ELayer.Base, ParametersTemplate = new Parameters() };

    private Character m_Instigator;
    private Character m_Target;
    /// <summary>
    /// Guards against a repeated ReactionStart event restarting the reaction.
    /// </summary>
    private bool m_reactionStarted;

    public AnimationTaskAssassinateStealthTarget()
        : this(ParametersTemplate)
    { }

    public AnimationTaskAssassinateStealthTarget(Parameters _parameters)
        : base(_parameters)
    {
        m_Instigator = _parameters.Instigator;
        m_Target = _parameters.Target;

        // Registered on the instigator's controller so the attacker's animation drives the
        // reaction timing.
        m_Instigator.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
        this.AnimationController.StateMachine.StateMachineEntered += this.OnStateMachineEntered;

        this.AnimationController.Agent.Stop();
        this.AnimationController.Agent.ResetPath();
        this.AnimationController.Agent.updatePosition = false;
        this.AnimationController.Agent.updateRotation = false;
        this.AnimationController.Agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

        this.AnimationController.ApplyRootMotion = false;
    }

    public override AnimationTaskType TaskType
    {
        get { return sTaskType; }
    }

    public static new Parameters ParametersTemplate
    {
        get { return (Parameters)AnimationTaskAssassinateStealthTarget.Properties.ParametersTemplate; }
    }

    private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        // Clears the reaction request once its state machine has been entered; the handler
        // unsubscribes itself.
        if (_event.StateMachine.CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedStealth))
        {
            this.AnimationController.Animator.SetCurrentReactionType(Assets.Scripts.Animation.ReactionType.Invalid);
            this.AnimationController.StateMachine.StateMachineEntered -= this.OnStateMachineEntered;
        }
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.ReactionStart:
                OnStartReaction();
                break;
        }
        return false;
    }

    private void OnStartReaction()
    {
        if (m_reactionStarted == false)
        {
            // Requires the instigator's current base-layer task to be the stealth instigator task.
            // Otherwise the as-cast yields null and the next line throws.
            AnimationTaskAssassinateStealthInstigator instigatorTask = m_Instigator.UnityComponentCache.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base) as AnimationTaskAssassinateStealthInstigator;
            AnimationController.Direction finalDirection = instigatorTask.GetFinalDirection();
            Quaternion rotation = AnimationHelper.AlignTargetToTargetDirection(finalDirection, m_Instigator.GameObject, m_Target.GameObject);
            // Writing both the transform and NextRotation applies the facing immediately and keeps
            // a pending rotation from overriding it.
            this.AnimationController.gameObject.transform.rotation = rotation;
            this.AnimationController.NextRotation = rotation;

            this.AnimationController.Animator.SetCurrentReactionType(Assets.Scripts.Animation.ReactionType.GetAssassinatedStealth);
            this.AnimationController.Animator.SetTargetDirection(finalDirection);
            // Root motion is enabled only now, so the victim stays still until the attacker's
            // animation signals the reaction.
            this.AnimationController.ApplyRootMotion = true;
            m_reactionStarted = true;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        AnimatorStateInfo animationState = this.AnimationController.Animator.GetCurrentAnimatorStateInfo(0);

        // Alignment runs before the position correction each frame.
        OnUpdateNavMeshAlignment(animationState);

        // Correct position in case target is on moving platform
        const float correctionScalar = 0.1f;
        this.AnimationController.CorrectPosition(correctionScalar);

        // just wait for the death
        IsFinished = animationState.normalizedTime >= 1.0f && this.AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base) == Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedStealth.NameHash;
    }

    private void OnUpdateNavMeshAlignment(AnimatorStateInfo _currentState)
    {
        // align target to navmesh when death animation is nearly over
        float normalizedTimeNavMeshAlign = 0.75f;
        float alignmentScale = 0.0f;
        // Applies only after the reaction started, inside that state machine, from 75% of the clip
        // onward.
        if (m_reactionStarted == true && this.AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base) == Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_GetAssassinatedStealth.NameHash && _currentState.normalizedTime >= normalizedTimeNavMeshAlign)
        {
            // Example: normalizedTime 0.875 gives (0.125 / 0.25) = 0.5, and 1.0 gives full
            // alignment.
            alignmentScale = (_currentState.normalizedTime - normalizedTimeNavMeshAlign) / (1.0f - normalizedTimeNavMeshAlign);
            AnimationHelper.AlignEntityToNavMeshPlane(this.AnimationController.EntityId, this.AnimationController.Agent.areaMask, alignmentScale);
        }
    }

    public override bool CanCancel()
    {
        return false;
    }

    public override void OnDispose()
    {
        base.OnDispose();

        // Skips unregistering when the instigator is no longer valid or attached.
        if (m_Instigator.IsValid && m_Instigator.IsAttached)
            m_Instigator.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
    }
    /// <summary>
    /// Used as a struct for add/update
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskAssassinateStealthTarget.sTaskType)
        { }

        public Character Instigator { get; set; }
        public Character Target { get; set; }
    }
}
