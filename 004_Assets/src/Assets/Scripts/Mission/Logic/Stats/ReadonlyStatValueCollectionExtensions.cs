namespace Assets.Scripts.Mission.Logic.Stats
{
    public static class ReadonlyStatValueCollectionExtensions
    {
        /// <summary>
        /// A rule stat's number for a hireling of the given level: the stored number plus the
        /// stat's level increment once per level (unscalable stats keep their number); 0 for a
        /// stat the collection does not hold.
        /// </summary>
        public static float GetScaledRuleStatValue(this IReadonlyStatValueCollection _stats, StatTypes.EStatType _statType, int _hirelingLevel)
        {
            IReadonlyStatValue stat = _stats.GetReadonlyStatValue(_statType);
            if (stat == null)
            {
                return 0f;
            }

            IScalableStat scalable = stat as IScalableStat;
            return stat.Value_number + (scalable != null ? scalable.LevelIncrement * _hirelingLevel : 0f);
        }
    }
}
