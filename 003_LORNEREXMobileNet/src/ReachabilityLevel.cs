/*
 * Four reachability levels with ascending values, from None (0) to Internet (3).
 */
namespace LORNEREX.Mobile.Net {
    public enum ReachabilityLevel {
        None,
        Local,
        InternetViaDataCarrier,
        Internet
    }
}
