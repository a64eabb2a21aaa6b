/*
 * Drives the attacker's side of an airborne assassination. The constructor records the target's
 * starting position and a camera orientation taken from the relative direction. OnEnter turns off
 * navigation-agent steering, enables root motion, and passes the jump height and horizontal
 * distance to the animator. Animator events then run the sequence: MatchStart starts a MatchTarget
 * that pulls the agent's transform toward an offset point around the target, and ReactionStart
 * stops the per-frame facing and allows navmesh alignment. The task finishes when the
 * assassination state machine is exited, and disposal removes its handlers and warps the agent to
 * the last match point.
 */
using Assets.Scripts.Animation;
using UnityEngine;

public class AnimationTaskAssassinateAirInstigator : AnimationTaskBase, IAnimatorEventListener
{
  public new const AnimationTaskType sTaskType = AnimationTaskType.AssassinateAirInstigator;

  /// <summary>
  /// Both offsets are rotated by m_targetRotation and added to the target's starting position. The
  /// first match uses FirstMatchOffset (2.6 along the rotated up axis, 0.2 along the rotated back
  /// axis), and every later match uses SecondMatchOffset.
  /// </summary>
  public static Vector3 FirstMatchOffset = new Vector3(0f, 2.6f, -0.2f);
  public static Vector3 SecondMatchOffset = new Vector3(-0.05f, -0.05f, 0.2f);

  public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
  {
    Layer = AnimationTaskManager.ELayer.Base,
    ParametersTemplate = new Parameters()
  };

  /// <summary>
  /// m_targetPosition is sampled once in the constructor, so match points and the camera reference
  /// ignore any later target movement. m_targetRotation is set in OnEnter, and m_targetOrientation
  /// is used only by GetCameraRef.
  /// </summary>
  private AnimationController.Direction m_targetDir;
  private Quaternion m_targetRotation = Quaternion.identity;
  private Vector3 m_targetPosition = Vector3.zero;
  private Quaternion m_targetOrientation = Quaternion.identity;

  /// <summary>
  /// Set only when a second or later match begins; it gates navmesh alignment in OnUpdate.
  /// </summary>
  private bool m_allowAlignment;

  /// <summary>
  /// Raised by MatchStart and cleared only when GetMatchTargetData succeeds, so OnUpdate retries
  /// the match every frame until it starts.
  /// </summary>
  private bool m_askMatch;
  private AvatarTarget m_matchBodyPart;
  private Vector3 m_matchPosition = Vector3.zero;
  private bool m_reactionStarted;
  private Transform m_matchTransform;
  private bool m_firstMatch = true;

  /// <summary>
  /// Full position weight and zero rotation weight: MatchTarget moves the body part but ignores the
  /// Quaternion.identity rotation passed to it.
  /// </summary>
  private static MatchTargetWeightMask s_weightMask = new MatchTargetWeightMask(
    new Vector3(1f, 1f, 1f), 0f);

  public AnimationTaskAssassinateAirInstigator() : this(ParametersTemplate) { }

  /// <summary>
  /// The subscriptions and listener registration made here are undone in OnDispose. Each state
  /// machine handler also removes itself once its state machine is seen.
  /// </summary>
  public AnimationTaskAssassinateAirInstigator(Parameters _parameters)
    : base(_parameters)
  {
    Instigator = _parameters.Instigator;
    Target = _parameters.Target;
    m_targetPosition = Target.transform.position;

    AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;
    AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;
    AnimationController.DataController.RegisterEventListener(this);

    m_targetDir = AnimationHelper.DetermineDirection(Instigator, Target);
    m_targetOrientation = AnimationHelper.AlignTargetToTargetDirection(m_targetDir, Instigator, Target);
  }

  public override AnimationTaskType TaskType { get { return AnimationTaskType.AssassinateAirInstigator; } }
  public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }
  public GameObject Target { get; private set; }
  public GameObject Instigator { get; private set; }

  public override void OnEnter()
  {
    base.OnEnter();

    // root motion for entering assassination anim
    AnimationController.ApplyRootMotion = true;

    // disable position updates (updater transform/agent position & disable steering)
    AnimationController.Agent.updatePosition = false;
    AnimationController.Agent.updateRotation = false;
    AnimationController.Agent.Stop();
    AnimationController.Agent.ResetPath();

    // set jump state parameters
    Vector3 targetVec = Instigator.transform.position - Target.transform.position;
    Vector3 jumpDist = targetVec;
    jumpDist.y = 0f;
    // Uses the horizontal distance only. Attacker 3 above and 4 across gives Z 4 and Y 3.
    float distanceZ = jumpDist.magnitude;
    // AssassinateAir is reset to Default as soon as the AssassinationAir state machine is entered.
    AnimationController.Animator.SetCurrentActionType(ActionType.AssassinateAir);
    AnimationController.Animator.SetCurrentJumpDistanceY(targetVec.y);
    AnimationController.Animator.SetCurrentJumpDistanceZ(distanceZ);

    // mechanic stuff
    m_targetRotation = AnimationHelper.AlignInstigatorToTarget(Instigator, Target);
  }

  private void OnStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
  {
    // Other state machines entered meanwhile are ignored, and the handler stays subscribed until
    // this one appears.
    if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_AssassinationAir))
    {
      AnimationController.Animator.SetCurrentActionType(ActionType.Default);

      AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
    }
  }

  private void OnStateMachineExited(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
  {
    if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_AssassinationAir))
    {
      // Leaving the assassination state machine sets Idle and marks the task finished.
      AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);

      IsFinished = true;

      AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
    }
  }

  public override void OnUpdate()
  {
    base.OnUpdate();

    // Until ReactionStart arrives, the instigator is turned each frame toward m_targetRotation's
    // forward axis.
    if (!m_reactionStarted)
    {
      AnimationController.FaceDirection(m_targetRotation * Vector3.forward, 0.1f);
    }

    if (m_askMatch)
    {
      TryStartMatching();
    }

    if (AnimationController.Animator.isMatchingTarget && m_matchTransform != null)
    {
      Vector3 matchTransformPos = m_matchTransform.position;
      Vector3 remainingDeltaPos = m_matchPosition - matchTransformPos;
      if (m_reactionStarted && m_allowAlignment)
      {
        // The blend factor grows as the match point nears. With FrameTime 0.02 and 1 or more units
        // left, it is 0.02/(0.02+0.1) ≈ 0.17; with 0 units left, it is 1.
        AnimationHelper.AlignEntityToNavMeshPlane(AnimationController.EntityId, AnimationController.Agent.areaMask, LogicMain.FrameTime / (LogicMain.FrameTime + 0.1f * Mathf.Clamp01(remainingDeltaPos.magnitude)));
      }
    }
  }

  /// <summary>
  /// Starts a MatchTarget if AnimationHelper returns a match window. On failure m_askMatch stays
  /// true, so OnUpdate calls this again next frame.
  /// </summary>
  private void TryStartMatching()
  {
    float normalizedEndTime;
    float rawDuration;
    bool success = AnimationHelper.GetMatchTargetData(AnimationController, out rawDuration, out normalizedEndTime);

    // Layer 0's current normalized time becomes the match start, so matching begins from the
    // current playback point.
    AnimatorStateInfo currentAnimatorStateInfo = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);

    if (success)
    {
      m_matchTransform = AnimationController.Agent.transform;

      // Only the first successful call uses FirstMatchOffset and clears the flag. Every later call
      // uses SecondMatchOffset and enables navmesh alignment.
      if (m_firstMatch)
      {
        m_matchPosition = m_targetPosition + m_targetRotation * FirstMatchOffset; // unrotated target position + aligned target offset
        m_firstMatch = false;
      }
      else
      {
        m_matchPosition = m_targetPosition + m_targetRotation * SecondMatchOffset; // unrotated target position + aligned target offset
        m_allowAlignment = true;
      }

      AnimationController.Animator.MatchTarget(m_matchPosition, Quaternion.identity, m_matchBodyPart, s_weightMask, currentAnimatorStateInfo.normalizedTime, normalizedEndTime);

      m_askMatch = false;
    }
  }

  public override void OnExit(bool _isCanceled)
  {
    base.OnExit(_isCanceled);
  }

  /// <summary>
  /// Draws blue cubes at both characters and a red cube at the last corner of the agent's path,
  /// when one exists.
  /// </summary>
  public override void OnDrawGizmos()
  {
    // draw source/target debug objects
    Gizmos.color = Color.blue;
    Gizmos.DrawCube(Instigator.transform.position, new Vector3(0.25f, 0.25f, 0.25f));
    Gizmos.DrawCube(Target.transform.position, new Vector3(0.25f, 0.25f, 0.25f));

    Gizmos.color = Color.red;
    if (AnimationController.Agent.hasPath)
    {
      NavMeshPath path = AnimationController.Agent.path;
      Vector3[] corners = path.corners;

      Gizmos.DrawCube(corners[corners.Length - 1], new Vector3(0.25f, 0.25f, 0.25f));
    }
  }

  public override void OnDispose()
  {
    base.OnDispose();

    AnimationController.DataController.UnregisterEventListener(this);
    AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
    AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
    // Agent position updates were off during the task, so the agent is moved explicitly to the
    // last computed match point.
    AnimationController.Agent.Warp(m_matchPosition);
  }

  /// <summary>
  /// Always returns false. Camera events are forwarded to CameraStateHelper. ReactionStart only
  /// sets a flag read by OnUpdate.
  /// </summary>
  public bool OnAnimatorEvent(AnimatorEvent _event)
  {
    switch (_event.Type)
    {
      case AnimatorEventType.CameraStart:
        CameraStateHelper.OnCameraStart();
        break;
      case AnimatorEventType.CameraEnd:
        CameraStateHelper.OnCameraEnd();
        break;
      case AnimatorEventType.MatchStart:
        // For second and later matches, facing snaps instantly (time 0) and root motion is
        // switched on before matching starts.
        if (!m_firstMatch)
        {
          AnimationController.FaceDirection(m_targetRotation * Vector3.forward, 0f);
          AnimationController.ApplyRootMotion = true;
        }
        m_askMatch = true;
        // Tries immediately so the match can start this frame; OnUpdate retries if it fails.
        TryStartMatching();
        break;
      case AnimatorEventType.ReactionStart:
        m_reactionStarted = true;
        break;
    }
    return false;
  }

  /// <summary>
  /// The task cannot be cancelled once created.
  /// </summary>
  public override bool CanCancel()
  {
    return false;
  }

  public Vector3 GetInitialTargetPos()
  {
    return m_targetPosition;
  }

  public AnimationController.Direction GetTargetDirection()
  {
    return m_targetDir;
  }

  public void GetCameraRef(out Vector3 _pos, out Quaternion _rot)
  {
    // The camera reference sits 0.057 to the left of the target's starting position and 0.764
    // behind it, in m_targetOrientation's frame.
    _pos = m_targetPosition + m_targetOrientation * Vector3.right * -0.057f + m_targetOrientation * Vector3.forward * -0.764f;
    _rot = m_targetOrientation;
  }

  public class Parameters : AnimationTaskParameters
  {
    public Parameters() : base(AnimationTaskType.AssassinateAirInstigator)
    {}

    public GameObject Instigator { get; set; }
    public GameObject Target { get; set; }
    public bool WithKillCam { get; set; }
  }
}
