using UnityEngine;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// An asynchronous reachability result context.
    /// </summary>
    internal class AsyncReachabilityResultContext
    {
        /// <summary>
        /// Indicates whether to attempt a repair of the internet connection or not.
        /// </summary>
        public bool AttemptRepair { get; set; }

        /// <summary>
        /// The overall reachability to the internet.
        /// </summary>
        public NetworkReachability InternetReachability { get; set; }
    }
}
