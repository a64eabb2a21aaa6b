/*
 * Acts as the client side of a request/response protocol. Most public commands call the inherited
 * CreateRequest to get a Request envelope, fill one typed sub-request, and pass it to
 * SendGenericRequest. A lambda then picks the matching sub-response out of the returned Response.
 * Login works differently: FirstLogin loads credentials from the keychain or generates new ones,
 * and Register or Authenticate posts through BeginCreate; their handlers store the session token,
 * merge the profile and move the session sentinel on. On Android, store requests get an
 * incrementing id and wait in a locked dictionary until OnNativeShopMessage routes the native JSON
 * reply back. Native messages tagged -1 carry unsolicited purchase and restore events, which are
 * forwarded for receipt verification.
 */
using System;
using System.Collections.Generic;

using AcierProtocol;

using Assets.Scripts.Native;
using Assets.Scripts.Network.Error;
using Assets.Scripts.Network.Model;
using Assets.Scripts.Network.Session;
using Assets.Scripts.Network.Shop;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.State;

using LORNEREX.Mobile.Net;
using LORNEREX.Mobile.Net.Http;

using InControl;

using MiniJSON;

using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Combines the inherited transport and session plumbing with three roles: the game's network
    /// data store, the store-purchase data store, and the receiver of raw native shop messages. All
    /// store-purchase members depend on m_ShopBase, which only the constructor sets.
    /// </summary>
    public class NetworkDataStore : SharedNetworkDataStore, INetworkDataStore, IShopDataStore, INativeShopMessageHandler
    {
        /// <summary>
        /// Static directory for network cache data, built once from the saved-data path with a
        /// trailing slash so file names can be appended directly.
        /// </summary>
        public static readonly string s_NetworkCacheDir = Main.LoadSavedDataPath() + "/network/";
        /// <summary>
        /// Only used to build the version-mismatch text, in the case where the server does not
        /// report a newer protocol than the client.
        /// </summary>
        const string SERVER_ADDR_PROTOBUF =

            "http://203.0.113.76:8330/rest-1.0-SNAPSHOT-ha-group-trunk/acier/v1/api";
            
        /// <summary>
        /// Keychain key name kept next to the credentials key.
        /// </summary>
        private static readonly string m_SessionKeyName = "session.token";
        /// <summary>
        /// Keychain key under which the credentials are stored as a small JSON string with "u" and
        /// "p" entries. OnCredentials writes it, LoadCredentials reads it and AbandonUserProfile
        /// deletes it.
        /// </summary>
        private static readonly string m_CredentialsKeyName = "credentials";

        /// <summary>
        /// Value of the native "status" field that counts as success. Any other value sends the
        /// result handlers into the error-code mapping.
        /// </summary>
        private const int c_shopResultSuccessful = 1;
        /// <summary>
        /// Native "current-state" value for a completed purchase. OnNativeShopMessage forwards its
        /// receipt only when status is also successful.
        /// </summary>
        private const int c_shopStatePurchase = 4;
        /// <summary>
        /// Native "current-state" value for a restored transaction. It is handled exactly like a
        /// purchase, so its receipt is sent for verification too.
        /// </summary>
        private const int c_shopStateRestore = 5;
        /// <summary>
        /// Native "current-state" value answering a restore request. It only raises
        /// RestoreShopResponseCallback and carries no receipt to send.
        /// </summary>
        private const int c_shopRestoreResponse = 6;

        /// <summary>
        /// Sent as firstAuth in every authentication request. It starts true and becomes false
        /// after the first registration or authentication that returns a session token, so only the
        /// first login of this instance reports true.
        /// </summary>
        private bool m_FirstAuth = true;
        /// <summary>
        /// Credentials of the current account, set by FirstLogin. Authenticate and ReAuthenticate
        /// read it, and OnCredentials persists it, so FirstLogin must run before either of those.
        /// </summary>
        private Credentials m_credentials;
        /// <summary>
        /// Set only when the constructor is asked to check the version. Otherwise it stays null and
        /// CheckVersionResultNeedUpdate skips the callback.
        /// </summary>
        private readonly Action<Exception> m_versionCheckErrorCallback;
        
        /// <summary>
        /// Shop portal id that GetStatics sends to the server. The constructor assigns it once.
        /// </summary>
        private EShopPortal m_ShopPortal;
        /// <summary>
        /// Pending native shop requests keyed by request id. Every access is inside lock(queue),
        /// because native replies may arrive on a different path than the one that added the entry.
        /// Entries are removed once the reply arrives.
        /// </summary>
        private Dictionary<int,IAsyncDataResult<string>> queue = new Dictionary<int,IAsyncDataResult<string>>();
        /// <summary>
        /// Tracking report attached to the login request in flight. It is cleared from the
        /// TrackingManager only after the server accepts the login, so events from a failed attempt
        /// stay pending for the next one.
        /// </summary>
        private ProtobufReport m_pendingReport;
        /// <summary>
        /// Native store bridge. It is created only on Android; elsewhere it is null, which turns
        /// every shop wrapper below into a no-op or a platform-not-supported path.
        /// </summary>
        private IShop m_ShopBase;

        /// <summary>
        /// Raised with true or false when the native side answers a restore request, true only when
        /// its status equals c_shopResultSuccessful.
        /// </summary>
        public event Action<bool> RestoreShopResponseCallback;
        /// <summary>
        /// Counter for native shop request ids, advanced with Interlocked.Increment. The first id
        /// handed out is 1, which keeps ids apart from the -1 token used by unsolicited native
        /// messages.
        /// </summary>
        private int requestTxId;

        /// <summary>
        /// The server address is handed to the base class. When _checkVersion is true, the version
        /// check starts right away and its result goes to OnCheckVersion.
        /// </summary>
        public NetworkDataStore(string _serverAddress, bool _checkVersion = false, Action<Exception> _versionCheckErrorCallback = null) : base(_serverAddress, true)
        {
            // The portal chosen here is what GetStatics reports to the server for every statics
            // request.
            this.m_ShopPortal = EShopPortal.EShopPortalAppBazaar;

            // Only Android gets a native shop. On any other platform m_ShopBase stays null and the
            // fallbacks in GetProductPricings and BuyProduct apply.
            if (Application.platform == RuntimePlatform.Android)
            {
                m_ShopBase = new ShopAndroid();
            }

            // The error callback is stored only together with the check, so without a check no
            // version failure can be reported through it.
            if (_checkVersion)
            {
                m_versionCheckErrorCallback = _versionCheckErrorCallback;

                CheckVersion(OnCheckVersion);
            }
        }

        /// <summary>
        /// Reports the inherited sentinel's current session state, which the login handlers in this
        /// class advance.
        /// </summary>
        public ESessionState State()
        {
            return m_Sentinel.State;
        }

        /// <summary>
        /// Call Action
        /// </summary>
        private void OnCheckVersion(IAsyncResult _result)
        {
            // Delegates straight to the shared checker, so the constructor path and ReAuthenticate
            // judge the version response the same way.
            CheckVersionResultNeedUpdate(_result);
        }


        /// <summary>
        /// Reads the version response and, when the server says the client needs an update, shows
        /// an alert and throws a version-mismatch error. Any exception, including a failed cast or
        /// a failed Result() call, first goes to m_versionCheckErrorCallback if one was given and
        /// is then rethrown to the caller.
        /// </summary>
        private void CheckVersionResultNeedUpdate(IAsyncResult _result)
        {
            try
            {
                // The asynchronous result must be an IAsyncDataResult of CheckVersionResponse. Any
                // other type throws here and ends up in the catch block like a mismatch would.
                IAsyncDataResult<CheckVersionResponse> response = (IAsyncDataResult<CheckVersionResponse>) _result;

                CheckVersionResponse checkVersionResponse = response.Result();

                // When no update is needed, the method returns silently and the caller goes on,
                // for example to authenticate in ReAuthenticate.
                if (checkVersionResponse.needClientUpdate)
                {

                    string updateInfo;
                    // Chooses the advice text. For example, with server version 12 against client
                    // protocol 10 the client is told to update; with server 10 against client 12,
                    // or equal versions, the text points at the server instead.
                    if (checkVersionResponse.serverVersion > AcierProtocolConstants.protocolVersion)
                    {
                        updateInfo = "Please update your client to the most recent version!";
                    }
                    else
                    {
                        updateInfo = "Please ask the backend developers to update the server pointing to " + SERVER_ADDR_PROTOBUF + "!";
                    }

                    string errorMessage = "Server-Version: "
                                          + checkVersionResponse.serverVersion
                                          + "\nClient-Version: "
                                          + AcierProtocolConstants.protocolVersion
                                          + "\n"
                                          + updateInfo;

                    // The alert is shown before the exception is thrown, so the player sees the
                    // mismatch even if the caller swallows the error.
                    BBAlertViewMgr.ShowAlertView("Network Protocol Version mismatch!", errorMessage, true);

                    // The mismatch is raised as an AcierErrorException with
                    // NetworkProtocolVersionMismatch in the startup-error category, with the full
                    // version text as the inner exception.
                    throw new AcierErrorException(new Error.Error(ErrorCode.NetworkProtocolVersionMismatch, ErrorCategory.AcierStartupErrors), new Exception(errorMessage));
                }
            }
            catch (Exception e)
            {
                // The optional callback lets the constructor's owner learn about a failed version
                // check. It runs before the rethrow.
                if (m_versionCheckErrorCallback != null)
                {
                    m_versionCheckErrorCallback(e);
                }
                // The rethrow keeps the original stack. In ReAuthenticate it is caught again and
                // turned into a failed completion of the version response.
                throw;
            }
        }

        /// <summary>
        /// Queries the facebook status.
        /// </summary>
        /// <returns>The facebook status.</returns>
        /// <param name="_accessToken">Access token.</param>
        /// <param name="_socialNetwork">Social network.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<FBStatusResponse> QueryFBStatus(string _accessToken, ESocialNetwork _socialNetwork, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Fills the status query with the access token and social network. The selector
            // returns only the fbStatusResponse part of the reply envelope.
            request.fbStatusRequest = new FBStatusRequest();
            request.fbStatusRequest.accessToken = _accessToken;
            request.fbStatusRequest.socialNetwork = _socialNetwork;

            // send
            return this.SendGenericRequest<FBStatusResponse>(request,
                (response) =>
                {
                    return response.fbStatusResponse;
                },
                _callback,
                _scheduler);
        }


        /// <summary>
        /// Queries the fb status by identifier.
        /// </summary>
        /// <returns>The fb status by identifier.</returns>
        /// <param name="_facebookId">Facebook identifier.</param>
        /// <param name="_socialNetwork">Social network.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<FBStatusByIdResponse> QueryFBStatusById(string _facebookId, ESocialNetwork _socialNetwork, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // The request field is named fbStatusByIsRequest while the reply is read from
            // fbStatusByIdResponse. Both names must match the protocol classes as they stand.
            request.fbStatusByIsRequest = new FBStatusByIdRequest();
            request.fbStatusByIsRequest.facebookId = _facebookId;
            request.fbStatusByIsRequest.socialNetwork = _socialNetwork;

            // send
            return this.SendGenericRequest<FBStatusByIdResponse>(request,
                (response) =>
                {
                    return response.fbStatusByIdResponse;
                },
                _callback,
                _scheduler);
        }

        /// <summary>
        /// Sends the app receipt without forwarding any callback or scheduler, so callers can only
        /// observe completion through the returned result.
        /// </summary>
        public IAsyncDataResult<VerifyAppResponse> VerifyApp(string _appReceipt, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            request.verifyAppRequest = new VerifyAppRequest
            {
                appReceipt = _appReceipt
            };

            // send
            return this.SendGenericRequest<VerifyAppResponse>(request,
                (response) =>
                {
                    return response.verifyAppResponse;
                }
            );
        }

        /// <summary>
        /// Sends a cheat command of the given type for an optional assassin. The assassin id
        /// defaults to an empty string, not null.
        /// </summary>
        public IAsyncDataResult<CheatResponse> UserProfileCheat(CheatRequest.CheatType _cheatType, string _assassinId = "", CheatParameters _params = null)
        {
            Request request = CreateRequest();
            request.cheatRequest = new CheatRequest();
            request.cheatRequest.type = _cheatType;
            // With no parameter object, the two numeric parameters default to 0 and the three
            // reference parameters to null. For example, UserProfileCheat(type) sends param1 = 0,
            // param2 = 0 and param3–param5 = null.
            request.cheatRequest.param1 = _params != null ? _params.Param1 : 0;
            request.cheatRequest.param2 = _params != null ? _params.Param2 : 0;
            request.cheatRequest.param3 = _params != null ? _params.Param3 : null;
            request.cheatRequest.param4 = _params != null ? _params.Param4 : null;
            request.cheatRequest.param5 = _params != null ? _params.Param5 : null;
            request.cheatRequest.assassinId = _assassinId;

            return this.SendGenericRequest<CheatResponse>(request,
                (response) =>
                {
                    return response.cheatResponse;
                }
            );
        }

        /// <summary>
        /// Reuses the cheat request with CHEAT_TYPE_GET_MISSION_BY_NAME. The mission name goes in
        /// param3 and the elite flag is encoded as 1 or 0 in param1; the reply is read as a
        /// cheatResponse.
        /// </summary>
        public IAsyncDataResult<CheatResponse> GetMissionByName(string _name, bool _isElite)
        {
            // request
            Request request = CreateRequest();
            request.cheatRequest = new CheatRequest
            {
                type = CheatRequest.CheatType.CHEAT_TYPE_GET_MISSION_BY_NAME,
                param3 = _name,
                param1 = _isElite ? 1 : 0
            };

            // send
            return this.SendGenericRequest<CheatResponse>(request,
                (response) =>
                {
                    return response.cheatResponse;
                }
            );
        }

        /// <summary>
        /// Sends a roll code and whether the rolled loot should actually be granted, then returns
        /// the simulateLootRollResponse part of the reply.
        /// </summary>
        public IAsyncDataResult<SimulateLootRollResponse> SimulateLootRoll(string _rollCode, bool _giveLoot, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            var request = CreateRequest();

            request.simulateLootRollRequest = new SimulateLootRollRequest();
            request.simulateLootRollRequest.rollCode = _rollCode;
            request.simulateLootRollRequest.giveLoot = _giveLoot;

            // send
            return this.SendGenericRequest<SimulateLootRollResponse>(request,
                (response) =>
                {
                    return response.simulateLootRollResponse;
                },
                _callback,
                _scheduler);
        }


        /// <summary>
        /// Deletes the stored credentials and returns the keychain call's result. A later
        /// FirstLogin on a fresh instance then finds no credentials and registers a new account.
        /// </summary>
        public bool AbandonUserProfile()
        {
            return NativeTools.DeleteStringFromKeyChain(m_CredentialsKeyName);
        }

        /// <summary>
        /// Sell an item
        /// </summary>
        /// <returns>Async data result of the request reponse.</returns>
        /// <param name="_itemId">Item identifier.</param>
        public IAsyncDataResult<SellItemResponse> SellItem(string _itemId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Sends the id of the item to sell and returns the sellItemResponse part of the reply.
            Request request = CreateRequest();
            request.sellItemRequest = new SellItemRequest();
            request.sellItemRequest.itemId = _itemId;

            return this.SendGenericRequest<SellItemResponse>(request,
                (response) =>
                {
                    return response.sellItemResponse;
                },
                _callback,
                _scheduler);
        }

        #region private methods

        /// <summary>
        /// Returns the stored credentials, or null when the keychain has nothing or either field is
        /// empty. A null result makes FirstLogin register a brand-new account.
        /// </summary>
        private Credentials LoadCredentials()
        {
            string partnerCredentials = NativeTools.GetStringFromKeyChain(m_CredentialsKeyName);

            // A null keychain string means nothing was ever persisted, or it was deleted by
            // AbandonUserProfile.
            if (partnerCredentials != null)
            {
                Credentials credentials = new Credentials();
                credentials.ReadExternal(partnerCredentials);

                // Half-filled credentials count as missing. For example, a stored username with an
                // empty password makes the method return null.
                if (!string.IsNullOrEmpty(credentials.Username) && !string.IsNullOrEmpty(credentials.Password))
                {
                    return credentials;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates fresh credentials without asking the server. The password comes from a
        /// cryptographic random generator and the username from a new GUID.
        /// </summary>
        private Credentials GenereateCredentials()
        {
            Credentials credentials = new Credentials();

            // 256 random bytes become a 344-character Base64 password (86 groups of 4 characters,
            // the last one padded).
            byte[] randomBytes = new byte[256];
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            rng.GetBytes(randomBytes);
            credentials.Password = Convert.ToBase64String(randomBytes);

            // The GUID string is only a first username. OnRegistration overwrites it with the
            // identity the server returns.
            credentials.Username = Guid.NewGuid().ToString();

            return credentials;
        }


        /// <summary>
        /// Starts the first login once per session. It only acts while the sentinel is still in the
        /// Created state, so repeated calls after that do nothing.
        /// </summary>
        public void FirstLogin()
        {
            // This guard makes FirstLogin idempotent. Once the state has left Created, whether to
            // Opening, Open or a failure, the method returns without sending anything.
            if (m_Sentinel.State == ESessionState.SessionStateCreated)
            {
                // acquire session
                m_Sentinel.TryTransition(ESessionState.SessionStateOpening, ESessionState.SessionStateCreated);

                // Credentials are cached in m_credentials so the login handlers can update the
                // username and persist the pair later.
                m_credentials = LoadCredentials();

                // register
                if (m_credentials == null)
                {

                    // New credentials are only persisted after the server accepts them. They reach
                    // the keychain in OnCredentials, not here.
                    m_credentials = GenereateCredentials();
                    Register(Main.Instance.SignedData, Main.Instance.Signature, m_credentials, null, m_dispatcher);
                }
                else
                {
                    
                    // Existing credentials are authenticated with the platform signed data and
                    // signature that Main holds.
                    Authenticate(Main.Instance.SignedData, Main.Instance.Signature, m_credentials);
                }
            }
        }
        #endregion

        #region login methods
        /// <summary>
        /// Builds and sends a registration request for new credentials, together with tracking
        /// data. Completion goes to OnRegistration with the typed result passed as the async state,
        /// so the handler can complete it.
        /// </summary>
        private void Register(String _signedData, String _signature, Credentials _credentials, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            AsyncDataResult<RegisterUserResponse> response = new AsyncDataResult<RegisterUserResponse>();
            // The caller's callback, which may be null, is attached before sending, so it fires
            // when the handler completes the result.
            response.AddScheduledCallback(new ScheduledCallback(_callback, _scheduler));

            try
            {
                // Tracking
                m_pendingReport = TrackingManager.GetFullReport();


                // request
                Request request = CreateRequest();

                // The username and password come from the freshly generated credentials. Two
                // further identifiers are read from the keychain and may be null if never stored.
                request.registerUserRequest = new RegisterUserRequest();
                request.registerUserRequest.username = _credentials.Username;
                request.registerUserRequest.password = _credentials.Password;
                request.registerUserRequest.vallaraFederatedId = NativeTools.GetStringFromKeyChain("federated_id");
                request.registerUserRequest.vallaraPushToken = NativeTools.GetStringFromKeyChain("brimedex_access_token");
                request.registerUserRequest.trackingDeviceInfo = DeviceManager.CreateTrackingDeviceInfo();
                request.registerUserRequest.trackingAppInfo = DeviceManager.CreateTrackingAppInfo();
                // The signed data and signature travel unchanged from Main.Instance, as in
                // Authenticate.
                request.registerUserRequest.signedData = _signedData;
                request.registerUserRequest.signature = _signature;


                // Tracking
                if (m_pendingReport != null)
                {
                    // Pending tracking events ride along with the registration. They are cleared
                    // locally only after the server accepts it.
                    request.registerUserRequest.trackingEvents = m_pendingReport.Events;
                }

                // begin call
                AcierPayload payload = new AcierPayload(request);
                // An empty AcierPayload is supplied for the reply. OnRegistration later reads the
                // server Response from result.Payload, and the response object travels as state.
                BeginCreate(m_ServerPath, null, payload, new AcierPayload(), OnRegistration, response, m_dispatcher);
            }
            catch (AcierErrorException e)
            {
                // Only AcierErrorException is caught here. Such failures while building or sending
                // complete the result at once, flagged as synchronous.
                response.Complete(null, null, e, true);
            }
        }

        /// <summary>
        /// Handles the registration reply: it takes the session token, merges the returned profile,
        /// adopts the server identity and opens the session. Connection failures and other errors
        /// move the sentinel to different failure states.
        /// </summary>
        private void OnRegistration(IAsyncResult _asyncResult)
        {
            // The typed result passed as state to BeginCreate in Register is recovered here so it
            // can be completed.
            AsyncDataResult<RegisterUserResponse> response = (AsyncDataResult<RegisterUserResponse>) _asyncResult.AsyncState;

            try
            {
                // GetHttpResult and CheckError may throw AcierErrorException. CheckError runs
                // before Succeeded is looked at, so a server error inside the reply is raised even
                // when the HTTP call itself worked.
                HttpResult result = GetHttpResult(_asyncResult);
                Response acierResponse = CheckError(((AcierPayload) result.Payload).response);

                if (result.Succeeded)
                {
                    // The inherited token is overwritten even with null. Only a non-null token
                    // leads to opening the session.
                    m_token = acierResponse.sessionToken;

                    if (m_token != null)
                    {

                        // update the profile
                        StateManager.Instance.ProfileManager.ForceMerge(acierResponse.userProfile);

                        // The server's identity replaces the generated GUID username. The keychain
                        // therefore stores the server-side name, not the local GUID.
                        RegisterUserResponse registerResponse = acierResponse.registerUserResponse;
                        m_credentials.Username = registerResponse.identity;

                        // After a successful registration, later authentications of this instance
                        // send firstAuth = false.
                        m_FirstAuth = false;

                        // success
                        m_Sentinel.TryTransition(ESessionState.SessionStateOpen, ESessionState.SessionStateOpening);
                        // The profile is merged and the state is Open before completion, so
                        // callbacks already see an open session with current data.
                        response.Complete(null, null, null, _asyncResult.CompletedSynchronously);

                        // Persists the credentials now that the state is Open. Called any earlier,
                        // OnCredentials would skip the write.
                        OnCredentials(_asyncResult);
                    }


                    // clear tracking
                    if (m_pendingReport != null)
                    {
                        // Drops only the events that were sent with this request. Events recorded
                        // since GetFullReport stay pending.
                        TrackingManager.Clear(m_pendingReport);
                        m_pendingReport = null;
                    }
                }

                throw new AcierErrorException(new Error.Error(ErrorCode.ERROR_CODE_UNSPECIFIED, ErrorCategory.UnknownCategory), null);
            }
            catch (AcierErrorException e)
            {
                // A connection failure moves the state to SessionLcf rather than a login failure,
                // so callers can tell "no network" from "rejected".
                if (ErrorCode.WESConnectFailure == e.Error.ErrorCode)
                {
                    // Lcf is connection error, not login failed.
                    m_Sentinel.TryTransition(ESessionState.SessionLcf, ESessionState.SessionStateOpening);
                }
                else
                {
                    // Any other error counts as a failed login.
                    m_Sentinel.TryTransition(ESessionState.SessionStateClosedLoginFailed,ESessionState.SessionStateOpening);
                }

                // The error is delivered through the same result the caller holds, with the
                // synchronous flag taken from the HTTP call.
                response.Complete(null, null, e, _asyncResult.CompletedSynchronously);
            }
        }

        /// <summary>
        /// Writes the current credentials to the keychain, but only while the session is Open.
        /// Calls in any other state are ignored.
        /// </summary>
        private void OnCredentials(IAsyncResult _result)
        {
            if (m_Sentinel.State == ESessionState.SessionStateOpen)
            {
                // Stores a JSON object with "u" for the username and "p" for the password, the
                // form LoadCredentials reads back through Credentials.ReadExternal.
                NativeTools.SetStringInKeyChain(m_CredentialsKeyName, "{\"" + "u"+ "\":\"" + m_credentials.Username + "\",\"" + "p" + "\":\"" + m_credentials.Password +"\"}");
            }
        }

        /// <summary>
        /// Sends an authentication request for existing credentials, together with tracking data
        /// and the firstAuth flag. The caller's callback is also passed on to OnAuthenticate
        /// through the completion lambda.
        /// </summary>
        private void Authenticate(String _signedData, String _signature, Credentials _credentials, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            AsyncDataResult<AuthAccountResponse> response = new AsyncDataResult<AuthAccountResponse>();
            response.AddScheduledCallback(new ScheduledCallback(_callback, _scheduler));

            try
            {
                // Tracking
                m_pendingReport = TrackingManager.GetFullReport();


                // request
                Request request = CreateRequest();

                request.authAccountRequest = new AuthAccountRequest();
                request.authAccountRequest.username = _credentials.Username;
                request.authAccountRequest.password = _credentials.Password;
                request.authAccountRequest.vallaraFederatedId = NativeTools.GetStringFromKeyChain("federated_id");
                request.authAccountRequest.vallaraPushToken = NativeTools.GetStringFromKeyChain("brimedex_access_token");
                request.authAccountRequest.trackingDeviceInfo = DeviceManager.CreateTrackingDeviceInfo();
                request.authAccountRequest.trackingAppInfo = DeviceManager.CreateTrackingAppInfo();
                // True only until the first login that returns a token on this instance. See
                // m_FirstAuth.
                request.authAccountRequest.firstAuth = m_FirstAuth;
                request.authAccountRequest.signedData = _signedData;
                request.authAccountRequest.signature = _signature;

                if (m_pendingReport != null)
                {
                    request.authAccountRequest.trackingEvents = m_pendingReport.Events;
                }

                // begin call
                AcierPayload payload = new AcierPayload(request);
                // The lambda captures _callback, because BeginCreate's completion signature
                // carries only the async result and the typed response already rides in its state.
                BeginCreate(m_ServerPath, null, payload, new AcierPayload(), 
                    (ar) => OnAuthenticate(ar, _callback),
                    response, m_dispatcher);
            }
            catch (AcierErrorException e)
            {
                response.Complete(null, null, e, true);
            }
        }

        /// <summary>
        /// Handles the authentication reply: it stores the token, merges the profile, opens the
        /// session and, if the server reports another identity, adopts and persists it. Connection
        /// and other errors go to distinct failure states.
        /// </summary>
        private void OnAuthenticate(IAsyncResult _asyncResult, AsyncCallback _callback = null)
        {
            AsyncDataResult<AuthAccountResponse> response = (AsyncDataResult<AuthAccountResponse>) _asyncResult.AsyncState;
            // Attaches the caller's callback with the inherited dispatcher as scheduler before the
            // result is completed below.
            response.AddScheduledCallback(new ScheduledCallback(_callback, m_dispatcher));

            try
            {
                HttpResult result = GetHttpResult(_asyncResult);
                // A server-side error inside the reply is raised by CheckError and handled in the
                // catch block below.
                Response acierResponse = CheckError(((AcierPayload) result.Payload).response);

                if (result.Succeeded)
                {
                    // The new token replaces the inherited one. A null token leaves the session
                    // state untouched.
                    m_token = acierResponse.sessionToken;
                    if (m_token != null)
                    {
                        // Later authentications of this instance report firstAuth = false.
                        m_FirstAuth = false;

                        // update the profile
                        StateManager.Instance.ProfileManager.ForceMerge(acierResponse.userProfile);

                        AuthAccountResponse authResponse = acierResponse.authAccountResponse;

                        // success
                        m_Sentinel.TryTransition(ESessionState.SessionStateOpen, ESessionState.SessionStateOpening);
                        // Completion comes after the merge and the move to Open, so callbacks see
                        // the final state.
                        response.Complete(null, null, null, _asyncResult.CompletedSynchronously);

                        // Credentials are rewritten only when the identity changed, which avoids a
                        // keychain write on every normal login. For example, a stored GUID name
                        // that the server answers with another identity gets replaced and
                        // persisted.
                        if (m_credentials.Username != authResponse.identity)
                        {
                            m_credentials.Username = authResponse.identity;
                            OnCredentials(_asyncResult);

                        }
                    }

                    // clear tracking
                    if (m_pendingReport != null)
                    {
                        // Clears only the tracking events sent with this request, now that the
                        // server has accepted them.
                        TrackingManager.Clear(m_pendingReport);
                        m_pendingReport = null;
                    }
                }
                else
                {
                    // A failed HTTP result without a more specific error becomes an unspecified
                    // error, so it takes the same failure path as the other errors.
                    throw new AcierErrorException(new Error.Error(ErrorCode.ERROR_CODE_UNSPECIFIED, ErrorCategory.UnknownCategory), null);
                }
            }
            catch (AcierErrorException e)
            {
                // SessionLcf marks a connection failure. Every other error code marks the login as
                // failed.
                if (ErrorCode.WESConnectFailure == e.Error.ErrorCode)
                {
                    // Lcf is connection error, not login failed.
                    m_Sentinel.TryTransition(ESessionState.SessionLcf, ESessionState.SessionStateOpening);
                }
                else
                {
                    m_Sentinel.TryTransition(ESessionState.SessionStateClosedLoginFailed, ESessionState.SessionStateOpening);
                }

                // Completes with the error. Callbacks attached in Authenticate and above both
                // belong to this result.
                response.Complete(null, null, e, _asyncResult.CompletedSynchronously);
            }
        }
        #endregion

        #region domain commands

        /// <summary>
        /// Retrieves information about the target server environments
        /// </summary>
        /// <returns>The discovery service info.</returns>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<DiscoveryServiceResponse> GetDiscoveryService(EServerEnvironment _serverEnvironment, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the requested environment with the device and app tracking info and returns
            // the discoveryServiceResponse part of the reply.
            request.discoveryServiceRequest = new DiscoveryServiceRequest();
            request.discoveryServiceRequest.deviceInfoTrack = DeviceManager.CreateTrackingDeviceInfo();
            request.discoveryServiceRequest.environment = _serverEnvironment;
            request.discoveryServiceRequest.appInfoTrack = DeviceManager.CreateTrackingAppInfo();
            // Logs the build name as a side effect. The value is not part of the request.
            Debug.Log("Main.Instance.BuildDefinition.BuildName：" + Main.Instance.BuildDefinition.BuildName);

            return this.SendGenericRequest<DiscoveryServiceResponse>(request,
                (response) =>
                {
                    return response.discoveryServiceResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Retrieves bucket information for the device's graphics details
        /// </summary>
        /// <returns>Getter the quality settings.</returns>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<GetQualitySettingsResponse> GetQualitySettings(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the device and app tracking info with a device identifier, so the server can
            // pick quality settings for this hardware.
            request.getQualitySettingsRequest = new GetQualitySettingsRequest();
            request.getQualitySettingsRequest.deviceInfoTrack = DeviceManager.CreateTrackingDeviceInfo();
            request.getQualitySettingsRequest.appInfoTrack = DeviceManager.CreateTrackingAppInfo();
            // The device identifier comes from QualitySettingsHelper, not from DeviceManager.
            request.getQualitySettingsRequest.deviceIdentifier = QualitySettingsHelper.GetDeviceIdentifier();

            return this.SendGenericRequest<GetQualitySettingsResponse>(request,
                (response) =>
                {
                    return response.getQualitySettingsResponse;
                },
                _callback,
                _scheduler
            );
        }


        /// <summary>
        /// Retrieves the twitter timeline for the game's official page
        /// </summary>
        /// <returns>The twitter timeline.</returns>
        /// <param name="_language">Language.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<GetTwitterTimelineResponse> GetTwitterTimeline(ELanguages _language, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Only the language is sent. The reply selector returns the getTwitterTimelineResponse
            // part.
            request.getTwitterTimelineRequest = new GetTwitterTimelineRequest();
            request.getTwitterTimelineRequest.language = _language;

            return this.SendGenericRequest<GetTwitterTimelineResponse>(request,
                (response) =>
                {
                    return response.getTwitterTimelineResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Getter the user profile.
        /// </summary>
        /// <returns>The user profile.</returns>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<GetUserProfileResponse> GetPlayerProfile(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Asks for every profile section by setting all ten need flags to true. The overload
            // below lets callers choose sections one by one.
            request.getUserProfileRequest = new GetUserProfileRequest();
            request.getUserProfileRequest.needInventory = true;
            request.getUserProfileRequest.needAssassins = true;
            request.getUserProfileRequest.needResources = true;
            request.getUserProfileRequest.needMissions = true;
            request.getUserProfileRequest.needCounter = true;
            request.getUserProfileRequest.needAchievements = true;
            request.getUserProfileRequest.needTutorial = true;
            request.getUserProfileRequest.needEntitlements = true;
            request.getUserProfileRequest.needUserSettings = true;
            request.getUserProfileRequest.needProgressionQuests = true;

            return this.SendGenericRequest<GetUserProfileResponse>(request,
                (response) =>
                {
                    return response.getUserProfileResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Getter the user profile.
        /// </summary>
        /// <returns>The user profile.</returns>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<GetUserProfileResponse> GetPlayerProfile(bool _needInventory, bool _needAssassins, bool _needResources, bool _needMissions,
                                                                         bool _needCounter, bool _needAchievements, bool _needTutorial, bool _needEntitlements,
                                                                         bool _needUserSettings, bool _needProgressionQuests, bool _needEventsProgress,
                                                                         AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Each need flag is copied from its parameter, so a false flag leaves that section out
            // of the request.
            request.getUserProfileRequest = new GetUserProfileRequest();
            request.getUserProfileRequest.needInventory = _needInventory;
            request.getUserProfileRequest.needAssassins = _needAssassins;
            request.getUserProfileRequest.needResources = _needResources;
            request.getUserProfileRequest.needMissions = _needMissions;
            request.getUserProfileRequest.needCounter = _needCounter;
            request.getUserProfileRequest.needAchievements = _needAchievements;
            request.getUserProfileRequest.needTutorial = _needTutorial;
            request.getUserProfileRequest.needEntitlements = _needEntitlements;
            request.getUserProfileRequest.needUserSettings = _needUserSettings;
            request.getUserProfileRequest.needProgressionQuests = _needProgressionQuests;

            return this.SendGenericRequest<GetUserProfileResponse>(request,
                (response) =>
                {
                    return response.getUserProfileResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Modifies the user settings.
        /// </summary>
        /// <returns>The user settings response.</returns>
        /// <param name="_userSettings">User Settings</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<ModifyUserSettingsResponse> ModifyUserSettings(UserSettings _userSettings, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Only the push notification settings are taken from the passed settings object. Its
            // other members are not sent.
            request.modifyUserSettingsRequest = new ModifyUserSettingsRequest();
            request.modifyUserSettingsRequest.pushNotificationSettings = _userSettings.pushNotificationSettings;

            return this.SendGenericRequest<ModifyUserSettingsResponse>(request,
                (response) =>
                {
                    return response.modifyUserSettingsResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Modifies the player profile name.
        /// </summary>
        /// <returns>The player profile name.</returns>
        /// <param name="_profileName">Profile name.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<ModifyProfileNameResponse> ModifyPlayerProfileName(string _profileName, ESocialNetwork _socialNetwork,
                                                                                   string _accessToken, EModuleOrigin _origin,
                                                                                   bool _forceLinkToCurrent, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the new name with social network details and a flag that forces linking the
            // social account to the current profile.
            request.modifyProfileNameRequest = new ModifyProfileNameRequest();
            request.modifyProfileNameRequest.username = _profileName;
            request.modifyProfileNameRequest.socialNetwork = _socialNetwork;
            request.modifyProfileNameRequest.fbAccessToken = _accessToken;
            request.modifyProfileNameRequest.origin = _origin;
            request.modifyProfileNameRequest.forceFacebookLinkToCurrent = _forceLinkToCurrent;

            return this.SendGenericRequest<ModifyProfileNameResponse>(request,
                (response) =>
                {
                    return response.modifyProfileNameResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Getter the static file.
        /// </summary>
        /// <returns>The static file.</returns>
        /// <param name="_cachedStaticsVersion">Cached statics version.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<GetStaticsResponse> GetStatics(long _cachedStaticsVersion = -1, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // The portal set in the constructor goes with every statics request.
            request.getStaticsRequest = new GetStaticsRequest();
            request.getStaticsRequest.shopPortalId = this.m_ShopPortal;

            // The default of -1 means no cached version is known. Any value of 0 or more is sent
            // and recorded in the inherited m_clientStaticsVersion; for example, 0 is sent as 0,
            // while -1 leaves both untouched.
            if (_cachedStaticsVersion >= 0)
            {
                request.getStaticsRequest.staticsVersion = _cachedStaticsVersion;
                m_clientStaticsVersion = _cachedStaticsVersion;
            }

            return this.SendGenericRequest<GetStaticsResponse>(request,
                (response) =>
                {
                    return response.getStaticsResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Buys the resources.
        /// </summary>
        /// <returns>The resources.</returns>
        /// <param name="_resourceAmounts">Resource amounts.</param>
        /// <param name="_origin">Origin.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<BuyResourcesResponse> BuyResources(Dictionary<int, Int64> _resourceAmounts, EModuleOrigin _origin, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Builds one entry for each resource type in the dictionary. Example: {1: 50, 3: 10}
            // yields two entries, type 1 × 50 and type 3 × 10.
            request.buyResourcesRequest = new BuyResourcesRequest();

            // Keys are plain ints cast to EResourceType, so callers must pass valid enum values.
            // Entry order follows the dictionary's enumeration.
            foreach (int rt in _resourceAmounts.Keys)
            {
                EResourceType type = (EResourceType)rt;
                BuyResourcesRequest.Entry entry = new BuyResourcesRequest.Entry();
                entry.resType = type;
                entry.amount = _resourceAmounts[rt];
                // Add returns the extended entries collection, so the result must be assigned back
                // or the entry would be lost.
                request.buyResourcesRequest.entries = request.buyResourcesRequest.entries.Add(entry);
            }
            request.buyResourcesRequest.origin = _origin;

            // send
            return this.SendGenericRequest<BuyResourcesResponse>(request,
                (response) =>
                {
                    return response.buyResourcesResponse;
                },
                _callback,
                _scheduler
            );
        }

        /// <summary>
        /// Trains the assassin.
        /// </summary>
        /// <returns>The async data result of the requests response.</returns>
        /// <param name="_assassinId">Assassin identifier.</param>
        /// <param name="_tierNum">Tier number.</param>
        /// <param name="_tierSkillType">Tier skill type.</param>
        public IAsyncDataResult<TrainAssassinResponse> TrainAssassin(string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass, int _tierId, AssassinSkillInTraining.SkillType _tierSkillType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Sends the assassin, skill class, tier id and skill type to train, then returns the
            // trainAssassinResponse part of the reply.
            Request request = CreateRequest();
            request.trainAssassinRequest = new TrainAssassinRequest();
            request.trainAssassinRequest.assassinId = _assassinId;
            request.trainAssassinRequest.skillClass = _skillTierClass;
            request.trainAssassinRequest.tierId = _tierId;
            request.trainAssassinRequest.skillType = _tierSkillType;

            return this.SendGenericRequest<TrainAssassinResponse>(request,
                (response) =>
                {
                    return response.trainAssassinResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<TrainAssassinDuringTutorialResponse> TrainAssassinDuringTutorial(string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass, int _tierId, AssassinSkillInTraining.SkillType _tierSkillType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Same fields as TrainAssassin but a distinct tutorial request type, so the server can
            // tell tutorial training apart.
            Request request = CreateRequest();
            request.trainAssassinDuringTutorialRequest = new TrainAssassinDuringTutorialRequest();
            request.trainAssassinDuringTutorialRequest.assassinId = _assassinId;
            request.trainAssassinDuringTutorialRequest.skillClass = _skillTierClass;
            request.trainAssassinDuringTutorialRequest.tierId = _tierId;
            request.trainAssassinDuringTutorialRequest.skillType = _tierSkillType;

            return this.SendGenericRequest<TrainAssassinDuringTutorialResponse>(request,
                (response) =>
                {
                    return response.trainAssassinDuringTutorialResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<UnlockPassiveSkillResponse> UnlockPassiveSkill(string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Unlocks a passive skill, identified by assassin, tier id and skill class.
            Request request = CreateRequest();
            request.unlockPassiveSkillRequest = new UnlockPassiveSkillRequest();
            request.unlockPassiveSkillRequest.assassinId = _assassinId;
            request.unlockPassiveSkillRequest.tierId = _tierId;
            request.unlockPassiveSkillRequest.skillClass = _skillClass;

            return this.SendGenericRequest<UnlockPassiveSkillResponse>(request,
                (response) =>
                {
                    return response.unlockPassiveSkillResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<UnlockTierResponse> UnlockTier(string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Unlocks a tier, identified by assassin, tier id and skill class. The fields match
            // UnlockPassiveSkill, but the request type differs.
            Request request = CreateRequest();
            request.unlockTierRequest = new UnlockTierRequest();
            request.unlockTierRequest.assassinId = _assassinId;
            request.unlockTierRequest.tierId = _tierId;
            request.unlockTierRequest.skillClass = _skillClass;

            return this.SendGenericRequest<UnlockTierResponse>(request,
                (response) =>
                {
                    return response.unlockTierResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<EquipElementResponse> EquipElement(string _assassinId, string _elementId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the assassin and element ids, then returns the equipElementResponse part of
            // the reply.
            request.equipElementRequest = new EquipElementRequest();
            request.equipElementRequest.assassinId = _assassinId;
            request.equipElementRequest.elementId = _elementId;

            // send
            return this.SendGenericRequest<EquipElementResponse>(request,
                (response) =>
                {
                    return response.equipElementResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<UnequipElementResponse> UnequipElement(string _assassinId, string _elementId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Mirror of EquipElement, using the unequip request type.
            request.unequipElementRequest = new UnequipElementRequest();
            request.unequipElementRequest.assassinId = _assassinId;
            request.unequipElementRequest.elementId = _elementId;

            // send
            return this.SendGenericRequest<UnequipElementResponse>(request,
                (response) =>
                {
                    return response.unequipElementResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<ResetSkillTreeResponse> ResetSkillTree(string _assassinId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Resets the skill tree of one skill class for the given assassin.
            Request request = CreateRequest();
            request.resetSkillTreeRequest = new ResetSkillTreeRequest();
            request.resetSkillTreeRequest.assassinId = _assassinId;
            request.resetSkillTreeRequest.skillClass = _skillClass;

            return this.SendGenericRequest<ResetSkillTreeResponse>(request,
                (response) =>
                {
                    return response.resetSkillTreeResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<SetExtendedClassTypeResponse> SetExtendedClass(string _assassinId, Assassin.EClassTypeId _classType, EResourceType _resourceType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Sends the extended class together with the resource type to be charged as its cost.
            Request request = CreateRequest();
            request.setExtendedClassTypeRequest = new SetExtendedClassTypeRequest();
            request.setExtendedClassTypeRequest.assassinId = _assassinId;
            request.setExtendedClassTypeRequest.extendedClassType = _classType;
            request.setExtendedClassTypeRequest.costType = _resourceType;

            return this.SendGenericRequest<SetExtendedClassTypeResponse>(request,
                (response) =>
                {
                    return response.setExtendedClassTypeResponse;
                },
                _callback,
                _scheduler);
        }
        public IAsyncDataResult<UpdateSkillWheelResponse> UpdateSkillWheel(string _assassinId, SkillWheel _skillWheel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // Sends the whole skill wheel object for the assassin rather than single changes.
            Request request = CreateRequest();
            request.updateSkillWheelRequest = new UpdateSkillWheelRequest();
            request.updateSkillWheelRequest.assassinId = _assassinId;
            request.updateSkillWheelRequest.skillWheel = _skillWheel;

            return this.SendGenericRequest<UpdateSkillWheelResponse>(request,
                (response) =>
                {
                    return response.updateSkillWheelResponse;
                },
                _callback,
                _scheduler);
        }

        #endregion

        #region mission commands

        public IAsyncDataResult<GetMissionInfoResponse> GetMissionInfo(string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Asks for mission info. The mission guid goes in missionId, along with assassin,
            // hireling, campaign and rank.
            request.getMissionInfoRequest = new GetMissionInfoRequest();
            request.getMissionInfoRequest.assassinId = _assassinId;
            request.getMissionInfoRequest.hirelingId = _hirelingId;
            request.getMissionInfoRequest.missionId = _missionGuid;
            request.getMissionInfoRequest.campaignId = _campaignId;
            request.getMissionInfoRequest.rank = _rank;

            // send
            return this.SendGenericRequest<GetMissionInfoResponse>(request,
                (response) =>
                {
                    return response.getMissionInfoResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<OpenMissionResponse> OpenMission(string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, bool _isRetry, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Same identifiers as GetMissionInfo plus the retry flag, which marks a repeated
            // attempt.
            request.openMissionRequest = new OpenMissionRequest();
            request.openMissionRequest.assassinId = _assassinId;
            request.openMissionRequest.hirelingId = _hirelingId;
            request.openMissionRequest.missionId = _missionGuid;
            request.openMissionRequest.campaignId = _campaignId;
            request.openMissionRequest.rank = _rank;
            request.openMissionRequest.retry = _isRetry;

            // send
            return this.SendGenericRequest<OpenMissionResponse>(request,
                (response) =>
                {
                    return response.openMissionResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ShareMissionResponse> ShareMission(string _missionId, string _receiverId, string _missionFullName, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Shares a mission with another user. The full mission name is sent together with the
            // ids.
            request.shareMissionRequest = new ShareMissionRequest();
            request.shareMissionRequest.missionId = _missionId;
            request.shareMissionRequest.receiverId = _receiverId;
            request.shareMissionRequest.missionFullName = _missionFullName;

            // send
            return this.SendGenericRequest<ShareMissionResponse>(request,
                (response) =>
                {
                    return response.shareMissionResponse;
                }, _callback, _scheduler);
        }

        /// <summary>
        /// Refreshs the mission list.
        /// </summary>
        /// <returns>The mission list.</returns>
        /// <param name="_campaignId">Campaign ID.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<RefreshMissionListResponse> RefreshMissionList(string _assassinId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the assassin id and rank. No campaign id is sent, despite the parameter note
            // above.
            request.refreshMissionListRequest = new RefreshMissionListRequest();
            request.refreshMissionListRequest.assassinId = _assassinId;
            request.refreshMissionListRequest.rank = _rank;

            // send
            return this.SendGenericRequest<RefreshMissionListResponse>(request,
                (response) =>
                {
                    return response.refreshMissionListResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ReviveResponse> Revive(string _missionToken, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the mission token and the resource to pay the revive with.
            request.reviveRequest = new ReviveRequest();
            request.reviveRequest.missionToken = _missionToken;
            request.reviveRequest.paymentResource = _paymentResource;

            // send
            return this.SendGenericRequest<ReviveResponse>(request,
                (response) =>
                {
                    return response.reviveResponse;
                }, _callback, _scheduler);
        }

        /// <summary>
        /// Ends the mission.
        /// </summary>
        /// <param name="_missionResult">Mission result.</param>
        /// <param name="_ticket">Ticket.</param>
        /// <param name="_won">If set to <c>true</c> won.</param>
        /// <param name="_callback">Callback.</param>
        public IAsyncDataResult<EndMissionResponse> EndMission(MissionResult _missionResult, string _ticket, bool _won, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // The _ticket parameter is sent as the mission token, alongside the win flag and the
            // full mission result.
            request.endMissionRequest = new EndMissionRequest();
            request.endMissionRequest.won = _won;
            request.endMissionRequest.missionToken = _ticket;
            request.endMissionRequest.missionResult = _missionResult;

            // send
            return this.SendGenericRequest<EndMissionResponse>(request,
                (response) =>
                {
                    return response.endMissionResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<RemoveHirelingAndMissionResponse> RemoveHirelingAndMission(string _campaignId, string _missionId, string _assassinId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            request.removeHirelingAndMissionRequest = new RemoveHirelingAndMissionRequest();
            request.removeHirelingAndMissionRequest.campaignId = _campaignId;
            request.removeHirelingAndMissionRequest.missionId = _missionId;
            request.removeHirelingAndMissionRequest.assassinId = _assassinId;
            // The rank parameter goes into rankIdx. This request type uses that field name, not
            // rank.
            request.removeHirelingAndMissionRequest.rankIdx = _rank;

            // send
            return this.SendGenericRequest<RemoveHirelingAndMissionResponse>(request,
                (response) =>
                {
                    return response.removeHirelingAndMissionResponse;
                }, _callback, _scheduler);
        }

        #endregion

        #region assassin

        /// <summary>
        /// Creates the avatar.
        /// </summary>
        /// <returns>The async data result of the request.</returns>
        /// <param name="_avatarType">_avatarType.</param>
        /// <param name="_headGuid">Head identifier.</param>
        /// <param name="_name">Name.</param>
        public IAsyncDataResult<CreateAssassinResponse> CreateAssassin(Assassin.EClassTypeId _avatarType, string _headGuid, string _customName,
                                                                       Int32 _firstNameLocaId, Int32 _lastNameLocaID, Int32 _numAssassinsBefore,
                                                                       AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the class and head to create a new assassin.
            request.createAssassinRequest = new CreateAssassinRequest();
            request.createAssassinRequest.classType = _avatarType;
            request.createAssassinRequest.headGuid = _headGuid;

            // A null or empty custom name leaves the field unset, so the name is then defined only
            // by the two localisation ids.
            if (!string.IsNullOrEmpty(_customName))
            {
                request.createAssassinRequest.customName = _customName;
            }

            request.createAssassinRequest.firstNameLocaId = _firstNameLocaId;
            request.createAssassinRequest.lastNameLocaId = _lastNameLocaID;
            // The number of assassins owned before creation is sent as numAssassins.
            request.createAssassinRequest.numAssassins = _numAssassinsBefore;


            return this.SendGenericRequest<CreateAssassinResponse>(request,
                (response) =>
                {
                    return response.createAssassinResponse;
                },
                _callback,
                _scheduler);
        }

        /// <summary>
        /// Deletes the assassin.
        /// </summary>
        /// <returns>The async data result of the request reponse .</returns>
        /// <param name="_assassinId">Assassin identifier.</param>
        public IAsyncDataResult<DeleteAssassinResponse> DeleteAssassin(string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends only the assassin id and returns the deleteAssassinResponse part of the reply.
            request.deleteAssassinRequest = new DeleteAssassinRequest();
            request.deleteAssassinRequest.assassinId = _assassinId;

            return this.SendGenericRequest<DeleteAssassinResponse>(request,
                (response) =>
                {
                    return response.deleteAssassinResponse;
                },
                _callback,
                _scheduler);
        }

        public IAsyncDataResult<GetForeignAssassinResponse> GetForeignAssassinByAssassinId(string _userIdHash, string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Looks up another user's assassin by user id hash and assassin id, marked with the
            // by-assassin lookup type.
            request.getForeignAssassinRequest = new GetForeignAssassinRequest();
            request.getForeignAssassinRequest.userIdHash = _userIdHash;
            request.getForeignAssassinRequest.assassinId = _assassinId;
            request.getForeignAssassinRequest.type = EForeignAssassinType.FOREIGN_ASSASSIN_TYPE_BY_ASSASSIN;

            // send
            return this.SendGenericRequest<GetForeignAssassinResponse>(request,
                (response) =>
                {
                    return response.getForeignAssassinResponse;
                },
                _callback, _scheduler);
        }

        public IAsyncDataResult<GetForeignAssassinResponse> GetForeignAssassinByHirelingId(string _hirelingId, string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Same request type, but keyed by hireling id and marked as a by-hireling lookup.
            request.getForeignAssassinRequest = new GetForeignAssassinRequest();
            request.getForeignAssassinRequest.hirelingId = _hirelingId;
            request.getForeignAssassinRequest.assassinId = _assassinId;
            request.getForeignAssassinRequest.type = EForeignAssassinType.FOREIGN_ASSASSIN_TYPE_BY_HIRELING;

            // send
            return this.SendGenericRequest<GetForeignAssassinResponse>(request,
                (response) =>
                {
                    return response.getForeignAssassinResponse;
                },
                _callback, _scheduler);
        }

        public IAsyncDataResult<GetForeignAssassinResponse> GetForeignAssassinByUserId(string _userId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Keyed by user id alone and marked as a by-user-id lookup. No assassin id is set.
            request.getForeignAssassinRequest = new GetForeignAssassinRequest();
            request.getForeignAssassinRequest.userId = _userId;
            request.getForeignAssassinRequest.type = EForeignAssassinType.FOREIGN_ASSASSIN_TYPE_BY_USERID;

            // send
            return this.SendGenericRequest<GetForeignAssassinResponse>(request,
                (response) =>
                {
                    return response.getForeignAssassinResponse;
                },
                _callback, _scheduler);
        }
        #endregion

        #region shop commands

        public IAsyncDataResult<PurchaseInGameItemResponse> PurchaseInGameShopItem(AcierProtocol.Resources _costs, string _shopItemId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the shop item id together with the costs the client expects to pay.
            request.purchaseInGameItemRequest = new PurchaseInGameItemRequest();
            request.purchaseInGameItemRequest.itemId = _shopItemId;
            request.purchaseInGameItemRequest.costs = _costs;

            // send
            return this.SendGenericRequest<PurchaseInGameItemResponse>(request,
                (response) =>
                {
                    return response.purchaseInGameItemResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<PurchaseAssassinSlotResponse> PurchaseAssassinSlot(int _numAlreadyPurchasedSlots, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends how many assassin slots were already bought and the resource to pay with.
            request.purchaseAssassinSlotRequest = new PurchaseAssassinSlotRequest();
            request.purchaseAssassinSlotRequest.alreadyPurchasedAssassinSlots = _numAlreadyPurchasedSlots;
            request.purchaseAssassinSlotRequest.paymentResource = _paymentResource;

            // send
            return this.SendGenericRequest<PurchaseAssassinSlotResponse>(request,
                (response) =>
                {
                    return response.purchaseAssassinSlotResponse;
                }, _callback, _scheduler);
        }


        public IAsyncDataResult<PurchaseInventorySlotResponse> PurchaseInventorySlot(int _numSlotPurchases, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends how many inventory slots were already bought and the resource to pay with.
            request.purchaseInventorySlotRequest = new PurchaseInventorySlotRequest();
            request.purchaseInventorySlotRequest.alreadyPurchasedInventorySlots = _numSlotPurchases;
            request.purchaseInventorySlotRequest.paymentResource = _paymentResource;

            // send
            return this.SendGenericRequest<PurchaseInventorySlotResponse>(request,
                (response) =>
                {
                    return response.purchaseInventorySlotResponse;
                }, _callback, _scheduler);
        }


        public IAsyncDataResult<EarlyAccessClassResponse> EarlyAccessClass(Assassin.EClassTypeId _classType, EResourceType _currency, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Only the class type is put into the request.
            request.earlyAccessClassRequest = new EarlyAccessClassRequest();
            request.earlyAccessClassRequest.classType = _classType;

            // send
            return this.SendGenericRequest<EarlyAccessClassResponse>(request,
                (response) =>
                {
                    return response.earlyAccessClassResponse;
                }, _callback, _scheduler);
        }
        #endregion

        #region Mail
        public IAsyncDataResult<GetMailHeadersResponse> GetMailHeaders(long _lastTimeStamp, int _maxHeaders = 0, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Asks for mail headers after the given timestamp. maxHeaders defaults to 0 and is
            // sent as given.
            request.getMailHeadersRequest = new GetMailHeadersRequest();
            request.getMailHeadersRequest.lastTimestamp = _lastTimeStamp;
            request.getMailHeadersRequest.maxHeaders = _maxHeaders;

            // send
            return this.SendGenericRequest<GetMailHeadersResponse>(request,
                (response) =>
                {
                    return response.getMailHeadersResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<GetMailBodyResponse> GetMailBody(string _headerId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // The header id is sent as mailId to fetch that mail's body.
            request.getMailBodyRequest = new GetMailBodyRequest();
            request.getMailBodyRequest.mailId = _headerId;

            // send
            return this.SendGenericRequest<GetMailBodyResponse>(request,
                (response) =>
                {
                    return response.getMailBodyResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ProcessMailResponse> ProcessMail(string _headerId, bool _accept, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            request.processMailRequest = new ProcessMailRequest();
            // Accepts or declines the mail identified by the header id.
            request.processMailRequest.mailId = _headerId;
            request.processMailRequest.accept = _accept;

            // send
            return this.SendGenericRequest<ProcessMailResponse>(request,
                (response) =>
                {
                    return response.processMailResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<SendMailResponse> SendMail(string _receiverId, string _subject, string _body, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends a mail with receiver, subject and body.
            request.sendMailRequest = new SendMailRequest();
            request.sendMailRequest.receiverId = _receiverId;
            request.sendMailRequest.subject = _subject;
            request.sendMailRequest.body = _body;

            // send
            return this.SendGenericRequest<SendMailResponse>(request,
                (response) =>
                {
                    return response.sendMailResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<DeleteMailsResponse> DeleteMails(List<string> _headerIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();

            request.deleteMailsRequest = new DeleteMailsRequest();
            // The id list is copied to an array. A null list throws here, before anything is sent.
            request.deleteMailsRequest.mailIds = _headerIds.ToArray();

            // send
            return this.SendGenericRequest<DeleteMailsResponse>(request,
                (response) =>
                {
                    return response.deleteMailsResponse;
                }, _callback, _scheduler);
        }
        #endregion

        #region friendlist commands

        public IAsyncDataResult<SendFriendRequestResponse> SendFriendRequest(string _userIdHash, EModuleOrigin _origin, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends a friend request to the user identified by its id hash, recording the module
            // it came from.
            request.sendFriendRequestRequest = new SendFriendRequestRequest();
            request.sendFriendRequestRequest.userIdHash = _userIdHash;
            request.sendFriendRequestRequest.origin = _origin;

            // send
            return this.SendGenericRequest<SendFriendRequestResponse>(request,
                (response) =>
                {
                    return response.sendFriendRequestResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<GetMyFriendsResponse> GetMyFriends(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // The request carries no fields. The reply selector returns the getMyFriendsResponse
            // part.
            request.getMyFriendsRequest = new GetMyFriendsRequest();

            // send
            return this.SendGenericRequest<GetMyFriendsResponse>(request,
                (response) =>
                {
                    return response.getMyFriendsResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<RemoveFriendResponse> RemoveFriend(string _userId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // The user id is sent as friendId.
            request.removeFriendRequest = new RemoveFriendRequest();
            request.removeFriendRequest.friendId = _userId;

            // send
            return this.SendGenericRequest<RemoveFriendResponse>(request,
                (response) =>
                {
                    return response.removeFriendResponse;
                }, _callback, _scheduler);
        }

        #endregion

        #region achievment and quest commands

        public IAsyncDataResult<ReadAchievementResponse> ReadAchievement(string _achievmentId, int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Marks one rank of an achievement as read.
            request.readAchievementRequest = new ReadAchievementRequest();
            request.readAchievementRequest.achievementId = _achievmentId;
            request.readAchievementRequest.rankIdx = _rankIdx;

            // send
            return this.SendGenericRequest<ReadAchievementResponse>(request,
                (response) =>
                {
                    return response.readAchievementResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ClaimAchievementResponse> ClaimAchievement(string _achievmentId, int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Claims one rank of an achievement. The selector uses an anonymous delegate instead
            // of a lambda but works the same way.
            request.claimAchievementRequest = new ClaimAchievementRequest();
            request.claimAchievementRequest.achievementId = _achievmentId;
            request.claimAchievementRequest.rankIdx = _rankIdx;

            // send
            return this.SendGenericRequest<ClaimAchievementResponse>(request,
                delegate(Response response)
                {
                    return response.claimAchievementResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ReachNewAchievementsResponse> ReachNewAchievements(List<string> _achievementIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();

            request.reachNewAchievementsRequest = new ReachNewAchievementsRequest();
            // The id list is copied to an array. A null list throws before sending.
            request.reachNewAchievementsRequest.ids = _achievementIds.ToArray();

            // send
            return this.SendGenericRequest<ReachNewAchievementsResponse>(request,
                (response) =>
                {
                    return response.reachNewAchievementsResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ClaimQuestRewardResponse> ClaimQuestReward(int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Claims the quest reward of the given rank index.
            request.claimQuestRewardRequest = new ClaimQuestRewardRequest();
            request.claimQuestRewardRequest.rankIdx = _rankIdx;

            // send
            return this.SendGenericRequest<ClaimQuestRewardResponse>(request,
                (response) =>
                {
                    return response.claimQuestRewardResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ClaimWeeklyEventRewardResponse> ClaimWeeklyEventReward(string _challengeId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Claims the weekly event reward for the given challenge id.
            request.claimWeeklyEventRewardRequest = new ClaimWeeklyEventRewardRequest();
            request.claimWeeklyEventRewardRequest.challengeId = _challengeId;

            // send
            return this.SendGenericRequest<ClaimWeeklyEventRewardResponse>(request,
                (response) =>
                {
                    return response.claimWeeklyEventRewardResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<GetLeaderBoardsResponse> GetLeaderBoards(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // A request with no fields. The reply selector returns the leaderboards part.
            request.getLeaderBoardsRequest = new GetLeaderBoardsRequest();
     
            // send
            return this.SendGenericRequest<GetLeaderBoardsResponse>(request,
                (response) =>
                {
                    return response.getLeaderBoardsResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<GetResetProfileResponse> GetResetProfile(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // A request with no fields. The reply selector returns the getResetProfileResponse
            // part.
            request.getResetProfileRequest = new GetResetProfileRequest();

            // send
            return this.SendGenericRequest<GetResetProfileResponse>(request,
                (response) =>
                {
                    return response.getResetProfileResponse;
                }, _callback, _scheduler);
        }

        #endregion

        #region misc commands

        public IAsyncDataResult<SetTutorialStepResponse> SetTutorialStep(ETutorialCategory _category, int _counter, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Records the tutorial counter for a tutorial category.
            request.setTutorialStepRequest = new SetTutorialStepRequest();
            request.setTutorialStepRequest.category = _category;
            request.setTutorialStepRequest.counter = _counter;

            // send
            return this.SendGenericRequest<SetTutorialStepResponse>(request,
                (response) =>
                {
                    return response.setTutorialStepResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<SkipTutorialResponse> SkipTutorial(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // A request with no fields. The reply selector returns the skipTutorialResponse part.
            request.skipTutorialRequest = new SkipTutorialRequest();

            // send
            return this.SendGenericRequest<SkipTutorialResponse>(request,
                (response) =>
                {
                    return response.skipTutorialResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<SetTutorialFinishedResponse> SetTutorialFinished(ETutorialCategory _category, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Marks one tutorial category as finished.
            request.setTutorialFinishedRequest = new SetTutorialFinishedRequest();
            request.setTutorialFinishedRequest.category = _category;

            // send
            return this.SendGenericRequest<SetTutorialFinishedResponse>(request,
                (response) =>
                {
                    return response.setTutorialFinishedResponse;
                }, _callback, _scheduler);
        }
        #endregion

        #region mystery box

        public IAsyncDataResult<OpenMysteryBoxResponse> OpenMysteryBox(Quality.EQuality _quality, EMysteryBoxType _mysteryBoxType, string _assassinId, string _itemId, bool _startChain, bool _overspending, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends box quality and type, the item and assassin ids, and the chain and
            // overspending flags.
            request.openMysteryBoxRequest = new OpenMysteryBoxRequest();
            request.openMysteryBoxRequest.quality = _quality;
            request.openMysteryBoxRequest.mysteryBoxType = _mysteryBoxType;
            request.openMysteryBoxRequest.itemId = _itemId;
            request.openMysteryBoxRequest.startChain = _startChain;
            request.openMysteryBoxRequest.overspending = _overspending;
            request.openMysteryBoxRequest.assassinId = _assassinId;
            // send
            return this.SendGenericRequest<OpenMysteryBoxResponse>(request,
                (response) =>
                {
                    return response.openMysteryBoxResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ClaimMysteryBoxResponse> ClaimMysteryBox(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // A request with no fields. The reply selector returns the claimMysteryBoxResponse
            // part.
            request.claimMysteryBoxRequest = new ClaimMysteryBoxRequest();
            // send
            return this.SendGenericRequest<ClaimMysteryBoxResponse>(request,
                (response) =>
                {
                    return response.claimMysteryBoxResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<GetMysteryBoxInfoResponse> GetMysteryBoxInfo(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // A request with no fields. The reply selector returns the getMysteryBoxInfoResponse
            // part.
            request.getMysteryBoxInfoRequest = new GetMysteryBoxInfoRequest();
            // send
            return this.SendGenericRequest<GetMysteryBoxInfoResponse>(request,
                (response) =>
                {
                    return response.getMysteryBoxInfoResponse;
                }, _callback, _scheduler);
        }

        #endregion

        #region forge

        public IAsyncDataResult<ForgeResponse> Forge(List<string> _elementIds, Resource _expectedCost, int _expectedItemLevel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends the element ids to combine with the client's expected cost and item level. The
            // id list must not be null.
            request.forgeRequest = new ForgeRequest();
            request.forgeRequest.elementIds = _elementIds.ToArray();
            request.forgeRequest.expectedCost = _expectedCost;
            request.forgeRequest.expectedItemLevel = _expectedItemLevel;
            // send
            return this.SendGenericRequest<ForgeResponse>(request,
                (response) =>
                {
                    return response.forgeResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ForgeRerollResponse> ForgeReroll(Resource _expectedCost, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Sends only the expected cost of the reroll.
            request.forgeRerollRequest = new ForgeRerollRequest();
            request.forgeRerollRequest.expectedCost = _expectedCost;
            // send
            return this.SendGenericRequest<ForgeRerollResponse>(request,
                (response) =>
                {
                    return response.forgeRerollResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ForgeDuringTutorialResponse> ForgeDuringTutorial(List<string> _elementIds, Resource _expectedCost, int _expectedItemLevel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Same fields as Forge, using the tutorial request type.
            request.forgeDuringTutorialRequest = new ForgeDuringTutorialRequest();
            request.forgeDuringTutorialRequest.elementIds = _elementIds.ToArray();
            request.forgeDuringTutorialRequest.expectedCost = _expectedCost;
            request.forgeDuringTutorialRequest.expectedItemLevel = _expectedItemLevel;
            // send
            return this.SendGenericRequest<ForgeDuringTutorialResponse>(request,
                (response) =>
                {
                    return response.forgeDuringTutorialResponse;
                }, _callback, _scheduler);
        }

        public IAsyncDataResult<ForgeRerollDuringTutorialResponse> ForgeRerollDuringTutorial(Resource _expectedCost, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // Same field as ForgeReroll, using the tutorial request type.
            request.forgeRerollDuringTutorialRequest = new ForgeRerollDuringTutorialRequest();
            request.forgeRerollDuringTutorialRequest.expectedCost = _expectedCost;
            // send
            return this.SendGenericRequest<ForgeRerollDuringTutorialResponse>(request,
                (response) =>
                {
                    return response.forgeRerollDuringTutorialResponse;
                }, _callback, _scheduler);
        }
        #endregion

        #region ad rewards

        public IAsyncDataResult<CollectAdRewardsResponse> CollectAdRewards(AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            // A request with no fields. The reply selector returns the collectAdRewardsResponse
            // part.
            request.collectAdRewardsRequest = new CollectAdRewardsRequest();
            // send
            return this.SendGenericRequest<CollectAdRewardsResponse>(request,
                (response) =>
                {
                    return response.collectAdRewardsResponse;
                }, _callback, _scheduler);
        }

        #endregion

        #region ios shop

        /// <summary>
        /// Passes the receiving game object's name to the native shop. Without a native shop it
        /// does nothing.
        /// </summary>
        public void SetGameObjectName(string _gameObjectName)
        {
            if (this.m_ShopBase != null)
                this.m_ShopBase.SetNativeGameObjectName(_gameObjectName);
        }

        /// <summary>
        /// Asks the native shop to recover purchases. Without a native shop it does nothing.
        /// </summary>
        public void RecoverPurchases()
        {
            if (this.m_ShopBase != null)
                this.m_ShopBase.RecoverPurchases();
        }

        /// <summary>
        /// Passes the application username to the native shop. Without a native shop it does
        /// nothing.
        /// </summary>
        public void SetApplicationUsername(string _applicationUsername)
        {
            if (this.m_ShopBase != null)
                this.m_ShopBase.SetApplicationUsername(_applicationUsername);
        }

        /// <summary>
        /// Removes the transaction from the native shop's queue. Without a native shop it does
        /// nothing.
        /// </summary>
        public void FinishTransaction(string _transactionId)
        {
            if (this.m_ShopBase != null)
                this.m_ShopBase.RemoveTransactionFromQueue(_transactionId);
        }

        /// <summary>
        /// Asks the native shop to restore completed transactions. The answer comes back through
        /// OnNativeShopMessage with the restore-response state.
        /// </summary>
        public void RestoreCompletedTransactions()
        {
            if (this.m_ShopBase != null)
                this.m_ShopBase.RestoreCompletedTransactions();
        }

        /// <summary>
        /// Entry point for every JSON message from the native shop. A "request-token" other than -1
        /// completes the matching queued request with the raw JSON. Token -1 marks an unsolicited
        /// event: a restore answer raises the restore event, and a successful purchase or restore
        /// forwards its receipt for server verification.
        /// </summary>
        public void OnNativeShopMessage(string _jsonMessage)
        {
            // Input state is reset on every native shop message, even when no native shop exists.
            InputManager.ClearInputState();

            if (this.m_ShopBase != null)
            {
                try
                {
                    // The message must be a JSON object. Every field, the token included, arrives
                    // as a string and is parsed with int.Parse.
                    Dictionary<string, object> jsonDictionary = Json.Deserialize(_jsonMessage) as Dictionary<string, object>;

                    // A missing key, a non-string value or a non-numeric token throws, which ends
                    // handling of this message inside the catch block below.
                    int requestId = int.Parse((string)jsonDictionary["request-token"]);

                    // Tokens other than -1 answer a request from GetProductPricings or BuyProduct.
                    // Example: token "1" completes queue entry 1 if it is still present.
                    if (requestId != -1)
                    {
                        IAsyncDataResult<string> result = null;

                        // The same lock used when the entry was added ensures that a reply
                        // arriving during the native call waits until the entry exists.
                        lock(this.queue)
                        {
                            if(this.queue.ContainsKey(requestId))
                            {
                                result = this.queue[requestId];
                                // The raw JSON becomes the result, so OnProductPricingsResult or
                                // OnBuyProductResult parses it again on its own scheduler.
                                result.Complete(null, _jsonMessage, null, false);
                                this.queue.Remove(requestId);
                            }
                        }
                    }
                    else
                    {
                        // Unsolicited messages carry a state, a status and a message. For
                        // purchases and restores, the message is itself a JSON string.
                        int currentState = int.Parse((string)jsonDictionary["current-state"]);
                        int status = int.Parse((string)jsonDictionary["status"]);
                        string message = (string)jsonDictionary["message"];

                        // A restore answer only notifies listeners. Its status is reduced to a
                        // bool that is true only for c_shopResultSuccessful.
                        if(currentState == c_shopRestoreResponse)
                        {
                            if( null != this.RestoreShopResponseCallback )
                                this.RestoreShopResponseCallback( status == c_shopResultSuccessful ? true : false );
                        }

                        // Only successful purchase or restore states go further. Failed ones are
                        // dropped here without notice.
                        if(status == c_shopResultSuccessful && (currentState == c_shopStatePurchase || currentState == c_shopStateRestore))
                        {
                            string cost = string.Empty;
                            string currencyCode = string.Empty;
                            // The inner message is deserialized separately. Its keys decide which
                            // receipt shape, and so which verification path, applies.
                            Dictionary<string, object> innerMessage = Json.Deserialize(message) as Dictionary<string, object>;

                            // First shape: receipt data plus a transaction id, sent through
                            // SendReceipt.
                            if (innerMessage.ContainsKey("receipt-data") && innerMessage.ContainsKey("transactionId"))
                            {
                                String transactionId = innerMessage["transactionId"] as String;
                                String originalTransactionId = string.Empty;
                                // The original transaction id is optional and stays an empty
                                // string when absent.
                                if (innerMessage.ContainsKey("originalTransactionId"))
                                {
                                    originalTransactionId = innerMessage["originalTransactionId"] as String;
                                }                                
                                String receiptData = innerMessage["receipt-data"] as String;
                                String formattedPrice = innerMessage["formattedPrice"] as String;
                                String productId = innerMessage["productId"] as String;
                                cost = innerMessage["rawPrice"] as String;
                                currencyCode = innerMessage["currencyCode"] as String;

                                // Price, currency and product id go along with the receipt, so the
                                // verification request carries the purchase's pricing details.
                                SendReceipt(productId, transactionId, originalTransactionId, receiptData, currencyCode, cost, formattedPrice);
                            }
                            else if (innerMessage.ContainsKey("purchaseData") && innerMessage.ContainsKey("dataSignature"))
                            {
                                // Second shape: purchase data with a signature, sent through the
                                // Google receipt path.
                                String productId = innerMessage["productId"] as String;
                                String receiptData = innerMessage["purchaseData"] as String;
                                String receiptSignature = innerMessage["dataSignature"] as String;
                                String formattedPrice = innerMessage["formattedPrice"] as String;

                                cost = innerMessage["rawPrice"] as String;
                                currencyCode = innerMessage["currencyCode"] as String;

                                // A message that matches neither shape sends nothing.
                                SendGoogleReceipt(productId, receiptSignature, receiptData, currencyCode, cost, formattedPrice);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Hands the first receipt shape to the profile manager's VerifyReceipt, with the optional
        /// callback and scheduler.
        /// </summary>
        public void SendReceipt(string _productId, string _transactionId, string _originalTransactionId, string _receiptData, string _currencyCode, string _cost, string _formattedPrice, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            StateManager.Instance.ProfileManager.VerifyReceipt(_productId, _transactionId, _originalTransactionId, _receiptData, _currencyCode, _cost, _formattedPrice, _callback, _scheduler);
        }

        /// <summary>
        /// Hands the signed receipt shape to the profile manager's VerifyGoogleReceipt, with the
        /// optional callback and scheduler.
        /// </summary>
        public void SendGoogleReceipt(string _productId, string _receiptSignature, string _receiptData, string _currencyCode, string _cost, string _formattedPrice, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            StateManager.Instance.ProfileManager.VerifyGoogleReceipt(_productId, _receiptSignature, _receiptData, _currencyCode, _cost, _formattedPrice, _callback, _scheduler);
        }

        /// <summary>
        /// Builds the server-side check for a receipt with a transaction id. The price travels as
        /// the raw decimal string plus the formatted one.
        /// </summary>
        public IAsyncDataResult<VerifyReceiptResponse> VerifyReceipt(string _transactionId, string _originalTransactionId, string _receiptData, string _currencyCode, string _cost, string _formattedPrice, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            request.verifyReceiptRequest = new VerifyReceiptRequest();
            request.verifyReceiptRequest.receiptData = _receiptData;
            request.verifyReceiptRequest.transactionId = _transactionId;
            request.verifyReceiptRequest.originalTransactionId = _originalTransactionId;
            request.verifyReceiptRequest.currencyCode = _currencyCode;
            request.verifyReceiptRequest.costDecimal = _cost;
            request.verifyReceiptRequest.formattedPrice = _formattedPrice;
            // The device id is the user-id MD5 sum that NativeTools provides.
            request.verifyReceiptRequest.deviceId = NativeTools.GetUserIdMd5Sum();
            // The store country is set only when it is known. With a null or empty value the field
            // stays unset instead of being sent empty.
            if (!String.IsNullOrEmpty(DeviceManager.StoreCountry))
            {
                request.verifyReceiptRequest.storeCountry = DeviceManager.StoreCountry;
            }

            // send
            return this.SendGenericRequest<VerifyReceiptResponse>(request,
                (response) =>
                {
                    return response.verifyReceiptResponse;
                }, _callback, _scheduler);
        }

        /// <summary>
        /// Builds the server-side check for the signed receipt shape. The purchase data and
        /// signature go in their own fields, and device id and store country follow the same rules
        /// as in VerifyReceipt.
        /// </summary>
        public IAsyncDataResult<VerifyGoogleReceiptResponse> VerifyGoogleReceipt(string _receiptSignature, string _receiptData, string _currencyCode, string _cost, string _formattedPrice, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // request
            Request request = CreateRequest();
            request.verifyGoogleReceiptRequest = new VerifyGoogleReceiptRequest();
            request.verifyGoogleReceiptRequest.inAppPurchaseData = _receiptData;
            request.verifyGoogleReceiptRequest.inAppPurchaseSignature = _receiptSignature;
            request.verifyGoogleReceiptRequest.currencyCode = _currencyCode;
            request.verifyGoogleReceiptRequest.costDecimal = _cost;
            request.verifyGoogleReceiptRequest.formattedPrice = _formattedPrice;
            request.verifyGoogleReceiptRequest.deviceId = NativeTools.GetUserIdMd5Sum();
            if (!String.IsNullOrEmpty(DeviceManager.StoreCountry))
            {
                request.verifyGoogleReceiptRequest.storeCountry = DeviceManager.StoreCountry;
            }

            // send
            return this.SendGenericRequest<VerifyGoogleReceiptResponse>(request,
                (response) =>
                {
                    return response.verifyGoogleReceiptResponse;
                }, _callback, _scheduler);
        }

        /// <summary>
        /// Returns prices for the given product ids. With a native shop the answer arrives later
        /// through the queue and OnProductPricingsResult. Without one, the result completes at once
        /// with a fixed built-in price list that ignores the requested ids.
        /// </summary>
        public IAsyncDataResult<ProductPricings> GetProductPricings(string[] _productIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            // This outer result is what the caller holds. Its callback runs on the caller's
            // scheduler once it completes.
            var dataResult = new AsyncDataResult<ProductPricings>();
            dataResult.AddScheduledCallback(new ScheduledCallback(_callback, _scheduler));

            if (this.m_ShopBase != null)
            {
                // Each call gets a new positive id. Two calls in a row get, say, 5 and 6, so their
                // native replies complete different entries.
                int requestId = System.Threading.Interlocked.Increment(ref requestTxId);

                // The outer result is passed as state, so OnProductPricingsResult can read it back
                // from AsyncState and complete it.
                var asyncResult = new AsyncDataResult<string>(dataResult);
                // The raw native JSON is parsed on the inherited dispatcher, not on whatever path
                // delivered the native message.
                asyncResult.AddScheduledCallback(new ScheduledCallback(OnProductPricingsResult, m_dispatcher));

                // The entry is added and the native request started under one lock, so a reply
                // cannot look for the id before the entry is in the queue.
                lock (queue)
                {
                    queue.Add(requestId, asyncResult);
                    // The array length is passed along with the ids. A null array would throw
                    // here.
                    this.m_ShopBase.RequestProductFromStore(requestId, _productIds, _productIds.Length);
                }
            }
            else
            {
                // Without a native shop, every requested id is ignored and the same fixed list of
                // product ids and price strings is returned.
                var prices = new ProductPricings();
                var price = new ProductPricing();

                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.htpack01";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "69,99$";
                price.productId = "com.valdemex.acier.htpack02";
                prices.prices = prices.prices.Add(price);
                
                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.alvoria.acier.HCPack01";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "9,99$";
                price.productId = "com.alvoria.acier.HCPack02";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "24,99$";
                price.productId = "com.alvoria.acier.HCPack03";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "49,99$";
                price.productId = "com.alvoria.acier.HCPack04";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "89,99$";
                price.productId = "com.alvoria.acier.HCPack05";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "1,99$";
                price.productId = "com.valdemex.acier.campaign02forlinonconsumable";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.outfittier01";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.outfittier02";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.outfittier03";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.outfittier04";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.outfittier05";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.outfittier06";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.outfittier07";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "1,99$";
                price.productId = "com.valdemex.acier.starterpack01berserker";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.heroicpack01berserker";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "1,99$";
                price.productId = "com.valdemex.acier.starterpack02shadowblade";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.heroicpack02shadowblade";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "1,99$";
                price.productId = "com.valdemex.acier.starterpack03trickster";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.heroicpack03trickster";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "1,99$";
                price.productId = "com.valdemex.acier.starterpack04thief";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "4,99$";
                price.productId = "com.valdemex.acier.heroicpack04thief";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "19,99$";
                price.productId = "com.valdemex.acier.legacypack01aguilar";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "19,99$";
                price.productId = "com.valdemex.acier.legacypack02altair";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "19,99$";
                price.productId = "com.valdemex.acier.legacypack03duelist";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "19,99$";
                price.productId = "com.valdemex.acier.legacypack04kenway";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "19,99$";
                price.productId = "com.valdemex.acier.legacypack05ezio";
                prices.prices = prices.prices.Add(price);

                price = new ProductPricing();
                price.productPrice = "19,99$";
                price.productId = "com.valdemex.acier.legacypack06revelations";
                prices.prices = prices.prices.Add(price);

                // Completion is flagged as not synchronous, even though it happens before the
                // method returns.
                dataResult.Complete(null, prices, null, false);
            }

            // With a native shop, the returned result is still pending and completes only when a
            // matching reply reaches OnNativeShopMessage.
            return dataResult;
        }

        /// <summary>
        /// Turns the raw JSON reply into product pricings or a shop error and completes the
        /// caller's outer result. Every failure, parse errors included, becomes an unspecified shop
        /// error instead of leaving that result pending.
        /// </summary>
        protected void OnProductPricingsResult(IAsyncResult _asyncResult)
        {
            // The inner result holds the JSON string. The outer typed result comes from its
            // AsyncState, as set up in GetProductPricings.
            var asyncResult = _asyncResult as AsyncDataResult<string>;
            // A missing outer result is tolerated: each completion below is guarded by a null
            // check.
            var dataResult = _asyncResult.AsyncState as AsyncDataResult<ProductPricings>;
            string jsonMessage = null;

            try
            {
                // If the result is not a string result, the else branch reports an unspecified
                // shop error.
                if (null != asyncResult)
                {
                    jsonMessage = asyncResult.Result();
                    Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonMessage) as Dictionary<string, object>;
                    int currentState = int.Parse((string)jsonDictionary["current-state"]);
                    int status = int.Parse((string)jsonDictionary["status"]);
                    string message = (string)jsonDictionary["message"];

                    // On failure, the message holds a numeric native error code rather than
                    // product data.
                    if (status != c_shopResultSuccessful)
                    {
                        if (null != dataResult)
                        {
                            // A message that is not a number becomes -1 and falls into the
                            // unspecified case.
                            int errorCode;
                            try
                            {
                                errorCode = int.Parse(message);
                            }
                            catch (Exception)
                            {
                                errorCode = -1;
                            }

                            ErrorCategory category = ErrorCategory.CLIENT_HC_SHOP;
                            ErrorCode acierCode;
                            // Maps native codes to shop error codes. Example: message "3" or "502"
                            // gives INTERNET_UNAVAILABLE, "504" gives CLIENT_NOT_READY, and "201"
                            // or any unlisted code gives SHOP_UNSPECIFIED.
                            switch (errorCode)
                            {
                                case 202: acierCode = ErrorCode.ERROR_CODE_SHOP_DEVELOPER_ERROR; break;
                                case 204: acierCode = ErrorCode.ERROR_CODE_SHOP_ITEM_UNAVAILABLE; break;
                                case 501: acierCode = ErrorCode.ERROR_CODE_SHOP_STORE_UNAVAILABLE; break;
                                case 502:
                                case 3: acierCode = ErrorCode.ERROR_CODE_SHOP_INTERNET_UNAVAILABLE; break;
                                case 503: acierCode = ErrorCode.ERROR_CODE_SHOP_STORE_ACCOUNT_REQUIRED; break;
                                case 504: acierCode = ErrorCode.ERROR_CODE_SHOP_CLIENT_NOT_READY; break;
                                case 201:
                                case -1:
                                default: acierCode = ErrorCode.ERROR_CODE_SHOP_UNSPECIFIED; break;
                            }
                            dataResult.Complete(null, null, new AcierErrorException(new Error.Error(acierCode, category), null), false);
                        }
                    }
                    else
                    {
                        // On success, the message is a JSON array of objects, one per product. A
                        // non-array throws and is reported as unspecified.
                        List<object> innerMessage = (List<object>)Json.Deserialize(message);
                        ProductPricings productPricings = new ProductPricings();
                        // Every array element must be an object. Any other element type throws
                        // during the cast in the loop.
                        foreach(Dictionary<string, object> item in innerMessage)
                        {
                            string productId = string.Empty;
                            string productPrice = string.Empty;

                            // Products missing either "m_id" or "m_price" are skipped. Example:
                            // [{"m_id":"a","m_price":"1"},{"m_id":"b"}] yields one pricing, for
                            // "a".
                            if (EveryplayDictionaryExtensions.TryGetValue<string>(item, "m_id", ref productId) && EveryplayDictionaryExtensions.TryGetValue<string>(item, "m_price", ref productPrice))
                            {
                                var productPricing = new ProductPricing();
                                productPricing.productId = productId;
                                productPricing.productPrice = productPrice;
                                productPricings.prices = productPricings.prices.Add(productPricing);
                            }
                               
                        }

                        // The pricings may hold fewer entries than were requested. Nothing is done
                        // for ids the store did not return.
                        if (null != dataResult)
                            dataResult.Complete(null, productPricings, null, false);
                    }
                }
                else
                {
                    // An unexpected result type still completes the caller, with an unspecified
                    // shop error.
                    if (null != dataResult)
                        dataResult.Complete(null, null, new AcierErrorException(new Error.Error(ErrorCode.ERROR_CODE_SHOP_UNSPECIFIED, ErrorCategory.CLIENT_HC_SHOP), null), false);
                }
            }
            catch (Exception)
            {
                // Any exception, such as a missing key, bad JSON or a failed cast, ends in the
                // same unspecified shop error.
                if (null != dataResult)
                    dataResult.Complete(null, null, new AcierErrorException(new Error.Error(ErrorCode.ERROR_CODE_SHOP_UNSPECIFIED, ErrorCategory.CLIENT_HC_SHOP), null), false);
            }
        }

        /// <summary>
        /// Starts a store purchase of one product. With a native shop the request is queued under a
        /// new id and completed by OnBuyProductResult. Without one, the result fails at once with
        /// HC_SHOP_NOT_SUPPORTED_ON_THIS_PLATFORM.
        /// </summary>
        public IAsyncDataResult<VerifyReceiptResponse> BuyProduct(string _productId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            var dataResult = new AsyncDataResult<VerifyReceiptResponse>();
            dataResult.AddScheduledCallback(new ScheduledCallback(_callback, _scheduler));

            if (this.m_ShopBase != null)
            {
                // The id comes from the same counter as GetProductPricings, so pricing and
                // purchase requests never share an id.
                int requestId = System.Threading.Interlocked.Increment(ref requestTxId);

                var asyncResult = new AsyncDataResult<string>(dataResult);
                // The reply is parsed on the inherited dispatcher by OnBuyProductResult, and the
                // outer result is carried as AsyncState.
                asyncResult.AddScheduledCallback(new ScheduledCallback(OnBuyProductResult, m_dispatcher));

                // Adding the entry and starting the native purchase under one lock keeps a fast
                // reply from missing its queue entry.
                lock (queue)
                {
                    queue.Add(requestId, asyncResult);
                    this.m_ShopBase.BuyProduct(requestId, _productId);
                }
            }
            else
            {
                // This failure is flagged as synchronous, since it is decided before the method
                // returns.
                dataResult.Complete(null, null, new AcierErrorException(new Error.Error(ErrorCode.HC_SHOP_NOT_SUPPORTED_ON_THIS_PLATFORM, ErrorCategory.CLIENT_HC_SHOP), null), true);
            }

            return dataResult;
        }

        /// <summary>
        /// Turns the native purchase reply into success or a mapped shop error for the caller's
        /// result. Parse failures and unexpected result types become unspecified shop errors.
        /// </summary>
        protected void OnBuyProductResult(IAsyncResult _asyncResult)
        {
            var asyncResult = _asyncResult as AsyncDataResult<string>;
            var dataResult = _asyncResult.AsyncState as AsyncDataResult<VerifyReceiptResponse>;
            string jsonMessage = null;

            try
            {
                if (null != asyncResult)
                {
                    // The reply must be a JSON object with string fields "current-state", "status"
                    // and "message". A missing key throws and is reported as unspecified.
                    jsonMessage = asyncResult.Result();
                    Dictionary<string, object> jsonDictionary = Json.Deserialize(jsonMessage) as Dictionary<string, object>;
                    int currentState = int.Parse((string)jsonDictionary["current-state"]);
                    int status = int.Parse((string)jsonDictionary["status"]);
                    string message = (string)jsonDictionary["message"];

                    // On a failed status, the message is parsed as a numeric error code; a
                    // non-number becomes -1.
                    if (status != c_shopResultSuccessful)
                    {
                        if (null != dataResult)
                        {
                            int errorCode;
                            try
                            {
                                errorCode = int.Parse(message);
                            }
                            catch (Exception)
                            {
                                errorCode = -1;
                            }

                            ErrorCategory category = ErrorCategory.CLIENT_HC_SHOP;
                            ErrorCode acierCode;
                            // Maps native purchase codes to shop errors. Example: "506" gives
                            // TRANSACTION_CANCELLED, "4" or "355" gives PERMANENT_PROBLEM, "3" or
                            // "502" gives INTERNET_UNAVAILABLE, and "350", "-1" or any unlisted
                            // code gives SHOP_UNSPECIFIED.
                            switch (errorCode)
                            {
                                case 1: acierCode = ErrorCode.ERROR_CODE_SHOP_PURCHASE_IN_PROGRESS; break;
                                case 2: acierCode = ErrorCode.ERROR_CODE_SHOP_PRODUCT_OWNED; break;
                                case 3:
                                case 502: acierCode = ErrorCode.ERROR_CODE_SHOP_INTERNET_UNAVAILABLE; break;
                                case 8: acierCode = ErrorCode.ERROR_CODE_SHOP_NO_TRANSACTION_EXIST; break;
                                case 500: acierCode = ErrorCode.ERROR_CODE_SHOP_INVALID_REQUEST; break;
                                case 501: acierCode = ErrorCode.ERROR_CODE_SHOP_STORE_UNAVAILABLE; break;
                                case 503: acierCode = ErrorCode.ERROR_CODE_SHOP_STORE_ACCOUNT_REQUIRED; break;
                                case 504: acierCode = ErrorCode.ERROR_CODE_SHOP_CLIENT_NOT_READY; break;
                                case 505: acierCode = ErrorCode.ERROR_CODE_SHOP_TRANSACTION_ALREADY_FINISHED; break;
                                case 506: acierCode = ErrorCode.ERROR_CODE_SHOP_TRANSACTION_CANCELLED; break;
                                case 507: acierCode = ErrorCode.ERROR_CODE_SHOP_RECEIPT_REQUIRED; break;
                                case 508: acierCode = ErrorCode.ERROR_CODE_SHOP_INVALID_RECEIPT; break;
                                case 300: acierCode = ErrorCode.ERROR_CODE_SHOP_BILLING_UNSUPPORTED; break;
                                case 351: acierCode = ErrorCode.ERROR_CODE_SHOP_SERVICE_DISCONNECTED; break;
                                case 352: acierCode = ErrorCode.ERROR_CODE_SHOP_FEATURE_NOT_SUPPORTED; break;
                                case 353: acierCode = ErrorCode.ERROR_CODE_SHOP_CLASS_INICONSISTEN; break;
                                case 354: acierCode = ErrorCode.ERROR_CODE_SHOP_TEMPORARY_PROBLEM; break;
                                case 4:
                                case 355: acierCode = ErrorCode.ERROR_CODE_SHOP_PERMANENT_PROBLEM; break;
                                case 402: acierCode = ErrorCode.ERROR_CODE_SHOP_DEVELOPER_ERROR; break;
                                case 7: acierCode = ErrorCode.HC_SHOP_ITEM_ALREADY_OWNED; break;
                                case -1:
                                case 350:
                                default: acierCode = ErrorCode.ERROR_CODE_SHOP_UNSPECIFIED; break;
                            }
                            dataResult.Complete(null, null, new AcierErrorException(new Error.Error(acierCode, category), null), false);
                        }
                    }
                    else
                    {
                        if (null != dataResult)
                        {
                            // A successful reply completes with a new, empty
                            // VerifyReceiptResponse. Receipt data is not read from this message.
                            VerifyReceiptResponse verifyReceiptResponse = new VerifyReceiptResponse();
                            dataResult.Complete(null, verifyReceiptResponse, null, false);
                        }
                    }
                }
                else
                {
                    // An unexpected result type completes the caller with an unspecified shop
                    // error.
                    if (null != dataResult)
                        dataResult.Complete(null, null, new AcierErrorException(new Error.Error(ErrorCode.ERROR_CODE_SHOP_UNSPECIFIED, ErrorCategory.CLIENT_HC_SHOP), null), false);
                }
            }
            catch (Exception)
            {
                // Any exception while parsing completes the caller with an unspecified shop error,
                // so the outer result never stays pending here.
                if (null != dataResult)
                    dataResult.Complete(null, null, new AcierErrorException(new Error.Error(ErrorCode.ERROR_CODE_SHOP_UNSPECIFIED, ErrorCategory.CLIENT_HC_SHOP), null), false);
            }
        }
        #endregion

        /// <summary>
        /// Checks the version again, then authenticates with the cached credentials, reporting to
        /// _callback. It requires an earlier FirstLogin, since it uses m_credentials as they stand.
        /// </summary>
        public void ReAuthenticate(AsyncCallback _callback)
        {
            CheckVersion(delegate(IAsyncResult response)
                {
                    // The version result must be an AsyncErrorResult. If the check itself failed,
                    // the caller receives that result directly and authentication is skipped.
                    if (((AsyncErrorResult)response).Exception != null)
                    {
                        // The callback is invoked synchronously here, not through the dispatcher.
                        _callback.Invoke(response);
                    }
                    else
                    {
                        ((AsyncErrorResult)response).AddScheduledCallback(new ScheduledCallback(_callback, m_dispatcher));

                        try
                        {
                            // A version mismatch throws here, before any authentication is sent,
                            // and ends up in the catch block below.
                            CheckVersionResultNeedUpdate(response);

                            // On success, Authenticate gets the same callback, so the caller is
                            // notified both through the version result and through the
                            // authentication result.
                            Authenticate(Main.Instance.SignedData, Main.Instance.Signature, m_credentials, _callback, null);
                        }
                        catch (Exception e)
                        {
                            ((AsyncErrorResult)response).Complete(e, true);
                        }
                    }
                });
        }
    }
}
