/*
 * Drives the victim's side of an airborne assassination. The task listens for animator events on
 * the instigator's data controller, not its own. The constructor turns off the target agent's
 * position and rotation updates, obstacle avoidance and root motion. OnEnter stops the agent and
 * fixes the facing rotation, direction and position the target is held to. Each update pulls the
 * target toward that pose until the instigator's ReactionStart arrives. After that, the reaction
 * is sent to the animator, and while the GetAssassinatedAir state machine runs, the body is
 * aligned to the navmesh. Exiting that state machine marks the task finished.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskAssassinateAirTarget : AnimationTaskBase, IAnimatorEventListener
{
  public new const AnimationTaskType sTaskType = AnimationTaskType.AssassinateAirTarget;

  public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
  {
    Layer = AnimationTaskManager.ELayer.Base,
    ParametersTemplate = new Parameters()
  };

  /// <summary>
  /// m_Instigator provides the animator events and direction source, and m_Target's Position is
  /// sampled in OnEnter as the pose to hold.
  /// </summary>
  Character m_Instigator;
  Character m_Target;
  private AnimationController.Direction m_TargetDir;
  private Quaternion m_TargetRotation = Quaternion.identity;
  private Vector3 m_TargetPosition = Vector3.zero;
  private bool m_reactionStarted = false;

  public AnimationTaskAssassinateAirTarget() : this(ParametersTemplate) { }

  public AnimationTaskAssassinateAirTarget(Parameters _parameters)
    : base(_parameters)
  {
    m_Instigator = _parameters.Instigator;
    m_Target = _parameters.Target;

    // Registering on the instigator's controller means its ReactionStart event drives this task's
    // reaction.
    m_Instigator.UnityComponentCache.AnimationController.DataController.RegisterEventListener(this);
    AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;
    AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;
    // disable position updates (updater transform/agent position & disable steering)
    AnimationController.Agent.updatePosition = false;
    AnimationController.Agent.updateRotation = false;
    AnimationController.Agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
    AnimationController.ApplyRootMotion = false;
  }

  public override AnimationTaskType TaskType { get { return AnimationTaskType.AssassinateAirTarget; } }
  public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

  private void OnStateMachineEntered(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
  {
    if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_GetAssassinatedAir))
    {
      // The reaction type set in OnStartReaction is cleared to Invalid once the reaction state
      // machine is entered.
      AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);

      AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
    }
  }

  private void OnStateMachineExited(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
  {
    if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_GetAssassinatedAir))
    {
      IsFinished = true;

      AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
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

  /// <summary>
  /// Guarded so that repeated ReactionStart events are ignored. The first one sends the reaction
  /// type and direction, then snaps facing and position instantly (time 0).
  /// </summary>
  private void OnStartReaction()
  {
    if (!m_reactionStarted)
    {
      AnimationController.Animator.SetCurrentReactionType(ReactionType.GetAssassinatedAirSingle);
      AnimationController.Animator.SetTargetDirection(m_TargetDir);
      m_reactionStarted = true;
      AnimationController.FaceDirection(m_TargetRotation * Vector3.forward, 0f);
      AnimationController.CorrectPosition(m_TargetPosition, 0f);
    }
  }

  public override void OnEnter()
  {
    base.OnEnter();

    AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);

    // Only the agent is stopped here; its path is left as it is.
    AnimationController.Agent.Stop();

    // mechanic stuff
    m_TargetDir = AnimationHelper.DetermineDirection(m_Instigator.GameObject, m_Target.GameObject);
    m_TargetRotation = AnimationHelper.AlignTargetToTargetDirection(m_TargetDir, m_Instigator.GameObject, m_Target.GameObject);
    // Direction, rotation and position must be set here, because the first OnUpdate already uses
    // them.
    m_TargetPosition = m_Target.Position;
  }

  public override void OnUpdate()
  {
    base.OnUpdate();

    // Both conditions are needed. The reaction must have started, and the base layer must be in
    // the GetAssassinatedAir state machine. Otherwise the target keeps being pulled toward the
    // stored pose.
    if (m_reactionStarted &&
      AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base) == AnimationStateMachineHashes.StateMachine_GetAssassinatedAir.NameHash)
    {
      AnimatorStateInfo currentAnimatorStateInfo = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
      // Normalized time is the blend amount, so alignment grows from 0 to full over the first
      // play-through of the state.
      AnimationHelper.AlignEntityToNavMeshPlane(AnimationController.EntityId, AnimationController.Agent.areaMask, currentAnimatorStateInfo.normalizedTime);
    }
    else
    {
      AnimationController.FaceDirection(m_TargetRotation * Vector3.forward, 0.1f);
      AnimationController.CorrectPosition(m_TargetPosition, 0.1f);
    }
  }

  public override bool CanCancel()
  {
    return false;
  }

  public override void OnDispose()
  {
    base.OnDispose();
    // The instigator may be gone by disposal, so unregistering from its controller is done only
    // while it is still valid and attached.
    if (m_Instigator.IsValid && m_Instigator.IsAttached)
    {
      m_Instigator.UnityComponentCache.AnimationController.DataController.UnregisterEventListener(this);
    }
  }

  public class Parameters : AnimationTaskParameters
  {
    public Parameters() : base(AnimationTaskType.AssassinateAirTarget)
    {}

    public Character Instigator { get; set; }
    public Character Target { get; set; }
  }
}
