using System.IO;

namespace LORNEREX.Mobile.Net.Http
{
    /// <summary>
    /// Passes every call to the wrapped stream and counts the bytes read through it, so the
    /// response length can be checked against Content-Length.
    /// </summary>
    public sealed class StreamProxy : Stream
    {
        public StreamProxy(Stream source)
        {
            // The caller keeps ownership of source. Dispose is not forwarded, so disposing the
            // proxy leaves the source open.
            mSource = source;
        }

        public long BytesRead
        {
            get { return mBytesRead; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = mSource.Read(buffer, offset, count);

            // Only the count that Read returns is added, so a read of 0 at end of stream adds
            // nothing. Writes, seeks and Position changes never alter BytesRead.
            mBytesRead += read;

            return read;
        }

        public override bool CanRead { get { return mSource.CanRead; } }
        public override bool CanSeek { get { return mSource.CanSeek; } }
        public override bool CanWrite { get { return mSource.CanWrite; } }
        public override long Length { get { return mSource.Length; } }

        public override long Position
        {
            get { return mSource.Position; }
            set { mSource.Position = value; }
        }

        public override void Flush() { mSource.Flush(); }
        public override long Seek(long offset, SeekOrigin origin) { return mSource.Seek(offset, origin); }
        public override void SetLength(long value) { mSource.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { mSource.Write(buffer, offset, count); }

        private readonly Stream mSource;
        private long mBytesRead;
    }
}
