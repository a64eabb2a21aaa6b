/*
 * Internal contract for a Cancel operation that returns a bool.
 */
namespace LORNEREX.Mobile.Net {
    interface ICancellable {
        bool Cancel ();
    }
}
