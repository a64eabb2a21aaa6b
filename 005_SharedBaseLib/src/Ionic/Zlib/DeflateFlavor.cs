/*
 * Names three internal deflate variants: Store, Fast and Slow.
 */
namespace Ionic.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}
