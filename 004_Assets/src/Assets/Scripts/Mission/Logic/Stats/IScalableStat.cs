using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A IScalableStat is the base type of all stat values that can be scaled using a definition level and scale helpers.
    /// </summary>
    public interface IScalableStat : IReadonlyStatValueBase, IStatValueBase
    {
        /// <summary>
        /// LevelIncrement defines the increment per scaling level.
        /// </summary>
        float LevelIncrement { get; set; }

        /// <summary>
        /// The effective number, the increment of the current level folded in.
        /// </summary>
        float Value_number { get; }
    }
}
