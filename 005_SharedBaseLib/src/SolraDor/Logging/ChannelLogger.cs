namespace SolraDor.Logging
{
    /// <summary>
    /// The log's channels and verbosity levels; a higher verbosity is more severe.
    /// </summary>
    public class ChannelLogger
    {
        public enum EVerbosity
        {
            DebugPerformance,
            Info,
            INFO = Info,
            Warning,
            Error,
        }

        public enum EChannel
        {
            Fatal,
            Definitions,
        }
    }
}
