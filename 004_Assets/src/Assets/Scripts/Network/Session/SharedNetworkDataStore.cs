using System;

using AcierProtocol;

using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.State;

using LORNEREX.Mobile.Net;
using LORNEREX.Mobile.Net.Http;

using UnityEngine;

namespace Assets.Scripts.Network.Session
{
    /// <summary>
    /// Talks to one server address: each call is one Request envelope POSTed as protobuf, the session token
    /// in its body, and one Response read back. Replies are handed to the callers' callbacks through
    /// m_dispatcher, which Update() runs on the caller's thread (the game calls it every frame).
    /// </summary>
    public class SharedNetworkDataStore
    {
        public static bool s_LogNetworkResults = false;

        protected readonly EnumSentinel<ESessionState> m_Sentinel = new EnumSentinel<ESessionState>(ESessionState.SessionStateCreated);
        protected readonly Uri m_ServerPath;
        protected readonly IAsyncCallbackScheduler m_dispatcher;
        protected string m_token;
        protected long m_clientStaticsVersion = -1;

        private readonly HttpClient m_client;

        /// <summary>
        /// _dispatchOnUpdate: replies reach the callbacks only from Update(); else at once, on the network's threads.
        /// The HTTP client is built as the other clients of the code build theirs, without the response
        /// signature check (the game's servers are not here to sign).
        /// </summary>
        public SharedNetworkDataStore(string _serverAddress, bool _dispatchOnUpdate)
        {
            m_ServerPath = new Uri(_serverAddress);
            m_dispatcher = _dispatchOnUpdate ? (IAsyncCallbackScheduler)new AsyncCallbackDispatcher() : ThreadPoolScheduler.DefaultScheduler;
            m_client = new HttpClient(null, m_dispatcher);
        }

        public IAsyncCallbackScheduler Dispatcher { get { return m_dispatcher; } }
        public string SessionToken { get { return m_token; } }
        public string RequestToken { get; private set; }
        public string UserProfileHash { get; set; }
        public bool VersionChecked { get; private set; }

        public void Update()
        {
            AsyncCallbackDispatcher dispatcher = m_dispatcher as AsyncCallbackDispatcher;
            if (dispatcher != null)
            {
                dispatcher.Dispatch();
            }
        }

        public void UpdateStaticsVersion(long _version)
        {
            m_clientStaticsVersion = _version;
        }

        /// <summary>
        /// A new envelope carrying the session's header fields.
        /// </summary>
        public Request CreateRequest()
        {
            Request request = new Request();
            request.sessionToken = m_token;
            request.userProfileHash = UserProfileHash;
            request.requestToken = RequestToken;
            if (m_clientStaticsVersion >= 0)
            {
                request.staticsVersion = m_clientStaticsVersion;
            }
            return request;
        }

        /// <summary>
        /// Asks whether the server speaks this client's protocol; VersionChecked turns true when it does.
        /// </summary>
        public void CheckVersion(AsyncCallback _callback)
        {
            Request request = CreateRequest();
            request.checkVersionRequest = new CheckVersionRequest();
            request.checkVersionRequest.protocolVersion = AcierProtocolConstants.protocolVersion;
            SendGenericRequest<CheckVersionResponse>(request, (response) =>
            {
                VersionChecked = response.checkVersionResponse != null && !response.checkVersionResponse.needClientUpdate;
                return response.checkVersionResponse;
            }, _callback, m_dispatcher);
        }

        /// <summary>
        /// Sends the request; the result holds what _select takes from the reply, or the AcierErrorException the
        /// call ended with. _callback runs through _scheduler once the result is complete.
        /// </summary>
        public IAsyncDataResult<T> SendGenericRequest<T>(Request _request, Func<Response, T> _select, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            AsyncDataResult<T> result = new AsyncDataResult<T>();
            result.AddScheduledCallback(new ScheduledCallback(_callback, _scheduler));
            try
            {
                BeginCreate(m_ServerPath, null, new AcierPayload(_request), new AcierPayload(), (asyncResult) =>
                {
                    Response response = null;
                    try
                    {
                        response = CheckError(((AcierPayload)GetHttpResult(asyncResult).Payload).response);
                        result.Complete(response, _select(response), null, asyncResult.CompletedSynchronously);
                    }
                    catch (Exception e)
                    {
                        result.Complete(response, default(T), e, asyncResult.CompletedSynchronously);
                    }
                }, result, m_dispatcher);
            }
            catch (Exception e)
            {
                result.Complete(null, default(T), e, true);
            }
            return result;
        }

        protected IAsyncResult BeginCreate(Uri _resource, System.Collections.Generic.IEnumerable<IHttpRequestModifier> _modifiers, IPayload _requestPayload, IPayload _responsePayload, AsyncCallback _callback, object _state, IAsyncCallbackScheduler _scheduler)
        {
            return m_client.BeginCreateRequest(_resource, _modifiers, _requestPayload, _responsePayload, _callback, _state, _scheduler);
        }

        /// <summary>
        /// The HTTP result of a call. A call that did not get through, or got no reply body, throws an
        /// AcierErrorException (category WebStatusException): the network error when the connection may be
        /// at fault, else the transport's status.
        /// </summary>
        protected HttpResult GetHttpResult(IAsyncResult _asyncResult)
        {
            HttpResult result;
            try
            {
                result = m_client.EndRequest(_asyncResult);
            }
            catch (MobileNetException e)
            {
                ErrorCode code;
                if (e.PotentialConnectionIssue)
                {
                    code = ErrorCode.WESConnectFailure;
                }
                else if (!Enum.TryParse("WES" + e.Status, out code))
                {
                    code = ErrorCode.WESUnknownError;
                }
                throw new AcierErrorException(new Error.Error(code, ErrorCategory.WebStatusException), e);
            }
            if (!result.Succeeded || result.Payload == null || ((AcierPayload)result.Payload).response == null)
            {
                throw new AcierErrorException(new Error.Error(ErrorCode.WESProtocolError, ErrorCategory.WebStatusException), new Exception("HTTP " + (int)result.StatusCode));
            }
            return result;
        }

        /// <summary>
        /// Keeps the reply's header fields (the server time and the events go to the state's managers, which rebuild the
        /// events on their next update); a reply carrying an error becomes an AcierErrorException.
        /// </summary>
        protected Response CheckError(Response _response)
        {
            if (s_LogNetworkResults)
            {
                Debug.Log("Network result: " + (_response.error != null ? _response.error.category + "/" + _response.error.code : "ok"));
            }
            if (_response.error != null)
            {
                throw new AcierErrorException(new Error.Error(_response.error.code, _response.error.category));
            }
            if (_response.requestToken != null)
            {
                RequestToken = _response.requestToken;
            }
            if (_response.userProfileHash != null)
            {
                UserProfileHash = _response.userProfileHash;
            }
            if (_response.serverTime != 0)
            {
                StateManager.Instance.ServerTimeManager.Time = _response.serverTime;
            }
            if (_response.events != null)
            {
                StateManager.Instance.TemplateManager.Events = _response.events;
                StateManager.Instance.EventManager.OnUpdateEvents();
            }
            return _response;
        }
    }
}
