/*
 * Read-only result of a DeferredHttpRequest: status code, headers and the filled response payload,
 * which is null for error statuses reported through a WebException.
 */
using System.Net;

namespace LORNEREX.Mobile.Net.Http
{
    public sealed class HttpResult
    {
        public HttpResult(HttpStatusCode statusCode, WebHeaderCollection headers, IPayload payload)
        {
            mStatusCode = statusCode;
            mHeaders = headers;
            mPayload = payload;
        }

        public HttpStatusCode StatusCode
        {
            get { return mStatusCode; }
        }

        public WebHeaderCollection Headers
        {
            get { return mHeaders; }
        }

        public IPayload Payload
        {
            get { return mPayload; }
        }

        /// <summary>
        /// True only for 2xx codes, 200 up to 299, since Ambiguous is 300; 204 passes, 304 and 404
        /// do not.
        /// </summary>
        public bool Succeeded 
        {
            get { return mStatusCode < HttpStatusCode.Ambiguous && mStatusCode >= HttpStatusCode.OK; }
        }

        private readonly HttpStatusCode mStatusCode;
        private readonly IPayload mPayload;
        private readonly WebHeaderCollection mHeaders;
    }
}
