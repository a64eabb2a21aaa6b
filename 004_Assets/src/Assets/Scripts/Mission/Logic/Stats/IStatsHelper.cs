using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Initializes and recomputes a fixed set of stats. The three ranges say which stat types fall
    /// under which lifetime rule.
    /// </summary>
    public interface IStatsHelper
    {
        /// <summary>
        ///   Defines the range of immutable stats that is initialized by the helper.
        /// </summary>
        StatTypes.StatsRange ImmutableRange { get; }

        /// <summary>
        ///   Defines the range of mutable stats that is initialized by the helper.
        /// </summary>
        StatTypes.StatsRange MutableRange { get; }

        /// <summary>
        ///   Defines the range of computed stats that is initialized by the helper.
        /// </summary>
        StatTypes.StatsRange ComputedRange { get; }

        /// <summary>
        ///   Checks if this stats helper provides a stat for given stat type.
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        bool Contains(StatTypes.EStatType _type);

        /// <summary>
        /// Per-frame recompute of the computed range; _timeDelta is in seconds of game time.
        /// </summary>
        void UpdateComputedFrame(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier, float _timeDelta);
        /// <summary>
        /// Per-turn recompute; _deltaTurns can be above 1 if several turns passed since the last
        /// call.
        /// </summary>
        void UpdateComputedTurn(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier, int _deltaTurns);
        /// <summary>
        /// Recompute triggered on demand, outside the frame and turn clocks.
        /// </summary>
        void UpdateComputedExplicit(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier);

        /// <summary>
        /// Sets the mutable range to its starting values. It is needed again after a scene reload,
        /// because mutable stats revert there.
        /// </summary>
        void InitializeMutable(IStatValueCollection _stats, IInstanceCarrier _instanceCarrier);
    }
}
