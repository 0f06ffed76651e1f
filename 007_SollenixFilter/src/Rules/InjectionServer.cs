namespace Sollenix.Filter.Rules
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Timers;

    using Sollenix.Commons.Network;
    using Sollenix.Filter.Http;
    using Sollenix.Commons.Threading;
    using Sollenix.Commons.Utils;
    using Sollenix.Filter.Http.Csp;
    using Sollenix.Filter.Proxy;
    using Sollenix.Http.Protocol;

    /// <summary>
    /// Class represents the injection server, which used for temporary local injections.
    /// If it is possible, the http injection server will be created.
    /// </summary>
    public static class InjectionServer
    {
        /// <summary>
        /// Default server domain.
        /// </summary>
        public const string DEFAULT_SERVER = "injections.vendor.example";

        /// <summary>
        /// Local server domain.
        /// </summary>
        public const string LOCAL_SERVER = "local.vendor.example";

        /// <summary>
        /// Current injection server domain name.
        /// </summary>
        private static string m_InjectionDomainName = DEFAULT_SERVER;

        /// <summary>
        /// Injection server domain name.
        /// </summary>
        public static string InjectionDomainName
        {
            get { return m_InjectionDomainName; }
            set
            {
                // Logs only on a real change; assigning the current value again is silent.
                if (m_InjectionDomainName != value)
                {
                    Logger.Info("Using {0} for local injections", value);
                }

                m_InjectionDomainName = value;
            }
        }


        private static bool m_IsStarted;
        private static HttpInjectionServer m_HttpInjectionServer;
        private static IPEndPoint m_HttpInjectionServerEndPoint;
        private static SocketAddress m_HttpInjectionServerAddress;

        /// <summary>
        /// This is the initial redirect address, used until DetectLocalServerIpAddress finds an
        /// acceptable one.
        /// </summary>
        private static IPAddress m_LocalServerIpAddress = IPAddress.Parse("203.0.113.34");
        private static Timer m_InjectionServerTimer;

        /// <summary>
        /// Gets whether InjectionDomain represents a local domain
        /// </summary>
        public static bool IsLocalDomain
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get { return LOCAL_SERVER.Equals(InjectionDomainName); }
        }

        #region Methods

        /// <summary>
        /// Starts injection server.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void Start() 
        {
            if (m_IsStarted) {
                return;
            }

            if (StartHttpServer()) 
            {
                InjectionDomainName = LOCAL_SERVER;
            }
            else
            {
                SwitchToRemoteInjectionDomain();
            }
           
            m_InjectionServerTimer = new Timer();
            // Elapsed fires on a thread-pool thread, outside the lock held by Start and Stop.
            m_InjectionServerTimer.Elapsed += (sender, args) => InjectionServerTimer();
            // Interval is in milliseconds: 900 * 1000 = 900000 ms = 15 minutes.
            m_InjectionServerTimer.Interval = 900 * 1000; // Every 15 minutes
            m_InjectionServerTimer.Start();

            // This runs detection once right away instead of waiting 15 minutes for the first
            // Elapsed event.
            FastThreadPool.SubmitTask(InjectionServerTimer);

            // This is set only after the server start or fallback and the timer setup have
            // completed.
            m_IsStarted = true;
        }

        /// <summary>
        /// Stops the injection server.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void Stop() {
            if (!m_IsStarted) {
                return;
            }

            if (m_InjectionServerTimer != null) {
                m_InjectionServerTimer.Stop();
                m_InjectionServerTimer.Dispose();
                m_InjectionServerTimer = null;
            }

            // The field is assigned directly, bypassing the setter, so this reset is not logged.
            m_InjectionDomainName = DEFAULT_SERVER;
            StopHttpServer();

            m_IsStarted = false;
        }

        /// <summary>
        /// Returns a boolean value that indicates whether the specified endpoint is a local injection domain endpoint.
        /// </summary>
        /// <param name="host">Host name</param>
        /// <param name="remoteIpEndPoint">IP endpoint address</param>
        /// <returns><c>true</c> if the specified IP endpoint matches to the local injection domain.</returns>
        public static bool IsLocalInjectionDomain(string host, IPEndPoint remoteIpEndPoint)
        {
            if (string.IsNullOrEmpty(host) || remoteIpEndPoint == null) {
                return false;
            }

            // A matching endpoint is enough, whatever the host string says.
            if (IsLocalInjectionServerEndPoint(remoteIpEndPoint)) 
            {
                return true;
            }

            // The host may be a certificate subject. Only the part after "CN=" is compared, so
            // "CN=local.vendor.example" matches.
            if (host.Contains("CN=")) 
            {
                host = StringUtils.SubstringAfter(host, "CN=");
            }

            return LOCAL_SERVER.Equals(host);
        }

        /// <summary>
        /// Gets a value indicating whether IP endpoint the same as Injection Server.
        /// </summary>
        /// <param name="ipEndPoint">IP endpoint to check</param>
        /// <returns><c>true</c> if IP endpoint the same as InjectionServer.</returns>
        /// <exception cref="System.NullReferenceException">ipEndPoint is null.</exception>
        public static bool IsLocalInjectionServerEndPoint(IPEndPoint ipEndPoint) 
        {
            // The endpoint is null until StartHttpServer has run, and then this returns false.
            // ipEndPoint must be non-null.
            return m_HttpInjectionServerEndPoint != null &&
                   ipEndPoint.Port == m_HttpInjectionServerEndPoint.Port &&
                   Equals(ipEndPoint.Address, m_HttpInjectionServerEndPoint.Address);
        }

        /// <summary>
        /// Gets a value indicating whether host the same as Injection Server.
        /// </summary>
        /// <param name="host">Host to check</param>
        /// <returns><c>true</c> if host the same as InjectionServer.</returns>
        public static bool IsInjectionDomain(string host)
        {
            return LOCAL_SERVER.Equals(host) || DEFAULT_SERVER.Equals(host);
        }

        /// <summary>
        /// Returns an address for redirect or null if no redirect needed
        /// </summary>
        /// <param name="remoteEndPoint">The remote endpoints to check</param>
        /// <returns>Returns an address for redirect or null if no redirect needed</returns>
        public static SocketAddress GetRedirectAddress(IPEndPoint remoteEndPoint)
        {
            // Redirects happen only while the local server is in use. With the remote domain,
            // every call returns null.
            if (m_InjectionDomainName != LOCAL_SERVER) {
                return null;
            }

            // Only connections to the detected server address on port 80 or 443 are redirected.
            // That address on port 8080, or any other address, gets null.
            if (Equals(remoteEndPoint.Address, m_LocalServerIpAddress) )
            {
                if (remoteEndPoint.Port == 80 || remoteEndPoint.Port == 443) {
                    return m_HttpInjectionServerAddress;
                }
            }

            return null;
        }

        /// <summary>
        /// Transforms content policy directive for cosmetic rules to work.
        /// </summary>
        /// <param name="policy">Content policy</param>
        /// <returns>Transformed policy</returns>
        /// <remarks>
        /// https://developer.mozilla.org/en-US/docs/Web/Security/CSP/CSP_policy_directives
        /// </remarks>
        public static string TransformContentSecurityPolicy(string policy) 
        {
            try 
            {
                // Any exception while parsing or transforming is logged, and the original policy
                // is returned unchanged.
                var cspValue = new CspValue(policy);

                var defaultSrc = cspValue.DefaultSrc;
                if (defaultSrc != null) 
                {
                    defaultSrc.AddInstruction(InjectionDomainName);
                    defaultSrc.AddInstruction("'unsafe-eval'");
                    defaultSrc.AddInstruction("'unsafe-inline'");
                    defaultSrc.AddInstruction("data:");

                    // 'none' is removed after the sources are added, because in CSP 'none' is only
                    // meaningful when it stands alone.
                    defaultSrc.RemoveInstruction("'none'");
                }

                var scriptSrc = cspValue.ScriptSrc;
                if (scriptSrc != null) 
                {
                    scriptSrc.AddInstruction(InjectionDomainName);
                    scriptSrc.AddInstruction("'unsafe-eval'");
                    scriptSrc.AddInstruction("'unsafe-inline'");
                    // The injection nonce is added only when the directive already has a nonce or
                    // hash. In that case, browsers ignore 'unsafe-inline' for the directive, so
                    // injected scripts need the nonce.
                    if (scriptSrc.HasNonceOrShaInstruction)
                    {
                        scriptSrc.AddInstruction(string.Format("'nonce-{0}'", FilteringGlobalSettings.Nonce));
                    }

                    scriptSrc.RemoveInstruction("'none'");
                }

                var styleSrc = cspValue.StyleSrc;
                if (styleSrc != null) 
                {
                    styleSrc.AddInstruction(InjectionDomainName);
                    styleSrc.AddInstruction("'unsafe-inline'");
                    if (styleSrc.HasNonceOrShaInstruction)
                    {
                        // Same reason as for scripts: a nonce or hash disables 'unsafe-inline' for
                        // styles.
                        styleSrc.AddInstruction(string.Format("'nonce-{0}'", FilteringGlobalSettings.Nonce));
                    }

                    styleSrc.RemoveInstruction("'none'");
                }

                var imgSrc = cspValue.ImgSrc;
                if (imgSrc != null) 
                {
                    imgSrc.AddInstruction(InjectionDomainName);
                    imgSrc.AddInstruction("data:");

                    imgSrc.RemoveInstruction("'none'");
                }

                var connectSrc = cspValue.ConnectSrc;
                if (connectSrc != null)
                {
                    // Connect, child and frame sources only gain 'self'; the injection domain is
                    // not added to them.
                    connectSrc.AddInstruction("'self'");

                    connectSrc.RemoveInstruction("'none'");
                }

                var childSrc = cspValue.ChildSrc;
                if (childSrc != null)
                {
                    childSrc.AddInstruction("'self'");

                    childSrc.RemoveInstruction("'none'");
                }

                var frameSrc = cspValue.FrameSrc;
                if (frameSrc != null)
                {
                    frameSrc.AddInstruction("'self'");

                    frameSrc.RemoveInstruction("'none'");
                }

                // Violations of the relaxed policy are no longer reported to the page's report
                // endpoint.
                cspValue.RemoveDirective("report-uri");

                return cspValue.Serialize();
            }
            catch (Exception ex) 
            {
                Logger.Error("Cannot transform CSP: {0}", ex);
            }

            return policy;
        }

        /// <summary>
        /// Injection server timer callback.
        /// </summary>
        private static void InjectionServerTimer()
        {
            if (!InternetUtils.CheckInternetAvailability()) {
                return;
            }

            DetectLocalServerIpAddress();
        }

        /// <summary>
        /// Detects IP address of Local injections server.
        /// If it's not available, the previously known address is kept.
        /// </summary>
        private static void DetectLocalServerIpAddress()
        {
            IPAddress address = InternetUtils.ResolveQuietly(LOCAL_SERVER);
            // An unresolved, loopback or private IPv4 answer is ignored, so redirection never
            // targets such an address from DNS. In that case the previously known address stays in
            // use.
            if (address == null || IPAddress.IsLoopback(address)) {
                return;
            }

            // IPv6 answers skip the private-range check and are accepted unless they are loopback.
            if (address.AddressFamily == AddressFamily.InterNetwork) {
                // check for ipv4 private ranges
                if (InternetUtils.IsPrivateRangeIpAddress(address)) {
                    return;
                }
            }

            m_LocalServerIpAddress = address;
        }

        private static void SwitchToRemoteInjectionDomain()
        {
            if (InjectionDomainName != DEFAULT_SERVER) {
                InjectionDomainName = DEFAULT_SERVER;
            }
        }

        #region HTTP Server

        /// <summary>
        /// Injection server HttpServer wrapper.
        /// </summary>
        private class HttpInjectionServer : BaseHttpServer
        {
            /// <summary>
            /// Creates new instance of <see cref="HttpInjectionServer"/> class.
            /// </summary>
            public HttpInjectionServer(IPAddress address, int port) : base(address,port)
            {
            }

            /// <summary>
            /// Processes injection HTTP request
            /// </summary>
            protected override void ProcessRequest(HttpRequest request, HttpProxyConnectionContext proxyContext, FilteringContext filteringContext)
            {
                // A request that no filter rule answers gets a 404 response.
                HttpBlockedResponse response = FilteringServiceLocator.FilteringManager.HttpRequestFilter.FilterRequest(filteringContext, proxyContext.LocalStream);
                if (response == null) {
                    response = HttpBlockedResponse.CreateResponse(404, "Not Found", "Not Found");
                }

                Logger.Verbose("Write injection response to the client.");

                response.WriteResponseTo(proxyContext.LocalStream);

                Logger.Verbose("Injection response was successfully written to the client.");
            }
        }

        private static bool StartHttpServer() 
        {
            try {
                // The server listens on loopback only.
                var address = IPAddress.Loopback;
                var port = 0;

                m_HttpInjectionServerEndPoint = new IPEndPoint(IPAddress.Loopback, port);

                // Creating server
                m_HttpInjectionServer = new HttpInjectionServer(address, port);

                m_HttpInjectionServer.Start();
                // Port 0 lets the OS pick a free port, so the real port is known only after Start.
                // The endpoint is patched here and must come before Serialize below; otherwise the
                // redirect address would carry port 0.
                m_HttpInjectionServerEndPoint.Port = ((IPEndPoint)m_HttpInjectionServer.LocalAddress).Port;

                // GetRedirectAddress hands out this serialized form. It is built once per
                // successful start.
                m_HttpInjectionServerAddress = m_HttpInjectionServerEndPoint.Serialize();

                Logger.Info("HTTP injection server has been started on: {0}", m_HttpInjectionServer.LocalAddress.ToString());

                return true;
            } catch(Exception ex) {
                // The failure is logged, and Start falls back to the remote injection domain.
                Logger.Info("Cannot start HTTP injection server, using default host: {0}", ex);

                // The field is cleared so StopHttpServer skips a server that never started.
                m_HttpInjectionServer = null;

                return false;
            }
        }

        private static void StopHttpServer() {
            try {
                // This is null when the server was never started or failed to start.
                if (m_HttpInjectionServer == null) {
                    return;
                }

                m_HttpInjectionServer.Stop();
            } catch (Exception ex) {
                Logger.Info("Cannot stop injection server: {0}", ex);
            }
        }

        #endregion

        #endregion
    }
}
