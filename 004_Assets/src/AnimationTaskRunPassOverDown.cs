/*
 * Moves a character down over an edge along an off-mesh link, with root motion driving it instead
 * of the navigation agent. OnEnter picks a landing point on the NavMesh just past the link end. If
 * the character faces too far away from that point it plays a turn first, and the TurnEnd animator
 * event then calls StartRunPassOverDown; otherwise that method runs at once and feeds edge and
 * jump distances into the animator. Animator events choose which body part to match and request
 * target matching, first toward the edge and, after MatchEnd, toward the ground ahead; OnUpdate
 * keeps retrying a pending match. TaskEnd finishes the task, and OnExit resets the animator
 * parameters and warps the agent back onto the NavMesh.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion;
using UnityEngine;
using SolraDor.Utils.Extensions;


public class AnimationTaskRunPassOverDown : AnimationTaskBase, IParkourAnimation, IAnimatorEventListener
{
    public const AnimationTaskType sTaskType = AnimationTaskType.RunPassOverDown;
    /// <summary>
    /// Used twice in OnEnter: as the distance the landing probe is pushed forward along the link's
    /// facing past its end, and as the NavMesh search radius around that probe.
    /// </summary>
    public static float LandOffset = 0.5f;
    /// <summary>
    /// Degrees. OnEnter plays a turn first only when the absolute signed angle to the landing
    /// direction is strictly greater than this, so a landing exactly 90 degrees to the side still
    /// starts the run-over directly.
    /// </summary>
    public static float TurnMinAngle = 90f;
    /// <summary>
    /// Supplies start and end positions, rotation and climb route. It is read from the parameters
    /// in the constructor, so Parameters.OffMeshLink must be set before construction.
    /// </summary>
    private OffMeshLinkEntity m_link;

    public static readonly AnimationTaskProperties Properties =
        new AnimationTaskProperties()
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

    private Vector3 m_startPosition;
    /// <summary>
    /// Landing point after NavMesh sampling, or the raw link end if sampling fails; Destination
    /// exposes it.
    /// </summary>
    private Vector3 m_endPosition;

    /// <summary>
    /// Edge from the first climb route entry, set in StartRunPassOverDown and used by MatchStart
    /// while the edge has not been passed yet.
    /// </summary>
    private EdgeObject m_edge;

    /// <summary>
    /// Set by MatchEnd; from then on MatchStart aims at the ground ahead instead of the edge.
    /// </summary>
    private bool m_passedEdge = false;

    private Vector3 m_matchPoint = Vector3.zero;
    private AvatarTarget m_matchBodyPart = AvatarTarget.LeftHand;
    /// <summary>
    /// True while a requested match has not yet been started; OnUpdate calls TryStartMatching each
    /// frame until it clears.
    /// </summary>
    private bool m_askMatch = false;
    private Transform m_matchTransform;
    private HumanBodyBones m_matchBone;

    /// <summary>
    /// Full position weight on all three axes and zero rotation weight, so MatchTarget moves the
    /// body part onto the point and ignores the identity rotation passed with it.
    /// </summary>
    private static MatchTargetWeightMask s_weightMask = new MatchTargetWeightMask(new Vector3(1.0f, 1.0f, 1.0f), 0f);

    private bool m_waitForTurn;
    private NpcTurnDirection m_turnDirection;
    /// <summary>
    /// Part of the measured angle not covered by the chosen turn animation; OnUpdate rotates it in
    /// gradually while waiting for TurnEnd.
    /// </summary>
    private float m_turnCorrectionAngle;
    private Vector3 m_faceDirection;

    public AnimationTaskRunPassOverDown()
      : this(ParametersTemplate)
    {
    }

    public AnimationTaskRunPassOverDown(Parameters _parameters)
      : base(_parameters)
    {
        m_link = _parameters.OffMeshLink;
        // Vertical drop from link start to link end, positive when the end is lower; for example a
        // start at y 3 and an end at y 0.5 give 2.5. MatchStart reports it as the player's fall
        // height.
        Height = (_parameters.OffMeshLink.StartPosition.y - _parameters.OffMeshLink.EndPosition.y);
    }

    public override AnimationTaskType TaskType
    {
        get
        {
            return AnimationTaskType.RunPassOverDown;
        }
    }

    public static Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    public float Height { get; private set; }

    public Vector3 Destination
    {
        get
        {
            return m_endPosition;
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        //stop agent -> handled by animator
        this.AnimationController.Agent.updatePosition = false;
        this.AnimationController.Agent.updateRotation = false;

        //set rootmotion by combo used by the update method 
        this.AnimationController.ApplyRootMotion = true;

        m_startPosition = this.AnimationController.NextPosition;
        NavMeshHit sampling_result;
        // Probe point is the link end pushed LandOffset forward along the link rotation. For
        // example, a link end at (0,0,0) with identity rotation probes (0,0,0.5) and accepts
        // NavMesh within 0.5 of it.
        if (NavMesh.SamplePosition(m_link.EndPosition + m_link.Rotation * Vector3.forward * LandOffset, out sampling_result, LandOffset, SharedBaseLib.System.NavMeshLayers.WalkableLayerMaskPreset))
        {
            m_endPosition = sampling_result.position;
        }
        else
        {
            m_endPosition = m_link.EndPosition;
            Debug.LogWarning("Could not find proper NavMesh position to land, using link end position");
        }

        // StartRunPassOverDown reads entry 0, so without a climb route the task ends here, before
        // it registers for animator events.
        if (m_link.ClimbRoute == null || m_link.ClimbRoute.ClimbRouteEntries.Count < 1)
        {
            //no valid data given, finish task
            IsFinished = true;
            return;
        }

        //register to animation events
        this.AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
        m_faceDirection = m_endPosition - m_startPosition;
        m_faceDirection.y = 0f;
        m_faceDirection.Normalize();
        // Vector3.Angle is unsigned (0 to 180), so the sign of the dot product with the
        // character's right side makes the angle positive to the right. A landing straight to the
        // right gives +90, one straight behind gives 180 and triggers the turn.
        float angleToFaceDirection = Vector3.Angle(m_faceDirection, this.AnimationController.transform.forward) * Mathf.Sign(Vector3.Dot(m_faceDirection, this.AnimationController.transform.right));
        if (Mathf.Abs(angleToFaceDirection) > TurnMinAngle)
        {
            float animatorcurrentspeed = this.AnimationController.Animator.GetCurrentSpeed();
            // Walking speed is capped at 0.4 before the turn starts; a slower current speed is
            // kept.
            float cappedSpeed = Mathf.Min(animatorcurrentspeed, 0.4f);
            this.AnimationController.Animator.SetCurrentSpeed(cappedSpeed);
            m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0f, angleToFaceDirection);
            m_turnCorrectionAngle = angleToFaceDirection - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);
            this.AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
            this.AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            m_waitForTurn = true;
        }
        else StartRunPassOverDown();
    }

    private void StartRunPassOverDown()
    {
        //set climbing distance data
        ClimbRouteEntry climb_route_entry = m_link.ClimbRoute.ClimbRouteEntries[0];
        // Edge height above the start, clamped to 0.01 to 1.49; an edge 2 m above gives 1.49, and
        // an edge below the start gives 0.01.
        float clamped = climb_route_entry.ClosestPoint.y - m_startPosition.y;
        clamped = Mathf.Clamp(clamped, 0.01f, 1.49f);
        m_edge = climb_route_entry.Edge;
        // From the edge's closest point to the landing. The vertical part is negated so that a
        // drop is positive, and the horizontal length becomes the Z distance; an edge point at
        // (0,2,0) and a landing at (0,0,1.5) give Y 2 and Z 1.5.
        Vector3 toLanding = m_endPosition - climb_route_entry.ClosestPoint;
        float currentJumpDistanceY = -toLanding.y;
        toLanding.y = 0f;
        float magnitude = toLanding.magnitude;
        this.AnimationController.Animator.SetCurrentJumpDistanceY(currentJumpDistanceY);
        this.AnimationController.Animator.SetCurrentJumpDistanceZ(magnitude);
        //set action parameter
        //set initial action paramenter
        this.AnimationController.Animator.SetCurrentClimbDirection(eDirection.Up);
        this.AnimationController.Animator.SetCurrentRoofEdge(true);
        this.AnimationController.Animator.SetCurrentLinkType(eLinkType.RunOverEdge);
        //Use empirical values for edge height, because we need the difference between startheight originating from ground level at climbing state
        this.AnimationController.Animator.SetCurrentEdgeDistance(clamped);
        //animation to be played during parkour task
        this.AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);

        //analyze distance for edge and norm for later multiple usages
        Vector3 dirToFace = m_endPosition - m_startPosition;
        dirToFace.y = 0;
        // The horizontal start-to-landing direction is reused here, and the helper's result at the
        // landing point is passed to the animator as EdgeDistanceZ.
        float clearEdgeDistance = ParcourHelper.ClearDistanceForward(m_endPosition, dirToFace.normalized, 2.0f, -1);
        this.AnimationController.Animator.SetCurrentEdgeDistanceZ(clearEdgeDistance);
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);
        //reset climbing state to default
        this.AnimationController.Animator.SetCurrentRoofEdge(false);
        this.AnimationController.Animator.SetCurrentClimbDirection(eDirection.Invalid);
        this.AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
        this.AnimationController.Animator.SetCurrentEdgeDistance(AnimationController.Invalid);
        this.AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);

        NavMeshHit sampling_res;
        // Searches up to 20 units on the agent's own areas; when nothing is found the agent is not
        // warped.
        if (NavMesh.SamplePosition(this.AnimationController.NextPosition, out sampling_res, 20f, this.AnimationController.Agent.areaMask))
        {
            this.AnimationController.Agent.Warp(sampling_res.position);
        }
    }

    public override void OnDispose()
    {
        base.OnDispose();
        this.AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
    }

    #region IAnimatorEventListener implementation

    /// <summary>
    /// Returns false for every event type.
    /// </summary>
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
            // The two-hand variants match with the hand on the side they start from.
            case AnimatorEventType.SwitchToTwoHandsFromLeft:
                m_matchBodyPart = AvatarTarget.LeftHand;
                m_matchBone = HumanBodyBones.LeftHand;
                break;
            case AnimatorEventType.SwitchToRightHand:
                m_matchBodyPart = AvatarTarget.RightHand;
                m_matchBone = HumanBodyBones.RightHand;
                break;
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
                // Before the edge is passed, the target is the edge point closest to the current
                // bone, or to the root transform when the animator has no such bone.
                if (!m_passedEdge)
                {
                    //receive reachable part of edge from character
                    Transform hand = this.AnimationController.Animator.GetBoneTransform(m_matchBone);
                    if(hand == null)
                    {
                        hand = this.AnimationController.transform;
                    }

                    m_matchPoint = m_edge.ClosestPointCharacterFoot(hand.position, AnimationController.NextPosition);
                }
                else
                {
                    // After the edge, the target is 1 unit ahead of the character at landing
                    // height, snapped to the NavMesh within 0.5, or else the landing point itself.
                    m_matchPoint = AnimationController.NextPosition + AnimationController.NextRotation * Vector3.forward * 1f;
                    m_matchPoint.y = m_endPosition.y;

                    NavMeshHit sampling_result;
                    if (NavMesh.SamplePosition(m_matchPoint, out sampling_result, .5f, SharedBaseLib.System.NavMeshLayers.WalkableLayerMaskPreset))
                    {
                        m_matchPoint = sampling_result.position;
                    }
                    else
                    {
                        m_matchPoint = m_endPosition;
                    }

                    if (Owner.Entity == LogicMain.PlayerEntity)
                        PlayerHelper.Entity.SetLastFallHeight(Height);
                }

                // The flag is set before the attempt so that OnUpdate retries if the match data is
                // not yet valid.
                m_askMatch = true;
                TryStartMatching();
                break;
            case AnimatorEventType.MatchEnd:
                m_passedEdge = true;
                break;
            case AnimatorEventType.TurnEnd:
                // Only a turn started by OnEnter leads into the run-over; the flag is then
                // cleared, so a later TurnEnd does not restart it.
                if (m_waitForTurn)
                {
                    StartRunPassOverDown();
                }
                m_waitForTurn = false;
                break;
            default:
                break;
        }
        return false;
    }


    /// <summary>
    /// Try to start matching with MatchTarget (Animator)
    /// </summary>
    private void TryStartMatching()
    {
        float exitTime = 0;
        float startTime = 0;

        // Fills startTime from the current animator state; when it returns false, no match is
        // started and m_askMatch stays set.
        bool isValidMatch = AnimationHelper.GetMatchTargetData(this.AnimationController,
                                                               out exitTime,
                                                               out startTime,
                                                               0,
                                                               0);

        //get normalized time
        AnimatorStateInfo state = this.AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
        //get hand target transform
        m_matchTransform = this.AnimationController.Agent.transform.FindChildRecursive(m_matchBodyPart.ToString());

        //if parameters are found start matching
        if (isValidMatch)
        {
            // Matching runs from the base layer's current normalized time to the returned start
            // time.
            this.AnimationController.Animator.MatchTarget(m_matchPoint, Quaternion.identity, m_matchBodyPart, s_weightMask, state.normalizedTime, startTime);
            m_askMatch = false;
        }
    }


    #endregion

    /// <summary>
    /// Once started, the parkour move cannot be interrupted.
    /// </summary>
    public override bool CanCancel()
    {
        return false;
    }


    /// <summary>
    /// Update method executed every frame, application of root motion and custom match
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        //overcome turnaround during run over if necessary 
        if (m_waitForTurn)
        {            
            float angleTurnCorrectionOvertime = 0.2f;
            // Damp gives the new remaining correction; the difference from the old value is
            // applied this frame. If it returns 20 from 30, the character turns 10 degrees and 20
            // degrees remain.
            float angleTurnCorrectionStep = Damping.Damp(m_turnCorrectionAngle, 0f, angleTurnCorrectionOvertime, 1f);
            this.AnimationController.NextRotation = Quaternion.Euler(0f, m_turnCorrectionAngle - angleTurnCorrectionStep, 0f) * this.AnimationController.NextRotation;
            m_turnCorrectionAngle = angleTurnCorrectionStep;

            // Teleport NPC ingame to nav mesh if outside
            AnimationHelper.StayOnNavMesh(this.AnimationController.EntityId);
        }
        // Use normal root motion when no turn is needed
        else
        {
            // After the turn, the character's facing is steered toward the link's forward
            // direction each frame.
            this.AnimationController.FaceDirection(m_link.Rotation * Vector3.forward, 0.1f);

            //check for matching
            if (m_askMatch)
            {
                TryStartMatching();
            }
        }
    }


    /// <summary>
    /// OffMeshLink has no default and must be set before the task is constructed.
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
          : base(AnimationTaskType.RunPassOverDown)
        {
        }

        public OffMeshLinkEntity OffMeshLink { get; set; }

    }
}
