namespace Ionic.Zlib
{
    /// <summary>
    /// Indicates whether the ZlibCodec compresses or decompresses.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// A constant indicating that the ZlibCodec is compressing.
        /// </summary>
        Compress = 0,

        /// <summary>
        /// A constant indicating that the ZlibCodec is decompressing.
        /// </summary>
        Decompress = 1
    }
}
