/*
 * Attacker side of a kill from a hideout: the task places the attacker at a point behind the
 * hideout on the line toward the target, tells the animator the target direction and a normalized
 * distance, and lets root motion play the kill. It finishes when the animator next enters HayStack
 * idle, clears the action type when idle is first left, and starts or ends the kill camera on
 * animator events. OnExit puts the attacker back at the position it had on entry.
 */
using Assets.Scripts.Animation;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;

using UnityEngine;

public class AnimationTaskHideoutKillInstigatorBase : AnimationTaskBase, IAnimatorEventListener
{
	/// <summary>
	/// Both tables are indexed by the integer value of the target direction; a direction value of 5
	/// or more would throw IndexOutOfRangeException.
	/// </summary>
	private static float[] DistanceInHaystackMin = new float[] { -1f, 1.15f, 1.15f, 1.15f, 1.15f };

	private static float[] DistanceInHaystackMax = new float[] { -1f, 1.15f, 1.3f, 1f, 1.3f };

	private float m_DistanceHayStackToTarget;

	/// <summary>
	/// The initial value is always replaced by the type the constructor receives.
	/// </summary>
	public readonly AnimationTaskType sTaskType = AnimationTaskType.HayStackKillInstigator;

	private AnimationController.Direction m_TargetDir;

	private Vector3 m_InitialPosition = Vector3.zero;

	public AnimationTaskHideoutKillInstigatorBase(AnimationTaskHideoutKillInstigatorBase.Parameters _parameters, AnimationTaskType _taskType) : base(_parameters)
	{
		this.sTaskType = _taskType;
		this.Target = _parameters.Target;
		this.Instigator = _parameters.Instigator;
		// Raw distance from the parameters; it is clamped into the controller's haystack range in
		// OnEnter.
		this.m_DistanceHayStackToTarget = _parameters.DistanceHideoutToTarget;
		AnimatorExtensions.SetCurrentActionType(this.AnimationController.Animator, ActionType.KillFromHayStack);
		// The direction is set on the animator at construction and worked out again in OnEnter for
		// the table lookup.
		AnimatorExtensions.SetTargetDirection(this.AnimationController.Animator, AnimationHelper.DetermineDirection(this.Instigator, this.Target));
		// The two state handlers detach themselves after firing; the animator event listener is
		// removed in OnDispose.
		base.AnimationController.StateMachine.StateEntered += this.OnStateEntered;
		base.AnimationController.StateMachine.StateExited += this.OnStateExited;
		base.AnimationController.DataController.RegisterEventListener(this);
	}

	public override AnimationTaskType TaskType
	{
		get
		{
			return this.sTaskType;
		}
	}

	public GameObject Target { get; private set; }

	public GameObject Instigator { get; private set; }

	private void OnStateEntered(object sender, AnimatorStateMachine.StateEventArgs _event)
	{
		if (_event.State.CompareNameHash(AnimationStateHashes.State_HayStack_Idle))
		{
			base.IsFinished = true;
			base.AnimationController.StateMachine.StateEntered -= this.OnStateEntered;
		}
	}

	private void OnStateExited(object sender, AnimatorStateMachine.StateEventArgs _event)
	{
		// Clears the kill action once the animator leaves haystack idle; the handler then
		// detaches, so this happens only on the first exit.
		if (_event.State.CompareNameHash(AnimationStateHashes.State_HayStack_Idle))
		{
			AnimatorExtensions.SetCurrentActionType(this.AnimationController.Animator, ActionType.Invalid);
			base.AnimationController.StateMachine.StateExited -= this.OnStateExited;
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();
		this.m_InitialPosition = this.AnimationController.NextPosition;
		this.m_TargetDir = AnimationHelper.DetermineDirection(this.Instigator, this.Target);
		// Worked example: if Min were 1 and Max 3 and the distance 2, t is 0.5; for direction
		// index 2 the lerp gives 1.15 + 0.5 × 0.15 = 1.225 units inside the haystack.
		this.m_DistanceHayStackToTarget = Mathf.Clamp(this.m_DistanceHayStackToTarget, global::AnimationController.HaystackTargetDistanceMin, global::AnimationController.HaystackTargetDistanceMax);
		float t = Mathf.Clamp01((this.m_DistanceHayStackToTarget - global::AnimationController.HaystackTargetDistanceMin) / (global::AnimationController.HaystackTargetDistanceMax - global::AnimationController.HaystackTargetDistanceMin));
		float minDistance = AnimationTaskHideoutKillInstigatorBase.DistanceInHaystackMin[(int)this.m_TargetDir];
		float maxDistance = AnimationTaskHideoutKillInstigatorBase.DistanceInHaystackMax[(int)this.m_TargetDir];
		float distanceInHaystack = Mathf.Lerp(minDistance, maxDistance, t);
		// The flat unit vector from the start position to the target is scaled by the inside
		// distance plus the hideout-to-target distance (1.225 + 2 = 3.225 in the example), and the
		// attacker is placed that far back from the target.
		Vector3 toTarget = this.Target.transform.position - this.m_InitialPosition;
		toTarget.y = 0f;
		toTarget.Normalize();
		toTarget *= distanceInHaystack + this.m_DistanceHayStackToTarget;
		Vector3 nextPosition = this.Target.transform.position + -toTarget;
		// The new position is raised 0.5 above the target's height.
		nextPosition.y += 0.5f;
		// The animator receives the normalized t, not the distance in units.
		AnimatorExtensions.SetDistanceToTarget(this.AnimationController.Animator, t);
		this.AnimationController.NextPosition = nextPosition;
		this.AnimationController.NextRotation = Quaternion.LookRotation(toTarget);
		this.AnimationController.ApplyRootMotion = true;
	}

	public override void OnExit(bool _isCanceled)
	{
		base.OnExit(_isCanceled);
		this.AnimationController.NextPosition = this.m_InitialPosition;
		this.AnimationController.ApplyRootMotion = false;
	}

	public override void OnDispose()
	{
		base.OnDispose();
		this.AnimationController.DataController.UnregisterEventListener(this);
	}

	public virtual bool OnAnimatorEvent(AnimatorEvent _event)
	{
		switch (_event.Type)
		{
		case AnimatorEventType.CameraStart:
			CameraStateHelper.OnCameraStart();
			break;
		case AnimatorEventType.CameraEnd:
			CameraStateHelper.OnCameraEnd();
			break;
		}
		// Returns false for every event, including the two camera events it handles.
		return false;
	}

	public override bool CanCancel()
	{
		return false;
	}

	public class Parameters : AnimationTaskParameters
	{
		public Parameters(AnimationTaskType _taskType) : base(_taskType)
		{
		}

		public GameObject Instigator { get; set; }

		public GameObject Target { get; set; }

		public float DistanceHideoutToTarget { get; set; }

		public Locator Locator { get; set; }
	}
}
