namespace Ionic.Zlib
{
    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    /// <remarks>
    /// The different FlushType values are useful when using a Deflate in a streaming application.
    /// </remarks>
    public enum FlushType
    {
        /// <summary> The normal value for flushing operations.  The calling application should
        /// loop on any operation that returns PendingFlush. </summary>
        None,

        /// <summary>Partial flush, not implemented currently.</summary>
        Partial,

        /// <summary>Sync requests that as much data as is possible should be
        /// written to the next stage in the pipeline, and that the
        /// output should be byte-aligned, and that the status of the compression
        /// should be preserved in the state variables in the z-stream object.</summary>
        /// <remarks>Sync requests that as much data as is possible should be
        /// written to the next stage in the pipeline, and that the
        /// output should be byte-aligned, and that the status of the compression
        /// should be preserved in the state variables in the z-stream
        /// object. The application can use a Sync to simulate a nested ZLIB stream by
        /// writing a Sync between two chunks of data written to the same
        /// output stream. An example appears in the unit tests for this library.
        ///</remarks>
        Sync,

        // Full and Finish are exactly the same.
        /// <summary> At the end of the output, the Deflate calls this to indicate it is
        /// done.  The calling app must call Deflate() with Z_FINISH until it
        /// returns ZStreamEnd. </summary>
        Full,

        /// <summary>An alias for Full, usage: Finish is for compat with Zlib.</summary>
        /// <remarks> Z_FINISH is not an error condition.  An application should keep calling Deflate(compressor) until
        /// no more output occurs.</remarks>
        Finish
    }
}
