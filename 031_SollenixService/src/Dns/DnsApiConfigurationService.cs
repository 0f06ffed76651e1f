/*
 * Builds the DNS proxy configuration from the DNS settings, the Windows advanced settings, the
 * system DNS addresses and the installed DNS filter subscriptions, and decides whether a Wi-Fi
 * exclusion list should switch DNS filtering off on the current network. CreateDnsApiConfiguration
 * first refreshes the Wi-Fi exclusion flag on the settings object, then builds the proxy settings
 * in a fixed order: general settings, listeners, outbound proxy, upstreams, fallbacks, exclusions,
 * filters, DNS64 and post-quantum settings. The finished configuration is stored under a lock and
 * returned. Upstream ids come from a locked address-to-id cache, so an address keeps its id across
 * rebuilds. A network address change sends work to a pool thread, which waits for Internet access
 * and throttles a refresh of system DNS and of the Wi-Fi exclusion state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Settings;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Utils;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.Dns.Api.DnsProxyServer.Callbacks;
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.Dns.AGDnsApi;
using Sollenix.DnsApi.Api;
using Sollenix.DnsApi.Api.Configs;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Collections;
using SolleNix.Utils.Network;
using SolleNix.Utils.Rules;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Threading;
using TinyMessenger;
using TinyIoC;

namespace Sollenix.Service.Dns
{
    using DnsFallbackMode = Sollenix.Global.Model.Protobuf.DnsFallbackMode;

    /// <summary>
    /// Singleton class provides DNS proxy server configuration
    /// </summary>
    public partial class DnsApiConfigurationService : IDnsApiConfigurationService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Injected collaborators, assigned once in the constructor and used by every configuration
        /// build.
        /// </summary>
        private readonly IDnsSettingsService _dnsSettingsService;
        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;
        private readonly ITinyMessengerHub _hub;

        private readonly ICommunicationService _communicationService;

        private readonly ISystemDnsService _systemDnsService;

        private readonly IDriverManagementService _driverManagementService;

        private readonly IWindowsAdvancedSettingsService _windowsAdvancedSettingsService;
        
        /// <summary>
        /// Big buffer needed for using cmd in .NET Framework (netsh wlan work correctly only with buffer)
        /// </summary>
        private const int CmdBufferSize = 4096;
        private const string GetWifiNameCommand =  "PowerShell -Command \"& {(Get-NetConnectionProfile -InterfaceIndex (Get-NetRoute -DestinationPrefix '0.0.0.0/0' | Sort-Object RouteMetric | Select-Object -First 1).ifIndex).Name}\"";
        /// <summary>
        /// Prints one saved wireless profile name per line; GetAllWiFiNames and
        /// CheckIfWifiNameIsConnected both split its output on newlines.
        /// </summary>
        private const string GetWifiNamesCommand = "PowerShell -Command \"& {netsh wlan show profiles | Select-String 'All User Profile' | ForEach-Object { ($_ -split ':')[1].Trim() }}\"";
        /// <summary>
        /// Each shell command run is given 6 seconds.
        /// </summary>
        private const int CmdTimeoutMs = 6000;

        /// <summary>
        /// Last configuration built by CreateDnsApiConfiguration; read and written only through
        /// CurrentDnsApiConfiguration, which takes _lockCurrentDnsApiConfiguration.
        /// </summary>
        private Sollenix.Dns.Api.DnsProxyServer.Configs.DnsApiConfiguration _currentDnsApiConfiguration;
        /// <summary>
        /// Defaults taken from the DNS API in the constructor; cache size, optimistic cache,
        /// retransmission handling, blocked TTL, DNSSEC OK, outbound proxy and post-quantum values
        /// are copied from it into each new configuration.
        /// </summary>
        private readonly Sollenix.Dns.Api.DnsProxyServer.Configs.DnsProxySettings _dnsProxySettings;
        /// <summary>
        /// Created on the first build and reused later with refreshed upstreams; guarded by
        /// _lockHandler.
        /// </summary>
        private DnsProxyServerCallbackHandler _dnsProxyServerCallbackHandler;

        private const uint Dns64WaitTimeMs = 2000;
        private const int Dns64MaxTries = 5;
        /// <summary>
        /// 86400000 ms is 24 hours of listener idle time.
        /// </summary>
        private const int ListenerIdleTimeoutMs = 86400000;
        /// <summary>
        /// Upstream ids from GenerateUpstreamId stay between this value and twice this value minus
        /// one, that is 100000 to 199999.
        /// </summary>
        private const int UpstreamIdOffset = 100000;
        private const int InternetWaitTimeoutSec = 15;
        /// <summary>
        /// Rules strings with fewer characters than this are passed in memory; longer ones are
        /// written to a file.
        /// </summary>
        private const int InMemoryFilterMaxLength = 3000;
        private const string DnsFilterFileNameFormat = "dns_filter_{0}.txt";
        /// <summary>
        /// Id given to throwaway upstream options built only to probe a bootstrap server in
        /// GetBootstrapList.
        /// </summary>
        private const int BootstrapTestUpstreamId = 1000000000;
        /// <summary>
        /// Throttle key, so bursts of network change events collapse into throttled refresh calls.
        /// </summary>
        private const string ThrottleEventDnsUpdate = "DnsApiConfigurationService.UpdateDnsServerAddresses";

        private readonly object _lockCurrentDnsApiConfiguration = new object();
        private readonly object _lockHandler = new object();
        /// <summary>
        /// Maps an upstream address to its id so the same address gets the same id on every
        /// rebuild; the cache object itself is the lock.
        /// </summary>
        private readonly Cache<string, int> _upstreamIdsCache = new Cache<string, int>();
        /// <summary>
        /// Starts at the offset, so the first generated id is 100001.
        /// </summary>
        private int _lastUpstreamId = UpstreamIdOffset;

        /// <summary>
        /// Translates the settings blocking mode into the native proxy enum; a mode missing from
        /// the map makes the indexer throw KeyNotFoundException and the build fails.
        /// </summary>
        private readonly Dictionary<DnsBlockingMode, ag_dnsproxy_blocking_mode> _adBlockingModeTapiMap = new Dictionary<DnsBlockingMode, ag_dnsproxy_blocking_mode>()
        {
            { DnsBlockingMode.Refused, ag_dnsproxy_blocking_mode.AGBM_REFUSED },
            { DnsBlockingMode.Nxdomain, ag_dnsproxy_blocking_mode.AGBM_NXDOMAIN },
            { DnsBlockingMode.UnspecifiedAddress, ag_dnsproxy_blocking_mode.AGBM_UNSPECIFIED_ADDRESS },
            { DnsBlockingMode.Address, ag_dnsproxy_blocking_mode.AGBM_CUSTOM_ADDRESS }
        };

        #endregion


        /// <summary>
        /// Constructor, initializes new instance
        /// </summary>
        public DnsApiConfigurationService(
            ITinyMessengerHub hub,
            IDnsApi dnsApi,
            IDnsSettingsService dnsSettingsService,
            IWindowsAdvancedSettingsService windowsAdvancedSettingsService,
            ICommunicationService communicationService,
            IFilterSubscriptionStateService filterSubscriptionStateService,
            ISystemDnsService systemDnsService,
            IDriverManagementService driverManagementService)
        {
            // The constructor stores the services and proxy defaults, subscribes to address
            // changes and applies the current driver state before subscribing to later driver
            // changes.
            Logger.InfoStartCreating(this);

            _dnsSettingsService = dnsSettingsService;
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _hub = hub;

            // Read once here; SetGeneralSettings, SetOutboundProxySettings and
            // SetPostQuantumCryptographySettings copy values from it.
            _dnsProxySettings = dnsApi.GetDefaultDnsProxySettings();

            // NetworkChange is a static event and keeps this instance reachable until Dispose
            // removes the handler.
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

            _windowsAdvancedSettingsService = windowsAdvancedSettingsService;
            _communicationService = communicationService;

            _systemDnsService = systemDnsService;

            _driverManagementService = driverManagementService;
            // Called directly once so the Warp workaround matches the driver already installed,
            // not only drivers installed later.
            OnDriverInstalled(this, driverManagementService.InstalledDriver);
            driverManagementService.DriverInstalled += OnDriverInstalled;

            Logger.InfoCompleteCreating(this);
        }

        /// <summary>
        /// Gets the current DNS API configuration
        /// </summary>
        public DnsApiConfiguration CurrentDnsApiConfiguration
        {
            get
            {
                // The lock gives readers on other threads the reference most recently stored by
                // CreateDnsApiConfiguration.
                lock (_lockCurrentDnsApiConfiguration)
                {
                    return _currentDnsApiConfiguration;
                }
            }
            private set
            {
                lock (_lockCurrentDnsApiConfiguration)
                {
                    _currentDnsApiConfiguration = value;
                }
            }
        }

        /// <summary>
        /// Creates DNS API configuration
        /// </summary>
        /// <returns></returns>
        public DnsApiConfiguration CreateDnsApiConfiguration(string filterEnginesGuid)
        {
            // Each call builds a new configuration from scratch, makes it current and returns it;
            // CurrentDnsApiConfiguration is set only after every step succeeds, so an exception
            // leaves the previous configuration in place.
            Logger.InfoBeforeCall();

            //Getting settings

            var dnsSettings = _dnsSettingsService.DnsSettings;
            // Updates ShouldDisableDnsByWifiExclusions on this same settings object before it is
            // used below, so the enabled flag is built against the network in use now; the change
            // is not saved back here.
            TryRefreshWifiExclusionsDnsIfNeeded(dnsSettings);
            
            // An empty port set is passed, so listener endpoints use whatever ports that value
            // carries.
            var dnsProxySettings = CreateDnsProxySettings(dnsSettings, DnsProxyPorts.Empty, filterEnginesGuid);


            // Named constructor arguments for the IoC container; they are used only when no
            // callback handler exists yet.
            var namedParameters = NamedParameterOverloads.FromIDictionary(new Dictionary<string, object>()
            {
                {"hub", _hub },
                {"dnsServer", dnsSettings.SelectedDnsServer },
                {"fallbacks", dnsProxySettings.Fallbacks }
            });

            //Callback config
            var dnsProxyServerCallbackConfig = GetDnsProxyServerCallbackConfiguration(namedParameters, dnsSettings.SelectedDnsServer, dnsProxySettings.Fallbacks);
            var dnsApiConfiguration = new DnsApiConfiguration()
            {
                IsEnabled = dnsSettings.ShouldEnableDnsFiltering(),
                DnsProxySettings = dnsProxySettings,
                DnsProxyServerCallbackConfiguration = dnsProxyServerCallbackConfig,
            };

            CurrentDnsApiConfiguration = dnsApiConfiguration;

            Logger.InfoAfterCall();

            return dnsApiConfiguration;
        }

        /// <summary>
        /// Returns the cached handler after pushing the new primary upstream and fallbacks into it;
        /// otherwise resolves a new configuration from the container. If the resolved object is not
        /// a DnsProxyServerCallbackHandler it is still returned, but nothing is cached and the next
        /// call resolves again.
        /// </summary>
        private IDnsProxyServerCallbackConfiguration GetDnsProxyServerCallbackConfiguration(NamedParameterOverloads namedParameterOverloads, DnsServerExt primaryUpstream, List<UpstreamOptions> fallbacks)
        {
            lock (_lockHandler)
            {
                if (_dnsProxyServerCallbackHandler != null)
                {
                    _dnsProxyServerCallbackHandler.UpdateUpstreams(primaryUpstream, fallbacks);
                    return _dnsProxyServerCallbackHandler;
                }

                var config = ServerServiceLocator.IoC.Resolve<IDnsProxyServerCallbackConfiguration>(namedParameterOverloads);    
                _dnsProxyServerCallbackHandler = config as DnsProxyServerCallbackHandler;
                if(_dnsProxyServerCallbackHandler == null)
                    Logger.Warn("Something going wrong with creating DnsProxyServerCallbackHandler");

                return config;
            }
        }
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // Runs on the thread that raises the system event; the actual work is only queued from
            // here.
            Logger.InfoBeforeCall();
            UpdateDnsServer();
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Executes <see cref="UpdateDnsServerAddresses"/> in pool thread
        /// </summary>
        private void UpdateDnsServer()
        {
            // Queues the work and returns at once, so the network change notification is not held
            // up by the Internet wait and the shell commands.
            FastThreadPool.SubmitTask(UpdateDnsServerAddresses);
        }

        
        /// <summary>
        /// Refreshes system DNS addresses if needed.
        /// NOTE: Blocks thread!
        /// </summary>
        private void RefreshSystemDnsAddressesIfNeeded()
        {
            // Runs after the throttle: refreshes the system DNS addresses, then saves the settings
            // back only when the Wi-Fi exclusion flag has flipped; otherwise nothing is written.
            var dnsSettings = _dnsSettingsService.DnsSettings;

            _systemDnsService.UpdateSystemDnsSettings();

            // If something going wrong, pretend for refreshed system dns to continue
            if (!TryRefreshWifiExclusionsDnsIfNeeded(dnsSettings))
                return;

            // Saves changed settings.
            // DnsSettingsListener will handle changes for DNS configuration and IPC.
            _dnsSettingsService.DnsSettings = dnsSettings;
        }

        /// <summary>
        /// Returns true only when the exclusion flag on the given settings really changed; it then
        /// writes the new value into the object and publishes a state change message. Null
        /// settings, disabled DNS, an unchanged flag or any exception give false and leave the
        /// object alone.
        /// </summary>
        private bool TryRefreshWifiExclusionsDnsIfNeeded(DnsSettings settings)
        {
            try
            {
                if (settings == null)
                {
                    Logger.Verbose("DNS Settings is null!");
                    return false;
                }

                if (!settings.IsEnabled)
                {
                    Logger.Verbose("Ignore WiFi exclusion DNS refreshing because it has been disabled.");
                    return false;
                }

                // Example: stored flag false and the current Wi-Fi name matches an exclusion, so
                // shouldDisable is true, the values differ, and the flag is set and announced.
                var shouldDisable = ShouldDisableDnsByWifiExclusionsDns();
                if (shouldDisable == settings.ShouldDisableDnsByWifiExclusions)
                {
                    Logger.Verbose("DNS exclusion state has not been changed, DNS filtering state will not be refreshed.");
                    return false;
                }

                settings.ShouldDisableDnsByWifiExclusions = shouldDisable;
                _communicationService.Publish(new ServiceDnsFilteringStateChangedByWifiExclusionsMessage(shouldDisable));

                return true;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to refresh until DNS server.");
                return false;
            }
        }

        /// <summary>
        /// Evaluates WiFi being currently connect to and the WiFi exclusions DNS setting to determine if DNS should be disabled further. Returns true if DNS should be disabled.
        /// </summary>
        /// <returns></returns>
        private bool ShouldDisableDnsByWifiExclusionsDns()
        {
            // Needs a non-empty exclusion list and a readable current Wi-Fi name; if either is
            // missing, or anything throws, it answers false, so DNS stays on.
            try
            {
                // Get list of WiFi exclusions from settings
                var windowsAdvancedSettings = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings();

                var wifiExclusionsDnsSetting = windowsAdvancedSettings.WifiExclusionsDns.Value.ToList();
                if (wifiExclusionsDnsSetting == null || !wifiExclusionsDnsSetting.Any())
                {
                    Logger.Verbose("WiFi exclusions DNS list is null or empty.");
                    return false;
                }

                
                // Runs a shell command and can block for up to CmdTimeoutMs.
                string wifiName = GetCurrentWifiName();


                if (string.IsNullOrEmpty(wifiName))
                {
                    Logger.Verbose("Failed to retrieve WiFi name.");
                    return false;
                }

                return CheckIfWifiNameIsInExclusionList(wifiName, wifiExclusionsDnsSetting);

            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to retrieve WiFi name.");
                return false;
            }
        }
       
        /// <summary>
        /// Takes the first line printed by the profile command and trims it; with empty output
        /// Split yields one empty string, which the caller treats as no name.
        /// </summary>
        private static string GetCurrentWifiName()
        {
            try
            {
                return GetAllWiFiNames().FirstOrDefault()?.Trim();
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to retrieve WiFi name.");
                return null;
            }
        }

        /// <summary>
        /// Determine if given WiFi Name is currently connected to any network
        /// </summary>
        /// <param name="wifiNameToCompare"></param>
        /// <returns></returns>
        private static bool CheckIfWifiNameIsConnected(string wifiNameToCompare)
        {
            // Runs the profile command, drops blank lines, trims each line and compares each name
            // with the given one ignoring case; any exception gives false.
            try
            {
                if (string.IsNullOrEmpty(wifiNameToCompare))
                    return false;

                var activeWifiNames = SolleNix.Utils.Windows.WindowsTools.ExecuteCommandWithinCmd(GetWifiNamesCommand, false, CmdTimeoutMs)
                .Split(new char[]
                    {
                        '\n'
                    }).Where(s => !string.IsNullOrWhiteSpace(s))
                    .Select(s => s.Trim()).ToList();

                return activeWifiNames.Any(wifiName => wifiName.EqualsIgnoreCase(wifiNameToCompare));
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to retrieve WiFi names.");
                return false;
            }
        }

        /// <summary>
        /// Determine if given WiFi Name is connected and is a current network. 
        /// </summary>
        /// <param name="wifiName"></param>
        /// <param name="wifiExclusionsDnsSetting"></param>
        /// <returns><see langword="true"/> if wifiName match against the exclusion list</returns>
        private static bool CheckIfWifiNameIsInExclusionList(string wifiName, List<string> wifiExclusionsDnsSetting)
        {

            // Exact match comes first, ignoring case; only when it fails does the trailing-number
            // check run.
            if(wifiExclusionsDnsSetting == null || !wifiExclusionsDnsSetting.Any() || string.IsNullOrEmpty(wifiName))
            {
                Logger.Verbose("WiFi exclusions DNS list is null or empty.");
                return false;
            }

            if (wifiExclusionsDnsSetting.Any(x => x.EqualsIgnoreCase(wifiName)))
            {
                Logger.Verbose("Exact match found: {0}", wifiName);
                return true;
            }

            var shouldDisableDns = CheckViaRegexCheck(wifiName, wifiExclusionsDnsSetting);

            Logger.Verbose("Should disable DNS: {0} via regex check for {1}.", shouldDisableDns, wifiName);
            return shouldDisableDns;
        }

        /// <summary>
        /// Once a connected wifiName has failed an exact match against the exclusion list, perform a regex check to determine if it should be disabled.
        /// </summary>
        /// <param name="wifiName"></param>
        /// <param name="wifiExclusionsDnsSetting"></param>
        /// <returns></returns>
        private static bool CheckViaRegexCheck(string wifiName, List<string> wifiExclusionsDnsSetting)
        {
            // Removes one trailing run of whitespace followed by digits, e.g. "Cafe 5" becomes
            // "Cafe", while "Cafe" and "Cafe5" stay unchanged.
            string wifiNameNoNumbers = Regex.Replace(wifiName, @"\s\d+$", string.Empty);
            
            // No numeric suffix was removed, so there is nothing new to compare and the result is
            // false.
            if (string.Equals(wifiNameNoNumbers, wifiName, StringComparison.OrdinalIgnoreCase))
            {
                Logger.Verbose("Regex check failed, WiFi name is null or empty.");
                return false;
            }

            if (CheckIfWifiNameIsConnected(wifiName))
            {
                Logger.Verbose("WiFi name is not connected. Not disabling ({0})", wifiName);
                return false;
            }

            // Example: with "Cafe 5", exclusion "cafe" matches the stripped name ignoring case and
            // the result is true.
            if(!wifiExclusionsDnsSetting.Any(x => x.EqualsIgnoreCase(wifiNameNoNumbers)))
            {
                Logger.Verbose("No regex match");
                return false;
            }

            Logger.Verbose("Regex match found: {0} for {1}", wifiNameNoNumbers, wifiName);
            return true;
        }

        /// <summary>
        /// Gets a list of all Wi-Fi names configured on the system using PowerShell rather than cmd due to buffer limitations preventing correct results.
        /// </summary>
        private static List<string> GetAllWiFiNames()
        {
            // Lines are not trimmed or filtered here, so a line may keep a trailing carriage
            // return; GetCurrentWifiName trims the one it uses.
            return SolleNix.Utils.Windows.WindowsTools.ExecuteCommandWithinCmd(GetWifiNamesCommand, false, CmdTimeoutMs)
              .Split(new[] { '\n' })
              .ToList();
        }
        
        /// <summary>
        /// Creates overrides for DNS Proxy Config
        /// </summary>
        private DnsProxySettings CreateDnsProxySettings(DnsSettings dnsSettings, DnsProxyPorts ports, string filterEnginesGuid)
        {
            // Each Set call fills part of a fresh object; SetGeneralSettings must come before
            // SetListeners because the listeners copy config.BlockEch.
            var config = new DnsProxySettings();

            // Read once and shared by the steps that test IPv6 support and list system DNS
            // addresses, so they all see the same snapshot.
            var networkInterfaces = Sollenix.Commons.Network.InternetUtils.NetworkInterfaces;

            SetGeneralSettings(config, networkInterfaces);
            SetListeners(config, ports);
            SetOutboundProxySettings(config);
            SetUpstreams(config, dnsSettings, networkInterfaces);

            SetDnsFallbackOnUpstreamsFailureSettings(config);
            SetExclusionsSettings(config);

            SetFilteringSettings(config, filterEnginesGuid, dnsSettings);

            SetDns64Settings(config, networkInterfaces);

            SetPostQuantumCryptographySettings(config);

            return config;
        }

        private void SetGeneralSettings(DnsProxySettings config, NetworkInterface[] networkInterfaces)
        {
            Logger.Info("DNS server configuration. Set general settings.");
            var wAdvSettings = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings();

            var AdBlockBlockingMode = _adBlockingModeTapiMap[wAdvSettings.BlockingModeForDnsRules.DnsBlockingMode.Value];
            var adlistBlockingMode = _adBlockingModeTapiMap[wAdvSettings.BlockingModeForDnsRules.AdblockBlockingMode.Value];

            config.AdblockRulesBlockingMode = adlistBlockingMode;
            config.HostsRulesBlockingMode = AdBlockBlockingMode;
            
            // Reads the advanced settings again and assigns both blocking modes from their
            // matching setting; these are the values the configuration keeps.
            SetBlockingMode(config);

            var upstreamTimeoutMs = GetUpstreamTimeoutMs();

            var customBlockingIpv4  = wAdvSettings.BlockingModeForDnsRules.CustomIpv4Address.Value;
            // An invalid custom address is replaced by an empty string rather than failing the
            // build; IPv6 is handled the same way below.
            if (!ValidationUtils.IsValidIpv4(customBlockingIpv4, false))
                customBlockingIpv4 = string.Empty;

            config.CustomBlockingIpv4 = customBlockingIpv4;

            var customBlockingIpv6 = wAdvSettings.BlockingModeForDnsRules.CustomIpv6Address.Value;
            if (!ValidationUtils.IsValidIpv6(customBlockingIpv6, false))
                customBlockingIpv6 = string.Empty;

            var blockEch = wAdvSettings.BlockEch.Value;
            // HTTP/3 ALPN is blocked exactly when HTTP/3 filtering is turned off.
            var blockH3Alpn = !wAdvSettings.EnableHttp3Filtering.Value;
            var parallelUpstreamQueries = wAdvSettings.EnableParallelUpstreamQueries.Value;
            var servfailOnUpstreamsFailure = wAdvSettings.EnableServfailOnUpstreamsFailure.Value;
            var fallbackOnUpstreamsFailure = wAdvSettings.DnsFallback.EnableOnUpstreamsFailure.Value;

            var enableHttp3ForDns = wAdvSettings.EnableHttp3ForDns.Value;

            config.BlockEch = blockEch;
            config.BlockH3Alpn = blockH3Alpn;
            config.CustomBlockingIpv6 = customBlockingIpv6;
            config.OptimisticCache = _dnsProxySettings.OptimisticCache;
            config.EnableHttp3 = enableHttp3ForDns;
            config.EnableFallbackOnUpstreamsFailure = fallbackOnUpstreamsFailure;
            config.EnableParallelUpstreamQueries = parallelUpstreamQueries;
            config.EnableServfailOnUpstreamsFailure = servfailOnUpstreamsFailure;
            config.DnsCacheSize = _dnsProxySettings.DnsCacheSize;
            config.EnableRetransmissionHandling = _dnsProxySettings.EnableRetransmissionHandling;
            config.BlockedResponseTtlSec = _dnsProxySettings.BlockedResponseTtlSec;
            config.EnableDNSSECOK = _dnsProxySettings.EnableDNSSECOK;

            var ipv6Available = InternetUtils.IsIpv6Supported(networkInterfaces);
            // With no IPv6 support on the interfaces, IPv6 answers are blocked and the proxy is
            // told IPv6 is unavailable.
            config.BlockIpv6 = !ipv6Available;
            config.Ipv6Available = ipv6Available;

            config.UpstreamTimeoutMs = upstreamTimeoutMs;

            Logger.Info("DNS server configuration. General settings were set.");
        }

        /// <summary>
        /// Adds persistent loopback listeners for IPv4 TCP, IPv6 TCP and UDP that share one
        /// override object carrying the general BlockEch value, plus an optional ECH listener.
        /// </summary>
        private void SetListeners(DnsProxySettings config, DnsProxyPorts ports)
        {
            Logger.Info("DNS server configuration. Set listeners.");
            var listeners = new List<ListenerSettings>();
            var proxySettingsOverrides = new ProxySettingsOverrides()
            {
                BlockEch = config.BlockEch
            };

            AddListener(IPAddress.Loopback, ag_listener_protocol.AGLP_TCP, ports.Tcp4);
            AddListener(IPAddress.IPv6Loopback, ag_listener_protocol.AGLP_TCP, ports.Tcp6);
            AddListener(IPAddress.Loopback, ag_listener_protocol.AGLP_UDP, ports.Udp);
            AddEchListener(listeners, config.BlockEch, ports.Tcp4ForEch);

            config.Listeners = listeners;
            Logger.Info("DNS server configuration. Listeners were set.");

            // Local helper that captures the listeners list and the shared overrides.
            void AddListener(IPAddress address, ag_listener_protocol protocol, ushort port)
            {
                var listener = new ListenerSettings()
                {
                    EndPoint = new IPEndPoint(address, port),
                    Protocol = protocol,
                    IsPersistent = true,
                    IdleTimeoutMs = ListenerIdleTimeoutMs,
                    ProxySettingsOverrides = proxySettingsOverrides
                };
                listeners.Add(listener);
            }
        }

        /// <summary>
        /// Adds an extra IPv4 TCP loopback listener whose override turns ECH blocking off; it is
        /// added only when ECH is enabled and ECH blocking is on, so traffic on that port keeps
        /// ECH.
        /// </summary>
        private void AddEchListener(List<ListenerSettings> listeners, bool blockEch, ushort port)
        {
            var enableEch = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings().EnableEch.Value;
            if (!enableEch || !blockEch)
            {
                Logger.Trace("DNS server configuration. ECH listener is not needed. ECH enabled: {0}, block ECH: {1}", enableEch, blockEch);
                return;
            }

            var proxySettingsOverrides = new ProxySettingsOverrides()
            {
                BlockEch = false
            };
            var listener = new ListenerSettings()
            {
                EndPoint = new IPEndPoint(IPAddress.Loopback, port),
                Protocol = ag_listener_protocol.AGLP_TCP,
                IsPersistent = true,
                IdleTimeoutMs = ListenerIdleTimeoutMs,
                ProxySettingsOverrides = proxySettingsOverrides
            };
            listeners.Add(listener);
        }

        private void SetOutboundProxySettings(DnsProxySettings config)
        {
            Logger.Info("DNS server configuration. Set outbound proxy settings.");

            config.OutboundProxySettings = _dnsProxySettings.OutboundProxySettings;

            Logger.Info("DNS server configuration. Outbound proxy settings were set.");
        }

        private void SetBlockingMode(DnsProxySettings config)
        {
            var windowsAdvancedSettings = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings();
            config.AdblockRulesBlockingMode = GetAdblockRulesBlockingMode(windowsAdvancedSettings);
            config.HostsRulesBlockingMode = GetHostsRulesBlockingMode(windowsAdvancedSettings);
        }

        /// <summary>
        /// Both lookups go through _adBlockingModeTapiMap and throw for an unmapped mode.
        /// </summary>
        private ag_dnsproxy_blocking_mode GetAdblockRulesBlockingMode(WindowsAdvancedSettings windowsAdvancedSettings)
        {
            var blockingMode = windowsAdvancedSettings.BlockingModeForDnsRules.AdblockBlockingMode.Value;
            return _adBlockingModeTapiMap[blockingMode];
        }

        private ag_dnsproxy_blocking_mode GetHostsRulesBlockingMode(WindowsAdvancedSettings windowsAdvancedSettings)
        {
            var blockingMode = windowsAdvancedSettings.BlockingModeForDnsRules.DnsBlockingMode.Value;
            return _adBlockingModeTapiMap[blockingMode];
        }


        /// <summary>
        /// Each entry of the selected server map becomes an upstream with its map key as id; every
        /// one runs the bootstrap probe in the bool overload of CreateUpstreamOptions and can throw
        /// when no bootstrap is found.
        /// </summary>
        private void SetUpstreams(DnsProxySettings config, DnsSettings dnsSettings, NetworkInterface[] networkInterfaces)
        {
            Logger.Info("DNS server configuration. Set upstreams.");

            var isIpv6Supported = InternetUtils.IsIpv6Supported(networkInterfaces);


            var upstreams = dnsSettings.SelectedDnsServer.UpstreamIdToUpstreamMap?.Select(pair => CreateUpstreamOptions(pair.Value, pair.Key, isIpv6Supported))
                .ToList();
            // Without a map the config keeps its default upstreams and the build goes on.
            if (upstreams  == null)
            {
                Logger.Warn("DNS server configuration cannot be set selected upstreams is null.");
                return;
            }

            config.Upstreams = upstreams;

            Logger.Info("DNS server configuration. Upstreams were set.");
        }

        /// <summary>
        /// Fills the failure fallback list from system DNS, from custom addresses, or leaves it
        /// empty for None or any other mode; errors are logged with the settings and rethrown, so
        /// the configuration build fails.
        /// </summary>
        private void SetDnsFallbackOnUpstreamsFailureSettings(DnsProxySettings config)
        {
            WindowsAdvancedSettings windowsAdvancedSettings = null;
            try
            {
                Logger.Info("DNS server configuration. Set fallbacks.");
                var fallbacks = new List<UpstreamOptions>();
                windowsAdvancedSettings = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings();
                switch (windowsAdvancedSettings.DnsFallback.Mode.Value)
                {
                    case(DnsFallbackMode.System):
                        var systemFallbacks = _systemDnsService.SystemDnsAddresses;
                        AddUpstreamOptions(systemFallbacks, fallbacks);
                        break;
                    case (DnsFallbackMode.Custom):
                        var customFallbacks = DnsServerHelper.ExtractCustomDnsAddresses(windowsAdvancedSettings.DnsFallback.CustomFallbacks.Value);
                        AddUpstreamOptions(customFallbacks, fallbacks);
                        break;
                    case (DnsFallbackMode.None):
                        break;
                }

                config.Fallbacks = fallbacks;

                Logger.Info("DNS server configuration. Fallbacks were set.");
            }
            catch (Exception ex)
            {
                Logger.Error("DnsApiConfigurationService.SetFallbacks error: {0}{1}{2}", ex, Environment.NewLine,
                    windowsAdvancedSettings);
                throw;
            }
        }

        /// <summary>
        /// Gives each fallback address its cached stable id and an empty bootstrap list; the null
        /// argument selects the list overload of CreateUpstreamOptions, so no bootstrap probe runs.
        /// </summary>
        private void AddUpstreamOptions(List<string> fallbacks, List<UpstreamOptions> dnsFallbackOnUpstreamsFailures)
        {
            if (fallbacks == null)
                return;
            foreach (var fallback in fallbacks)
            {
                var id = GenerateUpstreamId(fallback);
                var upstreamOptions = CreateUpstreamOptions(fallback, id, null);

                dnsFallbackOnUpstreamsFailures.Add(upstreamOptions);
            }
        }

        private void SetPostQuantumCryptographySettings(DnsProxySettings config)
        {
            config.EnablePostQuantumCryptography = _dnsProxySettings.EnablePostQuantumCryptography;
        }
        private void SetExclusionsSettings(DnsProxySettings config)
        {
            var windowsAdvancedSettings = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings();
            // Domains listed here are sent to the fallback upstreams instead of the main
            // upstreams.
            config.FallbackDomains = windowsAdvancedSettings.DnsFallback.Exclusions.Value.ToList();
        }

        /// <summary>
        /// Gets a stable unique id for the given upstream address
        /// </summary>
        private int GenerateUpstreamId(string upstreamAddress)
        {
            // Returns the cached id for a known address; otherwise takes the next id in the range
            // and caches it.
            var id = 0;
            lock (_upstreamIdsCache)
            {
                if (_upstreamIdsCache.ContainsKey(upstreamAddress))
                    return _upstreamIdsCache[upstreamAddress];

                // Example: _lastUpstreamId 100000 gives 100000 + 100001 % 100000 = 100001; at
                // 199999, 200000 % 100000 = 0 gives 100000, so ids wrap inside the range.
                id = UpstreamIdOffset + (_lastUpstreamId + 1) % UpstreamIdOffset;
                _upstreamIdsCache.Add(upstreamAddress, id);
                _lastUpstreamId = id;
                return id;
            }
        }

        /// <summary>
        /// Only installed DNS-type subscriptions are read; an empty list means the engine gets no
        /// filters.
        /// </summary>
        private void SetFilteringSettings(DnsProxySettings config, string filterEnginesGuid, DnsSettings dnsSettings)
        {
            Logger.Info("DNS server configuration. Set filtering settings.");

            var filterSubscriptions = _filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, new[] { FilterSubscriptionType.Dns });
            var filterParams = CreateFilterParamsList(filterEnginesGuid, dnsSettings, filterSubscriptions);

            Logger.Info("DNS server configuration. Filters count: {0}, DNS enabled: {1}, DNS filters enabled: {2}",
                filterParams.Count, dnsSettings.IsEnabled, dnsSettings.DnsFiltersEnabled);

            var engineParams = new EngineParams()
            {
                FilterParams = filterParams
            };
            config.EngineParams = engineParams;

            Logger.Info("DNS server configuration. Filtering settings were set.");
        }

        private List<FilterParams> CreateFilterParamsList(string filterEnginesGuid, DnsSettings dnsSettings, IEnumerable<FilterSubscription> filterSubscriptions)
        {
            // Disabled DNS gives no filters; with DNS filters turned off only the user filter
            // subscription is kept.
            if (!dnsSettings.IsEnabled)
            {
                Logger.Warn("DNS filtering is disabled, no filters will be used.");
                return new List<FilterParams>();
            }

            var subscriptions = dnsSettings.DnsFiltersEnabled
                ? filterSubscriptions
                : filterSubscriptions.Where(subscription => subscription.FilterId == RustConstants.UserFilterId);

            // Raw rules are fetched once and shared by all parallel workers, which only read them.
            var rulesRaw = _filterSubscriptionStateService.GetActiveRulesRaw(FilterSubscriptionType.Dns);
            var filterParamsBag = new ConcurrentBag<FilterParams>();

            // Subscriptions are processed in parallel; a failing one is logged and skipped without
            // stopping the others, and the bag does not keep subscription order.
            Parallel.ForEach(subscriptions, subscription =>
            {
                try
                {
                    var filterParams = CreateFilterParams(filterEnginesGuid, subscription, rulesRaw);
                    if (filterParams != null)
                        filterParamsBag.Add(filterParams);
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to create DNS filter params for filter {0}: {1}", subscription.FilterId, ex.Message);
                }
            });

            Logger.Info("DNS server configuration. {0} filters were prepared.", filterParamsBag.Count);
            return filterParamsBag.ToList();
        }

        /// <summary>
        /// Finds the raw rules for this filter id; missing or empty rules give null, and the caller
        /// leaves that filter out.
        /// </summary>
        private FilterParams CreateFilterParams(string filterEnginesGuid, FilterSubscription subscription, List<FilterSubscriptionRulesRaw> rulesRaw)
        {
            var filterId = subscription.FilterId;
            var rules = rulesRaw.FirstOrDefault(raw => raw.FilterId == filterId)?.Rules;
            if (string.IsNullOrEmpty(rules))
            {
                Logger.Verbose("There are no rules for DNS filter {0}", subscription.FilterId);
                return null;
            }

            return CreateFilterParams(filterEnginesGuid, subscription, rules);
        }

        /// <summary>
        /// Example: 2999 characters stay in memory; 3000 or more are written to
        /// dns_filter_&lt;id&gt;.txt in a folder named by filterEnginesGuid under the DNS filters
        /// directory.
        /// </summary>
        private FilterParamsExt CreateFilterParams(string filterEnginesGuid, FilterSubscription subscription, string rules)
        {
            var rulesLength = rules.Length;
            Logger.Info("DNS filter rules length is {0} for filter {1}", rulesLength, subscription.FilterId);
            if (rulesLength < InMemoryFilterMaxLength)
                return CreateInMemoryFilterParams(rules, subscription.FilterId);

            var filtersDirectory = Path.Combine(Locations.DnsFiltersDirectory, filterEnginesGuid);
            // Creates the folder if it does not exist yet, so the write below does not fail on a
            // fresh folder name.
            Directory.CreateDirectory(filtersDirectory);
            var filterPath = Path.Combine(filtersDirectory, string.Format(DnsFilterFileNameFormat, subscription.FilterId));
            WriteFilterFile(filterPath, rules);
            return CreateFileFilterParams(filterPath, subscription.FilterId);
        }

        private static FilterParamsExt CreateInMemoryFilterParams(string rules, int filterId)
        {
            var filterParams = new FilterParamsExt()
            {
                InMemory = true,
                Data = rules,
                Id = filterId
            };
            // Computes the hash from the in-memory rules.
            filterParams.UpdateFiltersHash();
            return filterParams;
        }

        /// <summary>
        /// Checks that the file just written exists and is non-empty, and throws otherwise, so the
        /// filter is dropped in the parallel loop instead of being handed to the engine as an empty
        /// file.
        /// </summary>
        private static FilterParamsExt CreateFileFilterParams(string filterPath, int filterId)
        {
            var fileInfo = new FileInfo(filterPath);
            if (!fileInfo.Exists || fileInfo.Length == 0)
            {
                var message = string.Format("DNS filter file {0} for filter {1} is invalid. Exists: {2}, length: {3}",
                    filterPath, filterId, fileInfo.Exists, fileInfo.Exists ? fileInfo.Length : 0);
                Logger.Error(message);
                throw new InvalidOperationException(message);
            }

            var filterParams = new FilterParamsExt()
            {
                InMemory = false,
                Data = filterPath,
                Id = filterId
            };
            // The hash is taken from the file at this path.
            filterParams.UpdateFiltersHash(filterPath);
            return filterParams;
        }

        private static void WriteFilterFile(string filterPath, string rules)
        {
            // FileMode.Create truncates an older file with the same name; write-through plus
            // Flush(true) put the bytes on disk before the path is checked and used.
            using (var fileStream = new FileStream(filterPath, FileMode.Create, FileAccess.Write, FileShare.Read, 4096, FileOptions.WriteThrough))
            {
                var bytes = Encoding.UTF8.GetBytes(rules);
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Flush(true);
            }
        }
        

        /// <summary>
        /// Sets DNS64 settings using IPv6 system DNS addresses as upstreams
        /// </summary>
        /// <param name="config"></param>
        /// <param name="networkInterfaces"></param>
        private void SetDns64Settings(DnsProxySettings config, NetworkInterface[] networkInterfaces)
        {
            Logger.Info("DNS server configuration. Set DNS64 settings.");

            // Only IPv6 system DNS addresses are kept as DNS64 upstreams; each gets a stable id
            // and an empty bootstrap list.
            var addresses = InternetUtils.GetSystemDnsIpAddresses(networkInterfaces);

            var upstreams = new List<UpstreamOptions>();

            if (addresses != null)
            {
                Logger.Info("DNS server configuration. Upstreams has been found. Assign.");
                foreach (var address in addresses)
                {
                    if (address.AddressFamily != AddressFamily.InterNetworkV6)
                        continue;

                    var upstreamAddress = address.ToString();
                    var id = GenerateUpstreamId(upstreamAddress);
                    var upstreamOptions = CreateUpstreamOptions(upstreamAddress, id, null);

                    upstreams.Add(upstreamOptions);
                }
            }

            // The proxy gets up to 5 tries with 2000 ms waits; with no IPv6 system DNS the
            // upstream list is empty.
            var dns64Settings = new Dns64Settings()
            {
                Upstreams = upstreams,
                MaxTries = Dns64MaxTries,
                WaitTimeMs = Dns64WaitTimeMs
            };

            config.Dns64 = dns64Settings;
        }

        private void OnDriverInstalled(object sender, InstalledDriver installedDriver)
        {
            // Reads the current flags from the service rather than the event argument and turns
            // the workaround on only when the Warp flag is set.
            var warpActice = _driverManagementService.InstalledDriver.HasFlag(InstalledDriver.Warp);
            Logger.Verbose("DNS server configuration. Warp workaround enabled: {0}", warpActice);
            ProxyUtils.SetWarpDnsWorkaround(warpActice);
        }

        /// <summary>
        /// Order of choice: custom bootstraps that pass a live test, then system DNS addresses,
        /// then the built-in unfiltered list; each custom entry costs one network test.
        /// </summary>
        private List<string> GetBootstrapList(bool ipV6Enabled)
        {
            var bootstraps = DnsServerHelper.ExtractCustomDnsAddresses(_windowsAdvancedSettingsService.GetWindowsAdvancedSettings().DnsCustomBootstraps.Value);

            var validBootstraps = new List<string>();
            foreach (var bootstrap in bootstraps)
            {
                var upstreamOptions = CreateUpstreamOptions(bootstrap, BootstrapTestUpstreamId, null);
                // Read again for each bootstrap, so a changed timeout setting applies to the next
                // test.
                var upstreamTimeoutMs = GetUpstreamTimeoutMs();

                if (DnsApiUtils.Instance.TestUpstream(upstreamOptions, upstreamTimeoutMs, ipV6Enabled, true))
                {
                    Logger.Verbose("DNS server configuration. Upstream {0} is ok.", bootstrap);
                    validBootstraps.Add(bootstrap);
                }
                else
                {
                    Logger.Warn("DNS server configuration. Upstream {0} IS NOT ok.", bootstrap);
                }
            }

            var result = validBootstraps.Any() ? validBootstraps : _systemDnsService.SystemDnsAddresses;

            if (result.Any())
                return result;

            Logger.Warn("Bootstraps not found - we will use Sollenix DNS bootstraps");
            result = DnsServerHelper.SollenixDnsUnfilteredDnsAddresses;
            return result;

        }

        private static readonly List<string> FallbackBootstraps = new List<string>()
        {
            "8.8.8.8",
            "1.1.1.1"
        };

        private static void CheckAndReplaceLocalBootstraps(List<string> bootstraps)
        {
            // SCENARIO:
            // Ex.: if OS detects unethical ISP DNS hijacking OpenDns or Google DNS into 127.0.0.1 
            //      and sollenix dns-proxy wants bootstraps into 127.0.0.1 => break cycle, use alternative public DNS IPs
            if (bootstraps == null)
                return;

            if (!bootstraps.Any(IsAnyDnsAddressPointsToLoopback))
                return;

            Logger.Info("Custom/final bootstraps = ext/agDns list contains Loopback IP address.");

            // Changes the passed list in place, so the caller's list object now holds the
            // replacement.
            bootstraps.Clear();
            bootstraps.AddRange(FallbackBootstraps);
            Logger.Warn("As replacement fallback unethical hijack bootstraps will be used a bootstraps");
        }

        /// <summary>
        /// Host names and other text that do not parse as an IP give false.
        /// </summary>
        internal static bool IsAnyDnsAddressPointsToLoopback(string dnsAddress)
        {
            IPAddress address;
            return IPAddress.TryParse(dnsAddress, out address) && IPAddress.IsLoopback(address);
        }

        /// <summary>
        /// The same value is used as the upstream timeout and as the time limit of each bootstrap
        /// test.
        /// </summary>
        public uint GetUpstreamTimeoutMs()
        {
            return _windowsAdvancedSettingsService.GetWindowsAdvancedSettings().DnsFallback.CustomTimeout.Value;
        }

        /// <summary>
        /// Creates DnsCryptProxyConfig.Upstreams instance using given parameters
        /// </summary>
        /// <param name="dnsServerAddress">DNS server address</param>
        /// <param name="id">DNS server unique id for cache removing</param>
        /// <param name="isIpv6Supported">Whether IPv6 is supported on the current machine</param>
        public UpstreamOptions CreateUpstreamOptions(string dnsServerAddress, int id, bool isIpv6Supported)
        {
            // Looks up the bootstrap list; that list falls back to built-in addresses, and if it
            // is still empty, both Internet checks are run only to fill the exception message.
            var bootstrap = GetBootstrapList(isIpv6Supported);
            if (!bootstrap.Any())
            {
                var internetCheck = Sollenix.Commons.Network.InternetUtils.FullCheckInternetAvailability(false);

                var internetCheck6 = Sollenix.Commons.Network.InternetUtils.FullCheckInternetAvailability(true);
                throw new DnsBootstrapAbsenceException($"Service is not should be able to resolve sollenix or any another hosts. insternet available=>{internetCheck}, internet ipv6 available=>{internetCheck6}");
            }

            Logger.Verbose("Creating upstream options with bootstrap count {0}", bootstrap.Count);
            return CreateUpstreamOptions(dnsServerAddress, id, bootstrap);
        }

        /// <summary>
        /// Creates DnsCryptProxyConfig.Upstreams instance using given parameters
        /// </summary>
        /// <param name="dnsServerAddress">DNS server address</param>
        /// <param name="id">DNS server unique id for cache removing</param>
        /// <param name="bootstrap">List of bootstrap servers</param>
        public UpstreamOptions CreateUpstreamOptions(string dnsServerAddress, int id, List<string> bootstrap)
        {
            // Runs before the list is stored, so the upstream never receives loopback bootstraps;
            // a null list becomes a new empty list.
            CheckAndReplaceLocalBootstraps(bootstrap);

            var upstreamOptions = new UpstreamOptions()
            {
                Address = dnsServerAddress,
                Id = id,
                Bootstrap = bootstrap ?? new List<string>(),
                Fingerprints = new List<string>()
            };

            return upstreamOptions;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            // Removes both handlers so this instance no longer receives driver or network events.
            _driverManagementService.DriverInstalled -= OnDriverInstalled;
            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;

            Logger.Info("DnsApiConfigurationService instance is disposed");
        }

        #endregion


        /// <summary>
        /// Waits until network is available, then throttles refreshing of system DNS addresses.
        /// Runs in pool thread.
        /// </summary>
        private void UpdateDnsServerAddresses()
        {
            // At first, wait until network available
            if (!ThreadingUtils.WaitFor(() => InternetUtils.CheckInternetAvailability(),
                TimeSpan.FromSeconds(InternetWaitTimeoutSec)))
            {
                // Times out after 15 seconds without Internet, logs it and continues to the
                // refresh anyway.
                Logger.Info("DnsApiConfigurationService.UpdateDnsServerAddresses: Timed out waiting for Internet.");
            }

            // Than throttle and apply changes
            ThrottleEvent.Throttle(ThrottleEventDnsUpdate, RefreshSystemDnsAddressesIfNeeded, TimeSpan.FromSeconds(2));
        }
    }
}
