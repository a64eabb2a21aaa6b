using System;

using UnityEngine;

namespace LORNEREX.Mobile.Net {
  /// <summary>
  /// Observes level of connectivity to detect network access.
  /// </summary>
  /// <remarks>
  /// Avoid capturing stack traces at this level for performance (for future service pack).
  /// </remarks>
  public static class NetworkMonitor {
    /// <summary>
    /// A reachability result is reused for 30 seconds before the ping request is sent again.
    /// </summary>
    private static readonly TimeSpan mCacheTimeToLive = TimeSpan.FromSeconds(30);
    private static ReachabilityLevel mInternetReachability = ReachabilityLevel.None;
    private static readonly InterlockedObject<Func<bool>> mRepairConnection = new InterlockedObject<Func<bool>>(null);

    private static readonly Uri mInternetEndpoint = new Uri("https://reachability.example/");
    private static readonly Uri mResource = new Uri(".", UriKind.Relative);
    /// <summary>
    /// Shared by every reachability check, including the single retry after a repair.
    /// </summary>
    private static readonly Http.HttpClient mPingClient = new Http.HttpClient(mInternetEndpoint, null, false, 60000, 1);

    private static readonly Cache<int> mInternetReachabilityCache =
      new Cache<int>(mCacheTimeToLive, BeginCacheDetermineInternetReachability, EndCacheDetermineInternetReachability);
    
    /// <summary>
    /// Registers a callback invoked when an inaccessible internet endpoint has been detected.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// A different callback is already registered.
    /// </exception>
    public static void EnregisterRepairConnection(Func<bool> repairConnection)
    {
      // Registers only when the slot is empty; registering again, even with the same delegate,
      // throws.
      if(mRepairConnection.CompareExchange(repairConnection, null) != null)
        throw new InvalidOperationException("A repair connection delegate is already registered");
    }
    
    /// <summary>
    /// Removes a previously registered repair connection callback.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// The given callback is not already registered.
    /// </exception>
    public static void DeregisterRepairConnection(Func<bool> repairConnection)
    {
      // Clears only when the registered delegate is this one, so one caller cannot remove
      // another's callback.
      if(mRepairConnection.CompareExchange(null, repairConnection) != repairConnection)
        throw new InvalidOperationException("The repair connection delegate is not already registered");
    }
    
    /// <summary>
    /// Observable notification when there is a change in the level of connectivity available to the internet.
    /// Read <c>Level</c> property for the reachability level.
    /// </summary>
    public static event EventHandler<InternetReachabilityEventArgs> InternetReachabilityChanged;
    
    /// <summary>
    /// Schedules processing to obtain the level of internet connectivity.
    /// </summary>
    public static IAsyncResult BeginDetermineInternetReachability(AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler)
    {
      return mInternetReachabilityCache.BeginRead(callback, state, scheduler);
    }
    
    /// <summary>
    /// Processes the result and returns the level of internet connectivity available.
    /// </summary>
    public static ReachabilityLevel EndDetermineInternetReachability(IAsyncResult asyncResult)
    {
      return (ReachabilityLevel) mInternetReachabilityCache.EndRead(asyncResult);
    }
    
    private static IAsyncResult BeginCacheDetermineInternetReachability(AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler)
    {
      // AttemptRepair starts true so each check tries the repair callback at most once.
      var aResult = new AsyncValueResult<ContentTimeToLive<int>, AsyncReachabilityResultContext>(new AsyncReachabilityResultContext()
                                                                                                   {
                                                                                                     AttemptRepair = true
                                                                                                   }, callback, state, scheduler);
      // Application.internetReachability is read on the Unity main thread, so off that thread the
      // work is marshalled there.
      if(UnityInvoke.Application.InvokeRequired)
        UnityInvoke.Application.BeginInvoke(new NetworkReachabilityCallback(HandleNetworkReachability), new object[1]{ aResult },
                                             new AsyncCallback(InternetReachabilityInvoked), aResult, ThreadPoolScheduler.DefaultScheduler);
      else
        HandleNetworkReachability(aResult);
      
      return aResult;
    }
    
    private static void InternetReachabilityInvoked(IAsyncResult asyncResult)
    {
      var anOverallResult = (AsyncValueResult<ContentTimeToLive<int>, AsyncReachabilityResultContext>) asyncResult.AsyncState;
      try
      {
        UnityInvoke.Application.EndInvoke(asyncResult);
      }
      catch(Exception anException)
      {
        // If the marshalled call fails the overall result is completed with the error, so callers
        // are not left waiting.
        anOverallResult.CompleteWithError(anException, false);
      }
    }
    
    private delegate void NetworkReachabilityCallback(AsyncValueResult<ContentTimeToLive<int>, AsyncReachabilityResultContext> overallAsyncResult);

    private static void HandleNetworkReachability(AsyncValueResult<ContentTimeToLive<int>, AsyncReachabilityResultContext> overallAsyncResult)
    {
      var aReachability = Application.internetReachability;
      overallAsyncResult.Context.InternetReachability = aReachability;
      // With no network reported, no ping is sent and None is returned with a zero time to live so
      // the next read checks again.
      if(aReachability != UnityEngine.NetworkReachability.NotReachable)
      {
        mPingClient.BeginReadHeadRequest(mResource, null,
                                         AcquiredInternetReachabilityResponse, overallAsyncResult, null);
      }
      else
      {
        overallAsyncResult.Complete(new ContentTimeToLive<int>((int) ReachabilityLevel.None, TimeSpan.Zero), true);
      }
    }
    
    private static void AcquiredInternetReachabilityResponse(IAsyncResult asyncResult)
    {
      var anOverallResult = (AsyncValueResult<ContentTimeToLive<int>, AsyncReachabilityResultContext>) asyncResult.AsyncState;
      // Local is reported when the device has a network but the endpoint request failed.
      var aReachability = ReachabilityLevel.Local;
      try
      {
        // Throws exceptions that only surface when sending 400-599 responses
        // with content sent using progressive chunk encoding.
        mPingClient.EndRequest(asyncResult);
        // Carrier data maps to InternetViaDataCarrier and any other reachable kind, such as local area,
        // maps to Internet.
        aReachability = (anOverallResult.Context.InternetReachability == UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork
                         ? ReachabilityLevel.InternetViaDataCarrier
                         : ReachabilityLevel.Internet);
      }
      catch(Exception anException)
      {
        Debug.LogException(anException);

        if(anOverallResult.Context.AttemptRepair)
        {
          // Cleared before the repair runs so a second failure completes instead of looping.
          anOverallResult.Context.AttemptRepair = false;
          var aRepairConnection = mRepairConnection.Value;
          if(aRepairConnection != null)
          {
            try
            {
              // Only when the callback reports success is the ping re-sent; the result completes
              // when that retry returns.
              if(aRepairConnection())
              {
                // this could result in yet another wrapped exception
                mPingClient.BeginReadHeadRequest(mResource, null,
                                                 AcquiredInternetReachabilityResponse, anOverallResult, null);
                return;
              }
            }
            catch(Exception anOtherException)
            {
              Debug.LogException(anOtherException);
            }
          }
        }
      }
      
      // Reached after success or after the repair path gives up, and completes the result exactly
      // once.
      anOverallResult.Complete(new ContentTimeToLive<int>((int) aReachability), false);
    }
    
    private static ContentTimeToLive<int> EndCacheDetermineInternetReachability(IAsyncResult asyncResult)
    {
      var aResult = AsyncValueResult<ContentTimeToLive<int>, AsyncReachabilityResultContext>.Verify(asyncResult);
      aResult.End();

      var aReachability = (ReachabilityLevel) aResult.Result.Content;
      // The event fires only on a change of level; the first read of None raises nothing.
      if(mInternetReachability != aReachability)
      {
        mInternetReachability = aReachability;
        var aHandler = InternetReachabilityChanged;
        if(aHandler != null)
        {
          var anArgs = new InternetReachabilityEventArgs(aReachability);

          // Make callback asynchronous; behaves differently if the handler causes a re-entrant cache read.
          UnityInvoke.Application.BeginInvoke(new DynamicInvoke(aHandler.DynamicInvoke), new object[]{ new object[]{ null, anArgs } },
                                              new AsyncCallback(ReachabilityChangedInvoked), null, ThreadPoolScheduler.DefaultScheduler);
        }
      }

      return aResult.Result;
    }

    private static void ReachabilityChangedInvoked(IAsyncResult asyncResult)
    {
      try
      {
        UnityInvoke.Application.EndInvoke(asyncResult);
      }
      catch(Exception anException)
      {
        Debug.LogException(anException);
      }
    }

    private delegate object DynamicInvoke(params object[] args);
  }
}
