/*
 * Sits between mail screens and the server: each request goes through UINetworkAdaptor to
 * ProfileManager, results are written into MailCache, and callers always receive MailCache.Headers
 * or a body. Init must run first; it initialises the cache and subscribes to its events. Those
 * cache events are re-raised as OnHeaderAdded, OnHeaderRemoved and OnMailWasRead, and additions
 * and removals also raise OnMailsChanged. Processing an accepted resource gift pauses wallet
 * profile sync until the result arrives.
 */
using SolraDor.Utils;
using System.Linq;
using System.Collections.Generic;

using AcierProtocol;

using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;

using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;

using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.UI.State.MailManager {
    public class MailManager {

        #region Events

        public delegate void HandleMailsChanged(List<MailHeader> _headers);

        public event HandleMailsChanged OnMailsChanged;
        public event HandleMailsChanged OnHeaderRemoved;
        public event HandleMailsChanged OnHeaderAdded;
        public event HandleMailsChanged OnMailWasRead;

        public event GiftProcessedCallback OnGiftProcessedSuccessful;
        public delegate void GiftProcessedCallback(MailHeader _header, MailBody _body);
        #endregion

        #region Public Variables

        public delegate void AsyncHeadersCallback(List<MailHeader> _headers);

        public delegate void AsyncMailBodyCallback(MailBody _body);

        #endregion

        #region Public Functions

        /// <summary>
        /// Each call adds the three handlers again, so calling Init twice makes every cache event
        /// raise this manager's events twice.
        /// </summary>
        public void Init() {
            MailCache.Init();

            MailCache.OnHeaderAdded += OnCacheHeaderAdded;
            MailCache.OnMailRemoved += OnCacheMailRemoved;
            MailCache.OnMailRead += OnMailRead;
        }

        ~MailManager() {
            MailCache.OnHeaderAdded -= OnCacheHeaderAdded;
            MailCache.OnMailRemoved -= OnCacheMailRemoved;
            MailCache.OnMailRead -= OnMailRead;
        }

        /// <summary>
        /// Counts headers with isRead false; returns 0 while the cache holds no header list.
        /// </summary>
        public int UnreadMails {
            get {
                List<MailHeader> headers = MailCache.Headers;
                if (headers == null)
                    return 0;

                return headers.Count(_x => !_x.isRead);
            }
        }

        public UIRequestToken GetMailHeaders(AsyncHeadersCallback _callback) {
            // The sync time is read when the request is made, so the server returns mail relative
            // to the cache state at that moment.
            long lastMail = MailCache.LastSyncTime;

            // A null callback is replaced by a no-op, so OnMailHeadersResult still updates the
            // cache.
            System.AsyncCallback requestCallback = _ar => OnMailHeadersResult(_ar, _callback ?? DefaultHeaderHandler);
            return UINetworkAdaptor.NetworkRequest(_result => Singleton<StateManager>.Instance.ProfileManager.GetMailHeaders(lastMail, 0, _result), null, requestCallback);
        }

        public UIRequestToken GetMailBody(MailHeader _header, AsyncMailBodyCallback _callback) {
            _callback = _callback ?? DefaultBodyHandler;

            MailBody cachedBody = MailCache.GetMailBody(_header);
            // A cached body is delivered synchronously and an empty token is returned; only a
            // cache miss reaches the network.
            if (cachedBody != null) {
                _callback(cachedBody);
            }
            else {
                System.AsyncCallback requestCallback = _ar => OnMailBodyResult(_ar, _callback, _header);
                return UINetworkAdaptor.BlockedNetworkRequest(_result => Singleton<StateManager>.Instance.ProfileManager.GetMailBody(_header.headerId, _result), null, requestCallback);
            }

            return new UIRequestToken();
        }

        public UIRequestToken DeleteMail(MailHeader _header, AsyncHeadersCallback _callback) {
            List<MailHeader> headerList = new List<MailHeader>() { _header };
            return DeleteMails(headerList, _callback);
        }

        public UIRequestToken DeleteMails(List<MailHeader> _headers, AsyncHeadersCallback _callback) {
            List<string> ids = _headers.ConvertAll(_x => _x.headerId);
            // With no ids, no request is made and the callback is not invoked.
            if(ids.Count == 0)
                return new UIRequestToken();

            System.AsyncCallback requestCallback = _ar => OnDeleteMailResult(_ar, _callback ?? DefaultHeaderHandler, ids);
            return UINetworkAdaptor.BlockedNetworkRequest(_result => Singleton<StateManager>.Instance.ProfileManager.DeleteMails(ids, _result), null, requestCallback);
        }

        public UIRequestToken ProcessMail(MailHeader _header, MailBody _body, bool _accept, AsyncHeadersCallback _callback) {
            // Wallet sync is paused only for accepted resource gifts; OnProcessMailResult decides
            // when it resumes.
            if(_body.IsResourceGift() && _accept)
               Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;

            System.AsyncCallback requestCallback = _ar => OnProcessMailResult(_ar, _callback ?? DefaultHeaderHandler, _header, _body, _accept);
            return UINetworkAdaptor.BlockedNetworkRequest(_result => Singleton<StateManager>.Instance.ProfileManager.ProcessMail(_header.headerId, _accept, _result), null, requestCallback);
        }

        #endregion

        #region Private Functions

        private void OnMailHeadersResult(System.IAsyncResult _asyncResult, AsyncHeadersCallback _callback) {
            // Null fields in the response and AcierErrorException are swallowed, so the callback
            // always receives the current cache contents.
            if(!_asyncResult.IsError()) {
                try {
                    MailHeader[] headers = ((AsyncDataResult<GetMailHeadersResponse>)_asyncResult).Result().headers.headers;
                    MailCache.AddHeaders(headers);
                } catch(System.NullReferenceException) { } catch(AcierErrorException) { }
            }

            _callback(MailCache.Headers);
        }

        private void OnMailBodyResult(System.IAsyncResult _asyncResult, AsyncMailBodyCallback _callback, MailHeader _header) {
            // On error the header may be dropped from the cache and the callback gets null. It
            // also gets null when Result() throws AcierErrorException, since body stays unset.
            if(_asyncResult.IsError()) {
                HandleMailRemoval(_asyncResult, _header);
                _callback(null);
            }
            else {
                MailBody body = null;
                try {
                    body = ((AsyncDataResult<GetMailBodyResponse>)_asyncResult).Result().mailBody;
                    MailCache.AddBody(_header, body);
                } catch(AcierErrorException) { }
                _callback(body);
            }
        }

        private void OnDeleteMailResult(System.IAsyncResult _asyncResult, AsyncHeadersCallback _callback, List<string> _toDelete) {
            if(_asyncResult.IsError()) {
                _callback(MailCache.Headers);
            }
            else {
                try {
                    string[] failed = ((AsyncDataResult<DeleteMailsResponse>)_asyncResult).Result().failedIds;
                    // Only ids the server did not report as failed leave the cache. Example:
                    // deleting [a,b,c] with failedIds [b] removes a and c. This list is the one
                    // DeleteMails built, so it is changed in place.
                    _toDelete.RemoveAll(_x => failed.Contains(_x));
                    MailCache.RemoveMails(_toDelete);
                } catch(System.NullReferenceException) { } catch(AcierErrorException) { }

                _callback(MailCache.Headers);
            }
        }

        private void OnProcessMailResult(System.IAsyncResult _asyncResult, AsyncHeadersCallback _callback, MailHeader _header, MailBody _body, bool _accepted) {
            if(_asyncResult.IsError()) {
                // On error sync always resumes, and the mail is removed if the error result asks
                // for it.
                Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = true;
                HandleMailRemoval(_asyncResult, _header);
            }
            else {
                try {
                    // When an accepted gift is handed to OnGiftProcessedSuccessful, wallet sync is
                    // not re-enabled here; in every other success case it is.
                    if(_accepted && _body.attachment.gift != null && OnGiftProcessedSuccessful != null)
                        OnGiftProcessedSuccessful(_header, _body);
                    else
                        Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = true;

                    // The header leaves the cache only when the server reports removeMail.
                    bool removed = ((AsyncDataResult<ProcessMailResponse>)_asyncResult).Result().removeMail;
                    if(removed)
                        MailCache.RemoveHeader(_header);
                } catch(AcierErrorException) { }
            }

            _callback(MailCache.Headers);
        }

        #endregion

        #region Private Functions

        private void OnCacheChanged() {
            OnMailsChanged?.Invoke(MailCache.Headers);
        }

        private void OnCacheMailRemoved() {
            OnHeaderRemoved?.Invoke(MailCache.Headers);
            OnCacheChanged();
        }

        private void OnCacheHeaderAdded() {
            OnHeaderAdded?.Invoke(MailCache.Headers);
            OnCacheChanged();
        }

        /// <summary>
        /// Only an AsyncErrorResult whose ShouldRemoveMail() is true removes the header; other
        /// error results leave the cache untouched.
        /// </summary>
        private void HandleMailRemoval(System.IAsyncResult _asyncResult, MailHeader _header) {
            var errorResult = _asyncResult as AsyncErrorResult;
            if (errorResult != null && errorResult.ShouldRemoveMail())
            {
                MailCache.RemoveHeader(_header);
            }
        }

        private void OnMailRead(MailHeader _header, bool _read)
        {
            // Forwarded only when the mail became read; marking it unread raises nothing.
            if (OnMailWasRead != null && _read)
                OnMailWasRead(new List<MailHeader>() { _header });
        }

        #endregion

        #region Private Static Functions

        /// <summary>
        /// No-op fallbacks used when callers pass a null callback.
        /// </summary>
        private static void DefaultHeaderHandler(List<MailHeader> _headers) { }

        private static void DefaultBodyHandler(MailBody _body) { }

        #endregion
    }
}
