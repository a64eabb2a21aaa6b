using System;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// An asynchronous cache for content of type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">Specifies the cache content type.</typeparam>
    /// <remarks>
    /// The class provides the means to fetch content using the <see cref="BeginRead"/> operation.
    /// Once the content is fetched the underlying cache is updated along with the <see cref="Expiry">expiry of the content</see>.
    /// </remarks>
    public sealed class Cache<T> :
        ICache
    {
        /// <summary>
        /// Delegate for initiating content fetch.
        /// </summary>
        /// <param name="asyncCallback">An <see cref="AsyncCallback" /> callback delegate.</param>
        /// <param name="state">An state object bound to the operation.</param>
        /// <param name="scheduler">An <see cref="IAsyncCallbackScheduler">async callback scheduler.</see></param>
        /// <returns>An <see cref="IAsyncResult">asyc result token</see> to be passed to <see cref="EndFetch"/> method.</returns>
        /// <seealso cref="EndFetch" />
        public delegate IAsyncResult BeginFetch(
            AsyncCallback asyncCallback,
            object state,
            IAsyncCallbackScheduler scheduler);

        /// <summary>
        /// Delegate for completing a content fetch.
        /// </summary>
        /// <param name="asyncResult">A result token.</param>
        /// <returns>The fetched content along with its maximum time to live.</returns>
        public delegate ContentTimeToLive<T> EndFetch(IAsyncResult asyncResult);

        /// <summary>
        /// The <see cref="BeginFetch"/> delegate.
        /// </summary>
        private readonly BeginFetch mBeginFetch;

        /// <summary>
        /// The <see cref="EndFetch"/> delegate.
        /// </summary>
        private readonly EndFetch mEndFetch;

        /// <summary>
        /// The cache's maximum age.
        /// </summary>
        private readonly TimeSpan mTimeToLive;

        /// <summary>
        /// Holds the initial state of a snapshot.
        /// </summary>
        private static readonly Snapshot<T> ExpiredSnapshot =
            new Snapshot<T>(default(T), TimeSpan.Zero);

        /// <summary>
        /// Holds the cache content snapshot.
        /// </summary>
        private volatile Snapshot<T> mContentSnapshot =
            Cache<T>.ExpiredSnapshot;

        /// <summary>
        /// Holds the cache content async result.
        /// </summary>
        private InterlockedObject<AsyncValueResult<T, Cache<T>>> mContentAsyncResult =
            new InterlockedObject<AsyncValueResult<T, Cache<T>>>(null);

        /// <summary>
        /// A async result monitor.
        /// </summary>
        /// <param name="observedAsyncResult">The observed async result.</param>
        /// <param name="observingAsyncResult">The observing async result.</param>
        private delegate void AsyncResultMonitor(AsyncValueResult<T, Cache<T>> observedAsyncResult, AsyncValueResult<T, Cache<T>> observingAsyncResult);


        /// <summary>
        /// Holds a cached monitor for <see cref="FetchedObserved"/> method.
        /// </summary>
        private static readonly AsyncResultMonitor mFetchedObserved =
            Cache<T>.FetchedObserved;

        /// <summary>
        /// Creates a new instance of the <see cref="Cache"/> type.
        /// </summary>
        /// <param name="maxLifespan">The maximum lifespan of the cache.</param>
        /// <param name="beginFetch">A delegate to <see cref="Cache.BeginFetch"/>.</param>
        /// <param name="endFetch">A delegate to <see cref="Cache.EndFetch"/>.</param>
        public Cache(TimeSpan maxLifespan, BeginFetch beginFetch, EndFetch endFetch)
        {
            // Both fetch delegates are required; BeginRead and Fetched invoke them without null
            // checks.
            if (null == beginFetch || null == endFetch)
                throw new ArgumentNullException();

            // Zero is allowed and means nothing is ever served from cache; only negative lifespans
            // are rejected.
            if (TimeSpan.Zero > maxLifespan)
                throw new ArgumentOutOfRangeException();

            mBeginFetch = beginFetch;
            mEndFetch = endFetch;

            // assign cache attributes
            mTimeToLive = maxLifespan;
        }

        /// <summary>
        /// Gets the maximum allowable age of the cached content.
        /// </summary>
        /// <returns>The <see cref="TimeSpan"/> the value was specified with.</returns>
        /// <value>Returns the amount of time the content is valid. If zero, cache does not allow for content pass through.</value>
        public TimeSpan TimeToLive
        {
            // Also caps every fetched snapshot's lifespan; see Fetched.
            get { return mTimeToLive; }
        }

        /// <summary>
        /// Gets the expiration <see cref="DateTime"/> of the content.
        /// </summary>
        /// <returns>The instance of the<see cref="DateTime "/> that specifies the expiration of the content.</returns>
        public DateTime Expiry
        {
            // After Expire, this reports the expired sentinel snapshot's expiry.
            get { return mContentSnapshot.Expiry; }
        }

        /// <summary>
        /// Expires the content.
        /// </summary>
        /// <remarks>
        /// Calling this method will cause a transparent refetch the next time the content store is access via <see cref="BeginRead"/>.
        /// </remarks>
        public void Expire()
        {
            // Replaces the reference without touching an in-flight fetch; that fetch will
            // overwrite this when it completes.
            mContentSnapshot = ExpiredSnapshot;
        }

        /// <summary>
        /// Initiates the refreshing of the cache content.
        /// </summary>
        /// <remarks>
        /// <para>Calling this method will cause the underlying <see cref="Cache.BeginFetch"/> and <see cref="Cache.EndFetch"/> delegates to be invoked.</para>
        /// <para>Fetching occurrs on a thread pool thread and only if the content is expired or otherwise not available.</para>
        /// </remarks>
        public void Prefetch()
        {
            // call begin read using fetched completion handler and null state
            BeginRead(Prefetched, null, ThreadPoolScheduler.DefaultScheduler);
        }

        /// <summary>
        /// Callback for completing a call to <see cref="BeginRead"/> used by the <see cref="Prefetch"/> operation.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        private void Prefetched(IAsyncResult asyncResult)
        {
            // The result is ended only to observe it; failures are dropped because no caller waits
            // on a prefetch.
            try
            {
                // Never blocks here because the callback is scheduled after completion.
                EndRead(asyncResult);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates the cache's content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term><see langword="true"/></term>
        /// <description>if the content is updated to the new content supplied.</description>
        /// </listheader>
        /// <listheader>
        /// <term><see langword="false"/></term>
        /// <description>if the content is not the most up to date content available.</description>
        /// </listheader>
        /// </list>
        /// </returns>
        /// <remarks>
        /// <para>If <paramref name="content"/> is newer than the cache's content, then the content is updated and true is returned, else false is returned.</para>
        /// <para>This method does not block.</para>
        /// </remarks>
        public bool TryUpdate(T content)
        {
            // Uses UTC, so comparisons with other generated times must also use UTC.
            return TryUpdate(content, DateTime.UtcNow);
        }

        /// <summary>
        /// Updates the cache's content.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="generated">Specifies the content's effective availability date.</param>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term><see langword="true"/></term>
        /// <description>if the content is updated to the new content supplied.</description>
        /// </listheader>
        /// <listheader>
        /// <term><see langword="false"/></term>
        /// <description>if the content is not the most up to date content available.</description>
        /// </listheader>
        /// </list>
        /// </returns>
        /// <remarks>
        /// <para>If <paramref name="content"/> is newer than the cache's content, then the content is updated and true is returned, else false is returned.</para>
        /// <para>This method does not block.</para>
        /// </remarks>
        public bool TryUpdate(T content, DateTime generated)
        {
            // Builds the snapshot from the cache's lifespan, not from any per-content limit.
            return TryUpdate(new Snapshot<T>(content, generated, mTimeToLive));
        }

        /// <summary>
        /// Updates the cache's content.
        /// </summary>
        /// <param name="snapshot">The content snapshot</param>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term><see langword="true"/></term>
        /// <description>if the content is updated to the new content supplied.</description>
        /// </listheader>
        /// <listheader>
        /// <term><see langword="false"/></term>
        /// <description>if the content is not the most up to date content available.</description>
        /// </listheader>
        /// </list>
        /// </returns>
        /// <remarks>
        /// <para>If <paramref name="snapshot"/> is newer than the cache's content, then the content is updated and true is returned, else false is returned.</para>
        /// <para>This method does not block.</para>
        /// </remarks>
        private bool TryUpdate(Snapshot<T> snapshot)
        {
            // make sure that the the snapshot has not expired
            if (!snapshot.Live)
                return false;

            // create transaction
            var newTransaction = new AsyncValueResult<T, Cache<T>>(this);

            // attempt to publish the transaction
            var existingTransaction = mContentAsyncResult.CompareExchange(newTransaction, null);

            // the operation does not proceed if a transaction is already in progress
            if (null != existingTransaction)
                return false;

            // The finally block clears the slot even if snapshot access throws, so the cache never
            // stays locked.
            try
            {
                // get snapshot
                Snapshot<T> existing = mContentSnapshot;

                // just write the snapshot if the cache has expired
                if (!existing.Live || snapshot.Generated > existing.Generated)
                {
                    // A content snapshot replaces an expired one even if it is older, because
                    // stale content is still better than none.
                    mContentSnapshot = snapshot;

                    // complete the transgaction as updated
                    newTransaction.Complete(snapshot.Content, true);

                    // yay
                    return true;
                }

                // current cache is newer
                newTransaction.Complete(existing.Content, true);

                // not updated
                return false;
            }
            finally
            {
                // release exclusive lock
                mContentAsyncResult.Exchange(null);
            }
        }

        /// <summary>
        /// Tries to get a reference of the content without fetching. Comes in handy when a snapshot is required without a fetching penalty.
        /// </summary>
        /// <param name="content">The content or the <see langword="default"/> value for the type if the snapshot is expired.</param>
        /// <returns>
        /// <list type="table">
        /// <listheader>
        /// <term><see langword="true"/></term>
        /// <description>if latest content is available.</description>
        /// </listheader>
        /// <listheader>
        /// <term><see langword="false"/></term>
        /// <description>if latest content is not available.</description>
        /// </listheader>
        /// </list>
        /// </returns>
        /// <remarks>This method is not meant to be the primary method of obtain the latest content.</remarks>
        public bool TryRead(out T content)
        {
            // get a snapshot
            Snapshot<T> snapshot = mContentSnapshot;

            // is the snpshot current?
            if (snapshot.Live)
            { // yes
                // The snapshot is read into a local once, so Live and Content come from the same
                // volatile read.
                content = snapshot.Content;
                return true;
            }
            else
            { // no
                // An expired snapshot yields default(T), never stale content.
                content = default(T);
                return false;
            }
        }

        /// <summary>
        /// Initiates retrieval of the cache's content.
        /// </summary>
        /// <param name="callback">An asynchronous callback <see cref="AsyncCallback">delegate</see>.</param>
        /// <param name="state">An state object bound to the operation.</param>
        /// <param name="scheduler">An <see cref="IAsyncCallbackScheduler">async callback scheduler.</see></param>
        /// <returns>An <see cref="IAsyncResult">asyc result token</see> to be passed to <see cref="EndRead"/> method.</returns>
        /// <remarks>If the content has expired or is not available, <see cref="BeginRead"/> will initiate fetching of content.</remarks>
        /// <seealso cref="EndRead"/>
        public IAsyncResult BeginRead(AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler)
        {
            // create an asynchronous result 
            var newTransaction = new AsyncValueResult<T, Cache<T>>(
                this,
                callback,
                state,
                scheduler);

            // attempt to publish the transaction
            var existingTransaction = mContentAsyncResult.CompareExchange(newTransaction, null);

            // determine transaction winner
            bool won = (null == existingTransaction);

            // get a snapshot
            Snapshot<T> snapshot = mContentSnapshot;

            // determine if cache is not expired
            if (snapshot.Live)
            { // cached content is present, return immediately

                // transaction completed
                newTransaction.Complete(snapshot.Content, true);

                // only the winner can relinquish exclusivity
                if (won)
                    // release exclusive lock
                    mContentAsyncResult.Exchange(null);
            }
            else if (won)
            { // the winner will fetch

                // initiate fetching
                try
                {
                    mBeginFetch(Fetched, newTransaction, ThreadPoolScheduler.DefaultScheduler);
                }
                catch (Exception ex)
                {
                    // complete this pass with the error
                    newTransaction.CompleteWithError(ex, true);

                    // release exclusive lock
                    mContentAsyncResult.Exchange(null);
                }
            }
            else
            { // piggy back on existing transaction

                // complete once the existing transaction completes
                new WaitHandleMonitor(
                    existingTransaction,
                    mFetchedObserved,
                    existingTransaction,
                    newTransaction);
            }

            // return async result
            return newTransaction;
        }

        /// <summary>
        /// Completes retrieval of the cache's content.
        /// </summary>
        /// <param name="asyncResult">The result token.</param>
        /// <remarks>Blocks if the underlying fetch operation has not completed.</remarks>
        /// <returns>The cached content.</returns>
        /// <seealso cref="BeginRead"/>
        public T EndRead(IAsyncResult asyncResult)
        {
            // verify result object
            var valueResult =
                AsyncValueResult<T, Cache<T>>.Verify(asyncResult, context => context == this);

            // Rethrows the fetch exception if the read failed.
            valueResult.End();

            // return content
            return valueResult.Result;
        }

        /// <summary>
        /// A callback for the <see cref="BeginFetch"/> operation.
        /// </summary>
        /// <param name="asyncResult">The result token.</param>
        /// <remarks>If the underlying <see cref="EndFetch"/> operation throws an exception the read operation completes with that exception.</remarks>
        private void Fetched(IAsyncResult asyncResult)
        {
            // verify result object
            var valueResult = (AsyncValueResult<T, Cache<T>>)asyncResult.AsyncState;

            // The slot is cleared in finally so a failed fetch lets the next BeginRead retry.
            try
            {
                // obtain content
                var content = mEndFetch(asyncResult);
                // Lifespan is the smaller of the content's limit and the cache's. For example, a
                // 30 s content limit with a 60 s cache gives 30 s. The default TimeSpan.MaxValue
                // limit defers to the cache.
                mContentSnapshot = new Snapshot<T>(content.Content, (content.MaximumTimeToLive < mTimeToLive ? content.MaximumTimeToLive : mTimeToLive));

                // complete this pass
                valueResult.Complete(content.Content, false);
            }
            catch (Exception ex)
            {
                // complete this pass
                valueResult.CompleteWithError(ex, false);
            }
            finally
            {
                // release exclusive lock
                mContentAsyncResult.Exchange(null);
            }
        }

        /// <summary>
        /// A callback for the called of the async results of <see cref="BeginRead"/>.
        /// </summary>
        /// <param name="fetchAsyncResult">The fetch operation's result token.</param>
        /// <param name="overallAsyncResult">The read operation's result token.</param>
        private static void FetchedObserved(AsyncValueResult<T, Cache<T>> fetchAsyncResult, AsyncValueResult<T, Cache<T>> overallAsyncResult)
        {
            // see how the fetched completed
            if (null == fetchAsyncResult.Exception)
            {
                // completed successfully
                overallAsyncResult.Complete(
                    fetchAsyncResult.Result,
                    false);
            }
            else
            {
                // completed with an exception
                overallAsyncResult.CompleteWithError(
                    fetchAsyncResult.Exception,
                    false);
            }
        }
    }
}
