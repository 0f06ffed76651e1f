/*
 * Builds the configuration objects handed to the filtering core: the proxy server part (ports,
 * DNS, keep-alive, HTTPS and content filtering rules), the driver part (per-application
 * exclusions, IP ranges, driver mode) and a callback handler. Each public entry point first calls
 * RefreshSettings, which copies every settings service's current value into snapshot fields. The
 * private Set* and Create* helpers then read only those snapshots.
 * CreateCurrentCoreApiConfiguration publishes the result through a locked property, and later code
 * reads it back to list filtered applications and to recognise a proxy port that is already in
 * use. If the configured proxy port is taken, the service switches to driver-only mode, saves that
 * setting and notifies the user interface.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Sollenix.CoreApi;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Certificate;
using Sollenix.CoreApi.Driver;
using Sollenix.Commons;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Settings;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Utils.ApplicationMeta;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.DnsApi.Api;
using Sollenix.Network.Core;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Applications;
using Sollenix.Service.DomainModels;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Settings;
using Sollenix.Service.Statistic;
using Sollenix.Service.Userscripts;
using SolleNix.Utils;
using SolleNix.Utils.Workaround;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using ProcessMeta = SolleNix.Utils.Windows.ProcessMeta;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Json;
using SolleNix.Utils.Network;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.Api.ProxyServer;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Ipc.Events;
using TinyMessenger;
using ProcessUtils = SolleNix.Utils.Base.Utils.ProcessUtils;
using SolleNix.Utils.Client;
using Sollenix.Core;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.Driver;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Mappers;
using Sollenix.Service.GrpcMappers;
using AntiDpiConfiguration = Sollenix.Core.Api.ProxyServer.Configs.AntiDpiConfiguration;
using CertificateConfiguration = Sollenix.CoreApi.Certificate.CertificateConfiguration;
using SystemStoreName = System.Security.Cryptography.X509Certificates.StoreName;

namespace Sollenix.Service.Core
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    using Domain = Sollenix.Global.Model.Protobuf.Domain;
    using FilteredApplication = Sollenix.Core.Api.Driver.FilteredApplication;
    using Logger = SolleNix.Utils.Base.Logging.Logger;
    using CollectionUtils = SolleNix.Utils.Base.Collections.CollectionUtils;
    using StringUtils = SolleNix.Utils.Common.StringUtils;
    using ProcessMetaHelper = SolleNix.Utils.Windows.ProcessMetaHelper;
    using UserscriptConfiguration = Sollenix.Core.Api.ProxyServer.Configs.UserscriptConfiguration;
    /// <summary>
    /// CoreApiConfigurationService class
    /// </summary>
    public class CoreApiConfigurationService : ICoreApiConfigurationService
    {
        #region Private fields

        /// <summary>
        /// TinyMessenger hub for subscription current core api configuration changes
        /// </summary>
        private readonly ITinyMessengerHub hub;

        /// <summary>
        /// Network settings service
        /// </summary>
        private readonly INetworkConfigurationService networkConfigurationService;

        /// <summary>
        /// General settings service
        /// </summary>
        private readonly IGeneralSettingsService generalSettingsService;

        /// <summary>
        /// Windows advanced settings service
        /// </summary>
        private readonly IWindowsAdvancedSettingsService windowsAdvancedSettingsService;

        /// <summary>
        /// Filter subscription state service
        /// </summary>
        private readonly IFilterSubscriptionStateService filterSubscriptionStateService;

        /// <summary>
        /// Protection settings service
        /// </summary>
        private readonly IProtectionSettingsService protectionSettingsService;

        /// <summary>
        /// Userscript settings service
        /// </summary>
        private readonly IUserscriptSettingsService userscriptSettingsService;

        /// <summary>
        /// Domains list service
        /// </summary>
        private readonly IDomainsListService domainsListService;

        /// <summary>
        /// Service for applications management routines
        /// </summary>
        private readonly IApplicationsManagementService applicationsManagementService;

        /// <summary>
        /// Communication service to interact with user interface
        /// </summary>
        private static ICommunicationService communicationService;

        /// <summary>
        /// Userscript filter service
        /// </summary>
        private readonly IUserScriptStateService userScriptServiceState;

        /// <summary>
        /// Dns settings service
        /// </summary>
        private readonly IDnsSettingsService dnsSettingsService;

        /// <summary>
        /// Dns api
        /// </summary>
        private readonly IDnsApi dnsApi;

        /// <summary>
        /// Application Meta service
        /// </summary>
        private readonly IApplicationMetaService applicationMetaService;

        /// <summary>
        /// Driver management service
        /// </summary>
        private readonly IDriverManagementService driverManagementService;

        /// <summary>
        /// Application factory for installing certificate
        /// </summary>
        private readonly IApplicationFactory applicationFactory;

        /// <summary>
        /// Toggle group mapping service
        /// </summary>
        private readonly IToggleGroupMappingService toggleGroupMappingService;

        /// <summary>
        /// Service for processing <see cref="IProcessPath"/> instances
        /// </summary>
        private readonly IProcessPathService processPathService;

        /// <summary>
        /// Service for technical support
        /// </summary>
        private readonly IDevCrashService devCrashService;

        /// <summary>
        /// Current network settings
        /// </summary>
        private NetworkSettings networkSettings;

        /// <summary>
        /// Current general settings
        /// </summary>
        private GeneralSettings generalSettings;

        /// <summary>
        /// Current windows advanced settings
        /// </summary>
        private WindowsAdvancedSettings windowsAdvancedSettings;

        /// <summary>
        /// Current userscripts
        /// </summary>
        private List<UserscriptInfo> userscripts;

        /// <summary>
        /// Current filter subscriptions
        /// </summary>
        private ICollection<FilterSubscription> installedFilterSubscriptions;

        /// <summary>
        /// Current protection settings
        /// </summary>
        private ProtectionSettings protectionSettings;

        /// <summary>
        /// Current userscript settings
        /// </summary>
        private UserscriptSettings userscriptSettings;

        /// <summary>
        /// Char array for split operations
        /// </summary>
        private static readonly char[] SplitChars = { ';', '\n', '\r' };

        /// <summary>
        /// Count of ev server list
        /// </summary>
        private const int EvMinServerCount = 4;

        /// <summary>
        /// Current core api configuration
        /// </summary>
        private CoreApiConfiguration currentCoreApiConfiguration;

        /// <summary>
        /// Default filtering settings
        /// </summary>
        private readonly DefaultFilteringSettings defaultFilteringSettings;

        /// <summary>
        /// Formatting string template for disabling filtering
        /// </summary>
        private const string DisableFilteringString = "@@||{0}^$important,document";

        /// <summary>
        /// Lock object
        /// </summary>
        private readonly object locker = new object();
        private const char DoubleQuotes = '"';

        /// <summary>
        /// Id of the tracking protection filter
        /// </summary>
        private const int TrackingFilterId = 3;

        /// <summary>
        /// Id of the URL tracking parameters filter
        /// </summary>
        private const int StripUrlFilterId = 17;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="CoreApiConfigurationService"/>
        /// </summary>
        public CoreApiConfigurationService(
            ITinyMessengerHub hub,
            INetworkConfigurationService networkConfigurationService,
            IGeneralSettingsService generalSettingsService,
            IWindowsAdvancedSettingsService windowsAdvancedSettingsService,
            IFilterSubscriptionStateService filterSubscriptionStateService,
            IProtectionSettingsService protectionSettingsService,
            IDomainsListService domainsListService,
            IApplicationsManagementService applicationsManagementService,
            ICommunicationService communicationService,
            IUserScriptStateService userScriptServiceState,
            IUserscriptSettingsService userscriptSettingsService,
            IDnsSettingsService dnsSettingsService,
            IDnsApi dnsApi,
            IApplicationMetaService applicationMetaService,
            IDriverManagementService driverManagementService,
            IApplicationFactory applicationFactory,
            IToggleGroupMappingService toggleGroupMappingService,
            IProcessPathService processPathService,
            IDevCrashService devCrashService)
        {
            this.hub = hub;
            this.networkConfigurationService = networkConfigurationService;
            this.generalSettingsService = generalSettingsService;
            this.windowsAdvancedSettingsService = windowsAdvancedSettingsService;
            this.filterSubscriptionStateService = filterSubscriptionStateService;
            this.protectionSettingsService = protectionSettingsService;
            this.userscriptSettingsService = userscriptSettingsService;
            this.domainsListService = domainsListService;
            this.applicationsManagementService = applicationsManagementService;
            // The field is static, so each new instance replaces the shared communication service.
            // SetProxyServerPorts on any instance then schedules its messages through the service
            // passed to the most recently constructed instance.
            CoreApiConfigurationService.communicationService = communicationService;
            // Read once per instance. It supplies the manual proxy application name given to the
            // callback handler and the fallback ClientHello split strategy in
            // ConvertClientHelloSplitStrategy.
            defaultFilteringSettings = CoreUtils.GetDefaultFilteringSettings();
            this.userScriptServiceState = userScriptServiceState;
            this.dnsSettingsService = dnsSettingsService;
            this.dnsApi = dnsApi;
            this.applicationMetaService = applicationMetaService;
            this.driverManagementService = driverManagementService;
            this.applicationFactory = applicationFactory;
            this.toggleGroupMappingService = toggleGroupMappingService;
            this.processPathService = processPathService;
            this.devCrashService = devCrashService;
        }

        #endregion

        #region ICoreApiConfigurationService routines

        /// <inheritdoc />
        public CoreApiConfiguration CurrentCoreApiConfiguration
        {
            get
            {
                // Only this property takes the lock. The settings snapshot fields are overwritten
                // by RefreshSettings without it.
                lock (locker)
                {
                    return currentCoreApiConfiguration;
                }
            }
            private set
            {
                // The private setter is used only by CreateCurrentCoreApiConfiguration, after the
                // whole configuration has been assembled, so readers never see a partly built
                // object.
                lock (locker)
                {
                    currentCoreApiConfiguration = value;
                }
            }
        }

        /// <inheritdoc />
        public CoreApiConfiguration CreateCurrentCoreApiConfiguration(CACertificate certificate, DnsProxyPorts dnsProxyPorts)
        {
            // Every helper below reads the snapshot fields, not the services. Without this refresh
            // they would use values from the previous call, or null on the first call.
            RefreshSettings();

            // The proxy part must be built before the driver part. SetProxyServerPorts may rewrite
            // networkSettings.FilteringMode to Driver when the proxy port is busy, and both
            // CreateDriverConfiguration and the callback handler below read FilteringMode
            // afterwards, so they see the fallback mode. The previously published configuration is
            // still current at this point, which is what IsCurrentFilteringPortPortOpened relies
            // on.
            ProxyServerConfiguration proxyServerConfiguration = CreateProxyServerConfiguration(certificate, dnsProxyPorts);
            DriverConfiguration driverConfiguration = CreateDriverConfiguration(dnsProxyPorts);
            // The handler receives the GetCurrentFilteredApplications delegate rather than a list.
            // It therefore reads whichever configuration is published when it is invoked, not only
            // the one built here.
            IProxyServerCallbackConfiguration proxyServerCallbackConfiguration =
                new ProxyServerCallbackHandler(
                    hub,
                    GetCurrentFilteredApplications,
                    networkSettings.FilteringMode,
                    proxyServerConfiguration.ManualProxyPort,
                    defaultFilteringSettings.ManualProxyAppName,
                    dnsApi,
                    applicationFactory,
                    applicationsManagementService,
                    driverManagementService,
                    processPathService);

            var coreApiConfiguration = new CoreApiConfiguration
            {
                DriverConfiguration = driverConfiguration,
                ProxyServerCallbackConfiguration = proxyServerCallbackConfiguration,
                ProxyServerConfiguration = proxyServerConfiguration
            };

            // Published only after all three parts exist. Later calls use this value as the
            // "previous" configuration for port checks and application lists.
            CurrentCoreApiConfiguration = coreApiConfiguration;

            return coreApiConfiguration;
        }

        /// <inheritdoc />
        public FilteringConfiguration CreateFilteringConfiguration()
        {
            // Only the filtering rules are rebuilt here. Ports, driver settings and the published
            // configuration are left untouched.
            RefreshSettings();

            // A throwaway ProxyServerConfiguration is used only as a container so the same
            // SetFilteringConfiguration code can be shared. Only its FilteringConfiguration part
            // is returned.
            var proxyServerConfiguration = new ProxyServerConfiguration();
            SetFilteringConfiguration(proxyServerConfiguration);

            return proxyServerConfiguration.FilteringConfiguration;
        }

        /// <inheritdoc />
        public CertificateConfiguration CreateCertificateConfiguration()
        {
            // The certificate store is identified by the name string of the .NET StoreName.Root
            // member.
            return new CertificateConfiguration
            {
                SystemStoreName = SystemStoreName.Root.ToString()
            };
        }

        #endregion

        #region Private routines

        /// <summary>
        /// Set <see cref="ProxyServerConfiguration.FilteringConfiguration"/>.
        /// </summary>
        /// <param name="proxyServerConfiguration">Proxy configuration.</param>
        private void SetFilteringConfiguration(ProxyServerConfiguration proxyServerConfiguration)
        {
            // Value is read directly, so a missing CompressHttpBody setting object would throw
            // here. RefreshSettings must have loaded windowsAdvancedSettings first.
            var compressHttpBody = windowsAdvancedSettings.CompressHttpBody.Value;
            var result = new FilteringConfiguration
            {
                UserFilterListId = Sollenix.Commons.RustConstants.UserFilterId,
                SollenixHeadersEnabled = false,
                CompressHttpBody = compressHttpBody,
                Locale = generalSettings.ApplicationLanguage
            };

            // Each setter fills one sub-configuration of result in place from the snapshot fields.
            // The order matters only for logging, because none of them reads what another wrote.
            SetHarConfiguration(result);
            SetClickedLinksInterceptionConfiguration(result);
            SetAdblockerConfiguration(result);
            SetSafeBrowsingConfiguration(result);
            SetUserscriptsConfiguration(result);
            SetStealthModeConfiguration(result);
            SetDnsQueryParamsListConfiguration(result);
            SetParentalControlConfiguration(result);

            // Assigned last, so the proxy configuration receives a fully populated filtering
            // configuration.
            proxyServerConfiguration.FilteringConfiguration = result;
        }

        /// <summary>
        /// Returns filtered and not-filtered applications of the current driver configuration
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private List<FilteredApplication> GetCurrentFilteredApplications()
        {
            // Returns an empty list when nothing has been published yet, for example if the
            // callback runs before the first CreateCurrentCoreApiConfiguration completes.
            if (CurrentCoreApiConfiguration == null || CurrentCoreApiConfiguration.DriverConfiguration == null)
            {
                return new List<FilteredApplication>();
            }

            var notFiltered = CurrentCoreApiConfiguration.DriverConfiguration.NotFilteredApplications;
            // Each access to CurrentCoreApiConfiguration takes the lock separately. Union merges
            // the filtered and not-filtered lists and drops entries that FilteredApplication's
            // equality treats as duplicates.
            return CurrentCoreApiConfiguration.DriverConfiguration.FilteredApplications.Union(notFiltered).ToList();
        }

        /// <summary>
        /// Create <see cref="ProxyServerConfiguration"/>.
        /// </summary>
        private ProxyServerConfiguration CreateProxyServerConfiguration(CACertificate certificate, DnsProxyPorts dnsProxyPorts)
        {
            var proxyServerConfiguration = new ProxyServerConfiguration();

            SetProxyServerPorts(proxyServerConfiguration);
            SetUiSupport(proxyServerConfiguration);
            SetTransparentDns(proxyServerConfiguration);
            SetKeepAliveSettings(proxyServerConfiguration);
            // Filtering rules are set before HTTPS settings. The HTTPS step depends on the
            // certificate and DNS proxy ports, while filtering depends only on snapshot settings.
            SetFilteringConfiguration(proxyServerConfiguration);
            SetHttpsFilteringConfiguration(proxyServerConfiguration, certificate, dnsProxyPorts);

            return proxyServerConfiguration;
        }

        /// <summary>
        /// Sets keep alive settings for proxy
        /// </summary>
        private void SetKeepAliveSettings(ProxyServerConfiguration proxyServerConfiguration)
        {
            var enableTcpKeepalive = windowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.EnableTcpKeepalive;
            var tcpKeepaliveTimeoutSeconds = windowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.TcpKeepaliveTimeoutSeconds;
            var tcpKeepaliveIdleInterval = windowsAdvancedSettings.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval;

            // The .Value accessors unwrap the advanced-settings entries. Enabled, idle interval
            // and timeout are copied as they are, without range checks.
            proxyServerConfiguration.KeepAliveSettings = new KeepAliveSettings
            {
                Enabled = enableTcpKeepalive.Value,
                IdleTimeSeconds = tcpKeepaliveIdleInterval.Value,
                TimeoutSeconds = tcpKeepaliveTimeoutSeconds.Value
            };
        }

        /// <summary>
        /// Sets HarConfiguration.
        /// </summary>
        /// <param name="filteringConfiguration">Filter configuration for core to update.</param>
        private void SetHarConfiguration(FilteringConfiguration filteringConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Adding har configuration");

            var harWriting = windowsAdvancedSettings.EnableHarWriting;

            // The HAR directory is passed only when writing is enabled. Otherwise HarLocation is
            // null alongside HarWriterEnabled = false.
            var harLocation = harWriting.Value ? Locations.HarDirectoryLocation : null;

            var harConfiguration = new HarConfiguration
            {
                HarWriterEnabled = harWriting.Value,
                HarLocation = harLocation
            };

            filteringConfiguration.HarConfiguration = harConfiguration;

            Logger.Info("[DW.CreateFilteringConfiguration]Adding har configuration has finished");
        }

        /// <summary>
        /// Sets ClickedLinksInterceptionConfiguration.
        /// </summary>
        /// <param name="filteringConfiguration">Filter configuration for core to update.</param>
        private void SetClickedLinksInterceptionConfiguration(FilteringConfiguration filteringConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Setting cookies information");

            var abpDetectionEnabled = windowsAdvancedSettings.AbpFiltersDetectionEnabled.Value;
            // Userscript link detection needs both the global extensions switch and the userscript
            // detection setting. If either is off, only subscription (ABP) link detection can be
            // active.
            var userScriptDetectionEnabled = protectionSettings.IsExtensionsEnabled && userscriptSettings.IsUserscriptDetectionEnabled;

            var clickedLinksInterceptionConfiguration = new ClickedLinksInterceptionConfiguration
            {
                SubscriptionEnabled = abpDetectionEnabled,
                UserscriptEnabled = userScriptDetectionEnabled
            };

            filteringConfiguration.ClickedLinksInterceptionConfiguration = clickedLinksInterceptionConfiguration;

            Logger.Info("[DW.CreateFilteringConfiguration]setting cookies information has finished");
        }

        /// <summary>
        /// Creates <see cref="DriverConfiguration"/>.
        /// </summary>
        private DriverConfiguration CreateDriverConfiguration(DnsProxyPorts dnsProxyPorts)
        {
            ulong dnsProxyProcessId = 0;
            // The DNS proxy runs in this process when ports were assigned, so the driver is given
            // this process id. With empty ports the id stays 0.
            if (!dnsProxyPorts.IsEmpty())
            {
                dnsProxyProcessId = (ulong)ProcessUtils.GetCurrentProcessId();
            }

            // A flag test, so a combined mode that includes Driver also enables the driver.
            // SetProxyServerPorts may already have forced this value to Driver.
            var isEnabled = (networkSettings.FilteringMode & FilteringMode.Driver) == FilteringMode.Driver;
            var filteredApplications = GetFilteredApplications();
            var notFilteredApplications = GetNotFilteredApplications();

            // Applications are dumped before FillInNotSavedInDbApplications adds excluded paths.
            // The trace log therefore shows only the database-backed entries.
            DumpFilteredApplications(filteredApplications);
            // Mutates filteredApplications in place, adding or updating entries for paths excluded
            // in advanced settings, the VPN install path and developer exclusions.
            FillInNotSavedInDbApplications(filteredApplications);

            bool filterLocalhost = windowsAdvancedSettings.FilterLocalhost.Value;
            bool excludeIpRanges = windowsAdvancedSettings.ExcludeIpRangesFromFiltering.ExcludeIpRanges.Value;
            var excludedIpRanges = GetExcludeIpRanges();
            var driverMode = GetDriverMode();
            var isLocalApiRedirected = IsLocalApiRedirected();

            return new DriverConfiguration
            {
                IsEnabled = isEnabled,
                DnsProxyPorts = dnsProxyPorts,
                DnsProxyProcessId = dnsProxyProcessId,
                DriverMode = driverMode,
                FilteredApplications = filteredApplications,
                DriverType = networkSettings.DriverType,
                FilterLocalhost = filterLocalhost,
                IsLocalApiRedirected = isLocalApiRedirected,
                ExcludeIpRangesEnabled = excludeIpRanges,
                ExcludedIpRanges = excludedIpRanges,
                NotFilteredApplications = notFilteredApplications
            };
        }

        /// <summary>
        /// Return applications which can be directly connected to the Internet.
        /// </summary>
        private List<FilteredApplication> GetNotFilteredApplications()
        {
            var applications = applicationsManagementService.GetNotFilteredApplications();

            var result = new List<FilteredApplication>();
            // Shortcut that returns an empty list when no applications are configured.
            if (!applications.Any())
            {
                return result;
            }

            result = TransformToFilteredApplicationFromProtobufApplication(applications);

            return result;
        }

        /// <summary>
        /// Fill the filteredApplications with excluded paths from the AdvSettings and VpnPath.
        /// </summary>
        /// <param name="filteredApplications">Parent application.</param>
        private void FillInNotSavedInDbApplications(List<FilteredApplication> filteredApplications)
        {
            // Starts empty. The advanced-settings exclusion list is used only while its toggle is
            // on, but the VPN path and developer exclusions are appended in every case.
            string exceptionPaths = string.Empty;
            if (windowsAdvancedSettings.ExcludeAppsFromFiltering.ExcludeAppsFromFiltering_.Value)
            {
                Logger.Verbose("[DW.FillInNotSavedInDbApplications]Applications from AdvSettings are not filtered.");
                // Services which can have some sockets to 8080 port will still have access to the Internet.
                exceptionPaths = windowsAdvancedSettings.ExcludeAppsFromFiltering.FilteringExcludePath.Value;
            }
            // Appends the VPN install directory with ';'. For example "C:\Tools\a.exe" and VPN
            // path "C:\Vpn" give "C:\Tools\a.exe;C:\Vpn".
            exceptionPaths = AddVpnInstallPath(exceptionPaths);
            exceptionPaths = FillWithDeveloperExceptions(exceptionPaths);
            // Reached only when the settings, VPN path and developer exclusions together produced
            // nothing.
            if (string.IsNullOrWhiteSpace(exceptionPaths))
            {
                Logger.Verbose("[DW.FillInNotSavedInDbApplications]No applications are excluded.");
                return;
            }

            // Entries may be separated by ';' or by line breaks, so "a.exe;b.exe\r\nc.exe" yields
            // three entries. Empty pieces between consecutive separators are dropped.
            string[] split = exceptionPaths.Split(SplitChars, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in split)
            {
                // Trimming can still leave an empty entry, for example a piece made only of
                // spaces, which is skipped below.
                string trim = StringUtils.Trim(str);

                if (string.IsNullOrEmpty(trim))
                {
                    Logger.Verbose("[DW.FillInNotSavedInDbApplications]Excludes path is empty.");
                    continue;
                }
                // Surrounding double quotes are removed first, so "\"C:\Program Files\app.exe\""
                // becomes C:\Program Files\app.exe before it is tested as a directory.
                string resultPath = CleanExePath(trim);
                resultPath = FixPath(resultPath);
                // Paths for which no file meta can be obtained are skipped silently and get no
                // entry.
                ProcessMeta meta = FileUtils.GetFileMeta(resultPath);
                if (meta == null)
                {
                    continue;
                }
                // An empty executable name means the meta describes a directory, so a separator is
                // appended to mark the entry as a folder path.
                if (meta.Executable.Length == 0)
                {
                    resultPath += Path.DirectorySeparatorChar;
                }
                // Either an existing database entry that matches this executable or a new one
                // added to the list. In both cases it is switched to enabled with HTTPS filtering
                // off.
                FilteredApplication application = FindOrCreateFilteredApplication(filteredApplications, meta, resultPath);
                application.Enabled = true;
                application.HttpsFilteringEnabled = false;
            }
        }

        internal static FilteredApplication FindOrCreateFilteredApplication(List<FilteredApplication> filteredApplications,
            ProcessMeta meta, string resultPath)
        {
            // A match must pass both the cheap name test and the full path comparison in
            // GetFilteredApplicationByExe. Otherwise a new entry is appended to the caller's list.
            var result = GetFilteredApplicationByExe(filteredApplications, meta, resultPath);
            if (result != null)
            {
                Logger.Verbose("[DW.FindOrCreateFilteredApplication]Found application executable='{0}' matched for path '{1}'", result.AbsolutePath, resultPath);
                return result;
            }

            // The new entry is added to the same list, so a later duplicate path in the exclusion
            // string finds it instead of creating a second one.
            var filteredApplication = CreateFilteredApplication(meta, resultPath);
            Logger.Verbose("[DW.FindOrCreateFilteredApplication]New application for path '{0}'", resultPath);
            filteredApplications.Add(filteredApplication);
            return filteredApplication;
        }

        private static FilteredApplication CreateFilteredApplication(ProcessMeta meta, string resultPath)
        {
            // Name is the file name without extension, for example "C:\Tools\app.exe" gives "app".
            // For a folder path ending in a separator, Path.GetFileNameWithoutExtension returns an
            // empty string.
            return new FilteredApplication
            {
                ExecutableNames = new List<string> { meta.Executable },
                FileDescription = null,
                AbsolutePath = resultPath,
                Name = Path.GetFileNameWithoutExtension(resultPath)
            };
        }

        internal static FilteredApplication GetFilteredApplicationByExe(List<FilteredApplication> filteredApplications,
            ProcessMeta meta, string resultPath)
        {
            // Null lists and directory metas (empty executable) never match, so the caller always
            // creates a new entry for them.
            if (filteredApplications == null)
            {
                Logger.Warn("[DW.GetFilteredApplicationByExe]'{0}' filteredApplications is null", resultPath);
                return null;
            }

            if (string.IsNullOrEmpty(meta.Executable))
            {
                Logger.Verbose("[DW.GetFilteredApplicationByExe]'{0}' meta.Executable is empty", resultPath);
                return null;
            }

            foreach (var filteredApplication in filteredApplications)
            {
                // A cheap case-insensitive prefilter: the stored absolute path must contain the
                // executable name, or one of the stored executable names must end with it. For
                // example, meta "app.exe" passes for ExecutableNames ["C:\x\app.exe"].
                if (!(filteredApplication.AbsolutePath.ContainsIgnoreCase(meta.Executable) ||
                    (filteredApplication.ExecutableNames?.Any(x => x.EndsWithIgnoreCase(meta.Executable)) ?? false)))
                {
                    Logger.Trace("[DW.GetFilteredApplicationByExe]Skipping '{0}' (looking for '{1}')", meta.Executable, filteredApplication.AbsolutePath);
                    continue;
                }

                // The full comparison is delegated to ProcessMetaHelper. The first list entry that
                // passes both tests is returned, so list order decides between several candidates.
                if (ProcessMetaHelper.IsAppProcessMetaPathMatch(meta,
                    filteredApplication.AbsolutePath, false))
                {
                    return filteredApplication;
                }

                Logger.Trace("[DW.GetFilteredApplicationByExe]'{0}' does not match '{1}', continue attempts to search", resultPath, filteredApplication.AbsolutePath);
            }
            Logger.Verbose("[DW.GetFilteredApplicationByExe]'{0}' application no found in filteredApplications", resultPath);

            return null;
        }

        /// <summary>
        /// Add the info about the VPN path to the 'path' param.
        /// </summary>
        /// <param name="path">The separated path.</param>
        /// <returns>Result path</returns>
        private static string AddVpnInstallPath(string path)
        {
            // Fetched before the empty check, so an empty input returns the VPN path on its own.
            var pathToDirectory = VpnUtils.GetVpnInstallPath();

            if (string.IsNullOrEmpty(path))
            {
                return pathToDirectory;
            }

            // The literal ';' is interpolated, so the result uses the same separator that
            // SplitChars accepts later.
            path += $"{';'}{pathToDirectory}";

            return path;
        }

        /// <summary>
        /// Get a list of paths to .exe files from the DeveloperConfig and add this to the 'path' param.
        /// </summary>
        /// <param name="path">Path for filling.</param>
        /// <returns>Filled path.</returns>
        private string FillWithDeveloperExceptions(string path)
        {
            var paths = string.Empty;

            // Developer exclusions apply only when the global developer config is an
            // InstanceDeveloperConfigUtils. Any other config type contributes nothing.
            if (DeveloperConfigUtils.Config is InstanceDeveloperConfigUtils config)
            {
                paths = config.GetExcludedPaths();
            }

            if (string.IsNullOrEmpty(paths))
            {
                Logger.Verbose("[DW.FillWithDeveloperExceptions]Skip developer exclusions.");
                return path;
            }

            Logger.Info("[DW.FillWithDeveloperExceptions]Applications which filter will be disabled.", paths);

            if (string.IsNullOrEmpty(path))
            {
                return paths;
            }

            // Joined with ';' like AddVpnInstallPath, for example "a.exe;C:\Vpn" and "dev.exe"
            // give "a.exe;C:\Vpn;dev.exe".
            return path + ";" + paths;
        }

        private bool IsDnsTransparent()
        {
            var transparent = windowsAdvancedSettings.EnableDnsTransparent.Value;
            var stubMode = IsDnsTransparentStubMode;
            var enabled = dnsSettingsService.DnsSettings.IsEnabled;

            // All three must hold: the transparent-DNS setting, the selected server being the stub
            // (id 0), and DNS protection being enabled. Any single false value disables
            // transparent filtering.
            var result = transparent && stubMode && enabled;

            Logger.Verbose("[DW.IsDnsTransparent]Determined is dnsTransparent={0}, dnsTransparentValue={1}, dnsStubMode={2}, enabledValue={3}", result, transparent, stubMode, enabled);

            return result;
        }

        /// <summary>
        /// Returns applications which filtration should be skipped.
        /// </summary>
        private List<FilteredApplication> GetFilteredApplications()
        {
            // Despite the name, the result combines not-routed applications and applications with
            // HTTPS filtering, each mapped with its own Enabled and HTTPS flags.
            var notRouted = applicationsManagementService.GetNotRoutedApplications();
            var filteredHttpsTraffic = applicationsManagementService.GetHttpsFilteredApplications();

            // With neither category present, an empty list is returned and every application is
            // filtered normally.
            if (!filteredHttpsTraffic.Any() && !notRouted.Any())
            {
                Logger.Info("[DW.GetFilteredApplications]All applications are filtered.");
                return new List<FilteredApplication>();
            }

            // Not-routed applications come first, followed by the HTTPS-filtered ones.
            // FindOrCreateFilteredApplication later picks the first match in this order.
            var filtered = new List<FilteredApplication>(TransformToFilteredApplicationFromProtobufApplication(notRouted));

            if (!filteredHttpsTraffic.Any())
            {
                Logger.Verbose("[DW.GetFilteredApplications]HTTPS filtering is disabled.");
                return filtered;
            }

            var httpsFiltered = TransformToFilteredApplicationFromProtobufApplication(filteredHttpsTraffic);
            filtered.AddRange(httpsFiltered);

            return filtered;
        }

        /// <summary>
        /// Maps from the list of <see cref="Application"/> to the lisf of <see cref="FilteredApplication"/>
        /// </summary>
        /// <param name="applications">The list of <see cref="Application"/></param>
        /// <returns>The list of <see cref="FilteredApplication"/></returns>
        private static List<FilteredApplication> TransformToFilteredApplicationFromProtobufApplication(List<Application> applications)
        {
            var result = new List<FilteredApplication>();
            foreach (var application in applications)
            {
                // Enabled marks an application as special: true when traffic is not routed or not
                // filtered. For example, RouteTraffic=true and FilterTraffic=false gives
                // Enabled=true with HTTPS off, while all three flags true gives Enabled=false and
                // HttpsFilteringEnabled=true.
                var filteredApplication = new FilteredApplication
                {
                    Enabled = !application.FilteringStatus.RouteTraffic || !application.FilteringStatus.FilterTraffic,
                    ExecutableNames = application.ExecutableNames.ToList(),
                    FileDescription = application.FileDescription,
                    AbsolutePath = application.Path,
                    Name = application.Name,
                    HttpsFilteringEnabled = IsHttpsFilteringEnabled(application.FilteringStatus)
                };

                result.Add(filteredApplication);
            }
            return result;
        }

        /// <summary>
        /// Returns whether the filtering status contains https state.
        /// FilterHttps, RouteTraffic and FilterTraffic must to be enabled.
        /// </summary>
        /// <param name="filteringStatus">The filtering status.</param>
        /// <returns>True if https filtering enabled, else false</returns>
        private static bool IsHttpsFilteringEnabled(ApplicationFilteringStatus filteringStatus)
        {
            // HTTPS filtering counts only when traffic is also routed and filtered.
            // FilterHttps=true with RouteTraffic=false gives false.
            return filteringStatus.FilterHttps && filteringStatus.FilterTraffic && filteringStatus.RouteTraffic;
        }

        private static void DumpFilteredApplications(List<FilteredApplication> filteredApplications)
        {
            // Skips JSON serialization of every application unless the logger is at Trace level.
            if (Logger.Level < LogLevel.Trace)
            {
                return;
            }

            foreach (FilteredApplication filteredApplication in filteredApplications)
            {
                DumpFilteredApplication(filteredApplication);
            }
        }

        private static void DumpFilteredApplication(FilteredApplication filteredApplication)
        {
            string message = JsonUtilsExt.Serialize(filteredApplication);
            Logger.Trace("[DW.SetAppsConfigOptions]Special app config: {0}", message);
        }

        /// <summary>
        /// Trim the path symbols and quotes
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private static string CleanExePath(string path)
        {
            // Only double quotes at both ends are trimmed. Whitespace was already removed by
            // StringUtils.Trim in the caller.
            return path.Trim('\"');
        }

        /// <summary>
        /// The method appends a slash('\') to the end of the path to the file if the path is a path to the folder.
        /// If the last character in the path to the folder is a slash, nothing happens.
        /// </summary>
        /// <param name="path">Path to fix.</param>
        /// <returns>Fixed path.</returns>
        private static string FixPath(string path)
        {
            try
            {
                // Files and missing paths are returned unchanged. Only existing directories are
                // considered for a trailing separator.
                if (!FileUtils.IsDirectory(path))
                {
                    Logger.Verbose("[DW.FixPath]Is not folder: '{0}'", path);
                    return path;
                }

                // A directory whose name has an extension, for example "C:\data.v2", is left
                // without a trailing separator.
                if (!string.IsNullOrEmpty(System.IO.Path.GetExtension(path)))
                {
                    Logger.Verbose("[DW.FixPath]Has an extension: '{0}'", path);
                    return path;
                }

                // Either separator counts as already terminated, so "C:/Dir/" and "C:\Dir\" are
                // both returned unchanged.
                if (path.Last() == Path.AltDirectorySeparatorChar ||
                    path.Last() == Path.DirectorySeparatorChar)
                {
                    return path;
                }

                // For example "C:\Tools" becomes "C:\Tools\" so the entry is treated as a folder
                // prefix.
                path += Path.DirectorySeparatorChar;
                return path;
            }
            catch (Exception e)
            {
                // File system errors are logged quietly and the original path is used, so one bad
                // entry does not stop the exclusion loop.
                Logger.QuietWarn(e, "[DW.FixPath]Can't fix the '{0}' path", path);
                return path;
            }
        }

        /// <summary>
        /// Is DNS stub in normal state
        /// </summary>
        private bool IsDnsTransparentStubMode
        {
            get
            {
                // Server id 0 is treated as the DNS stub. Any other selected server disables
                // transparent DNS in IsDnsTransparent.
                return dnsSettingsService.DnsSettings.SelectedDnsServer.Id == 0;
            }
        }

        [TempWorkaround("Rework the method after https://tracker.example/browse/PRJ-19972")]
        private ushort CalculateSecureDnsLocalPortOrZero(ushort portNumber)
        {
            var secureDnsFilteringMethod = windowsAdvancedSettings.FilterSecureDns.SecureDnsFilteringMethod.Value;

            var isRedirect = secureDnsFilteringMethod == SecureDnsFilteringMethod.RedirectToChosenDnsServer;

            // When secure DNS is redirected to the chosen server, no local port is handed over
            // (0). Otherwise the given DNS proxy port is passed through unchanged.
            return isRedirect ? (ushort)0 : portNumber;
        }

        /// <summary>
        /// Gets excluded IP ranges
        /// </summary>
        private List<string> GetExcludeIpRanges()
        {
            // Each line has KeyValueUtils.ParsedLineEndRegex removed, then empty lines and lines
            // starting with ParsedCommentSymbol are dropped. The remaining lines are passed as
            // they are, without range validation.
            return windowsAdvancedSettings.ExcludeIpRangesFromFiltering.ExcludedIpRangesList.Value
                .Select(x => x.Replace(KeyValueUtils.ParsedLineEndRegex, String.Empty))
                .Where(x =>
                    !String.IsNullOrEmpty(x) && !StringUtils.StartsWith(x, KeyValueUtils.ParsedCommentSymbol)).ToList();
        }

        /// <summary>
        /// Returns list of domains
        /// </summary>
        private List<string> GetDomainsListLines(DomainsListType listType)
        {
            var domainList = domainsListService.GetDomainsList(listType);

            var whiteListDomains = new List<string>();

            // Built-in HTTPS exclusions are always added first, even when the user's list is
            // disabled or missing.
            if (listType == DomainsListType.HttpsExclusions)
            {
                var defaultHttpsFilteringWhiteList = domainsListService.GetDefaultHttpsDomainList();
                whiteListDomains.AddRange(defaultHttpsFilteringWhiteList);
            }

            // A missing list and a disabled list are handled the same way: only the defaults (for
            // HTTPS exclusions) or an empty list are returned.
            if (domainList?.Enabled != true)
            {
                return whiteListDomains;
            }

            // Only enabled domains are added, by name, after any defaults, so duplicates between
            // defaults and user entries are kept.
            whiteListDomains.AddRange(
            domainList.Domains
                .Where(x => x.Enabled)
                .Select(x => x.Name)
                .ToList());

            if (whiteListDomains != null)
            {
                return whiteListDomains;
            }
            Logger.Warn("[DW.GetDomainsListLines]Domain list '{0}' is null'", listType);

            return new List<string>();
        }

        /// <summary>
        /// Generates FilterConfiguration object from input parameters
        /// </summary>
        /// <param name="listType">List type</param>
        /// <param name="domainList">Domains list</param>
        /// <returns>FilterConfiguration object</returns>
        private FilterConfiguration GetFilterConfiguration(DomainsListType listType, IEnumerable<string> domainList)
        {
            // Rules are joined with '\n', one per line, for example ["a", "b"] gives "a\nb". The
            // filter id comes from the domains service for the given list type.
            var rules = CollectionUtils.Join(domainList.ToList(), '\n'.ToString());

            return new FilterConfiguration
            {
                FilterId = domainsListService.GetDomainsListsFilterId(listType),
                Rules = rules,
                IsTrusted = true,
                IsStrictBlocked = false
            };
        }

        /// <summary>
        /// Determines whether the local API is redirected
        /// </summary>
        /// <returns>True if neither a third-party driver nor our own driver is installed</returns>
        private bool IsLocalApiRedirected()
        {
            // Both flags are tested as bits of InstalledDriver, so a value that combines several
            // drivers is handled correctly.
            var hasThirdPartyDriver = (driverManagementService.InstalledDriver & InstalledDriver.ThirdParty) == InstalledDriver.ThirdParty;
            var isOurDriver = (driverManagementService.InstalledDriver & InstalledDriver.SolleNixVpnWfp) == InstalledDriver.SolleNixVpnWfp;
            // True only when neither a third-party driver nor the own WFP driver is present.
            return !hasThirdPartyDriver && !isOurDriver;
        }

        /// <summary>
        /// Get driver mode
        /// </summary>
        /// <returns>TDI or transparent proxy</returns>
        private DriverMode GetDriverMode()
        {
            // The redirect driver is used only when the advanced setting asks for it. Otherwise
            // the on-the-fly mode is chosen.
            if (windowsAdvancedSettings.UseRedirectDriver.Value)
            {
                return DriverMode.Redirect;
            }
            return DriverMode.OnTheFly;
        }

        /// <summary>
        /// Sets ProxyServerPorts.
        /// </summary>
        private void SetProxyServerPorts(ProxyServerConfiguration proxyServerConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Setting proxy server ports for filtering mode: {0}.", networkSettings.FilteringMode.ToString());

            // Defaults before any mode check: ListenPort -1 and ManualProxyPort 0 stay in place
            // when neither the Proxy nor the Driver flag is set.
            proxyServerConfiguration.ListenPort = -1;
            proxyServerConfiguration.ManualProxyPort = 0;

            // Flag test, so a mode that combines Proxy and Driver takes both branches below.
            if ((networkSettings.FilteringMode & FilteringMode.Proxy) == FilteringMode.Proxy)
            {
                // The port is accepted if it is free, or if the previously published configuration
                // already listens on it (our own proxy holds it). In addition,
                // devCrashService.TryInvokeByProxyPort must return false.
                if ((InternetUtils.IsPortFree(networkSettings.SollenixProxyPort) || IsCurrentFilteringPortPortOpened(networkSettings.SollenixProxyPort))
                    && !devCrashService.TryInvokeByProxyPort(networkSettings.SollenixProxyPort))
                {
                    proxyServerConfiguration.ManualProxyPort = networkSettings.SollenixProxyPort;
                    Logger.Verbose("[DW.CreateFilteringConfiguration]Port '{0}' is free.", proxyServerConfiguration.ManualProxyPort);
                }
                else
                {
                    Logger.Warn("[DW.CreateFilteringConfiguration]Port '{0}' is unavailable. Set filtering mode to MinimalFiltering!", networkSettings.SollenixProxyPort);

                    // Fallback: the mode is overwritten with Driver only, saved back through the
                    // network service, and the UI is told which port failed. Because the mode now
                    // has the Driver flag, the next block sets ListenPort to 0.
                    networkSettings.FilteringMode = FilteringMode.Driver;
                    networkConfigurationService.NetworkSettings = networkSettings;
                    var wrongProxyPortEvent = new ServiceWrongProxyPortMessage { Port = networkSettings.SollenixProxyPort };
                    communicationService.Schedule(wrongProxyPortEvent);
                }
            }

            // Evaluated after the possible fallback above, so a failed proxy port still ends with
            // driver listening enabled.
            if ((networkSettings.FilteringMode & FilteringMode.Driver) == FilteringMode.Driver)
            {
                proxyServerConfiguration.ListenPort = 0;
            }

            Logger.Info("[DW.CreateFilteringConfiguration]Driver filtering will be turned on.");
        }

        private bool IsCurrentFilteringPortPortOpened(int port)
        {
            // Read once into a local, so both properties below come from the same published
            // configuration, which is the previous one during a rebuild.
            CoreApiConfiguration configuration = CurrentCoreApiConfiguration;

            if (configuration == null || configuration.ProxyServerConfiguration == null)
            {
                return false;
            }

            // Matches if either the manual proxy port or the listen port of the previous
            // configuration equals the requested port.
            return configuration.ProxyServerConfiguration.ManualProxyPort == port || configuration.ProxyServerConfiguration.ListenPort == port;
        }

        /// <summary>
        /// Sets UiSupport.
        /// </summary>
        private static void SetUiSupport(ProxyServerConfiguration proxyServerConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Setting UI support");

            // Fixed values, independent of any setting: local API port 0 and four worker threads.
            proxyServerConfiguration.LocalApiServerPort = 0;
            proxyServerConfiguration.NumThreads = 4;

            Logger.Info("[DW.CreateFilteringConfiguration]Setting UI support has finished.");
        }

        /// <summary>
        /// Sets TransparentDns.
        /// </summary>
        private void SetTransparentDns(ProxyServerConfiguration proxyServerConfiguration)
        {
            // Decided by IsDnsTransparent from the advanced setting, stub mode and DNS enablement.
            var isTransparentDns = IsDnsTransparent();

            proxyServerConfiguration.FilterDnsTransparently = isTransparentDns;
        }

        /// <summary>
        /// Sets AdblockerConfiguration.
        /// </summary>
        private void SetAdblockerConfiguration(FilteringConfiguration filteringConfiguration)
        {
            var sw = Stopwatch.StartNew();
            Logger.Info("[DW.CreateFilteringConfiguration]Setting adblocker configuration");
            // A null or empty subscription snapshot disables the built-in ad blocker, and the
            // method returns with an empty FiltersConfigurations list.
            var isSollenixBlockerEnabled = installedFilterSubscriptions?.Any() == true;
            filteringConfiguration.AdBlockingEnabled = isSollenixBlockerEnabled;
            filteringConfiguration.FiltersConfigurations = new List<FilterConfiguration>();

            if (!isSollenixBlockerEnabled)
            {
                Logger.Info("[DW.CreateFilteringConfiguration]No selected filters for embedded adblocker. Skip setting of the filters.");
                return;
            }

            // Raw rules for all active standard subscriptions are fetched once and shared
            // read-only by the parallel loop.
            var filtersSubscriptionRuntime = filterSubscriptionStateService.GetActiveRulesRaw(FilterSubscriptionType.Standard);

            // A concurrent bag is needed because the lambda below adds from several threads. As a
            // result, the order of FiltersConfigurations does not follow subscription order.
            var filters = new ConcurrentBag<FilterConfiguration>();

            // Only standard subscriptions are turned into filters. Disabled ones and ones without
            // rules are skipped inside the loop.
            Parallel.ForEach(installedFilterSubscriptions.Where(x => x.FilterType == FilterSubscriptionType.Standard),
                (filterSubscription) =>
                {
                    if (!filterSubscription.IsEnabled)
                    {
                        Logger.Verbose("[DW.CreateFilteringConfiguration]Filter subscription '{0}' is not enabled.", filterSubscription.FilterId);
                        return;
                    }
                    var filterConfiguration = GetFilterConfiguration(filterSubscription, filtersSubscriptionRuntime);

                    if (filterConfiguration == null)
                    {
                        Logger.Verbose("[DW.CreateFilteringConfiguration]Cannot find filter configuration for filter id '{0}'.", filterSubscription.FilterId);
                        return;
                    }

                    DumpFilterSubscription(filterConfiguration, filterSubscription, filters);
                });

            // Returns before assigning the collected filters, so when ad blocker protection is
            // off, FiltersConfigurations stays the empty list set above while AdBlockingEnabled
            // may still be true.
            if (!protectionSettings.IsAdBlockerEnabled)
            {
                Logger.Info("[DW.CreateFilteringConfiguration]Adblocker protection is disabled.");
                return;
            }

            // Each allow-listed domain becomes a rule via AsUserListDomain. A null result means no
            // filter is added.
            var domainsFilter =
                    domainsListService.CreateFilterRules(DomainsListType.AdblockingAllowList, AsUserListDomain);

            if (domainsFilter != null)
            {
                var filter = GetFilterConfiguration(DomainsListType.AdblockingAllowList, domainsFilter);
                filters.Add(filter);
            }

            // Snapshot of the bag containing the subscription filters plus the optional allow-list
            // filter.
            filteringConfiguration.FiltersConfigurations = filters.ToList();

            Logger.Verbose("[DW.CreateFilteringConfiguration]Setting AdblockingSubscription has finished in {0} ms", sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Dumps filter subscription to the log
        /// </summary>
        /// <param name="filterConfiguration">Filter configuration</param>
        /// <param name="filterSubscription">Filter subscription</param>
        /// <param name="result">Collection of filter configurations</param>
        private static void DumpFilterSubscription(FilterConfiguration filterConfiguration,
            FilterSubscription filterSubscription, ConcurrentBag<FilterConfiguration> result)
        {
            var count = string.Empty;
            // Counting scans the whole rules string, so it is done only when the log level is
            // above Info. Otherwise an empty string is logged as the count.
            if (Logger.Level > LogLevel.Info)
            {
                count = CountRules(filterConfiguration.Rules).ToString();
            }
            Logger.Info("[DW.CreateFilteringConfiguration]Adding filter '{1}' '{2}' with '{0}' rules",
                count, filterSubscription.FilterId, filterConfiguration.FilterName);

            // The filter is added regardless of the logging branch. This method is the only place
            // subscription filters enter the bag.
            result.Add(filterConfiguration);
        }

        /// <summary>
        /// Counts rules
        /// </summary>
        /// <param name="rules">Rules</param>
        /// <returns>Num of rules</returns>
        private static int CountRules(string rules)
        {
            var result = 0;

            // Counts newline characters, so "a\nb\nc" reports 2, one fewer than the number of
            // rules when there is no trailing newline.
            for (var i = 0; i < rules.Length; i++)
                if (rules[i] == '\n')
                    result++;

            return result;
        }

        /// <summary>
        /// Converts domain to the user filter domain
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <returns>Converted domain</returns>
        private static string AsUserListDomain(Domain domain)
        {
            // For example domain "example.org" becomes "@@||example.org^$important,document".
            return String.Format(DisableFilteringString, domain.Name);
        }

        /// <summary>
        /// Sets HttpsFiltering.
        /// </summary>
        private void SetHttpsFilteringConfiguration(ProxyServerConfiguration proxyServerConfiguration, CACertificate certificate, DnsProxyPorts dnsProxyPorts)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Setting HTTPS filtering.");

            // These lists are placed in the configuration empty and filled only at the end of the
            // method. The configuration sees the additions because it holds the same list objects.
            var hostnameWhiteList = new List<string>();
            var hostnameForEvWhiteList = new List<string>();
            var filterSecureDns = windowsAdvancedSettings.FilterSecureDns.FilterSecureDns_.Value;
            var enableEch = windowsAdvancedSettings.EnableEch.Value;
            var enableOcspCheck = windowsAdvancedSettings.EnableOcspCheck.Value;
            var enforceCertificateTransparency = windowsAdvancedSettings.EnforceCertificateTransparency.Value;
            var enableHttp3 = windowsAdvancedSettings.EnableHttp3Filtering.Value;

            // TLS 1.3 is turned off only when the WinDivert driver flag is set among the installed
            // drivers.
            var useTls13 =
                (driverManagementService.InstalledDriver &
                 InstalledDriver.MicrosoftWinDivert) != InstalledDriver.MicrosoftWinDivert;

            // Prefers the dedicated ECH port and falls back to the plain TCP4 DNS proxy port. For
            // example, Tcp4ForEch=0 and Tcp4=1234 give 1234. ECH is enabled only when that port is
            // non-zero and the setting is on.
            var localPortForEch = CalculateSecureDnsLocalPortOrZero(dnsProxyPorts);

            ProxyHttpsFilteringEchClientConfig httpsFilteringEchClientConfig = new ProxyHttpsFilteringEchClientConfig()
            {
                Enabled = localPortForEch != 0 && enableEch,
                LocalDnsProxyTcpPort = localPortForEch
            };

            // Enabled requires a non-zero TCP4 DNS proxy port and the setting. The port passed may
            // still be 0 when secure DNS is redirected to the chosen server.
            var httpsFilteringSecureDnsConfig = new ProxyHttpsFilteringSecureDnsConfig
            {
                Enabled = dnsProxyPorts.Tcp4 != 0 && filterSecureDns,
                LocalDnsProxyTcpPort = CalculateSecureDnsLocalPortOrZero(dnsProxyPorts.Tcp4)
            };

            // Built even when HTTPS filtering is off. The certificate is dereferenced here, so a
            // null certificate throws regardless of that setting.
            var httpsFilteringConfiguration = new HttpsFilteringConfiguration
            {
                Enabled = networkSettings.IsFilterHttpsEnabled,
                FilterEvCertificates = networkSettings.FilterEvCertificates,
                AlwaysFilterEvDomains = hostnameForEvWhiteList,
                CertificatesCache = Locations.ProgramDataDirectory,
                Mode = AGPSCHttpsFilteringMode.Default,
                Whitelist = hostnameWhiteList,
                Blacklist = new List<string>(),
                UseTls13 = useTls13,
                OcspCheckEnabled = enableOcspCheck,
                EchClientConfig = httpsFilteringEchClientConfig,
                EnforceCertificateTransparency = enforceCertificateTransparency,
                RootCertificate = certificate.RootCertificate,
                RootCertificateKey = certificate.RootCertificateKey,
                FilteringSecureDnsConfig = httpsFilteringSecureDnsConfig,
                PerAppTrustConfigurations = GetPerAppTrustConfigurations(applicationsManagementService.GetTrustedRootCertificateAliasesApplications()),
                Http3FilteringEnabled = enableHttp3
            };

            Logger.Info("[DW.CreateFilteringConfiguration]perApp number = {0}, perAppinfo = {1}",
                httpsFilteringConfiguration.PerAppTrustConfigurations.Count,
                string.Join(" ", httpsFilteringConfiguration.PerAppTrustConfigurations.Select(x => x.AppName)));

            proxyServerConfiguration.HttpsFilteringConfiguration = httpsFilteringConfiguration;

            // When HTTPS filtering is disabled, the whitelist and EV whitelist stay empty.
            if (!networkSettings.IsFilterHttpsEnabled)
            {
                Logger.Info("[DW.CreateFilteringConfiguration]HTTPS filtering is disabled.");
                return;
            }

            // HTTPS exclusions include the built-in defaults from GetDomainsListLines. EV
            // exclusions contain only enabled user entries.
            var whiteHostnames = GetDomainsListLines(DomainsListType.HttpsExclusions);
            hostnameWhiteList.AddRange(whiteHostnames);

            var evWhiteListHostnames = GetDomainsListLines(DomainsListType.EvExclusions);
            hostnameForEvWhiteList.AddRange(evWhiteListHostnames);

            Logger.Info("[DW.CreateFilteringConfiguration]HTTPS filtering setting has finished.");
        }

        /// <summary>
        /// Creates list of <see cref="PerAppTrustConfiguration"/> from list of <see cref="Application"/>.
        /// </summary>
        /// <param name="applications">List of trusted root certificate aliases applications.</param>
        /// <returns>List of <see cref="PerAppTrustConfiguration"/>.</returns>
        internal static List<PerAppTrustConfiguration> GetPerAppTrustConfigurations(IEnumerable<Application> applications)
        {
            var result = new List<PerAppTrustConfiguration>();

            // A null input yields an empty list rather than an exception. Null entries inside the
            // sequence are skipped individually.
            if (applications == null)
            {
                Logger.Warn("[DW.GetPerAppTrustConfigurations]applications is null.");
                return result;
            }

            // Group aliases per name of application.
            var appNameProcessIdentifiers = new SortedDictionary<string, SortedSet<string>>(StringComparer.Ordinal);

            // Applications without non-blank aliases, or without a usable name, are skipped with a
            // warning.
            foreach (var application in applications)
            {
                if (application == null)
                {
                    Logger.Warn("[DW.GetPerAppTrustConfigurations]application is null.");
                    continue;
                }

                var trustedRootCertificateAliases = GetTrustedRootCertificateAlises(application);

                if (!trustedRootCertificateAliases.Any())
                {
                    Logger.Warn("[DW.GetPerAppTrustConfigurations]there are no trusted root certificate aliases configured for app '{0}'.", application.Path);
                    continue;
                }

                var appNames = GetAppNames(application);

                if (!appNames.Any())
                {
                    Logger.Warn("[DW.GetPerAppTrustConfigurations]there are no application names configured for app '{0}'.", application.Path);
                    continue;
                }

                foreach (var appName in appNames)
                {
                    // Aliases from every application sharing a name are merged. For example, app A
                    // (a.exe, b.exe; alias x) and app B (a.exe; alias y) give a.exe → [x, y] and
                    // b.exe → [x].
                    if (!appNameProcessIdentifiers.TryGetValue(appName, out var processIdentifiers))
                    {
                        processIdentifiers = new SortedSet<string>(StringComparer.Ordinal);
                        appNameProcessIdentifiers.Add(appName, processIdentifiers);
                    }

                    // The sorted set with ordinal comparison removes duplicate aliases and keeps
                    // them in a stable order.
                    processIdentifiers.UnionWith(trustedRootCertificateAliases);
                }
            }

            // Create list of PerAppTrustConfiguration from sorted dictionary of application name -> certificate aliases.
            foreach (var keyValue in appNameProcessIdentifiers)
            {
                // The dictionary is ordinal-sorted, so the output is ordered by application name,
                // and aliases within each entry are sorted too.
                var cfg = new PerAppTrustConfiguration
                {
                    AppName = keyValue.Key,
                    AddTrusted = keyValue.Value.ToList()
                };
                result.Add(cfg);
            }

            return result;
        }

        /// <summary>
        /// Gets trusted root certificate aliases collection.
        /// </summary>
        /// <param name="application"><see cref="Application"/> instance with trusted root certificate aliases.</param>
        /// <returns>List of trusted root certificate aliases.</returns>
        private static List<string> GetTrustedRootCertificateAlises(Application application)
        {
            // Blank or whitespace-only aliases are dropped. Applications left with none are
            // skipped by the caller.
            var aliases = application.TrustedRootCertificateAliases
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToList();

            return aliases;
        }

        /// <summary>
        /// Gets application names. Attaches executable name if need (on per-app networking on windows app name is considered as executable name).
        /// </summary>
        /// <param name="application"><see cref="Application"/> instance with executables list.</param>
        /// <returns>List of application names.</returns>
        private static List<string> GetAppNames(Application application)
        {
            // Non-blank executable names are used as they are. The path is consulted only when
            // none remain.
            var result = application.ExecutableNames
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToList();

            if (result.Any())
            {
                return result;
            }

            // Falls back to the file name of an .exe path, for example "C:\P\tool.exe" gives
            // "tool.exe". Other paths give an empty list, and the application is skipped.
            if (application.Path.EndsWithIgnoreCase(".exe"))
            {
                var appNameWithExe = Path.GetFileName(application.Path);

                Logger.Verbose("[DW.GetAppNames]There are no executable names configured " +
                    "for app '{0}'. Attaching it's executable '{1}'.", application.Path, appNameWithExe);

                result.Add(appNameWithExe);
            }

            return result;
        }

        private ushort CalculateSecureDnsLocalPortOrZero(DnsProxyPorts dnsProxyPorts)
        {
            // The ECH-specific port wins when set. Otherwise the shared TCP4 DNS proxy port is
            // used, which may itself be 0.
            if (dnsProxyPorts.Tcp4ForEch == 0)
            {
                return dnsProxyPorts.Tcp4;
            }

            return dnsProxyPorts.Tcp4ForEch;
        }

        /// <summary>
        /// Sets safe Browsing
        /// </summary>
        private void SetSafeBrowsingConfiguration(FilteringConfiguration filteringConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Setting SafeBrowsing");

            // Both values come straight from protection settings, without extra conditions.
            filteringConfiguration.SafeBrowsingConfiguration = new SafeBrowsingConfiguration
            {
                SafebrowsingEnabled = protectionSettings.IsBrowsingSecurityEnabled,
                SendAnonymousStatistics = protectionSettings.IsAnonymousStatisticEnabled
            };

            Logger.Info("[DW.CreateFilteringConfiguration]Setting SafeBrowsing has finished");
        }

        /// <summary>
        /// Set userscript filter
        /// </summary>
        private void SetUserscriptsConfiguration(FilteringConfiguration filteringConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Adding userscripts");

            var userscriptsConfigurations = new List<UserscriptConfiguration>();
            // Assigned before the early return, so with extensions disabled the core gets an empty
            // list, never null.
            filteringConfiguration.UserscriptsConfigurations = userscriptsConfigurations;

            if (!protectionSettings.IsExtensionsEnabled)
            {
                Logger.Info("[DW.CreateFilteringConfiguration]Userscript protection is disabled.");
                return;
            }

            foreach (var userscript in userscripts)
            {
                if (!userscript.IsEnabled)
                {
                    continue;
                }

                // Enabled scripts whose metadata or content is missing are skipped, so only loaded
                // scripts reach the core.
                if (string.IsNullOrEmpty(userscript.Meta?.Content))
                {
                    Logger.Verbose("[DW.CreateFilteringConfiguration]Userscript '{0}' was not loaded", userscript.Meta?.Name);
                    continue;
                }

                // Core metadata is derived from the stored meta by the userscript state service,
                // and the raw content is passed alongside it.
                var userscriptConfiguration = new UserscriptConfiguration(
                    userScriptServiceState.GetCoreUserscriptMeta(userscript.Meta),
                    userscript.Meta.Content);

                userscriptsConfigurations.Add(userscriptConfiguration);
            }

            Logger.Info("[DW.CreateFilteringConfiguration]Userscript configuration has finished");
        }

        /// <summary>
        /// Sets StealthModeConfiguration
        /// </summary>
        private void SetStealthModeConfiguration(FilteringConfiguration filteringConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Setting stealth mode configuration");

            var antiDpiConfiguration = GetAntiDpiConfiguration();

            // Everything except the Flash and Java flags comes from protection stealth settings.
            // Those two come from advanced settings.
            var stealthModeConfiguration = new StealthModeConfiguration
            {
                IsEnabled = protectionSettings.IsStealthModeEnabled,
                BlockThirdPartyCookies = protectionSettings.StealthModeSettings.BlockThirdPartyCookies,
                BlockThirdPartyCookiesMin = protectionSettings.StealthModeSettings.BlockThirdPartyCookiesPeriodMin,
                BlockFirstPartyCookies = protectionSettings.StealthModeSettings.BlockFirstPartyCookies,
                BlockFirstPartyCookiesMin = protectionSettings.StealthModeSettings.BlockFirstPartyCookiesMin,
                DisableThirdPartyCache = protectionSettings.StealthModeSettings.DisableThirdPartyCache,
                RemoveXClientDataHeader = protectionSettings.StealthModeSettings.RemoveXClientDataHeader,
                SendDoNotTrackSignals = protectionSettings.StealthModeSettings.SendDoNotTrackHeader,
                HideIp = protectionSettings.StealthModeSettings.HideIp,
                CustomIp = protectionSettings.StealthModeSettings.CustomIp,
                BlockThirdPartyAuthorization = protectionSettings.StealthModeSettings.BlockThirdPartyAuthorization,
                HideSearchQueries = protectionSettings.StealthModeSettings.HideSearchQueries,
                AntiDpiConfiguration = antiDpiConfiguration,
                RemoveReferrerFromThirdPartyRequests = protectionSettings.StealthModeSettings.RemoveReferrerFromThirdPartyRequests,
                CustomReferrer = protectionSettings.StealthModeSettings.CustomReferrer,
                HideUserAgent = protectionSettings.StealthModeSettings.HideUserAgent,
                CustomUserAgent = protectionSettings.StealthModeSettings.CustomUserAgent,
                PreventWebRtcIpLeak = protectionSettings.StealthModeSettings.BlockWebRtc,
                BlockBrowserPushApi = protectionSettings.StealthModeSettings.BlockBrowserPushApi,
                BlockBrowserLocationApi = protectionSettings.StealthModeSettings.BlockBrowserLocationApi,
                BlockBrowserFlash = windowsAdvancedSettings.BlockBrowserFlash.Value,
                BlockBrowserJava = windowsAdvancedSettings.BlockJava.Value
            };

            filteringConfiguration.StealthModeConfiguration = stealthModeConfiguration;

            Logger.Info("[DW.CreateFilteringConfiguration]Setting stealth mode configuration has finished");
        }

        /// <summary>
        /// Configures dns query params list
        /// </summary>
        [TempWorkaround("Now we use filter instead of list of url params")]
        private void SetDnsQueryParamsListConfiguration(FilteringConfiguration filteringConfiguration)
        {
        }

        /// <summary>
        /// Returns anti dpi configuration
        /// </summary>
        private AntiDpiConfiguration GetAntiDpiConfiguration()
        {
            // Mixes two sources: split strategy and sizes from the stealth settings, delay and
            // first-packet size from advanced settings.
            var protobufSettings = protectionSettings.StealthModeSettings.AntiDpiConfiguration;
            var fragmentationDelay = windowsAdvancedSettings.FragmentationDelay;
            var increaseFirstPacketSize = windowsAdvancedSettings.IncreaseFirstPacketSize;

            return new AntiDpiConfiguration()
            {
                Enabled = protobufSettings.Enabled,
                HttpSpaceJuggling = protobufSettings.HttpSpaceJuggling,
                ClientHelloSplitStrategy = ConvertClientHelloSplitStrategy(protobufSettings.ClientHelloSplitStrategy),
                ClientHelloSplitFragmentSize = protobufSettings.ClientHelloSplitFragmentSize,
                HttpSplitFragmentSize = protobufSettings.HttpSplitFragmentSize,
                SplitDelayMs = fragmentationDelay.Value,
                IncreaseFirstPacketSize = increaseFirstPacketSize.Value,
            };
        }

        private AGSplitPosition ConvertClientHelloSplitStrategy(ClientHelloSplitStrategy orig)
        {
            // When the mapper has no equivalent for the stored strategy (null), the default split
            // strategy from defaultFilteringSettings is used.
            return ObfuscationSettingsMapper.ToTls(orig) ?? defaultFilteringSettings.ClientHelloSplitStrategy;
        }

        /// <summary>
        /// Sets ParentalControlConfiguration
        /// </summary>
        private void SetParentalControlConfiguration(FilteringConfiguration filteringConfiguration)
        {
            Logger.Info("[DW.CreateFilteringConfiguration]Setting parental control configuration");

            // Lists are assigned into the configuration now and filled later. The configuration
            // keeps the same list objects, so the later additions are visible.
            var managedUsers = new List<string>();
            var whiteList = new List<string>();
            var blackList = new List<string>();

            var parentalControlConfig = new ParentalControlConfiguration
            {
                IsEnabled = protectionSettings.IsParentalControlEnabled,
                IsSafeSearchEnabled = protectionSettings.ParentalControlSettings.IsSafeSearchEnabled,
                ManagedUsers = managedUsers,
                BlockExecutablesDownload = protectionSettings.ParentalControlSettings.IsBlockExecutablesDownloadEnabled,
                Password = protectionSettings.ParentalControlSettings.Password,
                Whitelist = whiteList,
                Blacklist = blackList,
                BlockAdultWebsites = protectionSettings.ParentalControlSettings.BlockAdultWebsites
            };

            filteringConfiguration.ParentalControlConfiguration = parentalControlConfig;

            // With parental control off, the allow list, block list and user list stay empty.
            if (!protectionSettings.IsParentalControlEnabled)
            {
                Logger.Info("[DW.CreateFilteringConfiguration]Parental control protection is disabled.");
                return;
            }

            var whiteHostnames = GetDomainsListLines(DomainsListType.ParentalControlAllowList);
            whiteList.AddRange(whiteHostnames);

            var blackHostnames = GetDomainsListLines(DomainsListType.ParentalControlBlockList);
            blackList.AddRange(blackHostnames);

            // A null user list returns early with IsEnabled left at its setting value. An empty,
            // non-null list reaches the check below and disables parental control.
            if (protectionSettings.ParentalControlSettings.ManagedUsers == null)
            {
                return;
            }

            foreach (var user in protectionSettings.ParentalControlSettings.ManagedUsers)
            {
                // Only protected users are handed to the core, by name.
                if (!user.IsProtected)
                {
                    continue;
                }

                var userName = user.Name;

                managedUsers.Add(userName);
            }

            // Parental control is forced off when no user is protected, even though the setting is
            // on.
            if (!managedUsers.Any())
            {
                parentalControlConfig.IsEnabled = false;
            }

            Logger.Info("[DW.CreateFilteringConfiguration]Finished setting ParentalControlConfiguration");
        }

        /// <summary>
        /// Gets filter subscription configuration
        /// </summary>
        /// <param name="filterSubscription">Filter subscription</param>
        /// <param name="enabledFilterSubscriptions">Filter subscription</param>
        /// <returns></returns>
        private FilterConfiguration GetFilterConfiguration(FilterSubscription filterSubscription, List<FilterSubscriptionRulesRaw> enabledFilterSubscriptions)
        {
            // The first raw entry with the same filter id is used. No entry or empty rules make
            // the method return null, and the caller skips that subscription.
            var filterRuntime = enabledFilterSubscriptions.FirstOrDefault(x => x.FilterId == filterSubscription.FilterId);

            var filterRules = filterRuntime?.Rules;

            // Null and empty rules are treated the same: the filter is logged as skipped and not
            // sent to the core.
            if (string.IsNullOrEmpty(filterRules))
            {
                Logger.Warn("[RFS.GetFilterConfiguration]Skip installed filter Id ='{0}' Name ='{1}' because the rules are empty.", filterSubscription.FilterId, filterSubscription.Name);
                return null;
            }

            var result = new FilterConfiguration
            {
                FilterName = filterSubscription.Name,
                FilterId = filterSubscription.FilterId,
                Rules = filterRules,
                IsTrusted = filterSubscription.IsTrusted,
                IsStrictBlocked = false
            };

            return result;
        }

        /// <summary>
        /// Updates current settings
        /// </summary>
        private void RefreshSettings()
        {
            // The order of these assignments matters: protectionSettings must be refreshed before
            // GetInstalledFilterSubscriptions, whose group checks read it. userscriptSettings is
            // read later by SetClickedLinksInterceptionConfiguration.
            networkSettings = networkConfigurationService.NetworkSettings;
            generalSettings = generalSettingsService.GeneralSettings;
            windowsAdvancedSettings = windowsAdvancedSettingsService.GetWindowsAdvancedSettings();
            userscripts = userScriptServiceState.Userscripts;
            protectionSettings = protectionSettingsService.ProtectionSettings;
            // Filtered by group state now, so SetAdblockerConfiguration sees only subscriptions
            // whose toggle group is enabled.
            installedFilterSubscriptions = GetInstalledFilterSubscriptions();
            userscriptSettings = userscriptSettingsService.UserscriptSettings;
        }

        /// <summary>
        /// Gets enabled installed filter subscriptions.
        /// </summary>
        private List<FilterSubscription> GetInstalledFilterSubscriptions()
        {
            // Only Sollenix subscriptions are requested, and the group filter is applied
            // afterwards.
            var filterSubscriptions = filterSubscriptionStateService.GetInstalledFilterSubscriptions(true, FilterSubscriptionType.Standard);
            // Applied after the service returns, using FilterAdBlockerSubscriptions as a per-item
            // predicate.
            var result = filterSubscriptions
                .Where(FilterAdBlockerSubscriptions)
                .ToList();

            return result;
        }

        /// <summary>
        /// Filters adblocker subscriptions by enable status and group enabling.
        /// </summary>
        /// <param name="filterSubscription">Subscription to filter.</param>
        /// <returns>Filtering status.</returns>
        /// <remarks>
        /// This removes mundane call to <see cref="IToggleGroupMappingService"/> from main query, enabling earlier escape of foreach query
        /// and enabling constants propagation.
        /// </remarks>
        private bool FilterAdBlockerSubscriptions(FilterSubscription filterSubscription)
        {
            // Both values are computed for every subscription. The special-case check may write an
            // Info log for the tracking or URL-stripping filters.
            var onlyFilterContainsToggleExecluded = IsAdblocverFilterContainsToggleExecluded(filterSubscription);
            var groupIsEnabled = toggleGroupMappingService.IsGroupEnabled(filterSubscription.GroupId, protectionSettings);

            // fast escape for mundane query
            if (onlyFilterContainsToggleExecluded)
            {
                // Either way the subscription is kept exactly when its group is enabled. The
                // special case only decides whether a skip message is logged below.
                return groupIsEnabled;
            }

            if (groupIsEnabled)
            {
                return true;
            }

            // in this case we have filter with group disabled, this can be case only if filters contains control's group
            Logger.Info("[DW.CreateFilteringConfiguration]skipping filter {0} ('{1}' from '{2}') because its group is disabled", filterSubscription.FilterId, filterSubscription.Name, filterSubscription.GroupId);
            return false;
        }

        /// <summary>
        /// Determinate if filter contains control's toggle that can affect not only group to enable but also exact filter
        /// </summary>
        /// <param name="filterSubscription">Filter subscription to verify</param>
        /// <returns>True if filter contains control's toggle</returns>
        private bool IsAdblocverFilterContainsToggleExecluded(FilterSubscription filterSubscription)
        {
            // Only the tracking filter and the URL-stripping filter are special, each tied to its
            // own stealth-mode toggle.
            switch (filterSubscription.FilterId)
            {
                // True only while BlockTrackers is on. With it off, the skip is logged and false
                // is returned.
                case TrackingFilterId:
                    {
                        if (protectionSettings.StealthModeSettings.BlockTrackers)
                        {
                            return true;
                        }

                        Logger.Info("[DW.CreateFilteringConfiguration]Skipping group protection for Id='{0}' Name = '{1}'", filterSubscription.FilterId, filterSubscription.Name);
                        return false;
                    }
                // Same rule for the URL-stripping filter, bound to the StripUrl stealth setting.
                case StripUrlFilterId:
                    {
                        if (protectionSettings.StealthModeSettings.StripUrl)
                        {
                            return true;
                        }

                        Logger.Info("[DW.CreateFilteringConfiguration]Skipping group protection for Id='{0}' Name = '{1}'", filterSubscription.FilterId, filterSubscription.Name);
                        return false;
                    }
            }

            // Every other filter id has no per-filter toggle.
            return false;
        }

        #endregion
    }
}
