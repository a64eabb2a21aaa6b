/// <summary>
/// Base for task parameters: the type is fixed at construction, the controller is set by callers,
/// and the layer comes from the type.
/// </summary>
public abstract class AnimationTaskParameters
{
    protected AnimationTaskParameters(AnimationTaskType _type)
    {
        AnimationTaskType = _type;
    }

    public AnimationTaskType AnimationTaskType { get; private set; }

    public AnimationController AnimationController { get; set; }

    public AnimationTaskManager.ELayer Layer
    {
        get { return AnimationTaskManager.GetLayer(AnimationTaskType); }
    }
}
