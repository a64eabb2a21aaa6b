/*
 * Drives the character being knocked out in a blackjack takedown. The constructor stops its
 * navigation agent, turns root motion off and subscribes to the instigator's animator events, so
 * the reaction is started by the attacker's ReactionStart event rather than by this character's
 * own animation. Each update turns the character over 0.2 s toward a facing built from the
 * instigator and the hit direction, and keeps it on the nav mesh. The reaction switches root
 * motion on and drives the animator into the blackjack reaction, after which the task may be
 * cancelled.
 */
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Stats;

public class AnimationTaskBlackjackTarget : AnimationTaskBase, IAnimatorEventListener
{
    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.BlackjackTarget) { }

        public EntityId Instigator { get; set; }

        public EntityId Target { get; set; }

        public AnimationController.Direction TargetDir { get; set; }
    }

    public const AnimationTaskType sTaskType = AnimationTaskType.BlackjackTarget;
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        ParametersTemplate = new Parameters(),
        Layer = AnimationTaskManager.ELayer.Base
    };

    private const float SlerpDurationSec = 0.2f;

    public override AnimationTaskType TaskType
    {
        get { return AnimationTaskType.BlackjackTarget; }
    }

    private float m_slerpCurrent;
    private bool m_startSlerp;
    private Quaternion m_initialRotation = Quaternion.identity;
    private Quaternion m_targetRotation = Quaternion.identity;
    private EntityId m_instigator = EntityId.InvalidId;
    private readonly Character m_targetChar;
    private readonly AnimationController.Direction m_targetDir;
    private bool m_reactionStarted;
    /// <summary>
    /// Saved in OnStartReaction; if no reaction ever started it keeps its default false, which
    /// OnExit writes back.
    /// </summary>
    private bool m_rootMotion;

    public static Parameters ParametersTemplate
    {
        get { return (Parameters)Properties.ParametersTemplate; }
    }

    public AnimationTaskBlackjackTarget() : this(ParametersTemplate) { }

    public AnimationTaskBlackjackTarget(Parameters _parameters) : base(_parameters)
    {
        m_instigator = _parameters.Instigator;
        m_targetChar = _parameters.Target.GetEntity<Character>();
        m_targetDir = _parameters.TargetDir;

        // Listens on the instigator's controller rather than this one, so the instigator must
        // resolve here; OnDispose unregisters only if the instigator is still attached.
        m_instigator.GetEntity<Character>().UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);

        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;

        AnimationController.Agent.Stop();
        AnimationController.Agent.ResetPath();
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        // Root motion stays off until the reaction starts.
        AnimationController.ApplyRootMotion = false;
    }

    /// <summary>
    /// On entering the reaction state machine, the reaction type is reset to Invalid and the
    /// handler removes itself, so this runs once.
    /// </summary>
    private void OnStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_BlackjackReaction))
        {
            AnimatorExtensions.SetCurrentReactionType(AnimationController.Animator, ReactionType.Invalid);
            AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
        }
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        // Filtered by the blackjack state hashes, because these events come from the instigator's
        // animator.
        if (!AnimationStateHashes.IsStateContainedInArray(
            _event.StateNameHash,
            AnimationStateHashes.States_Blackjack))
        {
            return false;
        }

        AnimatorEventType type = _event.Type;
        switch (type)
        {
            case AnimatorEventType.ReactionStart:
                {
                    OnStartReaction();
                    break;
                }
            default:
                {
                    // nothing
                    break;
                }
        }

        return false;
    }

    private void OnStartReaction()
    {
        // Guards against a repeated ReactionStart event.
        if (m_reactionStarted)
        {
            return;
        }

        CameraStateHelper.OnCameraStart();

        m_rootMotion = AnimationController.ApplyRootMotion;
        AnimationController.ApplyRootMotion = true;
        AnimatorExtensions.SetCurrentReactionType(AnimationController.Animator, ReactionType.BlackjackReaction);
        AnimatorExtensions.SetTargetDirection(AnimationController.Animator, m_targetDir);
        // Stop action is cleared here and set again in OnExit.
        AnimatorExtensions.SetCurrentStopAction(AnimationController.Animator, false);

        m_reactionStarted = true;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        
        m_startSlerp = true;
        
        AnimatorExtensions.SetCurrentMovementState(AnimationController.Animator, MovementState.Idle);
        m_initialRotation = AnimationController.NextRotation;

        var instigator = m_instigator.TryGetEntity<Character>();
        if (instigator != null && instigator.IsAttached)
        {
            // Without an attached instigator the goal rotation is the start rotation, so the slerp
            // keeps the current facing.
            m_targetRotation = AnimationHelper.AlignTargetToTargetDirection(m_targetDir, instigator.GameObject, m_targetChar.GameObject);
        }
        else
        {
            m_targetRotation = m_initialRotation;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Slerp fraction from accumulated frame time: for example, 0.1 s gives 0.5. The rotation
        // is written only while the fraction is below 1.
        float duration = Mathf.Clamp01(m_slerpCurrent / SlerpDurationSec);
        if (m_startSlerp && duration < 1.0f)
        {
            AnimationController.NextRotation = Quaternion.Slerp(m_initialRotation, m_targetRotation, duration);
            m_slerpCurrent += LogicMain.FrameTime;
        }

        // Runs on every update, including after the turn has ended.
        AnimationHelper.StayOnNavMesh(m_targetChar);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        AnimatorExtensions.SetCurrentStopAction(AnimationController.Animator, true);
        AnimationController.ApplyRootMotion = m_rootMotion;
    }

    public override bool CanCancel()
    {
        // Can be cancelled only after the reaction has started.
        return m_reactionStarted;
    }

    public override void OnDispose()
    {
        base.OnDispose();

        Character instigator = m_instigator.TryGetEntity<Character>();
        if (instigator != null && instigator.IsAttached)
        {
            instigator.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
        }
    }
}
