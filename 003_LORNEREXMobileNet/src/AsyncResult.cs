using System;
using System.Diagnostics;
using System.Threading;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// A base class for an asynchronous result.
    /// </summary>
    /// <typeparam name="C">The context type.</typeparam>
    public abstract class AsyncResult<C> : IAsyncResult
    {
        /// <summary>
        /// The user-supplied context.
        /// </summary>
        private readonly C mContext;

        /// <summary>
        /// Holds the scheduler used to process the callback delegate.
        /// </summary>
        private readonly IAsyncCallbackScheduler mScheduler;

        /// <summary>
        /// The user-supplied callback <see cref="AsyncCallback">delegate</see>.
        /// </summary>
        private readonly AsyncCallback mCallback;

        /// <summary>
        /// The user-supplied state object.
        /// </summary>
        private readonly object mState;

        /// <summary>
        /// Sentinels for checking the correct usage of the <see cref="AsyncResult"/> type.
        /// </summary>
        private EnumSentinel<AsyncResultState> mSentinel
            = new EnumSentinel<AsyncResultState>(AsyncResultState.Processing);

        /// <summary>
        /// Synchronization slot for callers that wish to wait until the result has been completed.
        /// </summary>
        private readonly ManualResetEvent mAsyncWaitHandle
            = new ManualResetEvent(false);

        /// <summary>
        /// Holds the operation's exception if operation did not complete successfully.
        /// </summary>
        private Exception mException;

        /// <summary>
        /// Whether this asynchronous operation completed synchronously or not.
        /// </summary>
        private bool mSynchronous;

        /// <summary>
        /// Measures the duration of the asynchronous operation.
        /// </summary>
        private readonly Stopwatch mDuration
            = Stopwatch.StartNew();

        /// <summary>
        /// Creates a new instance of the <see cref="AsyncResult"/> type.
        /// </summary>
        /// <param name="context">An initial context.</param>
        public AsyncResult(C context)
            : this(context, null, null, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="AsyncResult"/> type.
        /// </summary>
        /// <param name="context">The user-supplied context object</param>
        /// <param name="callback">A callback <see cref="AsyncCallback">delegate</see>.</param>
        /// <param name="state">An user-supplied state object.</param>
        /// <param name="scheduler">The <see cref="IAsyncCallbackScheduler">scheduler</see> that will invoke the callback.</param>
        public AsyncResult(C context, AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler)
        {
            // consistency check
            if (null != callback && null == scheduler)
                throw new ArgumentNullException();

            // The context is fixed at construction; derived types read it through Context to
            // verify ownership.
            mContext = context;
            mScheduler = scheduler;
            mCallback = callback;
            mState = state;
        }

        /// <summary>
        /// The user supplied context object.
        /// </summary>
        public C Context
        {
            get { return mContext; }
        }

        /// <summary>
        /// The operation's completion's exception.
        /// </summary>
        /// <value>
        /// <para><see langword="null" /> if the asynchronous operation has not completed</para>
        /// <para>-or-</para>
        /// <para><see langword="null" /> if the asynchronous operation completed successfully</para>
        /// <para>-or-</para>
        /// <para>An instance of <see cref="Exception"/> if the asynchronous operation completed with an exception</para>
        /// </value>
        public Exception Exception
        {
            get { return mException; }
        }

        /// <summary>
        /// Returns the amount of time the asynchronous operation took to complete.
        /// </summary>
        /// <returns>An instance of <see cref="TimeSpan"/></returns>
        /// <value>If <see cref="IsCompleted"/> is <see langword="false"/>, then <see cref="Duration"/> has the value of <see cref="TimeSpan.Zero"/>. Else, <see cref="Duration"/> is the amount of time the operation completed in.</value>
        public TimeSpan Duration
        {
            // The stopwatch starts at construction, so Duration measures from creation, not from
            // when the operation began.
            get { return IsCompleted ? mDuration.Elapsed : TimeSpan.Zero; }
        }

        #region Sync

        /// <summary>
        /// User-supplied state object.
        /// </summary>
        /// <returns>An object representing the operation's state.</returns>
        public object AsyncState
        {
            get { return mState; }
        }

        /// <summary>
        /// An event that is set when the asynchronous operation completes.
        /// <para>Use this to synchronize the completion of the asynchronous operation.</para>
        /// </summary>
        /// <returns>An instance of <see cref="WaitHandle"/> that represents the completion event of the asynchronous operation.</returns>
        /// <seealso cref="WaitForCompletion"/>
        public WaitHandle AsyncWaitHandle
        {
            // The handle is never disposed by this type.
            get { return mAsyncWaitHandle; }
        }

        /// <summary>
        /// A flag that indicates whether the operation completed synchronously.
        /// </summary>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term><see langword="true" /></term>
        /// <description>The asynchronous operation was completed synchronously.</description>
        /// </listheader>
        /// <listheader>
        /// <term><see langword="false" /></term>
        /// <description>The asynchronous operation was completed asynchronously.</description>
        /// </listheader>
        /// </list>
        /// </returns>
        public bool CompletedSynchronously
        {
            get { return mSynchronous; }
        }

        /// <summary>
        /// A flag to indicate whether this instance has been completed.
        /// </summary>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term><see langword="true" /></term>
        /// <description>The asynchronous operation has completed.</description>
        /// </listheader>
        /// <listheader>
        /// <term><see langword="false" /></term>
        /// <description>The asynchronous operation has not completed yet.</description>
        /// </listheader>
        /// </list>
        /// </returns>
        public bool IsCompleted
        {
            // Becomes true only after the exception, the synchronous flag and the duration are
            // stored, so readers that see true also see those values.
            get { return mSentinel.State == AsyncResultState.Completed; }
        }

        #endregion

        /// <summary>
        /// The asynchronous operation's completion handler.
        /// </summary>
        /// <param name="exception">The asynchronous operation's exception.<seealso cref="Exception"/></param>
        /// <param name="synchronous">Whether the asynchronous operation completed synchronously or not.<seealso cref="CompletedSynchronously"/></param>
        protected void Complete(Exception exception, bool synchronous)
        {
            // checks begin
            mSentinel.Transition(AsyncResultState.Completing, AsyncResultState.Processing);

            // exception
            mException = exception;

            // synchroneity
            mSynchronous = synchronous;

            // stop timer
            mDuration.Stop();

            // checks end
            mSentinel.Transition(AsyncResultState.Completed);

            // signal completion
            mAsyncWaitHandle.Set();

            // schedule callback
            if (null != mScheduler)
                mScheduler.Schedule(mCallback, this);
        }

        /// <summary>
        /// The asynchronous operation's completion handler.
        /// </summary>
        /// <param name="synchronous">Whether the asynchronous operation completed synchronously or not.<seealso cref="CompletedSynchronously"/></param>
        protected void Complete(bool synchronous)
        {
            // Completing with a null exception marks success.
            Complete(null, synchronous);
        }

        /// <summary>
        /// Blocks the current thread until the asynchronous operation completes.
        /// </summary>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term><see langword="true"/></term>
        /// <description>if the operation completed successfully.</description>
        /// </listheader>
        /// <listheader>
        /// <term><see langword="false"/></term>
        /// <description>if the operation completed with an exception.</description>
        /// </listheader>
        /// </list>
        /// </returns>
        /// <seealso cref="AsyncWaitHandle"/>
        public bool WaitForCompletion()
        {
            // Skips the kernel wait when completion has already been observed; otherwise it blocks
            // without a timeout.
            if (!IsCompleted) mAsyncWaitHandle.WaitOne();
            // Success is defined solely by the absence of an exception.
            return null == mException;
        }

        /// <summary>
        /// Blocks the current thread until the asynchronous operation completes.
        /// </summary>
        /// <remarks>
        /// If the asynchronous operation completed with an exception then that exception is rethrown from the <see cref="End"/> method.
        /// </remarks>
        public void End()
        {
            // wait for operation
            if (!WaitForCompletion())
                throw mException;
        }
    }
}
