// Plain stand-in for the DNS filtering library: the DNS proxy server, its callbacks, events and errors.
using System;
using System.Collections.Generic;
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.Dns.Api.DnsProxyServer.EventArgs;

namespace Sollenix.Dns.Api.DnsProxyServer.Callbacks
{
    /// <summary>The service's handler of the proxy's events (DnsProxyServerCallbackHandler).</summary>
    public interface IDnsProxyServerCallbackConfiguration
    {
        void OnDnsRequestProcessed(object sender, DnsRequestProcessedEventArgs args);
    }
}

namespace Sollenix.Dns.Api.DnsProxyServer.EventArgs
{
    /// <summary>One DNS request the proxy handled.</summary>
    public class DnsRequestProcessedEventArgs : System.EventArgs
    {
        public string Domain { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Answer { get; set; }
        public string OriginalAnswer { get; set; }
        public int? UpstreamId { get; set; }
        public List<string> Rules { get; set; } = new List<string>();
        public List<int> FilterListIds { get; set; } = new List<int>();
        public bool Whitelist { get; set; }
        public bool CacheHit { get; set; }
        /// <summary>Unix time of the request's start.</summary>
        public long StartTime { get; set; }
        public int Elapsed { get; set; }
        public int BytesSent { get; set; }
        public int BytesReceived { get; set; }
    }
}

namespace Sollenix.Dns.DnsProxyServer
{
    public interface IDnsProxyServer : IDisposable
    {
        DnsProxySettings Settings { get; }
        bool IsStarted { get; }
    }

    /// <summary>
    /// Holds the settings it was started with; no DNS listener is opened.
    /// </summary>
    public class DnsProxyServer : IDnsProxyServer
    {
        public DnsProxyServer(DnsApiConfiguration configuration)
        {
            Settings = configuration.DnsProxySettings;
            IsStarted = true;
        }

        public DnsProxySettings Settings { get; }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// The library's own defaults: no upstreams, nothing blocked or enabled beyond the type defaults.
        /// </summary>
        public static DnsProxySettings GetDefaultDnsProxySettings()
        {
            return new DnsProxySettings();
        }

        public void Dispose()
        {
            IsStarted = false;
        }
    }
}

namespace Sollenix.Dns.Exceptions
{
    public class DnsProxyInitializationException : Exception
    {
        public DnsProxyInitializationException(string message, object proxyInitResult = null) : base(message)
        {
            ProxyInitResult = proxyInitResult;
        }

        /// <summary>The library's result code of the failed start (the service logs it).</summary>
        public object ProxyInitResult { get; }
    }

    /// <summary>What the library calls on unhandled native and managed exceptions.</summary>
    public interface IUnhandledExceptionConfiguration
    {
        void OnUnhandledNativeExceptionFilter(IntPtr pException);

        bool OnUnhandledManagedException(Exception exception);
    }
}

namespace Sollenix.Dns.Provider
{
    /// <summary>The native DNS library's loader; there is no native library behind this stand-in.</summary>
    public class DnsLibsDllProvider
    {
        public static DnsLibsDllProvider Instance { get; } = new DnsLibsDllProvider();
    }
}
