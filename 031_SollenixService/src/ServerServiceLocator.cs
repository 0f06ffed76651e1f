/*
 * Builds and runs the backend service's composition root: a static constructor fills the
 * process-wide TinyIoC container, checks for an automatic update and wraps the API server, and
 * Start later brings the service up. InitializeBeforeIoC mostly records type bindings and creates
 * few services, so StartInternal, InitializeApplication and LaunchAgentAndSchedule decide when the
 * main singletons come alive, by resolving them in a fixed order. One messenger subscription
 * handles settings reloads: it stops the application if it was running, resets every IStateful
 * service, re-applies the network proxy and starts the application again. Stop releases the API
 * server, the filtering service, the network monitors and the container. Every member works
 * through the shared static container, so its registrations must exist before any Start or Stop
 * call.
 */
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.GeneralInterfaces;
using Sollenix.Commons.Network;
using Sollenix.Commons.Settings;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Utils.ApplicationMeta;
using WindowsShortcutHelper = Sollenix.Commons.Windows.WindowsShortcutHelper;
using Sollenix.CoreApi;
using Sollenix.CoreApi.Api;
using Sollenix.CoreApi.Driver;
using Sollenix.Core;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.CRLite;
using Sollenix.Core.Api.Filters;
using Sollenix.Core.Api.FilteringLogAction;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Api.Safebrowsing;
using Sollenix.Core.Api.Userscripts;
using Sollenix.Core.Driver;
using Sollenix.Core.Filters;
using Sollenix.Core.Userscripts;
using Sollenix.Dns.Api.DnsProxyServer.Callbacks;
using Sollenix.Dns.Api.FilteringLogAction;
using Sollenix.Dns.Provider;
using Sollenix.DnsApi.Api;
using Sollenix.DnsApi.Helpers;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Statistics;
using Sollenix.Global.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Service.Access;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Application;
using Sollenix.Service.Applications;
using Sollenix.Service.Applications.ApplicationsMonitoring;
using Sollenix.Service.Authentication;
using Sollenix.Service.BrowserApi;
using Sollenix.Service.Browsers;
using Sollenix.Service.BrowsingSecurity;
using Sollenix.Service.Certificate;
using Sollenix.Service.Communication;
using Sollenix.Service.Companies;
using Sollenix.Service.Configuration;
using Sollenix.Service.Configuration.Strategies;
using Sollenix.Service.Configuration.Strategies.Implementation;
using Sollenix.Service.Configuration.Strategies.Implementation.Schema1Strategy;
using Sollenix.Service.Configuration.Strategies.Implementation.Schema2Strategy;
using Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy;
using Sollenix.Service.Configuration.Strategies.Implementation.SchemaFileStrategy;
using Sollenix.Service.Configuration.Strategies.Interfaces;
using Sollenix.Service.Core;
using Sollenix.Service.CrashReport;
using Sollenix.Service.Crlite;
using Sollenix.Service.DataServices;
using Sollenix.Service.Database;
using Sollenix.Service.Dns;
using Sollenix.Service.DomainModels;
using Sollenix.Service.ExtensionHost;
using Sollenix.Service.Feedback;
using Sollenix.Service.FilteringLog;
using Sollenix.Service.Filtering;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.FilterListManager.Cache;
using Sollenix.Service.FilterListManager.Migrated;
using Sollenix.Service.Helper;
using Sollenix.Service.Helper.ProtocolV1;
using Sollenix.Service.Jobs;
using Sollenix.Service.License;
using Sollenix.Service.Mappers;
using Sollenix.Service.Mappers.Obsolete;
using Sollenix.Service.Models;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Push;
using Sollenix.Service.Safebrowsing;
using Sollenix.Service.Session;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingConfigurationHelpers;
using Sollenix.Service.Settings.SettingConfigurationHelpers.Impl;
using Sollenix.Service.Settings.SettingsTransfer;
using Sollenix.Service.Settings.SettingsTransfer.Impl;
using Sollenix.Service.Statistic;
using Sollenix.Service.Statistic.Implementations;
using Sollenix.Service.Statistic.StatisticsCollectors.Implementations;
using Sollenix.Service.Telemetry;
using Sollenix.Service.Update;
using Sollenix.Service.Updater;
using Sollenix.Service.Upgrade;
using Sollenix.Service.Upgrade.ObsoleteMigrations;
using Sollenix.Service.Userscripts;
using Sollenix.Service.VpnNotification;
using SolleNix.CrashReporter;
using SolleNix.FilterListManager.Utils;
using SolleNix.Updater;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Jobs;
using SolleNix.Utils.Network;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;
using FilterListManager;
using TinyIoC;
using TinyMessenger;
using SolleNix.Utils.Service;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Threading;
using SolleNix.Utils.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Sollenix.Service.Facade;
using Sollenix.Service.Statistic.StatisticsCollectors;
using Sollenix.Service.Settings.FilterSettingsSync;

using Logger = SolleNix.Utils.Base.Logging.Logger;
using Locations = Sollenix.Commons.Settings.Locations;
using Domains = Sollenix.Commons.Settings.Domains;
using ProtectionState = Sollenix.Commons.Model.Application.ProtectionState;
using IStateful = Sollenix.Commons.Model.GeneralInterfaces.IStateful;
using IUpdateService = SolleNix.Updater.IUpdateService;
using UpdateService = Sollenix.Service.Update.UpdateService;
using IUpgradeService = Sollenix.Service.Upgrade.IUpgradeService;
using UpgradeService = Sollenix.Service.Upgrade.UpgradeService;
using IWindowsManagementService = Sollenix.Service.Helper.IWindowsManagementService;
using ServiceStoppedMessage = Sollenix.Ipc.Events.ServiceStoppedMessage;
using SelfDestructionOfFirstPartyCookiesSettings = Sollenix.Global.Model.Protobuf.SelfDestructionOfFirstPartyCookiesSettings;
using SelfDestructionOfThirdPartyCookiesSettings = Sollenix.Global.Model.Protobuf.SelfDestructionOfThirdPartyCookiesSettings;
using HideRefererSettings = Sollenix.Global.Model.Protobuf.HideRefererSettings;
using HideUserAgentSettings = Sollenix.Global.Model.Protobuf.HideUserAgentSettings;
using MaskIpAddressSettings = Sollenix.Global.Model.Protobuf.MaskIpAddressSettings;
using VersionUtils = SolleNix.Utils.Application.VersionUtils;
using WindowsTools = Sollenix.Commons.Windows.WindowsTools;

namespace Sollenix.Service
{
    /// <summary>
    /// Static, so the container wiring and the reload subscription happen once per process, the
    /// first time any member of this class is touched.
    /// </summary>
    public static class ServerServiceLocator
    {
        /// <summary>
        /// Assigned only in the static constructor, as the error-wrapping decorator around
        /// ApplicationApiServer; StartInternal starts it and Stop disposes it.
        /// </summary>
        private static readonly IApplicationApiServer ApiServer;
        /// <summary>
        /// True only when CheckForAutoUpdate reported a pending update during type initialization;
        /// Start then delays StartInternal.
        /// </summary>
        private static readonly bool NeedToRestart;
        /// <summary>
        /// Delay, in milliseconds, that Start waits before StartInternal when an update is pending:
        /// 60000 ms is one minute.
        /// </summary>
        private const int InitializeBeforeDelayTimeMs = 60000;
        /// <summary>
        /// Field initializers run before the static constructor body, so a constant that Guid.Parse
        /// cannot read would fail type initialization with a TypeInitializationException.
        /// </summary>
        private static readonly Guid ShortcutAppUserModelId = Guid.Parse(ConstantsReleasing.ShortcutAppUserModelId);
        /// <summary>
        /// MD5 hash of the product version joined with the settings schemas string, so it changes
        /// whenever either of them changes; it is handed to ServiceOperationContext as its key.
        /// </summary>
        private static readonly string _context;

        /// <summary>
        /// Runs exactly once, before the first use of any static member, including the IoC and Hub
        /// properties. If it throws, the runtime makes this class unusable for the rest of the
        /// process.
        /// </summary>
        static ServerServiceLocator()
        {
            // The hash input is plain concatenation, so version "1.0" with schemas "2" gives the
            // same input as version "1.0" with schemas "" plus a trailing "2".
            _context = SolleNix.Utils.Base.Utils.EncodingUtils.GetMd5Hash(VersionUtils.ProductVersion + ConstantsReleasing.SettingsSchemas);

            Logger.Info("Initializing application");

            ApplicationUserAgent.Init();
            // The operation context key is set before any service is registered or resolved, so
            // code created later can rely on it.
            ServiceOperationContext.SetKey(_context);
            // The internet-check URL is set on the fast thread pool, so the constructor does not
            // wait for it and it may still be pending while registration goes on.
            FastThreadPool.SubmitTask(() =>
            {
                SolleNix.Utils.Network.InternetUtils.SetInternetCheckUrl(Domains.BackendDomain);
            });

            // Every binding must exist before the first Resolve below, because resolving
            // IUpdateService builds its whole dependency graph from these registrations.
            InitializeBeforeIoC();
            DateTimeUtilsHelper.SetDeviceDateTimeProviderIfNeeded();

            // This is the first real resolve in the process, so it creates the update service
            // singleton and everything it depends on.
            var updateService = IoC.Resolve<IUpdateService>();
            var needUpgrade = updateService.CheckForAutoUpdate();
            if (needUpgrade) //we are going to upgrade
            {
                // Only a true result from CheckForAutoUpdate sets the flag; Start reads it to
                // postpone StartInternal.
                NeedToRestart = true;

                Logger.Info("Service auto update started. Backend service needs to restart after the update.");
                // Flushed right away so the update note reaches the log even if the updater ends
                // the process soon after.
                Logger.Flush();
            }

            var api = new ApplicationApiServer();
            var errorHandlerService = IoC.Resolve<IErrorHandlerService>();
            // Exceptions from the API go through IErrorHandlerService; callers never hold the
            // unwrapped ApplicationApiServer.
            ApiServer = new ApplicationApiServerWithWrappedExceptions(api, errorHandlerService);

            // Reload handler. It stops and uninstalls first, then resets, re-applies the proxy and
            // restarts, so services are never reset while protection is still running on the old
            // settings.
            Hub.Subscribe<ServiceSettingsReloadMessage>(m =>
            {
                // The null-conditional leaves the state null when the service resolves to null; a
                // null state matches neither pattern, so the stop and restart steps are skipped.
                var applicationState = IoC.Resolve<IApplicationService>()?.ApplicationState;
                // Only Disabled or Enabled counts as settled. Any other state skips the stop, the
                // certificate removal and the restart, but the reset and the proxy refresh still
                // run.
                var needStopApp = applicationState is ProtectionState.Disabled or ProtectionState.Enabled;

                Logger.Info("Settings reload is processing. Application state is '{ApplicationState}'", applicationState);

                if (needStopApp)
                {
                    // Errors are logged inside StopApplicationIfNeeded, so a failed stop does not
                    // keep the certificate from being uninstalled or the services from being
                    // reset.
                    StopApplicationIfNeeded();

                    var certificateService = IoC.Resolve<ICertificateService>();
                    certificateService.UninstallCertificate();
                }

                // reset all services
                var stateful = IoC.ResolveAllByInterface<IStateful>();
                // Each instance returned for IStateful is reset in turn; if one Reset throws, the
                // rest of the handler does not run.
                foreach (var statefulInstance in stateful)
                {
                    statefulInstance.Reset();
                }

                // Runs after the reset so the proxy is rebuilt from the network settings as they
                // stand after the reload.
                ReinitializeNetworkProxy();

                if (needStopApp)
                {
                    // Restarts only when the handler stopped the application itself, so a reload
                    // during a transitional state leaves that state alone.
                    StartAppicationIfNeeded();
                }
            });

            Logger.Info("Application initialized");
        }

        /// <summary>
        /// TinyIoCContainer.Current is the process-wide default container; every registration and
        /// resolve in this class goes through it.
        /// </summary>
        public static TinyIoCContainer IoC => TinyIoCContainer.Current;
        /// <summary>
        /// Resolved again on each access, so subscribers and publishers all use whatever messenger
        /// hub the container holds.
        /// </summary>
        public static ITinyMessengerHub Hub => IoC.Resolve<ITinyMessengerHub>();

        /// <summary>
        /// Entry point for the service start. Reading NeedToRestart triggers type initialization
        /// first, so all registrations and the update check are done before the branch is taken.
        /// </summary>
        public static void Start()
        {
            Logger.Info("Starting application.");

            if (NeedToRestart) //wait for a minute for updater to close us
            {
                Logger.Info("Waiting for auto update for {Delay} ms");

                // StartInternal is handed to ThreadingUtils.Delay with a 60000 ms span, which
                // gives a pending update time to replace the running service.
                ThreadingUtils.Delay(() =>
                {
                    StartInternal();
                }, TimeSpan.FromMilliseconds(InitializeBeforeDelayTimeMs));
            }
            else
            {
                StartInternal();
            }
        }

        /// <summary>
        /// Do before IoC initialization.
        /// Set settings for the IoC then.
        /// </summary>
        private static void InitializeBeforeIoC()
        {
            // Records bindings only; apart from the static helper calls noted below, no service is
            // created here, so the order of most Register calls does not matter.
            Logger.Info("Preparing to initialize services.");

            //configure database
            {
                // Registered by its concrete type so the database factories below can resolve it
                // from the container.
                IoC.Register<DatabaseOpenHelper>();

                // Delegate registrations run their lambda on each resolve, so every IDataMapper
                // request asks the MappingController of the resolved DatabaseOpenHelper for a
                // mapper.
                IoC.Register<IDataMapper>((c, p) => c.Resolve<DatabaseOpenHelper>().MappingController.GetMapper<PreferenceEntry<string>>());
                // The lambda resolves ISerializer<string> even though that binding is declared
                // further down; this works because lambdas run only at resolve time, after all
                // registrations.
                IoC.Register<IPreferencesMapper>((c, p) =>
                {
                    var serializer = c.Resolve<ISerializer<string>>();
                    return c.Resolve<DatabaseOpenHelper>().MappingController.GetPreferencesMapper(serializer);
                });

                // Same pattern for byte arrays: a protobuf serializer feeds a byte[] preferences
                // mapper, wrapped in a new ProtobufPreferenceService on each resolve.
                IoC.Register<IProtobufPreferenceService>((c, p) =>
                {
                    var serializer = c.Resolve<ISerializer<byte[]>>();

                    return new ProtobufPreferenceService(c.Resolve<DatabaseOpenHelper>().MappingController.GetPreferencesMapper<byte[]>(serializer));
                });
            }

            // Each native-library provider is bound through a factory that returns a static
            // Instance, so every resolve gets that same object.
            RegisterCoreDllProvider();
            RegisterDnsDllProvider();
            RegisterFilterManagerDllProvider();

            // Strings are serialized with JsonSerializerExt and byte arrays with
            // ProtobufSerializer; the preference factories above depend on both bindings.
            IoC.Register<ISerializer<string>, JsonSerializerExt>();
            IoC.Register<ISerializer<byte[]>, ProtobufSerializer>();

            // Interface bindings in TinyIoC default to one shared instance; AsMultiInstance here
            // and elsewhere means a new object on every resolve.
            IoC.Register<ILocalFilterListManager, LocalFilterListManager>().AsMultiInstance();

            IoC.Register<IPreferencesService, PreferencesService>();

            IoC.Register<IProtocolMigrationManagerService, ProtocolMigrationManagerService>();

            // RegisterMultiple lets all protocol migrations be resolved together as a set; only
            // ProtocolV1Migration is listed.
            IoC.RegisterMultiple<IProtocolMigrationService>(new List<Type>
            {
                typeof(ProtocolV1Migration)
            });

            IoC.Register<IFilterManagerConfigurationService, FilterManagerConfigurationService>();

            //communication service
            IoC.Register<ICommunicationService, CommunicationService>();

            //other backend services
            IoC.Register<IProtectionSettingsService, ProtectionSettingsService>();
            IoC.Register<IManagedUsersService, ManagedUsersService>();
            IoC.Register<IUserscriptSettingsService, UserscriptSettingsService>();
            IoC.Register<IUserscriptService, UserscriptService>();
            IoC.Register<IGmStorage, CoreGmStorage>();
            IoC.Register<IErrorHandlerService, ErrorHandlerService>();
            IoC.Register<IUserScriptStateService, UserScriptStateService>();
            IoC.Register<IUserscriptParserDownloadCallback, UserscriptDownloadCallback>();
            IoC.Register<IFilterlistProcessorCallbacks, FilterlistProcessorCallback>();
            IoC.Register<IMetaFilterlistProcessorCallbacks, MetaFilterlistProcessorCallbacks>();

            //settings upgrade service
            MigrationManager<SettingsConfiguration>.Init(IoC, configuration => configuration.ApplicationVersion);
            // Made an explicit singleton so that everything asking for UpgradeActions shares one
            // instance.
            IoC.Register<UpgradeActions>().AsSingleton();
            IoC.Register<ISettingsConfigurationCreateHelper, SettingsConfigurationCreateHelper>();
            IoC.Register<ISettingsConfigurationSaveHelper, SettingsConfigurationSaveHelper>();
            IoC.Register<ISettingsConfigurationPullHelper, SettingsConfigurationPullHelper>();

            IoC.Register<ISettingsImportService, SettingsImportService>();

            IoC.Register<IRateUsServiceState, RateUsServiceState>();

            IoC.Register<ISettingsExportService, SettingsExportService>();

            IoC.Register<ISettingService, SettingService>();
            IoC.Register<IApplicationStartupService, ApplicationStartupService>();

            IoC.Register<IGenericStrategyService, GenericStrategyService>();
            // The generators, the parsers and the strategies below are each registered as a set,
            // so the factories can resolve all of them and choose among them.
            IoC.RegisterMultiple<ISettingsUrlGenerator>(new List<Type>
            {
                typeof(SettingsUrlSchema2Generator),
                typeof(SettingsUrlSchema1Generator),
                typeof(SettingsUrlSchema4Generator)
            });
            IoC.RegisterMultiple<ISettingsUrlParser>(new List<Type>
            {
                typeof(SettingsUrlSchema2Parser),
                typeof(SettingsUrlSchema1Parser),
                typeof(SettingsUrlSchema4Parser)
            });
            IoC.Register<ISettingsUrlGeneratorFactory, SettingsUrlGeneratorFactory>();
            IoC.Register<ISettingsUrlParserFactory, SettingsUrlParserFactory>();
            IoC.Register<IEntireConfigurationService, EntireConfigurationService>();
            IoC.Register<ISettingsUrlFactory, SettingsUrlFactory>();
            // The file-based strategy sits in the same set as the numbered URL schema strategies.
            IoC.RegisterMultiple<ISettingsUrlStrategy>(new List<Type>
            {
                typeof(SettingsUrlSchemaFileStrategy),
                typeof(SettingsUrlSchema1Strategy),
                typeof(SettingsUrlSchema2Strategy),
                typeof(SettingsUrlSchema4Strategy)
            });

            IoC.Register<IBackendClient, BackendClient>();

            IoC.Register<IFilterManagerStateService, FilterManagerStateService>();
            IoC.Register<IFilterManagerStateNotCachedService, FilterManagerStateNotCachedService>();
            IoC.Register<IFilterManagerService, FilterManagerService>();
            IoC.Register<IFilterManagerNotCachedService, FilterManagerNotCachedService>();

            IoC.Register<ILocalFilterTrackingHelper, LocalFilterTrackingHelper>();

            IoC.Register<IAgentLaunchService, AgentLaunchService>();

            IoC.Register<IApplicationService, ApplicationService>();
            IoC.Register<IAdvancedSettingsService, AdvancedSettingsService>();

            IoC.Register<IWindowsAdvancedSettingsDefaultsService, WindowsAdvancedSettingsDefaultsService>();
            IoC.Register<IWindowsAdvancedSettingsService, WindowsAdvancedSettingsService>();

            IoC.Register<IBrowsingSecurityService, BrowsingSecurityService>();

            //protection settings related
            IoC.Register<IFilterSubscriptionParser, FilterSubscriptionParser>();
            IoC.Register<IStandardFilterSubscriptionStateService, StandardFilterSubscriptionStateService>();
            IoC.Register<IDnsFilterSubscriptionStateService, DnsFilterSubscriptionStateService>();
            // The general subscription interfaces are bound to separate router classes, while the
            // standard and DNS variants keep their own bindings.
            IoC.Register<IFilterSubscriptionStateService, FilterSubscriptionStateServiceRouter>();
            IoC.Register<IStandardFilterSubscriptionService, StandardFilterSubscriptionService>();
            IoC.Register<IDnsFilterSubscriptionService, DnsFilterSubscriptionService>();
            IoC.Register<IFilterSubscriptionService, FilterSubscriptionServiceRouter>();
            IoC.Register<IFilterLanguageGroupsService, FilterLanguageGroupsService>();

            // other user settings
            IoC.Register<INetworkConfigurationService, NetworkConfigurationService>();
            IoC.Register<IGeneralSettingsService, GeneralSettingsService>();
            IoC.Register<IAppManagementSettingsService, AppManagementSettingsService>();

            // domains related
            IoC.Register<IDomainsListService, DomainsListService>();
            IoC.Register<IComplementDomainService, ComplementDomainService>();

            // report site service
            IoC.Register<IReportUrlService, ReportUrlService>();
            // An explicit singleton; InitializeApplication resolves it once so that its observer
            // starts listening.
            IoC.Register<ISendWebsiteReportMessageHandler, SendWebsiteReportMessageHandler>().AsSingleton();

            //driver
            IoC.Register<IExtendedDriverInstaller, SolleNixDriverInstaller>();
            // Two unrelated IDriverApi interfaces exist in different namespaces, so both bindings
            // use fully qualified names to stay apart.
            IoC.Register<Sollenix.Core.Driver.IDriverApi, Sollenix.Core.Driver.DriverApi>();
            IoC.Register<INfRulesApi, NfRulesApi>();
            IoC.Register<IDriverManagementService, DriverManagementService>();
            IoC.Register<Sollenix.CoreApi.Driver.IDriverApi, Sollenix.CoreApi.Driver.DriverApi>();

            // core and dns
            // core
            IoC.Register<ICoreApi, Sollenix.CoreApi.Api.CoreApi>();
            // Unlike the Register calls, this static helper runs right away, while bindings are
            // still being declared, and is not deferred to resolve time.
            CoreEqualsHelper.RegisterEqualityComparers();
            IoC.Register<ICoreApiConfigurationService, CoreApiConfigurationService>();
            IoC.Register<IDevCrashService, DevCrashService>();
            IoC.Register<ISafebrowsingRequestCallback, SafebrowsingRequestCallback>();
            IoC.Register<ISafebrowsingService, SafebrowsingService>();
            IoC.Register<ICRLiteHttpRequestCallback, CrliteHttpRequestCallback>();

            //dns
            IoC.Register<IDnsApi, Sollenix.DnsApi.Api.DnsApi>();
            // The DNS counterpart of the core comparer registration, also run at this point.
            DnsEqualsHelper.RegisterEqualityComparers();
            IoC.Register<ISystemDnsService, SystemDnsService>();
            IoC.Register<ITestDnsServerService, TestDnsServerService>();
            IoC.Register<IDnsApiConfigurationService, DnsApiConfigurationService>();
            // Multi-instance, so each component that asks for DNS proxy callbacks gets its own
            // handler.
            IoC.Register<IDnsProxyServerCallbackConfiguration, DnsProxyServerCallbackHandler>().AsMultiInstance();

            IoC.Register<IDnsSettingsService, DnsSettingsService>();

            IoC.Register<IUserscriptParser, Sollenix.Core.Userscripts.UserscriptParser>();

            // Bound to an existing object, so every resolve returns DnsApiUtils.Instance itself.
            IoC.Register<IDnsApiUtils>(DnsApiUtils.Instance);

            IoC.Register<IRegistrySnapshotService, RegistrySnapshotService>();
            IoC.Register<IRegistrySnapshotStoreService, RegistrySnapshotStoreService>();

            IoC.Register<INetworkFilteringService, NetworkFilteringService>();

            IoC.Register<ICrliteService, CrliteService>();

            IoC.Register<IWizardSettingsService, WizardSettingsService>();

            IoC.Register<IAuthenticationService, AuthenticationService>();

            // One cache binding per key and value pairing used by the filter manager, each a
            // separate generic FilterManagerCache type.
            IoC.Register<IFilterManagerCache<Tuple<int, FilterSubscriptionType>, FilterSubscriptionRules>, FilterManagerCache<Tuple<int, FilterSubscriptionType>, FilterSubscriptionRules>>();
            IoC.Register<IFilterManagerCache<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>>, FilterManagerCache<FilterSubscriptionType, List<FilterSubscriptionRulesRaw>>>();
            IoC.Register<IFilterManagerCache<string, List<FilterSubscription>>, FilterManagerCache<string, List<FilterSubscription>>>();
            IoC.Register<IFilterManagerCache<global::FilterListManager.FilterListType, List<FilterSubscription>>, FilterManagerCache<global::FilterListManager.FilterListType, List<FilterSubscription>>>();

            IoC.Register<ICertificateService, CertificateService>();

            IoC.Register<IUserscriptParserService, UserscriptParserService>();

            IoC.Register<ILicenseService, LicenseService>();

            IoC.Register<ITelemetryStateService, TelemetryStateService>();
            IoC.Register<ITelemetryService, TelemetryService>();

            IoC.Register<IProgramConfigurationService, ServiceCrashReportConfiguration>();
            IoC.Register<ICrashReportService, CrashReportService>();

            // Kept before RegisterProtoDatabaseOnDevelopment, which reads
            // DeveloperConfigUtils.Config to decide whether to register anything.
            DeveloperConfigUtils.Register(IoC);
            RegisterProtoDatabaseOnDevelopment();

            IoC.Register<IUpdateConfigurationService, UpdateConfigurationService>();
            // Pinned as a singleton so the update services share one configuration object.
            IoC.Register<UpdateConfiguration, ServiceUpdateConfiguration>().AsSingleton();
            IoC.Register<IUpdateService, UpdateService>();

            IoC.Register<IApplicationsListsCacheService, ApplicationsListsCacheService>();
            IoC.Register<IApplicationsListsService, ApplicationsListsService>();
            IoC.Register<IApplicationsFilteringStatusService, ApplicationsFilteringStatusService>();
            IoC.Register<IApplicationsFilteringProblemStatusService, ApplicationsFilteringProblemStatusService>();
            IoC.Register<IApplicationsManagementService, ApplicationsManagementService>();

            IoC.Register<IWindowsManagementService, WindowsManagementService>();
            IoC.Register<IApplicationMetaService, ApplicationMetaService>();

            IoC.Register<ILanguageFilterDetectorService, LanguageFilterDetectorService>();

            IoC.Register<IUpgradeService, UpgradeService>();

            IoC.Register<IPushNotificationService, PushNotificationService>();

            // The core and DNS filtering-log rule generators share a short name, so both use full
            // names; both are multi-instance.
            IoC
                .Register<Sollenix.Core.Api.FilteringLogAction.IFilteringLogRuleGenerator, Sollenix.Core.Api.FilteringLogAction.FilteringLogRuleGenerator>()
                .AsMultiInstance();

            IoC
                .Register<Sollenix.Dns.Api.FilteringLogAction.IFilteringLogRuleGenerator, Sollenix.Dns.Api.FilteringLogAction.FilteringLogRuleGenerator>()
                .AsMultiInstance();

            IoC.Register<IFilterProcessor, FilterProcessor>().AsMultiInstance();

            // Both rule-generation facades resolve together as a set, with a new instance of each
            // per resolve.
            IoC.RegisterMultiple<IRuleGenerationFacade>(new List<Type>
            {
                typeof(RuleGenerationFacade),
                typeof(DnsRuleGenerationFacade)
            }).AsMultiInstance();

            IoC.Register<IOriginalTlsInfoDataCache, OriginalTlsInfoDataCache>();

            IoC.Register<ILogRecordConstructor, LogRecordConstructor>();

            IoC.Register<IFilteringLogService, FilteringLogService>();

            IoC.Register<StatisticsDatabaseOpenHelper>();
            IoC.Register<IStatisticsPreferencesService, StatisticsPreferencesService>();
            IoC.Register<IStatisticsSettingsService, StatisticsSettingsService>();
            IoC.Register<IMultiApplicationService, MultiApplicationService>();
            IoC.Register<IStatisticsService, StatisticsService>();

            IoC.Register<ICollectedStatisticsRuntimeBuffer, CollectedStatisticsRuntimeBuffer>();
            IoC.Register<IAdblockStatisticsCollectorService, AdblockStatisticsCollectorService>();

            IoC.Register<IDnsStatisticsCollectorService, DnsStatisticsCollectorService>();

            // File watchers and path monitors are multi-instance, so each consumer gets its own
            // watcher.
            IoC.Register<IFileWatcher, PollingFileWatcher>().AsMultiInstance();
            IoC.Register<IPathMonitor, PathMonitor>().AsMultiInstance();
            IoC.Register<IApplicationsStateService, ApplicationsStateService>();

            IoC.Register<IParentProcessesPathsService<int, int>, ParentProcessesPathsService>();
            IoC.Register<IProcessPathService, ProcessPathService>();

            IoC.Register<ITrackersService, TrackersService>();
            IoC.Register<ICompaniesService, CompaniesService>();
            IoC.Register<ICompanyLocalizationService, CompanyLocalizationService>();

            IoC.Register<IApplicationFactory, ApplicationFactory>();

            // A delegate factory, so each resolve constructs a new JobManager around an
            // internet-availability check with fresh, not cached, results.
            IoC.Register<JobManager>((c, p) =>
            {
                return
                    new JobManager(
                        () => Sollenix.Commons.Network.InternetUtils.FullCheckInternetAvailability(false), true, 5000);
            });
            IoC.Register<IJobService, JobService>();

            IoC.Register<IBrowserApi, BrowserApi.BrowserApi>();

            IoC.Register<IExtensionHostService, ExtensionHostService>();
            IoC.Register<IBrowserService, BrowserService>();

            IoC.Register<IAccessService, AccessService>();

            IoC.Register<IWindowsTrackingBlockingService, WindowsTrackingBlockingService>();
            IoC.Register<IAnnoyancesSettingsService, AnnoyancesSettingsService>();

            // The mapper, migration and settings-sync bindings are declared together here; the
            // sync services are only created later, in RegisterSettingsSyncSubscriptions.
            RegisterMapper();

            RegisterMigrations();

            RegisterSettingsSync();

            IoC.Register<IWorkSessionService, WorkSessionService>();

            IoC.Register<IRateUsService, RateUsService>();

            IoC.Register<IUriSchemeRegistrationService, UriSchemeRegistrationService>();

            IoC.Register<IVpnNotificationService, VpnNotificationService>();

            Logger.Info("Services are initialized.");
        }

        private static void RegisterUriHandlers()
        {
            // Called at the end of InitializeApplication, after the core and the other services
            // have been created.
            var uriSchemeService = IoC.Resolve<IUriSchemeRegistrationService>();
            uriSchemeService.EnsureUriSchemesRegistered();
        }

        private static void RegisterProtoDatabaseOnDevelopment()
        {
            // The flag is read only when Config is an InstanceDeveloperConfigUtils; any other
            // type, or null, counts as false and nothing is registered.
            var isProtoEnabledOnDev = 
                (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils)?.UseProtoSettingsFlow
                ?? false;

            if (!isProtoEnabledOnDev)
                return;

            // The proto database helper is a singleton, so every proto preference service opens
            // the same helper.
            IoC.Register<ProtoDatabaseOpenHelper>().AsSingleton();

            // The delegate registration below runs on each resolve; wrapping the construction in a
            // Lazy means only one ProtoStatisticsSettingsService is ever built, on the first
            // resolve.
            var lazyProtoStatisticsSettingsService =
                new Lazy<IProtoStatisticsSettingsService>(() =>
                {
                    var serializer = IoC.Resolve<ISerializer<byte[]>>();
                    var preferencesService = new ProtobufPreferenceService(IoC.Resolve<ProtoDatabaseOpenHelper>().MappingController.GetPreferencesMapper<byte[]>(serializer));

                    return new ProtoStatisticsSettingsService(preferencesService);
                });

            // The lambda ignores its container and parameter arguments and returns the shared lazy
            // value.
            IoC.Register<IProtoStatisticsSettingsService>((_, _) => lazyProtoStatisticsSettingsService.Value);
        }

        /// <summary>
        /// Binds the settings-to-protobuf mappers. Where the fields line up, the generic AutoMapper
        /// is used; the other pairs have their own mapper classes.
        /// </summary>
        private static void RegisterMapper()
        {
            IoC.Register<IMapper<InstalledApplication, Global.Model.Protobuf.Application>, InstalledApplicationToApplicationMapper>();
            IoC.Register<IMapper<ProtectionSettings, TrackingProtectionSettingsPreset>, ProtectionSettingsToCustomTrackingProtectionSettingsMapper>();
            IoC.Register<IMapper<StealthModeSettings, SelfDestructionOfFirstPartyCookiesSettings>, StealthModeToSelfDestructionOfFirstPartyCookiesSettingsMapper>();
            IoC.Register<IMapper<StealthModeSettings, SelfDestructionOfThirdPartyCookiesSettings>, AutoMapper<StealthModeSettings, SelfDestructionOfThirdPartyCookiesSettings>>();
            IoC.Register<IMapper<StealthModeSettings, HideRefererSettings>, AutoMapper<StealthModeSettings, HideRefererSettings>>();
            IoC.Register<IMapper<StealthModeSettings, HideUserAgentSettings>, AutoMapper<StealthModeSettings, HideUserAgentSettings>>();
            IoC.Register<IMapper<StealthModeSettings, MaskIpAddressSettings>, AutoMapper<StealthModeSettings, MaskIpAddressSettings>>();

            IoC.Register<IMapper<StealthModeSettings, TrackingProtectionSettingsPreset>, StealthModeToTrackingProtectionSettingsMapper>();
        }

        /// <summary>
        /// Binds mappers from the older settings models to the current ones, mostly with dedicated
        /// classes, using AutoMapper through RegisterMapperFor for the wizard and statistics
        /// settings.
        /// </summary>
        private static void RegisterObsoleteMapper()
        {
            IoC.Register<IMapper<DnsServerExt, DnsServer>, DnsServerExtToDnsServerMapper>();
            IoC.Register<IMapper<Global.Model.Settings.ProxySettings, Models.ProxySettings>, ProxySettingsMapper>();
            IoC.Register<IMapper<Global.Model.Settings.ParentalControlSettings, Models.ParentalControlSettings>, ParentalControlSettingsMapper>();

            IoC.Register<IMapper<GeneralSettings, ApplicationSettings>, GeneralSettingsToApplicationSettingsMapper>();

            IoC.Register<IMapper<ProtectionSettings, AdblockingSettings>, ProtectionSettingsToAdblockingSettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, BrowsingSecuritySettings>, ProtectionSettingsToBrowsingSecuritySettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, ExtensionsSettings>, ProtectionSettingsToExtensionsSettingsMapper>();
            IoC.Register<IMapper<AnnoyancesSettings, AnnoyancesBlockingSettings>, AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, Models.ParentalControlSettings>, ProtectionSettingsToParentalControlSettingsMapper>();

            IoC.Register<IMapper<Global.Model.Settings.NetworkSettings, Models.NetworkSettings>, NetworkSettingsToNetworkSettingsMapper>();

            IoC.Register<IMapper<DnsSettings, DnsProtectionSettings>, DnsSettingsToDnsProtectionSettingsMapper>();

            IoC.Register<IMapper<Global.Model.Settings.TelemetrySettings, Models.TelemetrySettings>, TelemetrySettingsMapper>();

            // RegisterMapperFor needs both types to have parameterless constructors, as its
            // constraints require.
            RegisterMapperFor<Global.Model.Settings.WizardSettings, Models.WizardSettings>();
            RegisterMapperFor<Global.Model.Statistics.StatisticsSettings, Models.StatisticsSettings>();
        }

        /// <summary>
        /// Binds each older-to-newer settings migration under its typed IMigrateFrom interface and
        /// then lists the same classes again under the non-generic IMigrateFrom, so they can also
        /// be resolved together as a set.
        /// </summary>
        private static void RegisterObsoleteMigrate()
        {
            IoC.Register<IMigrateFrom<GeneralSettings, ApplicationSettings>, MigrateFromGeneralSettings>();
            IoC.Register<IMigrateFrom<AnnoyancesSettings, AnnoyancesBlockingSettings>, MigrateFromAnnoyancesSettings>();
            IoC.Register<IMigrateFrom<DnsSettings, DnsProtectionSettings>, MigrateFromDnsSettings>();
            IoC.Register<IMigrateFrom<Global.Model.Settings.NetworkSettings, Models.NetworkSettings>, MigrateFromNetworkSettings>();
            IoC.Register<IMigrateFrom<ProtectionSettings, AdblockingSettings>, MigrateFromProtectionSettingsToAdblocking>();
            IoC.Register<IMigrateFrom<ProtectionSettings, BrowsingSecuritySettings>, MigrateFromProtectionSettingsToBrowsingSecurity>();
            IoC.Register<IMigrateFrom<ProtectionSettings, ExtensionsSettings>, MigrateFromProtectionSettingsToExtensions>();
            IoC.Register<IMigrateFrom<ProtectionSettings, Models.ParentalControlSettings>, MigrateFromProtectionSettingsToParentalControl>();
            IoC.Register<IMigrateFrom<Global.Model.Statistics.StatisticsSettings, Models.StatisticsSettings>, MigrateFromStatisticsSettings>();
            IoC.Register<IMigrateFrom<Global.Model.Settings.TelemetrySettings, Models.TelemetrySettings>, MigrateFromTelemetrySettings>();
            IoC.Register<IMigrateFrom<Global.Model.Settings.WizardSettings, Models.WizardSettings>, MigrateFromWizardSettings>();

            IoC.RegisterMultiple<IMigrateFrom>(new List<Type>()
            {
                typeof(MigrateFromGeneralSettings),
                typeof(MigrateFromAnnoyancesSettings),
                typeof(MigrateFromDnsSettings),
                typeof(MigrateFromNetworkSettings),
                typeof(MigrateFromProtectionSettingsToAdblocking),
                typeof(MigrateFromProtectionSettingsToBrowsingSecurity),
                typeof(MigrateFromProtectionSettingsToExtensions),
                typeof(MigrateFromProtectionSettingsToParentalControl),
                typeof(MigrateFromStatisticsSettings),
                typeof(MigrateFromTelemetrySettings),
                typeof(MigrateFromWizardSettings)
            });
        }

        /// <summary>
        /// A helper that binds AutoMapper for a pair of types; the new() constraints mirror those
        /// that AutoMapper needs.
        /// </summary>
        private static void RegisterMapperFor<TFrom, TTo>()
            where TFrom : new()
            where TTo : new()
        {
            IoC.Register<IMapper<TFrom, TTo>, AutoMapper<TFrom, TTo>>();
        }

        /// <summary>
        /// Discovers settings migrations by reflection instead of listing them, so any new class
        /// that implements the interface is picked up without editing this method.
        /// </summary>
        private static void RegisterMigrations()
        {
            var targetType = typeof(IMigration<SettingsConfiguration>);

            // Only concrete, non-abstract classes in this assembly that implement
            // IMigration<SettingsConfiguration> qualify; no sorting is done here. If none match,
            // an empty set is registered.
            var types =
                Assembly.GetExecutingAssembly().GetTypes()
                    .Where(type => !type.IsAbstract && type.IsClass && targetType.IsAssignableFrom(type));

            // Multi-instance, so each time the migrations are resolved, fresh migration objects
            // are returned.
            IoC.RegisterMultiple(targetType, types.ToArray()).AsMultiInstance();
        }

        /// <summary>
        /// Gives the safebrowsing and CRLite services their HTTP callbacks; StartInternal calls it
        /// before the background initialization and before InitializeCrlite, which rely on these
        /// services.
        /// </summary>
        private static void RegisterPortableRegister()
        {
            IoC.Resolve<ISafebrowsingService>().InitMaintainer(IoC.Resolve<ISafebrowsingRequestCallback>());
            IoC.Resolve<ICrliteService>().InitMaintainer(IoC.Resolve<ICRLiteHttpRequestCallback>());
        }

        /// <summary>
        /// Runs on the fast thread pool from StartInternal. Most of the bare Resolve calls exist
        /// only to create those singletons now, so their constructors can start work and subscribe
        /// to events instead of waiting until first use.
        /// </summary>
        private static void InitializeApplication()
        {
            var coreConfiguration = GetCoreConfiguration();
            // The core is initialized first, with settings built by GetCoreConfiguration, before
            // any other service that may use it is created.
            IoC.Resolve<ICoreApi>().InitCore(coreConfiguration);

            //protect this directory from any users, while core inits
            AccessControlUtils.ProtectDirectoryWithContent(Locations.CoreDirectory, false);

            IoC.Resolve<ILanguageFilterDetectorService>();

            IoC.Resolve<ICrashReportService>();

            IoC.Resolve<IDnsApi>();

            IoC.Resolve<IWindowsManagementService>();

            IoC.Resolve<IBrowsingSecurityService>();

            IoC.Resolve<IExtensionHostService>();

            IoC.Resolve<IWindowsTrackingBlockingService>();

            // Besides creating the update service, this starts its periodic update checks.
            IoC.Resolve<IUpdateService>().StartUpdateCheckLoop();

            IoC.Resolve<IApplicationsStateService>().StartMonitoring();

            // Starts the collector and then sets up the event subscription.
            IoC.Resolve<IAdblockStatisticsCollectorService>();
            IoC.Resolve<IDnsStatisticsCollectorService>();

            // Created here only so that it exists; no method is called on it.
            IoC.Resolve<IVpnNotificationService>();

            // subscribe to sync changes in settings that use filters
            RegisterSettingsSyncSubscriptions();

            // Initialize observer to monitor and listen for requests for web report
            IoC.Resolve<ISendWebsiteReportMessageHandler>();

            // Makes sure the URI schemes are registered before the language groups are loaded,
            // which is the last step.
            RegisterUriHandlers();

            // load language groups
            LoadFilterLanguageGroups();
        }

        /// <summary>
        /// Started from StartInternal on the calling thread, after the safebrowsing and CRLite
        /// callbacks were set in RegisterPortableRegister.
        /// </summary>
        private static void InitializeCrlite()
        {
            IoC.Resolve<INetworkFilteringService>().PerformCrliteUpdate();
        }

        /// <summary>
        /// The language groups are read only for their side effect of loading them; a failure is
        /// logged as verbose and swallowed so the rest of startup is not stopped.
        /// </summary>
        private static void LoadFilterLanguageGroups()
        {
            try
            {
                // The discard shows that only the property read matters, not the value it returns.
                _ = IoC.Resolve<IFilterLanguageGroupsService>().FiltersLanguageGroups;
            }
            catch (Exception ex)
            {
                Logger.Verbose("Error on initializing filters groups", ex);
            }
        }

        /// <summary>
        /// Declares the settings-sync bindings; none are created until
        /// RegisterSettingsSyncSubscriptions resolves them.
        /// </summary>
        private static void RegisterSettingsSync()
        {
            IoC.Register<IToggleGroupMappingService, ToggleGroupMappingService>();
            IoC.Register<IAnnoyancesSyncService, AnnoyancesSyncService>();
            IoC.Register<IAdblockingSyncService, AdblockingSyncService>();
            IoC.Register<ITrackingProtectionSyncService, TrackingProtectionSyncService>();
            IoC.Register<IRegionalFiltersSyncService, RegionalFiltersSyncService>();
        }

        /// <summary>
        /// Resolves four of the sync services so that each one exists and holds its subscriptions;
        /// IToggleGroupMappingService is not resolved directly here.
        /// </summary>
        private static void RegisterSettingsSyncSubscriptions()
        {
            IoC.Resolve<IAnnoyancesSyncService>();
            IoC.Resolve<IAdblockingSyncService>();
            IoC.Resolve<ITrackingProtectionSyncService>();
            IoC.Resolve<IRegionalFiltersSyncService>();
        }

        /// <summary>
        /// The local function matches TinyIoC's factory delegate signature; its return type is the
        /// registration type, and each resolve returns the static provider instance.
        /// </summary>
        private static void RegisterCoreDllProvider()
        {
            // The nullable return type lets the static Instance be null; in that case the
            // container gets null from the factory.
            static CoreLibsDllProvider? Factory(TinyIoCContainer c, NamedParameterOverloads p) => CoreLibsDllProvider.Instance;

            IoC.Register(Factory);
        }

        private static void RegisterDnsDllProvider()
        {
            static DnsLibsDllProvider? Factory(TinyIoCContainer c, NamedParameterOverloads p) => DnsLibsDllProvider.Instance;

            IoC.Register(Factory);
        }

        private static void RegisterFilterManagerDllProvider()
        {
            static FilterManagerDllProvider? Factory(TinyIoCContainer c, NamedParameterOverloads p) => FilterManagerDllProvider.Instance;

            IoC.Register(Factory);
        }

        /// <summary>
        /// Filtering flags come from the core's default filtering settings, not from stored user
        /// settings, so only CRLite and Safebrowsing v2 defaults reach InitCore.
        /// </summary>
        private static CoreConfiguration GetCoreConfiguration()
        {
            //apply filter-related settings to core configuration
            var defaultFilteringSettings = CoreApiUtils.Instance.GetDefaultFilteringSettings();

            // Directory, name, version and update channel come from fixed application locations
            // and metadata.
            var coreConfig = new CoreConfiguration
            {
                CorelibsDirectory = Locations.CoreDirectory,
                AppName = ApplicationUtils.ProductName,
                AppUpdateChannel = CoreApiUtils.Instance.GetCoreUpdateChannel(),
                AppVersion = ApplicationUtils.ProductVersion,

                CrliteEnabled = defaultFilteringSettings.EnableCrlite,
                SafebrowsingV2Enabled = defaultFilteringSettings.EnableSafeBrowsingV2
            };
            return coreConfig;
        }

        /// <summary>
        /// Application start
        /// </summary>
        private static void StartInternal()
        {
            // The service startup itself. Work submitted to the thread pool runs alongside the
            // steps below, so the API server may be accepting calls before InitializeApplication
            // has finished.
            Logger.Info("Backend service StartInternal method.");

            // The shortcut's app user model id is written only when the check reports a mismatch,
            // so an already correct shortcut is left untouched.
            if (!WindowsShortcutHelper.CheckShortcutProperties("ShortcutAppId", Locations.ShortcutPath, ShortcutAppUserModelId))
            {
                WindowsShortcutHelper.SetShortcutProperties("ShortcutAppId", Locations.ShortcutPath, ShortcutAppUserModelId);
            }

            // Runs synchronously, before the background task and before InitializeCrlite, both of
            // which use the services it sets up.
            RegisterPortableRegister();

            // Driver monitoring, network-change tracking, core and service creation, job
            // scheduling and proxy setup all run on this thread-pool task, in that order.
            FastThreadPool.SubmitTask(() =>
            {
                IoC.Resolve<IDriverManagementService>().StartDriverInstalledMonitor();

                Sollenix.Commons.Network.InternetUtils.StartCheckingNetworkChanges();

                // Jobs are scheduled only after InitializeApplication returns, so scheduled jobs
                // find the core and services already created.
                InitializeApplication();

                IoC.Resolve<IJobService>().ScheduleJobs();

                // The proxy is applied last, after the services whose settings it reads have been
                // created.
                ReinitializeNetworkProxy();
            });

            // Runs on the calling thread while the background task is still in progress; it either
            // schedules the agent or starts a settings upgrade.
            LaunchAgentAndSchedule();

            Logger.Info("Starting backend application service.");
            // The server listens on Constants.SERVICE_ENDPOINT; the named-pipe permissions are
            // adjusted right after it starts.
            ApiServer.Start(Constants.SERVICE_ENDPOINT);
            Logger.Info("Backend application service started.");
            // Called after Start, so the pipe path is expected to exist by the time its access is
            // changed.
            ServiceSecurityUtils.MakeServiceAccessible(Locations.NpipeLocalPath);

            WorkaroundUtils.ScheduleWorkingSetResize();

            WorkaroundUtils.ApplySystemWorkaroundsAsync();

            WorkaroundUtils.SetSecurityProtocol();

            // Automatic start of protection is requested here, whether or not the background
            // initialization has finished by then.
            IoC.Resolve<IApplicationService>().StartAutomaticallyIfNeeded();

            // Called after RegisterPortableRegister, so the CRLite service already has its request
            // callback.
            InitializeCrlite();

            DeleteUnusedDriverFileIfNeeded();

            // Returns at once; the network update command runs on the thread pool.
            UpdateNetwork();
        }

        /// <summary>
        /// Chooses between the normal start and a settings upgrade. On a normal start it sets
        /// startup parameters and schedules the agent; when an upgrade is needed it calls DoUpgrade
        /// instead and does neither here.
        /// </summary>
        private static void LaunchAgentAndSchedule()
        {
            var agentLaunchService = IoC.Resolve<IAgentLaunchService>();

            // Runs before the version check on both paths, so cleanup after a reboot that came
            // before an update is never skipped.
            agentLaunchService.DetectAndCleanupRebootBeforeUpdate();

            // Example: saved version "1.2.0" against file version "1.2.1" gives a non-zero
            // comparison, so the upgrade path is taken.
            var needUpgrade = CheckForSettingsSchemaUpgrade();

            if (!needUpgrade)
            {
                Logger.Verbose("No needs to launch the Agent.");
                SetApplicationStartupParameters();

                agentLaunchService.ScheduleAgentRun();

                return;
            }

            var upgradeService = IoC.Resolve<IUpgradeService>();
            upgradeService.DoUpgrade();
        }

        /// <summary>
        /// Hands the work to IApplicationStartupService; it is called only on the path where no
        /// upgrade is needed.
        /// </summary>
        private static void SetApplicationStartupParameters()
        {
            var startupService = IoC.Resolve<IApplicationStartupService>();

            startupService.SetApplicationStartupParameters();
        }

        /// <summary>
        /// Runs the tools executable with the "update-network" command on the fast thread pool and
        /// only logs its output; nothing else reads the result.
        /// </summary>
        private static void UpdateNetwork()
        {
            FastThreadPool.SubmitTask(() =>
            {
                var output = WindowsTools.ExecuteCommandAnyCpu(ToolsConstants.TOOLS_EXECUTABLE_PATH, "update-network", true, 300000, true, false, null);

                Logger.Info("Network update result: '{Output}'", output);
            });
        }

        /// <summary>
        /// Resolves the driver installer and lets it decide whether an unused driver file should be
        /// deleted; it is the second-to-last step of StartInternal.
        /// </summary>
        private static void DeleteUnusedDriverFileIfNeeded()
        {
            var driverInstaller = IoC.Resolve<IExtendedDriverInstaller>();
            driverInstaller.DeleteUnusedDriverFileIfNeeded();
        }

        /// <summary>
        /// Decides whether the stored settings need an upgrade by comparing the stored application
        /// version with the file version of the running product.
        /// </summary>
        private static bool CheckForSettingsSchemaUpgrade()
        {
            Logger.Info("Checking if the settings schema upgrade is needed.");

            var preferencesService = IoC.Resolve<IPreferencesService>();
            Logger.Verbose("Resolved.");

            // An empty or missing stored version means no version was ever saved, for example on a
            // first run.
            var savedVersion = preferencesService.GetApplicationVersion();
            var versionCompareResult = VersionUtils.CompareVersions(savedVersion, ApplicationUtils.GetProductVersionFromFileMeta());
            // Any difference counts, so a downgrade (comparison below 0) triggers an upgrade just
            // like a newer build (above 0); only an exact match (0) with a non-empty saved version
            // skips it.
            var needUpgrade = string.IsNullOrEmpty(savedVersion) || versionCompareResult != 0;

            Logger.Info("Settings Schema Upgrade needed='{NeedSchemaUpgrade}', savedVersion='{SavedVersion}', versionCompareResult='{VersionCompareResult}'",
                needUpgrade, savedVersion, versionCompareResult);

            return needUpgrade;
        }

        /// <summary>
        /// Called from the background startup task and from the settings reload handler, so it must
        /// be safe to run more than once; each call re-reads the current network settings.
        /// </summary>
        private static void ReinitializeNetworkProxy()
        {
            var networkConfigurationService = IoC.Resolve<INetworkConfigurationService>();
            var filterManagerStateService = IoC.Resolve<IFilterManagerStateService>();

            // A single helper call yields the web proxy plus, through out parameters, the proxy
            // mode and host that the filter-list manager uses.
            var webProxy = Helper.ProxyConfigurationHelper.GetWebProxy(networkConfigurationService.NetworkSettings,
                out var filterListsProxyMode, out var host);

            // The filter manager gets its proxy mode and host before the global proxy is set, and
            // it keeps them even if the global proxy is cleared below.
            filterManagerStateService.SetProxyMode(filterListsProxyMode, host);
            GlobalProxy.Proxy = webProxy;

            // The global proxy stays in place only when the backend availability check passes
            // after the proxy has been set.
            if (Helper.ProxyConfigurationHelper.CheckIsSollenixBackendAvailable())
            {
                return;
            }

            // When the check fails, GlobalProxy.Proxy is set back to null.
            GlobalProxy.Proxy = null;
        }

        /// <summary>
        /// Shutdown. The stop message is published first, while the communication service and its
        /// container are still alive; then the API server, the filtering service, the network
        /// checks and the driver monitor are released, and the container goes last.
        /// </summary>
        public static void Stop()
        {
            Logger.Info("Stop backend application.");

            // Resolving here creates the communication service if nothing created it earlier.
            IoC.Resolve<ICommunicationService>()
                .Publish(new ServiceStoppedMessage());

            ((IDisposable)ApiServer).Dispose();
            ((IDisposable)IoC.Resolve<INetworkFilteringService>()).Dispose();
            // Network-change checking and the driver monitor are stopped before IoC.Dispose, so
            // the monitor service is still available when its stop method is called.
            Sollenix.Commons.Network.InternetUtils.StopCheckingNetworkChanges();
            IoC.Resolve<IDriverManagementService>().StopDriverInstalledMonitor();

            // Later access to IoC or Hub after this point works against a disposed container.
            IoC.Dispose();

            Logger.Flush();
            Logger.Info("Backend application stopped.");
        }

        /// <summary>
        /// Used only by the settings reload handler; any startup exception is logged and not
        /// rethrown, so the handler ends normally.
        /// </summary>
        private static void StartAppicationIfNeeded()
        {
            try
            {
                // Start is called on the application service without checking its state; the
                // reload handler calls this only after it has stopped that same service.
                IoC.Resolve<IApplicationService>().Start();
            }
            catch (Exception ex)
            {
                Logger.Error("Can't restart application service in 'StartAppicationIfNeeded', error: '{Error}'.", ex);
            }
        }

        /// <summary>
        /// The stopping half of the reload sequence; errors are logged so that certificate removal
        /// and the service resets still run.
        /// </summary>
        private static void StopApplicationIfNeeded()
        {
            try
            {
                // Stop is always called with true here.
                IoC.Resolve<IApplicationService>().Stop(true);
            }
            catch (Exception e)
            {
                Logger.Error("Can't stop application service in 'StopApplicationIfNeeded', error: '{Error}'.", e);
            }
        }
    }
}
