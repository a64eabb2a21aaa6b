namespace Assets.Scripts.Network {

    using AcierProtocol;
    using Assets.Scripts.Network.Error;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Generic asynchronous result to be returned by methods that although asynchronously invoked, act like synchronous methods.
    /// </summary>
    internal class AsyncDataResult<T> : AsyncErrorResult, IAsyncDataResult<T> {

        private T mResult;

        public AsyncDataResult() : this(null) {
        }

        public AsyncDataResult(object _state) : base(_state) {
        }

        public Response OriginResponse { get; private set; }

        /// <summary>
        /// Fetch the returned result of the call, block while the result is not yet available, propagate exceptions that might occur.
        /// </summary>
        /// <returns>Received data in case no exception occurred.</returns>
        public T Result() {
            // Blocks until Complete signals the handle.
            if (!IsCompleted) {
                mAsyncWaitHandle.WaitOne();
            }
            // A stored exception always replaces the result. Network errors are also traced before
            // the rethrow.
            if (Exception != null) {
                AcierErrorException torbevoException = Exception as AcierErrorException;
                if (torbevoException != null) {
                    Trace.TraceError(torbevoException.Message);
                }
                throw Exception;
            }
            return mResult;
        }

        /// <summary>
        /// Complete operation and store results, result could be null.
        /// </summary>
        public void Complete(Response _originResponse, T _result, Exception _exception, Boolean _synchronous) {
            OriginResponse = _originResponse;
            mResult = _result;
            Complete(_exception, _synchronous);
        }
    }
}
