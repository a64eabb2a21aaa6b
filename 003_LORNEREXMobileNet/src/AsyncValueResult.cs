using System;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// An asynchronous result of a value.
    /// </summary>
    /// <typeparam name="T">The result value type.</typeparam>
    /// <typeparam name="C">The context type.</typeparam>
    public sealed class AsyncValueResult<T, C> :
        AsyncResult<C>,
        IAsyncValueResult<T>
    {
        /// <summary>
        /// Holds the value result.
        /// </summary>
        private T mResult;

        /// <summary>
        /// A context verifier.
        /// </summary>
        /// <param name="context">The context to be verified.</param>
        /// <returns><see langword="true"/> of the context matches expectation.</returns>
        public delegate bool VerifyContext(C context);

        /// <summary>
        /// Creates a new instance of the <see cref="AsyncValueResult"/> type.
        /// </summary>
        /// <param name="context">The context that will be passed when the operation is complete.</param>
        public AsyncValueResult(C context)
            :
            this(context, null, null, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="AsyncValueResult"/> type.
        /// </summary>
        /// <param name="context">The user-supplied context object</param>
        /// <param name="callback">An <see cref="AsyncCallback"/> callback delegate.</param>
        /// <param name="state">An user-supplied state object.</param>
        /// <param name="scheduler">An <see cref="IAsyncCallbackScheduler"/> that will invoke the callback.</param>
        public AsyncValueResult(C context, AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler)
            : base(context, callback, state, scheduler)
        {

        }

        /// <summary>
        /// Safely verifies the supplied <see cref="IAsyncResult"/> instance is a <see cref="AsyncValueResult{T, C}"/> type.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result to be verified.</param>
        /// <returns>A verified <see cref="AsyncValueResult{T, C}"/> instance.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="asyncResult"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="asyncResult"/> is not a <see cref="AsyncValueResult{T, C}"/> type.</exception>
        public static AsyncValueResult<T, C> Verify(IAsyncResult asyncResult)
        {
            // Null and wrong-type inputs raise different exceptions so callers can tell a missing
            // token from a foreign one.
            if (null == asyncResult)
                throw new ArgumentNullException();

            // Uses an exact generic match, so a result with the same value type but a different
            // context type is rejected.
            var ret = asyncResult as AsyncValueResult<T, C>;
            if (null == ret)
                throw new ArgumentException();

            // Only a result that passed the type check is returned.
            return ret;
        }

        /// <summary>
        /// Safely verifies the supplied <see cref="IAsyncResult"/> instance is a <see cref="AsyncValueResult{T, C}"/> type and verifies its underlying context using the <paramref name="verifyContext"/> check.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result to be verified.</param>
        /// <param name="verifyContext">A context verifier.</param>
        /// <returns>A verified <see cref="AsyncValueResult{T, C}"/> instance.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="asyncResult"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="asyncResult"/> is not a <see cref="AsyncValueResult{T, C}"/> type or the verifier fails.</exception>
        public static AsyncValueResult<T, C> Verify(IAsyncResult asyncResult, VerifyContext verifyContext)
        {
            // Same type checks as the other overload. A null verifier skips the context check and
            // does not cause a failure.
            if (null == asyncResult)
                throw new ArgumentNullException();

            // The verifier sees only the context, which lets callers reject tokens issued by
            // another owner.
            var ret = asyncResult as AsyncValueResult<T, C>;
            if (null == ret || (null != verifyContext && !verifyContext(ret.Context)))
                throw new ArgumentException();

            // A result that failed either check never reaches the caller.
            return ret;
        }

        /// <summary>
        /// Retreive the content of the result once they are completed.
        /// </summary>
        /// <value>Returns the value if the result is complete else returns the default value for the underlying type.</value>
        public T Result
        {
            // Reads default(T) before completion, and also after CompleteWithError.
            get { return mResult; }
        }

        /// <summary>
        /// Completes this asynchronous operation.
        /// </summary>
        /// <param name="result">The content of the completed operation.</param>
        /// <param name="synchronous"><see langword="false" /> if completed asynchronously, else <see langword="true"/>.</param>
        public void Complete(T result, bool synchronous)
        {
            // The value is stored before Complete publishes completion, so waiters woken by it
            // read the final value.
            mResult = result;
            // A second completion throws in the base sentinel, so each result can be completed
            // only once.
            Complete(synchronous);
        }

        /// <summary>
        /// Completes this asynchronous operation.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> the arose during completion.</param>
        /// <param name="synchronous"><see langword="false" /> if completed asynchronously, else <see langword="true"/>.</param>
        public void CompleteWithError(Exception exception, bool synchronous)
        {
            // The base call keeps the result at default(T).
            base.Complete(exception, synchronous);
        }
    }
}
