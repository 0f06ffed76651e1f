/*
 * Builds the complete rule list for the network filtering driver from a DriverConfiguration and
 * sends it in one AddNfRules call. AddRules clears the shared _nfRules list and sorts the
 * configured applications into enabled and disabled sets. It then runs a fixed sequence of Add*
 * helpers that each append rules through _driverApi.CreateNfRule: app rules, proxy intercept,
 * excluded IP ranges, excluded processes, DNS, and then driver-type and localhost rules. Finally
 * it reverses the list and hands it to the driver. The static LockObject serializes DeleteRules,
 * AddRules and AddDriverInterceptRules across every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using static Sollenix.Core.AGApi.AGNFApi;
using Sollenix.Core.Api.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Network;
using StringTable;

namespace Sollenix.CoreApi.Driver
{
    /// <summary>
    /// Keeps one mutable rule list per instance, so a rule set is only complete between the Clear
    /// and the AddNfRules call inside AddRules.
    /// </summary>
    public class NfRulesApi : INfRulesApi
    {
        #region Private fields

        /// <summary>
        /// Lock object
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Any ip address, any port
        /// </summary>
        private const string StringAnyAddress = "0.0.0.0";

        /// <summary>
        /// DNS port in network byte order
        /// </summary>
        private static readonly ushort DnsProxyServerPort = (ushort)MarshalUtils.NetworkToHostOrder(53);

        /// <summary>
        /// Processes whose traffic is always excluded
        /// </summary>
        private static readonly List<string> ExcludedProcesses = new List<string>
            { StringPool.DecodedText171(), StringPool.DecodedText172() };

        /// <summary>
        /// Addresses whose DNS traffic is excluded
        /// </summary>
        private static readonly List<string> DnsExclusionAddresses = new List<string>
            { StringPool.DecodedText173(), StringPool.DecodedText174() };

        /// <summary>
        /// Port 443
        /// </summary>
        private const short HttpsPortNumber = 443;

        /// <summary>
        /// Same conversion as the ports elsewhere in this class: on a little-endian host, 443
        /// (0x01BB) becomes 0xBB01, which is -17663 as a short and 47873 after the ushort cast.
        /// </summary>
        private static readonly ushort HttpsPort = (ushort)IPAddress.HostToNetworkOrder(HttpsPortNumber);

        /// <summary>
        /// Driver API interface
        /// </summary>
        private readonly Core.Driver.IDriverApi _driverApi;

        /// <summary>
        /// Management service.
        /// </summary>
        private readonly IDriverManagementService _driverManagementService;

        /// <summary>
        /// List of nf rules
        /// </summary>
        private readonly List<NF_RULE_EX> _nfRules = new List<NF_RULE_EX>();

        /// <summary>
        /// Ids of processes whose traffic is ignored
        /// </summary>
        private readonly List<int> _ignoredProcessesIds;

        /// <summary>
        /// PID value for System process
        /// </summary>
        private const int SystemPid = 4;

        /// <summary>
        /// Number of parent processes whose traffic is ignored
        /// </summary>
        private const int Level = 5;

        private const string WarpServiceProcessName = "warp-svc.exe";

        private const string DriverProcessName = "sollenixvpnsvc.exe";

        /// <summary>
        /// VPN service (host) name.
        /// </summary>
        private const string VpnServiceName = "sollenix vpn";

        #endregion

        #region Constructor

        /// <summary>
        /// Captures the ignored process ids once, at construction, so processes started later are
        /// not added to the list.
        /// </summary>
        public NfRulesApi(Core.Driver.IDriverApi driverApi, IDriverManagementService driverManagementService)
        {
            _driverApi = driverApi;
            _driverManagementService = driverManagementService;

            // Takes the ids of the processes returned by ProcessUtils.GetParentProcesses for Level
            // (5). AddExcludeZeroProcessRules later turns each of these ids into allow rules.
            _ignoredProcessesIds = ProcessUtils.GetParentProcesses(Level).Select(x => x.Id).ToList();

            // Appends the System process id, so the list is never empty even when no parent
            // processes are found.
            _ignoredProcessesIds.Add(SystemPid);
        }

        #endregion

        /// <summary>
        /// Holds the shared static lock so a delete cannot interleave with AddRules building or
        /// sending a rule list.
        /// </summary>
        public NF_STATUS DeleteRules()
        {
            lock (LockObject)
            {
                return _driverApi.DeleteRules();
            }
        }

        /// <summary>
        /// Rebuilds every rule from scratch on each call; the driver only receives the rules in the
        /// single AddNfRules call at the end. A non-success status is logged, not thrown.
        /// </summary>
        public void AddRules(DriverConfiguration driverConfiguration, ushort proxyListenPort, bool isExclusionsMode)
        {
            lock (LockObject)
            {
                // Drops rules left from any earlier build, including rules appended by
                // AddRulesToCloseUdpConnections since then.
                _nfRules.Clear();

                // Throws InvalidEnumArgumentException for any driver mode other than proxy or full
                // filtering, before any rule is built.
                var driverFlag = GetNfFilteringFlag(driverConfiguration);

                var includedApps = new List<string>();
                var excludedApps = new List<string>();

                foreach (var application in driverConfiguration.FilteredApplications)
                {
                    // Empty entries are dropped and the rest are lower-cased. For example, an
                    // AbsolutePath of "C:\App\X.EXE" yields the single entry "c:\app\x.exe".
                    var absolutePathAndExecutableNames = GetAbsolutePathAndExecutableNames(application)
                        .Where(n => !string.IsNullOrEmpty(n)).Select(n => n.ToLower()).ToList();

                    // Enabled applications go to includedApps and disabled ones to excludedApps.
                    // In exclusions mode only includedApps is used, and those apps receive allow
                    // rules.
                    if (application.Enabled)
                    {
                        includedApps.AddRange(absolutePathAndExecutableNames);
                    }
                    else
                    {
                        excludedApps.AddRange(absolutePathAndExecutableNames);
                    }
                }

                // Exclusions mode adds catch-all rules for all traffic and then allow rules for
                // the listed apps. The other mode adds rules only for the listed apps.
                if (isExclusionsMode)
                {
                    AddExclusionsModeRules(driverFlag, driverConfiguration.FilterLocalhost);
                    AddExcludedAppsRules(includedApps);
                }
                else
                {
                    AddFilteringRules(driverConfiguration.FilterLocalhost, driverFlag, includedApps, excludedApps);
                }

                // The helpers from here on run in both modes and append after the mode-specific
                // rules, so they end up ahead of them once the list is reversed.
                AddDriverInterceptRules(driverConfiguration, proxyListenPort);
                AddExcludedIpRangesRules(driverConfiguration);
                AddExcludedProcessesRules();
                AddDnsInterceptRules(driverConfiguration.DnsProxyPorts);
                AddAdditionalRules(driverConfiguration, includedApps, isExclusionsMode);

                // Reverses the append order. The last rule appended, from
                // AddDnsExclusionAddressesRules, becomes the first element handed to the driver,
                // and the first mode-specific rule becomes the last.
                _nfRules.Reverse();

                var nfStatus = _driverApi.AddNfRules(_nfRules);

                // Failure is only logged; the local list keeps the rules and no retry is made.
                if (nfStatus != NF_STATUS.NF_STATUS_SUCCESS)
                {
                    Logger.Warn(
                        $"NfRulesApi.AddRules(). AddNfRules() completed to driver with status: {nfStatus}"
                    );
                }
            }
        }

        /// <summary>
        /// Appends two UDP rules for each local UDP port held by each requested process. A process
        /// appears only if it also shows up in the current UDP table. It does not take LockObject
        /// and does not send the rules to the driver itself.
        /// </summary>
        public void AddRulesToCloseUdpConnections(List<uint> pidList)
        {
            var udpTable = new UdpTable();

            // Intersect yields distinct values, so a pid repeated in pidList is handled once.
            foreach (var pid in pidList.Intersect(udpTable.ConnectionsPids))
            {
                string processPath;

                // Processes whose image path cannot be read are skipped without adding any rule.
                if (!TryGetProcessPath(pid, out processPath))
                {
                    continue;
                }

                // Re-reads the UDP table for each pid through GetUdpSourcePorts, so the ports
                // reflect the table at that moment.
                foreach (var sourcePort in GetUdpSourcePorts(pid))
                {
                    // The short cast and the swap keep all 16 bits. For example, port 50000
                    // (0xC350) becomes 0x50C3, which is 20675.
                    var sourcePortNetworkOrder = (ushort)IPAddress.HostToNetworkOrder((short)sourcePort);

                    // Adds one rule per fixed address for the same process path and local port.
                    AddPrimaryCloseUdpConnectionRule(processPath, sourcePortNetworkOrder);
                    AddSecondaryCloseUdpConnectionRule(processPath, sourcePortNetworkOrder);
                }
            }
        }

        /// <summary>
        /// Any exception while opening the process or reading its image path is logged at verbose
        /// level and reported as false, with processPath left null.
        /// </summary>
        private static bool TryGetProcessPath(uint pid, out string processPath)
        {
            processPath = null;

            try
            {
                // The pid is cast to int for ProcessUtils; values above int.MaxValue wrap to
                // negative ids.
                processPath = ProcessUtils.WithProcessById((int)pid, ProcessUtils.GetImagePath);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Verbose(StringPool.DecodedText126(), pid, ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a fresh UdpTable for each call rather than reusing the one created in
        /// AddRulesToCloseUdpConnections.
        /// </summary>
        private static List<ushort> GetUdpSourcePorts(uint pid)
        {
            return new UdpTable().GetSourcePortsByPid(pid);
        }

        /// <summary>
        /// Adds a UDP rule in both directions on the HTTPS port, processed as IP packets. It is
        /// tied to the process path and the local port, and uses the same address in both address
        /// slots.
        /// </summary>
        private void AddPrimaryCloseUdpConnectionRule(string processPath, ushort localPort)
        {
            // IPAddress.Parse throws on an unparseable string, and nothing here catches it.
            var ipAddress = new IpAddressWithNetworkMask(IPAddress.Parse(StringPool.DecodedText127()));

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_FILTER_AS_IP_PACKETS,
                ProtocolType.Udp,
                NF_DIRECTION.NF_D_BOTH,
                HttpsPort,
                0,
                processPath,
                0,
                AddressFamily.Unspecified,
                ipAddress,
                ipAddress,
                null,
                localPort));
        }

        /// <summary>
        /// Same rule shape as AddPrimaryCloseUdpConnectionRule; only the fixed address differs.
        /// </summary>
        private void AddSecondaryCloseUdpConnectionRule(string processPath, ushort localPort)
        {
            var ipAddress = new IpAddressWithNetworkMask(IPAddress.Parse(StringPool.DecodedText128()));

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_FILTER_AS_IP_PACKETS,
                ProtocolType.Udp,
                NF_DIRECTION.NF_D_BOTH,
                HttpsPort,
                0,
                processPath,
                0,
                AddressFamily.Unspecified,
                ipAddress,
                ipAddress,
                null,
                localPort));
        }

        /// <summary>
        /// Returns driver flag or none.
        /// If driver is not filtering, forces driver to exclude traffic from processes which are not in the list.
        /// </summary>
        private static NF_FILTERING_FLAG GetNfFilteringFlag(DriverConfiguration driverConfiguration)
        {
            // Proxy mode always yields connect-request indication. Full filtering yields NF_FILTER
            // only for the Ks driver type and connect-request indication for every other type.
            switch (driverConfiguration.DriverMode)
            {
                case DriverMode.ProxyMode:
                    {
                        return NF_FILTERING_FLAG.NF_INDICATE_CONNECT_REQUESTS;
                    }
                case DriverMode.FullFilteringMode:
                    {
                        // If kaspersky is used for driver filtration we should not exclude non listed apps, becase it could create performance issues
                        if (!IsKsDriverAndAllowed(driverConfiguration.DriverType))
                        {
                            return NF_FILTERING_FLAG.NF_INDICATE_CONNECT_REQUESTS;
                        }

                        return NF_FILTERING_FLAG.NF_FILTER;
                    }
                default:
                    // Any other mode stops AddRules before any rule has been appended.
                    throw new InvalidEnumArgumentException($"GetNfFilteringFlag(). Unsupported driver mode = {driverConfiguration.DriverMode}");
            }
        }

        /// <summary>
        /// Gets absolute path or executable names from application
        /// </summary>
        private List<string> GetAbsolutePathAndExecutableNames(FilteredApplication application)
        {
            // Returns only the absolute path when one is set; executable names are used only when
            // the path is null or empty.
            var result = new List<string>();

            if (!string.IsNullOrEmpty(application.AbsolutePath))
            {
                result.Add(application.AbsolutePath);
            }
            else
            {
                // Each executable name gets the same pooled prefix, so three names yield three
                // entries. An empty ExecutableNames yields an empty list, and the application then
                // contributes no rules.
                result = application.ExecutableNames.Select(name => StringPool.DecodedText243() + name).ToList();
            }

            return result;
        }

        /// <summary>
        /// Checks the configured type only; IsKsDriverSelectedAndInstalled also checks that the
        /// driver is installed.
        /// </summary>
        private static bool IsKsDriverAndAllowed(DriverType driverType)
        {
            switch (driverType)
            {
                case DriverType.Kaspersky:
                    return true;
                default:
                    Logger.Verbose($"IsKsDriverAndEnabled(). Kaspersky driver is not defined");
                    return false;
            }
        }

        /// <summary>
        /// Non-exclusions mode: enabled apps get the mode flag on TCP plus the inbound loopback
        /// rules, and disabled apps get the same rule shape with NF_ALLOW.
        /// </summary>
        private void AddFilteringRules(bool filterLocalhost, NF_FILTERING_FLAG driverFlag, List<string> includedApps, List<string> excludedApps)
        {
            foreach (var processPathOrName in includedApps)
            {
                AddExcludePathNfRule(processPathOrName, driverFlag, filterLocalhost);
                AddExcludeOrIncludeProcessRules(filterLocalhost, processPathOrName);
            }

            foreach (var processPathOrName in excludedApps)
            {
                // Disabled apps get neither the inbound loopback rules nor the ignored-pid rules.
                AddExcludePathNfRule(processPathOrName, NF_FILTERING_FLAG.NF_ALLOW, filterLocalhost);
            }

            Logger.Info("Add excluded process rules completed");
        }

        /// <summary>
        /// Appends two or three rules for one path or name: outbound TCP with the given flag, an
        /// optional outbound TCP rule to ::1, and a UDP rule in both directions.
        /// </summary>
        private void AddExcludePathNfRule(string processPathOrName, NF_FILTERING_FLAG driverFlag, bool filterLocalhost)
        {
            Logger.Verbose(
                $"Add exclusion rule for excluded process or path = {processPathOrName}"
            );

            _nfRules.Add(_driverApi.CreateNfRule(
                driverFlag,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_OUT,
                0,
                0,
                processPathOrName,
                0,
                AddressFamily.Unspecified,
                null,
                null,
                null,
                0));

            // Adds the ::1 rule only when filterLocalhost is set; it uses the same flag as the TCP
            // rule.
            AddLocalhostIpV6Rule(filterLocalhost, driverFlag, processPathOrName);

            // Example: NF_INDICATE_CONNECT_REQUESTS or NF_FILTER both give NF_FILTER for UDP,
            // while NF_ALLOW stays NF_ALLOW, so disabled apps are allowed on UDP too.
            var adapterFlag = driverFlag != NF_FILTERING_FLAG.NF_ALLOW ? NF_FILTERING_FLAG.NF_FILTER : NF_FILTERING_FLAG.NF_ALLOW;

            _nfRules.Add(_driverApi.CreateNfRule(
                adapterFlag,
                ProtocolType.Udp,
                NF_DIRECTION.NF_D_BOTH,
                0,
                0,
                processPathOrName,
                0,
                AddressFamily.Unspecified,
                null,
                null,
                null,
                0));
        }

        /// <summary>
        /// Appends process-independent rules for all traffic. For IPv4 and then IPv6 it adds UDP in
        /// both directions with NF_FILTER and outbound TCP with the mode flag. It then adds the
        /// loopback rules with an empty process path.
        /// </summary>
        private void AddExclusionsModeRules(NF_FILTERING_FLAG driverFlag, bool filterLocalhost)
        {
            // Appended before the app allow rules from AddExcludedAppsRules, so after the reversal
            // these catch-all rules come after them in the driver list.
            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_FILTER,
                ProtocolType.Udp,
                NF_DIRECTION.NF_D_BOTH,
                0,
                0,
                null,
                0,
                AddressFamily.InterNetwork,
                null,
                null,
                null,
                0));

            _nfRules.Add(_driverApi.CreateNfRule(
                driverFlag,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_OUT,
                0,
                0,
                null,
                0,
                AddressFamily.InterNetwork,
                null,
                null,
                null,
                0));

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_FILTER,
                ProtocolType.Udp,
                NF_DIRECTION.NF_D_BOTH,
                0,
                0,
                null,
                0,
                AddressFamily.InterNetworkV6,
                null,
                null,
                null,
                0));

            _nfRules.Add(_driverApi.CreateNfRule(
                driverFlag,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_OUT,
                0,
                0,
                null,
                0,
                AddressFamily.InterNetworkV6,
                null,
                null,
                null,
                0));

            // Passes string.Empty rather than a process name, matching the process-independent
            // rules above.
            AddLocalhostIpV6Rule(filterLocalhost, driverFlag, string.Empty);
            AddExcludeOrIncludeProcessRules(filterLocalhost, string.Empty);
        }

        /// <summary>
        /// Allows TCP and UDP in both directions, on any port, for each listed path. It also adds
        /// the ignored-pid rules through AddExcludeRules.
        /// </summary>
        private void AddExcludedAppsRules(IList<string> processPathOrNames)
        {
            AddExcludeRules(NF_FILTERING_FLAG.NF_ALLOW, NF_DIRECTION.NF_D_BOTH, processPathOrNames, 0, ProtocolType.Tcp, ProtocolType.Udp);
        }

        // due to large code base, we get some non multithreaded related issues in other code and enable lock here as temporal fix
        private void AddDriverInterceptRules(DriverConfiguration driverConfiguration, ushort proxyListenPort)
        {
            lock (LockObject)
            {
                // Proxy mode adds no intercept rules at all.
                if (driverConfiguration.DriverMode != DriverMode.FullFilteringMode)
                {
                    Logger.Verbose(
                        $"AddDriverInterceptRules(). Failed to add rules to prevent webovec recursion due to driver is not in full filtering mode = {driverConfiguration.DriverMode}"
                    );

                    return;
                }

                // The Ks driver gets NF_REDIRECT; any other driver type gets connect-request
                // indication.
                var filteringFlag = IsKsDriverAndAllowed(driverConfiguration.DriverType) ? NF_FILTERING_FLAG.NF_REDIRECT : NF_FILTERING_FLAG.NF_INDICATE_CONNECT_REQUESTS;

                var ips = driverConfiguration.LocalApiHostIpAddresses;

                // A null or empty address list skips the intercept rules, including the two
                // loopback allow rules.
                if (ips == null || ips.Count == 0)
                {
                    Logger.Verbose(
                        $"AddDriverInterceptRules. Failed to add rules to prevent webovec recursion due to CoreLibraryConstants.ComWebovecLocalPorts.Host is null or empty"
                    );
                    return;
                }

                // Runs inside the lock already held by AddRules; C# locks are re-entrant on the
                // same thread, so this does not block.
                AddComWebovecLocalPortsRules(proxyListenPort, ips, filteringFlag);

                Logger.Info(
                    $"AddDriverInterceptRules(). Recursion rules has been added with filteringFlag = {filteringFlag}"
                );
            }
        }

        /// <summary>
        /// Adds rules only when the configuration enables IP-range exclusion; otherwise it only
        /// logs.
        /// </summary>
        private void AddExcludedIpRangesRules(DriverConfiguration driverConfiguration)
        {
            Logger.Info(StringPool.DecodedText136());

            if (!driverConfiguration.ExcludeIpRangesEnabled)
            {
                Logger.Info(StringPool.DecodedText137());
                return;
            }

            AddIpNfRules(driverConfiguration.ExcludedIpRanges);

            Logger.Info(StringPool.DecodedText138());
        }

        /// <summary>
        /// Allows the fixed ExcludedProcesses list on TCP and UDP in every build. It also repeats
        /// the ignored-pid rules that AddExcludedAppsRules may already have added in exclusions
        /// mode.
        /// </summary>
        private void AddExcludedProcessesRules()
        {
            Logger.Info(StringPool.DecodedText139());

            AddExcludedAppsRules(ExcludedProcesses);

            Logger.Info(StringPool.DecodedText140());
        }

        /// <summary>
        /// Does nothing when the DNS proxy ports equal DnsProxyPorts.Empty. Otherwise it adds UDP
        /// both-direction NF_FILTER and outbound TCP connect-indication rules on the DNS port, for
        /// any process.
        /// </summary>
        private void AddDnsInterceptRules(DnsProxyPorts dnsPortsRange)
        {
            if (dnsPortsRange.Equals(DnsProxyPorts.Empty))
            {
                Logger.Info(StringPool.DecodedText141());
                return;
            }

            // Appended after the app rules, so after the reversal it precedes them in the driver
            // list.
            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_FILTER,
                ProtocolType.Udp,
                NF_DIRECTION.NF_D_BOTH,
                DnsProxyServerPort,
                0,
                null,
                0,
                AddressFamily.Unspecified,
                null,
                null,
                null,
                0));

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_INDICATE_CONNECT_REQUESTS,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_OUT,
                DnsProxyServerPort,
                0,
                null,
                0,
                AddressFamily.Unspecified,
                null,
                null,
                null,
                0));

            Logger.Info(StringPool.DecodedText142());
        }

        /// <summary>
        /// Adds one rule per path and protocol, then one per ignored pid and protocol. Example: the
        /// two ExcludedProcesses with TCP and UDP give 4 path rules; with 6 ignored ids they give
        /// 12 more.
        /// </summary>
        private void AddExcludeRules(
            NF_FILTERING_FLAG filteringFlag,
            NF_DIRECTION direction,
            IList<string> processPathOrNames,
            ushort port,
            params ProtocolType[] protocols
        ) {
            AddExcludePathRules(filteringFlag, direction, processPathOrNames, port, protocols);
            AddExcludeZeroProcessRules(filteringFlag, direction, port, protocols);
        }

        /// <summary>
        /// Redirects outbound TCP from this process to each local API host address, using a
        /// sockaddr that points to the loopback address of the same family on the proxy port. It
        /// then allows outbound TCP to loopback on that port.
        /// </summary>
        private void AddComWebovecLocalPortsRules(ushort proxyListenPort, List<IPAddress> ips, NF_FILTERING_FLAG connectFlag)
        {
            // Example: proxy port 8080 (0x1F90) becomes 0x901F, which is 36895. The same converted
            // value is written into both sockaddr structures and used in both allow rules.
            var localPortNo = (ushort)IPAddress.HostToNetworkOrder((short)proxyListenPort);
            var processId = ProcessUtils.GetCurrentProcessId();

            // Both sockaddr byte arrays are built once and shared by every rule in the loop.
            var sockAddrIn = new MarshalUtils.SockAddrIn()
            {
                Family = (short)AddressFamily.InterNetwork,
                Port = localPortNo,
                Addr = IPAddress.Loopback.GetAddressBytes(),
            };

            var sockAddrIn6 = new MarshalUtils.SockAddrIn6()
            {
                Family = (short)AddressFamily.InterNetworkV6,
                Port = localPortNo,
                Addr = IPAddress.IPv6Loopback.GetAddressBytes()
            };

            var sockAddrInBytes = MarshalUtils.StructureToBytes(sockAddrIn);
            var sockAddrIn6Bytes = MarshalUtils.StructureToBytes(sockAddrIn6);

            foreach (var ipAddress in ips)
            {
                // Any family other than IPv4 gets the IPv6 sockaddr bytes.
                var bytes = ipAddress.AddressFamily == AddressFamily.InterNetwork ? sockAddrInBytes : sockAddrIn6Bytes;

                // Limited to the current process id and the listed address, with the sockaddr
                // bytes attached.
                _nfRules.Add(_driverApi.CreateNfRule(
                    connectFlag,
                    ProtocolType.Tcp,
                    NF_DIRECTION.NF_D_OUT,
                    0,
                    processId,
                    null,
                    0,
                    ipAddress.AddressFamily,
                    new IpAddressWithNetworkMask(ipAddress),
                    null,
                    bytes,
                    0));
            }

            // These two allow rules are appended after the per-address rules, so after the
            // reversal they precede them.
            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_ALLOW,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_OUT,
                localPortNo,
                0,
                null,
                0,
                AddressFamily.InterNetwork,
                new IpAddressWithNetworkMask(IPAddress.Loopback),
                null,
                null,
                0));

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_ALLOW,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_OUT,
                localPortNo,
                0,
                null,
                0,
                AddressFamily.InterNetworkV6,
                new IpAddressWithNetworkMask(IPAddress.IPv6Loopback),
                null,
                null,
                0));
        }

        /// <summary>
        /// Unparseable entries are logged and skipped; parsed ranges get an allow rule for all IP
        /// protocols.
        /// </summary>
        private void AddIpNfRules(List<string> ipList)
        {
            foreach (var ipstring in ipList)
            {
                IpAddressWithNetworkMask ipAddress;

                if(!IpAddressWithNetworkMask.TryParse(ipstring, out ipAddress))
                {
                    Logger.Verbose(
                        $"AddIpNfRules(). Failed to parse IP address = {ipstring}"
                    );
                    continue;
                }

                var family = ipAddress.Address.AddressFamily;

                // default(NF_DIRECTION) is the enum's zero value, not one of the named directions
                // used elsewhere.
                _nfRules.Add(_driverApi.CreateNfRule(
                    NF_FILTERING_FLAG.NF_ALLOW,
                    ProtocolType.IP,
                    default(NF_DIRECTION),
                    0,
                    0,
                    null,
                    0,
                    family,
                    ipAddress,
                    null,
                    null,
                    0));
            }
        }

        /// <summary>
        /// Produces one rule per path and protocol, with the same flag, direction and port on each.
        /// An empty path list adds nothing.
        /// </summary>
        private void AddExcludePathRules(NF_FILTERING_FLAG filteringFlag, NF_DIRECTION direction, IList<string> processPathOrNames, ushort port, params ProtocolType[] protocolTypes)
        {
            foreach (var processPathOrName in processPathOrNames)
            {
                foreach (var protocolType in protocolTypes)
                {
                    _nfRules.Add(_driverApi.CreateNfRule(
                        filteringFlag,
                        protocolType,
                        direction,
                        port,
                        0,
                        processPathOrName,
                        0,
                        AddressFamily.Unspecified,
                        null,
                        null,
                        null,
                        0));
                }
            }
        }

        /// <summary>
        /// This methods excludes a traffic from the process that has "Level" parent processes.
        /// </summary>
        private void AddExcludeZeroProcessRules(NF_FILTERING_FLAG filteringFlag, NF_DIRECTION direction, ushort port, params ProtocolType[] protocols)
        {
            // Exclude traffic for System Process, that is 4
            foreach (var id in _ignoredProcessesIds)
            {
                // One rule per ignored id and protocol, with no path. Example: ids {1200, 4} with
                // TCP and UDP give 4 rules.
                foreach (var protocol in protocols)
                {
                    _nfRules.Add(_driverApi.CreateNfRule(
                        filteringFlag,
                        protocol,
                        direction,
                        port,
                        0,
                        null,
                        id,
                        AddressFamily.Unspecified,
                        null,
                        null,
                        null,
                        0));
                }
            }
        }

        /// <summary>
        /// Runs last among the builders, so these rules are appended last and end up first after
        /// the reversal. Each helper checks its own condition.
        /// </summary>
        private void AddAdditionalRules(DriverConfiguration driverConfiguration, IList<string> includedApps, bool isExclusionsMode)
        {
            Logger.InfoBeforeCall();

            // Each of the two Ks helpers returns early unless that driver type is both selected
            // and installed.
            AddKasperskyNonNetSpecificRules(driverConfiguration);
            AddFilteringRules(driverConfiguration, includedApps, isExclusionsMode);
            AddLocalhostRules(driverConfiguration.FilterLocalhost);

            AddDnsPortRules(driverConfiguration.DnsProxyPorts);
            AddDnsProxyRules(driverConfiguration.DnsProxyPorts);
            AddDnsExclusionAddressesRules(driverConfiguration.DnsProxyPorts);

            Logger.InfoAfterCall();
            Logger.Info("AddAdditionalRules(). Additional rules have been added to filter TCP, UDP traffic");
        }

        private void AddExcludeOrIncludeProcessRules(
           bool filterLocalhost,
           string processPath)
        {
            if (!filterLocalhost)
            {
                Logger.Verbose(StringPool.DecodedText147(), StringPool.DecodedText148());
                return;
            }

            var localHost = new IpAddressWithNetworkMask(IPAddress.Loopback);

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_FILTER,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_IN,
                0,
                0,
                processPath,
                0,
                AddressFamily.InterNetwork,
                localHost,
                localHost,
                null,
                0));

            var localHostV6 = new IpAddressWithNetworkMask(IPAddress.IPv6Loopback);

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_FILTER,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_IN,
                0,
                0,
                processPath,
                0,
                AddressFamily.InterNetworkV6,
                localHostV6,
                localHostV6,
                null,
                0));
        }

        /// <summary>
        /// Adds outbound TCP to ::1 with the caller's flag only when filterLocalhost is true; it is
        /// the counterpart of the passthrough rules in AddLocalhostRules.
        /// </summary>
        private void AddLocalhostIpV6Rule(bool filterLocalhost, NF_FILTERING_FLAG filteringFlag, string processPath)
        {
            if (!filterLocalhost)
            {
                return;
            }

            var localHostV6 = new IpAddressWithNetworkMask(IPAddress.IPv6Loopback);

            _nfRules.Add(_driverApi.CreateNfRule(
                filteringFlag,
                ProtocolType.Tcp,
                NF_DIRECTION.NF_D_OUT,
                0,
                0,
                processPath,
                0,
                AddressFamily.InterNetworkV6,
                localHostV6,
                null,
                null,
                0));
        }

        /// <summary>
        /// Allows TCP for three fixed IPv4 addresses when the Ks driver is selected and installed.
        /// </summary>
        private void AddKasperskyNonNetSpecificRules(DriverConfiguration driverConfiguration)
        {
            Logger.InfoBeforeCall();

            if (!IsKsDriverSelectedAndInstalled(driverConfiguration))
            {
                Logger.Verbose("AddKasperskyNonNetSpecificRules(). Failed to add Kaspersky processes rule due to not kaspersky driver");
                return;
            }

            Logger.Info($"Add Kaspersky processes rules has been applied");

            // IPAddress.Parse throws on an unparseable entry, and nothing here catches it, so
            // AddRules would fail before sending.
            foreach (var ipAddressString in new string[] { StringPool.DecodedText152(), StringPool.DecodedText153(), StringPool.DecodedText154() })
            {
                var ip = IPAddress.Parse(ipAddressString);

                _nfRules.Add(_driverApi.CreateNfRule(
                    NF_FILTERING_FLAG.NF_ALLOW,
                    ProtocolType.Tcp,
                    default(NF_DIRECTION),
                    0,
                    0,
                    null,
                    0,
                    AddressFamily.InterNetwork,
                    new IpAddressWithNetworkMask(ip),
                    null,
                    null,
                    0));
            }
        }

        /// <summary>
        /// Overload taking the configuration; it only acts for the Ks driver when it is selected
        /// and installed, and picks the port rules by mode.
        /// </summary>
        private void AddFilteringRules(DriverConfiguration driverConfiguration, IList<string> processPathOrNames, bool isExclusionsMode)
        {
            Logger.InfoBeforeCall();

            if (!IsKsDriverSelectedAndInstalled(driverConfiguration))
            {
                Logger.Verbose($"AddFilteringRules(). Kaspersky driver is not defined and not allowed");
                return;
            }

            Logger.Verbose($"AddFilteringRules(). Kaspersky driver is defined and allowed");

            // Exclusions mode blocks UDP on ports 80 and 443 for all processes except the listed
            // apps. The other mode blocks UDP on those ports only for the listed apps.
            if (isExclusionsMode)
            {
                AddKasperskyInterceptHttpsHostIpsRules(processPathOrNames);
                return;
            }

            AddCommonKasperskyInterceptPortsRules(processPathOrNames);
        }

        /// <summary>
        /// Both conditions are required: the configured type must be Ks and the installed-driver
        /// flags must contain the Ks bit, tested with a bitwise AND since several drivers may be
        /// installed.
        /// </summary>
        private bool IsKsDriverSelectedAndInstalled(DriverConfiguration driverConfiguration)
        {
            return driverConfiguration.DriverType == DriverType.Kaspersky &&
                   (_driverManagementService.InstalledDriver & InstalledDriver.Kaspersky) == InstalledDriver.Kaspersky;
        }

        /// <summary>
        /// For each of ports 80 and 443 it adds a process-independent UDP block rule, followed by
        /// UDP allow rules for the listed apps and ignored pids on the same port.
        /// </summary>
        private void AddKasperskyInterceptHttpsHostIpsRules(IList<string> processPathOrNames)
        {
            foreach (var localPort in new[]{80, 443})
            {
                var localPortNo = (ushort)IPAddress.HostToNetworkOrder((short)localPort);

                // Port values after conversion are 20480 for 80 (0x0050 to 0x5000) and 47873 for
                // 443.
                _nfRules.Add(_driverApi.CreateNfRule(
                    NF_FILTERING_FLAG.NF_BLOCK,
                    ProtocolType.Udp,
                    default(NF_DIRECTION),
                    localPortNo,
                    0,
                    null,
                    0,
                    AddressFamily.Unspecified,
                    null,
                    null,
                    null,
                    0));

                // These allow rules are appended after the block rule, so after the reversal they
                // precede it in the driver list.
                AddExcludeRules(NF_FILTERING_FLAG.NF_ALLOW, NF_DIRECTION.NF_D_BOTH, processPathOrNames, localPortNo, ProtocolType.Udp);
            }
        }

        private void AddLocalhostRules(bool filterLocalhost)
        {
            Logger.InfoBeforeCall();

            if (filterLocalhost)
            {
                return;
            }

            var localHost = IPAddress.Loopback;

            Logger.Verbose($"AddLocalhostRules(). Add a rule to force local traffic passthrough for {localHost}");

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_ALLOW,
                ProtocolType.IP,
                default(NF_DIRECTION),
                0,
                0,
                null,
                0,
                AddressFamily.InterNetwork,
                new IpAddressWithNetworkMask(localHost),
                null,
                null,
                0));

            var localHostV6 = IPAddress.IPv6Loopback;

            Logger.Verbose($"AddLocalhostRules(). Add a rule to force local traffic passthrough for {localHostV6}");

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_ALLOW,
                ProtocolType.IP,
                default(NF_DIRECTION),
                0,
                0,
                null,
                0,
                AddressFamily.InterNetworkV6,
                new IpAddressWithNetworkMask(localHostV6),
                null,
                null,
                0));
        }

        /// <summary>
        /// Allows all IP traffic in both directions on the DNS port for the process pattern "*",
        /// but only when DNS proxy ports are configured.
        /// </summary>
        private void AddDnsPortRules(DnsProxyPorts dnsPortsRange)
        {
            Logger.InfoBeforeCall();

            if (dnsPortsRange.Equals(DnsProxyPorts.Empty))
            {
                Logger.Verbose("AddDnsPortsRules(). Ignoring DNS proxy ports because their range is empty");
                return;
            }

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_ALLOW,
                ProtocolType.IP,
                NF_DIRECTION.NF_D_BOTH,
                DnsProxyServerPort,
                0,
                "*",
                0,
                AddressFamily.Unspecified,
                null,
                null,
                null,
                0));
        }

        /// <summary>
        /// When DNS proxy ports are configured, it allows DNS-port traffic for one pooled process
        /// name. It then allows inbound DNS-port traffic for each address on an up VPN adapter,
        /// placed in the second address slot.
        /// </summary>
        private void AddDnsProxyRules(DnsProxyPorts dnsPortsRange)
        {
            Logger.InfoBeforeCall();

            if (dnsPortsRange.Equals(DnsProxyPorts.Empty))
            {
                Logger.Verbose($"AddDnsProxyRules(). Ignoring DNS proxy PIDs because their ports range is empty");
                return;
            }

            _nfRules.Add(_driverApi.CreateNfRule(
                NF_FILTERING_FLAG.NF_ALLOW,
                ProtocolType.IP,
                NF_DIRECTION.NF_D_BOTH,
                DnsProxyServerPort,
                0,
                StringPool.DecodedText165(),
                0,
                AddressFamily.Unspecified,
                null,
                null,
                null,
                0));

            // If no adapter matches, or enumeration fails, only the process-name rule is added.
            foreach (var ipAddress in GetIpAddresses())
            {
                var ipAddressWithNetworkMask = new IpAddressWithNetworkMask(ipAddress);
                var ipAddressFamily = ipAddress.AddressFamily;

                Logger.Verbose($"AddDnsProxyRules(). Add {ipAddress} as out");

                _nfRules.Add(_driverApi.CreateNfRule(
                    NF_FILTERING_FLAG.NF_ALLOW,
                    ProtocolType.IP,
                    NF_DIRECTION.NF_D_IN,
                    DnsProxyServerPort,
                    0,
                    null,
                    0,
                    ipAddressFamily,
                    null,
                    ipAddressWithNetworkMask,
                    null,
                    0));
            }
        }

        /// <summary>
        /// Collects every unicast address, IPv4 and IPv6 alike, from adapters that are up and match
        /// VpnServiceName. Any exception is logged as a warning and yields an empty sequence.
        /// </summary>
        private static IEnumerable<IPAddress> GetIpAddresses()
        {
            try
            {
                var ipAdresses = new List<IPAddress>();

                var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                foreach (var adapter in networkInterfaces)
                {
                    // Adapters that are down are skipped even when their name matches.
                    if (adapter.OperationalStatus != OperationalStatus.Up ||
                        !IsVpnAdapter(adapter))
                    {
                        continue;
                    }

                    foreach (var ua in adapter.GetIPProperties().UnicastAddresses)
                    {
                        ipAdresses.Add(ua.Address);
                    }
                }

                return ipAdresses;

            }
            catch (Exception ex)
            {
                Logger.Warn($"GetIpAddresses(). Exception= {ex}");
                return Enumerable.Empty<IPAddress>();
            }
        }

        /// <summary>
        /// Matches when either the description or the name contains VpnServiceName, ignoring case.
        /// </summary>
        private static bool IsVpnAdapter(NetworkInterface networkInterface)
        {
            return StringUtils.ContainsIgnoreCase(networkInterface.Description, VpnServiceName) ||
                   StringUtils.ContainsIgnoreCase(networkInterface.Name, VpnServiceName);
        }

        /// <summary>
        /// When DNS proxy ports are configured, it allows DNS-port traffic in both directions for
        /// each fixed exclusion address. Unparseable addresses are logged and skipped.
        /// </summary>
        private void AddDnsExclusionAddressesRules(DnsProxyPorts dnsPortsRange)
        {
            Logger.InfoBeforeCall();

            if (dnsPortsRange.Equals(DnsProxyPorts.Empty))
            {
                Logger.Verbose(StringPool.DecodedText170());
                return;
            }

            foreach (var ipstring in DnsExclusionAddresses)
            {
                IpAddressWithNetworkMask ipAddress;

                if (!IpAddressWithNetworkMask.TryParse(ipstring, out ipAddress))
                {
                    Logger.Verbose(
                        $"AddIpNfRules(). Failed to parse IP address = {ipstring}"
                    );
                    continue;
                }

                var family = ipAddress.Address.AddressFamily;

                // The address family is taken from the parsed address, so IPv4 and IPv6 entries
                // each get a rule of their own family.
                _nfRules.Add(_driverApi.CreateNfRule(
                    NF_FILTERING_FLAG.NF_ALLOW,
                    ProtocolType.IP,
                    NF_DIRECTION.NF_D_BOTH,
                    DnsProxyServerPort,
                    0,
                    null,
                    0,
                    family,
                    ipAddress,
                    null,
                    null,
                    0));
            }
        }

        /// <summary>
        /// Non-exclusions-mode Ks rules: blocks UDP on ports 80 and 443 for each listed app, with
        /// no ignored-pid rules.
        /// </summary>
        private void AddCommonKasperskyInterceptPortsRules(IList<string> processPathOrNames)
        {
            foreach (var localPort in new[]{80, 443})
            {
                var localPortNo = (ushort)IPAddress.HostToNetworkOrder((short)localPort);

                // An empty app list adds no rules here.
                AddExcludePathRules(NF_FILTERING_FLAG.NF_BLOCK, default(NF_DIRECTION), processPathOrNames, localPortNo, ProtocolType.Udp);
            }
        }
    }
}
