namespace SolraDor
{
    public static class Log
    {
        /// <summary>
        /// A debug message to the engine's log, as "[NPC] text".
        /// </summary>
        public static void Debug(string _message, SolraDor.Debug.EDebugCategory _category)
        {
            UnityEngine.Debug.Log("[" + _category + "] " + _message);
        }
    }
}
