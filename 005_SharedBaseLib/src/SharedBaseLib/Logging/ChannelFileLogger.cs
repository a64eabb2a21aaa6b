/*
 * Log output handler tied to a channel and verbosity. Dispose detaches the instance from the
 * LogOutput singleton's handler set, and file writing goes through a debug-only conditional
 * method.
 */
using System;

using UnityEngine;

using SolraDor.Logging;
using SharedBaseLib.Core;

namespace SharedBaseLib.Logging
{
   public class ChannelFileLogger : ILogOutputHandler, IDisposable
   {
      public ChannelFileLogger( ChannelLogger.EChannel _channel, ChannelLogger.EVerbosity _verbosity = ChannelLogger.EVerbosity.Warning ) { }

      public void Dispose()
      {
         LogOutput.Instance.RemoveHandler( this );
      }

      public void HandleLog( String _logString, String _stackTrace, LogType _type )
      {
         switch ( _type )
         {
            case LogType.Error:
            case LogType.Assert:
            case LogType.Log:
            case LogType.Warning:
            case LogType.Exception:
               break;
         }
      }

      /// <summary>
      /// Calls to this method are removed at compile time unless the UNITY_DEBUG symbol is defined.
      /// </summary>
      [global::System.Diagnostics.Conditional("UNITY_DEBUG")]
      private void WriteToLogFile( String _message )
      { }
   }
}
