/*
 * Gets the character up from a bench. This task queues no states. OnEnter sets the exit condition
 * and animator parameters, and works out a target heading toward the destination. OnUpdate blends
 * rotation toward that heading while the get-up-run animation plays. The task finishes when the
 * SitOnBench state machine exits, which also re-enables the agent. OnExit clears the condition
 * again.
 */
using Assets.Scripts.Animation;
using UnityEngine;

public class AnimationTaskBenchExit : AnimationTaskBase
{
	public const AnimationTaskType sTaskType = AnimationTaskType.BenchExit;

    private bool m_startRunning;
	private Vector3 m_destination;
    private Quaternion m_initialRotation;
    private Quaternion m_targetRotation;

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

    public bool StartRunning
    {
        get { return m_startRunning; }
        private set { m_startRunning = value; }
    }

	public AnimationTaskBenchExit()
		: this(ParametersTemplate)
	{}

	public AnimationTaskBenchExit(Parameters _parameters)
		: base(_parameters)
	{
        // Subscribed here and removed either when the SitOnBench exit arrives or in OnDispose,
        // whichever comes first.
        AnimationController.StateMachine.StateMachineExited += OnStateMachineExited;

		m_startRunning = _parameters.StartRunning;
		m_destination = _parameters.Destination;
    }

	public override bool CanCancel()
	{
		return false;
	}

	public override void OnEnter()
	{
		AnimationTaskHideoutExitBase.SetPlayerCondition(EffectManager.ECondition.ExitBench, true);

		base.OnEnter();

	    Vector3 agentToDestination = m_destination - AnimationController.NextPosition;
		Vector3 agentForward = AnimationController.transform.forward;
		agentToDestination.y = agentForward.y = 0f;

		agentToDestination.Normalize();
		agentForward.Normalize();

		// The turn is capped at 90 degrees. The sign comes from the cross product: a positive y
		// means the destination is to the right. For example, a destination 120 degrees to the
		// right gives +90, and one straight behind (cross y of 0) gives -90.
		float deltaAngle = Mathf.Clamp(Vector3.Angle(agentForward, agentToDestination), 0f, 90f);
		deltaAngle *= (Vector3.Cross(agentForward, agentToDestination).y <= 0) ? -1f : 1f;

        m_initialRotation = AnimationController.NextRotation;
        m_targetRotation = Quaternion.LookRotation(Quaternion.AngleAxis(deltaAngle, AnimationController.transform.up)*agentForward);

	    AnimationController.Animator.SetCurrentActionType(ActionType.GetUpBench);
        // Chooses the run or stand-start variant of the get-up animation.
        AnimationController.Animator.SetCurrentMovementState(m_startRunning ? MovementState.Run : MovementState.StandStart);
    }

    private void OnStateMachineExited(object _sender, AnimatorStateMachine.StateMachineEventArgs _event)
    {
        if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_SitOnBench))
        {
            // With no states, this flag is the only thing that lets the base OnUpdate finish the
            // task.
            IsFinished = true;
            AnimationController.Agent.enabled = true;

            AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (AnimationController.StateMachine.GetCurrentState(AnimationTaskManager.ELayer.Base) == AnimationStateHashes.State_GetUpBenchRun.NameHash)
        {
            AnimatorStateInfo info = AnimationController.Animator.GetCurrentAnimatorStateInfo((int)AnimationTaskManager.ELayer.Base);
            // Quaternion.Slerp clamps t, so normalized times past 1 hold the target rotation.
            AnimationController.NextRotation = Quaternion.Slerp(m_initialRotation, m_targetRotation, info.normalizedTime);
        }
    }

	public override void OnExit(bool _isCanceled)
	{
		base.OnExit(_isCanceled);

		AnimationTaskHideoutExitBase.SetPlayerCondition(EffectManager.ECondition.ExitBench, false);
	}

    public override void OnDispose()
    {
        base.OnDispose();

        // Covers the case where the state machine exit never arrived. Removing a handler that is
        // absent has no effect.
        AnimationController.StateMachine.StateMachineExited -= OnStateMachineExited;
    }

    public class Parameters : AnimationTaskParameters
    {
		public Parameters() : 
            base(AnimationTaskType.BenchExit)
        {}

        public bool StartRunning { get; set; }

	    public Vector3 Destination { get; set; }
    }
}
