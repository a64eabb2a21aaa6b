/// <summary>
/// Haystack idle task: all behaviour lives in the hideout-idle base, which puts the animator in the
/// HayStack general state and allows cancelling; this class only supplies the HayStackIdle type and
/// a base-layer parameter template.
/// </summary>
public class AnimationTaskHayStackIdle : AnimationTaskHideoutIdleBase
{
	public AnimationTaskHayStackIdle() : this(AnimationTaskHayStackIdle.ParametersTemplate)
	{
	}

	public AnimationTaskHayStackIdle(AnimationTaskHideoutIdleBase.Parameters _parameters) : base(_parameters, AnimationTaskType.HayStackIdle)
	{
	}

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new AnimationTaskHideoutIdleBase.Parameters(AnimationTaskType.HayStackIdle)
	};
	public static AnimationTaskHideoutIdleBase.Parameters ParametersTemplate
	{
		get
		{
			return (AnimationTaskHideoutIdleBase.Parameters)AnimationTaskHayStackIdle.Properties.ParametersTemplate;
		}
	}
}
