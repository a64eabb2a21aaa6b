using System;
using System.Threading;

using LORNEREX.Mobile.Net.Collections;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// A utility class that throttles the number of concurrent asynchronous operations initiated by a <see cref="BeginRequest"/>.
    /// </summary>
    /// <typeparam name="T">The iniator type.</typeparam>
    public sealed class AsyncTaskScheduler<T>
    {
        /// <summary>
        /// An <see cref="AsyncCallback"/> initiator.
        /// </summary>
        /// <param name="task">The <see cref="AsyncTaskScheduler"/>'s task.</param>
        /// <param name="asyncCall">The callback to be executed when the asynchronous operation completes.</param>
        /// <param name="state">A user-supplied state object bound to the operation's life cicle.</param>
        public delegate void BeginRequest(T task, AsyncCallback asyncCall, object state);

        /// <summary>
        /// An <see cref="EndRequest"/> notification handler.
        /// </summary>
        /// <param name="task">The <see cref="AsyncTaskScheduler"/>'s task.</param>
        /// <param name="requestAsyncResult">The asynchronous operation's result.</param>
        public delegate void EndRequest(T task, IAsyncResult requestAsyncResult);

        /// <summary>
        /// A <see cref="HandleRequestException"/> notification handler.
        /// </summary>
        /// <param name="task">The <see cref="AsyncTaskScheduler"/>'s task.</param>
        /// <param name="requestException">The exception that arose when executing the request.</param>
        public delegate void HandleRequestException(T task, Exception requestException);

        /// <summary>
        /// Gets fired if all requests are depleted.
        /// </summary>
        public event EventHandler Depleted
        {
            // Depleted is raised only when a completing request finds the queue empty, never from
            // Schedule itself.
            add { mDepletedEventHandler += value; }
            remove { mDepletedEventHandler -= value; }
        }

        /// <summary>
        /// The concurrent task queue.
        /// </summary>
        private readonly ConcurrentQueue<T> mRequests
            = new ConcurrentQueue<T>();

        /// <summary>
        /// The concurrent request sempahore
        /// </summary>
        private readonly Semaphore mRequestsSemaphore;

        /// <summary>
        /// The request initiator.
        /// </summary>
        private readonly BeginRequest mBeginRequest;

        /// <summary>
        /// The request notifier.
        /// </summary>
        private readonly EndRequest mEndRequest;

        /// <summary>
        /// The request exception notifiter.
        /// </summary>
        private readonly HandleRequestException mHandleRequestException;

        /// <summary>
        /// The queue depleted event.
        /// </summary>
        private EventHandler mDepletedEventHandler;

        /// <summary>
        /// Creates a new instance of the <see cref="AsyncTaskScheduler"/> type.
        /// </summary>
        /// <param name="beginRequest">A resource initiator callback.</param>
        /// <param name="endRequest">A resource completion callback.</param>
        /// <param name="handleRequestException">A handler for exceptions.</param>
        /// <param name="maximumConcurrentResults">The maximum number of concurrent operations allowed.</param>
        public AsyncTaskScheduler(BeginRequest beginRequest, EndRequest endRequest, HandleRequestException handleRequestException, ushort maximumConcurrentResults = 1)
        {
            // All three callbacks are mandatory because the processing loop calls them without
            // null checks.
            if (null == beginRequest || null == endRequest || null == handleRequestException)
                throw new ArgumentNullException();

            // The initial count equals the maximum, so up to that many requests start immediately.
            // A value of zero creates a semaphore that admits nothing, and Semaphore rejects a
            // zero maximum.
            mRequestsSemaphore = new Semaphore(maximumConcurrentResults, maximumConcurrentResults);

            mBeginRequest = beginRequest;
            mEndRequest = endRequest;
            mHandleRequestException = handleRequestException;
        }

        /// <summary>
        /// Schedules resource execution.
        /// </summary>
        /// <param name="task">The user supplied task state.</param>
        public void Schedule(T task)
        {
            // The task is queued before a slot is tried, so if no slot is free it waits for a
            // running request to finish and pick it up.
            mRequests.Enqueue(task);
            // False means this caller does not yet own a slot and must try to take one without
            // blocking.
            ProcessConcurrentQueue(false);
        }

        #region MakeRequest

        /// <summary>
        /// Processes resource execution reqauests while conforming to the maximum number of concurrent operations in effect.
        /// </summary>
        private void ProcessConcurrentQueue(bool holdsSemaphore)
        {
            // acquire semaphore
            if (!holdsSemaphore && !mRequestsSemaphore.WaitOne(0))
                return; // already using the maximum number of resources

            // iterate
            T task;
            // A task whose begin call throws gives up the slot to the next queued task instead of
            // leaking it.
            while (mRequests.TryDequeue(out task))
            {
                // The task is passed both as the task and as the async state; RequestExecuted
                // recovers it by casting AsyncState back to T.
                try
                {
                    // After a successful begin, the slot is handed over to the pending request and
                    // released only through RequestExecuted.
                    mBeginRequest(task, RequestExecuted, task);

                    // the semaphore is kept until the request completes
                    return;
                }
                catch (Exception ex)
                {
                    // The exception is reported and the loop moves to the next queued task under
                    // the same slot.
                    mHandleRequestException(task, ex);
                }
            }

            // notify of depleted state
            var depleted = mDepletedEventHandler;
            // Only a completing request, which held a slot, reports depletion. A Schedule call
            // that found the queue empty by race does not.
            if (holdsSemaphore && null != depleted)
                depleted(this, EventArgs.Empty);

            // release semaphore
            mRequestsSemaphore.Release();

            // a task queued while the slot was still held found no free slot, so take it up here
            if (!mRequests.IsEmpty)
                ProcessConcurrentQueue(false);
        }

        #endregion

        /// <summary>
        /// A resource completion callback.
        /// </summary>
        /// <param name="requestAsyncResult">.The request <see cref="IAsyncResult"/>. </param>
        private void RequestExecuted(IAsyncResult requestAsyncResult)
        {
            // The finally block guarantees the slot is passed back to the queue even if the state
            // cast or the handlers throw.
            try
            {
                // get execution task
                T task = (T)requestAsyncResult.AsyncState;

                // ask for result
                try
                {
                    // EndRequest and exception-handler failures are isolated so the next queued
                    // request still starts.
                    mEndRequest(task, requestAsyncResult);
                }
                catch (Exception ex)
                {
                    // If the exception handler itself throws, the exception still escapes to the
                    // completing thread, after the finally block runs.
                    mHandleRequestException(task, ex);
                }
            }
            finally
            {
                // process remaining requests
                ProcessConcurrentQueue(true);
            }
        }
    }
}
