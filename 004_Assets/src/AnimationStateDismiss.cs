/*
 * Plays the awareness-dismiss reaction through the simple play state, using a randomly chosen
 * animator NPC id. Root motion stays on while it plays. It finishes once the dismiss state machine
 * is current on the base layer and its normalized time reaches 0.8. Exiting clears the reaction
 * and returns the animator to idle with the stop action set. It can be cancelled at any time.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.States;
using SolraDor.Utils.Extensions;
using UnityEngine;

internal class AnimationStateDismiss : AnimationStatePlaySimple {
	private const float MaxDuration = 0.8f;
	private const string StateName = "Dismiss";
	public const int MinAnimatorNpcId = 1;
	public const int MaxAnimatorNpcId = 5;

	public AnimationStateDismiss(AnimationController _animationController, int[] _npcIds)
		: base(_animationController, new ParameterValues {
			ReactionType = ReactionType.AwarenessDismiss,
			AnimatorNpcId = ChooseNpcId(_npcIds)
		}, AnimationStateMachineHashes.StateMachine_AwarenessDismiss, "Dismiss", MinAnimatorNpcId)
	{
	}

	public override void OnEnter() {
		base.OnEnter();

		AnimatorExtensions.SetCurrentStopAction(AnimationController.Animator, false);
		AnimationController.ApplyRootMotion = true;
	}

	public override void OnUpdate() {
		base.OnUpdate();

		if (AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base) == AnimationStateMachineHashes.StateMachine_AwarenessDismiss.NameHash &&
			AnimationController.Animator.NormalizedTime() >= MaxDuration)
		{
			IsFinished = true;
		}
	}

	public override void OnExit(bool _isCanceled) {
		base.OnExit(_isCanceled);

		AnimationController.Animator.SetCurrentReactionType(ReactionType.Invalid);
		AnimationController.Animator.SetCurrentMovementState(MovementState.Idle);
		AnimationController.Animator.SetCurrentStopAction(true);
		AnimationController.ApplyRootMotion = false;
	}

	public override bool CanCancel() {
		return true;
	}

	private static int ChooseNpcId(int[] _npcIds) {
		if (_npcIds != null) {
			// When a list is given, an index into it is drawn. Otherwise an id is drawn between
			// MinAnimatorNpcId and MaxAnimatorNpcId.
			return _npcIds[LogicMain.Random.Rand((uint)(_npcIds.Length - 1))];
		} else {
			return LogicMain.Random.Rand(MinAnimatorNpcId, MaxAnimatorNpcId);
		}
	}
}
