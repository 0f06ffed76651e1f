/*
 * Checks DNS server definitions in two ways. ValidateDnsServerUpstreams only parses each upstream
 * as a DNS stamp. TestDnsServerAvailability builds upstream options through the configuration
 * service and tests each upstream with DnsApiUtils.TestUpstream. Neither method throws: a null
 * server, an empty upstream list or any exception yields false.
 */
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Network;
using System;
using Sollenix.DnsApi.Api;

namespace Sollenix.Service.Dns
{
    public class TestDnsServerService : ITestDnsServerService
    {
        private readonly IDnsApiConfigurationService dnsApiConfigurationService;

        public TestDnsServerService(IDnsApiConfigurationService dnsApiConfigurationService)
        {
            this.dnsApiConfigurationService = dnsApiConfigurationService;
        }

        public bool ValidateDnsServerUpstreams(DnsServerExt dnsServer)
        {
            try
            {
                Logger.Info("[TestDnsServerService.ValidateDnsServerUpstreams]: serverInfo: {0};", dnsServer);

                if (dnsServer == null)
                {
                    Logger.Error("[TestDnsServerService.ValidateDnsServerUpstreams]: server is null;");
                    return false;
                }

                // The count is compared only when the list exists. A null list passes this check;
                // the loop below then throws, and the catch returns false.
                if (dnsServer.Upstreams?.Count == 0)
                {
                    Logger.Error("[TestDnsServerService.ValidateDnsServerUpstreams]: server doesn't contain upstreams;");
                    return false;
                }

                // Stops at the first upstream whose stamp fails to parse, so the server is valid
                // only when every upstream parses.
                foreach (var upstream in dnsServer.Upstreams)
                {
                    var stamp = DnsApiUtils.Instance.ParseDnsStamp(upstream);

                    if (stamp == null)
                    {
                        Logger.Info("[TestDnsServerService.ValidateDnsServerUpstreams]: upstream address {0} is invalid;", upstream);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("[TestDnsServerService.ValidateDnsServerUpstreams]: validation coudln't be performed {0};", ex);
                return false;
            }
        }

        public bool TestDnsServerAvailability(DnsServerExt dnsServer)
        {
            try
            {
                Logger.Info("[TestDnsServerService.TestDnsServerAvailability]: serverInfo: {0};", dnsServer);

                if (dnsServer == null)
                {
                    Logger.Error("[TestDnsServerService.ValidateDnsServerUpstreams]: server is null;");
                    return false;
                }

                if (dnsServer.Upstreams?.Count == 0)
                {
                    Logger.Error("[TestDnsServerService.ValidateDnsServerUpstreams]: server doesn't contain upstreams;");
                    return false;
                }

                // Starts false and is overwritten by each test, so the method returns true only
                // when every upstream passes.
                var result = false;

                // IPv6 support and the timeout are read once and reused for every upstream.
                var supportIpv6 = InternetUtils.IsIpv6Supported();
                var timeout = dnsApiConfigurationService.GetUpstreamTimeoutMs();

                foreach (var address in dnsServer.Upstreams)
                {
                    // Options are built from each address and the server id. The loop breaks on
                    // the first failure, so later upstreams are not tested.
                    var upstreamOptions = dnsApiConfigurationService.CreateUpstreamOptions(address, dnsServer.Id, supportIpv6);
                    result = DnsApiUtils.Instance.TestUpstream(upstreamOptions, timeout, supportIpv6, false);
                    Logger.Info("[TestDnsServerService.TestDnsServerAvailability]: for upstream {0} result is: {1};", address, result);
                    if (!result)
                    {
                        break;
                    }
                }

                Logger.Info("[TestDnsServerService.TestDnsServerAvailability]: result {0};", result);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error("[TestDnsServerService.TestDnsServerAvailability]: test server availability error: {0};", ex);
                return false;
            }
        }
    }
}
