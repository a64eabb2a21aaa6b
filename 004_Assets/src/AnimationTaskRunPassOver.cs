/*
 * Takes a character over an off-mesh link with a parkour animation that grabs a roof edge and
 * lands past it. OnEnter hands movement to root motion and finds a landing point on the NavMesh.
 * It then starts the run-over at once, or first plays a turn if the character faces more than
 * TurnMinAngle away from the landing. After that, animator events steer the task: TurnEnd starts
 * the run-over, the Switch events pick the hand or foot to match, MatchStart aims that limb at the
 * edge and later at the landing, MatchEnd marks the edge as passed, and TaskEnd finishes. OnExit
 * resets the animator parameters and warps the agent back onto the NavMesh.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion;

using UnityEngine;

/// <summary>
/// This task is played by an npc jumping on a roof over a link (officially jump down using parkour entry on link)
/// </summary>
public class AnimationTaskRunPassOver : AnimationTaskBase, IParkourAnimation, IAnimatorEventListener
{
    public const AnimationTaskType sTaskType = AnimationTaskType.RunPassOver;

    /// <summary>
    /// Used both as the distance ahead of the link end to look for a landing point and as the
    /// search radius for it. For example, a link ending at the origin and facing +z is sampled
    /// around (0, 0, 0.5) within 0.5.
    /// </summary>
    public static float LandOffset = 0.5f;

    /// <summary>
    /// The distance OnUpdate keeps from the edge while waiting for the first match.
    /// </summary>
    public static float TargetDistanceToWall = 0.5f;

    /// <summary>
    /// In degrees. If the character faces further than this from the landing direction, it turns
    /// before the run-over starts.
    /// </summary>
    public static float TurnMinAngle = 90f;
    #region AnimationTask implementation

    public override AnimationTaskType TaskType { get { return AnimationTaskType.RunPassOver; } }

    #endregion

    public AnimationTaskRunPassOver() : this(ParametersTemplate)
    {
    }

    /// <summary>
    /// Stays true until the first MatchStart. While it is true, OnUpdate holds the character at
    /// TargetDistanceToWall from the edge.
    /// </summary>
    private bool m_beforeMatching = true;
    private OffMeshLinkEntity m_link;
    private Vector3 m_startPosition;
    private Vector3 m_endPosition;
    private Vector3 m_matchPoint = Vector3.zero;

    private EdgeObject m_edge;

    /// <summary>
    /// Set by a MatchEnd that follows a MatchStart. From then on, MatchStart aims at the landing
    /// instead of the edge, and TryStartMatching reads the second match window.
    /// </summary>
    private bool m_passedEdge;

    /// <summary>
    /// Makes MatchEnd do nothing unless a MatchStart came first.
    /// </summary>
    private bool m_startedFirstMatch;

    /// <summary>
    /// Set by MatchStart and cleared once MatchTarget has been issued or MatchEnd arrives. While it
    /// is set, OnUpdate keeps retrying the match.
    /// </summary>
    private bool m_askMatch = false;

    /// <summary>
    /// Position weight 1 on every axis and rotation weight 0, so only the limb's position is
    /// matched.
    /// </summary>
    private static MatchTargetWeightMask s_weightMask = new MatchTargetWeightMask(new Vector3(1f, 1f, 1f), 0f);

    /// <summary>
    /// The limb to match starts as the left hand until a Switch event changes it.
    /// </summary>
    private AvatarTarget m_matchBodyPart = AvatarTarget.LeftHand;
    private HumanBodyBones m_matchBone = HumanBodyBones.LeftHand;
    /// <summary>
    /// The matched bone's transform, or the controller's own transform when the bone is not found.
    /// </summary>
    private Transform m_matchTransform;

    /// <summary>
    /// True from the start of the turn until TurnEnd.
    /// </summary>
    private bool m_waitForTurn = false;

    private NpcTurnDirection m_turnDirection;


    /// <summary>
    /// The part of the needed angle that the chosen turn animation does not cover. OnUpdate removes
    /// it gradually.
    /// </summary>
    private float m_turnCorrectionAngle;

    private Vector3 m_faceDirection;

    public float Height { get; private set; }

    public Vector3 Destination { get { return m_endPosition; } }

    public AnimationTaskRunPassOver(Parameters _parameters)
        : base(_parameters)
    {
        m_link          = _parameters.OffMeshLink;
        // Positive when the link goes down. For example, a start height of 6 and an end height of
        // 2 give 4, which is recorded as the player's fall height after the edge.
        Height = _parameters.OffMeshLink.StartPosition.y - _parameters.OffMeshLink.EndPosition.y;
    }

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    #region Parameters

    public static new Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.RunPassOver)
        {
        }

        public OffMeshLinkEntity OffMeshLink { get; set; }
    }

    #endregion

    public override void OnEnter()
    {
        base.OnEnter();

        // From here the agent no longer moves or rotates the transform, and root motion from the
        // animation drives the character.
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;
        AnimationController.ApplyRootMotion = true;

        m_startPosition = AnimationController.NextPosition;
        NavMeshHit hitinfo;
        // Looks for a landing point on walkable NavMesh a little ahead of the link end, along the
        // link's facing. If none is found, it falls back to the raw link end.
        if (NavMesh.SamplePosition(m_link.EndPosition + m_link.Rotation * Vector3.forward * LandOffset, out hitinfo, LandOffset, SharedBaseLib.System.NavMeshLayers.WalkableLayerMaskPreset))
            m_endPosition = hitinfo.position;
        else
        {
            m_endPosition = m_link.EndPosition;
            Debug.LogWarning("Could not find proper NavMesh position to land, using link end position");
        }

        // Without climb route entries there is no edge to grab, so the task finishes at once and
        // never registers for animator events.
        if (m_link.ClimbRoute == null || m_link.ClimbRoute.ClimbRouteEntries.Count < 1)
        {
            IsFinished = true;
            return;
        }

        AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);

        // The horizontal direction from start to landing, normalised.
        m_faceDirection = (m_endPosition - m_startPosition);
        m_faceDirection.y = 0;
        m_faceDirection.Normalize();

        // The signed angle is positive when the landing lies to the character's right. Facing +z
        // with the landing at +x gives +90, which is not over 90, so no turn. A landing straight
        // behind gives a dot of 0, and Mathf.Sign(0) is 1, so the angle is +180 and the character
        // turns first.
        var angle = Vector3.Angle(m_faceDirection, AnimationController.transform.forward) * Mathf.Sign(Vector3.Dot(m_faceDirection, AnimationController.transform.right));
        if (Mathf.Abs(angle) > TurnMinAngle)
        {
            var speed = AnimationController.Animator.GetCurrentSpeed();
            // The speed is capped at 0.4 for the turn: 1.0 becomes 0.4, while 0.2 stays 0.2.
            var targetSpeed = Mathf.Min(speed, 0.4f);
            AnimationController.Animator.SetCurrentSpeed(targetSpeed);
            m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0.0f, angle);
            m_turnCorrectionAngle = angle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
            AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
            AnimationController.Animator.SetCurrentMovementState(Assets.Scripts.Animation.MovementState.Turn);
            m_waitForTurn = true;
        }
        else
        {
            StartRunPassOver();
        }
    }

    private void StartRunPassOver()
    {
        // This entry exists because OnEnter returns early when the route is empty.
        ClimbRouteEntry first = m_link.ClimbRoute.ClimbRouteEntries[0];
        float dist = first.ClosestPoint.y - m_startPosition.y;
        // The height of the edge above the start, clamped to 0.01 through 1.49. An edge 2 above
        // the start gives 1.49, and an edge below the start gives 0.01.
        dist = Mathf.Clamp(dist, 0.01f, 1.49f);
        m_edge = first.Edge;
        m_matchPoint = first.ClosestPoint;
        AnimationController.Animator.SetCurrentClimbDirection(eDirection.Up);
        AnimationController.Animator.SetCurrentRoofEdge(true);
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Parkour);
        AnimationController.Animator.SetCurrentEdgeDistance(dist);
        AnimationController.Animator.SetCurrentGeneralState(Assets.Scripts.Animation.GeneralState.OnLink);
        AnimationController.Animator.SetCurrentMovementState(Assets.Scripts.Animation.MovementState.Movement);
        var direction = m_endPosition - m_startPosition;
        direction.y = 0;
        // The clear distance forward is measured from the landing point along the horizontal
        // start-to-landing direction, with 2.0 passed as the limit.
        var dis = ParcourHelper.ClearDistanceForward(m_endPosition, direction.normalized, 2.0f, -1);
        AnimationController.Animator.SetCurrentEdgeDistanceZ(dis);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        // Undoes the animator parameters set in StartRunPassOver.
        AnimationController.Animator.SetCurrentRoofEdge(false);
        AnimationController.Animator.SetCurrentClimbDirection(eDirection.Invalid);
        AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
        AnimationController.Animator.SetCurrentEdgeDistance(AnimationController.Invalid);
        AnimationController.Animator.SetCurrentGeneralState(Assets.Scripts.Animation.GeneralState.Default);

        NavMeshHit hitinfo;
        // The agent stopped driving the position on enter, so it is warped to the nearest NavMesh
        // point within 20 of the controller's next position. If no point is found, the agent is
        // left as it is.
        if (NavMesh.SamplePosition(AnimationController.NextPosition, out hitinfo, 20f, AnimationController.Agent.areaMask))
            AnimationController.Agent.Warp(hitinfo.position);
    }

    public override void OnDispose()
    {
        base.OnDispose();
        AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
    }

    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        switch (_event.Type)
        {
            case AnimatorEventType.TaskEnd:
                IsFinished = true;
                break;
            case AnimatorEventType.SwitchToLeftHand:
                m_matchBodyPart = AvatarTarget.LeftHand;
                m_matchBone = HumanBodyBones.LeftHand;
                break;
            // A switch to two hands from the left keeps matching the left hand.
            case AnimatorEventType.SwitchToTwoHandsFromLeft:
                m_matchBodyPart = AvatarTarget.LeftHand;
                m_matchBone = HumanBodyBones.LeftHand;
                break;
            case AnimatorEventType.SwitchToRightHand:
                m_matchBodyPart = AvatarTarget.RightHand;
                m_matchBone = HumanBodyBones.RightHand;
                break;
            // A switch to two hands from the right keeps matching the right hand.
            case AnimatorEventType.SwitchToTwoHandsFromRight:
                m_matchBodyPart = AvatarTarget.RightHand;
                m_matchBone = HumanBodyBones.RightHand;
                break;
            case AnimatorEventType.SwitchToLeftFoot:
                m_matchBodyPart = AvatarTarget.LeftFoot;
                m_matchBone = HumanBodyBones.LeftFoot;
                break;
            case AnimatorEventType.SwitchToRightFoot:
                m_matchBodyPart = AvatarTarget.RightFoot;
                m_matchBone = HumanBodyBones.RightFoot;
                break;
            case AnimatorEventType.MatchStart:
                m_beforeMatching = false;
                m_startedFirstMatch = true;
                m_matchTransform = AnimationController.Animator.GetBoneTransform(m_matchBone);
                // This falls back to the controller transform when the animator returns no bone
                // for the chosen limb.
                if (m_matchTransform == null)
                {
                    m_matchTransform = AnimationController.transform;
                }
                if (!m_passedEdge)
                {
                    // Before the edge is passed, the target is the point on the edge closest to
                    // the limb, raised by 0.1.
                    m_matchPoint = m_edge.ClosestPointCharacterFoot(m_matchTransform.position, AnimationController.NextPosition);
                    m_matchPoint += (Vector3.up * 0.1f);
                }
                else
                {
                    // After the edge, the target is 1 ahead of the character at landing height. It
                    // is snapped to walkable NavMesh within 0.5, or else set to the landing point.
                    m_matchPoint = AnimationController.NextPosition + AnimationController.NextRotation * Vector3.forward * 1f;
                    m_matchPoint.y = m_endPosition.y;
                    NavMeshHit hitinfo;
                    if (NavMesh.SamplePosition(m_matchPoint, out hitinfo, 0.5f, SharedBaseLib.System.NavMeshLayers.WalkableLayerMaskPreset))
                        m_matchPoint = hitinfo.position;
                    else
                    {
                        m_matchPoint = m_endPosition;
                    }
                    if (Owner.Entity == LogicMain.PlayerEntity)
                        AssassinExtensions.SetLastFallHeight(PlayerHelper.Entity, Height);
                }
                m_askMatch = true;
                // The match is tried at once. If no match window is available yet, m_askMatch
                // stays set and OnUpdate retries.
                TryStartMatching();
                break;
            case AnimatorEventType.MatchEnd:
                if (m_startedFirstMatch)
                {
                    m_passedEdge = true;
                    m_beforeMatching = false;
                    m_askMatch = false;
                }
                break;
            case AnimatorEventType.TurnEnd:
                // The run-over only starts if a turn was pending. A TurnEnd at any other time only
                // clears the flag.
                if (m_waitForTurn)
                {
                    StartRunPassOver();
                }
                m_waitForTurn = false;
                break;
            default:
                break;
        }

        return false;
    }

    private void TryStartMatching()
    {
        float startPos;
        float endPos;
        // The match window is read at index 0 before the edge and index 1 after it.
        bool hasMatchTarget = AnimationHelper.GetMatchTargetData(AnimationController, out startPos, out endPos, 0, m_passedEdge ? 1 : 0);

        AnimatorStateInfo animationState = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);

        if (hasMatchTarget)
        {
            // The end time comes from the match window. The identity rotation has no effect,
            // because the weight mask gives rotation a weight of 0.
            AnimationController.Animator.MatchTarget(m_matchPoint, Quaternion.identity, m_matchBodyPart, s_weightMask, animationState.normalizedTime * 0.0f, endPos);
            m_askMatch = false;
        }
    }

    public override bool CanCancel()
    {
        return false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (m_waitForTurn)
        {
            // Each frame, the difference between the remaining angle and its damped value is
            // applied as yaw, and the damped value becomes the new remainder.
            var speed = Damping.Damp(m_turnCorrectionAngle, 0, 0.2f, 1f);
            AnimationController.NextRotation = Quaternion.Euler(0.0f, m_turnCorrectionAngle - speed, 0.0f) * AnimationController.NextRotation;
            m_turnCorrectionAngle = speed;
            // The character is kept on the NavMesh while root motion turns it.
            AnimationHelper.StayOnNavMesh(AnimationController.EntityId);
        }
        else
        {
            // After the turn, the character keeps turning toward the link's forward direction.
            AnimationController.FaceDirection(m_link.Rotation * Vector3.forward, 0.1f);

            if (m_beforeMatching)
            {
                // Holds the character at TargetDistanceToWall from the match point, along the
                // edge's first normal, until matching begins.
                AnimationController.KeepDistance(m_matchPoint, m_edge.Normals[0], TargetDistanceToWall, false, 0.1f);
            }

            if (m_askMatch)
            {
                TryStartMatching();
            }
        }
    }
}
