// Plain stand-in for the DNS filtering library: the API the service drives. It keeps the running proxy's
// configuration; no DNS traffic is filtered.
using System;
using System.Net;
using Sollenix.Dns.AGDnsApi;
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.Dns.DnsProxyServer;
using Sollenix.Dns.Exceptions;

namespace Sollenix.DnsApi.Api
{
    public interface IDnsApi
    {
        DnsProxySettings GetDefaultDnsProxySettings();
        DnsProxySettings GetCurrentDnsProxySettings();
        void StartDnsFiltering(DnsApiConfiguration configuration);
        /// <summary>Starts a proxy with the new configuration and returns the previous one for the caller to stop.</summary>
        IDnsProxyServer ReloadDnsFiltering(DnsApiConfiguration configuration, bool force);
        void StopDnsFiltering();
        void StopDnsProxyServer(IDnsProxyServer dnsProxyServer);
        void InitLogger(ag_log_level level);
        void CallDnsMessageHandler(byte[] message, Action<byte[]> onResponse);
        void SetUnhandledExceptionConfiguration(IUnhandledExceptionConfiguration configuration);
    }

    public class DnsApi : IDnsApi
    {
        private readonly object sync = new object();
        private IDnsProxyServer current;

        public ag_log_level LogLevel { get; private set; }

        public IUnhandledExceptionConfiguration UnhandledExceptionConfiguration { get; private set; }

        public DnsProxySettings GetDefaultDnsProxySettings()
        {
            return DnsProxyServer.GetDefaultDnsProxySettings();
        }

        public DnsProxySettings GetCurrentDnsProxySettings()
        {
            lock (sync)
            {
                return current?.Settings;
            }
        }

        public void StartDnsFiltering(DnsApiConfiguration configuration)
        {
            IDnsProxyServer previous = ReloadDnsFiltering(configuration, true);
            StopDnsProxyServer(previous);
        }

        public IDnsProxyServer ReloadDnsFiltering(DnsApiConfiguration configuration, bool force)
        {
            lock (sync)
            {
                IDnsProxyServer previous = current;
                current = configuration != null && configuration.IsEnabled ? new DnsProxyServer(configuration) : null;
                return previous;
            }
        }

        public void StopDnsFiltering()
        {
            lock (sync)
            {
                StopDnsProxyServer(current);
                current = null;
            }
        }

        public void StopDnsProxyServer(IDnsProxyServer dnsProxyServer)
        {
            dnsProxyServer?.Dispose();
        }

        public void InitLogger(ag_log_level level)
        {
            LogLevel = level;
        }

        /// <summary>No resolver stands behind this stand-in: the message gets no answer (null).</summary>
        public void CallDnsMessageHandler(byte[] message, Action<byte[]> onResponse)
        {
            onResponse(null);
        }

        public void SetUnhandledExceptionConfiguration(IUnhandledExceptionConfiguration configuration)
        {
            UnhandledExceptionConfiguration = configuration;
        }
    }

    /// <summary>A parsed upstream address.</summary>
    public class DnsStamp
    {
        public string ServerAddress { get; set; }
        public string PrettyUrl { get; set; }
    }

    public interface IDnsApiUtils
    {
        DnsStamp ParseDnsStamp(string address);
        bool TestUpstream(UpstreamOptions upstreamOptions, uint timeoutMs, bool ipv6Available, bool offline);
    }

    public class DnsApiUtils : IDnsApiUtils
    {
        public static DnsApiUtils Instance { get; } = new DnsApiUtils();

        /// <summary>
        /// The stand-in's own assembly version (the service reports it as the DNS library version).
        /// </summary>
        public string GetDnsProxyVersion()
        {
            return typeof(DnsApiUtils).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// A plain IP address or an absolute URI (tls://, https://, quic://, ...) parses; sdns:// stamps need the
        /// native library and give null, as anything else does.
        /// </summary>
        public DnsStamp ParseDnsStamp(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return null;
            }

            if (IPAddress.TryParse(address, out _))
            {
                return new DnsStamp { ServerAddress = address, PrettyUrl = address };
            }

            if (Uri.TryCreate(address, UriKind.Absolute, out Uri uri) && !string.IsNullOrEmpty(uri.Host)
                && !uri.Scheme.Equals("sdns", StringComparison.OrdinalIgnoreCase))
            {
                return new DnsStamp { PrettyUrl = address };
            }

            return null;
        }

        /// <summary>No upstream is contacted here: an upstream passes when its address parses.</summary>
        public bool TestUpstream(UpstreamOptions upstreamOptions, uint timeoutMs, bool ipv6Available, bool offline)
        {
            return upstreamOptions != null && ParseDnsStamp(upstreamOptions.Address) != null;
        }
    }
}

namespace Sollenix.DnsApi.Api.Configs
{
    /// <summary>Filter parameters with the hash the proxy compares to skip reloading unchanged filters.</summary>
    public class FilterParamsExt : FilterParams
    {
        public string FiltersHash { get; private set; }

        public void UpdateFiltersHash()
        {
            FiltersHash = Hash(System.Text.Encoding.UTF8.GetBytes(Data ?? string.Empty));
        }

        public void UpdateFiltersHash(string filterPath)
        {
            FiltersHash = Hash(System.IO.File.ReadAllBytes(filterPath));
        }

        private static string Hash(byte[] bytes)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", string.Empty);
            }
        }
    }
}

namespace Sollenix.DnsApi.Helpers
{
    /// <summary>The library registers comparers for its own configuration types; this stand-in has none.</summary>
    public static class DnsEqualsHelper
    {
        public static void RegisterEqualityComparers()
        {
        }
    }
}
