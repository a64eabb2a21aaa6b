/*
 * Implements IAsyncResult around a ManualResetEvent that starts unsignaled. Complete stores the
 * exception and the synchronous flag, signals the event, then hands each registered callback to
 * its scheduler along with this result. Waiters block on the event and callers poll IsCompleted.
 */
namespace Assets.Scripts.Network {

    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Asynchronous result to be returned by methods that although asynchronously invoked, act like synchronous methods.
    /// </summary>
    public class AsyncErrorResult : IAsyncResult {

        /// <summary>
        /// Created lazily on the first non-null callback; null means none were added or they were
        /// already dispatched.
        /// </summary>
        protected List<ScheduledCallback> m_scheduledCallbacks;

        /// <summary>
        /// Set by Complete and never reset here, so once signaled every later wait returns at once.
        /// </summary>
        protected readonly ManualResetEvent mAsyncWaitHandle;

        protected readonly Object mState;

        protected Boolean mSynchronous;

        public AsyncErrorResult() : this(null) {
        }

        public AsyncErrorResult(object _state) {
            mAsyncWaitHandle = new ManualResetEvent(false);
            mState = _state;
            mSynchronous = false;
        }

        /// <summary>
        /// Exception resulting from request, while or after handling the response, if any.
        /// </summary>
        public Exception Exception { get; protected set; }

        public void AddScheduledCallback(ScheduledCallback _scheduledCallback) {
            if (_scheduledCallback != null) {
                if (m_scheduledCallbacks == null) {
                    m_scheduledCallbacks = new List<ScheduledCallback>(capacity: 1);
                }
                m_scheduledCallbacks.Add(_scheduledCallback);
            }
        }

        /// <summary>
        /// Complete operation and store results, result could be null.
        /// </summary>
        public void Complete(Exception _exception, Boolean _synchronous) {
            // Exception and flag are stored before Set so that a thread woken by the event reads
            // them already filled.
            Exception = _exception;
            mSynchronous = _synchronous;
            mAsyncWaitHandle.Set();
            if (m_scheduledCallbacks != null && m_scheduledCallbacks.Count > 0) {
                foreach (var callerTuple in m_scheduledCallbacks) {
                    if (callerTuple.Scheduler != null && callerTuple.Callback != null) {
                        // Each scheduler receives its callback with this result as the argument;
                        // entries with a null scheduler or callback are skipped.
                        callerTuple.Scheduler.Schedule(callerTuple.Callback, this);
                    }
                }
                // Dropping the list keeps a repeated Complete from scheduling the same callbacks
                // twice.
                m_scheduledCallbacks = null;
            }
        }

        public Object AsyncState {
            get { return mState; }
        }

        public WaitHandle AsyncWaitHandle {
            get { return mAsyncWaitHandle; }
        }

        public Boolean CompletedSynchronously {
            get { return mSynchronous; }
        }

        public Boolean IsCompleted {
            // A zero timeout tests the signal without blocking.
            get { return mAsyncWaitHandle.WaitOne(0); }
        }
    }
}
