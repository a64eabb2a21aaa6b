namespace LORNEREX.Mobile.Net {

    using System;
    using System.Net;

#if !DEBUG_RELEASED
    [CLSCompliant(false)]
#endif
    public sealed class WebProxyBypassWrapper : IWebProxy {

        private const string mHackProxyUri = "127.0.0.1:8888";

        private readonly IWebProxy mWebProxy;
        private readonly WebProxy mBypassList;

        public WebProxyBypassWrapper(IWebProxy webProxy, string[] bypassList) {
            if (webProxy == null) {
                throw new ArgumentNullException();
            }

            mWebProxy = webProxy;
            mBypassList = new WebProxy(mHackProxyUri);

            if (bypassList != null) {
                mBypassList.BypassList = bypassList;
            }
        }

        public IWebProxy WebProxy {
            get {
                return mWebProxy;
            }
        }

        public string[] AdditionalBypassList {
            get {
                return mBypassList.BypassList;
            }
        }

        #region IWebProxy Members
        public ICredentials Credentials {
            get {
                return mWebProxy.Credentials;
            }
            set {
                mWebProxy.Credentials = value;
            }
        }

        public Uri GetProxy(Uri destination) {
            if (mBypassList.IsBypassed(destination)) {
                return destination;
            }

            return mWebProxy.GetProxy(destination);
        }

        public bool IsBypassed(Uri host) {
            if (mWebProxy.IsBypassed(host)) {
                return true;
            }

            return mBypassList.IsBypassed(host);
        }
        #endregion
    }
}
