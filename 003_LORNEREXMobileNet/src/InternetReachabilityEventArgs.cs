/*
 * Carries the new ReachabilityLevel that NetworkMonitor passes to InternetReachabilityChanged
 * handlers. The value is set once in the constructor and read through Level.
 */
using System;

namespace LORNEREX.Mobile.Net {
  /// <summary>
  /// EventArgs for level of connectivity available.
  /// </summary>
  public sealed class InternetReachabilityEventArgs: EventArgs {
    private readonly ReachabilityLevel mReachability;

    public InternetReachabilityEventArgs(ReachabilityLevel reachability)
    {
      mReachability = reachability;
    }

    public ReachabilityLevel Level {
      get {
        return mReachability;
      }
    }
  }
}
