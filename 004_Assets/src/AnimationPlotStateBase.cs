/// <summary>
/// Abstract base class for all animation plot states.
/// </summary>
public abstract class AnimationPlotStateBase
{
    /// <summary>
    /// Set by AnimationPlotSequence.AddState. Subclasses call Owner.OnStateFinished, so a state
    /// must be added before it starts.
    /// </summary>
    public AnimationPlotSequence Owner { get; set; }

    public bool Finished { get; protected set; }

	/// <summary>
	/// Do nothing at standard implementation.
	/// </summary>
	public virtual void OnEntryFinished(AnimationPlotEntryBase _entry) 
	{
    }

	/// <summary>
	/// Do nothing at standard implementation.
	/// </summary>
	public virtual void OnStart() 
	{
    }
	
	/// <summary>
	/// Do nothing at standard implementation.
	/// </summary>
	public virtual void OnStop() 
	{
    }
}
