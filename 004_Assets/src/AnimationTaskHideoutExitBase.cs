/*
 * Shared base for leaving a hideout: the character plays the haystack leave animation while
 * Unity's MatchTarget pulls the left foot onto a destination point. The constructor resets the
 * animator to Default/Idle and subscribes to two state machine events; OnEnter sets the leave
 * action, faces the destination and warps the navigation agent there without moving the transform,
 * so root motion carries the body. Exiting the LeaveHaystack state resumes the agent, and exiting
 * the HayStack state machine finishes the task. Each handler detaches itself after firing, and
 * OnDispose detaches both for the case where one never fired.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;

using UnityEngine;

public abstract class AnimationTaskHideoutExitBase : AnimationTaskBase
{
	/// <summary>
	/// Root motion setting saved in OnEnter and put back in OnExit, so the exit leaves the
	/// controller as it found it.
	/// </summary>
	private bool m_RootMotion;

	private Vector3 m_Destination = Vector3.zero;

	/// <summary>
	/// Protected so subclasses can reach the concrete hideout, which the haystack exit casts to
	/// play its animation.
	/// </summary>
	protected HideoutObject m_hideoutObject;

	protected AnimationTaskHideoutExitBase(AnimationTaskHideoutExitBase.Parameters _parameters) : base(_parameters)
	{
		this.m_hideoutObject = _parameters.Hideout;
		AnimatorExtensions.SetCurrentGeneralState(this.AnimationController.Animator, GeneralState.Default);
		AnimatorExtensions.SetCurrentMovementState(this.AnimationController.Animator, MovementState.Idle);
		this.m_Destination = _parameters.Destination;
		this.StartRunning = _parameters.StartRunning;
		base.AnimationController.StateMachine.StateMachineExited += this.OnStateMachineExited;
		base.AnimationController.StateMachine.StateExited += this.OnStateExited;
	}

	/// <summary>
	/// Position weight one and rotation weight zero, so MatchTarget only moves the foot onto the
	/// destination and leaves rotation to the animation.
	/// </summary>
	private static MatchTargetWeightMask s_WeightMask = new MatchTargetWeightMask(Vector3.one, 0f);
	public bool StartRunning { get; private set; }

	public override void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawCube(this.m_Destination, new Vector3(0.25f, 0.25f, 0.25f));
	}

	public override bool CanCancel()
	{
		return false;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		AssassinExtensions.SetLastFallHeight(PlayerHelper.Entity, 0.75f);
		AnimatorExtensions.SetCurrentActionType(this.AnimationController.Animator, ActionType.FromHayStack);
		// The StartRunning parameter picks whether the character leaves at a run or a walk.
		AnimatorExtensions.SetCurrentMovementState(this.AnimationController.Animator, this.StartRunning ? MovementState.Run : MovementState.Walk);
		AnimatorExtensions.SetCurrentGeneralState(this.AnimationController.Animator, GeneralState.OnLink);
		// Height is dropped so the character only turns about the vertical axis toward the
		// destination.
		Vector3 forwardDirection = this.m_Destination - this.AnimationController.NextPosition;
		forwardDirection.y = 0f;
		this.AnimationController.NextRotation = Quaternion.LookRotation(forwardDirection);
		this.m_RootMotion = this.AnimationController.ApplyRootMotion;
		// The agent is enabled but, with position and rotation updates off, Warp only moves the
		// agent's own position; the transform keeps following root motion until the agent is
		// resumed.
		this.AnimationController.Agent.enabled = true;
		this.AnimationController.ApplyRootMotion = true;
		base.AnimationController.Agent.updatePosition = false;
		base.AnimationController.Agent.updateRotation = false;
		base.AnimationController.Agent.Warp(this.m_Destination);
		base.AnimationController.Agent.ResetPath();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		float normalizedStart = 0f;
		float normalizedEnd = 0f;
		// Matching happens only on frames where the helper returns a normalized time window for
		// the current clip, with start and end taken from that window.
		if (AnimationHelper.GetMatchTargetData(this.AnimationController, out normalizedStart, out normalizedEnd, 0, 0))
		{
			this.AnimationController.Animator.MatchTarget(this.m_Destination, Quaternion.identity, AvatarTarget.LeftFoot, s_WeightMask, normalizedStart, normalizedEnd);
		}
	}

	public override void OnExit(bool _isCanceled)
	{
		base.OnExit(_isCanceled);
		this.AnimationController.ApplyRootMotion = this.m_RootMotion;
	}

	private void OnStateMachineExited(object sender, AnimatorStateMachine.StateMachineEventArgs _event)
	{
		// Only the HayStack state machine counts; leaving any other state machine is ignored.
		if (_event.StateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_HayStack))
		{
			base.IsFinished = true;
			base.AnimationController.StateMachine.StateMachineExited -= this.OnStateMachineExited;
		}
	}

	private void OnStateExited(object sender, AnimatorStateMachine.StateEventArgs _event)
	{
		// Resuming the agent once LeaveHaystack exits hands movement back to navigation while the
		// task may still be running.
		if (_event.State.CompareNameHash(AnimationStateHashes.State_LeaveHaystack))
		{
			this.AnimationController.Agent.Resume();
			base.AnimationController.StateMachine.StateExited -= this.OnStateExited;
		}
	}

	/// <summary>
	/// Static so subclasses can toggle player conditions from OnEnter and OnExit; it does nothing
	/// when there is no player or the player has no EffectController in its children.
	/// </summary>
	public static void SetPlayerCondition(EffectManager.ECondition _condition, bool _activate)
	{
		GameObject player = LogicMain.Player;
		if (player != null)
		{
			EffectController effectController = player.GetComponentInChildren<EffectController>();
			if (effectController != null)
			{
				if (_activate)
				{
					effectController.ActivateCondition(_condition);
				}
				else
				{
					effectController.RemoveCondition(_condition);
				}
			}
		}
	}

	public override void OnDispose()
	{
		base.OnDispose();
		base.AnimationController.StateMachine.StateMachineExited -= this.OnStateMachineExited;
		base.AnimationController.StateMachine.StateExited -= this.OnStateExited;
	}

	public class Parameters : AnimationTaskParameters
	{
		public Parameters(AnimationTaskType _taskType) : base(_taskType)
		{
		}

		public Vector3 Destination { get; set; }

		public HideoutObject Hideout { get; set; }

		public bool StartRunning { get; set; }

		public Locator Locator { get; set; }
	}
}
