/// <summary>
/// Plays a dismiss animation by queuing, at construction, a single AnimationStateDismiss built from
/// the controller and the NPC ids in the parameters; the task adds no behaviour of its own on top
/// of AnimationTaskBase.
/// </summary>
public class AnimationTaskDismiss : AnimationTaskBase
{
	public class Parameters : AnimationTaskParameters
	{
		/// <summary>
		/// Ids handed unchanged to the dismiss state.
		/// </summary>
		public int[] NpcIds
		{
			get;
			set;
		}

		public Parameters()
			: base(AnimationTaskType.Dismiss)
		{
		}
	}

	public const AnimationTaskType sTaskType = AnimationTaskType.Dismiss;

	public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
	{
		Layer = AnimationTaskManager.ELayer.Base,
		ParametersTemplate = new Parameters()
	};

	public override AnimationTaskType TaskType => AnimationTaskType.Dismiss;

	public static Parameters ParametersTemplate => (Parameters)Properties.ParametersTemplate;

	public AnimationTaskDismiss()
		: this(ParametersTemplate)
	{
	}

	public AnimationTaskDismiss(Parameters _parameters)
		: base(_parameters)
	{
		OnAddState(new AnimationStateDismiss(_parameters.AnimationController, _parameters.NpcIds));
	}
}
