/*
 * Drives the killer's side of a kill made from a bench. The constructor pins the target entity
 * against pooling, switches to root motion, stops the agent from updating its own transform, and
 * sets the direction and distance animator parameters. The kill action starts only when the camera
 * enters its BenchAssassination state. When the SitOnBench state machine exits, the task finishes
 * and releases the target. OnDispose performs the same release if that never happened.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

public class AnimationTaskBenchKillInstigator : AnimationTaskBase
{
	public const AnimationTaskType sTaskType = AnimationTaskType.BenchKillInstigator;

    public GameObject Target { get; private set; }
    public GameObject Instigator { get; private set; }

    private GameEntity m_targetEntity;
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

	public AnimationTaskBenchKillInstigator()
		: this(ParametersTemplate)
	{}

	public AnimationTaskBenchKillInstigator(Parameters _parameters)
		: base(_parameters)
	{
		m_cameraController = AcierCameraController.Instance;
		// The camera handler detaches itself after it fires once. OnDispose detaches it as well.
		m_cameraController.CameraStateStarted += OnCameraStateStarted;

        Instigator = _parameters.Instigator;

        Target = _parameters.Target;

	    var entityWrapper = Target.GetComponent<EntityWrapperComponent>();
		m_targetEntity = entityWrapper.GetEntity<GameEntity>();
		// Keeps the target entity out of the pool while the kill plays. Pooling is re-allowed on
		// exit from SitOnBench or in OnDispose.
		m_targetEntity.CanBePooled = false;

		AnimationController.ApplyRootMotion = true;

        AnimationController.Animator.SetTargetDirection(_parameters.Direction);
        AnimationController.Animator.SetDistanceToTarget(_parameters.DistanceToTargetNormalized);

        // With root motion applied, the animation rather than the agent moves and turns the
        // character.
        AnimationController.Agent.updatePosition = AnimationController.Agent.updateRotation = false;

        AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;
	}

	public override bool CanCancel()
	{
		return false;
	}

    private void OnStateMachineExited(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_SitOnBench))
        {
			// Ends the task, which has no states, and resets the action parameter so the kill does
			// not play again.
			IsFinished = true;
			AnimationController.Animator.SetCurrentActionType(ActionType.Invalid);

			AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
			m_targetEntity.CanBePooled = true;
			m_targetEntity = null;
        }
    }

    public override void OnDispose()
    {
        base.OnDispose();

		m_cameraController.CameraStateStarted -= OnCameraStateStarted;
        AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
		
		// Restores pooling only when the state machine exit did not already do it.
		if (m_targetEntity != null)
		{
			m_targetEntity.CanBePooled = true;
			m_targetEntity = null;
		}
	}

	public override void OnExit(bool _isCanceled)
	{
		base.OnExit(_isCanceled);

		// Re-enables the agent once the task has ended or been canceled.
		AnimationController.Agent.enabled = true;
	}

	private void OnCameraStateStarted(object sender, AcierCameraController.CameraStateEventArgs args)
	{
		// Other camera states are ignored. The handler stays attached until BenchAssassination
		// starts.
		if (args.CameraState.StateType == AcierCameraController.ECameraState.BenchAssassination)
        {
			AnimationController.Animator.SetCurrentActionType(ActionType.KillFromBench);

	        m_cameraController.CameraStateStarted -= OnCameraStateStarted;
        }
	}

	public class Parameters : AnimationTaskParameters
	{
		public Parameters() : 
            base(AnimationTaskType.BenchKillInstigator)
		{}

        public GameObject Instigator { get; set; }

        public GameObject Target { get; set; }

        public float DistanceToTarget { get; set; }

        public float DistanceToTargetNormalized { get; set; }

        public AnimationController.Direction Direction { get; set; }
	}
}
