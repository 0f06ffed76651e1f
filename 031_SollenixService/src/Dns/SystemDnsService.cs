/*
 * Works out which DNS servers the system uses and keeps a DnsServerExt built from them, with
 * fallbacks when none can be read. UpdateSystemDns runs three steps in order. First it collects
 * the system-wide DNS addresses. Next it asks InternetUtils for the best interface toward a fixed
 * IPv4 address, then a fixed IPv6 address. Finally it reads that interface's DNS servers into the
 * upstream list. The server object is created lazily on first read. UpdateSystemDnsSettings
 * rebuilds it and publishes a hub message when it differs. One syncRoot lock guards the shared
 * fields, and nested calls re-enter it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.DnsApi.Api;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Events;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Network;
using TinyMessenger;

namespace Sollenix.Service.Dns
{
    public class SystemDnsService : ISystemDnsService
    {
        private readonly ITinyMessengerHub hub;

        /// <summary>
        /// These are the DNS addresses of the best interface, used as the Upstreams of the server
        /// built by CreateSystemDnsSettings. UpdateUpstreamOptions replaces the whole list rather
        /// than editing it in place.
        /// </summary>
        private List<string> upstreams = new List<string>();

        private DnsServerExt systemDnsServer;
        private readonly object syncRoot = new object();
        /// <summary>
        /// Read once in the constructor. Its Upstreams supply fallback addresses when the system
        /// gives none.
        /// </summary>
        private readonly DnsProxySettings defaultDnsProxySettings;
        /// <summary>
        /// Static, so its value is shared by every instance of this class. It is null when neither
        /// probe address finds an interface.
        /// </summary>
        private static NetworkInterface bestNetworkInterface;
        /// <summary>
        /// System-wide DNS addresses. An empty list means nothing has been collected yet and makes
        /// the getter refresh.
        /// </summary>
        private List<string> systemDnsAddresses = new List<string>();

        private const string SollenixDnsIpv6Address = "2a10:50c0::1:ff";
        private const string SollenixDnsIpv4Address = "94.140.14.14";

        public SystemDnsService(IDnsApi dnsApi, IWindowsAdvancedSettingsService windowsAdvancedSettingsService, ITinyMessengerHub hub)
        {
            this.hub = hub;

            // Default settings are fetched once here, and their fallback domains are handed to the
            // advanced settings service. Later refreshes reuse this snapshot.
            defaultDnsProxySettings = dnsApi.GetDefaultDnsProxySettings();
            windowsAdvancedSettingsService.SetDefaultFallbackDomains(defaultDnsProxySettings.FallbackDomains);
        }

        public List<string> SystemDnsAddresses
        {
            get
            {
                lock (syncRoot)
                {
                    // A non-empty list is returned from the cache. Only an empty one triggers a
                    // full UpdateSystemDns, which also refreshes the interface and the upstreams.
                    if (systemDnsAddresses.Any())
                    {
                        return systemDnsAddresses;
                    }

                    UpdateSystemDns();
                    return systemDnsAddresses;
                }
            }
            private set
            {
                lock (syncRoot)
                {
                    systemDnsAddresses = value;
                }
            }
        }

        public DnsServerExt SystemDnsServer
        {
            get
            {
                lock (syncRoot)
                {
                    // The first read builds the server through InitSystemDnsSettings. That method
                    // writes the field directly, so no change message is published for the initial
                    // value.
                    if (systemDnsServer == null)
                    {
                        InitSystemDnsSettings();
                    }

                    return systemDnsServer;
                }
            }
            private set
            {
                lock (syncRoot)
                {
                    // Publishing is skipped when the new server Equals the current one. A null
                    // current value always counts as a change.
                    if (systemDnsServer != null && systemDnsServer.Equals(value))
                    {
                        Logger.Verbose("[SystemDnsService.SystemDnsServer]: DNS servers are equal, no need to send message;");
                        return;
                    }

                    systemDnsServer = value;
                    hub.PublishAsync(new ServiceSystemDnsServerChangedMessage());
                }
            }
        }

        private void InitSystemDnsSettings()
        {
            // Init upstreams list and system DNS addresses.
            UpdateSystemDns();

            // This must follow UpdateSystemDns, because the server takes the upstream list that
            // step has just refreshed.
            systemDnsServer = CreateSystemDnsSettings();
        }

        private 
            DnsServerExt CreateSystemDnsSettings()
        {
            // Each call builds a new object with the fixed system DNS uid and the current upstream
            // list.
            return new DnsServerExt
            {
                Uid = Sollenix.Commons.Constants.SYSTEM_DNS_SERVER_UID,
                Upstreams = upstreams
            };
        }

        public void UpdateSystemDnsSettings()
        {
            lock (syncRoot)
            {
                try
                {
                    Logger.Info("[SystemDnsService.UpdateSystemDnsSettings]: starting update DNS settings;");

                    // Init upstreams list and system DNS addresses.
                    UpdateSystemDns();

                    // Assigning through the property setter means subscribers are told only when
                    // the rebuilt server differs. If an exception occurs earlier, it is logged and
                    // the previous server stays in place.
                    SystemDnsServer = CreateSystemDnsSettings();

                    Logger.Info("[SystemDnsService.UpdateSystemDnsSettings]: finished;");
                }
                catch (Exception ex)
                {
                    Logger.Error("[SystemDnsService.UpdateSystemDnsSettings]: save new DNS settings error: {0};", ex);
                }
            }
        }

        /// <summary>
        /// Update system DNS.
        /// </summary>
        private void UpdateSystemDns()
        {
            // update SystemDnsAddresses property
            UpdateBestNetworkInterfaceAddresses();
            // Update network interface to latest or null if physical interfaces was off 
            UpdateBestPhysicalInterface();
            // update upstreams list depending on common system DNS
            UpdateUpstreamOptions();
        }

        ///<summary>
        ///Collect all system dns addresses and write it to property.
        ///</summary>
        private void UpdateBestNetworkInterfaceAddresses()
        {
            lock (syncRoot)
            {
                Logger.InfoBeforeCall(null, "collect DNS addresses for network interface",
                    "DNS addresses collected");

                var dnsIpAddresses = InternetUtils.GetSystemDnsIpAddresses();
                Logger.Verbose("[SystemDnsService.SystemDnsLegacyMode]: collected system Dns count: {0};", dnsIpAddresses?.Count);
                if (dnsIpAddresses == null || !dnsIpAddresses.Any())
                {
                    // if IPv4 is disabled or all physical network interfaces are disabled...
                    if (defaultDnsProxySettings.Upstreams != null && defaultDnsProxySettings.Upstreams.Any())
                    {
                        var defaultAddresses = defaultDnsProxySettings.Upstreams.Select(u => u.Address).ToList();
                        // The property setter takes syncRoot again. Monitor locks are re-entrant,
                        // so this does not block.
                        SystemDnsAddresses = defaultAddresses;

                        Logger.InfoAfterCall(null, "collect DNS addresses for network interface",
                        "DNS addresses collected");
                        return;
                    }

                    Logger.Verbose("[SystemDnsService.UpdateBestNetworkInterfaceAddresses]: system DNS was not found;");
                    if (systemDnsAddresses.Any())
                    {
                        Logger.Verbose(
                            "[SystemDnsService.UpdateBestNetworkInterfaceAddresses]: lets use old system DNS (list contains {0} items) " +
                            "as upstreams (default upstreams not found);", systemDnsAddresses.Any());
                        return;
                    }

                    Logger.Verbose(
                        "[SystemDnsService.UpdateBestNetworkInterfaceAddresses]: Current system DNS is empty, using default " +
                        "upstreams;");

                    // Reached only when the system, the defaults and the previous list all give
                    // nothing.
                    SystemDnsAddresses = DnsServerHelper.SollenixDnsUnfilteredDnsAddresses;
                    return;
                }

                var addresses = dnsIpAddresses.Select(i => i.ToString()).ToList();
                SystemDnsAddresses = addresses;

                Logger.InfoAfterCall(null, "collect DNS addresses for network interface",
                    "DNS addresses collected");
            }
        }

        ///<summary>
        /// Get DNS addresses and write it to upstream list.
        /// Use legacy mode if default network interface was disabled or doesn't support.
        ///</summary>
        private void UpdateUpstreamOptions()
        {
            lock (syncRoot)
            {
                Logger.InfoBeforeCall(null, "collect DNS addresses for Upstreams list", "DNS addresses collected");

                // This reads the interface chosen by UpdateBestPhysicalInterface, which is why
                // UpdateSystemDns runs that step first. With no interface, the lookup is skipped
                // and treated as empty.
                var systemDns = bestNetworkInterface != null
                    ? InternetUtils.GetSystemDnsIpAddresses(bestNetworkInterface)
                    : null;

                Logger.Verbose("[SystemDnsService.UpdateDnsAddresses]: collected system Dns count: {0};", systemDns?.Count);

                if (systemDns == null || !systemDns.Any())
                {
                    Logger.Verbose("[SystemDnsService.UpdateDnsAddresses]: default network interface is off;");

                    // if no physical network interfaces is enabled...
                    var oldAddresses = OldUpstreamsList(upstreams);
                    // The current upstreams are passed in so they can be kept when no default
                    // upstreams exist.
                    upstreams = oldAddresses;
                    Logger.InfoAfterCall(null, "collect DNS addresses for Upstreams list",
                        "DNS addresses collected");
                    return;
                }

                // update list
                var addresses = systemDns.Select(i => i.ToString()).ToList();
                // The interface's DNS addresses, as strings, replace the previous upstream list.
                upstreams = addresses;
                Logger.InfoAfterCall(null, "collect DNS addresses for Upstreams list",
                    "DNS addresses collected");
            }
        }

        ///<summary>
        ///Decide what DNS addresses will be written to upstream list if default interface is not available.
        ///</summary>
        private List<string> OldUpstreamsList(List<string> dnsAddressesList)
        {
            // check if we have no default upstreams.
            if (defaultDnsProxySettings.Upstreams == null || !defaultDnsProxySettings.Upstreams.Any())
            {
                // Without default upstreams, a non-empty previous list is kept, and an empty one
                // falls back to the unfiltered list.
                Logger.Verbose("[SystemDnsService.UpdateBestNetworkInterfaceAddresses]: system DNS was not found;");
                if (dnsAddressesList.Any())
                {
                    Logger.Verbose("[SystemDnsService.OldUpstreamsList]: using old DNS addresses list ({0}) as upstreams;",
                        dnsAddressesList.Any());
                    return dnsAddressesList;
                }

                // we have no adapters available. Let's use SolleNix DNS
                Logger.Verbose("[SystemDnsService.OldUpstreamsList]: set list to default SolleNix DNS addresses;");
                return DnsServerHelper.SollenixDnsUnfilteredDnsAddresses;
            }

            // Default upstreams take priority over the previous list; their addresses are returned
            // whenever any exist.
            var result = defaultDnsProxySettings.Upstreams.Select(i => i.Address).ToList();
            Logger.Info("[SystemDnsService.OldUpstreamsList]: get default DNS SolleNix for proxy;");
            return result;
        }

        ///<summary>
        ///Get best interface if pysical is not available.
        ///Supports DNS6 if possible.
        ///</summary>
        private void UpdateBestPhysicalInterface()
        {
            lock (syncRoot)
            {
                // The IPv6 probe address is tried only when the IPv4 one returns null. The result
                // replaces the static field even when it is null.
                bestNetworkInterface = InternetUtils.GetBestNetworkInterface(SollenixDnsIpv4Address)
                         ?? InternetUtils.GetBestNetworkInterface(SollenixDnsIpv6Address);
            }
        }
    }
}
