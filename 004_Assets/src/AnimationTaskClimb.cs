/*
 * Drives a character up a climb route attached to an off-mesh link, by setting animator parameters
 * and match targets. OnEnter clones the route, blocks the link, and either starts a turn or calls
 * StartClimbing. Each step is then set up by StartClimbStep and closed by CompleteClimbStep. Most
 * progress is driven by animator events: MatchStart completes a step and may start the next, the
 * SwitchTo* events choose the matched body part and point, MatchEnd/PinStart/PinEnd time the IK
 * pins, and TaskEnd/TurnEnd finish or begin. OnUpdate smooths overhang, pitch, sideways offset and
 * facing every frame, and polls for new steps and pending matches. Messenger input and cancel
 * events can end the climb early through CancelClimbing, and OnDispose undoes the listener, link
 * and animator hooks.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Motion.Hotspots;
using System.Collections.Generic;
using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

//------------------------------------------------------------------------------
public class AnimationTaskClimb : AnimationTaskBase, IAnimation, IParkourAnimation, IAnimatorEventListener
{
    /// <summary>
    /// Task parameters that carry the off-mesh link to climb; the task type is always Climb.
    /// </summary>
    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.Climb) { }
        public OffMeshLinkEntity OffMeshLink { get; set; }
    }

    /// <summary>
    /// Chooses the reaction in CancelClimbing: Player maps to CancelParkourPlayer and also pushes
    /// the landing point back from the wall, while Damage maps to CancelParkourDamage.
    /// </summary>
    public enum ECanceledBy
    {
        Player,
        Damage,
    }

    //--------------------------------------------------------------------------
    public const AnimationTaskType sTaskType = AnimationTaskType.Climb;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.Climb; } }

    //--------------------------------------------------------------------------
    public static float ClimbingSpeed = 1f;
    /// <summary>
    /// Seconds a hand pin stays active after it is enabled or refreshed.
    /// </summary>
    public static float MaxPinDuration = 5f;
    /// <summary>
    /// Range of backward offset for the landing point on a player cancel, interpolated by fall
    /// height; the minimum also sets how far short of the wall a horizontal jump lands.
    /// </summary>
    public static float MinFallDistanceFromWall = 0.5f;
    public static float MaxFallDistanceFromWall = 1f;
    /// <summary>
    /// On the last step, a drop from the match point to the end position larger than this makes the
    /// character jump down instead of climbing over.
    /// </summary>
    public static float MinHeightToJumpDown = 0.2f;
    /// <summary>
    /// Horizontal depth behind the edge that the overhang raycast may still reach; steps deeper
    /// than this use free hang instead of cat climbing.
    /// </summary>
    public static float MinOverhang = 0.35f;
    /// <summary>
    /// How far below the climb point the overhang raycast is cast; also the opposite side in the
    /// pitch angle formula.
    /// </summary>
    public static float OverhangCheckOffsetY = 0.75f;
    /// <summary>
    /// When true, intermediate steps start on their own as soon as the previous one completes,
    /// without Up input.
    /// </summary>
    public static bool AutoClimb = true;
    public static float MaxSpeedAfterClimbing = 0.4f;
    /// <summary>
    /// Upper limit in degrees for the forward body pitch applied while hanging on an overhang.
    /// </summary>
    public static float MaxPitch = 40f;
    public static float PitchMultiplier = 1.2f;
    public static float PitchDamping = 0.2f;
    public static float EdgeDistanceXDamping = 0.4f;
    /// <summary>
    /// Distance kept from the wall while approaching a high first edge, until the first match ends.
    /// </summary>
    public static float TargetDistanceToWall = 0.5f;
    /// <summary>
    /// The first edge must be at least this much higher than the start for wall distance keeping to
    /// be used.
    /// </summary>
    public static float MinHeightToKeepDistanceToWall = 1.5f;
    public static float KeepDistanceToWallDamping = 0.04f;
    /// <summary>
    /// Seconds the link stays blocked for non-player climbers; the player blocks it until
    /// OnDispose.
    /// </summary>
    public static float BlockClimbLinkDuration = 2f;
    /// <summary>
    /// A first edge farther than this horizontally makes the climb start with a horizontal jump to
    /// the wall.
    /// </summary>
    public static float MinDistanceForHorizontalJumpToWall = 3.5f;
    public static Vector3 HorizontalJumpToWallHandOffset = new Vector3(0f, -0.075f, -0.05f);
    /// <summary>
    /// Turns sharper than this, in degrees, play a turn animation before climbing begins.
    /// </summary>
    public static float TurnMinAngle = 75f;

    //--------------------------------------------------------------------------
    private ClimbRoute m_climbRoute;
    /// <summary>
    /// Entry the current step climbs toward; null once the route is complete or canceled.
    /// </summary>
    private ClimbRouteEntry m_targetEntry;

    /// <summary>
    /// World point the chosen body part is matched to during the current step.
    /// </summary>
    private Vector3 m_matchPoint = Vector3.zero;

    private Vector3 m_turnFacing;
    private bool m_waitForTurn;
    private NpcTurnDirection m_turnDirection;
    /// <summary>
    /// Residual yaw left after the turn animation's fixed angle, removed gradually in OnUpdate.
    /// </summary>
    private float m_turnCorrectionAngle;

    /// <summary>
    /// Point the character falls or walks to when the climb ends; CancelClimbing may change it and
    /// ClimbEnd copies m_endPosition into it.
    /// </summary>
    private Vector3 m_landPosition;
    private Vector3 m_landFacing;
    private bool m_correctLandFacing;

    /// <summary>
    /// Landing values for the end of the route, copied into the land values when the animator
    /// raises ClimbEnd.
    /// </summary>
    private Vector3 m_endPosition;
    private Vector3 m_endFacing;

    /// <summary>
    /// Input direction relative to m_faceDirection; Up pushes steps forward and Down can cancel.
    /// </summary>
    private eDirection m_climbDirection;

    private AvatarTarget m_matchBodyPart = AvatarTarget.LeftHand;
    private HumanBodyBones m_matchBone = HumanBodyBones.LeftHand;

    private Vector3 m_wallPoint = Vector3.zero;

    /// <summary>
    /// Earliest time CheckIsFinished may end the task; float.MaxValue keeps it closed until the
    /// route completes or climbing is canceled.
    /// </summary>
    private float m_minAutoExitTime = float.MaxValue;
    /// <summary>
    /// Set on MatchStart; OnUpdate keeps calling TryStartMatching until the animator reports a
    /// matching window.
    /// </summary>
    private bool m_askMatch;
    /// <summary>
    /// Once facing settles with no target entry, this turns off and stays off.
    /// </summary>
    private bool m_correctFacing = true;

    private List<AnimatorIK.PinData> m_pinData = new List<AnimatorIK.PinData>();

    /// <summary>
    /// True while the previous step used the cat stance; the next step decides on hand alternation
    /// or a stance change from it.
    /// </summary>
    private bool m_catClimb;
    private bool m_freeHang;
    /// <summary>
    /// When set, the next computed overhang also becomes the damped target at once.
    /// </summary>
    private bool m_resetOverhang = true;

    private float m_lastEdgeDistance;
    private bool m_climbStepCompleted;
    private bool m_lastClimbRightHand;
    private bool m_hasStartedClimbing;
    /// <summary>
    /// Turned on by the first MatchEnd; stops wall distance keeping.
    /// </summary>
    private bool m_reachedFirstPin;

    private ParcourCancelEvent.ECancelType m_cancelType;

    /// <summary>
    /// Makes the next TaskEnd event be ignored once, used when the route ends in a jump down.
    /// </summary>
    private bool m_skipTaskEndEvent;

    private Vector3 m_faceDirection;
    /// <summary>
    /// Set when a stance change must play first; the deferred step starts on the next FindNewEdge
    /// event.
    /// </summary>
    private bool m_waitForIdlePose;

    /// <summary>
    /// Time at which pitch reaches zero; pitch fades out during the last half second before it.
    /// </summary>
    private float m_pitchEndTime = float.MaxValue;
    private float m_targetEdgeDistanceX;
    private float m_climbOverhang;
    private float m_targetClimbOverhang;
    private bool m_keepDistanceToWall;
    private float m_pitchAngle;
    private float m_currentPitch;

    /// <summary>
    /// True only between the animator's ClimbStart and ClimbEnd events; cancel events and Down
    /// input have an effect only in this window.
    /// </summary>
    private bool m_canJumpDown;

    //--------------------------------------------------------------------------
    public Vector3 Destination { get; private set; }
    public OffMeshLinkEntity OffMeshLinkEntity { get; private set; }
    /// <summary>
    /// Vertical span of the link, positive when the end is above the start.
    /// </summary>
    public float Height { get { return OffMeshLinkEntity.EndPosition.y - OffMeshLinkEntity.StartPosition.y; } }

    /// <summary>
    /// True at the last route entry while the animator is not yet flagged at the roof edge.
    /// </summary>
    public bool HangingAtEdge
    {
        get { return m_climbRoute.IsLastEntry && !AnimatorExtensions.GetCurrentRoofEdge(AnimationController.Animator); }
    }

    public bool RouteCompleted { get; private set; }
    public bool Canceled { get; private set; }
    public bool JumpingDownFromWall { get; private set; }
    public float JumpingDownHeight { get; private set; }
    public bool HorizontalJumpToWall { get; private set; }

    //--------------------------------------------------------------------------
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    //--------------------------------------------------------------------------
    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    //--------------------------------------------------------------------------
    private static MatchTargetWeightMask s_weightMask = new MatchTargetWeightMask(new Vector3(1.0f, 1.0f, 1.0f), 0.0f);

    //--------------------------------------------------------------------------
    public AnimationTaskClimb() : this(ParametersTemplate) { }

    //--------------------------------------------------------------------------
    public AnimationTaskClimb(Parameters _parameters)
        : base(_parameters)
    {
        // The link must be set in the parameters; OnEnter and OnDispose read it without a null
        // check.
        OffMeshLinkEntity = _parameters.OffMeshLink;

        // Pins are taken from the AnimatorIK component when present; without one the task works on
        // an empty local list.
        AnimatorIK animatorIK = AnimationController.Animator.gameObject.GetComponent<AnimatorIK>();
        m_pinData = animatorIK ? animatorIK.PinDataList : new List<AnimatorIK.PinData>();
    }

    //--------------------------------------------------------------------------
    public void OnParcourInputEvent(ParcourInputEvent _event)
    {
        // Recomputed on every input event against the current facing, so the same stick direction
        // can mean Up on one wall and something else after the facing changes.
        m_climbDirection = ParcourHelper.ComputeRelativeDirection(_event.Direction, m_faceDirection);
    }

    //--------------------------------------------------------------------------
    public void OnParcourCancelEvent(ParcourCancelEvent _event)
    {
        // Cancel events are broadcast; only the ones aimed at this entity count.
        if (_event.TargetId != AnimationController.EntityId)
        {
            return;
        }

        // Outside the ClimbStart to ClimbEnd window a cancel is dropped and m_cancelType is left
        // unchanged.
        if (!m_canJumpDown)
        {
            return;
        }

        // Recorded before the switch, so even a type that is not handled below is kept and read
        // later by MatchEnd.
        m_cancelType = _event.CancelType;

        switch (_event.CancelType)
        {
            case ParcourCancelEvent.ECancelType.Hit: CancelClimbing(ECanceledBy.Damage); break;
            case ParcourCancelEvent.ECancelType.Die: CancelClimbing(ECanceledBy.Damage); break;
            default: break;
        }
    }

    //--------------------------------------------------------------------------
    public override void OnEnter()
    {
        base.OnEnter();

        // A missing or empty route finishes the task at once, leaving the character at its current
        // next position.
        if (OffMeshLinkEntity.ClimbRoute != null && OffMeshLinkEntity.ClimbRoute.ClimbRouteEntries.Count > 0)
        {
            m_climbRoute = OffMeshLinkEntity.ClimbRoute.Clone();
        }
        else
        {
            Destination = AnimationController.NextPosition;
            IsFinished = true;
            return;
        }

        // Blocking keeps other agents off the link while it is in use; OnDispose unblocks it.
        if (OffMeshLinkEntity.OffMeshLink != null)
        {
            (Singleton<HotspotService>.Instance.OffMeshLinkManager).BlockOffMeshLink(OffMeshLinkEntity.OffMeshLink, false, Owner.Entity == LogicMain.PlayerEntity ? float.MaxValue : BlockClimbLinkDuration);
        }

        // Listeners are added only when the owner handles parkour events, but OnDispose removes
        // both without that check.
        if (this.GetHandlesParkourInputEvents())
        {
            Messenger.Instance.AddListener<ParcourInputEvent>(OnParcourInputEvent);
        }

        if (this.GetHandlesParkourCancelEvents())
        {
            Messenger.Instance.AddListener<ParcourCancelEvent>(OnParcourCancelEvent);
        }

        // Root motion moves the character, and the agent's position and rotation updates are
        // switched off so they do not fight it.
        AnimationController.Animator.speed = ClimbingSpeed;
        AnimationController.ApplyRootMotion = true;
        AnimationController.Agent.updatePosition = false;
        AnimationController.Agent.updateRotation = false;

        // Animator events and state machine entries drive the whole climb from here on, so these
        // hooks must be in place before StartClimbing.
        AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
        AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;

        Destination = OffMeshLinkEntity.EndPosition;

        Canceled = false;
        RouteCompleted = false;
        JumpingDownFromWall = false;
        m_canJumpDown = false;

        // Facing is the horizontal direction of the link, normalized after the y component is
        // masked out.
        m_faceDirection = (OffMeshLinkEntity.EndPosition - OffMeshLinkEntity.StartPosition).Mask(new Vector3(1f, 0f, 1f)).normalized;
        m_landPosition = AnimationController.NextPosition;
        m_landFacing = m_faceDirection;
        m_reachedFirstPin = false;
        // Example: a first edge 2 m above the start is more than 1.5, so OnUpdate keeps
        // TargetDistanceToWall from the wall until the first match ends.
        m_keepDistanceToWall = m_climbRoute.NextEntry.ClosestPoint.y - m_landPosition.y > MinHeightToKeepDistanceToWall;

        // Horizontal distance from the start to the closest point on the first edge decides
        // between a normal start and a horizontal jump.
        ClimbRouteEntry entry = m_climbRoute.ClimbRouteEntries[0];
        Vector3 entryPoint = entry.Edge.ClosestPoint(m_landPosition);
        float distance = entryPoint.DistanceXZ(m_landPosition);

        // Example: with the edge 5 m away, which is more than 3.5, a landing point is sought 0.5 m
        // short of the edge along the approach line, by a downward physics raycast and then a
        // navmesh sample.
        if (distance > MinDistanceForHorizontalJumpToWall)
        {
            Vector3 direction = entryPoint - m_landPosition;
            Vector3 raycastTarget = entryPoint - direction.normalized * MinFallDistanceFromWall;
            RaycastHit hit;
            NavMeshHit navHit;
            if (Physics.Raycast(raycastTarget, Vector3.down, out hit, float.MaxValue) &&
                NavigationHelper.CascadingSamplePosition(hit.point, out navHit, AnimationController.Agent.areaMask))
            {
                // When both probes succeed, a cancel lands below the wall, facing along the edge
                // normal, and no wall distance is kept during the jump.
                m_landPosition = navHit.position;
                m_landFacing = entry.Edge.Normals[0];
                m_keepDistanceToWall = false;
            }
        }

        // By default the first match point is the character's own position.
        m_matchPoint = AnimationController.NextPosition;
        m_wallPoint = m_matchPoint;

        RaycastHit raycastHit;
        // Probes from 1 m above the character toward the wall, against the edge normal, for up to
        // 3 m; a hit is lowered by 1 m so match and wall points sit back at foot height.
        if (Physics.Raycast(m_matchPoint + Vector3.up, -m_climbRoute.ClimbRouteEntries[0].Edge.Normals[0], out raycastHit,
            3f, (int)SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset))
        {
            m_wallPoint = raycastHit.point - Vector3.up;
            m_matchPoint = m_wallPoint;
        }

        m_turnFacing = m_faceDirection;

        // Signed yaw from the current forward to the climb facing, positive when the target is to
        // the right. Example: 120° to the right passes TurnMinAngle and plays a turn animation
        // first.
        float turnAngle = Vector3.Angle(m_turnFacing, AnimationController.transform.forward) * Mathf.Sign(Vector3.Dot(m_turnFacing, AnimationController.transform.right));
        if (Mathf.Abs(turnAngle) > TurnMinAngle)
        {
            // Speed is capped at 0.4 so the turn starts from a slow gait.
            float speed = AnimationController.Animator.GetCurrentSpeed();
            float targetSpeed = Mathf.Min(speed, 0.4f);
            AnimationController.Animator.SetCurrentSpeed(targetSpeed);

            m_turnDirection = AnimationHelper.DetermineNpcTurnDirection(0f, turnAngle);
            // Part of the angle the turn animation does not cover. Example: a 120° request with a
            // direction worth 90° leaves 30° for OnUpdate to damp away.
            m_turnCorrectionAngle = turnAngle - AnimationHelper.NpcTurnDirectionToAngle(m_turnDirection);

            AnimationController.Animator.SetCurrentNpcTurnDirection(m_turnDirection);
            AnimationController.Animator.SetCurrentMovementState(MovementState.Turn);
            // Climbing starts only on the TurnEnd animator event.
            m_waitForTurn = true;
        }
        else
        {
            StartClimbing();
        }
    }

    //--------------------------------------------------------------------------
    public void StartClimbing()
    {
        // Puts the animator into the climb link state with a clean edge distance and no roof edge
        // or jump down, then sets up the first step. Called from OnEnter or from TurnEnd.
        AnimationController.Animator.SetCurrentLinkType(eLinkType.CLIMB);
        AnimationController.Animator.SetCurrentClimbDirection(eDirection.Up);
        AnimationController.Animator.SetCurrentEdgeDistance(AnimationController.Invalid);
        AnimationController.Animator.SetCurrentRoofEdge(false);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);
        AnimationController.Animator.SetBool(AnimatorParameters.RoofEdgeJumpDownHash, false);

        StartClimbStep();
    }

    //--------------------------------------------------------------------------
    public override void OnExit(bool _isCanceled)
    {
        // Resets the climb parameters so the animator leaves the climbing state machines when the
        // task ends.
        base.OnExit(_isCanceled);

        AnimationController.Animator.SetCurrentLinkType(eLinkType.NONE);
        AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
        AnimationController.Animator.SetCurrentClimbDirection(eDirection.Invalid);
        AnimationController.Animator.SetCurrentEdgeDistance(AnimationController.Invalid);
        AnimationController.Animator.SetCurrentRoofEdge(false);
        AnimationController.Animator.SetClimbRightHand(false);

        // Undoes ClimbingSpeed and any speed set during a canceled fall.
        AnimationController.Animator.speed = 1f;
        // Snaps close to Destination, which is the link end, the current position if the route was
        // empty, or the cancel landing point.
        AnimationController.WarpCloseToDestination(Destination);

        m_climbRoute = null;
    }

    //--------------------------------------------------------------------------
    public override void OnDispose()
    {
        base.OnDispose();

        Messenger.Instance.RemoveListener<ParcourInputEvent>(OnParcourInputEvent);
        Messenger.Instance.RemoveListener<ParcourCancelEvent>(OnParcourCancelEvent);

        AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;

        // Rebuilds the rotation from its forward vector with world up, which drops any roll around
        // it.
        AnimationController.NextRotation = Quaternion.LookRotation(AnimationController.NextRotation * Vector3.forward);

        if (OffMeshLinkEntity.OffMeshLink != null)
        {
            (Singleton<HotspotService>.Instance.OffMeshLinkManager).UnblockOffMeshLink(OffMeshLinkEntity.OffMeshLink);
        }
    }

    /// <summary>
    /// Every state machine entry is a chance to finish, because leaving the climb and jump-down
    /// machines is how the climb ends.
    /// </summary>
    private void OnStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        CheckIsFinished(_event.StateMachine);
    }

    //--------------------------------------------------------------------------
    public override void OnDrawGizmos()
    {
        // Debug drawing of the route, in green for the part in progress: the start line before the
        // first entry, an entry sphere once its step is completed, and a segment while its step is
        // under way.
        if (m_climbRoute != null && m_climbRoute.ClimbRouteEntries.Count > 0)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(OffMeshLinkEntity.StartPosition, 0.25f);

            Gizmos.color = m_climbRoute.CurrentIndex == -1 ? Color.green : Color.blue;
            Gizmos.DrawLine(OffMeshLinkEntity.StartPosition, m_climbRoute.ClimbRouteEntries[0].ClosestPoint);

            for (int i = 0; i < m_climbRoute.ClimbRouteEntries.Count; ++i)
            {
                Gizmos.color = m_climbRoute.CurrentIndex == i && m_climbStepCompleted ? Color.green : Color.blue;
                Gizmos.DrawSphere(m_climbRoute.ClimbRouteEntries[i].ClosestPoint, 0.1f);

                if (i < m_climbRoute.ClimbRouteEntries.Count - 1)
                {
                    Gizmos.color = m_climbRoute.CurrentIndex == i && !m_climbStepCompleted ? Color.green : Color.blue;
                    Gizmos.DrawLine(m_climbRoute.ClimbRouteEntries[i].ClosestPoint, m_climbRoute.ClimbRouteEntries[i + 1].ClosestPoint);
                }
            }

            Gizmos.color = m_climbRoute.CurrentIndex == m_climbRoute.ClimbRouteEntries.Count - 1 && !m_climbStepCompleted ? Color.green : Color.blue;
            Gizmos.DrawLine(m_climbRoute.ClimbRouteEntries[m_climbRoute.ClimbRouteEntries.Count - 1].ClosestPoint, OffMeshLinkEntity.EndPosition);

            Gizmos.color = m_climbRoute.IsLastEntry && RouteCompleted ? Color.green : Color.blue;
            Gizmos.DrawSphere(OffMeshLinkEntity.EndPosition, 0.25f);
        }
    }

    /// <summary>
    /// Checks against the animator's current state machine on the base layer.
    /// </summary>
    public void CheckIsFinished()
    {
        CheckIsFinished(AnimationController.StateMachine.GetCurrentStateMachine(AnimationTaskManager.ELayer.Base));
    }

    /// <summary>
    /// The task ends once the minimum exit time has passed and neither this state machine nor any
    /// parent is JumpDown or ClimbingSystem. Until the first MatchStart it stays unfinished, even
    /// when outside them.
    /// </summary>
    public void CheckIsFinished(AnimatorStateMachineStatic.StateMachine _stateMachine)
    {
        // m_minAutoExitTime is float.MaxValue until the route completes or is canceled, so this
        // path cannot end the climb before then.
        if (LogicMain.CurrentTime < m_minAutoExitTime)
        {
            return;
        }

        for (; _stateMachine != null; _stateMachine = _stateMachine.ParentStateMachine)
        {
            if (_stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_JumpDown) ||
                _stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_ClimbingSystem))
            {
                return;
            }
        }

        IsFinished = m_hasStartedClimbing;
    }

    //--------------------------------------------------------------------------
    public override void OnUpdate()
    {
        base.OnUpdate();

        CheckIsFinished();

        if (IsFinished)
        {
            return;
        }

        // While turning, only the leftover yaw is corrected. Each frame the damped remainder is
        // kept and the part removed is applied as yaw.
        if (m_waitForTurn)
        {
            float correctThisFrame = Damping.Damp(m_turnCorrectionAngle, 0f, 0.2f, 1f);
            AnimationController.NextRotation = Quaternion.Euler(0f, m_turnCorrectionAngle - correctThisFrame, 0f) * AnimationController.NextRotation;
            m_turnCorrectionAngle = correctThisFrame;
            return;
        }

        // The overhang target is remapped as (target - 0.3) / 1.7 and approached with factor
        // dt/(0.1+dt). Example: a target of 1.15 gives 0.5. A small positive target such as 0.2
        // gives a negative value and is kept at float.Epsilon, so the animator still reads it as
        // positive.
        float overhang = AnimationController.Animator.GetCurrentNormalizedOverhang();
        float targetOverhangDampingStart = Mathf.Max((m_targetClimbOverhang - 0.3f) / 1.7f, m_targetClimbOverhang > 0f ? float.Epsilon : 0f);
        overhang = Mathf.Lerp(overhang, targetOverhangDampingStart, LogicMain.FrameTime / (0.1f + LogicMain.FrameTime));
        AnimationController.Animator.SetCurrentNormalizedOverhang(overhang);

        // Only Up, and the other valid directions except Down, count as moving; Down and no input
        // count as idle.
        AnimationController.Animator.SetCurrentMovementState(m_climbDirection == eDirection.Invalid || m_climbDirection == eDirection.Down ? MovementState.Idle : MovementState.Move);

        // Speed is damped toward MaxSpeedAfterClimbing so the character leaves the climb at no
        // more than that speed.
        float speed = AnimationController.Animator.GetCurrentSpeed();
        float targetSpeed = Mathf.Min(speed, MaxSpeedAfterClimbing);
        AnimationController.Animator.SetCurrentSpeed(Damping.Damp(speed, targetSpeed, 0.5f, 1f));

        // Facing keeps being corrected while a step targets an entry or the error is above 5°;
        // turning is slower during a horizontal jump (0.3 against 0.1).
        if (m_correctFacing && (m_targetEntry != null || (Vector3.Angle(m_faceDirection, AnimationController.Agent.transform.forward) > 5f)))
        {
            AnimationController.FaceDirection(m_faceDirection, HorizontalJumpToWall ? 0.3f : 0.1f);
        }
        else
        {
            m_correctFacing = false;
        }

        // Set only by a jump down at the end of the route, so the landing faces away from the
        // wall.
        if (m_correctLandFacing)
        {
            AnimationController.FaceDirection(m_landFacing, 0.1f);
        }

        if (m_hasStartedClimbing)
        {
            // Pitch follows the overhang angle times PitchMultiplier, capped at MaxPitch. Example:
            // 30° gives 36°, and 40° gives 48° capped to 40°.
            float targetPitch = Mathf.Min(m_pitchAngle * PitchMultiplier, MaxPitch);
            m_currentPitch = Mathf.Lerp(m_currentPitch, targetPitch, LogicMain.FrameTime / (PitchDamping + LogicMain.FrameTime));
            
            // Caps pitch near the end. With m_pitchEndTime one second after completion, the cap
            // stays at MaxPitch for 0.5 s, then falls linearly to 0. Example: 0.25 s before the
            // end it is 20°.
            float interpEnd = Mathf.Clamp01((m_pitchEndTime - LogicMain.CurrentTime) * 2f);
            m_currentPitch = Mathf.Min(m_currentPitch, interpEnd * MaxPitch);

            // The rotation is rebuilt from the horizontal forward every frame, so pitch is applied
            // once and does not add up.
            Vector3 lookDirection = AnimationController.NextRotation * Vector3.forward;
            lookDirection.y = 0f;
            AnimationController.NextRotation = Quaternion.LookRotation(lookDirection) * Quaternion.Euler(m_currentPitch, 0f, 0f);

            // Sideways offset along the edge is damped toward the current step's target so the
            // hands slide smoothly.
            float horizontalOffsetFromSegment = AnimationController.Animator.GetCurrentEdgeDistanceX();
            horizontalOffsetFromSegment = Mathf.Lerp(horizontalOffsetFromSegment, m_targetEdgeDistanceX, LogicMain.FrameTime / (EdgeDistanceXDamping + LogicMain.FrameTime));
            AnimationController.Animator.SetCurrentEdgeDistanceX(horizontalOffsetFromSegment);
        }

        // Keeps the character at a set distance from a high wall before it grips, and stops after
        // the first MatchEnd.
        if (!m_reachedFirstPin && m_keepDistanceToWall)
        {
            AnimationController.KeepDistance(m_wallPoint, -m_faceDirection, TargetDistanceToWall, !m_hasStartedClimbing, KeepDistanceToWallDamping);
        }

        // Down input during the climb window drops the character off the wall.
        if (m_canJumpDown && m_climbDirection == eDirection.Down)
        {
            CancelClimbing(ECanceledBy.Player);
            return;
        }

        // Polled every frame, because a step can wait for Up input or for the target approach
        // flag.
        TryStartClimbStep();

        if (m_askMatch)
        {
            TryStartMatching();
        }

        // After a cancel, the horizontal position is pulled toward the landing point while the
        // fall animation controls height.
        if (Canceled)
        {
            Vector3 nextPosition = m_landPosition;
            nextPosition.y = AnimationController.NextPosition.y;
            AnimationController.CorrectPosition(nextPosition, 0.2f);
        }
    }

    //--------------------------------------------------------------------------
    public override EStartIdleAnimAfterTaskPolicy StartIdleWhenFinishedPolicy
    {
        get
        {
            // A canceled climb always asks for an idle animation afterwards; otherwise the base
            // policy applies.
            return Canceled ? EStartIdleAnimAfterTaskPolicy.Yes : base.StartIdleWhenFinishedPolicy;
        }
    }

    //--------------------------------------------------------------------------
    public void CancelClimbing(ECanceledBy _canceledBy)
    {
        // Marking the route complete stops any further steps, and the 0.5 s minimum exit delay
        // lets the cancel animation start before CheckIsFinished can end the task.
        Canceled = true;
        RouteCompleted = true;
        m_climbStepCompleted = true;
        m_minAutoExitTime = LogicMain.CurrentTime + 0.5f;
        m_pitchEndTime = LogicMain.CurrentTime + 1f;
        m_targetEntry = null;
        m_canJumpDown = false;
        m_skipTaskEndEvent = false;

        AnimationController.Animator.SetCurrentEdgeDistance(AnimationController.Invalid);
        AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
        AnimationController.Animator.SetTrigger(AnimatorParameters.CancelClimbHash);

        ReactionType reaction = _canceledBy == ECanceledBy.Player ? ReactionType.CancelParkourPlayer : ReactionType.CancelParkourDamage;

        // Height above the landing point, passed to the fall animation and to the player's fall
        // tracking.
        float fallDistance = AnimationController.NextPosition.y - m_landPosition.y;
        AnimationController.Animator.SetCurrentJumpDistanceY(fallDistance);
        AnimationController.Animator.SetCurrentJumpDistanceZ(0);
        AnimationController.Animator.SetCurrentReactionType(reaction);

        // Free space ahead of the landing point, looked up to 2 m.
        float edgeDistanceZ = ParcourHelper.ClearDistanceForward(m_landPosition, m_faceDirection, 2f);
        AnimationController.Animator.SetCurrentEdgeDistanceZ(edgeDistanceZ);

        Vector3 newLandPosition = AnimationController.NextPosition;
        newLandPosition.y = m_landPosition.y;

        // The Lerp factor is clamped to 0..1, so the push back from the wall is 0.5 m at no fall
        // and 1 m at 1 m or more. Example: a 0.4 m fall gives 0.7 m back.
        if(_canceledBy == ECanceledBy.Player)
        {
            newLandPosition += AnimationController.NextRotation * Vector3.forward * Mathf.Lerp(-MinFallDistanceFromWall, -MaxFallDistanceFromWall, fallDistance);
        }
        
        NavMeshHit navHit;
        // A walkable navmesh point within 1.5 m replaces the landing point. If none is found, the
        // previous m_landPosition is kept, not this candidate.
        if(NavMesh.SamplePosition( newLandPosition, out navHit, 1.5f, SharedBaseLib.System.NavMeshLayers.WalkableLayerMaskPreset) )
        {
            m_landPosition = navHit.position;
        }

        // Pending pins and any running match are dropped so the hands let go of the wall.
        m_pinData.Clear();
        AnimationController.Animator.InterruptMatchTarget(false);

        Destination = m_landPosition;
        if (Owner.Entity == LogicMain.PlayerEntity)
        {
            PlayerHelper.Entity.SetLastFallHeight(fallDistance);
        }
        
        // End values are set to the landing values, so a later ClimbEnd event copies these and not
        // the ones from the last step.
        m_landFacing = AnimationController.NextRotation * Vector3.forward;
        m_endFacing = m_landFacing;
        m_endPosition = m_landPosition;
    }

    //--------------------------------------------------------------------------
    private void TryStartClimbStep()
    {
        var assassin = AnimationController.EntityId.TryGetEntity<AssassinCharacter>();

        // A new step starts only after the previous one completed. Any one of these is enough:
        // auto-climb on an intermediate entry, Up input, an approaching target, or a single-entry
        // route at its last entry.
        if (!RouteCompleted && m_climbStepCompleted)
        {
            if ((!m_climbRoute.IsLastEntry && AutoClimb) 
                || m_climbDirection == eDirection.Up
                || (assassin != null && assassin.GetIsApproachingTarget())
                || (m_climbRoute.IsLastEntry && m_climbRoute.ClimbRouteEntries.Count == 1))
            {
                StartClimbStep();
            }
        }
    }

    //--------------------------------------------------------------------------
    private void TryStartMatching()
    {
        // Does nothing until the animator reports a match window; OnUpdate retries while
        // m_askMatch is set.
        float absoluteStart;
        float absoluteEnd;
        bool isMatching = AnimationHelper.GetMatchTargetData(AnimationController, out absoluteStart, out absoluteEnd, 0, 0);

        if (!isMatching)
        {
            return;
        }

        AnimatorStateInfo animatorStateInfo = AnimationController.Animator.GetCurrentAnimatorStateInfo(0);
        m_askMatch = false;

        AnimationController.Animator.InterruptMatchTarget(false);
        // Matching runs from the current loop's normalized time (fraction part) to the window end,
        // after any running match has been interrupted.
        AnimationController.Animator.MatchTarget(m_matchPoint, Quaternion.identity, m_matchBodyPart, s_weightMask, animatorStateInfo.normalizedTime % 1f, absoluteEnd);

        // Seconds left in the match. Example: window end 0.8, current 0.3, state length 2 s gives
        // 1 s.
        float duration = (absoluteEnd - animatorStateInfo.normalizedTime % 1f) * animatorStateInfo.length;

        if (Canceled)
        {
            // During a cancel the match is a fall. Time to drop h at start speed 6 under gravity
            // 9.8 is t = (sqrt(2gh + 36) - 6) / g, and the animator is sped up to fit. Example: h
            // = 2 gives t ≈ 0.273 s, so a 1 s match plays at about 3.67, within the 0.01..5 clamp.
            float height = Mathf.Max(AnimationController.NextPosition.y - m_matchPoint.y, 0f);
            float speed = 6f;
            float gravity = 9.8f;
            float terminalSpeed = Mathf.Abs((Mathf.Sqrt(2f * gravity * height + speed * speed) - speed) / gravity);
            AnimationController.Animator.speed = Mathf.Clamp(duration / terminalSpeed, 0.01f, 5f);
        }
        

        float absolutePinEndTime = LogicMain.CurrentTime + duration;

        // Pending disabled pins that have not expired are made to start no later than the match
        // end, and to end MaxPinDuration after it.
        for (int i = 0; i < m_pinData.Count; ++i)
        {
            AnimatorIK.PinData pinData = m_pinData[i];

            if (!pinData.Enabled && pinData.EndTime > LogicMain.CurrentTime)
            {
                pinData.StartTime = Mathf.Min(pinData.StartTime, absolutePinEndTime);
                pinData.EndTime = Mathf.Min(absolutePinEndTime + MaxPinDuration);
            }
        }
    }

    //--------------------------------------------------------------------------
    public override bool CanCancel()
    {
        // The climb cannot be interrupted through the task manager; it ends only through finishing
        // or CancelClimbing.
        return false;
    }

    //--------------------------------------------------------------------------
    public bool OnAnimatorEvent(AnimatorEvent _event)
    {
        // Handles each animator event, always returning false.
        switch (_event.Type)
        {
            case AnimatorEventType.ClimbStart:
                {
                    m_canJumpDown = true;
                }
                break;

            case AnimatorEventType.ClimbEnd:
                {
                    // End of the climb window: cancels stop being accepted and the land values
                    // take the planned end values.
                    m_canJumpDown = false;
                    m_landPosition = m_endPosition;
                    m_landFacing = m_endFacing;
                }
                break;

            case AnimatorEventType.FindNewEdge:
                {
                    // The target overhang takes the latest step's overhang. A step held back for a
                    // stance change starts here first.
                    m_resetOverhang = true;

                    if (m_waitForIdlePose)
                    {
                        StartClimbStep();
                        m_waitForIdlePose = false;
                    }

                    if (m_resetOverhang)
                    {
                        m_targetClimbOverhang = m_climbOverhang;
                        m_resetOverhang = false;
                    }
                }
                break;

            case AnimatorEventType.MatchEnd:
                {
                    // Ends wall distance keeping; disabled pins become active now for
                    // MaxPinDuration.
                    m_reachedFirstPin = true;

                    for (int i = 0; i < m_pinData.Count; ++i)
                    {
                        AnimatorIK.PinData pinData = m_pinData[i];

                        if (!pinData.Enabled)
                        {
                            pinData.StartTime = Mathf.Min( pinData.StartTime, LogicMain.CurrentTime );
                            pinData.EndTime = LogicMain.CurrentTime + MaxPinDuration;
                            pinData.Enabled = true;
                        }
                    }

                    // A death cancel finishes the task as soon as the fall match ends, without
                    // waiting for the state machines.
                    if (Canceled && m_cancelType == ParcourCancelEvent.ECancelType.Die)
                    {
                        IsFinished = true;
                    }

                    // Restores normal playback after the speed-up applied by TryStartMatching for
                    // the fall.
                    if (Canceled)
                    {
                        AnimationController.Animator.speed = 1f;
                    }
                }
                break;

            case AnimatorEventType.PinStart:
                {
                    StartOrRefreshPins();
                }
                break;

            case AnimatorEventType.PinEnd:
                {
                    // Sets the end time of every pin entry to zero.
                    for (int i = 0; i < m_pinData.Count; ++i)
                    {
                        AnimatorIK.PinData pinData = m_pinData[i];
                        pinData.EndTime = 0f;
                    }
                }
                break;

            case AnimatorEventType.SwitchToLeftHand:
                {
                    // One hand on the edge centre: older left-hand pins are given end time zero
                    // and a new pending left-hand pin is added. Its start is 10 s ahead, so it
                    // waits until MatchEnd, PinStart or TryStartMatching pull it in.
                    m_matchPoint = GetMatchPoint(m_targetEntry, 0f);

                    for (int i = 0; i < m_pinData.Count; ++i)
                    {
                        AnimatorIK.PinData pinData = m_pinData[i];

                        if (pinData.AvatarIKGoal == AvatarIKGoal.LeftHand)
                        {
                            pinData.EndTime = 0f;
                        }
                    }

                    m_matchBodyPart = AvatarTarget.LeftHand;
                    m_matchBone = HumanBodyBones.LeftHand;
                    m_pinData.Add(new AnimatorIK.PinData
                    {
                        AvatarIKGoal = AvatarIKGoal.LeftHand,
                        EndTime = LogicMain.CurrentTime + 10f,
                        StartTime = LogicMain.CurrentTime + 10f,
                        Point = m_matchPoint
                    });
                }
                break;

            case AnimatorEventType.SwitchToTwoHandsFromLeft:
                {
                    // Two hands, with the left hand matched at half the hand spacing to one side
                    // and a pending right-hand pin at half the spacing to the other.
                    m_matchPoint = GetMatchPoint(m_targetEntry, -ClimbRouteValues.HandSpacing * 0.5f);

                    for (int i = 0; i < m_pinData.Count; ++i)
                    {
                        AnimatorIK.PinData pinData = m_pinData[i];

                        if (pinData.AvatarIKGoal == AvatarIKGoal.LeftHand)
                        {
                            pinData.EndTime = 0f;
                        }
                    }

                    m_matchBodyPart = AvatarTarget.LeftHand;
                    m_matchBone = HumanBodyBones.LeftHand;
                    m_pinData.Add(new AnimatorIK.PinData
                    {
                        AvatarIKGoal = AvatarIKGoal.LeftHand,
                        EndTime = LogicMain.CurrentTime + 10f,
                        StartTime = LogicMain.CurrentTime + 10f,
                        Point = m_matchPoint
                    });
                    m_pinData.Add(new AnimatorIK.PinData
                    {
                        AvatarIKGoal = AvatarIKGoal.RightHand,
                        EndTime = LogicMain.CurrentTime + 10f,
                        StartTime = LogicMain.CurrentTime + 10f,
                        Point = GetMatchPoint(m_targetEntry, ClimbRouteValues.HandSpacing * 0.5f)
                    });
                }
                break;

            case AnimatorEventType.SwitchToRightHand:
                {
                    // Mirror of SwitchToLeftHand for the right hand; this branch does not change
                    // m_matchBone.
                    m_matchPoint = GetMatchPoint(m_targetEntry, 0f);

                    for (int i = 0; i < m_pinData.Count; ++i)
                    {
                        AnimatorIK.PinData pinData = m_pinData[i];

                        if (pinData.AvatarIKGoal == AvatarIKGoal.RightHand)
                        {
                            pinData.EndTime = 0f;
                        }
                    }

                    m_matchBodyPart = AvatarTarget.RightHand;
                    m_pinData.Add(new AnimatorIK.PinData
                    {
                        AvatarIKGoal = AvatarIKGoal.RightHand,
                        EndTime = LogicMain.CurrentTime + 10f,
                        StartTime = LogicMain.CurrentTime + 10f,
                        Point = m_matchPoint
                    });
                }
                break;

            case AnimatorEventType.SwitchToTwoHandsFromRight:
                {
                    // Mirror of SwitchToTwoHandsFromLeft, with the right hand matched and the left
                    // hand pinned on the other side.
                    m_matchPoint = GetMatchPoint(m_targetEntry, ClimbRouteValues.HandSpacing * 0.5f);

                    for (int i = 0; i < m_pinData.Count; ++i)
                    {
                        AnimatorIK.PinData pinData = m_pinData[i];

                        if (pinData.AvatarIKGoal == AvatarIKGoal.RightHand)
                        {
                            pinData.EndTime = 0f;
                        }
                    }

                    m_matchBodyPart = AvatarTarget.RightHand;
                    m_matchBone = HumanBodyBones.RightHand;
                    m_pinData.Add(new AnimatorIK.PinData
                    {
                        AvatarIKGoal = AvatarIKGoal.LeftHand,
                        EndTime = LogicMain.CurrentTime + 10f,
                        StartTime = LogicMain.CurrentTime + 10f,
                        Point = GetMatchPoint(m_targetEntry, -ClimbRouteValues.HandSpacing * 0.5f)
                    });
                    m_pinData.Add(new AnimatorIK.PinData
                    {
                        AvatarIKGoal = AvatarIKGoal.RightHand,
                        EndTime = LogicMain.CurrentTime + 10f,
                        StartTime = LogicMain.CurrentTime + 10f,
                        Point = m_matchPoint
                    });
                }
                break;

            case AnimatorEventType.SwitchToLeftFoot:
                {
                    // Feet only move the match point and body part; no IK pins are added for them.
                    m_matchPoint = GetMatchPoint(m_targetEntry, 0f);
                    m_matchBodyPart = AvatarTarget.LeftFoot;
                    m_matchBone = HumanBodyBones.LeftFoot;
                }
                break;

            case AnimatorEventType.SwitchToRightFoot:
                {
                    m_matchPoint = GetMatchPoint(m_targetEntry, 0f);
                    m_matchBodyPart = AvatarTarget.RightFoot;
                    m_matchBone = HumanBodyBones.RightFoot;
                }
                break;

            case AnimatorEventType.MatchStart:
                {
                    // A match start closes the current step and may open the next one at once.
                    // Pins that have already started end, and matching is requested and tried
                    // right away.
                    CompleteClimbStep();
                    TryStartClimbStep();

                    for (int i = 0; i < m_pinData.Count; ++i)
                    {
                        AnimatorIK.PinData pinData = m_pinData[i];

                        if (LogicMain.CurrentTime >= pinData.StartTime)
                        {
                            pinData.EndTime = 0f;
                        }
                    }

                    m_askMatch = true;
                    m_hasStartedClimbing = true;

                    TryStartMatching();
                }
                break;

            case AnimatorEventType.TaskEnd:
                {
                    // Only after the route is complete; a jump down ignores the first TaskEnd, so
                    // the task finishes on a later one or through CheckIsFinished.
                    if (RouteCompleted)
                    {
                        if (m_skipTaskEndEvent)
                        {
                            m_skipTaskEndEvent = false;
                        }
                        else
                        {
                            IsFinished = true;
                        }
                    }
                }
                break;

            case AnimatorEventType.TurnEnd:
                {
                    // Finishes the turn started in OnEnter by starting the climb.
                    if (m_waitForTurn)
                    {
                        m_waitForTurn = false;
                        StartClimbing();
                    }
                }
                break;
        }

        return false;
    }

    //--------------------------------------------------------------------------
    private void StartOrRefreshPins()
    {
        // Only the last entry per IK goal is refreshed; older entries for the same goal keep their
        // end time and expire. Disabled entries are enabled with a start 1 s in the past, so they
        // apply at once.
        for (int i = 0; i < m_pinData.Count; ++i)
        {
            AnimatorIK.PinData pinData = m_pinData[i];

            if (pinData.Enabled)
            {
                bool hasFoundMatch = false;

                for (int j = i + 1; j < m_pinData.Count; ++j )
                {
                    if(m_pinData[j].AvatarIKGoal == pinData.AvatarIKGoal)
                    {
                        hasFoundMatch = true;
                        break;
                    }
                }

                if (!hasFoundMatch && LogicMain.CurrentTime < pinData.EndTime)
                {
                    pinData.EndTime = LogicMain.CurrentTime + MaxPinDuration;
                }
            }
            else
            {
                pinData.StartTime = LogicMain.CurrentTime - 1.0f;
                pinData.EndTime = LogicMain.CurrentTime + MaxPinDuration;
                pinData.Enabled = true;
            }
        }
    }

    //--------------------------------------------------------------------------
    private Vector3 GetMatchPoint(ClimbRouteEntry entry, float offset)
    {
        // Once the route is complete, matching aims at the landing point; with no target entry the
        // previous match point is kept.
        if (RouteCompleted)
        {
            return m_landPosition;
        }

        if (entry == null)
        {
            return m_matchPoint;
        }

        Vector3 matchPoint = Slide(entry.ClosestPoint, entry.Edge, !HorizontalJumpToWall);
        Vector3 edgeForward = entry.Edge.Normals[0];
        edgeForward.y = 0f;
        edgeForward.Normalize();

        Vector3 edgeSegment = entry.Edge.End - entry.Edge.Start;
        edgeSegment.Normalize();

        // The edge direction is flipped so it always points along Cross(normal, up), which makes a
        // positive offset go to the same side however Start and End are ordered.
        float sign = Mathf.Sign(Vector3.Dot(edgeSegment, Vector3.Cross(edgeForward, Vector3.up)));
        edgeSegment *= sign;

        // The offset is clamped to the distance from the slid point to the edge end lying on the
        // offset's side. Example: offset 0.25 with 0.1 m left gives 0.1.
        float distance = sign * Mathf.Sign(offset) > 0f ? (entry.Edge.End - matchPoint).magnitude : (entry.Edge.Start - matchPoint).magnitude;
        offset = Mathf.Clamp(offset, -distance, distance);

        Vector3 handOffset = HorizontalJumpToWall ? HorizontalJumpToWallHandOffset : AnimationController.HandOffset;

        // The hand offset is expressed in a frame that faces the wall, meaning against the edge
        // normal.
        return matchPoint + edgeSegment * offset + Quaternion.LookRotation(-edgeForward) * handOffset;
    }
    
    //--------------------------------------------------------------------------
    private Vector3 Slide(Vector3 closestPoint, EdgeObject edge, bool slideFirstPoint = true)
    {
        // The reference is the character's position raised or lowered to edge height. Sliding
        // projects it onto the edge; otherwise the given point itself is projected.
        Vector3 referencePoint = AnimationController.NextPosition;
        referencePoint.y = closestPoint.y;

        if (slideFirstPoint)
        {
            closestPoint = edge.ClosestPoint(referencePoint);
        }
        else
        {
            closestPoint = edge.ClosestPoint(closestPoint);
        }

        // Keeps half the hand spacing from both ends of the edge. Example: with a 2 m edge and 0.5
        // spacing the range is 0.25..1.75. An edge shorter than the spacing uses its midpoint; for
        // a 0.3 m edge that is 0.15.
        float distance = (closestPoint - edge.Start).magnitude;
        float min = ClimbRouteValues.HandSpacing * 0.5f;
        float max = edge.Length - ClimbRouteValues.HandSpacing * 0.5f;

        if (max < min)
        {
            distance = 0.5f * (min + max);
        }
        else
        {
            distance = Mathf.Clamp(distance, min, max);
        }

        return Vector3.Lerp(edge.Start, edge.End, distance / edge.Length);
    }

    //--------------------------------------------------------------------------
    private void StartClimbStep()
    {
        // Sets up one step toward the next entry, or the final climb over or jump down when the
        // route is already at its last entry.
        m_climbStepCompleted = false;
        m_waitForIdlePose = false;
        AnimationController.Animator.SetCurrentClimbDirection(eDirection.Up);
        AnimationController.Animator.SetCurrentLinkType(eLinkType.CLIMB);

        if (m_climbRoute.IsLastEntry)
        {

            AnimationController.Animator.SetCurrentClimbingStance((int)(m_freeHang ? ClimbStance.Free : ClimbStance.Stop));
            AnimationController.Animator.SetCurrentRoofEdge(true);
            AnimationController.Animator.SetCurrentEdgeDistance(AnimationController.Invalid);

            m_targetEdgeDistanceX = 0f;

            Vector3 endPosition = OffMeshLinkEntity.EndPosition;
            // jumpDistanceY is the match point's height above the end position, positive when the
            // end is lower; the offset is then made horizontal.
            Vector3 lastEntryWallOffset = endPosition - m_matchPoint;
            float jumpDistanceY = -lastEntryWallOffset.y;
            lastEntryWallOffset.y = 0f;

            NavMeshHit navMeshHit = default(NavMeshHit);
            // When a navmesh raycast from the end back toward the wall is blocked, a point is
            // derived from the hit and sampled again. The end, offset and drop are then recomputed
            // from that point.
            if (NavigationHelper.SafeRaycast(endPosition, endPosition - lastEntryWallOffset, ref navMeshHit))
            {
                Vector3 lookDirection = AnimationController.NextRotation * Vector3.forward;
                lookDirection.y = 0f;
                lookDirection.Normalize();

                Vector3 matchPoint = navMeshHit.position + lookDirection * Vector3.Dot(lookDirection, lastEntryWallOffset) * (navMeshHit.distance / lastEntryWallOffset.magnitude);
                if (NavigationHelper.CascadingSamplePosition(matchPoint, out navMeshHit, -1))
                {
                    endPosition = navMeshHit.position;
                    lastEntryWallOffset = endPosition - m_matchPoint;
                    jumpDistanceY = -lastEntryWallOffset.y;
                    lastEntryWallOffset.y = 0f;
                }
            }

            float wallDistance = ParcourHelper.ClearDistanceForward(endPosition, m_faceDirection, 2f);

            // Example: a match point 1.5 m above the end exceeds 0.2, so the character jumps down
            // with Y 1.5 and Z the horizontal offset. One TaskEnd is skipped and the landing faces
            // away from the wall.
            if (jumpDistanceY > MinHeightToJumpDown)
            {
                AnimationController.Animator.SetCurrentJumpDistanceY(jumpDistanceY);
                AnimationController.Animator.SetCurrentJumpDistanceZ(lastEntryWallOffset.magnitude);
                AnimationController.Animator.SetBool(AnimatorParameters.RoofEdgeJumpDownHash, true);
                m_skipTaskEndEvent = true;
                JumpingDownFromWall = true;
                JumpingDownHeight = jumpDistanceY;
                m_endFacing = lastEntryWallOffset.normalized;
                m_correctLandFacing = true;
                AnimationController.Animator.SetCurrentEdgeDistanceZ(0f);
            }
            else
            {
                AnimationController.Animator.SetCurrentEdgeDistanceZ(wallDistance);
            }

            m_targetEntry = null;
            m_endPosition = endPosition;

            // The final step marks the route complete at once; the task may end 0.5 s later and
            // pitch fades out by 1 s.
            RouteCompleted = true;
            m_climbStepCompleted = true;
            m_minAutoExitTime = LogicMain.CurrentTime + 0.5f;
            m_pitchEndTime = LogicMain.CurrentTime + 1f;
        }
        else
        {
            ClimbRouteEntry entry = m_climbRoute.CurrentEntry;
            ClimbRouteEntry nextEntry = m_climbRoute.NextEntry;
            m_targetEntry = nextEntry;

            // The character faces into the wall of the target edge.
            m_faceDirection = -m_targetEntry.Edge.Normals[0];
            // A horizontal jump happens only on the first step (no current entry), when the target
            // is more than 3.5 m away horizontally. It then uses the route's closest point instead
            // of sliding to the character.
            HorizontalJumpToWall = entry == null && (nextEntry.ClosestPoint - m_matchPoint).Mask(new Vector3(1, 0, 1)).magnitude > MinDistanceForHorizontalJumpToWall;

            Vector3 climbPoint = Slide(nextEntry.ClosestPoint, nextEntry.Edge, !HorizontalJumpToWall);
            Vector3 wallOffset = climbPoint - m_matchPoint;
            
            Vector3 edgeForward = nextEntry.Edge.Normals[0];
            edgeForward.y = 0f;
            edgeForward.Normalize();
            Vector3 segmentDirection = Vector3.Cross(edgeForward, Vector3.up);

            // The offset to the climb point is split into depth along the edge normal (overhang),
            // sideways offset along the edge, and height (wallOffset.y).
            float climbDistance = Vector3.Dot(wallOffset, edgeForward);
            float climbLerp = Vector3.Dot(wallOffset, segmentDirection);
            m_targetEdgeDistanceX = climbLerp;
            m_climbOverhang = climbDistance;
            if(m_resetOverhang)
            {
                m_targetClimbOverhang = m_climbOverhang;
                m_resetOverhang = false;
            }

            RaycastHit overhangHit;
            // Casts from 1 m out in front of the edge and OverhangCheckOffsetY below it, back
            // toward the wall, for 1 + MinOverhang. A hit means there is wall under the edge to
            // brace on.
            bool hasOverhang = Physics.Raycast(climbPoint + Vector3.down * OverhangCheckOffsetY + edgeForward, -edgeForward, out overhangHit, 1f + MinOverhang, (int)SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset);
            if (hasOverhang)
            {
                // Pitch is 90° - atan(0.75 / h) with h = 1 - hit distance. Example: distance 0.6
                // gives h 0.4 and about 28°. At distance 1 or more h is 0, the division gives
                // infinity, and pitch is 0.
                float heightOffGround = Mathf.Clamp01(1f - overhangHit.distance);
                float targetPitch = 90f - Mathf.Atan(OverhangCheckOffsetY / heightOffGround) * Mathf.Rad2Deg;
                m_pitchAngle = targetPitch;
            }
            else
            {
                m_pitchAngle = 0f;
            }

            // First step: with no wall under the edge the stance is free hang, otherwise Stop. The
            // jump height is clamped to the ground jump range and then to 0..4.49.
            if (entry == null)
            {
                AnimationController.Animator.SetCurrentEdgeDistanceX(m_targetEdgeDistanceX);

                if (!hasOverhang)
                {
                    AnimationController.Animator.SetCurrentClimbingStance((int)ClimbStance.Free);
                    m_freeHang = true;
                }
                else
                {
                    AnimationController.Animator.SetCurrentClimbingStance((int)ClimbStance.Stop);
                }

                m_lastEdgeDistance = Mathf.Clamp(wallOffset.y, AnimationController.GroundJump.Min, AnimationController.GroundJump.Max);
                m_lastEdgeDistance = Mathf.Clamp(m_lastEdgeDistance, 0f, 4.49f);
                AnimationController.Animator.SetCurrentEdgeDistance(m_lastEdgeDistance);
                m_catClimb = false;

                if (HorizontalJumpToWall)
                {
                    AnimationController.Animator.SetCurrentLinkType(eLinkType.HJUMP);
                    // The vertical jump distance is clamped to 0..0, so it is always 0. The
                    // horizontal distance is the negated depth, limited to 0.01..7.99.
                    AnimationController.Animator.SetCurrentJumpDistanceY(Mathf.Clamp(wallOffset.y, 0f, 0f));
                    AnimationController.Animator.SetCurrentJumpDistanceZ(Mathf.Clamp(-climbDistance, 0.01f, 7.99f));
                }

                if (m_climbRoute.ClimbRouteEntries.Count == 1)
                {
                    AnimationController.Animator.SetCurrentRoofEdge(true);
                }
            }
            else
            {
                // Later steps clamp height to the wall jump range and keep overhang at least 0.01,
                // so the animator never reads a zero overhang from the wall.
                m_lastEdgeDistance = Mathf.Clamp(wallOffset.y, AnimationController.WallJump.Min, AnimationController.WallJump.Max);

                m_climbOverhang = Mathf.Max(m_climbOverhang, 0.01f);
                m_targetClimbOverhang = m_climbOverhang;
                AnimationController.Animator.SetCurrentNormalizedOverhang(Mathf.Max(AnimationController.Animator.GetCurrentNormalizedOverhang(), 0.01f));

                AnimationController.Animator.SetCurrentRoofEdge(false);

                // Free hang if there is no wall under the edge or the depth exceeds MinOverhang.
                // Coming from cat climb, a Stop stance plays first and the step waits for
                // FindNewEdge.
                if (!hasOverhang || climbDistance > MinOverhang)
                {
                    if (m_catClimb)
                    {
                        AnimationController.Animator.SetCurrentClimbingStance((int)ClimbStance.Stop);
                        AnimationController.Animator.SetCurrentEdgeDistance(m_lastEdgeDistance);
                        m_catClimb = false;
                        m_waitForIdlePose = true;
                    }
                    else
                    {
                        AnimationController.Animator.SetCurrentClimbingStance((int)ClimbStance.Free);
                        m_lastEdgeDistance = Mathf.Clamp(m_lastEdgeDistance, 0.91f, 2.49f);
                        AnimationController.Animator.SetCurrentEdgeDistance(m_lastEdgeDistance);
                        m_freeHang = true;
                    }
                }
                else
                {
                    m_freeHang = false;

                    // From cat climb, a sideways move of over 0.1 toward the side given by
                    // m_lastClimbRightHand switches to a Grip stance first and waits; the return
                    // skips the cat setup below.
                    if (m_catClimb)
                    {
                        if (climbLerp > 0.1f && m_lastClimbRightHand ||
                            climbLerp < -0.1f && !m_lastClimbRightHand)
                        {
                            m_catClimb = false;
                            AnimationController.Animator.SetCurrentClimbingStance((int)ClimbStance.Grip);
                            AnimationController.Animator.SetCurrentEdgeDistance(m_lastEdgeDistance);
                            m_waitForIdlePose = true;
                            return;
                        }
                    }

                    // Continuing cat climb alternates hands. A new cat climb picks the right hand
                    // for positive sideways offset and stores the opposite of the value read back.
                    if (m_catClimb)
                    {
                        AnimationController.Animator.SetClimbRightHand(!m_lastClimbRightHand);
                    }
                    else
                    {
                        AnimationController.Animator.SetClimbRightHand(climbLerp > 0f);
                        m_lastClimbRightHand = !AnimationController.Animator.GetClimbRightHand();
                    }

                    AnimationController.Animator.SetCurrentClimbingStance((int)ClimbStance.Cat);
                    // Cat climb height is limited to 0..2.09.
                    m_lastEdgeDistance = Mathf.Clamp(m_lastEdgeDistance, 0f, 2.09f);
                    AnimationController.Animator.SetCurrentEdgeDistance(m_lastEdgeDistance);
                    m_catClimb = true;
                }
            }
        }
    }

    //--------------------------------------------------------------------------
    private void CompleteClimbStep()
    {
        // Records the hand used. The direction becomes Up if the route is complete, otherwise
        // Invalid until input or auto-climb starts the next step.
        m_climbStepCompleted = true;
        m_lastClimbRightHand = AnimationController.Animator.GetClimbRightHand();

        eDirection climbDirection = RouteCompleted ? eDirection.Up : eDirection.Invalid;
        AnimationController.Animator.SetCurrentClimbDirection(climbDirection);

        // Moves the clone to the next entry; on reaching the last one, the stance already shows
        // free hang or Stop for the final climb.
        m_climbRoute.AdvanceToNextEntry();

        if (m_climbRoute.IsLastEntry)
        {
            AnimationController.Animator.SetCurrentClimbingStance((int)(m_freeHang ? ClimbStance.Free : ClimbStance.Stop));
        }
    }
}
