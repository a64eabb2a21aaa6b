using SharedBaseLib.Core;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Defines a number stat value that can be scaled by a scale helper.
    /// 
    /// At start (given by IScalableStatValueWrapper.LevelIncrement == 0), it is the default value of StatValueWrapper.
    /// For each following scaling step (_level greater 0), the default value is incremented by using the value set in IScalableStatValueWrapper.LevelIncrement.
    /// 
    /// On each scaling step, the value is set to:
    ///     defaultValue + (_level * IScalableStatValueWrapper.LevelIncrement)
    /// </summary>
    public interface IScalableNumberStatValueWrapper : IDataSerializable, IStatValueWrapper, INumberStatValueWrapper
    {
        /// <summary>
        /// Defines the increment per scaling step.
        /// 0 == no scaling ever.
        /// </summary>
        float LevelIncrement { get; set; }
    }
}
