using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.DnsApi.Api;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Enums;
using SolleNix.Utils.Annotations;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Network;

namespace Sollenix.Service.Dns
{
    public static class DnsServerHelper
    {
        /// <summary>
        /// Addresses starting with either prefix are classed as UnencryptedOrEncrypted.
        /// </summary>
        private static readonly List<string> TcpOrTlsPrefixes = new List<string>() { "tcp://", "tls://" };
        /// <summary>
        /// This list is public and mutable. SystemDnsService hands out this same list when no other
        /// DNS addresses are known.
        /// </summary>
        public static readonly List<string> SollenixDnsUnfilteredDnsAddresses = new List<string>() { "94.140.14.140", "94.140.14.141" };

        private const string DnsCryptPrefix = "dnscrypt://";
        private const string TlsPrefix = "tls://";
        private const string QuicPrefix = "quic://";
        private const string SdnsPrefix = "sdns://";

        [Obsolete("Sollenix.Global.Model.Dns.DnsServer is obsolete, use DnsServerExt." +
                  "This method is used only for upgrade from old versions.")]
        public static DnsServer GetDefaultDnsServer(List<DnsProvider> currentDnsProviders)
        {
            Logger.Info("[DnsServerHelper.GetDefaultDnsServer]");

            // Sollenix DNS id -> 10000;
            DnsServer currentServer = null;
            // Returns null when the provider or its server with id 0 is absent, or when the
            // provider has no server list. currentDnsProviders itself must not be null.
            var sollenixDns = currentDnsProviders.FirstOrDefault(d => d.Id == 10000);
            if (sollenixDns?.Servers != null)
            {
                currentServer = sollenixDns.Servers.FirstOrDefault(s => s.Id == 0);
            }

            Logger.Info("[DnsServerHelper.GetDefaultDnsServer]: current server is: {0};", sollenixDns);
            return currentServer;
        }

        [CanBeNull]
        private static string ExtractCustomDnsAddress(string serverAddress)
        {
            if (!StringUtils.StartsWith(serverAddress, SdnsPrefix))
            {
                return serverAddress;
            }

            try
            {
                Logger.Info("[DnsServerHelper.ExtractCustomDnsAddress]: 'sdns://' was found; {0};", serverAddress);

                // We have to remove '/' at the end to allow .Net to parse sdns-stamp.
                if (StringUtils.EndsWithIgnoreCase(serverAddress, '/'.ToString()))
                {
                    serverAddress = serverAddress.TrimEnd('/', ' ');
                }

                var dnsStamp = DnsApiUtils.Instance.ParseDnsStamp(serverAddress);

                if (dnsStamp == null)
                {
                    Logger.Info("[DnsServerHelper.ExtractCustomDnsAddress]: DNS-stamp couldn't be parsed;");
                    return null;
                }

                // The stamp's server address is preferred, with its pretty URL as the fallback. A
                // null result from parsing, or any exception, makes the method return null.
                var extractedUri = dnsStamp.ServerAddress ?? dnsStamp.PrettyUrl;
                Logger.Info("[DnsServerHelper.ExtractCustomDnsAddress]: extracted address: {0};", extractedUri);
                return extractedUri;
            }
            catch (Exception ex)
            {
                Logger.Error("[DnsServerHelper.ExtractCustomDnsAddress]: exception occured during processing sdns-stamp: {0};", ex);
                return null;
            }
        }

        /// <summary>
        /// Entries whose stamp cannot be parsed are dropped. The result can therefore be shorter
        /// than the input, and positions no longer line up with it.
        /// </summary>
        public static List<string> ExtractCustomDnsAddresses(IEnumerable<string> addresses)
        {
            var result = new List<string>();
            foreach (var address in addresses)
            {
                var extractedAddress = ExtractCustomDnsAddress(address);
                if (extractedAddress != null)
                {
                    result.Add(extractedAddress);
                }
            }

            return result;
        }

        /// <summary>
        /// Input holds one address per line. Lines are split on Environment.NewLine, and empty
        /// entries are removed before trimming, so a line of only spaces survives as an empty
        /// string. Any exception is logged and yields null, including the one raised when the input
        /// has no lines.
        /// </summary>
        public static DnsServer CreateDnsServer(string serverAddresses)
        {
            try
            {
                Logger.Info("[DnsServerHelper.CreateDnsServer]: user enter: {0}", serverAddresses);

                var server = GetDnsServerForUpstreams(
                    serverAddresses.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => s.Trim()).ToList());

                Logger.Info("[DnsServerHelper.CreateDnsServer]: DnsServer created;");

                return server;
            }
            catch (Exception ex)
            {
                Logger.Error("[DnsServerHelper.CreateDnsServer]: exception occured: {0};", ex);
                return null;
            }
        }

        private static DnsServer GetDnsServerForUpstreams(List<string> upstreams)
        {
            // Determine DNS server protocol type.
            var protocolTypes = new List<DnsServerType>();
            var extractedUpstreams = new List<string>();
            foreach (var address in upstreams)
            {
                var extractedUri = ExtractCustomDnsAddress(address);
                extractedUpstreams.Add(extractedUri);
                var isTlsOrTcp = TcpOrTlsPrefixes.Any(x => StringUtils.StartsWith(extractedUri, x));

                var protocolType = DnsServerType.Unknown;

                if (StringUtils.StartsWith(extractedUri, DnsCryptPrefix))
                {
                    protocolType = DnsServerType.DnsCrypt;
                }
                else if (isTlsOrTcp)
                {
                    // Tcp and Tls servers.
                    protocolType = DnsServerType.UnencryptedOrEncrypted;
                }
                else if (StringUtils.StartsWith(extractedUri, TlsPrefix))
                {
                    protocolType = DnsServerType.Tls;
                }
                else if (StringUtils.StartsWith(extractedUri, QuicPrefix))
                {
                    protocolType = DnsServerType.Quic;
                }

                // Each distinct protocol is recorded once, so the list size counts protocols, not
                // addresses.
                if (!protocolTypes.Contains(protocolType))
                {
                    protocolTypes.Add(protocolType);
                }
            }

            var serverType = protocolTypes.Count > 1 ? DnsServerType.Mixed : protocolTypes[0];

            var server = new DnsServer
            {
                ServerType = serverType,
                Addresses = extractedUpstreams
            };

            // This runs only after ServerType and Addresses are set on the new object.
            server.UpdateUpstreamsMap();
            return server;
        }
    }
}
