/// <summary>
/// Static metadata for a task type: a layer plus a parameters template whose type gives TaskType.
/// </summary>
public class AnimationTaskProperties
{
    public AnimationTaskManager.ELayer Layer { get; set; }

    public AnimationTaskType TaskType
    {
        get { return ParametersTemplate.AnimationTaskType; }
    }

    public AnimationTaskParameters ParametersTemplate { get; set; }
}
