namespace Ionic.Zlib
{
    /// <summary>
    /// Describes the strategy the compression algorithm uses.
    /// </summary>
    public enum CompressionStrategy : int
    {
        /// <summary>
        /// The compression algorithm to be a default compression algorithm.  
        /// </summary>
        /// <remarks>
        /// This is the default. For most data, the Default strategy 
        /// works as good as any other. It's even better than other strategies 
        /// for some data, but still it is not perfect.
        /// If you don't know what to use, use this strategy, which is guaranteed to do at least as well as Z_NO_COMPRESSION.</remarks>
        Default = 0,

        /// <summary>
        /// The compression strategy is filtered.
        /// </summary>
        /// <remarks>
        /// Use Filtered for data produced by a filter (or predictor).  Filtered data
        /// consists mostly of small values with a somewhat random distribution. Must be uses in conjunction with
        /// CompressionLevel.Level0 - CompressionLevel.Level9.
        /// Filtered forces more Huffman coding and less string matching; it is somewhat intermediate between Default and HuffmanOnly.
        /// </remarks>
        Filtered = 1,

        /// <summary>
        /// Using HuffmanOnly will force Huffman encoding only (no string match) despite what the CompressionLevel is specified.  
        /// </summary>
        /// <remarks>
        /// Using HuffmanOnly will force Huffman encoding only (no string match).
        /// </remarks>
        HuffmanOnly = 2
    }
}
