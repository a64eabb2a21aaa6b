/*
 * Keeps a character under root-motion animation while a combat participant is in a fight, and
 * passes camera start and end events from the animator on to CameraStateHelper. It listens to
 * animator events from construction until disposal. OnEnter saves the current root-motion setting
 * and turns root motion on and agent movement off, and OnExit puts the saved setting back.
 * OnExitCombat ends the task, and cancellation is left to the participant's active behaviour.
 */
using Assets.Scripts.Mission.Logic.Combat;

public class AnimationTaskCombat : AnimationTaskBase, IAnimatorEventListener
{
	public class Parameters : AnimationTaskParameters
	{
		public CombatParticipant Participant
		{
			get;
			set;
		}

		public Parameters()
			: base(AnimationTaskType.Combat)
		{
		}
	}

	public const AnimationTaskType sTaskType = AnimationTaskType.Combat;

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new Parameters()
	};

	/// <summary>
	/// Root-motion setting captured in OnEnter so that OnExit can restore it.
	/// </summary>
	private bool m_rootMotion;

	private CombatParticipant m_participant;

	public override AnimationTaskType TaskType => AnimationTaskType.Combat;

	public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

	public bool Dead { get; private set; }

	public CombatParticipant Participant => m_participant;

	public AnimationTaskCombat()
		: this(ParametersTemplate)
	{
	}

	public AnimationTaskCombat(Parameters _parameters)
		: base(_parameters)
	{
		Dead = false;
		m_participant = _parameters.Participant;
		// Registered at construction and removed in OnDispose, not in OnEnter and OnExit, so
		// camera events are handled for the task's whole lifetime.
		AnimationController.DataController.RegisterEventListener(this);
	}

	/// <summary>
	/// Ends the task and records whether combat ended in death, readable through Dead.
	/// </summary>
	public void OnExitCombat(bool _dead)
	{
		Dead = _dead;
		IsFinished = true;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		m_rootMotion = AnimationController.ApplyRootMotion;
		AnimationController.ApplyRootMotion = true;
		AnimationController.Agent.updatePosition = false;
		AnimationController.Agent.updateRotation = false;
	}

	public override void OnExit(bool _isCanceled)
	{
		base.OnExit(_isCanceled);
		AnimationController.ApplyRootMotion = m_rootMotion;
	}

	/// <summary>
	/// Checks run in order: the base class must allow it, a finished task always may be cancelled,
	/// and otherwise the active behaviour's React(null) decides, with no active behaviour meaning
	/// false.
	/// </summary>
	public override bool CanCancel()
	{
		if (!base.CanCancel())
		{
			return false;
		}
		if (IsFinished)
		{
			return true;
		}
		return m_participant.ActiveBehaviour != null && m_participant.ActiveBehaviour.React(null);
	}

	public override void OnDispose()
	{
		base.OnDispose();
		AnimationController.DataController.UnregisterEventListener(this);
	}

	/// <summary>
	/// Forwards only the camera start and end events, and returns false for every event.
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
		}
		return false;
	}
}
