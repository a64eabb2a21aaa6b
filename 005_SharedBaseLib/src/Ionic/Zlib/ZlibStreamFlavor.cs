/*
 * Internal tag that selects between the ZLIB, DEFLATE and GZIP stream formats.
 */
namespace Ionic.Zlib
{
    internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952
    }
}
