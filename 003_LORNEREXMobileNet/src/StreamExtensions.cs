/*
 * Copies one stream into another, either synchronously through one buffer or asynchronously with
 * two buffers so each read overlaps the previous write. BeginCopyTo starts a single read, and
 * InitialReadCompleted passes the filled buffer to ReadWrite. ReadWrite starts the next read and
 * the write together, and an AggregateAsyncResult calls ReadWriteCompleted once both finish. That
 * method swaps the buffers and loops until a read returns zero. The AsyncValueResult is completed
 * once, with the byte total or the first error, and EndCopyTo reads it back.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LORNEREX.Mobile.Net {
	/// <summary>
	/// Stream extension methods to write data from a source stream to a destination stream.
	/// </summary>
	public static class StreamExtensions {
    /// <summary>
    /// Size of each buffer in bytes. The synchronous copy uses one buffer, and the asynchronous
    /// copy allocates two.
    /// </summary>
    private const int mBufferSize = 131072; // 128K

    /// <summary>
    /// Synchronous read from the source stream with a single buffer (read, write one-at-a-time, no parallel IO).
    /// </summary>
    /// <param name="source">Source IO stream</param>
    /// <param name="destination">Destination IO stream</param>
    public static void CopyTo(this Stream source, Stream destination)
    {
      if(source == null || destination == null)
        throw new ArgumentNullException();
      
      int aTotalBytesRead = 0;

      var aBuffer = new byte[mBufferSize];

      int aBytesRead;
      var aStopwatch = Stopwatch.StartNew();
      // A Read returning zero marks the end of the source. That pass writes zero bytes and ends
      // the loop, so an empty source takes the same path.
      do
      {

        aBytesRead = source.Read(aBuffer, 0, aBuffer.Length);
        destination.Write(aBuffer, 0, aBytesRead);
        aTotalBytesRead += aBytesRead;
      } while (aBytesRead > 0);
      aStopwatch.Stop();
    }

	  /// <summary>
	  /// Asynchronous read from the source stream with a dual-buffer (read->write+read->write, i.e. parallel IO).
	  /// </summary>
	  /// <param name="source">Source IO stream</param>
	  /// <param name="destination">Destination IO stream</param>
	  public static IAsyncResult BeginCopyTo(this Stream source, Stream destination, AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler)
    {
      // CopyToContext validates the streams, so null or identical streams throw here before any
      // read starts.
      var aResult = new AsyncValueResult<int, CopyToContext>(new CopyToContext(source, destination), callback, state, scheduler);
      var aBuffer = new byte[mBufferSize];
      // An exception thrown synchronously by this first BeginRead reaches the caller of
      // BeginCopyTo, not the async result.
      source.BeginRead(aBuffer, 0, mBufferSize, InitialReadCompleted, new InitialReadState(aResult, aBuffer));
      
      return aResult;
    }

    private sealed class CopyToContext {
      private readonly Stream mSource;
      private readonly Stream mDestination;

      public CopyToContext(Stream source, Stream destination) {
        if(source == null || destination == null)
          throw new ArgumentNullException();
        // The copy keeps a read and a write pending at once, so one stream cannot serve as both
        // ends.
        if(source == destination)
          throw new ArgumentException(); // streams must be different

        mSource = source;
        mDestination = destination;
      }
      
      public Stream Source {
        get {
          return mSource;
        }
      }
      
      public Stream Destination {
        get {
          return mDestination;
        }
      }
      
      public WaitHandleMonitor CleanUpOperation { get; set; }
    }

    private delegate void AsyncStreamCallback(Stream source, IAsyncResult asyncResult);
    
    private sealed class InitialReadState
    {
      private readonly AsyncValueResult<int, CopyToContext> m_asyncResult;
      private readonly byte[] m_buffer;

      public InitialReadState(AsyncValueResult< int, CopyToContext > asyncResult, byte[] buffer)
      {
        if(asyncResult == null || buffer == null)
          throw new ArgumentNullException();
        
        m_asyncResult = asyncResult;
        m_buffer = buffer;
      }
      
      public AsyncValueResult<int, CopyToContext> AsyncResult
      {
        get
        {
          return m_asyncResult;
        }
      }
      
      public byte[] Buffer
      {
        get
        {
          return m_buffer;
        }
      }
    }

    /// <summary>
    /// Called when the first read operation has completed.
    /// (Does not support reposition between read operations.)
    /// </summary>
    private static void InitialReadCompleted(IAsyncResult asyncResult)
    {
      var anAsyncState = (InitialReadState) asyncResult.AsyncState;
      var source = anAsyncState.AsyncResult.Context.Source;
      try
      {
        int aBytesRead = source.EndRead(asyncResult);
        if(aBytesRead > 0)
        {
          // A second buffer is made so the next read can fill it while the first buffer is
          // written.
          var aBuffer = new byte[mBufferSize];
          ReadWrite(anAsyncState.AsyncResult, aBytesRead, aBuffer, anAsyncState.Buffer, aBytesRead);
        }
        else
        {
          anAsyncState.AsyncResult.Complete(0, false);
        }
      }
      catch(Exception anException)
      {
        anAsyncState.AsyncResult.CompleteWithError(anException, false);
      }
    }

    private static void ReadWrite(AsyncValueResult<int, CopyToContext> overallAsyncResult,
                                  int bytesCopied, byte[] readBuffer, byte[] writeBuffer, int writeBytes)
    {
      var source = overallAsyncResult.Context.Source;
      var destination = overallAsyncResult.Context.Destination;
      try
      {
        // The read fills readBuffer while writeBuffer, filled by the previous read, is written.
        // Each buffer rides as its operation's AsyncState so that ReadWriteCompleted can find it
        // again.
        var anAsyncRead = source.BeginRead(readBuffer, 0, readBuffer.Length, null, readBuffer);
        System.IAsyncResult anAsyncWrite;
        try
        {
          anAsyncWrite = destination.BeginWrite(writeBuffer, 0, writeBytes, null, writeBuffer);
        }
        catch(Exception)
        {
          // The read already started still needs its EndRead, so a monitor waits on it and calls
          // CleanUpRead. The rethrow then reaches the outer catch, which fails the copy.
          overallAsyncResult.Context.CleanUpOperation = new WaitHandleMonitor(anAsyncRead,
                                                                              new AsyncStreamCallback(CleanUpRead),
                                                                              new object[]{ source, anAsyncRead });
          throw;
        }
        // bytesCopied goes in as the aggregate's state and returns as AsyncState. The read is
        // added first and the write second, matching Results[0] and Results[1].
        var anAggregateResult = new AggregateAsyncResult< AsyncValueResult<int, CopyToContext> >(overallAsyncResult,
                                                                                                  ReadWriteCompleted,
                                                                                                  bytesCopied,
                                                                                                  ThreadPoolScheduler.DefaultScheduler);
        anAggregateResult.Add(anAsyncRead);
        anAggregateResult.Add(anAsyncWrite);
        anAggregateResult.Observe();
      }
      catch(Exception anException)
      {
        overallAsyncResult.CompleteWithError(anException, false);
      }
    }

    private static void ReadWriteCompleted(IAsyncResult asyncResult)
    {
      var anAggregateResult = (AggregateAsyncResult< AsyncValueResult<int, CopyToContext> >) asyncResult;
      var source = anAggregateResult.Context.Context.Source;
      var destination = anAggregateResult.Context.Context.Destination;
      try
      {
        int aPreviousBytesCopied = (int) asyncResult.AsyncState;
        int aBytesRead;
        try
        {
          aBytesRead = source.EndRead(anAggregateResult.Results[0]);
        }
        finally
        {
          // EndWrite sits in finally so the write is ended even when EndRead throws. If both
          // throw, the write's exception is the one that propagates.
          destination.EndWrite(anAggregateResult.Results[1]);
        }
        if(aBytesRead > 0)
        {
          var aWriteBuffer = (byte[]) anAggregateResult.Results[1].AsyncState;
          var aReadBuffer = (byte[]) anAggregateResult.Results[0].AsyncState;
          // The buffers swap roles here. For example, with reads of 100 and then 50 bytes, the
          // total reaches 150, and the following zero-byte read completes the copy with 150.
          ReadWrite(anAggregateResult.Context, aPreviousBytesCopied + aBytesRead, aWriteBuffer, aReadBuffer, aBytesRead);
        }
        else
        {
          // A zero-byte read ends the copy, and the last write was already ended above.
          anAggregateResult.Context.Complete(aPreviousBytesCopied, false);
        }
      }
      catch(Exception anException)
      {
        anAggregateResult.Context.CompleteWithError(anException, false);
      }
    }
    
    private static void CleanUpRead(Stream source, IAsyncResult asyncResult)
    {
      try
      {
        // Exceptions are discarded because the copy has already failed with the BeginWrite error.
        source.EndRead(asyncResult);
      }
      catch(Exception)
      {
      }
    }
    
    /// <summary>
    /// Complete the asynchronous read operation.
    /// </summary>
    /// <returns>
    /// The number of bytes written.
    /// </returns>
    /// <param name="source">Same as the stream that <see cref="CopyTo"/> was called on.</param>
    /// <param name="asyncResult">The instance that was returned by <see cref="BeginCopyTo"/></param>
    public static int EndCopyTo(this Stream source, IAsyncResult asyncResult)
    {
      var anAsyncResult = AsyncValueResult<int, CopyToContext>.Verify(asyncResult);

      anAsyncResult.End();
      
      // Result is the total handed to Complete: every byte read from the source and written to the
      // destination.
      return anAsyncResult.Result;
    }
	}
}
