/*
 * Manages one native proxy handle through its whole life. Start copies the listener settings into
 * a native struct, creates the proxy, then starts it. If starting fails, it closes the proxy and
 * throws an exception chosen by the start status. Close releases the handle and sets it back to
 * zero. The other native calls do nothing, or return null, while the handle is zero. Members with
 * no native call behind them throw NotSupportedException through NoBinding.
 */
namespace Sollenix.Core.ProxyServer
{
    using System;
    using System.Runtime.InteropServices;
    using Sollenix.Core.AGApi;
    using Sollenix.Core.Api.Certificate;
    using Sollenix.Core.Api.ProxyServer;
    using Sollenix.Core.Api.ProxyServer.Configs;
    using Sollenix.Core.Api.ProxyServer.EventArgs;
    using Sollenix.Core.Api.ProxyServer.Exceptions;
    using SolleNix.Utils.Interop;
    using static Sollenix.Core.AGApi.AGCApi;

    /// <summary>
    /// The native proxy server (cyvinix_proxy_* in SollenixCore) as the core API (026) creates, starts, reloads and
    /// closes it. No callbacks table is handed to the core: the one CallbacksWrapper builds is not in the tree
    /// (CallbacksWrapper stays out of the build), so the callback configuration is kept but not registered.
    /// The browser-API and helper members and the filtering reconfiguration (whose filters-parameters struct is not
    /// in the tree) have no native binding and throw NotSupportedException.
    /// </summary>
    public class ProxyServer : IProxyServer, INativeBrowserApi, IProxyServerHelpers
    {
        private readonly ProxyServerConfiguration configuration;
        private readonly IProxyServerCallbackConfiguration callbackConfiguration;
        /// <summary>
        /// Zero means the proxy was never created or has been closed. Every native call below
        /// checks this first.
        /// </summary>
        private IntPtr proxy;

        public ProxyServer(ProxyServerConfiguration configuration, IProxyServerCallbackConfiguration callbackConfiguration)
        {
            // A null configuration is rejected here. callbackConfiguration is stored as given and
            // may be null.
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            this.callbackConfiguration = callbackConfiguration;
        }

        public bool IsStarted { get; private set; }

        public void Start()
        {
            // A second Start while the proxy is running does nothing.
            if (IsStarted)
            {
                return;
            }

            // Only the listener, thread and DNS fields are copied. The keep-alive, HTTPS and
            // filtering configurations are not passed at creation.
            var settings = new AGWinProxyServerApi.cyvinix_proxy_settings
            {
                listen_address = configuration.ListenAddress,
                listen_port = configuration.ListenPort,
                num_threads = configuration.NumThreads,
                local_api_server_port = configuration.LocalApiServerPort,
                manual_proxy_port = configuration.ManualProxyPort,
                local_dns_proxy_tcp_port = configuration.LocalDnsProxyTcpPort,
                filter_dns_transparently = configuration.FilterDnsTransparently
            };
            // StructureToPtr allocates native copies of the struct's string fields.
            // DestroyStructure releases them once create has returned, and the finally block frees
            // the struct block itself.
            var settingsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(settings));
            try
            {
                Marshal.StructureToPtr(settings, settingsPtr, false);
                // The second argument is a zero pointer, so no callbacks are handed to the core.
                proxy = AGWinProxyServerApi.cyvinix_proxy_create(settingsPtr, IntPtr.Zero);
                Marshal.DestroyStructure<AGWinProxyServerApi.cyvinix_proxy_settings>(settingsPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(settingsPtr);
            }

            // A failed create throws before any start attempt, and IsStarted stays false.
            if (proxy == IntPtr.Zero)
            {
                throw new InvalidOperationException("Proxy server can't be created");
            }

            var status = AGWinProxyServerApi.cyvinix_proxy_start(proxy);
            if (status != AGProxyServerStartStatus.AG_PSS_OK)
            {
                // Closing first releases the handle and clears IsStarted, so a later Start creates
                // a fresh proxy.
                Close();
                var message = string.Format("Proxy server start failed: {0}", status);
                // Known statuses map to their own exception types; any other status becomes
                // InvalidOperationException.
                switch (status)
                {
                    case AGProxyServerStartStatus.AG_PSS_PORT_ALREADY_IN_USE: throw new PortAlreadyInUseException(message);
                    case AGProxyServerStartStatus.AG_PSS_LISTEN_ACCESS_DENIED: throw new ListenAccessDeniedException(message);
                    case AGProxyServerStartStatus.AG_PSS_EVENT_LOOP_ERROR: throw new EventLoopErrorException(message);
                    case AGProxyServerStartStatus.AG_PSS_INVALID_CALLER: throw new InvalidCallerException(message);
                    default: throw new InvalidOperationException(message);
                }
            }

            // Set only after a successful start.
            IsStarted = true;
        }

        public AGProxyServerProperties? GetProxyServerProperties()
        {
            if (proxy == IntPtr.Zero)
            {
                return null;
            }

            // A zeroed struct is written into the block before the call, so any field the native
            // side leaves unset reads as its default. The caller gets a managed copy, and the
            // block is then freed.
            var propertiesPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AGProxyServerProperties)));
            try
            {
                Marshal.StructureToPtr(new AGProxyServerProperties(), propertiesPtr, false);
                AGWinProxyServerApi.cyvinix_proxy_properties(proxy, propertiesPtr);
                return Marshal.PtrToStructure<AGProxyServerProperties>(propertiesPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(propertiesPtr);
            }
        }

        public void Close()
        {
            // IsStarted is cleared even when there is no handle. Calling Close again only clears
            // the flag.
            IsStarted = false;
            if (proxy == IntPtr.Zero)
            {
                return;
            }

            AGWinProxyServerApi.cyvinix_proxy_close(proxy);
            proxy = IntPtr.Zero;
        }

        public void PrepareForReconfig()
        {
            // Does nothing without a handle. A nonzero native result throws.
            if (proxy != IntPtr.Zero && AGWinProxyServerApi.cyvinix_proxy_prepare_for_reconfig(proxy) != 0)
            {
                throw new InvalidOperationException("Proxy server can't prepare for reconfiguration");
            }
        }

        /// <summary>
        /// Throws on every call, so filtering can't be reconfigured through this class.
        /// </summary>
        public void ReconfigFiltering(FilteringConfiguration filteringConfiguration)
        {
            throw new NotSupportedException("The filters parameters of cyvinix_proxy_reconfig_filtering are not in the tree");
        }

        /// <summary>
        /// Hands a DNS response back to the proxy session it came from (the binding's 16-bit second argument
        /// carries the request id).
        /// </summary>
        public void HandleDnsMessage(ulong sessionId, ushort dnsRequestId, byte[] data)
        {
            if (proxy == IntPtr.Zero)
            {
                return;
            }

            // Holds the blocks that BytesToAgBuffer allocates for data. They are freed in the
            // finally block right after the native call returns, even if it throws.
            var queue = new System.Collections.Generic.Queue<IntPtr>();
            try
            {
                AGWinProxyServerApi.cyvinix_proxy_handle_dns_message(proxy, sessionId, dnsRequestId, MarshalUtils.BytesToAgBuffer(data, queue));
            }
            finally
            {
                MarshalUtils.SafeFreeHGlobal(queue);
            }
        }

        /// <summary>
        /// Each of these members throws the NotSupportedException that NoBinding builds.
        /// </summary>
        public void AddRule(string ruleText) => throw NoBinding();

        public void RemoveRule(string ruleText) => throw NoBinding();

        public AGPFIsFilteredResult IsFiltered(string url, string appName, out string whiteListRule) => throw NoBinding();

        public string ChangeFilteringState(string domain, bool state) => throw NoBinding();

        public CACertificate GetOriginalCaCertificate(string domain, int port, string appName) => throw NoBinding();

        public bool IsRuleApplied(string url, string ruleText) => throw NoBinding();

        public AGRequestStatus GetSpeculativeRequestStatus(RequestProcessedEventArgs eventArgs, string rule) => throw NoBinding();

        /// <summary>
        /// Returns the exception instead of throwing it, so the expression-bodied members above can
        /// throw it themselves.
        /// </summary>
        private static NotSupportedException NoBinding()
        {
            return new NotSupportedException("No native binding for this proxy call is in the tree");
        }
    }
}
