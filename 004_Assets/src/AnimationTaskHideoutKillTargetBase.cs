/*
 * Plays the death of a target killed from a hideout (a haystack) by an instigator. The constructor
 * registers this task as an animator event listener on both the instigator's controller and its
 * own. It also subscribes to state entries, stops the nav agent, turns off root motion and snaps
 * to the low-profile idle. OnEnter works out the attack direction and the rotation toward it,
 * which OnUpdate slerps in over a short time. A ReactionStart event from either controller starts
 * the kill reaction, and the task finishes near the end of the fall-into-haystack state.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskHideoutKillTargetBase : AnimationTaskBase, IAnimatorEventListener
{
    public class Parameters : AnimationTaskParameters
    {
        public Parameters(AnimationTaskType _taskType) : base(_taskType) { }
        
        public GameObject Instigator { get; set; }
        public GameObject Target { get; set; }
        public float DistanceHideoutToTarget { get; set; }
    }

    /// <summary>
    /// Task type is supplied by the caller, so one class can serve several task types.
    /// </summary>
    public readonly AnimationTaskType sTaskType;

    private Quaternion m_InitialRotation = Quaternion.identity;
    private Quaternion m_TargetRotation = Quaternion.identity;
    /// <summary>
    /// Seconds needed for the slerp factor to go from 0 to 1.
    /// </summary>
    private float m_SlerpDurationSec = 0.2f;
    private float m_SlerpCurrent = 0f;
    private bool m_StartSlerp = false;

    private GameObject m_Instigator = null;
    private GameObject m_Target = null;
    private bool m_reactionStarted = false;
    private AnimationController.Direction m_TargetDir;
    private float m_DistanceHideoutToTarget = 0;
    
    public AnimationTaskHideoutKillTargetBase(Parameters _parameters, AnimationTaskType _taskType) : base(_parameters) {
        sTaskType = _taskType;
        
        m_Instigator = _parameters.Instigator;
        m_Target = _parameters.Target;
        m_DistanceHideoutToTarget = _parameters.DistanceHideoutToTarget;
        // Listens on the instigator's controller too, so its ReactionStart event can also start
        // the reaction; OnDispose removes both registrations.
        m_Instigator.GetComponent<AnimationController>().DataController.RegisterEventListener(this);
        AnimationController.DataController.RegisterEventListener(this);
        AnimationController.StateMachine.StateEntered += OnStateEntered;
        AnimationController.Agent.Stop();
        AnimationController.ApplyRootMotion = false;
        
        // A crossfade duration of 0 switches to the low-profile idle immediately.
        AnimationController.Animator.CrossFade(AnimationStateHashes.State_LowProfile_Idle_Footm.NameHash, 0);
    }

    public override AnimationTaskType TaskType
    {
        get
        {
            return sTaskType;
        }
    }

    private void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs _event) {
        if (AnimationStateHashes.IsStateContainedInArray(_event.State, AnimationStateHashes.States_HayStackGetKilled)) {
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
            // Unsubscribes at once, so only the first haystack-killed state entry sets the
            // reaction and the distance.
            AnimationController.StateMachine.StateEntered -= OnStateEntered;
            
            // Haystacktarget
            m_DistanceHideoutToTarget = Mathf.Clamp(m_DistanceHideoutToTarget, AnimationController.HaystackTargetDistanceMin, AnimationController.HaystackTargetDistanceMax);
            // Maps the clamped distance to 0..1 within the haystack range; for example, with min
            // 1, max 3 and distance 2.5 the value is (2.5 - 1) / 2 = 0.75, and any distance of 3
            // or more gives 1.
            AnimationController.Animator.SetDistanceToTarget(Mathf.Clamp01((m_DistanceHideoutToTarget - AnimationController.HaystackTargetDistanceMin) / (AnimationController.HaystackTargetDistanceMax - AnimationController.HaystackTargetDistanceMin)) );
        }
    }

    public override void OnEnter() {
        base.OnEnter();

        m_StartSlerp = true;

        m_TargetDir = AnimationHelper.DetermineDirection(m_Instigator, m_Target);
    
        // The slerp starts from the target's rotation at OnEnter and ends at the rotation aligned
        // with the attack direction.
        m_InitialRotation = m_Target.transform.rotation;
        m_TargetRotation = AnimationHelper.AlignTargetToTargetDirection(m_TargetDir, m_Instigator, m_Target);
    }

    private void OnStartReaction () {
        // Guards against a second ReactionStart, for example one from each registered controller,
        // applying the setup twice.
        if (!m_reactionStarted) {
            AnimationController.Agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            // Agent updates are turned off so that root motion, switched on below, moves the
            // character instead.
            AnimationController.Agent.updatePosition = false;
            AnimationController.Agent.updateRotation = false;

            AnimationController.Animator.SetCurrentReactionType(ReactionType.GetKilledFromHaystack);
            AnimationController.Animator.SetTargetDirection(m_TargetDir);
            AnimationController.ApplyRootMotion = true;

            m_reactionStarted = true;
        }
    }

    public virtual bool OnAnimatorEvent(AnimatorEvent _event) {
        switch (_event.Type) {
            case AnimatorEventType.ReactionStart: {
                OnStartReaction();
                break;
            }
        }
        return false;
    }

    public override void OnUpdate() {
        base.OnUpdate();

        // Slerp to dir
        var slerpFactor = Mathf.Clamp01(m_SlerpCurrent / m_SlerpDurationSec);
        if (m_StartSlerp && slerpFactor < 1.0f) {
            AnimationController.NextRotation = Quaternion.Slerp(m_InitialRotation, m_TargetRotation, slerpFactor);
            m_SlerpCurrent += LogicMain.FrameTime;
        }

        if (!IsFinished) {
            AnimatorStateInfo animatorState = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);

            // Only the fall-into-haystack states can finish the task, once base-layer normalized
            // time passes 0.9.
            if (AnimationStateHashes.IsStateContainedInArray(animatorState.fullPathHash, AnimationStateHashes.States_HayStackReactionFallIntoHaystack)) {
                IsFinished = animatorState.normalizedTime > 0.9f;
            }
        }
    }

    public override void OnDispose() {
        base.OnDispose();
        m_Instigator.GetComponent<AnimationController>().DataController.UnregisterEventListener(this);
        AnimationController.DataController.UnregisterEventListener(this);
    }

    public override bool CanCancel()
    {
        return false;
    }
}
