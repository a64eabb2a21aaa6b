namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// Implemented by stat types whose element type is defined by a wrapper instance rather than by
    /// the generic type itself.
    /// </summary>
    public interface IStatValueWrapperContainer
    {
        /// <summary>
        ///   Backlink to the value wrapper that defines the final data type of containing StatValues.
        ///   Useful for getting access to reflection information of stat wrapper definitions.
        /// </summary>
        IStatValueWrapper ValueWrapper { get; }
    }
}
