using System;
using System.Runtime.Serialization;
using System.Text;

namespace LORNEREX.Mobile.Net
{
  /// <summary>
  /// Exception to capture Mobile.Net specific error status.
  /// </summary>
  /// <list type="bullet">
  /// <item><description><c>EStatus</c></description></item>
  /// </list>
  [Serializable]
  public class MobileNetException: Exception
  {
    /// <summary>
    /// Key under which Status is stored when the exception is serialized; renaming it breaks
    /// deserializing older data.
    /// </summary>
    private const string mSerializationNameStatus = "MNE-Status";

    #region EStatus
    /// <summary>
    /// Specifies the fail codes (if any) returned from the execution of a request.
    /// </summary>
    public enum EStatus {
      /// <summary>The request completed&mdash;no errors.</summary>
      Success = 0,
      /// <summary>The proxy or endpoint server name could not be resolved (verify network connectivity).</summary>
      NameResolutionFailure = 1,
      /// <summary>General connectivity failure (this value will never be returned on non-CF platforms).</summary>
      ConnectFailure = 2,
      /// <summary>The connection was interrupted or lost while receiving response data.</summary>
      ReceiveFailure = 3,
      /// <summary>The connection was interrupted or lost while sending request data.</summary>
      SendFailure = 4,
      /// <summary>The response came on a pipeline or response read context that was not correct, but otherwise complete.</summary>
      PipelineFailure = 5,
      RequestCanceled = 6,
      ProtocolError = 7,
      ConnectionClosed = 8,
      TrustFailure = 9,
      /// <summary>Likely network interruption or lost connectivity for a persistent connection.</summary>
      SecureChannelFailure = 10,
      /// <summary>The response packet that came back had a malformation (connection will be irreversibly lost, but queued requests might yet be serviced if they don't ride on an KeepAlive connection).</summary>
      ServerProtocolViolation = 11,
      /// <summary>Likely network interruption or lost connectivity for a persistent connection. Resending a request should now result in a new sender thread completing the request.</summary>
      KeepAliveFailure = 12,
      Pending = 13,
      /// <summary>Regular timeout status (distinguish from time penalty processing).</summary>
      Timeout = 14,
      ProxyNameResolutionFailure = 15,
      UnknownError = 16,
      MessageLengthLimitExceeded = 17,
      CacheEntryNotFound = 18,
      RequestProhibitedByCachePolicy = 19,
      RequestProhibitedByProxy = 20,
      
      /// <summary>
      /// Kept far from the 0-20 range, which lines up with the network status codes above.
      /// </summary>
      SignatureVerificationFailure = 1000,
    };
    #endregion
    
    /// <summary>
    /// Constructors that take no status leave it as RequestCanceled, not Success.
    /// </summary>
    private readonly EStatus mStatus = EStatus.RequestCanceled;

    public MobileNetException():
      base()
    {
    }
    
    public MobileNetException(String message):
      base(message)
    {
    }
    
    public MobileNetException(String message, Exception innerException):
      base(message, innerException)
    {
    }

    public MobileNetException(String message, Exception innerException, EStatus status):
      base(message, innerException)
    {
      this.mStatus = status;
    }

    /// <summary>
    /// The given exception becomes the inner exception, and its message and status are copied.
    /// </summary>
    public MobileNetException(MobileNetException mobileNetException):
      this(mobileNetException.Message, mobileNetException, mobileNetException.Status)
    {
    }

    protected MobileNetException(SerializationInfo info, StreamingContext context):
      base(info, context)
    {
      // Requires the value written by GetObjectData; data serialized without it throws here.
      mStatus = (EStatus) info.GetValue(mSerializationNameStatus, typeof(EStatus));
    }

    // properties //
    public EStatus Status
    {
      get
      {
        return mStatus;
      }
    }
    
    /// <summary>
    /// Possibly a transient connectivity issue.
    /// </summary>
    public bool PotentialConnectionIssue
    {
      get
      {
        // Only statuses that may clear up on retry or reconnect return true; Success,
        // RequestCanceled, ProtocolError, TrustFailure and SignatureVerificationFailure return
        // false.
        switch (mStatus)
        {
        case EStatus.NameResolutionFailure:
        case EStatus.ConnectFailure:
        case EStatus.ReceiveFailure:
        case EStatus.SendFailure:
        case EStatus.PipelineFailure:
        case EStatus.ConnectionClosed:
        case EStatus.SecureChannelFailure:
        case EStatus.KeepAliveFailure:
        case EStatus.Timeout:
        case EStatus.ProxyNameResolutionFailure:
        case EStatus.UnknownError:
        case EStatus.RequestProhibitedByProxy:
          return true;

        default:
          return false;
        }
      }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      
      info.AddValue(mSerializationNameStatus, mStatus);
    }
    
    /// <summary>
    /// Creates and returns a string representation of the current exception.
    /// </summary>
    public override string ToString()
    {
      StringBuilder aBuilder = new StringBuilder();

      // "(if Message is 'null') the name of the exception class"
      aBuilder.AppendFormat("{0}: {1}: {2}", base.GetType().FullName, mStatus, this.Message);
      
      if(base.InnerException != null)
      {
        aBuilder.AppendFormat(" ---> {0}", base.InnerException);
      }
      
      if(this.StackTrace != null)
      {
        aBuilder.Append(Environment.NewLine);
        aBuilder.Append(this.StackTrace);
      }
      
      return aBuilder.ToString();
    }
  }
}
