namespace LORNEREX.Mobile.Net.Http {
    using System;
    using System.Collections.Generic;

    public sealed class RangeModifier : IHttpRequestModifier {

        private readonly int mStart;
        private readonly int mEnd;

        public RangeModifier(int start, int end) {
            mStart = start;
            mEnd = end;
        }

        public int Start {
            get {
                return mStart;
            }
        }

        public int End {
            get {
                return mEnd;
            }
        }

        #region HttpResource.IRequestModifier Memebrs
        public void ModifyHttpRequest(System.Net.HttpWebRequest httpRequest) {
            httpRequest.AddRange(mStart, mEnd);
        }
        #endregion
    }

    public sealed class HttpClient {

        private readonly Uri mBoundEndpoint;

        private readonly AsyncTaskScheduler<AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>>> mRequestScheduler;
        private readonly IAsyncCallbackScheduler mScheduler;

        private readonly bool mUseSignatureVerification;

        private EventHandler mFaultedEventHandler;

        private int mRequestTimeout;

        public HttpClient(Uri boundEndpoint = null, IAsyncCallbackScheduler scheduler = null, bool useSignatureVerification = false, int requestTimeout = 60000, ushort maximumConcurrentRequests = 1) {
            if (requestTimeout == -1 || maximumConcurrentRequests == 0U) {
                throw new ArgumentOutOfRangeException();
            }

            if (boundEndpoint != null) {
                if (!boundEndpoint.IsAbsoluteUri) {
                    throw new ArgumentOutOfRangeException("boundEndpoint is not an absolute URI");
                }

                mBoundEndpoint = boundEndpoint;
            }

            // Set up request scheduling
            mRequestScheduler = new AsyncTaskScheduler<AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>>>(BeginTransmission, EndTransmission, HandleTransmissionException,
                maximumConcurrentRequests);

            mUseSignatureVerification = useSignatureVerification;
            mRequestTimeout = requestTimeout;

            mScheduler = scheduler == null ? ThreadPoolScheduler.DefaultScheduler : scheduler;
            mScheduler.InvocationException += HandleCallbackException;
        }

        public event EventHandler Faulted {
            add {
                mFaultedEventHandler += value;
            }
            remove {
                mFaultedEventHandler -= value;
            }
        }

        public Uri BoundEndpoint {
            get {
                return mBoundEndpoint;
            }
        }

        public int RequestTimeout {
            get {
                return mRequestTimeout;
            }
            set {
                if (value == -1) {
                    throw new ArgumentOutOfRangeException();
                }

                mRequestTimeout = value;
            }
        }

        public IAsyncResult BeginCreateRequest(Uri resource, IEnumerable<IHttpRequestModifier> modifiers, IPayload requestPayload, IPayload responsePayload,
            AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler) {
                return BeginRequest(resource, HttpVerb.POST, modifiers, requestPayload, responsePayload, callback, state, scheduler);
        }

        public IAsyncResult BeginReadRequest(Uri resource, IEnumerable<IHttpRequestModifier> modifiers, IPayload responsePayload, AsyncCallback callback,
            object state, IAsyncCallbackScheduler scheduler) {
                return BeginRequest(resource, HttpVerb.GET, modifiers, null, responsePayload, callback, state, scheduler);
        }

        public IAsyncResult BeginUpdateRequest(Uri resource, IEnumerable<IHttpRequestModifier> modifiers, IPayload requestPayload, IPayload responsePayload,
            AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler) {
                return BeginRequest(resource, HttpVerb.PUT, modifiers, requestPayload, responsePayload, callback, state, scheduler);
        }

        public IAsyncResult BeginDeleteRequest(Uri resource, IEnumerable<IHttpRequestModifier> modifiers, IPayload responsePayload, AsyncCallback callback,
            object state, IAsyncCallbackScheduler scheduler) {
                return BeginRequest(resource, HttpVerb.DELETE, modifiers, null, responsePayload, callback, state, scheduler);
        }

        public IAsyncResult BeginReadHeadRequest(Uri resource, IEnumerable<IHttpRequestModifier> modifiers, AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler) {
            return BeginRequest(resource, HttpVerb.HEAD, modifiers, null, null, callback, state, scheduler);
        }

        public IAsyncResult BeginReadRangeRequest(Uri resource, int start, int end, IEnumerable<IHttpRequestModifier> modifiers, IPayload responsePayload,
            AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler) {

                var newModifiers = modifiers == null ? new List<IHttpRequestModifier>() : new List<IHttpRequestModifier>(modifiers);

                newModifiers.Add(new RangeModifier(start, end));

            return BeginRequest(resource, HttpVerb.GET, newModifiers, null, responsePayload, callback, state, scheduler);
        }

        public IAsyncResult BeginRequest(Uri resource, HttpVerb verb, IEnumerable<IHttpRequestModifier> modifiers, IPayload requestPayload, IPayload responsePayload,
            AsyncCallback callback, object state, IAsyncCallbackScheduler scheduler) {

                AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>> overallAsyncResult = new AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>>(
                    new OwnerContext<HttpClient, DeferredHttpRequest>(this, null), callback, state, scheduler == null ? mScheduler : scheduler);

                try {
                    Uri realResource;

                    try {
                        if (resource == null) {
                            throw new ArgumentNullException();
                        }

                        if (BoundEndpoint != null) {
#if !WINDOWS_PHONE_BUILD
                            if (resource.IsAbsoluteUri) {
                                throw new ArgumentOutOfRangeException(string.Concat("Client is already bound to an Uri endpoint: ", BoundEndpoint, ". Uri: ", resource, " must be relative to the bound endpoint."));
                            }
#endif

                            realResource = new Uri(mBoundEndpoint, resource);
                        } else {
                            if (!resource.IsAbsoluteUri) {
                                throw new ArgumentOutOfRangeException(string.Concat("Uri: ", resource, " is not absolute."));
                            }

                            realResource = resource;
                        }

                        if(realResource.IsFile) {
                            if(verb == HttpVerb.DELETE || verb == HttpVerb.PUT) {
                                throw new ArgumentOutOfRangeException(string.Concat("Only Read(GET) and Create(POST) allowed on file resource: ", realResource));
                            }
                        }
                    } catch {
                        try {
                            if (requestPayload != null) {
                                requestPayload.Serialize(null);
                            }
                        } finally {
                            if (responsePayload != null) {
                                responsePayload.Generate(null);
                            }
                        }

                        throw;
                    }

                    DeferredHttpRequest deferredHttpRequest = new DeferredHttpRequest(realResource, verb, modifiers, requestPayload, responsePayload, mUseSignatureVerification, mRequestTimeout);
                    overallAsyncResult.Context.Context = deferredHttpRequest;

                    mRequestScheduler.Schedule(overallAsyncResult);
                } catch (Exception exception) {
                    overallAsyncResult.CompleteWithError(exception, true);
                }

                return overallAsyncResult;
        }

        public HttpResult EndRequest(IAsyncResult asyncResult) {
            var overallAsyncResult = AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>>.Verify(asyncResult, context => context.Owner == this);

            var completedSynchronously = overallAsyncResult.WaitForCompletion();

            if (completedSynchronously) {
                return overallAsyncResult.Result;
            }

            if (overallAsyncResult.Exception is ArgumentException) {
                throw overallAsyncResult.Exception;
            }

            if (overallAsyncResult.Exception is UriFormatException) {
                throw overallAsyncResult.Exception;
            }

            if (overallAsyncResult.Exception is MobileNetException) {
                throw new MobileNetException((MobileNetException)overallAsyncResult.Exception);
            } else {
                throw new MobileNetException(null, overallAsyncResult.Exception, MobileNetException.EStatus.UnknownError);
            }
        }

        public void AbortRequest(IAsyncResult asyncResult) {
            var httpRequest = AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>>.Verify(asyncResult, context => context.Owner == this).Context.Context;

            if (httpRequest != null) {
                httpRequest.Dispose();
            }
        }

        private void BeginTransmission(AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>> overallAsyncResult, AsyncCallback callback, object state) {
            overallAsyncResult.Context.Context.BeginExecute(callback, state, ThreadPoolScheduler.DefaultScheduler);
        }

        private void EndTransmission(AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>> overallAsyncResult, IAsyncResult taskAsyncResult) {
            var httpResult = overallAsyncResult.Context.Context.EndExecute(taskAsyncResult);

            overallAsyncResult.Complete(httpResult, false);
        }

        private void HandleTransmissionException(AsyncValueResult<HttpResult, OwnerContext<HttpClient, DeferredHttpRequest>> overallAsyncResult, Exception requestException) {
            try {
                overallAsyncResult.CompleteWithError(requestException, false);
            } catch (Exception) {
            }

            var faultedEventHandler = mFaultedEventHandler;

            if (faultedEventHandler != null) {
                faultedEventHandler(this, EventArgs.Empty);
            }
        }

        private void HandleCallbackException(object sender, AsyncCallbackExceptionEventArgs eventArgs) {
        }
    }
}
