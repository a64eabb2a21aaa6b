/*
 * Sets up a jump down an off-mesh link. The landing point is the nav mesh position nearest a point
 * LandOffset ahead of the link end, or the link end itself with a warning if none is found. The
 * task records the drop height and destination, then adds an AnimationStateJumpDown from the link
 * start to that point. It cannot be cancelled.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;

using SharedBaseLib.System;

using UnityEngine;

public class AnimationTaskJumpDown : AnimationTaskBase, IAnimation, IParkourAnimation
{
    public new class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.JumpDown) { }
        public OffMeshLinkEntity OffMeshLink { get; set; }
    }

    public static float LandOffset = 1f;

    public const AnimationTaskType sTaskType = AnimationTaskType.JumpDown;

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
        Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new Parameters()
	};

	public AnimationTaskJumpDown() : this(ParametersTemplate)
	{}

	public AnimationTaskJumpDown (Parameters _parameters)
        : base(_parameters)
	{
	    OffMeshLinkEntity = _parameters.OffMeshLink;

		Vector3 targetPosition = _parameters.OffMeshLink.EndPosition;

		NavMeshHit hit;

		// Example: link end (0,0,0) with identity rotation and LandOffset 1 samples (0,0,1) within
		// a radius of 1 on walkable layers.
		if (NavMesh.SamplePosition(_parameters.OffMeshLink.EndPosition + (_parameters.OffMeshLink.Rotation * Vector3.forward) * LandOffset,
			out hit, LandOffset, NavMeshLayers.WalkableLayerMaskPreset))
		{
			targetPosition = hit.position;
		}
		else
		{
			Debug.LogWarning("Could not find proper NavMesh position to land, using link end position");
		}
		Destination = targetPosition;
        // Positive when the start is higher; for example, a start y of 3 and an end y of 0 give 3.
        Height = _parameters.OffMeshLink.StartPosition.y- _parameters.OffMeshLink.EndPosition.y;

	    OnAddState<AnimationStateJumpDown>(new AnimationStateJumpDown(_parameters.AnimationController, 
            _parameters.OffMeshLink.StartPosition, targetPosition));
	}

	public override AnimationTaskType TaskType { get { return AnimationTaskType.JumpDown; } }

    public float Height { get; private set; }

	public Vector3 Destination { get; private set; }

	public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    public OffMeshLinkEntity OffMeshLinkEntity { get; private set; }

    public override bool CanCancel() {
        return false;
    }
}
