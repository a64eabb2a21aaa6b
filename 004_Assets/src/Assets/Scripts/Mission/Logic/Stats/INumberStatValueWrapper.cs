namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A stat value wrapper holding a number (int or float).
    /// </summary>
    public interface INumberStatValueWrapper : IStatValueWrapper
    {
        float Number { get; set; }
    }
}
