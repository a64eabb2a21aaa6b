/*
 * Contract whose implementers provide parameterless Expire and Prefetch operations.
 */
using System.Net.Cache;

namespace LORNEREX.Mobile.Net {
    public interface ICache {
        void Expire ();
        void Prefetch ();
    }
}
