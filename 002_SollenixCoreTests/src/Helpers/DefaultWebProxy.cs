/*
 * Wraps a swappable inner IWebProxy and forwards every proxy call to it. When HttpUtils reports a
 * proxy as enabled, the system default proxy is used at once. Otherwise, an empty WebProxy stands
 * in, so destinations are reached directly. A thread-pool job then makes the system default proxy
 * resolve a sample address and swaps it in. The lock-guarded BaseProxy property is the only state
 * shared between that background job and callers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading;
using SolleNix.Utils.Http;

namespace Sollenix.Core.Tests.Helpers
{
    public class DefaultWebProxy : IWebProxy
    {
        /// <summary>
        /// Current inner proxy; it is replaced at most once, by InitializeDefaultProxy, and is read
        /// and written only through BaseProxy.
        /// </summary>
        private IWebProxy m_BaseProxy;
        private readonly object m_SyncRoot = new object();

        [SuppressMessage("Microsoft.Usage", "CA2214:DisableVirtualMembers")]
        public DefaultWebProxy()
        {
            // With a proxy enabled the system default is taken directly, and no background job is
            // queued.
            if (HttpUtils.IsProxyEnabled)
            {
                BaseProxy = WebRequest.DefaultWebProxy;
            }
            else
            {
                // A WebProxy with no address returns each destination unchanged, so requests go
                // direct until the swap below happens.
                BaseProxy = new WebProxy();
                ThreadPool.QueueUserWorkItem((obj) => InitializeDefaultProxy());
            }
        }

        /// <summary>
        /// The lock makes the swap on the thread-pool thread visible to callers of GetProxy,
        /// IsBypassed and Credentials.
        /// </summary>
        private IWebProxy BaseProxy
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_BaseProxy;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_BaseProxy = value;
                }
            }
        }

        private void InitializeDefaultProxy()
        {
            try
            {
                try
                {
                    Console.WriteLine("Initializing default proxy");
                    var tempUri = new Uri("http://api.sollenix.com/");
                    // Resolving a sample address forces the system default proxy to do its setup
                    // work here, on the background thread, rather than on a caller's first
                    // request.
                    var proxy = WebRequest.DefaultWebProxy.GetProxy(tempUri);
                    Console.WriteLine("Default proxy has been initialized.");

                    // GetProxy returns the destination itself when no proxy applies, so a
                    // different Uri means requests will go through a proxy.
                    if (tempUri != proxy)
                    {
                        Console.WriteLine("Requests are proxified to {0}", proxy);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Cannot initialize default proxy: {0}", e);
                }
            }
            finally
            {
                // The swap happens in finally, so the system default replaces the placeholder even
                // when resolving the sample address failed.
                BaseProxy = WebRequest.DefaultWebProxy;
            }
        }

        public Uri GetProxy(Uri destination)
        {
            return BaseProxy.GetProxy(destination);
        }

        public bool IsBypassed(Uri host)
        {
            return BaseProxy.IsBypassed(host);
        }

        public ICredentials Credentials
        {
            get
            {
                return BaseProxy.Credentials;
            }
            set
            {
                // Credentials go to whichever proxy is current at the time of the call; the later
                // swap does not carry them over.
                BaseProxy.Credentials = value;
            }
        }

        public override string ToString()
        {
            return "DefaultWebProxy";
        }
    }
}
