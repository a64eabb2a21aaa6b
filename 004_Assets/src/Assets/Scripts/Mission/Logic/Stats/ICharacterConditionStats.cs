namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Marks an entity stats component that holds this group of stats.
    /// </summary>
    public interface ICharacterConditionStats
    {
    }
}
