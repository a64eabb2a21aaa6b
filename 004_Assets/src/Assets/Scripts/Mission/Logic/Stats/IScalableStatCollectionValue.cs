namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// The IScalableStatCollectionValue is a stat collection that can be scaled using a scale helper.
    /// </summary>
    public interface IScalableStatCollectionValue : IReadonlyStatCollectionValue, IStatCollectionValue
    {
        /// <summary>
        /// Sets the scaling level increment for item at _idx to _scaleHelper.
        /// If _idx does not exist, the collection will be resized and _scaleHelper
        /// is written at _idx.
        /// </summary>
        /// <param name="_idx"></param>
        /// <param name="_levelIncrement"></param>
        void SetLevelIncrement(int _idx, float _levelIncrement);
        /// <summary>
        /// Returns the scaling level increment for item at _idx.
        /// </summary>
        /// <param name="_idx"></param>
        /// <returns></returns>
        float GetLevelIncrement(int _idx);
    }
}
