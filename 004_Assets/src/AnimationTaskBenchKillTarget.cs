/*
 * Drives the victim's side of a kill made from a bench. The constructor disables the agent and
 * works out a pose near the player's seat. It sets the direction and distance parameters and snaps
 * the animator to an idle state with root motion off. When the camera enters BenchAssassination,
 * the character is placed at the stored pose, root motion is turned on, and the reaction is
 * triggered. Entering the GetKilledFromBench state machine clears the reaction. This task queues
 * no states and never sets IsFinished.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskBenchKillTarget : AnimationTaskBase
{
	public const AnimationTaskType sTaskType = AnimationTaskType.BenchKillTarget;

    private Vector3 m_initialPos;
    private Quaternion m_initialRotation;

	private AcierCameraController m_cameraController;

	public static readonly AnimationTaskProperties Properties = 
        new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.Base,
            ParametersTemplate = new Parameters()
        };

    public override AnimationTaskType TaskType
    {
        get { return sTaskType; }
    }

	public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

	public AnimationTaskBenchKillTarget()
		: this(ParametersTemplate)
	{}

	public AnimationTaskBenchKillTarget(Parameters _parameters)
		: base(_parameters)
	{
		m_cameraController = AcierCameraController.Instance;
		m_cameraController.CameraStateStarted += OnCameraStateStarted;

		// Disabling the agent and its transform updates leaves placement to this task and to the
		// animation.
		AnimationController.Agent.enabled = false;
		AnimationController.Agent.updatePosition = AnimationController.Agent.updateRotation = false;

	    Bench.Seat seat = _parameters.Bench.GetSeat(Bench.ESeats.Player);

        m_initialRotation = seat.Orientation;

        // For a kill from the front, the victim faces opposite to the seat's orientation.
        if (_parameters.Direction == AnimationController.Direction.Front)
        {
            m_initialRotation = m_initialRotation*Quaternion.AngleAxis(180, Vector3.up);
        }

        // The kill spot is DistanceToTarget along the seat's forward, plus 0.1 toward the seat's
        // right, kept at the character's current height. For example, a distance of 1.5 gives 1.5
        // forward and 0.1 right of the seat.
        Vector3 offsetKillZone = Vector3.right*0.1f;
        Vector3 killPosition = seat.Position + seat.Orientation*Vector3.forward*_parameters.DistanceToTarget + seat.Orientation*offsetKillZone;
        killPosition.y = AnimationController.NextPosition.y;
        m_initialPos = killPosition;

        AnimationController.ApplyRootMotion = false;

        AnimationController.Animator.SetTargetDirection(_parameters.Direction);
        AnimationController.Animator.SetDistanceToTarget(_parameters.DistanceToTargetNormalized);

	    AnimationController.StateMachine.StateMachineEntered += OnStateMachineEntered;

        // A zero-length crossfade switches to the idle state immediately.
        AnimationController.Animator.CrossFade(AnimationStateHashes.State_LowProfile_Idle_Footm.NameHash, 0);
	}

	public override bool CanCancel()
	{
		return false;
	}

    private void OnStateMachineEntered(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_GetKilledFromBench))
        {
            // Clears the reaction once its state machine has started, so it does not trigger
            // again.
            AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);

            AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
        }
    }

	private void OnCameraStateStarted(object sender, AcierCameraController.CameraStateEventArgs args)
	{
		if (args.CameraState.StateType == AcierCameraController.ECameraState.BenchAssassination)
		{
			// Root motion starts only here, after the character has been snapped to the stored
			// kill pose.
			AnimationController.ApplyRootMotion = true;

			// Both the transform and the controller's next position and rotation are set, so the
			// snapped pose holds on the next update.
			AnimationController.transform.position = m_initialPos;
			AnimationController.NextPosition = m_initialPos;

			AnimationController.transform.rotation = m_initialRotation;
            AnimationController.NextRotation = m_initialRotation;

			AnimationController.Animator.SetCurrentReactionType(ReactionType.GetKilledFromBench);

			m_cameraController.CameraStateStarted -= OnCameraStateStarted;
		}
	}

    public override void OnDispose()
    {
        base.OnDispose();

        m_cameraController.CameraStateStarted -= OnCameraStateStarted;
        AnimationController.StateMachine.StateMachineEntered -= OnStateMachineEntered;
    }


    public class Parameters : AnimationTaskParameters
	{
		public Parameters() : 
            base(AnimationTaskType.BenchKillTarget)
		{}

		public Bench Bench { get; set; }

        public GameObject Target { get; set; }

        public float DistanceToTarget { get; set; }

        public float DistanceToTargetNormalized { get; set; }

        public AnimationController.Direction Direction { get; set; }
	}
}
