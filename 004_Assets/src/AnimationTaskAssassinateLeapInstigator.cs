/*
 * Runs the attacker's side of a leap assassination. The constructor sends the nav agent along a
 * path to the target with root motion off, and subscribes to state machine enter and exit events
 * and to animator events. OnUpdate waits until the flat distance to the target is within the leap
 * range for the target's side, or until the agent has no path. It then hands movement to root
 * motion and requests the leap action. Entering the leap state machine pulls the right foot to a
 * point beside the target. While the leap plays the entity is tilted onto the navmesh and back
 * upright, and leaving the state machine finishes the task.
 */
using System;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskAssassinateLeapInstigator : AnimationTaskBase, IAnimatorEventListener
{
    public const AnimationTaskType sTaskType = AnimationTaskType.AssassinateLeapInstigator;

    /// <summary>
    /// Shared template; the parameterless constructor builds the task from this one Parameters
    /// instance through ParametersTemplate.
    /// </summary>
    public new static readonly AnimationTaskProperties Properties = new AnimationTaskProperties { Layer = AnimationTaskManager.ELayer.Base, ParametersTemplate = new Parameters() };

    /// <summary>
    /// Side of the target the attacker comes from, computed once in the constructor; it picks the
    /// maximum leap range in OnUpdate.
    /// </summary>
    private AnimationController.Direction m_targetDir;

    /// <summary>
    /// Latches once the leap has been triggered, so the switch from agent steering to root motion
    /// runs only once.
    /// </summary>
    private bool m_initiated;

    /// <summary>
    /// Target's entity id, passed to the navmesh alignment so the attacker is tilted relative to
    /// the target's orientation.
    /// </summary>
    private EntityId m_targetId;


    public AnimationTaskAssassinateLeapInstigator()
        : this(ParametersTemplate)
    { }

    public AnimationTaskAssassinateLeapInstigator(Parameters _parameters)
        : base(_parameters)
    {
        Instigator = _parameters.Instigator;
        Target = _parameters.Target;

        // The target must carry an AnimationController; Unity's GetComponent returns null
        // otherwise and reading EntityId throws.
        m_targetId = Target.GetComponent<AnimationController>().EntityId;

        // agent
        // set target destination
        NavMeshPath path = new NavMeshPath();
        // The path is computed at once with CalculatePath and assigned. With root motion off, the
        // agent's position and rotation updates move the object during the approach.
        this.AnimationController.Agent.CalculatePath(Target.transform.position, path);
        this.AnimationController.Agent.SetPath(path);
        this.AnimationController.Agent.updatePosition = true;
        this.AnimationController.Agent.updateRotation = true;
        this.AnimationController.Agent.Resume();

        // cache state machine
        this.AnimationController.ApplyRootMotion = false;
        // Movement state keeps the animator playing locomotion while the agent walks.
        this.AnimationController.Animator.SetCurrentMovementState(Assets.Scripts.Animation.MovementState.Movement);
        this.AnimationController.StateMachine.StateMachineEntered += this.OnStateMachineEntered;
        this.AnimationController.StateMachine.StateMachineExited += this.OnStateMachineExited;
        // Registers for animator events so CameraEnd reaches OnAnimatorEvent.
        this.AnimationController.DataController.RegisterEventListener(this);

        // Evaluated only here, so the leap range uses the side seen at the start even if the
        // actors move.
        m_targetDir = AnimationHelper.DetermineDirection(Instigator, Target);
    }

    private void OnStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_AssassinationLeap))
        {
            // using AnimatorMatchTarget, apply custom offset that matches the original pixel offset of the animation

            Vector3 offset = Target.transform.position - Instigator.transform.position;
            // Worked example: target 1 unit along +x gives the unit vector (1,0,0), scaled to
            // (0.9,0,0). The lateral part (z,y,-x) is (0,0,-1), scaled to (0,0,-0.35). The match
            // point is target + (0.9,0,-0.35), just past the target and off to one side. If both
            // positions coincide, Vector3.Normalize leaves a zero vector.
            offset.Normalize();

            // offset (pixel based)
            offset *= 0.9f;

            // lateral offset (pixel based)
            Vector3 lateralOffset = new Vector3(offset.z, offset.y, -offset.x);
            lateralOffset *= 0.35f;

            // apply
            offset += lateralOffset;

            // Mask (1,0,1) with rotation weight 0 matches only x and z of the right foot, between
            // 5% and 23% of the state's normalized time.
            this.AnimationController.Animator.MatchTarget(
                    Target.transform.position + offset, //matching position
                    Quaternion.identity, //matching rotation
                    AvatarTarget.RightFoot, //matching what part of the body
                    new MatchTargetWeightMask(new Vector3(1, 0, 1), 0), //Identifies whether to match only the position, the rotation or both.
                    0.05f, //start match at
                    0.23f); //done matching

            // Clears the leap request made in OnUpdate now that the state machine is running; the
            // handler unsubscribes itself so this runs once.
            this.AnimationController.Animator.SetCurrentActionType(Assets.Scripts.Animation.ActionType.Default);
            this.AnimationController.StateMachine.StateMachineEntered -= this.OnStateMachineEntered;
        }
    }

    private void OnStateMachineExited(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_AssassinationLeap))
        {
            // Leaving the leap state machine is the only place that sets IsFinished.
            this.AnimationController.Animator.SetCurrentMovementState(Assets.Scripts.Animation.MovementState.Idle);
            IsFinished = true;
            this.AnimationController.StateMachine.StateMachineExited -= this.OnStateMachineExited;
        }
    }

    public override AnimationTaskType TaskType
    {
        get { return AnimationTaskType.AssassinateLeapInstigator; }
    }

    public static Parameters ParametersTemplate
    {
        get { return (Parameters)AnimationTaskAssassinateLeapInstigator.Properties.ParametersTemplate; }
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
        // call base first so IsFinished will return false if it waits for a path
        base.OnUpdate();

        // The approach phase runs each frame until the leap has been triggered.
        if (m_initiated == false)
        {
            // we need to start the leap when we are close enough to our destination
            Vector3 diff = Instigator.transform.position - Target.transform.position;
            // Height is dropped so a target on a step or ledge counts only by horizontal distance.
            diff.y = 0.0f;
            float distanceToTarget = diff.magnitude;
            // Example: if the range for this side were 3 and the flat distance 2.8, the leap
            // starts this frame.
            float maxLeapDistance = AnimationController.GetAssassinationLeapRangeMax(m_targetDir);

            // the rangeToDestination can be 0 if the pathfinding path is not yet available
            if (this.AnimationController.Agent.hasPath == false
                || distanceToTarget <= maxLeapDistance)
            {
                m_initiated = true;
                // Root motion takes over. The agent stops driving the transform and its path is
                // cleared so it no longer steers the body during the leap.
                this.AnimationController.ApplyRootMotion = true;
                this.AnimationController.Agent.updatePosition = false;
                this.AnimationController.Agent.updateRotation = false;
                this.AnimationController.Agent.Stop();
                this.AnimationController.Agent.ResetPath();
                
                this.AnimationController.Animator.SetCurrentActionType(Assets.Scripts.Animation.ActionType.AssassinateLeap);
                // Turns the attacker to face the target before the leap animation starts.
                this.AnimationController.NextRotation = AnimationHelper.AlignInstigatorToTarget(Instigator, Target);
            }
        }

        // Alignment runs only while the base layer is inside the leap state machine.
        if (this.AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base) == Assets.Scripts.Animation.AnimationStateMachineHashes.StateMachine_AssassinationLeap.NameHash)
        {
            // realign entity on navmesh while doing the kill animation

            AnimatorStateInfo animationState = this.AnimationController.Animator.GetCurrentAnimatorStateInfo(0);

            // Up to 75% of the clip the tilt toward the navmesh plane grows: normalizedTime 0.375
            // gives scale 0.5. After that, 0.875 gives alignmentScale 0.5, so the upright blend is
            // 0.5, and 1.0 gives upright weight 1.
            float normalizedTimeNavMeshAlign = 0.75f;
            float alignmentScale = 0.0f;
            if (animationState.normalizedTime < normalizedTimeNavMeshAlign)
            {
                alignmentScale = 1.0f * (animationState.normalizedTime / normalizedTimeNavMeshAlign);
                AnimationHelper.AlignEntityToNavMeshPlaneWithTargetOrientation(this.AnimationController.EntityId, this.AnimationController.Agent.areaMask, alignmentScale, m_targetId);
            }
            else
            {
                alignmentScale = 1.0f - (animationState.normalizedTime - normalizedTimeNavMeshAlign) / (1.0f - normalizedTimeNavMeshAlign);
                AnimationHelper.AlignEntityToUpVector(this.AnimationController.EntityId, Vector3.up, 1.0f - alignmentScale);
            }

           
        }
    }

    /// <summary>
    /// Editor gizmos: blue cubes mark both actors, and a red cube marks the last corner of the
    /// agent's path.
    /// </summary>
    public override void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(Instigator.transform.position, new Vector3(0.25f, 0.25f, 0.25f));
        Gizmos.DrawCube(Target.transform.position, new Vector3(0.25f, 0.25f, 0.25f));

        Gizmos.color = Color.red;
        if (this.AnimationController.Agent.hasPath)
        {
            NavMeshPath path = this.AnimationController.Agent.path;
            Vector3[] corners = path.corners;
            // Guarded by hasPath, so the path is expected to have at least one corner.
            Gizmos.DrawCube(corners[path.corners.Length - 1], new Vector3(0.25f, 0.25f, 0.25f));
        }
    }

    /// <summary>
    /// Removes the handlers as well, because the task can end before either state machine event
    /// fires. In C#, removing a handler that is no longer subscribed has no effect.
    /// </summary>
    public override void OnDispose()
    {
        base.OnDispose();
        this.AnimationController.DataController.UnregisterEventListener(this);
        this.AnimationController.StateMachine.StateMachineEntered -= this.OnStateMachineEntered;
        this.AnimationController.StateMachine.StateMachineExited -= this.OnStateMachineExited;
    }

    /// <summary>
    /// Only CameraEnd is handled; it ends the camera sequence. Every event returns false.
    /// </summary>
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

    /// <summary>
    /// Reports that the task cannot be cancelled, so it runs until the exit event finishes it.
    /// </summary>
    public override bool CanCancel()
    {
        return false;
    }

    /// <summary>
    /// Used as a struct for add/update
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.AssassinateLeapInstigator)
        { }

        public GameObject Instigator { get; set; }
        public GameObject Target { get; set; }
        public bool WithKillCam { get; set; }
    }
}
