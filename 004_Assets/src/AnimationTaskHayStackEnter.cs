/// <summary>
/// Haystack entry animation task: it reuses the hideout-enter base for its settings and adds a
/// single state, built from the controller, hideout and chosen locator in the parameters. The
/// parameterless constructor passes the one shared template object, so its Hideout and
/// SelectedLocator are whatever was last set on it.
/// </summary>
public class AnimationTaskHayStackEnter : AnimationTaskHideoutEnterBase
{
	public AnimationTaskHayStackEnter() : this(AnimationTaskHayStackEnter.ParametersTemplate)
	{
	}

	public AnimationTaskHayStackEnter(AnimationTaskHideoutEnterBase.Parameters _parameters) : base(_parameters, AnimationTaskType.HayStackEnter)
	{
		this.OnAddState<AnimationStateHayStackEnter>(new AnimationStateHayStackEnter(_parameters.AnimationController, _parameters.Hideout, _parameters.SelectedLocator));
	}

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new AnimationTaskHideoutEnterBase.Parameters(AnimationTaskType.HayStackEnter)
	};
	public static AnimationTaskHideoutEnterBase.Parameters ParametersTemplate
	{
		get
		{
			return (AnimationTaskHideoutEnterBase.Parameters)AnimationTaskHayStackEnter.Properties.ParametersTemplate;
		}
	}
}
