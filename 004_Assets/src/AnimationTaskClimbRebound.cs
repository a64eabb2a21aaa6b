/*
 * Plays a rebound climb against a wall described by the ClimbReboundEvent passed in the
 * parameters. OnEnter turns off the navigation agent's own positioning and rotation, enables root
 * motion, sets the animator parameters for an upward rebound link, and subscribes to animator
 * events. Each OnUpdate turns the character into the wall and holds it at TargetDistanceToWall
 * from the wall point. When the animator sends TaskEnd, Finish marks the task done and resets
 * those animator parameters. OnExit removes the event subscription.
 */
using Assets.Scripts.Animation;
using SolraDor.Messenger;
using UnityEngine;

public class AnimationTaskClimbRebound : AnimationTaskBase, IParkourAnimation, IAnimatorEventListener
{
	public class Parameters : AnimationTaskParameters
	{
		public ClimbReboundEvent ClimbReboundEvent
		{
			get;
			set;
		}

		public Parameters()
			: base(AnimationTaskType.ClimbRebound)
		{
		}
	}

	/// <summary>
	/// Wall contact for the whole task: its point becomes Destination, and its point and normal
	/// drive the facing and distance work in OnUpdate.
	/// </summary>
	private ClimbReboundEvent m_event;

	public const AnimationTaskType sTaskType = AnimationTaskType.ClimbRebound;

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new Parameters()
	};

	/// <summary>
	/// Distance that OnUpdate asks KeepDistance to keep from the wall point; it is static, so a
	/// change applies to every instance.
	/// </summary>
	public static float TargetDistanceToWall = 0.75f;

	public override AnimationTaskType TaskType => AnimationTaskType.ClimbRebound;

	public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

	public Vector3 Destination { get; private set; }

	public float Height { get; private set; }

	public AnimationTaskClimbRebound()
		: this(ParametersTemplate)
	{
	}

	/// <summary>
	/// _parameters.ClimbReboundEvent must be set, because its WallPoint is read here.
	/// </summary>
	public AnimationTaskClimbRebound(Parameters _parameters)
		: base(_parameters)
	{
		m_event = _parameters.ClimbReboundEvent;
		Destination = m_event.WallPoint;
		Height = 0f;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		AnimationController.Agent.updatePosition = false;
		AnimationController.Agent.updateRotation = false;
		AnimationController.ApplyRootMotion = true;
		AnimationController.Animator.SetCurrentClimbDirection(eDirection.Up);
		AnimationController.Animator.SetCurrentLinkType(eLinkType.Rebound);
		// Finish puts these four values back to Invalid or Default once the animation reports
		// TaskEnd.
		AnimationController.Animator.SetCurrentEdgeDistance(float.MaxValue);
		AnimationController.Animator.SetCurrentGeneralState(GeneralState.OnLink);
		// Registration is undone in OnExit, so TaskEnd reaches this task only between entering and
		// exiting.
		AnimationController.GetComponent<AnimatorDataController>().RegisterEventListener(this);
	}

	public override void OnExit(bool _isCanceled)
	{
		base.OnExit(_isCanceled);
		AnimationController.GetComponent<AnimatorDataController>().UnregisterEventListener(this);
	}

	/// <summary>
	/// Only TaskEnd is handled, and every event, TaskEnd included, returns false.
	/// </summary>
	public bool OnAnimatorEvent(AnimatorEvent _event)
	{
		switch (_event.Type)
		{
		case AnimatorEventType.TaskEnd:
			Finish();
			break;
		}
		return false;
	}

	/// <summary>
	/// Reverses the animator setup from OnEnter and also sets an Idle movement state, so the next
	/// task starts from neutral values.
	/// </summary>
	private void Finish()
	{
		IsFinished = true;
		AnimationController.Animator.SetCurrentClimbDirection(eDirection.Invalid);
		AnimationController.Animator.SetCurrentLinkType(eLinkType.Invalid);
		AnimationController.Animator.SetCurrentEdgeDistance(global::AnimationController.Invalid);
		AnimationController.Animator.SetCurrentGeneralState(GeneralState.Default);
		AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
	}

	/// <summary>
	/// The task cannot be cancelled; it finishes when the animator sends TaskEnd.
	/// </summary>
	public override bool CanCancel()
	{
		return false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// The character faces the inverse of the wall normal, that is, into the wall; _moveCloser
		// lets KeepDistance also pull it in toward the target distance.
		AnimationController.FaceDirection(-m_event.WallNormal);
		AnimationController.KeepDistance(m_event.WallPoint, m_event.WallNormal, TargetDistanceToWall, _moveCloser: true);
	}
}
