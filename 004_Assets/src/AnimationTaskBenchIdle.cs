/*
 * A task that idles on a bench. It has no states and never sets IsFinished, so the base OnUpdate
 * never ends it on its own, and it always allows cancellation.
 */
using Assets.Scripts.Animation;

public class AnimationTaskBenchIdle : AnimationTaskBase
{
	public const AnimationTaskType sTaskType = AnimationTaskType.BenchIdle;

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

	public AnimationTaskBenchIdle()
		: this(ParametersTemplate)
	{}

	public AnimationTaskBenchIdle(Parameters _parameters)
		: base(_parameters)
	{}

	public override bool CanCancel()
	{
		// Always cancelable, which is the only way shown for this task to end.
		return true;
	}

	public class Parameters : AnimationTaskParameters
	{
		public Parameters() : 
            base(AnimationTaskType.BenchIdle)
		{}
	}
}
