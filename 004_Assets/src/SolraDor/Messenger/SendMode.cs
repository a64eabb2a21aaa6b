namespace SolraDor.Messenger
{
    /// <summary>
    /// Used when sending a message to determine if we need at least one receiver in order for the direct messaging to work.
    /// </summary>
    
    public enum SendMode
    {
        /// <summary>
        /// With ListenerRequired, a message needs at least one receiver for direct messaging to
        /// work.
        /// </summary>
        ListenerRequired,
        NoListenerRequired
    }
}
