using System.Collections.Generic;
using SolraDor.Logging;

namespace SharedBaseLib.Logging
{
    /// <summary>
    /// The handlers that receive the game's log output.
    /// </summary>
    public class LogOutput
    {
        public static readonly LogOutput Instance = new LogOutput();

        private readonly List<ILogOutputHandler> m_handlers = new List<ILogOutputHandler>();

        public void RemoveHandler(ILogOutputHandler _handler)
        {
            m_handlers.Remove(_handler);
        }
    }
}
