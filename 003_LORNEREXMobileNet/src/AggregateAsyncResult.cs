using System;
using System.Collections.Generic;
using System.Threading;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// An asynchronous result that aggregates <see cref="IAsyncResult"/> instances.
    /// </summary>
    /// <typeparam name="C">The context type.</typeparam>
    public sealed class AggregateAsyncResult<C> :
        AsyncResult<C>
    {

        /// <summary>
        /// Sentinels for checking the correct usage of the <see cref="AggregateAsyncResult"/> type.
        /// </summary>
        private readonly EnumSentinel<AggregateAsyncResultState> mSentinel
            = new EnumSentinel<AggregateAsyncResultState>(AggregateAsyncResultState.Pending);

        /// <summary>
        /// The regisitered wait handles.
        /// </summary>
        private readonly Collections.ConcurrentQueue<RegisteredWaitHandle> mWaitHandles
            = new Collections.ConcurrentQueue<RegisteredWaitHandle>();

        /// <summary>
        /// The added asynchronous results.
        /// </summary>
        private readonly List<IAsyncResult> mAsyncResults
            = new List<IAsyncResult>();

        /// <summary>
        /// Number of pending events.
        /// </summary>
        /// <remarks>The <see cref="Observe()"/> method is counted as one of the pending events.</remarks>
        private volatile int mPendingEvents = 1;

        /// <summary>
        /// The aggregated completed asynchronous results.
        /// </summary>
        private IList<IAsyncResult> mCompletedAsyncResults;

        /// <summary>
        /// Creates a new instance of the <see cref="AggregateAsyncResult"/> type.
        /// </summary>
        /// <param name="context">An initial context.</param>
        public AggregateAsyncResult(C context)
            :
            this(context, null, null, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="AggregateAsyncResult"/> type.
        /// </summary>
        /// <param name="context">An initial context.</param>
        /// <param name="callback">A callback <see cref="AsyncCallback">delegate</see>.</param>
        /// <param name="state">A user-supplied state object.</param>
        /// <param name="scheduler">The <see cref="IAsyncCallbackScheduler">scheduler</see> that will invoke the callback.</param>
        public AggregateAsyncResult(C context, AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler)
            :
            base(context, callback, state, scheduler)
        {

        }

        /// <summary>
        /// The aggregated completed asynchronous results.
        /// </summary>
        /// <remarks>Returns <see langword="null" /> if the result is not completed.</remarks>
        public IList<IAsyncResult> Results
        {
            // Stays null until the pending-event count reaches zero, so a non-null value means
            // every added result and the Observe call have been accounted for.
            get { return mCompletedAsyncResults; }
        }

        /// <summary>
        /// Indicates whether the <see cref="Observe()"/> method was called.
        /// </summary>
        /// <remarks>
        /// Once the <see cref="Observe"/> method is called, no further asynchronous results
        /// can be added to this <see cref="AggregateAsyncResult"/> instance.
        /// </remarks>
        public bool Observing
        {
            // Relies on the enum ordering placing Observing before Completed, so a completed
            // aggregate also reports as observing.
            get { return (int)mSentinel.State >= (int)AggregateAsyncResultState.Observing; }
        }

        /// <summary>
        /// Adds an asynchronous result for observation.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result to observe.</param>
        /// <returns>The index number of the asynchronous result.</returns>
        public int Add(IAsyncResult asyncResult)
        {
            // A null result is rejected before the state check, so the sentinel never enters
            // Adding for an invalid call.
            if (null == asyncResult)
                throw new ArgumentNullException();

            // check for state
            mSentinel.Transition(AggregateAsyncResultState.Adding, AggregateAsyncResultState.Pending);

            // The sentinel is returned to Pending in the finally block even if registration
            // throws, so a failed Add does not lock out later calls.
            try
            {
                // add the result
                mAsyncResults.Add(asyncResult);
                // The index is the position in the shared list, so the completed Results list
                // reports results in the order they were added.
                int idx = mAsyncResults.Count - 1;

                // go if result is already complete
                if (asyncResult.IsCompleted) return idx;

                // signal a pending event
                Interlocked.Increment(ref mPendingEvents);

                // register the wait handle with a callback that completes the context
                RegisteredWaitHandle regWaitHandle = ThreadPool.RegisterWaitForSingleObject(
                    asyncResult.AsyncWaitHandle,
                    HandleAsyncResultCompleted,
                    null,
                    Timeout.Infinite,
                    true);
                // Registered handles are kept only so they can be unregistered once everything
                // completes; the registration is one-shot and fires at most once.
                mWaitHandles.Enqueue(regWaitHandle);

                // return result index
                return idx;
            }
            finally
            {
                // reset state
                mSentinel.Transition(AggregateAsyncResultState.Pending);
            }
        }

        /// <summary>
        /// Signals that no further asynchronous results can be added for observation.
        /// </summary>
        public void Observe()
        {
            // check for state
            mSentinel.Transition(AggregateAsyncResultState.Observing, AggregateAsyncResultState.Pending);

            // complete the pending event
            CompleteEvent(true);
        }

        #region HandleAsyncResultCompleted

        /// <summary>
        /// A callback for when each registered wait handle is signalled.
        /// </summary>
        /// <param name="state">The optional value passed in during registration.</param>
        /// <param name="timedOut">This parameter is always false because a timeout is not specified.</param>
        private void HandleAsyncResultCompleted(object state, bool timedOut)
        {
            // complete the pending event
            CompleteEvent(false);
        }

        #endregion

        /// <summary>
        /// Completes a pending event.
        /// </summary>
        /// <param name="synchronous">true if the <see cref="AggregateAsyncResult"/> was completed synchronously; otherwise, false</param>
        private void CompleteEvent(bool synchronous)
        {
            // The count starts at one for Observe, so it cannot reach zero before Observe is
            // called, however many added results finish first. For example, with two pending adds
            // the count goes 1, 2, 3, then drops to zero on the last of Observe and the two
            // callbacks.
            if (Interlocked.Decrement(ref mPendingEvents) == 0)
            { // all pending events have been handled

                // wrap the completed asynchronous result list as read-only and set
                // once it is passed back to the caller
                mCompletedAsyncResults = mAsyncResults.AsReadOnly();

                // unregister all
                RegisteredWaitHandle wait;
                // Only the thread that took the count to zero gets here, so the handles are
                // drained exactly once.
                while (mWaitHandles.TryDequeue(out wait))
                {
                    // Passing null unregisters without signalling any extra wait object.
                    wait.Unregister(null);
                }

                // update state
                mSentinel.Transition(AggregateAsyncResultState.Completed);

                // complete
                Complete(synchronous);
            }
        }
    }
}
