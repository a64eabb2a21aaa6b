/*
 * Keeps WebRequest.DefaultWebProxy in line with the device's current proxy. The static constructor
 * captures the system proxy once, wrapped with any no_proxy bypass entries. Awake can register
 * UpdateWebProxy with NetworkMonitor as a connection-repair callback, then runs it once.
 * UpdateWebProxy prefers a proxy read from Android system properties and falls back to the
 * captured system proxy. It returns true only when it replaces the default proxy.
 */
using System;
using System.Net;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// Automatically handles proxy host updates in game environments
    /// </summary>
    public sealed class WebProxyMonitor : MonoBehaviour
    {
        private static readonly IWebProxy mSystemWebProxy;

        [SerializeField] private string[] m_DevelopmentBypassList;
        [SerializeField] private bool m_RepairConnection = true;

        static WebProxyMonitor()
        {
            IWebProxy webProxy = WebRequest.GetSystemWebProxy();

            if (!ReferenceEquals(webProxy, null))
            {
                // Lowercase no_proxy wins, and NO_PROXY is read only when it is unset. Entries are
                // split on ';', so "hostA;hostB" gives two bypass entries.
                string noProxy = Environment.GetEnvironmentVariable("no_proxy");

                if (noProxy == null)
                    noProxy = Environment.GetEnvironmentVariable("NO_PROXY");

                if (noProxy != null)
                {
                    var bypassList = noProxy.Split(';');
                    webProxy = new WebProxyBypassWrapper(webProxy, bypassList);
                }
            }

            mSystemWebProxy = webProxy;
        }

        private void Awake()
        {
            if (this.m_RepairConnection)
                NetworkMonitor.EnregisterRepairConnection(this.UpdateWebProxy);

            this.UpdateWebProxy();
        }

        private bool UpdateWebProxy()
        {
            IWebProxy webProxy = DetectConnectionWebProxy();

            if (ReferenceEquals(webProxy, null))
                webProxy = mSystemWebProxy;

            IWebProxy currentProxy = WebRequest.DefaultWebProxy;

            // The same proxy object as the current default means nothing changed.
            if (ReferenceEquals(webProxy, currentProxy))
                return false;

            var webProxyObj = webProxy as WebProxy;

            if (!ReferenceEquals(webProxyObj, null))
            {
                var currentProxyBypass = currentProxy as WebProxyBypassWrapper;

                // A current proxy wrapped in WebProxyBypassWrapper is unwrapped first, so an
                // already applied proxy with the same Address also counts as unchanged.
                var currentProxyObj = ReferenceEquals(currentProxyBypass, null) ? currentProxy as WebProxy : currentProxyBypass.WebProxy as WebProxy;

                if (!ReferenceEquals(currentProxyObj, null) && webProxyObj.Address == currentProxyObj.Address)
                    return false;
            }

            // The development bypass list is layered onto every newly applied proxy, but never
            // onto a null one.
            if (!ReferenceEquals(this.m_DevelopmentBypassList, null) && this.m_DevelopmentBypassList.Length > 0 && !ReferenceEquals(webProxy, null))
                webProxy = new WebProxyBypassWrapper(webProxy, this.m_DevelopmentBypassList);

            WebRequest.DefaultWebProxy = webProxy;
            return true;
        }

        private static WebProxy DetectConnectionWebProxy()
        {
            // Only Android is probed; on every other platform this returns null and the system
            // proxy is used.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    var jcSystem = new AndroidJavaClass("java.lang.System");

                    try
                    {
                        string host = jcSystem.CallStatic<string>("getProperty", "http.proxyHost");

                        // With no http.proxyHost property this returns null, and UpdateWebProxy
                        // falls back to the proxy captured by the static constructor.
                        if (String.IsNullOrEmpty(host))
                            return null;

                        int port;
                        string port_string = jcSystem.CallStatic<string>("getProperty", "http.proxyPort");
                        // A parseable port such as "8080" gives WebProxy(host, 8080); otherwise
                        // the proxy is built from the host string alone.
                        var webProxy = Int32.TryParse(port_string, out port) ? new WebProxy(host, port) : new WebProxy(host);
                        string nonProxyHosts = jcSystem.CallStatic<string>("getProperty", "http.nonProxyHosts");

                        if (!String.IsNullOrEmpty(nonProxyHosts))
                        {
                            // Java's nonProxyHosts separates entries with '|', so "hostA|hostB"
                            // becomes two BypassList entries.
                            var bypassList = nonProxyHosts.Split('|');

                            if (bypassList.Length > 0)
                                webProxy.BypassList = bypassList;
                        }

                        return webProxy;
                    }
                    finally
                    {
                        // The finally block disposes the Java class handle on every exit,
                        // including the early null return.
                        if (jcSystem != null)
                            jcSystem.Dispose();
                    }
            }

            return null;
        }
    }
}
