/*
 * Gives each concrete stats helper type one shared instance through the self-referencing generic
 * parameter. T must derive from StatsHelper<T> and have a public parameterless constructor, which
 * supplies the three ranges. The static readonly field is set by each closed type's initializer,
 * so T's constructor runs once per type, no later than the first Instance read.
 */
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A helper object managing the game's stats and providing/updating computed properties.
    /// </summary>
    public abstract class StatsHelper<T> : StatsHelperBase
        where T : StatsHelper<T>, new()
    {
        #region Constructors
        protected StatsHelper(
            StatTypes.StatsRange _immutableRange,
            StatTypes.StatsRange _mutableRange,
            StatTypes.StatsRange _computedRange)
            : base(_immutableRange, _mutableRange, _computedRange)
        {
        }
        #endregion Constructors

        #region Properties
        public static T Instance
        {
            get { return m_instance; }
        }

        private static readonly T m_instance = new T();
        #endregion Properties
    }
}
