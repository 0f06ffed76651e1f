/*
 * Disposable contract for DNS configuration that manages custom providers and lists providers and
 * features. It also builds servers from an address string, parses DNS stamps and tests a server.
 */
#region

using System;
using System.Collections.Generic;
using Sollenix.Global.Model.Dns;

#endregion

namespace Sollenix.Service.Dns
{
    public interface IDnsService : IDisposable
    {
        void AddCustomDnsProvider(string name, string description, List<DnsServer> servers);
        /// <summary>
        /// Custom providers are updated and removed by integer id.
        /// </summary>
        void UpdateCustomDnsProvider(int id, string name, string description, List<DnsServer> servers);
        void RemoveCustomDnsProvider(int dnsProviderId);

        List<DnsProvider> GetDnsProviders();
        List<DnsFeature> GetDnsFeatures();
        DnsServer CreateDnsServer(string serverAddresses);
        string ParseDnsStamp(string dnsStampStr);
        bool TestDnsServer(DnsServer dnsServer);
    }
}
