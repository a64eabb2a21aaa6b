/*
 * Victim side of a kill from a haystack: the base kill-target task does the work, and this class
 * only makes the haystack bounce when the animation raises its HaystackBounce event. The haystack
 * is read from the HaystackManager's current entry at construction, not from the parameters, so
 * the one current when the task is built is the one that bounces.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;

using SolraDor.Utils;

public class AnimationTaskHayStackKillTarget : AnimationTaskHideoutKillTargetBase
{
	private readonly Haystack m_haystack;

	public AnimationTaskHayStackKillTarget() : this(AnimationTaskHayStackKillTarget.ParametersTemplate)
	{
	}

	public AnimationTaskHayStackKillTarget(AnimationTaskHideoutKillTargetBase.Parameters _parameters) : base(_parameters, AnimationTaskType.HayStackKillTarget)
	{
		this.m_haystack = Singleton<HotspotService>.Instance.HaystackManager.Current;
	}

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new AnimationTaskHideoutKillTargetBase.Parameters(AnimationTaskType.HayStackKillTarget)
	};
	public static AnimationTaskHideoutKillTargetBase.Parameters ParametersTemplate
	{
		get
		{
			return (AnimationTaskHideoutKillTargetBase.Parameters)AnimationTaskHayStackKillTarget.Properties.ParametersTemplate;
		}
	}

	public override bool OnAnimatorEvent(AnimatorEvent _event)
	{
		if (_event.Type == AnimatorEventType.HaystackBounce)
		{
			this.m_haystack.TriggerJumpInAnimation();
		}
		// The bounce event is still forwarded, so the base task sees every event too.
		return base.OnAnimatorEvent(_event);
	}
}
