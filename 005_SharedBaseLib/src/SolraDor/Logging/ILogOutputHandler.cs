/*
 * Receives a log message, its stack trace and Unity LogType for output.
 */
using UnityEngine;

namespace SolraDor.Logging
{
	public interface ILogOutputHandler
	{
		void HandleLog(string _logString, string _stackTrace, LogType _type);
	}
}
