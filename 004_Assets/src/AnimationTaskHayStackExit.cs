/*
 * Haystack exit task: a thin layer over the hideout-exit base that fixes the task type to
 * HayStackExit and wraps the base enter and exit with the ExitHaystack player condition. OnEnter
 * sets the condition before the base runs and then starts the haystack's jump-in animation; OnExit
 * clears it only after the base has restored root motion.
 */
using Assets.Scripts.Mission.Logic.Entities;

public class AnimationTaskHayStackExit : AnimationTaskHideoutExitBase
{
	public const AnimationTaskType sTaskType = AnimationTaskType.HayStackExit;

	public AnimationTaskHayStackExit() : this(AnimationTaskHayStackExit.ParametersTemplate)
	{
	}

	public AnimationTaskHayStackExit(AnimationTaskHideoutExitBase.Parameters _parameters) : base(_parameters)
	{
	}

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new AnimationTaskHideoutExitBase.Parameters(AnimationTaskType.HayStackExit)
	};
	public static AnimationTaskHideoutExitBase.Parameters ParametersTemplate
	{
		get
		{
			return (AnimationTaskHideoutExitBase.Parameters)AnimationTaskHayStackExit.Properties.ParametersTemplate;
		}
	}

	public override AnimationTaskType TaskType
	{
		get
		{
			return AnimationTaskType.HayStackExit;
		}
	}

	public override void OnEnter()
	{
		AnimationTaskHideoutExitBase.SetPlayerCondition(EffectManager.ECondition.ExitHaystack, true);
		base.OnEnter();
		// The explicit cast assumes the hideout in the parameters is a Haystack; any other hideout
		// type throws InvalidCastException here.
		Haystack haystack = (Haystack)this.m_hideoutObject;
		haystack.TriggerJumpInAnimation();
	}

	public override void OnExit(bool _isCanceled)
	{
		base.OnExit(_isCanceled);
		AnimationTaskHideoutExitBase.SetPlayerCondition(EffectManager.ECondition.ExitHaystack, false);
	}
}
