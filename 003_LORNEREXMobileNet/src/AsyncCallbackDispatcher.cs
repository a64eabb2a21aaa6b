using LORNEREX.Mobile.Net.Collections;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// Implements an <see cref="IAsyncCallbackScheduler"/> that queues <see cref="DeferredAsyncCallback">deferred asynchronous callbacks</see>
    /// for an invocation sweep across client specified invocation points.
    /// </summary>
    /// <remarks>
    /// The implementation cannot guarantee complete execution. In that sense it is a best effort implementation.
    /// </remarks>
    public sealed class AsyncCallbackDispatcher :
        AsyncCallbackScheduler
    {
        /// <summary>
        /// Holds pending deferred callbacks for invocation.
        /// </summary>
        private readonly ConcurrentQueue<DeferredAsyncCallback> mPendingCallbacks
            = new ConcurrentQueue<DeferredAsyncCallback>();

        /// <summary>
        /// Adds the deferred callback to the current collection of callbacks.
        /// </summary>
        /// <param name="deferredCallback">The deferred callback.</param>
        protected override void Schedule(DeferredAsyncCallback deferredCallback)
        {
            // The delegate is only queued here; it runs later, on whichever thread calls Dispatch.
            mPendingCallbacks.Enqueue(deferredCallback);
        }

        /// <summary>
        /// Invokes all deferred callbacks submitted to this instance for execution.
        /// </summary>
        /// <returns>The number of invocations.</returns>
        public int Dispatch()
        {
            // Dispatch drains the queue until it is empty, so callbacks enqueued by a running
            // callback run in the same sweep. This can loop for as long as callbacks keep
            // requeueing.
            DeferredAsyncCallback deferredCallback;
            int count = 0;

            while (mPendingCallbacks.TryDequeue(out deferredCallback))
            {
                // The count includes callbacks that threw, because InvokeCallback absorbs their
                // exceptions.
                ++count;
                InvokeCallback(deferredCallback);
            }

            // Returns zero when nothing was pending.
            return count;
        }
    }
}
