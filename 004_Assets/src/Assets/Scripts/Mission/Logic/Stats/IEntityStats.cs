namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Read access to the stats of an entity.
    /// </summary>
    public interface IEntityStats
    {
        IReadonlyStatValueBase GetReadonlyStatValueBase(StatTypes.EStatType _statType);

        bool HasStat(StatTypes.EStatType _type);
    }
}
