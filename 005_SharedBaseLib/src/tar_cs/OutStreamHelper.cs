namespace tar_cs
{
    /// <summary>
    /// Implement this interface to write an entry by data written to another IO object, but not streams.
    /// Important :
    /// - don't call one of these function when inside WriteData callback
    /// - count < 0 is invalid operation - throws exception
    /// </summary>
    public interface IArchiveDataWriter
    {
        /// <summary>
        /// Returns number of bytes requested, or TAR_IO_EOF
        /// Important: DON'T RETURN A NEGATIVE NUMBER - use TAR_IO_EOF
        /// </summary>
        int Write(byte[] buffer, int count);
        /// <summary>
        /// Returns true if stream can be written, false otherwise
        /// </summary>
        bool CanWrite { get; }
    };

    /// <summary>
    /// A callback to write archive item data into a stream or into a writer
    /// </summary>
    public delegate void WriteDataDelegate(IArchiveDataWriter writer);
}
