using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.GeneralInterfaces;
using Sollenix.Commons.Network;
using Sollenix.Commons.Settings;
using Sollenix.Core;
using Sollenix.Core.Api.Certificate;
using Sollenix.Core.Api.Driver;
using Sollenix.Core.Api.ProxyServer.Exceptions;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using Sollenix.Dns.Api.DnsProxyServer.Configs;
using Sollenix.Dns.DnsProxyServer;
using Sollenix.Dns.Exceptions;
using Sollenix.DnsApi.Api;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Ipc.Events;
using Sollenix.Network.Messages;
using Sollenix.Service.BrowserApi;
using Sollenix.Service.Certificate;
using Sollenix.Service.Core;
using Sollenix.Service.Crlite;
using Sollenix.Service.Dns;
using Sollenix.Service.Helper;
using Sollenix.Service.Safebrowsing;
using Sollenix.Service.Session;
using Sollenix.Service.Settings;
using SolleNix.CrashReporter;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.DriverInstaller;
using SolleNix.Utils.Files;
using SolleNix.Utils.Network;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Product;
using SolleNix.Utils.Threading;
using TinyMessenger;
using LogLevel = SolleNix.Utils.Base.Logging.LogLevel;
using CoreLogLevel = Sollenix.Core.Common.Logging.AGLoggerApi.LogLevel;
using ag_log_level = Sollenix.Dns.AGDnsApi.ag_log_level;
using ag_listener_protocol = Sollenix.Dns.AGDnsApi.ag_listener_protocol;
using AGDeveloperModeFlags = Sollenix.Core.AGApi.AGCApi.AGDeveloperModeFlags;
using FilteringStatus = Sollenix.Commons.Model.Enums.FilteringStatus;
using IStateful = Sollenix.Commons.Model.GeneralInterfaces.IStateful;
using InternetUtils = Sollenix.Commons.Network.InternetUtils;
using FileUtils = SolleNix.Utils.Base.Files.FileUtils;

namespace Sollenix.Service.Filtering
{
    public class NetworkFilteringService : INetworkFilteringService, IDisposable, IStateful
    {
        const string AssertObjectIsDisposed = "{0} is called, but network filtering service is already disposed";

        const string UserFilterDirNameTemplate = @"\{0}\";

        const string PreferenceChangedSubscriberKey = "ProtectionReload";
        const string ForcedPreferenceChangedSubscriberKey = "ForcedProtectionReload";
        const string FilterManagerStateChangedSubscriberKey = "FilterManagerStateChanged";

        readonly object _sync;
        readonly object _stateSync;
        readonly object _filteringStateSync;
        readonly object _safebrowsingSync;
        readonly object _crliteSync;

        bool _driverInstallTried;

        readonly ITinyMessengerHub _messageHub;

        readonly TinyMessageSubscriptionToken _preferenceChangedTinyMessageToken;
        readonly TinyMessageSubscriptionToken _forcedFilteringReloadNeededMessageToken;
        readonly TinyMessageSubscriptionToken _filteringConfigurationRuntimeChangedMessageToken;
        readonly TinyMessageSubscriptionToken _hostAddressChangedMessageToken;
        readonly TinyMessageSubscriptionToken _forcedFilteringStartMessageToken;
        readonly TinyMessageSubscriptionToken _forcedFilteringStopMessageToken;

        readonly INetworkConfigurationService _networkConfiguration;
        readonly IGeneralSettingsService _generalSettingsService;
        readonly ICrashReportService _crashReportService;
        readonly IDnsSettingsService _dnsSettingsService;
        readonly IProtectionSettingsService _protectionSettings;
        readonly ICertificateService _certificateService;
        readonly IWindowsAdvancedSettingsService _windowsAdvancedSettingsService;
        readonly IWorkSessionService _workSessionService;
        readonly IDriverManagementService _driverManagementService;

        NetworkSettings _networkSettings;
        GeneralSettings _generalSettings;
        DnsSettings _dnsSettings;

        bool _adBlockerEnabled;
        bool _stealthModeEnabled;
        bool _annoyancesBlockingEnabled;
        bool _protectionSettingsOldValues;

        LogLevel _previousLogLevel;
        readonly ICommunicationService _commonIpcService;

        FilteringStatus _status;

        readonly ICoreApi _coreApi;
        readonly ICoreApiConfigurationService _coreApiConfigurationService;
        readonly IDnsApi _dnsApi;
        readonly IDnsApiConfigurationService _dnsApiConfigurationService;
        readonly ISafebrowsingService _safebrowsingService;
        readonly ICrliteService _crliteService;

        readonly Dictionary<string, List<IPAddress>> _hostAddresses;

        const int SafebrowsingUpdateRetryMs = 3600000;
        const int CrliteUpdateRetryMs = 3600000;
        const int InitialUpdateDelayMs = 60000;

        const int ThrottlingPerBrowserApiUpdateSec = 2;

        const int RuntimeConfigurationDelaySec = 7;

        const int FilteringReloadDelayMs = 0;

        bool _disposed;

        readonly Timer _safebrowsingUpdateTimer;
        readonly Timer _crliteUpdateTimer;

        FilteringState _filteringState;

        readonly TinyMessageSubscriptionToken _forcedPreferenceChangedMessageToken;
        readonly TinyMessageSubscriptionToken _filteringManagerStateChangedMessageToken;
        readonly TinyMessageSubscriptionToken _localApiHostAddressesChangedMessageToken;

        RestartReason _restartReason;

        public NetworkFilteringService(ITinyMessengerHub hub,
            ICommunicationService communicationService,
            ICoreApi coreApi,
            ICoreApiConfigurationService coreApiConfigurationService,
            IDnsApi dnsApi,
            IDnsApiConfigurationService dnsApiConfigurationService,
            IDnsSettingsService dnsSettingsService,
            IProtectionSettingsService protectionSettingsService,
            INetworkConfigurationService networkConfigurationService,
            IGeneralSettingsService generalSettingsService,
            ICrashReportService crashReportService,
            IBrowserApi browserApi,
            ICertificateService certificateService,
            ISafebrowsingService safebrowsingService,
            ICrliteService crliteService,
            IWindowsAdvancedSettingsService windowsAdvancedSettingsService,
            IWorkSessionService workSessionService,
            IDriverManagementService driverManagementService)
        {
            Logger.InfoStartCreating(this);

            _sync = new object();
            _stateSync = new object();
            _filteringStateSync = new object();
            _safebrowsingSync = new object();
            _crliteSync = new object();
            _status = FilteringStatus.Stopped;
            _hostAddresses = new Dictionary<string, List<IPAddress>>();

            _messageHub = hub;
            _networkConfiguration = networkConfigurationService;
            _generalSettingsService = generalSettingsService;
            _crashReportService = crashReportService;
            _dnsSettingsService = dnsSettingsService;
            _protectionSettings = protectionSettingsService;
            _certificateService = certificateService;
            _commonIpcService = communicationService;
            _coreApi = coreApi;
            _coreApiConfigurationService = coreApiConfigurationService;
            _dnsApi = dnsApi;
            _workSessionService = workSessionService;
            _driverManagementService = driverManagementService;
            _dnsApiConfigurationService = dnsApiConfigurationService;
            _safebrowsingService = safebrowsingService;
            _crliteService = crliteService;
            _windowsAdvancedSettingsService = windowsAdvancedSettingsService;

            // Only these preference types cause a reload. Other preference changes are filtered
            // out before the handler runs.
            var filter = new PreferenceChangedMessageFilter(
                new List<PreferenceChangeType> { PreferenceChangeType.Updated, PreferenceChangeType.Removed, PreferenceChangeType.Added},
                new List<Type>
                {
                    typeof(NetworkSettings),
                    typeof(GeneralSettings),
                    typeof(UserscriptInfo),
                    typeof(WindowsAdvancedSettings),
                    typeof(ProtectionSettings),
                    typeof(UserscriptSettings),
                    typeof(DnsSettings),
                    typeof(DnsProvider),
                    typeof(DomainsList),
                    typeof(Sollenix.Global.Model.Protobuf.Application),
                });

            _preferenceChangedTinyMessageToken = _messageHub.Subscribe<PreferenceChangedMessage>(OnPreferenceChangedMessageReceived, filter.Filter);
            _forcedPreferenceChangedMessageToken = _messageHub.Subscribe<ServiceFilterRuleChangedMessage>(OnForcedPreferenceChangedMessageReceived);
            _hostAddressChangedMessageToken = _messageHub.Subscribe<HostAddressUpdatedMessage>(OnHostAddressUpdatedMessageReceived);
            _filteringConfigurationRuntimeChangedMessageToken =
                _messageHub.Subscribe<FilteringConfigurationRuntimeChangedMessage>(OnFilteringConfigurationRuntimeChanged);
            _forcedFilteringReloadNeededMessageToken = _messageHub.Subscribe<ForcedFilteringReloadNeededMessage>(OnForcedFilteringReloadNeeded);
            _filteringManagerStateChangedMessageToken = _messageHub.Subscribe<FilterManagerStateChangedMessage>(OnFilterManagerStateChangedMessageReceived);
            _forcedFilteringStartMessageToken = _messageHub.Subscribe<ForcedFilteringStartMessage>(OnForcedFilteringStartMessage);
            _forcedFilteringStopMessageToken = _messageHub.Subscribe<ForcedFilteringStopMessage>(OnForcedFilteringStopMessage);
            _localApiHostAddressesChangedMessageToken =
                _messageHub.Subscribe<LocalApiHostAddressesChangedMessage>(OnLocalApiHostAddressesChanged);
            _driverManagementService.DriverInstalled += OnDriverInstalled;

            browserApi.Start();

            // Both timers are one-shot: the first run comes after 60 s, and each job then sets its
            // own next time.
            _safebrowsingUpdateTimer = new Timer(SafebrowsingUpdateJob, null, InitialUpdateDelayMs, Timeout.Infinite);
            _crliteUpdateTimer = new Timer(CrliteUpdateJob, null, InitialUpdateDelayMs, Timeout.Infinite);

            Logger.InfoCompleteCreating(this);
        }

        void OnForcedPreferenceChangedMessageReceived(ServiceFilterRuleChangedMessage obj)
        {
            Logger.InfoBeforeCall();
            Logger.Verbose("Network: Service filter rule changed");
            ReloadFilteringWithDelay();
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// None means the driver was removed. That case is left to whatever replaces the driver;
        /// only an actual install forces a reload.
        /// </summary>
        void OnDriverInstalled(object sender, InstalledDriver driver)
        {
            if (driver == InstalledDriver.None)
            {
                Logger.Trace("Network: Driver was uninstalled probably. Driver filtering service will be restarted, because current driver will be changed.");
                return;
            }

            OnForcedFilteringReloadNeeded(null);
        }

        void OnLocalApiHostAddressesChanged(LocalApiHostAddressesChangedMessage obj)
        {
            OnForcedFilteringReloadNeeded(null);
        }

        void SafebrowsingUpdateJob(object _)
        {
            PerformSafebrowsingUpdate();
        }

        void CrliteUpdateJob(object _)
        {
            PerformCrliteUpdate();
        }

        void OnPreferenceChangedMessageReceived(PreferenceChangedMessage obj)
        {
            Logger.InfoBeforeCall();

            var preferenceName = obj.PreferenceValue?.GetType().Name ?? obj.PreferenceType?.Name;

            Logger.Verbose($"Network: obj.ChangeType: {obj.ChangeType}, type: {preferenceName}, key: {obj.PreferenceKey}");

            var onlyProtectionSettingsUpdatedMessage = IsOnlyProtectionSettingsUpdated(obj);

            // A toggle change is sent on as a forced reload. The reload then runs through its own
            // throttle key and with force set.
            if (onlyProtectionSettingsUpdatedMessage)
            {
                Logger.Info("Network: only protection settings updated message arrived");
                _messageHub.Publish(new ForcedFilteringReloadNeededMessage());
            }
            else
            {
                ReloadFilteringWithDelay();
            }

            Logger.InfoAfterCall();
        }

        /// <summary>
        /// False until LoadSettings has cached protection values at least once. Before that there
        /// is nothing to compare with, and the message takes the normal throttled reload path.
        /// </summary>
        bool IsOnlyProtectionSettingsUpdated(PreferenceChangedMessage arg)
        {
            if (!_protectionSettingsOldValues)
            {
                return false;
            }

            if (!(arg.PreferenceValue is ProtectionSettings newSettings))
            {
                return false;
            }

            return IsProtectionSettingsUpdated(newSettings, _adBlockerEnabled,
                _stealthModeEnabled, _annoyancesBlockingEnabled);
        }

        /// <summary>
        /// True when any of the three toggles differs from the cached copy. Other
        /// ProtectionSettings fields do not count.
        /// </summary>
        internal static bool IsProtectionSettingsUpdated(ProtectionSettings newSettings, bool copiedAdBlockerEnabled,
            bool copiedStealthModeEnabled, bool copiedAnnoyancesBlockingEnabled)
        {
            return newSettings.IsAdBlockerEnabled != copiedAdBlockerEnabled ||
                   newSettings.IsStealthModeEnabled != copiedStealthModeEnabled ||
                   newSettings.IsAnnoyancesBlockingEnabled != copiedAnnoyancesBlockingEnabled;
        }

        /// <summary>
        /// Throttled for 2 seconds under a key of its own, so bursts of preference changes lead to
        /// few reloads. Forced reloads and filter manager changes use separate keys, so they do not
        /// suppress each other.
        /// </summary>
        void ReloadFilteringWithDelay()
        {
            ThrottleEvent.Throttle(PreferenceChangedSubscriberKey, ReloadFiltering, TimeSpan.FromSeconds(ThrottlingPerBrowserApiUpdateSec));
        }

        void OnFilterManagerStateChangedMessageReceived(FilterManagerStateChangedMessage obj)
        {
            Logger.InfoBeforeCall();
            ThrottleEvent.Throttle(FilterManagerStateChangedSubscriberKey, ReloadStoppedFiltering, TimeSpan.FromSeconds(ThrottlingPerBrowserApiUpdateSec));
            Logger.InfoAfterCall();
        }

        void OnProxyServerRestarting(ProxyServerRestartingMessage obj)
        {
            Status = FilteringStatus.Restarting;
        }

        void OnForcedFilteringReloadNeeded(ForcedFilteringReloadNeededMessage obj)
        {
            Logger.InfoBeforeCall();
            ReloadForceFilteringWithDelay();
            Logger.InfoAfterCall();
        }

        void ReloadForceFilteringWithDelay()
        {
            ThrottleEvent.Throttle(ForcedPreferenceChangedSubscriberKey, ForceReloadFiltering, TimeSpan.FromSeconds(ThrottlingPerBrowserApiUpdateSec));
        }

        /// <summary>
        /// The first message for a host is compared with an empty list. A host first reported with
        /// no addresses therefore causes no reload.
        /// </summary>
        void OnHostAddressUpdatedMessageReceived(HostAddressUpdatedMessage message)
        {
            if (!_hostAddresses.TryGetValue(message.Host, out var oldHostAddresses))
            {
                oldHostAddresses = new List<IPAddress>();
                _hostAddresses[message.Host] = oldHostAddresses;
            }

            if (CollectionUtils.CollectionsEquals(oldHostAddresses, message.Addresses))
            {
                return;
            }

            var str = message.Addresses.Aggregate(new StringBuilder(), (sb, address) => sb.AppendLine(address.ToString())).ToString();

            Logger.Info($"Network: Host name {message.Host} addresses was changed. New addresses: {str}");

            // The stored list is replaced only when it differs, so repeated identical reports
            // never trigger a forced reload.
            _hostAddresses[message.Host] = message.Addresses;

            _messageHub.Publish(new ForcedFilteringReloadNeededMessage());
        }

        void OnFilteringConfigurationRuntimeChanged(FilteringConfigurationRuntimeChangedMessage obj)
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(OnFilteringConfigurationRuntimeChanged)));
                    return;
                }

                try
                {
                    var filteringConfiguration = _coreApiConfigurationService.CreateFilteringConfiguration();

                    _coreApi.UpdateCurrentFilteringConfiguration(filteringConfiguration);
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "Network: Cannot update filtering configuration at runtime");
                }
            }
        }

        void OnForcedFilteringStartMessage(ForcedFilteringStartMessage obj)
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(OnForcedFilteringStartMessage)));
                    return;
                }

                try
                {
                    Logger.Info("Network: Forced filtering start message received");

                    Start();
                }
                catch (Exception e)
                {
                    Logger.Error($"Network: Unable to start filtering on forced start message. Error: {e}");
                }

            }
        }

        void OnForcedFilteringStopMessage(ForcedFilteringStopMessage obj)
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(OnForcedFilteringStopMessage)));
                    return;
                }

                try
                {
                    Logger.Info("Network: Forced filtering stop message received");

                    Stop(obj.IgnoreClients);
                }
                catch (Exception e)
                {
                    Logger.Error($"Network: Unable to stop filtering on forced stop message. Error: {e}");
                }
            }
        }

        /// <summary>
        /// Runs under _sync, so it cannot overlap Stop, Dispose or a reload. Returns quietly when
        /// already Started or Starting.
        /// </summary>
        public void Start()
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(Start)));
                    return;
                }

                try
                {
                    Logger.Info(">>Network: Start");

                    if (Status == FilteringStatus.Started || Status == FilteringStatus.Starting)
                    {
                        Logger.Info($"Network: Network filtering is already {Status}. Returning.");

                        _commonIpcService.Publish(new ServiceApplicationStateChangedMessage());

                        return;
                    }

                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Missing settings are not an error. Status stays as it was and no session
                    // starts.
                    if (!LoadSettings())
                    {
                        stopwatch.Stop();
                        Logger.Verbose($"Network: Work session was not started. Full operation execution time: {stopwatch.ElapsedMilliseconds} ms.");

                        Logger.Info("<<Network: Start");
                        return;
                    }

                    // Set before native work so a second Start arriving through IPC sees Starting
                    // and returns. DNS starts first because the proxy needs its ports.
                    Status = FilteringStatus.Starting;

                    SetNativeLogLevelIfNeeded();

                    var dnsProxyPorts = StartDnsFiltering();

                    StartProxyFiltering(dnsProxyPorts);

                    Status = FilteringStatus.Started;

                    stopwatch.Stop();

                    Logger.Verbose($"Network: Work session was started. Full operation execution time {stopwatch.ElapsedMilliseconds} ms.");

                    _messageHub.Publish(new NetworkFilteringStartedMessage());
                    _workSessionService.StartSession();

                    Logger.Info("<<Network: Start");
                }
                catch (DnsProxyInitializationException e)
                {
                    HandleStartWithFilterDnsProxyInitializationException(e);
                    throw;
                }
                catch (PortAlreadyInUseException)
                {
                    HandleStartWithFilterPortAlreadyInUseException();
                    throw;
                }
                catch (ListenAccessDeniedException e)
                {
                    HandleStartWithFilterListenAccessDeniedException(e);
                    throw;
                }
                catch (StartDriverFailedException e)
                {
                    HandleStartWithFilterStartDriverFailedException(e);
                    throw;
                }
                catch (StartProxyInvalidCertException)
                {
                    ReinstallSslCertificateIfCaCertificateInstallationIsNeeded();
                }
                catch (Sollenix.Core.Api.ProxyServer.Exceptions.EventLoopErrorException exception)
                {
                    Status = FilteringStatus.Error;
                    Logger.Error($"Network: Unable to start filtering at networking event loop thread. Error: {exception}");
                    throw;
                }
                catch (WindowsInShutdownStateException)
                {
                    Logger.Error("Network: Unable to start filtering because windows is in a shutdown state.");
                }
                catch (Exception ex)
                {
                    Status = FilteringStatus.Error;
                    Logger.Error($"Network: Unable to start filtering. Error: {ex}");
                    throw;
                }
                finally
                {
                    ThreadingUtils.Delay(InstallDebugDriver, TimeSpan.FromSeconds(RuntimeConfigurationDelaySec));
                }
            }
        }

        void HandleStartWithFilterDnsProxyInitializationException(DnsProxyInitializationException e)
        {
            Logger.Error($"Network: Filtering DNS proxy initialization failed with result {e.ProxyInitResult}. The program will be exited when the user clicks OK in a message box");
            StopAndResetFilteringState();
            _commonIpcService.Schedule(new ServiceDnsProxyInitializationFailedMessage());
        }

        /// <summary>
        /// With ignoreClients false, a connected IPC client cancels the stop. Internal callers pass
        /// true so that a stop for errors or disposal always happens.
        /// </summary>
        public void Stop(bool ignoreClients)
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(Stop)));
                    return;
                }

                try
                {
                    if (!ignoreClients &&
                        _commonIpcService.GetConnectedClientsCount(null) > 0)
                    {
                        //another client has connected, ignore the StopNetworkFiltering request
                        Logger.Info("<<Network: Stop canceled, as another client has already got connected");
                        return;
                    }

                    Logger.Info(">>Network: Stop");

                    if (Status == FilteringStatus.Stopped || Status == FilteringStatus.Stopping)
                    {
                        Logger.Info($"Network: Network filtering is already {Status}. Returning.");

                        _commonIpcService.Publish(new ServiceApplicationStateChangedMessage());

                        return;
                    }

                    Status = FilteringStatus.Stopping;

                    var stopwatch = new Stopwatch();
                    stopwatch.Start();
                    // Proxy filtering stops before DNS filtering. The system DNS cache is flushed
                    // afterwards so entries cached through the DNS proxy do not outlive it.
                    _coreApi.StopNetworkFiltering();
                    _dnsApi.StopDnsFiltering();
                    DnsUtils.FlushDnsCache();
                    stopwatch.Stop();
                    Logger.Verbose($"Network: Stop proxy work completed. Time execution {stopwatch.ElapsedMilliseconds} ms.");
                    Status = FilteringStatus.Stopped;
                    _workSessionService.StopSession();
                    Logger.Info("<<Network: Stop");
                }
                catch (Exception ex)
                {
                    // The session is stopped on the error path too, so it does not outlast the
                    // failed stop.
                    Status = FilteringStatus.Error;
                    Logger.Error($"<<Network: Error while stopping filtering. Error: {ex}");
                    _workSessionService.StopSession();
                    throw;
                }
            }
        }

        /// <summary>
        /// The order is generate, install, make current, then reload. The reload passes false for
        /// canReinstallCertificate, so a failure there cannot cause another reinstall.
        /// </summary>
        public void ReinstallSslCertificate()
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(ReinstallSslCertificate)));
                    return;
                }

                try
                {
                    Logger.InfoBeforeCall();
                    var caCertificate = _certificateService.GenerateCaCertificate(ServiceResources.Commonname);
                    _certificateService.InstallCertificate(caCertificate);

                    _certificateService.SetCurrentCertificate(caCertificate);

                    ReloadFiltering(false, false);

                    // Caches are cleared with the configuration that was current when the reload
                    // was queued. The reload itself runs later on a pool thread.
                    var httpsFilteringConfiguration = _coreApiConfigurationService.CurrentCoreApiConfiguration.ProxyServerConfiguration.HttpsFilteringConfiguration;
                    _certificateService.ClearCertificateCaches(httpsFilteringConfiguration);
                    Logger.InfoAfterCall();
                }
                catch (Exception ex)
                {
                    Logger.Error($"Network: Error while reinstalling ssl certificate, exception rethrown: {ex}");
                    throw;
                }
            }
        }

        /// <inheritdoc />
        public EntityUpdateStatus PerformSafebrowsingUpdate()
        {
            lock (_safebrowsingSync)
            {
                // The timer is one-shot, and every early return here re-arms it for one hour
                // (3,600,000 ms).
                if (!CoreLibs.IsInitialized)
                {
                    Logger.Warn($"Network: Core lib was not initialized yet, safe browsing database update will be retried in {SafebrowsingUpdateRetryMs}ms");
                    _safebrowsingUpdateTimer.Change(SafebrowsingUpdateRetryMs, Timeout.Infinite);
                    return EntityUpdateStatus.Failed;
                }

                if (!_safebrowsingService.IsInitialized)
                {
                    Logger.Warn($"Network: Safe browsing service was not initialized yet. Will retry in {SafebrowsingUpdateRetryMs}ms");
                    _safebrowsingUpdateTimer.Change(SafebrowsingUpdateRetryMs, Timeout.Infinite);
                    return EntityUpdateStatus.Failed;
                }

                // This return does not re-arm the timer.
                if (!InternetUtils.FullCheckInternetAvailability(false))
                {
                    Logger.Warn("Network: Full internet connection check failed");
                    return EntityUpdateStatus.FailedToCheck;
                }

                // A negative result means failure and is replaced by the one-hour retry. Otherwise
                // seconds become milliseconds: 86,400 s gives 86,400,000 ms.
                var nextUpdateSec = _safebrowsingService.PerformUpdate(out var updated);
                var nextUpdateMs = nextUpdateSec * 1000;
                var retry = nextUpdateSec < 0;

                if (retry)
                {
                    Logger.Warn($"Network: Safe browsing database update failed. Status: {nextUpdateSec}");
                    nextUpdateMs = SafebrowsingUpdateRetryMs;
                }

                // No rescheduling after disposal, so the timer is not re-armed on a disposed
                // service.
                lock (_sync)
                {
                    if (_disposed)
                    {
                        Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(PerformSafebrowsingUpdate)));
                        return EntityUpdateStatus.Failed;
                    }
                }

                _safebrowsingUpdateTimer.Change(nextUpdateMs, Timeout.Infinite);

                if (retry)
                {
                    Logger.Info($"Network: Next safe browsing database update retry after {nextUpdateMs} ms");
                    return EntityUpdateStatus.Failed;
                }

                Logger.Verbose(updated ? "Safe browsing database was updated" : "Safe browsing database update is not necessary yet");
                return updated ? EntityUpdateStatus.SuccessfullyUpdated : EntityUpdateStatus.UpToDate;
            }
        }

        /// <inheritdoc />
        public EntityUpdateStatus PerformCrliteUpdate()
        {
            lock (_crliteSync)
            {
                if (!CoreLibs.IsInitialized)
                {
                    Logger.Warn($"Network: Crlite update: core lib was not initialized yet. Will retry in {CrliteUpdateRetryMs}ms");
                    _crliteUpdateTimer.Change(CrliteUpdateRetryMs, Timeout.Infinite);
                    return EntityUpdateStatus.Failed;
                }

                if (!_crliteService.IsInitialized)
                {
                    Logger.Warn($"Network: Crlite service was not initialized yet (reason could be responding on 'offline' licenses). Will retry in {CrliteUpdateRetryMs}ms");
                    _crliteUpdateTimer.Change(CrliteUpdateRetryMs, Timeout.Infinite);
                    return EntityUpdateStatus.Failed;
                }

                // A negative result means failure and becomes the one-hour retry. A result of 600
                // s schedules the next run in 600,000 ms.
                var nextUpdateSec = _crliteService.PerformUpdate(out var updated);
                var nextUpdateMs = nextUpdateSec * 1000;
                var retry = nextUpdateSec < 0;

                if (retry)
                {
                    Logger.Warn($"Network: Crlite database update failed. Status: {nextUpdateSec}");
                    nextUpdateMs = CrliteUpdateRetryMs;
                }

                lock (_sync)
                {
                    if (_disposed)
                    {
                        Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(PerformCrliteUpdate)));
                        return EntityUpdateStatus.Failed;
                    }
                }

                _crliteUpdateTimer.Change(nextUpdateMs, Timeout.Infinite);

                if (retry)
                {
                    Logger.Info($"Network: Next Crlite database update retry after {nextUpdateMs} ms");
                    return EntityUpdateStatus.Failed;
                }

                Logger.Verbose(updated ? "Crlite database was updated" : "Crlite database update is not necessary yet");
                return updated ? EntityUpdateStatus.SuccessfullyUpdated : EntityUpdateStatus.UpToDate;
            }
        }

        /// <summary>
        /// Stop(true) skips the connected-clients check. Status is set to Error afterwards because
        /// Stop itself leaves it Stopped.
        /// </summary>
        void StopAndResetFilteringState()
        {
            Stop(true);
            Status = FilteringStatus.Error;
        }

        /// <summary>
        /// Subscribers are notified only on a real change. Setting the same status again is silent.
        /// </summary>
        public FilteringStatus Status
        {
            get
            {
                lock (_stateSync)
                {
                    return _status;
                }
            }
            private set
            {
                lock (_stateSync)
                {
                    if (_status == value)
                    {
                        return;
                    }

                    Logger.Info($"Network: Filter state change {_status}->{value}");

                    _status = value;

                    _commonIpcService?.Schedule(new ServiceApplicationStateChangedMessage());
                }
            }
        }

        public RestartReason RestartReason
        {
            get => _restartReason;
            private set => _restartReason = value;
        }

        /// <summary>
        /// The request is recorded under _filteringStateSync and the work runs on the pool. Several
        /// calls in a row therefore lead to one real reload that uses the strongest force value
        /// requested; later workers find None and return.
        /// </summary>
        void ReloadFiltering(bool force, bool canReinstallCertificate)
        {
            lock (_filteringStateSync)
            {
                SetFilteringState(force);
                Logger.Info($">>Network: Filters reloaded; Force: {force}");
            }

            // StartNetworkFiltering, ReloadNetworkFiltering and ClearCertificateCaches are blocking calls, so need to reload filter in a separated thread.
            FastThreadPool.SubmitTask(() => ReloadStateChangedFiltering(canReinstallCertificate));
        }

        /// <summary>
        /// Merges reload requests that arrive before the worker runs. Only the strongest pending
        /// request is kept, and the worker clears it back to None when it takes it.
        /// </summary>
        void SetFilteringState(bool force)
        {
            var filteringState = force ? FilteringState.ForcedReloadRequested : FilteringState.ReloadRequested;

            if (CheckFilteringStateIsValid(filteringState))
            {
                return;
            }

            Logger.Info($"Network: set filtering state {_filteringState} -> {filteringState}");

            _filteringState = filteringState;
        }

        /// <summary>
        /// Returns true when the requested state is no stronger than the one already pending. For
        /// example, ReloadRequested (1) is not stored while ForcedReloadRequested (2) is pending,
        /// so a pending forced reload is never weakened to a plain one.
        /// </summary>
        bool CheckFilteringStateIsValid(FilteringState filteringState)
        {
            return filteringState <= _filteringState;
        }

        /// <summary>
        /// Runs on a pool thread and takes _sync, so it is serialized with Start, Stop and Dispose.
        /// The pending state is read and reset to None inside the inner lock. A request that
        /// arrives during this reload sets a new state and gets its own later pass.
        /// </summary>
        void ReloadStateChangedFiltering(bool canReinstallCertificate)
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(ReloadStateChangedFiltering)));
                    return;
                }

                bool force;

                lock (_filteringStateSync)
                {
                    // Another worker already consumed the pending request, so there is nothing to
                    // do.
                    if (_filteringState == FilteringState.None)
                    {
                        Logger.Info("Network: Filtering state is stopped. Return.");
                        return;
                    }

                    force = _filteringState == FilteringState.ForcedReloadRequested;
                    _filteringState = FilteringState.None;
                }

                IDnsProxyServer dnsProxyServer = null;
                TinyMessageSubscriptionToken proxyServerRestartingMessageToken = null;
                try
                {
                    Logger.Info($">>Network: Filters reload start; Force: {force}");

                    // A reload only applies to running filtering. Start builds everything from
                    // scratch in any other status, so this only tells clients the current state
                    // again.
                    if (Status != FilteringStatus.Started)
                    {
                        Logger.Info($"Network: Network filtering is already {Status}. Returning.");

                        _commonIpcService.Publish(new ServiceApplicationStateChangedMessage());

                        return;
                    }

                    var stopwatch = new Stopwatch();
                    stopwatch.Start();

                    var caCertificate = _certificateService.GetCurrentCertificate();

                    // User can remove certificate from a trusted certificate store, so we need to reinstall it
                    if (!_certificateService.IsCertificateValid(caCertificate))
                    {
                        ReinstallSslCertificate();

                        stopwatch.Stop();

                        Logger.Verbose($"Network: Filtering work was updated. Certificate was reinstalled. Fully operation execution time {stopwatch.ElapsedMilliseconds} ms.");
                        return;
                    }

                    // Must run before LoadSettings, because GetRestartReason compares the fresh
                    // settings against the values cached by the previous load.
                    RefreshRestartReasonIfNeeded();

                    var result = LoadSettings();
                    if (!result)
                    {
                        Logger.Info("Network: Work session was not loaded");
                        stopwatch.Stop();
                        Logger.Verbose($"Network: Filtering reloading is completed. Full operation execution time {stopwatch.ElapsedMilliseconds} ms.");
                        return;
                    }

                    SetNativeLogLevelIfNeeded();

                    Logger.Info("Network: Native apply process started");

                    dnsProxyServer = ReloadDnsFilteringIfNecessary(force);

                    var dnsProxyFilters = GetDnsProxyPorts();

                    // The subscription covers only the proxy reload, so a
                    // ProxyServerRestartingMessage raised during it moves Status to Restarting.
                    // Setting Status to Started afterwards ends that state.
                    proxyServerRestartingMessageToken = _messageHub.Subscribe<ProxyServerRestartingMessage>(OnProxyServerRestarting);

                    ReloadProxyFiltering(dnsProxyFilters, force);

                    DnsUtils.FlushDnsCache();

                    stopwatch.Stop();

                    Logger.Verbose($"Network: Filtering work was updated. Full operation execution time {stopwatch.ElapsedMilliseconds} ms.");

                    Logger.Info("<<Network: Filters reload finish");

                    // The finally block disposes the token again. That second call only takes
                    // effect on the error paths, where this line is never reached.
                    proxyServerRestartingMessageToken?.Dispose();

                    Status = FilteringStatus.Started;
                }
                catch (DnsProxyInitializationException e)
                {
                    HandleStartWithFilterDnsProxyInitializationException(e);
                    _crashReportService.AbortWithException(e);
                }
                catch (PortAlreadyInUseException)
                {
                    HandleStartWithFilterPortAlreadyInUseException();
                }
                catch (ListenAccessDeniedException e)
                {
                    HandleStartWithFilterListenAccessDeniedException(e);
                    _crashReportService.AbortWithException(e);
                }
                catch (StartDriverFailedException e)
                {
                    HandleStartWithFilterStartDriverFailedException(e);
                    _crashReportService.AbortWithException(e);
                }
                catch (StartProxyInvalidCertException e)
                {
                    if (canReinstallCertificate)
                    {
                        ReinstallSslCertificateIfCaCertificateInstallationIsNeeded();
                    }
                    else
                    {
                        StopAndResetFilteringState();
                        _crashReportService.AbortWithException(e);
                    }
                }
                catch (WindowsInShutdownStateException)
                {
                    Logger.Error("Network: Unable to start filtering because windows is in a shutdown state.");
                }
                catch (Exception ex)
                {
                    Logger.Error($"Network: Unable to reload filters. Error: {ex}");
                    StopAndResetFilteringState();
                    _crashReportService.AbortWithException(ex);
                }
                finally
                {
                    proxyServerRestartingMessageToken?.Dispose();

                    // Called on every path, with null when the DNS reload returned nothing or was
                    // never reached.
                    _dnsApi.StopDnsProxyServer(dnsProxyServer);

                    // The reason is kept while another reload is still pending, so the next pass
                    // can still report it.
                    CancelRestartReason();

                    // Published even when the reload returned early or failed, so listeners always
                    // get one message per pass.
                    _messageHub.Publish(new NetworkFilteringReloadedMessage());
                }
            }
        }

        /// <summary>
        /// Checks are made in a fixed order and the first difference wins. If DNS and ad blocking
        /// both changed, only DnsEnabled or DnsDisabled is reported.
        /// </summary>
        RestartReason GetRestartReason()
        {
            var dnsEnabled = _dnsSettings.IsEnabled;

            var dnsSettingsUpdated = _dnsSettingsService.DnsSettings.IsEnabled;

            // Dns do not support other options only enabled/disabled
            if (dnsSettingsUpdated != dnsEnabled)
            {
                Logger.Verbose("Network: Dns availability changed");

                if (!dnsSettingsUpdated)
                {
                    return RestartReason.DnsProtectionDisabled;
                }

                return RestartReason.DnsProtectionEnabled;
            }

            // Returns SettingsChanged when protection settings are missing. The cached toggles then stay as
            // they were, because LoadSettings skips them as well.
            var newSettings = _protectionSettings.ProtectionSettings;

            if (newSettings == null)
            {
                Logger.Warn("Network: Cannot update applications info. Protection settings is not presented");
                return RestartReason.SettingsChanged;
            }

            if (newSettings.IsAdBlockerEnabled != _adBlockerEnabled)
            {
                Logger.Verbose("Network: Adblocker availability changed");

                if (!newSettings.IsAdBlockerEnabled)
                {
                    return RestartReason.AdblockingDisabled;
                }

                return RestartReason.AdblockingEnabled;
            }

            if (newSettings.IsStealthModeEnabled != _stealthModeEnabled)
            {
                Logger.Verbose("Network: Stealth mode availability changed");

                if (!newSettings.IsStealthModeEnabled)
                {
                    return RestartReason.TrackingProtectionDisabled;
                }

                return RestartReason.TrackingProtectionEnabled;
            }

            if (newSettings.IsAnnoyancesBlockingEnabled != _annoyancesBlockingEnabled)
            {
                Logger.Verbose("Network: Annoyances blocking availability changed");

                if (!newSettings.IsAnnoyancesBlockingEnabled)
                {
                    return RestartReason.AnnoyancesBlockingDisabled;
                }

                return RestartReason.AnnoyancesBlockingEnabled;
            }

            Logger.Verbose("Network: No changes in settings detected");

            return RestartReason.SettingsChanged;
        }

        /// <summary>
        /// If settings show no change but an earlier pass recorded a protection-toggle reason, that
        /// reason is kept. A reload queued after the toggle was already cached would otherwise
        /// overwrite it with SettingsChanged.
        /// </summary>
        void RefreshRestartReasonIfNeeded()
        {
            var reason = GetRestartReason();

            // Only the protection-toggle reasons are protected this way. DNS reasons and SettingsChanged
            // are always replaced.
            if (reason == RestartReason.SettingsChanged && IsAbleToChangeReason(RestartReason))
            {
                Logger.Verbose($"Network: Restart reason changed during filtering reload but settings unchanged, do not change reason {RestartReason}.");
                return;
            }

            RestartReason = reason;
        }

        void CancelRestartReason()
        {
            lock (_filteringStateSync)
            {
                if (_filteringState != FilteringState.None)
                {
                    return;
                }
            }

            RestartReason = RestartReason.SettingsChanged;
        }
        static bool IsAbleToChangeReason(RestartReason reason)
        {
            return reason == RestartReason.AdblockingEnabled || reason == RestartReason.AdblockingDisabled ||
                   reason == RestartReason.TrackingProtectionEnabled || reason == RestartReason.TrackingProtectionDisabled ||
                   reason == RestartReason.AnnoyancesBlockingEnabled || reason == RestartReason.AnnoyancesBlockingDisabled;
        }

        /// <summary>
        /// The certificate is set as current before the configuration is built, and installed
        /// before StartNetworkFiltering. Caches are cleared only after the proxy runs with the new
        /// configuration.
        /// </summary>
        void StartProxyFiltering(DnsProxyPorts dnsProxyPorts)
        {
            var caCertificate = _certificateService.GetCurrentCertificate();

            _certificateService.SetCurrentCertificate(caCertificate);

            var configuration = _coreApiConfigurationService.CreateCurrentCoreApiConfiguration(caCertificate, dnsProxyPorts);

            if (_certificateService.IsInstallCertificateNeeded(configuration))
            {
                _certificateService.InstallCertificate(caCertificate);
            }

            _coreApi.StartNetworkFiltering(configuration);

            _certificateService.ChangeCertificateInfoIfNeeded(configuration);

            _certificateService.ClearCertificateCaches(configuration.ProxyServerConfiguration.HttpsFilteringConfiguration);
        }

        void ReinstallSslCertificateIfCaCertificateInstallationIsNeeded()
        {
            Logger.Warn("Network: Certificate is not installed yet. It will be re-install again.");

            ReinstallSslCertificate();
        }

        /// <summary>
        /// Filtering is stopped before clients are told about the driver failure.
        /// </summary>
        void HandleStartWithFilterStartDriverFailedException(StartDriverFailedException e)
        {
            StopAndResetFilteringState();
            Logger.Error($"Network: Driver start failed. Error: {e}. Filtering will be stopped. The program will be exited when the user clicks OK in a message box");

            _commonIpcService.Publish(new ServiceDriverFailedMessage());
        }

        /// <summary>
        /// The port is logged and reported from the settings cached by the last LoadSettings.
        /// </summary>
        void HandleStartWithFilterPortAlreadyInUseException()
        {
            Logger.Warn($"Network: Unable to set transparent mode because port is in use. Port: {_networkSettings.SollenixProxyPort}.");

            StopAndResetFilteringState();

            // The settings are only rewritten if the driver mode flag is set. Without it the mode
            // is left alone and no client message is sent.
            if ((_networkSettings.FilteringMode & FilteringMode.Driver) != FilteringMode.Driver)
            {
                Logger.Warn($"Network: The transparent mode is already disabled. Filtering mode flags: {_networkSettings.FilteringMode}");
                return;
            }

            // This replaces all mode flags with Proxy (the local port mode) and saves them through the
            // configuration service, so the user is told to change the port.
            _networkSettings.FilteringMode = FilteringMode.Proxy;
            _networkConfiguration.NetworkSettings = _networkSettings;

            var serviceWrongProxyPortMessage = new ServiceWrongProxyPortMessage
            {
                Port = _networkSettings.SollenixProxyPort
            };

            _commonIpcService.Schedule(serviceWrongProxyPortMessage);
        }

        void HandleStartWithFilterListenAccessDeniedException(ListenAccessDeniedException e)
        {
            Logger.Error($"Network: Filtering proxy listen access denied, OS error: {e}");

            StopAndResetFilteringState();
        }

        /// <summary>
        /// The certificate is installed before the reload only when the old configuration did not
        /// need an installation and the new one does. Any exception is logged and passed up so the
        /// caller's handlers decide what happens.
        /// </summary>
        void ReloadProxyFiltering(DnsProxyPorts dnsProxyPorts, bool force)
        {
            try
            {
                Logger.InfoBeforeCall();
                var oldConfiguration = _coreApiConfigurationService.CurrentCoreApiConfiguration;

                var newCaCertificate = _certificateService.GetCurrentCertificate();
                var newConfiguration = _coreApiConfigurationService.CreateCurrentCoreApiConfiguration(newCaCertificate, dnsProxyPorts);

                var oldStatic = !_certificateService.IsInstallCertificateNeeded(oldConfiguration);
                var newStatic = _certificateService.IsInstallCertificateNeeded(newConfiguration);

                if (oldStatic && newStatic)
                {
                    Logger.Info("Network: Certificate had to be installed in previous configuration. Install the certificate now.");
                    _certificateService.InstallCertificate(newCaCertificate);
                }

                _coreApi.ReloadNetworkFiltering(newConfiguration, force);

                _certificateService.ChangeCertificateInfoIfNeeded(newConfiguration);

                _certificateService.ClearCertificateCaches(newConfiguration.ProxyServerConfiguration.HttpsFilteringConfiguration);

                Logger.InfoAfterCall();
            }
            catch (Exception e)
            {
                Logger.Error($"Network: Unable to reload filtering: {e.Message}");
                throw;
            }
        }

        /// <summary>
        /// A fresh GUID names the user filter directory for this configuration. The finally block
        /// then deletes directories that the running DNS proxy no longer points to.
        /// </summary>
        IDnsProxyServer ReloadDnsFilteringIfNecessary(bool force)
        {
            Logger.InfoBeforeCall();

            DnsApiConfiguration dnsApiConfiguration = null;
            var filterId = Guid.NewGuid().ToString("D");
            try
            {
                dnsApiConfiguration = _dnsApiConfigurationService.CreateDnsApiConfiguration(filterId);

                var dnsProxyServer = _dnsApi.ReloadDnsFiltering(dnsApiConfiguration, force);

                Logger.InfoAfterCall();

                return dnsProxyServer;
            }
            catch (DnsBootstrapAbsenceException)
            {
                Logger.Warn("Network: Force reload DNS, because the first reload failed.");

                return null;
            }
            finally
            {
                var useUserFilter = UserFilterExists(_dnsApi.GetCurrentDnsProxySettings()?.EngineParams?.FilterParams, filterId);
                ClearOldUserFilterRules(filterId, useUserFilter);
            }
        }

        /// <summary>
        /// The directory counts as in use if any file-based filter's data path contains it. For
        /// filterId "abc" the mask is "\abc\". In-memory filters and empty data are ignored, and
        /// null params mean no user filter.
        /// </summary>
        internal static bool UserFilterExists(IEnumerable<FilterParams> filterParams, string filterId)
        {
            if (filterParams == null)
            {
                return false;
            }

            var fileMask = String.Format(UserFilterDirNameTemplate, filterId);

            return filterParams.Any(f => !f.InMemory && !String.IsNullOrWhiteSpace(f.Data) && StringUtils.Contains(f.Data, fileMask));
        }

        /// <summary>
        /// Does nothing when the filters directory does not exist. Deletion is quiet, so a locked
        /// directory does not stop the loop.
        /// </summary>
        static void ClearOldUserFilterRules(string currentFilterId, bool filterIdExists)
        {
            if (!Directory.Exists(Locations.DnsFiltersDirectory))
            {
                return;
            }

            var dirs = DirectoryUtils.GetDirectories(Locations.DnsFiltersDirectory);

            foreach (var dir in dirs)
            {
                if (CanDeleteUserFilter(dir, currentFilterId, filterIdExists))
                {
                    FileUtils.DeleteQuietly(dir);
                }
            }
        }

        /// <summary>
        /// When the current filter is in use, every other directory is deleted and the current one
        /// kept. When it is not in use, only the directory with the current id is deleted and older
        /// ones stay. Names are compared without case.
        /// </summary>
        static bool CanDeleteUserFilter(string directory, string currentFilterId, bool shouldKeepUserFilter)
        {
            var fileEqual = StringUtils.EqualsIgnoreCase(Path.GetFileName(directory), currentFilterId);

            if (shouldKeepUserFilter)
            {
                return !fileEqual;
            }

            return fileEqual;
        }

        /// <summary>
        /// Returns false if network, general, DNS or Windows advanced settings are missing.
        /// Protection settings are optional, and when they are null the previous cached toggle
        /// values stay.
        /// </summary>
        bool LoadSettings()
        {
            _networkSettings = _networkConfiguration.NetworkSettings;
            _generalSettings = _generalSettingsService.GeneralSettings;
            _dnsSettings = _dnsSettingsService.DnsSettings;
            var protectionSettings = _protectionSettings.ProtectionSettings;
            if (protectionSettings != null)
            {
                _adBlockerEnabled = protectionSettings.IsAdBlockerEnabled;
                _stealthModeEnabled = protectionSettings.IsStealthModeEnabled;
                _annoyancesBlockingEnabled = protectionSettings.IsAnnoyancesBlockingEnabled;
                _protectionSettingsOldValues = true;
            }
            var windowsAdvancedSettings = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings();
            return _networkSettings != null && _generalSettings != null && _dnsSettings != null && windowsAdvancedSettings != null;
        }

        /// <summary>
        /// Native loggers are reset only when the managed level changed since the last call. The
        /// log-level mapping itself is the switch below.
        /// </summary>
        void SetNativeLogLevelIfNeeded()
        {
            if (_previousLogLevel == Logger.Level)
            {
                return;
            }

            _previousLogLevel = Logger.Level;

            var coreNativeLogLevel = CoreLogLevel.Info;
            var dnsProxyNativeLogLevel = ag_log_level.AG_LOG_INFO;

            switch (Logger.Level)
            {
                // Off turns core logging off, but the DNS proxy keeps Info level.
                case LogLevel.Off:
                    coreNativeLogLevel = CoreLogLevel.Off;
                    dnsProxyNativeLogLevel = ag_log_level.AG_LOG_INFO;
                    break;
                case LogLevel.Error:
                    coreNativeLogLevel = CoreLogLevel.Error;
                    dnsProxyNativeLogLevel = ag_log_level.AG_LOG_ERR;
                    break;
                case LogLevel.Warning:
                    coreNativeLogLevel = CoreLogLevel.Warn;
                    dnsProxyNativeLogLevel = ag_log_level.AG_LOG_WARN;
                    break;
                case LogLevel.Info:
                    coreNativeLogLevel = CoreLogLevel.Info;
                    dnsProxyNativeLogLevel = ag_log_level.AG_LOG_INFO;
                    break;
                case LogLevel.Verbose:
                    coreNativeLogLevel = CoreLogLevel.Debug;
                    dnsProxyNativeLogLevel = ag_log_level.AG_LOG_DEBUG;
                    break;
                case LogLevel.Trace:
                    coreNativeLogLevel = CoreLogLevel.Verbose;
                    dnsProxyNativeLogLevel = ag_log_level.AG_LOG_TRACE;
                    break;
            }

            _coreApi.InitLogger(coreNativeLogLevel);
            _dnsApi.InitLogger(dnsProxyNativeLogLevel);

            LogProxyPerformance();
        }

        /// <summary>
        /// The verbosity check only affects the log message. The performance-logging flag is set in
        /// every case.
        /// </summary>
        void LogProxyPerformance()
        {
            var highLoggingVerbosity = _generalSettingsService.GeneralSettings?.EnableTraceLogs == true ||
                                       _generalSettingsService.GeneralSettings?.DebugMode == true ||
                                       _previousLogLevel == LogLevel.Verbose;

            if (!highLoggingVerbosity)
            {
                Logger.Verbose("Network: High logging verbosity is not enabled.");
            }

            Logger.Verbose("Network: Disabling proxy logging of performance.");

            CoreLibs.SetDeveloperModeFlags(AGDeveloperModeFlags.DisableFilteringPerformanceLogging);
        }

        /// <summary>
        /// The flag is set before checking, so the debug-driver notice is sent at most once, even
        /// when the check finds nothing.
        /// </summary>
        void InstallDebugDriver()
        {
            if (_driverInstallTried)
            {
                return;
            }

            _driverInstallTried = true;

            var isDebugDriver = DriverUtils.IsDebugDriver(ProductType.Sollenix, DriverType.Tun) || DriverUtils.IsDebugDriver(ProductType.Sollenix, DriverType.Wfp);

            Logger.Info($"Network: Driver in unstable mode: {isDebugDriver}");

            if (!isDebugDriver)
            {
                return;
            }

            _commonIpcService.Schedule(new ServiceDebugDriversMessage());
        }

        /// <summary>
        /// Runs before the proxy starts, because the proxy configuration needs the DNS listener
        /// ports. When DNS filtering is off it returns empty ports without touching the DNS engine.
        /// </summary>
        DnsProxyPorts StartDnsFiltering()
        {
            if (!_dnsSettings.ShouldEnableDnsFiltering())
            {
                Logger.Info("Network: Dns filtering disabled, ports are empty");
                return DnsProxyPorts.Empty;
            }

            var filterId = Guid.NewGuid().ToString("D");
            var dnsApiConfiguration = _dnsApiConfigurationService.CreateDnsApiConfiguration(filterId);
            _dnsApi.StartDnsFiltering(dnsApiConfiguration);

            // The cache flush is sent to the pool, so Start does not wait for it.
            FastThreadPool.SubmitTask(DnsUtils.FlushDnsCache);

            var useUserFilter = UserFilterExists(_dnsApi.GetCurrentDnsProxySettings()?.EngineParams?.FilterParams, filterId);
            ClearOldUserFilterRules(filterId, useUserFilter);

            return GetDnsProxyPorts();
        }

        /// <summary>
        /// All four ports are 0 when DNS filtering is off. The proxy configuration receives those
        /// empty ports.
        /// </summary>
        DnsProxyPorts GetDnsProxyPorts()
        {
            if (!_dnsSettings.ShouldEnableDnsFiltering())
            {
                Logger.Info("Network: Dns filtering disabled, ports are empty");
                return DnsProxyPorts.Empty;
            }

            var dnsProxySettings = _dnsApi.GetCurrentDnsProxySettings();

            var listeners = dnsProxySettings.Listeners;

            Logger.Verbose($"Network: Got {listeners?.Count} listeners");

            // Tcp4ForEch always looks for a listener that does not block ECH. The other three
            // match the BlockEch value in the settings, so they can be the same listener as
            // Tcp4ForEch.
            var ports = new DnsProxyPorts
            {
                Tcp4 = GetPort(ag_listener_protocol.AG_LP_TCP, AddressFamily.InterNetwork, dnsProxySettings.BlockEch, listeners),
                Tcp6 = GetPort(ag_listener_protocol.AG_LP_TCP, AddressFamily.InterNetworkV6, dnsProxySettings.BlockEch, listeners),
                Udp = GetPort(ag_listener_protocol.AG_LP_UDP, AddressFamily.InterNetwork, dnsProxySettings.BlockEch, listeners),
                Tcp4ForEch = GetPort(ag_listener_protocol.AG_LP_TCP, AddressFamily.InterNetwork, false, listeners)
            };
            return ports;
        }

        /// <summary>
        /// Returns 0 when listeners are missing or no listener matches protocol, family and ECH
        /// override. A listener with no overrides never matches, because its BlockEch is null.
        /// </summary>
        static ushort GetPort(ag_listener_protocol protocol, AddressFamily addressFamily, bool blockEch, List<ListenerSettings> listeners)
        {
            if (listeners == null)
            {
                Logger.Warn("Network: Proxy listeners are not initialized");
                return default;
            }

            var port = listeners.Where(l => l.ProxySettingsOverrides?.BlockEch == blockEch &&
                                            l.Protocol == protocol &&
                                            l.EndPoint.AddressFamily == addressFamily)
                                .Select(l => (ushort)l.EndPoint.Port)
                                .FirstOrDefault();
            return port;
        }

        /// <summary>
        /// Stop(true) runs before _disposed is set, because Stop returns at once on a disposed
        /// service. Errors from stopping are logged and ignored, so the service is always marked
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            lock (_sync)
            {
                if (_disposed)
                {
                    Logger.Verbose(string.Format(AssertObjectIsDisposed, nameof(Dispose)));
                    return;
                }

                Logger.Info("Network: Disposing...");

                _preferenceChangedTinyMessageToken?.Dispose();
                _filteringConfigurationRuntimeChangedMessageToken?.Dispose();
                _filteringManagerStateChangedMessageToken?.Dispose();
                _hostAddressChangedMessageToken?.Dispose();
                _forcedFilteringStartMessageToken?.Dispose();
                _forcedFilteringStopMessageToken?.Dispose();
                _localApiHostAddressesChangedMessageToken?.Dispose();
                _forcedPreferenceChangedMessageToken.Dispose();
                _forcedFilteringReloadNeededMessageToken.Dispose();
                _driverManagementService.DriverInstalled -= OnDriverInstalled;

                Sollenix.Core.Common.Logging.ConsoleToFileRedirector.Stop();

                try
                {
                    Stop(true);
                }
                catch (Exception ex)
                {
                    Logger.Verbose($"Network: Stopped on dispose. {ex}");
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Status is forced to Stopped without stopping native filtering. The queued reload then
        /// sees a non-Started status and only notifies clients.
        /// </summary>
        public void Reset()
        {
            Logger.InfoBeforeCall();

            Status = FilteringStatus.Stopped;
            ReloadFiltering(false, true);

            Logger.InfoAfterCall();
        }

        void ForceReloadFiltering()
        {
            ReloadFiltering(true, true);
        }

        void ReloadFiltering()
        {
            ReloadFiltering(false, true);
        }

        void ReloadStoppedFiltering()
        {
            ReloadFiltering(false, true);
        }

        /// <summary>
        /// Declaration order matters: SetFilteringState compares these values numerically, so a
        /// forced reload (2) outranks a plain reload (1), and both outrank None (0).
        /// </summary>
        enum FilteringState
        {
            None = 0,
            ReloadRequested = 1,
            ForcedReloadRequested = 2
        }
    }
}
