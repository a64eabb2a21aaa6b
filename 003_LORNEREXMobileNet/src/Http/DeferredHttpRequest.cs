/*
 * Runs one HTTP request asynchronously through WebRequest's Begin/End calls and hands back an
 * HttpResult. The constructor buffers any POST or PUT body. BeginExecute moves mStatus from
 * Success, which marks a request not yet begun, to Pending. It then either uploads the body
 * (AcquiredRequestStream, TransmittedRequestPayload) or goes straight to AcquireResponse.
 * AcquiredResponse reads the body, optionally checks its RSA signature, fills the response payload
 * and completes mOverallAsyncResult, which EndExecute turns into a result or a MobileNetException.
 * Each Begin step gets a thread-pool wait that calls Dispose with Timeout when mTimeout runs out,
 * and Dispose aborts the request and releases both payloads.
 */
using System.Collections.Generic; // IEnumerable
using System.IO; // MemoryStream
using System.Net; 
using System.Net.Cache;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System;

namespace LORNEREX.Mobile.Net.Http
{
    public sealed class DeferredHttpRequest : IDisposable
    {
        public DeferredHttpRequest(Uri resource, 
                                   HttpVerb verb, 
                                   IEnumerable<IHttpRequestModifier> modifiers, 
                                   IPayload requestPayload, 
                                   IPayload responsePayload,
                                   bool useSignatureVerification,
                                   int timeout)
        {
            // Cleared only once the body has been serialized into mRequestPayloadStream; otherwise
            // the finally block destroys the request payload with Serialize(null), so GET, DELETE
            // or HEAD bodies and failed constructions do not keep its state.
            bool destroyRequestPayload = true;

            try
            {
                if (resource == null)
                    throw new ArgumentNullException();

                // A GET needs somewhere to put the body, so it must come with a response payload;
                // other verbs may pass null and then get an HttpResult whose Payload is null.
                if (verb == HttpVerb.GET && responsePayload == null)
                    throw new ArgumentNullException();

                mResource = resource;
                mVerb = verb;
                mTimeout = timeout;
                // Held in an InterlockedObject because AcquiredResponse and Dispose may race for
                // it; whichever exchanges it out first owns it and either fills or destroys it.
                mResponsePayload.Exchange(responsePayload);
                mModifiers = modifiers;
                mUseSignatureVerification = useSignatureVerification;

                if (requestPayload != null && (verb == HttpVerb.POST ||
                                               verb == HttpVerb.PUT))
                {
                    mContentType = requestPayload.ContentType;
                    mRequestPayloadStream = new MemoryStream();
                    requestPayload.Serialize(mRequestPayloadStream);
                    destroyRequestPayload = false;
                    // Rewound so the copy started in AcquiredRequestStream sends the body from its
                    // first byte.
                    mRequestPayloadStream.Seek(0, SeekOrigin.Begin);
                }
            }
            catch
            {
                // On any failure the response payload is destroyed with Generate(null) before the
                // exception continues, since no request will fill it.
                if (responsePayload != null)
                    responsePayload.Generate(null);

                throw;
            }
            finally
            {
                if (requestPayload != null && destroyRequestPayload)
                    requestPayload.Serialize(null);
            }
        }

        public HttpVerb Method 
        { 
            get { return mVerb; } 
        }

        //
        // Timeout
        //
        // Time, in milliseconds, to wait for the operation to complete.
        //
        public int Timeout
        {
            get { return mTimeout; }
        }

        public TimeSpan Duration
        { 
            get 
            { 
                var overallAsyncResult = mOverallAsyncResult;

                return (overallAsyncResult == null) ? TimeSpan.Zero : overallAsyncResult.Duration; 
            } 
        }

        public IAsyncResult BeginExecute(
                         AsyncCallback callback,
                         object state,
                         IAsyncCallbackScheduler scheduler)
        {
            // Only the first call moves Success to Pending; a request disposed before starting
            // throws RequestCanceled, and any other state, including an already started request,
            // throws with Pending.
            if (!mStatus.TryTransition(MobileNetException.EStatus.Pending, 
                                       MobileNetException.EStatus.Success))
                {
                    var currentState = mStatus.State;

                    if (currentState == MobileNetException.EStatus.RequestCanceled)
                        throw new MobileNetException(null, null, MobileNetException.EStatus.RequestCanceled);
                    else
                        throw new MobileNetException(null, null, MobileNetException.EStatus.Pending);
                }

            mRequest = WebRequest.Create(mResource);

            var httpWebRequest = mRequest as System.Net.HttpWebRequest;

            mRequest.Timeout = mTimeout;
            mRequest.Method = mVerb.ToString();

            if (httpWebRequest != null)
            {
                httpWebRequest.KeepAlive = false;

                // Modifiers run after Timeout, Method and KeepAlive are set, so their changes to
                // those win; they are skipped when WebRequest.Create returns something other than
                // an HttpWebRequest.
                if (mModifiers != null)
                {
                    foreach (var modifier in mModifiers)
                        modifier.ModifyHttpRequest(httpWebRequest);
                }
            }

            // Created before any Begin call because every callback and Dispose complete this
            // object; until then Duration reports zero.
            mOverallAsyncResult = new AsyncValueResult<HttpResult, 
                                                       DeferredHttpRequest>(this, 
                                                                            callback, 
                                                                            state, 
                                                                            scheduler);

            if (mRequestPayloadStream != null)
            {
                mRequest.ContentType = mContentType;
                // This wait covers only obtaining the request stream; AcquireResponse registers a
                // second one in mResponseTimeout, each lasting mTimeout milliseconds.
                EnregisterTimeout(mRequestStreamTimeout, 
                                  mRequest.BeginGetRequestStream(AcquiredRequestStream, 
                                                                 null));
            }
            else
            {
                AcquireResponse();
            }

            return mOverallAsyncResult;
        }

        public HttpResult EndExecute(IAsyncResult asyncResult)
        {
            var overallAsyncResult = AsyncValueResult<HttpResult, 
                                                       DeferredHttpRequest>.Verify(asyncResult, 
                                                                                   context => context == this);

            // A true return is followed by reading Result and a false one by reading Exception. A
            // null Result comes from Dispose completing with null, so the thrown status is the one
            // Dispose stored, for example Timeout; Pending maps to UnknownError.
            if (overallAsyncResult.WaitForCompletion())
            {
                var result = overallAsyncResult.Result;

                if (result != null)
                    return result;

                var status = mStatus.State;

                if (status == MobileNetException.EStatus.Pending)
                    status = MobileNetException.EStatus.UnknownError;

                throw new MobileNetException(null, overallAsyncResult.Exception, status);
            }

            var webException = overallAsyncResult.Exception as WebException;

            if (webException != null)
            {
                // WebExceptionStatus is cast by its numeric value, so it only becomes a meaningful
                // EStatus where the two enums share values.
                throw new MobileNetException(webException.Message, 
                                             webException, 
                                             (MobileNetException.EStatus)webException.Status);
            }
            else
            {
                throw new MobileNetException(null, 
                                             overallAsyncResult.Exception, 
                                             MobileNetException.EStatus.UnknownError);
            }
        }

        // Returns true if the request is still pending; otherwise aborts the request
        // and returns false.
        private bool VerifyTransmittingState()
        {
            if (mStatus.State == MobileNetException.EStatus.Pending)
            {
                return true;
            }
            else
            {
                mRequest.Abort();
                return false;
            }
        }

        private void AcquiredRequestStream(IAsyncResult asyncResult)
        {
            Stream requestStream = null;

            try
            {
                requestStream = mRequest.EndGetRequestStream(asyncResult);

                if (VerifyTransmittingState())
                {
                    // The request stream is passed as the copy's state so
                    // TransmittedRequestPayload can dispose it when the copy ends.
                    mRequestPayloadStream.BeginCopyTo(requestStream,
                                                      TransmittedRequestPayload,
                                                      requestStream,
                                                      ThreadPoolScheduler.DefaultScheduler);
                }
            }
            catch (Exception exception)
            {
                mOverallAsyncResult.CompleteWithError(exception, 
                                                      synchronous: false);

                if (requestStream != null)
                    requestStream.Dispose();
            }
        }

        private void TransmittedRequestPayload(IAsyncResult asyncResult)
        {
            try
            {
                // Disposing the request stream taken from AsyncState ends the upload before the
                // response is asked for.
                using (asyncResult.AsyncState as Stream)
                    mRequestPayloadStream.EndCopyTo(asyncResult);

                // Checked again because Dispose may have run during the copy; then the request is
                // aborted instead of awaiting a response.
                if (VerifyTransmittingState())
                    AcquireResponse();
            }
            catch (Exception exception)
            {
                mOverallAsyncResult.CompleteWithError(exception,
                                                      synchronous: false);
            }
        }

        private void AcquireResponse()
        {
            EnregisterTimeout(mResponseTimeout, 
                              mRequest.BeginGetResponse(AcquiredResponse, 
                                                        null));
        }

        private void AcquiredResponse(IAsyncResult asyncResult)
        {
            try
            {
                WebResponse response;

                try 
                {
                    response = mRequest.EndGetResponse(asyncResult);
                }
                catch (WebException exception)
                {
                    // A WebException carrying an HTTP response, for example a 404 or 500, still
                    // completes with an HttpResult holding its status code and headers but no
                    // payload; the response payload stays in mResponsePayload for Dispose to
                    // destroy. Other WebExceptions rethrow to the outer catch.
                    var httpResponse = exception.Response as HttpWebResponse;

                    if (httpResponse == null)
                        throw;

                    using (httpResponse)
                    {
                        mOverallAsyncResult.Complete(new HttpResult(httpResponse.StatusCode,
                                                                    httpResponse.Headers,
                                                                    null),
                                                     synchronous: false);
                    }

                    return;
                }

                using (response)
                {
                    if (VerifyTransmittingState())
                    {
                        Stream src = null;

                        try
                        {
                            var httpResponse = response as System.Net.HttpWebResponse;
                            // ContentLength is -1 when the server gives no length or the response
                            // is not HTTP, which turns off both byte-count checks below.
                            var contentLength = (httpResponse == null) ? -1 : httpResponse.ContentLength;

							// With verification the whole body is buffered in memory first,
							// because the signature is checked over all of it before the payload
							// sees any byte; the buffer is rewound once for VerifySignature and
							// again for the payload.
							if (mUseSignatureVerification && httpResponse != null) {
								src = new MemoryStream();

								using (var srcProxy = new StreamProxy(response.GetResponseStream())) {
									srcProxy.CopyTo(src);

		                            // Example: a ContentLength of 1024 with only 900 bytes read
		                            // means the connection closed early, reported as
		                            // ConnectionClosed.
		                            if (contentLength >= 0 && srcProxy.BytesRead != contentLength)
		                                throw new MobileNetException(null, null, MobileNetException.EStatus.ConnectionClosed);
								}

								src.Seek(0L, SeekOrigin.Begin);

								if (!VerifySignature(httpResponse, src))
									throw new MobileNetException(null, null, MobileNetException.EStatus.SignatureVerificationFailure);

								src.Seek(0L, SeekOrigin.Begin);
							} else // !mUseSignatureVerification || httpResponse == null
								src = response.GetResponseStream();

                            // Taking the payload out with null makes this path its owner, so
                            // Dispose will not also destroy it.
                            var payload = mResponsePayload.Exchange(null);

                            if (payload != null)
                            {
                                var proxy = new StreamProxy(src);

                                payload.Generate(proxy);

                                if (contentLength >= 0 && proxy.BytesRead != contentLength)
                                    throw new MobileNetException(null, null, MobileNetException.EStatus.ConnectionClosed);
                            }

                            HttpResult result;

                            // A non-HTTP response has no status code and is reported as OK.
                            if (httpResponse == null)
                                result = new HttpResult(System.Net.HttpStatusCode.OK, response.Headers, payload);
                            else
                                result = new HttpResult(httpResponse.StatusCode, httpResponse.Headers, payload);

                            mOverallAsyncResult.Complete(result,
                                                         synchronous: false);
                        }
                        finally
                        {
                            // Disposes either the memory buffer or the live response stream.
                            if (src != null)
                                src.Dispose();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                mOverallAsyncResult.CompleteWithError(exception,
                                                      synchronous: false);
            }
        }

        /// <summary>
        /// Base64 text that VerifySignature decodes as UTF-8 and loads with
        /// RSACryptoServiceProvider.FromXmlString as the RSA key.
        /// </summary>
        private static readonly string pkB64 = "PFJTQUtleVZhbHVlPjxNb2R1bHVzPjVicUoyMFdiRlh0VDV4MEpiVW5FM0Z3eVkwQmdlVlBuYjFpMHZTWWlDTGxmb3NqbjBYRFpHOStOVkxLdUtLNGZLQ01aMmt3VDJxMVduck1UZHVEMUl3PT08L01vZHVsdXM+PEV4cG9uZW50PkFRQUI8L0V4cG9uZW50PjwvUlNBS2V5VmFsdWU+";

		private bool VerifySignature(HttpWebResponse response, Stream readContentStream)
		{
			// A missing or empty X-Signature header fails verification, so a request asking for
			// signature checks rejects unsigned responses.
			string signature = response.GetResponseHeader("X-Signature");

			if (signature == null || signature.Length == 0)
				return false;

			byte [] decoded_signature = Convert.FromBase64String(signature);

			// The stream is the in-memory copy rewound to zero by AcquiredResponse, so its Length
			// is the body size.
			byte [] content = new byte[readContentStream.Length];

			readContentStream.Read(content, 0, content.Length);

			SHA256Managed sha = new SHA256Managed();
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

			rsa.FromXmlString(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(pkB64)));

			// Checks the decoded signature against the SHA-256 hash of the body bytes using the
			// loaded RSA key.
			return rsa.VerifyData(content, sha, decoded_signature);						
		}

        public void Dispose()
        {
            Dispose(MobileNetException.EStatus.RequestCanceled);
        }

        private void Dispose(MobileNetException.EStatus status)
        {
            // Pending to the given status covers a running request; Success to status covers one
            // never started. Only one transition can succeed, so cleanup runs once; a later
            // Dispose or timeout finds neither state and does nothing.
            var wasPending = mStatus.TryTransition(status, MobileNetException.EStatus.Pending);

            if (wasPending ||
                mStatus.TryTransition(status, MobileNetException.EStatus.Success))
            {
                if (wasPending)
                {
                    var overallAsyncResult = mOverallAsyncResult;

                    if (overallAsyncResult != null)
                    {
                        try
                        {
                            // Completing with null makes EndExecute throw the status set above,
                            // such as RequestCanceled or Timeout; an InvalidOperationException
                            // from Complete is ignored so the abort and cleanup still run.
                            overallAsyncResult.Complete(null, 
                                                        synchronous: false);
                        }
                        catch (InvalidOperationException) 
                        {}

                        var request = mRequest;

                        // Abort stops whichever Begin call is still outstanding.
                        if (request != null)
                            request.Abort();
                    }
                }

                // Both timeout slots are cleared, including one registered while the request
                // stream was awaited.
                DeregisterTimeout(mRequestStreamTimeout);
                DeregisterTimeout(mResponseTimeout);

                var responsePayload = mResponsePayload.Exchange(null);

                if (responsePayload != null)
                    responsePayload.Generate(null);

                var requestPayloadStream = mRequestPayloadStream;

                if (requestPayloadStream != null)
                    requestPayloadStream.Dispose();
            }
        }

        private void TimedOutOrSignaled(object state, bool timedOut)
        {
            // Fires when mTimeout milliseconds pass before the Begin call's wait handle signals; a
            // signal alone only drops the registration.
            if (timedOut)
                Dispose(MobileNetException.EStatus.Timeout);

            DeregisterTimeout((InterlockedObject<RegisteredWaitHandle>)state);
        }

        private void EnregisterTimeout(InterlockedObject<RegisteredWaitHandle> timeout, 
                                       IAsyncResult asyncResult)
        {
            var token = ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle,
                                                               TimedOutOrSignaled,
                                                               timeout,
                                                               mTimeout,
                                                               executeOnlyOnce: true);

            // The handle is stored only into an empty slot. If Dispose ran while it was being
            // registered, its DeregisterTimeout found nothing, so the status check unregisters
            // this one; if the slot was occupied, the new handle is dropped.
            var originalToken = timeout.CompareExchange(token, null);

            if (originalToken == null)
            {
                if (mStatus.State != MobileNetException.EStatus.Pending)
                    DeregisterTimeout(timeout);
            }
            else
            {
                token.Unregister(null);
            }
        }

        private static void DeregisterTimeout(InterlockedObject<RegisteredWaitHandle> timeout)
        {
            // Exchange with null lets only one of the callers get and unregister the handle.
            var token = timeout.Exchange(null);

            if (token != null)
                token.Unregister(null);
        }

        private readonly Uri mResource;
        private readonly HttpVerb mVerb;
        private readonly string mContentType;
        private readonly IEnumerable<IHttpRequestModifier> mModifiers;
        private readonly int mTimeout;
        /// <summary>
        /// Created in BeginExecute, so it is null before the first call; Dispose checks it for that
        /// reason.
        /// </summary>
        private WebRequest mRequest;
        private readonly MemoryStream mRequestPayloadStream;
        private readonly InterlockedObject<IPayload> mResponsePayload = new InterlockedObject<IPayload>(null);
        private readonly InterlockedObject<RegisteredWaitHandle> mRequestStreamTimeout = new InterlockedObject<RegisteredWaitHandle>(null);
        private readonly InterlockedObject<RegisteredWaitHandle> mResponseTimeout = new InterlockedObject<RegisteredWaitHandle>(null);
        /// <summary>
        /// Starts at Success, meaning not begun; BeginExecute sets Pending and Dispose sets
        /// RequestCanceled or Timeout.
        /// </summary>
        private readonly EnumSentinel<MobileNetException.EStatus> mStatus = new EnumSentinel<MobileNetException.EStatus>(MobileNetException.EStatus.Success);
        private AsyncValueResult<HttpResult, DeferredHttpRequest> mOverallAsyncResult;
        private bool mUseSignatureVerification;
    }
}
