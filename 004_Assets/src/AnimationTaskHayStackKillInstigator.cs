/// <summary>
/// Haystack kill task for the attacker: the hideout kill-instigator base does the positioning,
/// state tracking and camera events, and this class only passes HayStackKillInstigator as its type
/// and supplies the base-layer parameter template.
/// </summary>
public class AnimationTaskHayStackKillInstigator : AnimationTaskHideoutKillInstigatorBase
{
	public AnimationTaskHayStackKillInstigator() : this(AnimationTaskHayStackKillInstigator.ParametersTemplate)
	{
	}

	public AnimationTaskHayStackKillInstigator(AnimationTaskHideoutKillInstigatorBase.Parameters _parameters) : base(_parameters, AnimationTaskType.HayStackKillInstigator)
	{
	}

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new AnimationTaskHideoutKillInstigatorBase.Parameters(AnimationTaskType.HayStackKillInstigator)
	};
	public static AnimationTaskHideoutKillInstigatorBase.Parameters ParametersTemplate
	{
		get
		{
			return (AnimationTaskHideoutKillInstigatorBase.Parameters)AnimationTaskHayStackKillInstigator.Properties.ParametersTemplate;
		}
	}
}
