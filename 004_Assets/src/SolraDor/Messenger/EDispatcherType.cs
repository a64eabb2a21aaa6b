namespace SolraDor.Messenger
{
    /// <summary>
    /// Defines the type for a message dispatcher.
    /// </summary>
    public enum EDispatcherType
    {
        /// <summary>
        /// Unknown is the default value, 0.
        /// </summary>
        Unknown,
        Gamepad,
        Tap,
        Drag,
    }
}
