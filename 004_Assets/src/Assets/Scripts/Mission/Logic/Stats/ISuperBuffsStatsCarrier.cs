using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    ///   A ISuperBuffsStatsCarrier is a game entity that has stats that support applying super buffs.
    /// </summary>
    public interface ISuperBuffsStatsCarrier : IDefinitionCarrier, IEntityStatsCarrier, IEntity
    {
        /// <summary>
        ///   Returns reference to current SuperBuffStats of this entity.
        /// </summary>
        ISuperBuffStats SuperBuffStats { get; }
    }
}
