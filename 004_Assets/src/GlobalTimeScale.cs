/// <summary>
/// Time scale which can be changed directly.
/// </summary>
public class GlobalTimeScale : ITimeScaleProvider
{
    public GlobalTimeScale( float _timeScale = 1f )
    {
        // The default of 1 leaves the combined game speed unchanged when multiplied in.
        TimeScale = _timeScale;
    }

    /// <summary>
    /// Current time scale.
    /// </summary>
    public float TimeScale { get; set; }

    /// <summary>
    /// Evaluates time scale. Used by TimeScaleManager.
    /// </summary>
    public float Evaluate()
    {
        return TimeScale;
    }

}
