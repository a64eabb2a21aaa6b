using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.System;
using UnityEngine;

/// <summary>
/// Hard-coded task for jumping horizontally between two points.
/// </summary>
public class AnimationTaskJumpHorizontal : AnimationTaskBase, IAnimation, IParkourAnimation
{
    public const AnimationTaskType sTaskType = AnimationTaskType.JumpHorizontal;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.JumpHorizontal; } }
    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
        Layer = AnimationTaskManager.ELayer.Base,
        ParametersTemplate = new Parameters()
    };

    /// <summary>
    /// Height of the jump
    /// </summary>
    public float Height { get; private set; }

    /// <summary>
    /// Real destination of the jump (might be adjusted from the original end position)
    /// </summary>
    public Vector3 Destination { get; private set; }

    public OffMeshLinkEntity OffMeshLinkEntity { get; private set; }

    public AnimationTaskJumpHorizontal() : this(ParametersTemplate)
    {

    }

    public AnimationTaskJumpHorizontal(Parameters _parameters) : base(_parameters)
    {
        // The path is cleared first so the agent does not keep steering toward its previous target
        // while the jump plays.
        AnimationController.Agent.ResetPath();

        OffMeshLinkEntity = _parameters.OffMeshLink;
        Vector3 start = AnimationController.NextPosition;
        Vector3 jumpStart = OffMeshLinkEntity.StartPosition;
        Vector3 jumpEnd = OffMeshLinkEntity.EndPosition;

        if (OffMeshLinkEntity.OffMeshLink.biDirectional)
        {
            // On a two-way link the entity jumps away from the nearer end, so the ends are swapped
            // when the end position is closer than the start.
            if ((start - jumpEnd).sqrMagnitude < (start - jumpStart).sqrMagnitude)
            {
                jumpStart = OffMeshLinkEntity.EndPosition;
                jumpEnd = OffMeshLinkEntity.StartPosition;
            }
        }

        // project start onto the link to get the most direct path
        Vector3 direction = (jumpEnd - jumpStart).normalized;
        // This keeps the entity's sideways offset along the link. For example, with a link from
        // (2,0,0) to (2,0,5) and a start at (0,0,0), the jump point is (0,0,5).
        Vector3 jumpPoint = start + direction * Vector3.Dot(jumpEnd - start, direction);

        // find proper landing position around projection
        NavMeshHit navResult;
        // The search only looks within 0.5 units of the projected point. If nothing walkable is
        // found there, the link's own end is used.
        if (NavMesh.SamplePosition(jumpPoint, out navResult, 0.5f, NavMeshLayers.WalkableLayerMaskPreset))
            jumpEnd = navResult.position;
        else
            Debug.LogWarning("Could not find proper NavMesh position to land, using link end position");

        // This is positive when the landing is lower than the link start.
        Height = jumpStart.y - jumpEnd.y;
        Destination = jumpEnd;

        // The animation runs from the entity's actual position, not from the link start, to the
        // adjusted landing point.
        OnAddState<AnimationStateJumpHorizontal>(new AnimationStateJumpHorizontal(_parameters.AnimationController, start, jumpEnd));
    }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    public override void OnExit(bool _isCanceled)
    {
        base.OnExit(_isCanceled);

        //error cumul (made while nextposition is modified during jump) is important, this forces the alignment to avoid issues
        AnimationController.Agent.Warp(AnimationController.NextPosition);
    }

    public override bool CanCancel()
    {
        return false;
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.JumpHorizontal) { }

        public OffMeshLinkEntity OffMeshLink { get; set; }
    }
}
