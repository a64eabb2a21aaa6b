/*
 * Runs a character across a rope-like off-mesh link. The constructor picks which end to start
 * from, blocks the link, and queues the states that move the character onto the rope. If the
 * character is too far from a point near the rope start, or facing the wrong way, it turns and
 * jumps to that point first; otherwise it only turns along the rope. The balance state always runs
 * last. Destination and Height describe the far end. OnDispose unblocks the link that the
 * constructor blocked.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

public class AnimationTaskBalance : AnimationTaskBase, IAnimation, IParkourAnimation
{
    public const AnimationTaskType sTaskType = AnimationTaskType.Balance;

    /// <summary>
    /// Start thresholds, compared against horizontal distances and angles to the reference point on
    /// the rope. Vector3.Angle returns at most 180, so with the agent-forward limit at 180 that
    /// test cannot trip.
    /// </summary>
    public static float MaxDistanceToStart = 3.5f;
    public static float MaxAngleToAgentForward = 180.0f;
    public static float MaxAngleToLinkDirection = 20.0f;

    /// <summary>
    /// World distance along the rope from its start to the point the character must reach before
    /// balancing.
    /// </summary>
    public static float ReferencePointOffsetOnRope = 2.0f;

    public static readonly AnimationTaskProperties Properties =
        new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

    public override AnimationTaskType TaskType
    {
        get { return AnimationTaskType.Balance; }
    }

    public static Parameters ParametersTemplate
    {
        get { return (Parameters)Properties.ParametersTemplate; }
    }

    public OffMeshLinkEntity OffMeshLinkEntity { get; private set; }

    public Vector3 Destination { get; private set; }

    public float Height { get; private set; }

    public AnimationTaskBalance()
        : this(ParametersTemplate)
    { }

    public AnimationTaskBalance(Parameters _parameters)
        : base(_parameters)
    {
        // Clears the NavMeshAgent's current path so it does not keep steering while the animation
        // states move the character.
        AnimationController.Agent.ResetPath();

        var offMeshLinkEntity = _parameters.OffMeshLink;
        OffMeshLinkEntity = offMeshLinkEntity;

        var offMeshLink = offMeshLinkEntity.OffMeshLink;
        var ropeStart = offMeshLink.startTransform;
        var ropeEnd = offMeshLink.endTransform;

        var agentPosition = AnimationController.gameObject.transform.position;

        bool isInverted = false;
        // On a two-way link, startDir points to the end and endDir to the start. If the end is
        // nearer, the ends are swapped so the walk always begins at the closer end. For example,
        // an end 2 units away and a start 6 units away gives isInverted = true.
        if (offMeshLink.biDirectional)
        {
            Vector3 startDir = ropeEnd.position - agentPosition;
            Vector3 endDir = ropeStart.position - agentPosition;

            if (startDir.sqrMagnitude < endDir.sqrMagnitude)
            {
                ropeStart = offMeshLink.endTransform;
                ropeEnd = offMeshLink.startTransform;
                isInverted = true;
            }
        }

        // The direction flag and the duration are passed with the block; OnDispose releases the
        // link.
        Singleton<HotspotService>.Instance.OffMeshLinkManager.BlockOffMeshLink(offMeshLinkEntity.OffMeshLink, isInverted, AnimationStateBalance.BlockLinkDuration);

        Vector3 startPoint = ropeStart.position;
        Vector3 endPoint = ropeEnd.position;
        // Each tangent point lies along its end transform's forward axis, at a distance equal to
        // that transform's y scale, and is handed to the balance state.
        Vector3 anchoredTangent1 = startPoint + ropeStart.forward*ropeStart.localScale.y;
        Vector3 anchoredTangent2 = endPoint + ropeEnd.forward*ropeEnd.localScale.y;
        AnimationStateBalance weigthShift = new AnimationStateBalance(AnimationController,
                                                                     startPoint,
                                                                     endPoint,
                                                                     anchoredTangent1,
                                                                     anchoredTangent2,
                                                                     true,
                                                                     true);
        
        float ropeLength = (endPoint - startPoint).magnitude;
        // Converts the offset into the balance state's normalized time. A 8-unit rope gives 2/8 =
        // 0.25; a rope shorter than 2 clamps to 1, which is the far end.
        float stateNormalizedTimeAtReferencePoint = Mathf.Clamp01(ReferencePointOffsetOnRope / ropeLength);
        Vector3 referencePointPosition = weigthShift.GetTargetPosition(stateNormalizedTimeAtReferencePoint);

        // Zeroing y makes every distance and angle below purely horizontal.
        var maskVector = new Vector3(1f, 0f, 1f);
        var vectorToReferencePoint = (referencePointPosition - agentPosition).Mask(maskVector);
        float distanceToReferencePoint = vectorToReferencePoint.magnitude;
        var ropeDirection = (endPoint - startPoint).Mask(maskVector).normalized;
        var agentForward = AnimationController.transform.forward.Mask(maskVector);
        float angleAgentForwardToReferencePoint = Vector3.Angle(vectorToReferencePoint, agentForward);
        float angleDirectionForwardToReferencePoint = Vector3.Angle(vectorToReferencePoint, ropeDirection);

        if ((distanceToReferencePoint > MaxDistanceToStart)
            || (angleAgentForwardToReferencePoint > MaxAngleToAgentForward)
            || (angleDirectionForwardToReferencePoint > MaxAngleToLinkDirection))
        {
            var turn = new AnimationStateTurn(_parameters.AnimationController, vectorToReferencePoint.normalized);

            // A turn that reports finished at creation already faces the target, so it is not
            // queued.
            if (!turn.IsFinished)
            {
                OnAddState(turn);
            }

            OnAddState(new AnimationStateJumpHorizontal(AnimationController,
                                                        agentPosition,
                                                        referencePointPosition));
        }
        else
        {
            // Already within range and aligned, so the character only turns to face along the rope
            // before balancing.
            var turn = new AnimationStateTurn(_parameters.AnimationController, ropeDirection.normalized);

            if (!turn.IsFinished)
            {
                OnAddState(turn);
            }            
        }

        OnAddState(weigthShift);

        // Destination is the link end the character walks toward. Height is its rise from the
        // starting end, and it is negative when walking downhill.
        Destination = isInverted
                           ? offMeshLinkEntity.StartPosition
                           : offMeshLinkEntity.EndPosition;

        Height = isInverted
                     ? offMeshLinkEntity.StartPosition.y - offMeshLinkEntity.EndPosition.y
                     : offMeshLinkEntity.EndPosition.y - offMeshLinkEntity.StartPosition.y;
    }

    public override bool CanCancel()
    {
        return false;
    }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        // Warps the navmesh agent to the animation's final position so navigation resumes where
        // the character ended up.
        AnimationController.Agent.Warp(AnimationController.NextPosition);
    }

    public override void OnDispose()
    {
        base.OnDispose();

        Singleton<HotspotService>.Instance.OffMeshLinkManager.UnblockOffMeshLink(OffMeshLinkEntity.OffMeshLink);
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() :
            base(AnimationTaskType.Balance)
        { }

        public OffMeshLinkEntity OffMeshLink { get; set; }
    }
}
