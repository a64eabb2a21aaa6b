namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A stat value that knows the collection it belongs to.
    /// </summary>
    public interface IStatValueCollectionCarrier
    {
        StatValueCollection StatValueCollection { get; }
    }
}
