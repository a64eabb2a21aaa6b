namespace SolraDor.Debug
{
    /// <summary>
    /// The areas a debug message belongs to; Log.Debug prefixes the message with it.
    /// </summary>
    public enum EDebugCategory
    {
        NPC,
    }
}
