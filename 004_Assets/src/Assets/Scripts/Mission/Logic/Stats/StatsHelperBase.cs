/*
 * Holds a helper's immutable, mutable and computed stat ranges, and answers membership queries
 * from a bool table precomputed over stat type indices 0 through 386. The update and
 * initialization hooks are empty virtuals that derived helpers override as needed.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Stats
{
    public abstract class StatsHelperBase : IStatsHelper
    {
        #region Interface Implementations: IStatsHelper
        public StatTypes.StatsRange ImmutableRange { get; private set; }
        public StatTypes.StatsRange MutableRange { get; private set; }
        public StatTypes.StatsRange ComputedRange { get; private set; }

        /// <summary>
        /// Indexes the table with the enum's numeric value. A value below 0 or above 386 therefore
        /// throws IndexOutOfRangeException instead of returning false.
        /// </summary>
        public bool Contains(StatTypes.EStatType _type)
        {
            return m_ContainsCache[(int)_type];
        }

        public virtual void UpdateComputedFrame(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier, float _timeDelta)
        {
        }

        public virtual void UpdateComputedTurn(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier, int _deltaTurns)
        {
        }

        public virtual void UpdateComputedExplicit(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
        }

        public virtual void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier)
        {
        }
        #endregion Interface Implementations: IStatsHelper

        #region Constructors
        protected StatsHelperBase(
            StatTypes.StatsRange _immutableRange,
            StatTypes.StatsRange _mutableRange,
            StatTypes.StatsRange _computedRange)
        {
            ImmutableRange = _immutableRange;
            MutableRange = _mutableRange;
            ComputedRange = _computedRange;

            // The field initializer has already allocated the table when this loop runs. An index
            // is true when any of the three ranges contains it, so ranges that overlap cause no
            // conflict.
            for (int i = 0; i < 387; ++i)
            {
                m_ContainsCache[i] =
                    ImmutableRange.Contains((StatTypes.EStatType)i)
                    || MutableRange.Contains((StatTypes.EStatType)i)
                    || ComputedRange.Contains((StatTypes.EStatType)i);
            }
        }
        #endregion Constructors

        #region Parameters
        /// <summary>
        /// Sized to match the loop bound in the constructor.
        /// </summary>
        private readonly bool[] m_ContainsCache = new bool[387];
        #endregion Parameters
    }
}
