using System;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// The base class for implementations of <see cref="IAsyncCallbackScheduler"/>.
    /// </summary>
    public abstract class AsyncCallbackScheduler :
        IAsyncCallbackScheduler
    {
        /// <summary>
        /// An event that is raised should an exception occurr during callback invocation.
        /// </summary>
        private EventHandler<AsyncCallbackExceptionEventArgs> m_invocationExceptionEventHandler;

        /// <summary>
        /// Schedules the callback contained in <paramref name="callback"/> for invocation.
        /// </summary>
        /// <param name="callback">The asynchronous callback.</param>
        /// <param name="asyncResult">The asynchronous result to be passed to the callback delegate.</param>
        public void Schedule(AsyncCallback callback, IAsyncResult asyncResult)
        {
            // A null callback is silently dropped, so results created without a callback can still
            // call Schedule unconditionally.
            if (null != callback)
                Schedule(new DeferredAsyncCallback(callback, asyncResult));
        }

        /// <summary>
        /// Adds the deferred callback to the current collection of callbacks.
        /// </summary>
        /// <param name="deferredCallback">The deferred callback.</param>
        protected abstract void Schedule(DeferredAsyncCallback deferredCallback);

        /// <summary>
        /// An event to be raised if an exception is encountered during callback invocation.
        /// </summary>
        /// <seealso cref="AsyncCallbackScheduler.InvokeCallback"/>
        public event EventHandler<AsyncCallbackExceptionEventArgs> InvocationException
        {
            // The handler field is not synchronized; changing subscriptions while callbacks run
            // relies on delegate immutability for the copy taken at invocation.
            add { m_invocationExceptionEventHandler += value; }
            remove { m_invocationExceptionEventHandler -= value; }
        }

        /// <summary>
        /// Invokes the <paramref name="deferredCallback">deferred callback</paramref>.
        /// </summary>
        /// <param name="deferredCallback">The deferred callback.</param>
        protected void InvokeCallback(DeferredAsyncCallback deferredCallback)
        {
            // A null deferred callback is a programming error and is the only exception that
            // escapes this method.
            if (null == deferredCallback)
                throw new ArgumentNullException();

            // Exceptions from the user callback never propagate to the scheduler's thread, so one
            // failing callback cannot stop the rest of a dispatch sweep.
            try
            {
                deferredCallback.Invoke();
            }
            catch (Exception ex)
            {
                // Handler exceptions are swallowed as well, so a faulty subscriber cannot break
                // the sweep either.
                try
                {
                    // The handler is copied to a local so an unsubscribe on another thread between
                    // the null check and the call cannot cause a null invocation.
                    var eh = m_invocationExceptionEventHandler;
                    if (null != eh)
                        eh(this, new AsyncCallbackExceptionEventArgs(deferredCallback.AsyncResult, ex));
                }
                catch
                { // eat handler exceptions
                }
            }
        }

    }
}
