/*
 * Sets up the UI client's TinyIoC registrations and handles connecting to the service process that
 * ClientWindowsService starts and stops. Startup code calls the Register methods to bind four
 * groups: Sciter-facing services and callback services, mappers between the service, UI and Sciter
 * model types, bidirectional enum pairs, and client services. RegisterServices does more than
 * bind. It builds the IPC API client from the messenger Hub and the session key, runs
 * RegisterMappers and RegisterMediatorTypes, and then resolves a few services right away. Connect
 * needs RegisterServices to have run first, because it resolves that API client and publishes
 * progress, success or error messages on the Hub. Through StartServiceIfNeeded it may wait out,
 * stop or start the service process under a static lock, and then it waits on a singleton mutex.
 * The shared state is the TinyIoC current container, the cached Hub and the lock object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolleNix.CrashReporter;
using SolleNix.Sciter;
using SolleNix.Updater;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Network;
using SolleNix.Utils.Threading;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Utils.ApplicationMeta;
using Sollenix.Global.Model.Protobuf;
using UserAuthState = Sollenix.Service.Models.UserAuthState;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Statistics;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Ipc.Client;
using Sollenix.Service.Models.Model.Application;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI.CrashSettings;
using Sollenix.UI.Events;
using Sollenix.UI.Mappers.ServiceMapping;
using Sollenix.UI.Model;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using Sollenix.UI.Update;
using TinyIoC;
using TinyMessenger;
using ServiceModels = Sollenix.Service.Models;
using Types = SolleNix.Sciter.Types;
using IClientAnnoyancesConsentDialogService = Sollenix.UI.Service.IClientAnnoyancesConsentDialogService;
using IClientBrowserAssistantService = Sollenix.UI.Service.IClientBrowserAssistantService;
using IClientBrowserService = Sollenix.UI.Service.IClientBrowserService;
using IClientCustomProtocolCommandService = Sollenix.UI.Service.IClientCustomProtocolCommandService;
using IClientExpiredSalesScreenService = Sollenix.UI.Service.IClientExpiredSalesScreenService;
using IClientExtensionService = Sollenix.UI.Service.IClientExtensionService;
using IClientFilterRuleService = Sollenix.UI.Service.IClientFilterRuleService;
using IClientFilterSubscriptionService = Sollenix.UI.Service.IClientFilterSubscriptionService;
using IClientIpcSinkService = Sollenix.UI.Service.IClientIpcSinkService;
using IClientProtectionService = Sollenix.UI.Service.IClientProtectionService;
using IClientRegionsListService = Sollenix.UI.Service.IClientRegionsListService;
using IClientSupportService = Sollenix.UI.Service.IClientSupportService;
using IClientUpdateServiceLocal = Sollenix.UI.Service.IClientUpdateServiceLocal;
using IClientUserConfigurationService = Sollenix.UI.Service.IClientUserConfigurationService;
using IClientUserRuleService = Sollenix.UI.Service.IClientUserRuleService;
using IClientWindowsManagementService = Sollenix.UI.Service.IClientWindowsManagementService;
using IClientWindowsService = Sollenix.UI.Service.IClientWindowsService;
using IErrorHandlerService = Sollenix.UI.Service.IErrorHandlerService;
using IUpdateService = SolleNix.Sciter.IUpdateService;
using UpdateService = SolleNix.Sciter.UpdateService;
using IMappingProvider = Sollenix.UI.SciterMapping.Helpers.MappingProvider.IMappingProvider<Sollenix.UI.Model.FilterSubscriptionRuleUI, string>;
using MappingProvider = Sollenix.UI.SciterMapping.Helpers.MappingProvider.MappingProvider<Sollenix.UI.Model.FilterSubscriptionRuleUI, string>;

namespace Sollenix.UI
{
    /// <summary>
    /// Service locator
    /// </summary>
    /// <remarks>http://en.wikipedia.org/wiki/Service_locator_pattern "Any application component can ask the ServiceLocator for a particular service."</remarks>
    public static class ClientServiceLocator
    {
        #region Constants

        /// <summary>
        /// Wait deadline for IPC service to be ready
        /// </summary>
        private static readonly TimeSpan SERVICE_READY_WAIT_TIMEOUT = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Wait deadline for IPC service to stop
        /// </summary>
        private static readonly TimeSpan SERVICE_STOP_WAIT_TIMEOUT = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Sync object for operations synchronization
        /// </summary>
        private static readonly object m_SyncRoot = new object();

        /// <summary>
        /// Messages Hub
        /// </summary>
        private static ITinyMessengerHub m_MessengerHub;

        #endregion

        #region Static constructors

        /// <summary>
        /// Runs once, before the first use of any static member of the class, so the startup log
        /// entry and the internet-check URL are set before any registration, connection attempt or
        /// IsConnected read. The URL passed to InternetUtils is the backend domain from the shared
        /// settings, not something computed here.
        /// </summary>
        static ClientServiceLocator()
        {
            Logger.Info(va.vb.aK());
            InternetUtils.SetInternetCheckUrl(Sollenix.Commons.Settings.Domains.BackendDomain);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// IoC container
        /// </summary>
        public static TinyIoCContainer IoC
        {
            // Every registration and resolution in this class goes through
            // TinyIoCContainer.Current, the library's shared default container, and no field holds
            // it. As a result, the graph built here is the same one that any other code using
            // Current sees.
            get { return TinyIoCContainer.Current; }
        }

        /// <summary>
        /// Gets true when client is connected to service
        /// </summary>
        public static bool IsConnected
        {
            get
            {
                // The API client is resolved on every read rather than kept in a field, so the
                // answer always reflects the instance that RegisterServices placed in the
                // container.
                try
                {
                    // If RegisterServices has not run yet, TinyIoC throws a resolution error for
                    // the unregistered interface. The general catch below turns that into false
                    // with a warning instead of letting it reach the caller.
                    var clientApi = IoC.Resolve<IUiApplicationApiClient>();
                    return clientApi.IsConnected;
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception ex)
                {
                    // Every failure other than disposal is logged as a warning. The getter never
                    // throws to its callers, whatever goes wrong while resolving or reading the
                    // client.
                    Logger.Warn(va.vb.aq(), ex);
                }

                // Reached after either catch. A disposed object counts as disconnected without any
                // log entry, while other errors have already been logged above.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets true if closing all application components is in progress
        /// </summary>
        public static bool IsExiting { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers all sciter entities
        /// </summary>
        public static void RegisterSciterEntities()
        {
            // The entry log here and the exit log at the end bracket the registrations. For an
            // interface key, TinyIoC's default lifetime is one shared instance built on first
            // Resolve, so this method constructs none of these services itself.
            Logger.InfoBeforeCall();
            // The first group binds the service interfaces used by the Sciter layer. TinyIoC keys
            // a registration by its type, so a later Register call for any of these interfaces
            // replaces the binding made here.
            IoC.Register<IAdblockingSettingsService, AdblockingSettingsService>();
            IoC.Register<IAnnoyancesBlockingSettingsService, AnnoyancesBlockingSettingsService>();
            IoC.Register<IAppInfoService, AppInfoService>();
            IoC.Register<IApplicationSettingsService, ApplicationSettingsService>();
            IoC.Register<IBrowsingSecuritySettingsService, BrowsingSecuritySettingsService>();
            IoC.Register<ITelemetryService, TelemetryService>();
            IoC.Register<IDnsProtectionSettingsService, DnsProtectionSettingsService>();
            IoC.Register<IFilteringLogService, FilteringLogService>();
            IoC.Register<IFilterService, FilterService>();
            IoC.Register<IInternalService, InternalService>();
            IoC.Register<ILicenseService, LicenseService>();
            IoC.Register<IAuthenticationService, AuthenticationService>();
            IoC.Register<INetworkSettingsService, NetworkSettingsService>();
            IoC.Register<IParentalControlSettingsService, ParentalControlSettingsService>();
            IoC.Register<IStatisticsService, StatisticsService>();
            IoC.Register<ISupportService, SupportService>();
            IoC.Register<ITrackingProtectionSettingsService, TrackingProtectionSettingsService>();
            IoC.Register<IExtensionsSettingsService, ExtensionsSettingsService>();
            IoC.Register<IAdvancedSettingsService, AdvancedSettingsService>();
            IoC.Register<IProtectionService, ProtectionService>();
            IoC.Register<IAdblockingFilterService, AdblockingFilterService>();
            IoC.Register<IBrowserAssistantSettingsService, BrowserAssistantSettingsService>();
            // The toggle group mapping types are written out with their full namespace because no
            // using directive in this file imports Sollenix.Service.Settings.
            IoC.Register<Sollenix.Service.Settings.IToggleGroupMappingService, Sollenix.Service.Settings.ToggleGroupMappingService>();
            IoC.Register<IUserRuleService, UserRuleService>();
            IoC.Register<IAppsManagementService, AppsManagementService>();
            // IUpdateService and UpdateService resolve through the aliases at the top of the file
            // to the SolleNix.Sciter types. Any other update service type of the same name in an
            // imported namespace is not the one meant here.
            IoC.Register<IUpdateService, UpdateService>();
            IoC.Register<ISollenixVpnSettingsService, SollenixVpnSettingsService>();
            IoC.Register<IHttpsFilteringService, HttpsFilteringService>();
            IoC.Register<IWizardService, WizardService>();
            IoC.Register<IRateUsService, RateUsService>();
            IoC.Register<INotifyShownService, NotifyShownService>();
            IoC.Register<IRegionalFiltersSettingsService, RegionalFiltersSettingsService>();

            // A second group binds the callback services. They use the same interface-to-class
            // form as the services above and are likewise created lazily and then shared.
            IoC.Register<IAdblockingSettingsCallbackService, AdblockingSettingsCallbackService>();
            IoC.Register<IAnnoyancesBlockingSettingsCallbackService, AnnoyancesBlockingSettingsCallbackService>();
            IoC.Register<IAppInfoCallbackService, AppInfoCallbackService>();
            IoC.Register<IApplicationSettingsCallbackService, ApplicationSettingsCallbackService>();
            IoC.Register<IBrowsingSecuritySettingsCallbackService, BrowsingSecuritySettingsCallbackService>();
            IoC.Register<IBrowserAssistantSettingsCallbackService, BrowserAssistantSettingsCallbackService>();
            IoC.Register<IDnsProtectionSettingsCallbackService, DnsProtectionSettingsCallbackService>();
            IoC.Register<ILicenseCallbackService, LicenseCallbackService>();
            IoC.Register<INetworkSettingsCallbackService, NetworkSettingsCallbackService>();
            IoC.Register<IParentalControlSettingsCallbackService, ParentalControlSettingsCallbackService>();
            IoC.Register<IRouterCallbackService, RouterCallbackService>();
            IoC.Register<IApplicationStartupCallbackService, ApplicationStartupCallbackService>();
            IoC.Register<ITrackingProtectionSettingsCallbackService, TrackingProtectionSettingsCallbackService>();
            IoC.Register<IExtensionsSettingsCallbackService, ExtensionsSettingsCallbackService>();
            IoC.Register<IAdvancedSettingsCallbackService, AdvancedSettingsCallbackService>();
            IoC.Register<IProtectionStateCallbackService, ProtectionStateCallbackService>();
            IoC.Register<ICustomProtocolCallbackService, CustomProtocolCallbackService>();
            IoC.Register<IActionInvokedCallbackService, ActionInvokedCallbackService>();
            IoC.Register<IUserRuleCallbackService, UserRuleCallbackService>();
            IoC.Register<IUpdateCallbackService, UpdateCallbackService>();
            IoC.Register<IAppsManagementCallbackService, AppsManagementCallbackService>();
            IoC.Register<ISollenixVpnSettingsCallbackService, SollenixVpnSettingsCallbackService>();
            IoC.Register<IRateUsCallbackService, RateUsCallbackService>();
            IoC.Register<INotifyShownCallbackService, NotifyShownCallbackService>();
            IoC.Register<IRegionalFiltersSettingsCallbackService, RegionalFiltersSettingsCallbackService>();

            // The adapter crash service closes the interface bindings. After it, only the two
            // providers need an explicit lifetime.
            IoC.Register<IClientAdapterCrashService, ClientAdapterCrashService>();
            // SciterCallbacksProvider and SciterServicesProvider are registered as concrete
            // classes. For a concrete registration TinyIoC builds a new object on each Resolve by
            // default, so AsSingleton is what makes every consumer share one provider.
            IoC.Register<SciterCallbacksProvider>().AsSingleton();
            IoC.Register<SciterServicesProvider>().AsSingleton();
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Register mapping types for mediator.
        /// </summary>
        public static void RegisterMediatorTypes()
        {
            // model to sciter mapping
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.AdblockingSettings>, SciterMapping.Consumers.SciterModelConsumers.AdblockingSettingsScConsumer>();
            // Consumers handle the model-to-Sciter direction. Each IConsumer<T> closed over a
            // different Types class is its own container key, so all twelve registrations coexist
            // without replacing one another.
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.ApplicationSettings>, SciterMapping.Consumers.SciterModelConsumers.ApplicationSettingsScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.BrowsingSecuritySettings>, SciterMapping.Consumers.SciterModelConsumers.BrowsingSecuritySettingsScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.DnsProtectionSettings>, SciterMapping.Consumers.SciterModelConsumers.DnsProtectionSettingsScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.NetworkSettings>, SciterMapping.Consumers.SciterModelConsumers.NetworkSettingsScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.ParentalControlSettings>, SciterMapping.Consumers.SciterModelConsumers.ParentalControlSettingsScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.ExtensionsSettings>, SciterMapping.Consumers.SciterModelConsumers.ExtensionsSettingsScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.AddOrEditUserRuleRequest>, SciterMapping.Consumers.SciterModelConsumers.AddOrEditUserRuleRequestScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.StatisticsSettings>, SciterMapping.Consumers.SciterModelConsumers.StatisticsSettingsScConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.GetApplicationsResponse>, SciterMapping.Consumers.SciterModelConsumers.GetApplicationsResponseConsumer>();
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.AnnoyancesBlockingSettings>, SciterMapping.Consumers.SciterModelConsumers.AnnoyancesBlockingSettingsConsumer>();
            // The regional filters consumer is the last of the twelve. A new Sciter settings type
            // that must receive model data needs its own line in this list.
            IoC.Register<SciterMapping.Consumers.IConsumer<Types.RegionalFiltersSettings>, SciterMapping.Consumers.SciterModelConsumers.RegionalFiltersSettingsScConsumer>();

            // sciter to model mapping
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.AdblockingSettings>, SciterMapping.SciterModelMappingServices.AdblockingSettingsScMappingService>();
            // Mapping services handle the reverse direction, Sciter Types back to the model, for
            // the same twelve Types and in the same order as the consumers. A Types class that
            // needs both directions needs one line in each list.
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.ApplicationSettings>, SciterMapping.SciterModelMappingServices.ApplicationSettingsScMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.BrowsingSecuritySettings>, SciterMapping.SciterModelMappingServices.BrowsingSecuritySettingsScMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.DnsProtectionSettings>, SciterMapping.SciterModelMappingServices.DnsProtectionSettingsScMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.NetworkSettings>, SciterMapping.SciterModelMappingServices.NetworkSettingsScMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.ParentalControlSettings>, SciterMapping.SciterModelMappingServices.ParentalControlSettingsScMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.ExtensionsSettings>, SciterMapping.SciterModelMappingServices.ExtensionsSettingsScMappingService>();
            // The user rule request key is served by UserRulesViewStateScMappingService, whose
            // name differs from its key type. Lookups go by the key, not by the class name.
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.AddOrEditUserRuleRequest>, SciterMapping.SciterModelMappingServices.UserRulesViewStateScMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.StatisticsSettings>, SciterMapping.SciterModelMappingServices.StatisticsSettingsScMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.GetApplicationsResponse>, SciterMapping.SciterModelMappingServices.GetApplicationsResponseMappingService>();
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.AnnoyancesBlockingSettings>, SciterMapping.SciterModelMappingServices.AnnoyancesBlockingSettingsMappingService>();
            // The storage registered after this list uses the whole EntireSettings Sciter type as
            // its key, separate from the per-area mapping services.
            IoC.Register<SciterMapping.SciterModelMappingServices.IMappingService<Types.RegionalFiltersSettings>, SciterMapping.SciterModelMappingServices.RegionalFiltersSettingsScMappingService>();

            // Storages
            IoC.Register<IStorage<Types.EntireSettings>, SciterMapping.SciterModelStorage.EntireSettingsStorage>();
        }

        /// <summary>
        /// Register mappers
        /// </summary>
        internal static void RegisterMappers()
        {
            // Enum pairs go first. Every call that follows only binds mapper types, so no mapper
            // is built while this method runs.
            RegisterEnumMappings();

            RegisterLicenseMappers();

            // FilterSubscriptionUI
            IoC.Register<IMapper<FilterSubscriptionUI, Types.Filter>, SciterMapping.Mapping.FilterSubscriptionUIToFilterMapper>();

            // Users
            IoC.Register<IMapper<WindowsUser, Types.User>, SciterMapping.Mapping.WindowsUserToUserMapper>();

            RegisterGeneralSettingsMappers();

            RegisterProtectionSettingsMappers();

            RegisterDnsMappers();

            RegisterNetworkSettingsMappers();

            // This single AutoMap call binds IMapper<UserAuthState, Types.UserAuthState>.
            // UserAuthState is the alias declared at the top of the file for the service models
            // type, so that class is the source.
            AutoMap<UserAuthState, Types.UserAuthState>();

            RegisterParentalControlSettingsMappers();

            RegisterUserScriptTypesMapper();

            // The applications group runs before the statistics group, and that order decides
            // which mapper answers for IMapper<Application, Types.Application>, because both
            // groups bind that pair.
            RegisterApplicationsMappers();

            RegisterRulesMappers();

            RegisterDomainsMappers();

            RegisterStatisticsMappers();

            RegisterTrackingSettingsMappers();

            RegisterAdvancedSettingsTypesMappers();

            RegisterUpdateTypesMappers();

            // AnnoyancesFiltersMapper lacks the Register prefix, but it is a registration method
            // like its neighbours and only binds mapper types.
            AnnoyancesFiltersMapper();

            RegisterSharingMappers();

            // Library version info is a plain property copy. The new() constraint of AutoMap means
            // both LibrariesVersions types have parameterless constructors.
            AutoMap<LibrariesVersions, Types.LibrariesVersions>();

            // Protection state results use a hand-written mapper rather than AutoMap. No other
            // call in this file binds this pair, so its place in the sequence does not matter.
            IoC.Register<IMapper<ProtectionStateInfo, Types.ProtectionStateResult>, SciterMapping.Mapping.ProtectionStateInfoToProtectionStateResultMapper>();
        }

        /// <summary>
        /// Register enum mappings between source models and sciter types
        /// </summary>
        private static void RegisterEnumMappings()
        {
            // Each call pairs one source-model enum value with one Sciter Types value. The
            // argument order varies between groups: the Sciter value comes first for browser
            // states and driver types, and the model value first for the rest.
            BidirectionalMappingHelper.Register(Types.BrowserApplicationState.Installed, BrowserApplicationState.Installed);
            BidirectionalMappingHelper.Register(Types.BrowserApplicationState.WindowsStore, BrowserApplicationState.WindowsStore);
            BidirectionalMappingHelper.Register(Types.BrowserApplicationState.NotInstalled, BrowserApplicationState.NotInstalled);
            BidirectionalMappingHelper.Register(Types.BrowserApplicationState.UnknownToken, BrowserApplicationState.UnknownToken);

            BidirectionalMappingHelper.Register(TrackingSettingsLevel.Basic, Types.TrackingSettingsLevel.Basic);
            BidirectionalMappingHelper.Register(TrackingSettingsLevel.Custom, Types.TrackingSettingsLevel.Custom);
            BidirectionalMappingHelper.Register(TrackingSettingsLevel.Medium, Types.TrackingSettingsLevel.Medium);
            BidirectionalMappingHelper.Register(TrackingSettingsLevel.Strict, Types.TrackingSettingsLevel.Strict);

            BidirectionalMappingHelper.Register(DnsFallbackMode.Enabled, Types.DnsFallbackMode.Enabled);
            BidirectionalMappingHelper.Register(DnsFallbackMode.Failsafe, Types.DnsFallbackMode.Failsafe);
            BidirectionalMappingHelper.Register(DnsFallbackMode.Disabled, Types.DnsFallbackMode.Disabled);

            BidirectionalMappingHelper.Register(DnsBlockingMode.Ipv4Address, Types.BlockingMode.Ipv4Address);
            BidirectionalMappingHelper.Register(DnsBlockingMode.UnspecifiedAddress, Types.BlockingMode.UnspecifiedAddress);
            BidirectionalMappingHelper.Register(DnsBlockingMode.SendHttp403Error, Types.BlockingMode.SendHttp403Error);
            BidirectionalMappingHelper.Register(DnsBlockingMode.Ipv6Address, Types.BlockingMode.Ipv6Address);

            // The model value Undefined is paired with the Sciter value Unknown, so the two sides
            // use different names for this state.
            BidirectionalMappingHelper.Register(ProtectionState.Undefined, Types.ProtectionState.Unknown);
            BidirectionalMappingHelper.Register(ProtectionState.Enabled, Types.ProtectionState.Enabled);
            BidirectionalMappingHelper.Register(ProtectionState.ApplyingSettings, Types.ProtectionState.ApplyingSettings);
            BidirectionalMappingHelper.Register(ProtectionState.StopProtectionRequested, Types.ProtectionState.StopProtectionRequested);
            BidirectionalMappingHelper.Register(ProtectionState.AttemptToStopProtection, Types.ProtectionState.AttemptToStopProtection);
            BidirectionalMappingHelper.Register(ProtectionState.Disabled, Types.ProtectionState.Disabled);

            BidirectionalMappingHelper.Register(RestartReason.Unknown, Types.RestartReason.Unknown);
            BidirectionalMappingHelper.Register(RestartReason.SomethingWentWrongAfterApplyingSettings, Types.RestartReason.SomethingWentWrongAfterApplyingSettings);
            BidirectionalMappingHelper.Register(RestartReason.AdapterNameWasNotFound, Types.RestartReason.AdapterNameWasNotFound);
            BidirectionalMappingHelper.Register(RestartReason.FilteringNeedsToBeRestarted, Types.RestartReason.FilteringNeedsToBeRestarted);
            BidirectionalMappingHelper.Register(RestartReason.FilteringWasStoppedAutomatically, Types.RestartReason.FilteringWasStoppedAutomatically);
            BidirectionalMappingHelper.Register(RestartReason.FilteringDidntStart, Types.RestartReason.FilteringDidntStart);
            BidirectionalMappingHelper.Register(RestartReason.FilteringDidntStop, Types.RestartReason.FilteringDidntStop);
            BidirectionalMappingHelper.Register(RestartReason.AdapterBecameNotAvailable, Types.RestartReason.AdapterBecameNotAvailable);
            BidirectionalMappingHelper.Register(RestartReason.FilteringShuttingDown, Types.RestartReason.FilteringShuttingDown);

            // Only the three proxy kinds listed here are paired for the Sciter side. The UI model
            // layer gets its own proxy pairs in RegisterServiceUiEnumMappings.
            BidirectionalMappingHelper.Register(ServiceModels.ProxyType.Http, Types.ProxyType.Http);
            BidirectionalMappingHelper.Register(ServiceModels.ProxyType.Socks4, Types.ProxyType.Socks4);
            BidirectionalMappingHelper.Register(ServiceModels.ProxyType.Socks5, Types.ProxyType.Socks5);

            BidirectionalMappingHelper.Register(Sollenix.Commons.Model.License.SubscriptionStatus.NotPurchased, Types.SubscriptionState.NotPurchased);
            BidirectionalMappingHelper.Register(Sollenix.Commons.Model.License.SubscriptionStatus.Active, Types.SubscriptionState.Active);
            BidirectionalMappingHelper.Register(Sollenix.Commons.Model.License.SubscriptionStatus.Expired, Types.SubscriptionState.Expired);
            BidirectionalMappingHelper.Register(Sollenix.Commons.Model.License.SubscriptionStatus.Paused, Types.SubscriptionState.Paused);

            BidirectionalMappingHelper.Register(SecureDnsFilteringMethod.DoH, Types.SecureDnsFilteringMethod.DoH);
            BidirectionalMappingHelper.Register(SecureDnsFilteringMethod.Plain1, Types.SecureDnsFilteringMethod.Plain1);
            BidirectionalMappingHelper.Register(SecureDnsFilteringMethod.Plain2, Types.SecureDnsFilteringMethod.Plain2);

            // Both Unspecified and Tdi on the Sciter side are paired with DriverType.Tdi, so a UI
            // value of Unspecified maps to Tdi. Which Sciter value comes back for Tdi depends on
            // how BidirectionalMappingHelper treats a second pair for the same value.
            BidirectionalMappingHelper.Register(Types.DriverType.Unspecified, DriverType.Tdi);
            BidirectionalMappingHelper.Register(Types.DriverType.Tdi, DriverType.Tdi);
            BidirectionalMappingHelper.Register(Types.DriverType.Auto, DriverType.Auto);
            BidirectionalMappingHelper.Register(Types.DriverType.Ndis, DriverType.Ndis);

            // Update status values are paired one to one under identical names, six in all, from
            // Unknown to NoUpdates.
            BidirectionalMappingHelper.Register(EntityUpdateStatus.Unknown, Types.EntityUpdateStatus.Unknown);
            BidirectionalMappingHelper.Register(EntityUpdateStatus.Updated, Types.EntityUpdateStatus.Updated);
            BidirectionalMappingHelper.Register(EntityUpdateStatus.InProgress, Types.EntityUpdateStatus.InProgress);
            BidirectionalMappingHelper.Register(EntityUpdateStatus.CheckingForUpdatesFailed, Types.EntityUpdateStatus.CheckingForUpdatesFailed);
            BidirectionalMappingHelper.Register(EntityUpdateStatus.UpdateFailed, Types.EntityUpdateStatus.UpdateFailed);
            BidirectionalMappingHelper.Register(EntityUpdateStatus.NoUpdates, Types.EntityUpdateStatus.NoUpdates);
        }

        /// <summary>
        /// Registers a mapper that copies properties automatically
        /// </summary>
        private static void AutoMap<TSource, TDest>()
            where TSource : new()
            where TDest : new()
        {
            // The new() constraints mean only types with public parameterless constructors can be
            // auto-mapped, and a type without one is rejected at compile time here rather than at
            // Resolve. Because the key is an interface, each auto-mapped pair gets one shared
            // AutoMapper instance.
            IoC.Register<IMapper<TSource, TDest>, AutoMapper<TSource, TDest>>();
        }

        /// <summary>
        /// Register mappers for license classes
        /// </summary>
        private static void RegisterLicenseMappers()
        {
            // These three mappers share the LicenseInfo source and differ only in their
            // destination. Each destination makes a separate key, so a caller chooses trial,
            // subscription or license output by the IMapper type it resolves.
            IoC.Register<IMapper<Sollenix.Global.Model.License.LicenseInfo, Types.TrialInfo>, SciterMapping.Mapping.License.LicenseInfoToTrialInfoMapper>();
            IoC.Register<IMapper<Sollenix.Global.Model.License.LicenseInfo, Types.SubscriptionInfo>, SciterMapping.Mapping.License.LicenseInfoToSubscriptionInfoMapper>();
            IoC.Register<IMapper<Sollenix.Global.Model.License.LicenseInfo, Types.License>, SciterMapping.Mapping.License.LicenseInfoToLicenseMapper>();
        }

        /// <summary>
        /// Register mapper for annoyances filter
        /// </summary>
        private static void AnnoyancesFiltersMapper()
        {
            // Types.AnnoyancesBlockingSettings has two sources, AnnoyancesSettings and
            // ProtectionSettings. Callers get the mapper that matches the source type they hold.
            IoC.Register<IMapper<FilterSubscription, Types.AnnoyancesFilter>, SciterMapping.Mapping.FilterSubscriptionToAnnoyancesFilter>();
            IoC.Register<IMapper<AnnoyancesSettings, Types.AnnoyancesBlockingSettings>, SciterMapping.Mapping.AnnoyancesSettingsToAnnoyancesBlockingSettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, Types.AnnoyancesBlockingSettings>, SciterMapping.Mapping.ProtectionSettingsToAnnoyancesBlockingSettingsMapper>();
        }

        /// <summary>
        /// Register mappers for update types
        /// </summary>
        private static void RegisterUpdateTypesMappers()
        {
            // Filters and extensions each get two mappers, one for a single result and one for a
            // list of results. The list mappers are keyed on List<UpdateResult<T>> exactly, so
            // resolving with another collection type in the key will not find them.
            IoC.Register<IMapper<UpdateInfo, Types.ApplicationUpdateResult>, SciterMapping.Mapping.Updates.UpdateInfoToApplicationUpdateResultMapper>();
            IoC.Register<IMapper<UpdateResult<FilterSubscriptionUI>, Types.EntityUpdateResult>, SciterMapping.Mapping.Updates.FilterUpdateResultToEntityUpdateResultMapper>();
            IoC.Register<IMapper<List<UpdateResult<FilterSubscriptionUI>>, Types.EntitiesUpdateResult>, SciterMapping.Mapping.Updates.FiltersUpdateResultsToEntitiesUpdateResultMapper>();
            IoC.Register<IMapper<UpdateResult<UserscriptInfo>, Types.EntityUpdateResult>, SciterMapping.Mapping.Updates.ExtensionUpdateResultToEntityUpdateResultMapper>();
            IoC.Register<IMapper<List<UpdateResult<UserscriptInfo>>, Types.EntitiesUpdateResult>, SciterMapping.Mapping.Updates.ExtensionsUpdateResultsToEntitiesUpdateResultMapper>();
        }

        /// <summary>
        /// Register mappers for GeneralSettings
        /// </summary>
        private static void RegisterGeneralSettingsMappers()
        {
            // GeneralSettings feeds two Sciter types. Types.AdblockingSettings also has a
            // ProtectionSettings source in the protection group, which is a distinct key and does
            // not replace this one.
            IoC.Register<IMapper<GeneralSettings, Types.AdblockingSettings>, SciterMapping.Mapping.GeneralSettingsToAdblockingSettingsMapper>();
            IoC.Register<IMapper<GeneralSettings, Types.ApplicationSettings>, SciterMapping.Mapping.GeneralSettingsToApplicationSettingsMapper>();
        }
        
        /// <summary>
        /// Register mappers for ProtectionSettings
        /// </summary>
        private static void RegisterProtectionSettingsMappers()
        {
            // Single regional filter entries have their own mapper, separate from the
            // ProtectionSettings-to-RegionalFiltersSettings mapper registered two lines later.
            IoC.Register<IMapper<RegionalFilterSetting, Types.RegionalFilter>, SciterMapping.Mapping.RegionalFilterSettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, Types.AdblockingSettings>, SciterMapping.Mapping.ProtectionSettingsToAdblockingSettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, Types.RegionalFiltersSettings>, SciterMapping.Mapping.ProtectionSettingsToRegionalFiltersSettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, Types.BrowsingSecuritySettings>, SciterMapping.Mapping.ProtectionSettingsToBrowsingSecuritySettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, Types.ExtensionsSettings>, SciterMapping.Mapping.ProtectionSettingsToExtensionSettingsMapper>();
        }

        /// <summary>
        /// Register DNS mappers
        /// </summary>
        private static void RegisterDnsMappers()
        {
            // DNS server entries are copied by AutoMap from the extended server type. The settings
            // object that holds them uses a dedicated mapper instead.
            AutoMap<DnsServerExt, Types.DnsServer>();
            IoC.Register<IMapper<DnsSettings, Types.DnsProtectionSettings>, SciterMapping.Mapping.DnsSettingsToDnsProtectionSettingsMapper>();
        }

        /// <summary>
        /// Register NetworkSettings mappers
        /// </summary>
        private static void RegisterNetworkSettingsMappers()
        {
            // NetworkSettings maps both to the Sciter HTTPS settings and to the Sciter network
            // settings. ProxySettings likewise maps to two Sciter targets, the manual
            // configuration and the full proxy settings.
            IoC.Register<IMapper<NetworkSettings, Types.HttpsSettings>, SciterMapping.Mapping.NetworkSettingsToHttpsSettingsMapper>();
            IoC.Register<IMapper<ProxySettings, Types.ManualProxyConfiguration>, SciterMapping.Mapping.ProxySettingsToManualProxyConfigurationMapper>();
            IoC.Register<IMapper<ProxySettings, Types.ProxySettings>, SciterMapping.Mapping.ProxySettingsMapper>();
            IoC.Register<IMapper<NetworkSettings, Types.NetworkSettings>, SciterMapping.Mapping.NetworkSettingsMapper>();
        }

        /// <summary>
        /// Register mappers for parental control
        /// </summary>
        private static void RegisterParentalControlSettingsMappers()
        {
            // Types.ParentalControlSettings has two sources, the parental control settings class
            // itself and ProtectionSettings, each with its own mapper.
            IoC.Register<IMapper<ParentalControlSettings, Types.ParentalControlSettings>, SciterMapping.Mapping.ParentalControlSettingsMapper>();
            IoC.Register<IMapper<ProtectionSettings, Types.ParentalControlSettings>, SciterMapping.Mapping.ProtectionSettingsToParentalControlSettingsMapper>();
        }

        /// <summary>
        /// Register mapping for userscript types 
        /// </summary>
        private static void RegisterUserScriptTypesMapper()
        {
            // Extension metadata reaches Types.ExtensionMeta from either ExtensionUI or
            // UserscriptMeta. The userscript settings map separately to the Sciter extensions
            // settings.
            IoC.Register<IMapper<ExtensionUI, Types.ExtensionMeta>, SciterMapping.Mapping.ExtensionUIToExtensionMetaScMapper>();
            IoC.Register<IMapper<UserscriptMeta, Types.ExtensionMeta>, SciterMapping.Mapping.UserscriptMetaMapper>();
            IoC.Register<IMapper<UserscriptSettings, Types.ExtensionsSettings>, SciterMapping.Mapping.UserscriptSettingsMapper>();
        }

        /// <summary>
        /// Register mappers for application types
        /// </summary>
        private static void RegisterApplicationsMappers()
        {
            // InstalledApplication maps to two targets through separate mapper classes. The
            // unqualified Application is the model class, and Types.Application is the Sciter one.
            IoC.Register<IMapper<Sollenix.Commons.Utils.InstalledApplication, Application>, InstalledApplicationToApplicationMapper>();
            IoC.Register<IMapper<Sollenix.Commons.Utils.InstalledApplication, Types.Application>, SciterMapping.Mapping.Applications.InstalledApplicationToApplicationScMapper>();
            // This AutoMap binding for IMapper<Application, Types.Application> lasts only until
            // RegisterStatisticsMappers runs, because that method binds the same pair again and
            // replaces it.
            AutoMap<Application, Types.Application>();
            AutoMap<Browser, Types.Browser>();
            AutoMap<ApplicationFilteringStatus, Types.ApplicationFilteringStatus>();
            AutoMap<ProblemInfo, Types.ProblemInfo>();
            IoC.Register<IMapper<ApplicationFilteringProblemStatus, Types.ApplicationFilteringProblemStatus>, SciterMapping.Mapping.Applications.ApplicationFilteringProblemStatusMapper>();
            IoC.Register<IMapper<Application, Types.ApplicationManagementData>, SciterMapping.Mapping.Applications.ApplicationToApplicationManagementDataMapper>();
            // The response mapper is keyed on List<Application>, the same list type that the
            // applications storage in RegisterServices is bound to.
            IoC.Register<IMapper<List<Application>, Types.GetApplicationsResponse>, SciterMapping.Mapping.Applications.ApplicationListToGetApplicationsResponseMapper>();
        }

        /// <summary>
        /// Region user rules servicemappers
        /// </summary>
        private static void RegisterRulesMappers()
        {
            IoC.Register<IMapper<FilterSubscriptionRules, Types.FilterRules>, SciterMapping.Mapping.FilterSubscriptionRulesToFilterRulesMapper>();
        }

        /// <summary>
        /// Domain mappers come in three forms. Protobuf Domain entries are auto-copied, the list
        /// gets a dedicated mapper, and DomainsState maps to the Sciter view state through a mapper
        /// from the Mapper namespace rather than SciterMapping.Mapping.
        /// </summary>
        private static void RegisterDomainsMappers()
        {
            // The Protobuf Domain source is written with its full namespace, which keeps it
            // unambiguous next to the other Domain types this file refers to.
            AutoMap<Sollenix.Global.Model.Protobuf.Domain, Types.Domain>();
            IoC.Register<IMapper<DomainsList, Types.DomainsList>, SciterMapping.Mapping.DomainsListMapper>();
            IoC.Register<IMapper<Sollenix.Global.Model.Domains.DomainsState, Types.DomainsViewState>, Mapper.DomainsStateToDomainsViewStateMapper>();
        }

        /// <summary>
        /// Register mappers for statistics
        /// </summary>
        private static void RegisterStatisticsMappers()
        {
            // Every statistics mapper targets a Sciter type. The Statistics source alone feeds
            // four response types (general, multi-application, company and DNS), and each is a
            // separate key.
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.Traffic, Types.StatisticsTraffic>, SciterMapping.Mapping.Statistics.TrafficToStatisticsTrafficMapper>();
            // This call rebinds IMapper<Application, Types.Application>, so once RegisterMappers
            // finishes, every Resolve of that pair returns this statistics mapper. Calling
            // RegisterStatisticsMappers before RegisterApplicationsMappers would make the AutoMap
            // binding win instead.
            IoC.Register<IMapper<Application, Types.Application>, SciterMapping.Mapping.Statistics.ApplicationToApplicationScMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.MultiApplication, Types.MultiApplication>, SciterMapping.Mapping.Statistics.MultiApplicationToMultiApplicationScMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.ApplicationStatistic, Types.StatisticsForApplication>, SciterMapping.Mapping.Statistics.ApplicationStatisticToStatisticsForApplicationMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.MultiApplicationStatistic, Types.StatisticsForMultiApplication>, SciterMapping.Mapping.Statistics.MultiApplicationStatisticToStatisticsForMultiApplicationMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.Company, Types.Company>, SciterMapping.Mapping.Statistics.CompanyToSciterCompanyMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.CompanyStatistics, Types.StatisticsForCompany>, SciterMapping.Mapping.Statistics.CompanyStatisticsToStatisticsForCompanyMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.DataUsage, Types.StatisticsDataUsage>, SciterMapping.Mapping.Statistics.DataUsageToDataUsageScMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.Statistics, Types.GeneralStatisticsResponse>, SciterMapping.Mapping.Statistics.StatisticsToGeneralStatisticsResponseMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.Statistics, Types.MultiApplicationStatisticsResponse>, SciterMapping.Mapping.Statistics.StatisticsToMultiApplicationStatisticsResponseMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.DomainStatistics, Types.StatisticsForDomain>, SciterMapping.Mapping.Statistics.DomainStatisticsToStatisticsForDomainMapper>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.Statistics, Types.CompanyStatisticsResponse>, SciterMapping.Mapping.Statistics.StatisticsToCompanyStatisticsResponseMapper>();
            // StatisticsSettings is the one pair in this group registered in both directions, so a
            // copy from the Sciter type back to the model type is also available.
            AutoMap<StatisticsSettings, Types.StatisticsSettings>();
            AutoMap<Types.StatisticsSettings, StatisticsSettings>();
            IoC.Register<IMapper<Sollenix.Service.Models.Model.Statistics.Statistics, Types.DnsStatisticsResponse>, SciterMapping.Mapping.Statistics.StatisticsToDnsStatisticsResponseMapper>();
        }

        /// <summary>
        /// Register mappers for tracking
        /// </summary>
        private static void RegisterTrackingSettingsMappers()
        {
            // Anti-DPI configuration needs a dedicated mapper. The six per-feature tracking
            // settings that follow are plain property copies.
            IoC.Register<IMapper<AntiDpiConfiguration, Types.AntiDpiConfiguration>, SciterMapping.Mapping.AntiDpiConfigurationToAntiDpiConfigurationScMapper>();
            AutoMap<GeneralTrackingProtectionSettings, Types.GeneralTrackingProtectionSettings>();
            AutoMap<HideRefererSettings, Types.HideRefererSettings>();
            AutoMap<HideUserAgentSettings, Types.HideUserAgentSettings>();
            AutoMap<MaskIpAddressSettings, Types.MaskIpAddressSettings>();
            AutoMap<SelfDestructionOfFirstPartyCookiesSettings, Types.SelfDestructionOfFirstPartyCookiesSettings>();
            AutoMap<SelfDestructionOfThirdPartyCookiesSettings, Types.SelfDestructionOfThirdPartyCookiesSettings>();
            // The tracking preset feeds five section types and the combined
            // CustomTrackingProtectionSettings, six mappers from a single source type.
            IoC.Register<IMapper<TrackingProtectionSettingsPreset, Types.CustomTrackingProtectionSettingsGeneral>, SciterMapping.Mapping.TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsGeneralMapper>();
            IoC.Register<IMapper<TrackingProtectionSettingsPreset, Types.CustomTrackingProtectionSettingsTrackingMethods>, SciterMapping.Mapping.TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsTrackingMethodsMapper>();
            IoC.Register<IMapper<TrackingProtectionSettingsPreset, Types.CustomTrackingProtectionSettingsBrowserAPI>, SciterMapping.Mapping.TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsBrowserApiMapper>();
            IoC.Register<IMapper<TrackingProtectionSettingsPreset, Types.CustomTrackingProtectionSettingsWindowsTracking>, SciterMapping.Mapping.TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsWindowsTrackingMapper>();
            IoC.Register<IMapper<TrackingProtectionSettingsPreset, Types.CustomTrackingProtectionSettingsMiscellaneous>, SciterMapping.Mapping.TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsMiscellaneousMapper>();
            IoC.Register<IMapper<TrackingProtectionSettingsPreset, Types.CustomTrackingProtectionSettings>, SciterMapping.Mapping.TrackingProtectionSettingsPresetToCustomTrackingProtectionSettingsMapper>();
        }

        /// <summary>
        /// Register mappers for advanced settings types
        /// </summary>
        private static void RegisterAdvancedSettingsTypesMappers()
        {
            // Scalar advanced settings are auto-copied. RepeatedStringAdvancedSetting has its own
            // mapper, and so do the seven WindowsAdvancedSettings projections further down.
            AutoMap<StringAdvancedSetting, Types.StringAdvancedSetting>();
            AutoMap<BooleanAdvancedSetting, Types.BooleanAdvancedSetting>();
            IoC.Register<IMapper<RepeatedStringAdvancedSetting, Types.RepeatedStringAdvancedSetting>, SciterMapping.Mapping.RepeatedStringAdvancedSettingMapper>();
            AutoMap<Uint32AdvancedSetting, Types.Uint32AdvancedSetting>();
            AutoMap<BlockingModeAdvancedSetting, Types.BlockingModeAdvancedSetting>();
            AutoMap<DnsFallbackModeAdvancedSetting, Types.DnsFallbackModeAdvancedSetting>();
            AutoMap<SecureDnsFilteringMethodAdvancedSetting, Types.SecureDnsFilteringMethodAdvancedSetting>();
            // WindowsAdvancedSettings maps into each Sciter section separately and also into the
            // whole Sciter WindowsAdvancedSettings. A caller resolves the section it needs by
            // destination type.
            IoC.Register<IMapper<WindowsAdvancedSettings, Types.ExcludeAppsFromFiltering>, SciterMapping.Mapping.ExcludeAppsFromFilteringMapper>();
            IoC.Register<IMapper<WindowsAdvancedSettings, Types.ExcludeIpRangesFromFiltering>, SciterMapping.Mapping.ExcludeIpRangesFromFilteringMapper>();
            IoC.Register<IMapper<WindowsAdvancedSettings, Types.TcpKeepaliveForOutgoingSockets>, SciterMapping.Mapping.TcpKeepaliveForOutgoingSocketsMapper>();
            IoC.Register<IMapper<WindowsAdvancedSettings, Types.DnsFallbackSettings>, SciterMapping.Mapping.DnsFallbackSettingsMapper>();
            IoC.Register<IMapper<WindowsAdvancedSettings, Types.BlockingModeForDnsRules>, SciterMapping.Mapping.BlockingModeForDnsRulesMapper>();
            IoC.Register<IMapper<WindowsAdvancedSettings, Types.FilterSecureDns>, SciterMapping.Mapping.FilterSecureDnsMapper>();
            IoC.Register<IMapper<WindowsAdvancedSettings, Types.WindowsAdvancedSettings>, SciterMapping.Mapping.AdvancedSettingsMapper>();
        }

        /// <summary>
        /// Register mappers for sharing
        /// </summary>
        private static void RegisterSharingMappers()
        {
            // Imported settings arrive as EntireConfiguration and are mapped to the Sciter type
            // for settings from an import URL. It is the only mapper in this group.
            IoC.Register<IMapper<Sollenix.Commons.Model.Settings.EntireConfiguration, Types.SettingsFromImportUrl>, SciterMapping.Mapping.EntireConfigurationToSettingsFromImportUrlMapper>();
        }

        /// <summary>
        /// Register service UI enum mappings(must register in services)
        /// </summary>
        internal static void RegisterServiceUiEnumMappings()
        {
            // These pairs connect the service model enums to the UI Models enums, a separate layer
            // from the Sciter pairs in RegisterEnumMappings. Several enums, such as the blocking
            // mode, protection state and driver type, are registered in both places.
            BidirectionalMappingHelper.Register(ServiceModels.BlockingMode.SendHttp403Error, Models.BlockingMode.SendHttp403Error);
            BidirectionalMappingHelper.Register(ServiceModels.BlockingMode.UnspecifiedAddress, Models.BlockingMode.UnspecifiedAddress);
            BidirectionalMappingHelper.Register(ServiceModels.BlockingMode.Ipv4Address, Models.BlockingMode.Ipv4Address);
            BidirectionalMappingHelper.Register(ServiceModels.BlockingMode.Ipv6Address, Models.BlockingMode.Ipv6Address);

            BidirectionalMappingHelper.Register(ServiceModels.DnsFallbackMode.Enabled, Models.DnsFallbackMode.Enabled);
            BidirectionalMappingHelper.Register(ServiceModels.DnsFallbackMode.Disabled, Models.DnsFallbackMode.Disabled);
            BidirectionalMappingHelper.Register(ServiceModels.DnsFallbackMode.Failsafe, Models.DnsFallbackMode.Failsafe);

            BidirectionalMappingHelper.Register(ServiceModels.SecureDnsFilteringMethod.DoH, Models.SecureDnsFilteringMethod.DoH);
            BidirectionalMappingHelper.Register(ServiceModels.SecureDnsFilteringMethod.Plain1, Models.SecureDnsFilteringMethod.Plain1);
            BidirectionalMappingHelper.Register(ServiceModels.SecureDnsFilteringMethod.Plain2, Models.SecureDnsFilteringMethod.Plain2);

            BidirectionalMappingHelper.Register(ServiceModels.ApplicationCategory.Browsers, Models.ApplicationCategory.Browsers);
            BidirectionalMappingHelper.Register(ServiceModels.ApplicationCategory.Email, Models.ApplicationCategory.Email);
            BidirectionalMappingHelper.Register(ServiceModels.ApplicationCategory.Messengers, Models.ApplicationCategory.Messengers);
            BidirectionalMappingHelper.Register(ServiceModels.ApplicationCategory.Gaming, Models.ApplicationCategory.Gaming);

            BidirectionalMappingHelper.Register(ServiceModels.UserRulesType.Manual, Models.UserRulesType.Manual);
            BidirectionalMappingHelper.Register(ServiceModels.UserRulesType.Statistic, Models.UserRulesType.Statistic);

            BidirectionalMappingHelper.Register(ServiceModels.TrackingSettingsLevel.Basic, Models.TrackingSettingsLevel.Basic);
            BidirectionalMappingHelper.Register(ServiceModels.TrackingSettingsLevel.Custom, Models.TrackingSettingsLevel.Custom);
            BidirectionalMappingHelper.Register(ServiceModels.TrackingSettingsLevel.Medium, Models.TrackingSettingsLevel.Medium);
            BidirectionalMappingHelper.Register(ServiceModels.TrackingSettingsLevel.Strict, Models.TrackingSettingsLevel.Strict);

            // On this layer both sides name the unknown protection state Unknown, unlike the
            // Undefined-to-Unknown pair used for the Sciter types.
            BidirectionalMappingHelper.Register(ServiceModels.ProtectionState.Unknown, Models.ProtectionState.Unknown);
            BidirectionalMappingHelper.Register(ServiceModels.ProtectionState.Enabled, Models.ProtectionState.Enabled);
            BidirectionalMappingHelper.Register(ServiceModels.ProtectionState.ApplyingSettings, Models.ProtectionState.ApplyingSettings);
            BidirectionalMappingHelper.Register(ServiceModels.ProtectionState.StopProtectionRequested, Models.ProtectionState.StopProtectionRequested);
            BidirectionalMappingHelper.Register(ServiceModels.ProtectionState.AttemptToStopProtection, Models.ProtectionState.AttemptToStopProtection);
            BidirectionalMappingHelper.Register(ServiceModels.ProtectionState.Disabled, Models.ProtectionState.Disabled);

            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.Unknown, Models.RestartReason.Unknown);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.SomethingWentWrongAfterApplyingSettings, Models.RestartReason.SomethingWentWrongAfterApplyingSettings);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.AdapterNameWasNotFound, Models.RestartReason.AdapterNameWasNotFound);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.FilteringNeedsToBeRestarted, Models.RestartReason.FilteringNeedsToBeRestarted);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.FilteringWasStoppedAutomatically, Models.RestartReason.FilteringWasStoppedAutomatically);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.FilteringDidntStart, Models.RestartReason.FilteringDidntStart);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.FilteringDidntStop, Models.RestartReason.FilteringDidntStop);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.AdapterBecameNotAvailable, Models.RestartReason.AdapterBecameNotAvailable);
            BidirectionalMappingHelper.Register(ServiceModels.RestartReason.FilteringShuttingDown, Models.RestartReason.FilteringShuttingDown);

            BidirectionalMappingHelper.Register(ServiceModels.StatisticsPeriod.Today, Models.StatisticsPeriod.Today);
            BidirectionalMappingHelper.Register(ServiceModels.StatisticsPeriod.LastWeek, Models.StatisticsPeriod.LastWeek);
            BidirectionalMappingHelper.Register(ServiceModels.StatisticsPeriod.LastMonth, Models.StatisticsPeriod.LastMonth);
            BidirectionalMappingHelper.Register(ServiceModels.StatisticsPeriod.AllTime, Models.StatisticsPeriod.AllTime);

            BidirectionalMappingHelper.Register(ServiceModels.ApplicationUpdateStatus.Unknown, Models.ApplicationUpdateStatus.Unknown);
            BidirectionalMappingHelper.Register(ServiceModels.ApplicationUpdateStatus.Available, Models.ApplicationUpdateStatus.Available);
            BidirectionalMappingHelper.Register(ServiceModels.ApplicationUpdateStatus.UpToDate, Models.ApplicationUpdateStatus.UpToDate);

            BidirectionalMappingHelper.Register(ServiceModels.EntityType.Filter, Models.EntityType.Filter);
            BidirectionalMappingHelper.Register(ServiceModels.EntityType.Extension, Models.EntityType.Extension);
            BidirectionalMappingHelper.Register(ServiceModels.EntityType.Application, Models.EntityType.Application);
            // One status name differs between the layers: the service value Failed pairs with the
            // UI value FailedToUpdate. FailedToCheck and the other statuses keep the same names on
            // both sides.
            BidirectionalMappingHelper.Register(ServiceModels.EntityUpdateStatus.SuccessfullyUpdated, Models.EntityUpdateStatus.SuccessfullyUpdated);
            BidirectionalMappingHelper.Register(ServiceModels.EntityUpdateStatus.InProgress, Models.EntityUpdateStatus.InProgress);
            BidirectionalMappingHelper.Register(ServiceModels.EntityUpdateStatus.FailedToCheck, Models.EntityUpdateStatus.FailedToCheck);
            BidirectionalMappingHelper.Register(ServiceModels.EntityUpdateStatus.Failed, Models.EntityUpdateStatus.FailedToUpdate);
            BidirectionalMappingHelper.Register(ServiceModels.EntityUpdateStatus.UpToDate, Models.EntityUpdateStatus.UpToDate);

            BidirectionalMappingHelper.Register(ServiceModels.LicenseType.Personal, Models.LicenseType.Personal);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseType.Trial, Models.LicenseType.Trial);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseType.Family, Models.LicenseType.Family);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseType.Beta, Models.LicenseType.Beta);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseType.Premium, Models.LicenseType.Premium);

            BidirectionalMappingHelper.Register(ServiceModels.LicenseStatus.Free, Models.LicenseStatus.Free);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseStatus.Expired, Models.LicenseStatus.Expired);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseStatus.Tampered, Models.LicenseStatus.Tampered);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseStatus.Blocked, Models.LicenseStatus.Blocked);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseStatus.VerifyRequired, Models.LicenseStatus.VerifyRequired);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseStatus.ResetRequired, Models.LicenseStatus.ResetRequired);
            BidirectionalMappingHelper.Register(ServiceModels.LicenseStatus.ApplicationRefreshRequired, Models.LicenseStatus.ApplicationRefreshRequired);

            BidirectionalMappingHelper.Register(ServiceModels.TrialStatus.NotStarted, Models.TrialStatus.NotStarted);
            BidirectionalMappingHelper.Register(ServiceModels.TrialStatus.Expired, Models.TrialStatus.Expired);

            BidirectionalMappingHelper.Register(ServiceModels.TrialType.NotUsed, Models.TrialType.NotUsed);
            BidirectionalMappingHelper.Register(ServiceModels.TrialType.StandardTrial, Models.TrialType.StandardTrial);

            BidirectionalMappingHelper.Register(ServiceModels.SubscriptionState.NotPurchased, Models.SubscriptionState.NotPurchased);
            BidirectionalMappingHelper.Register(ServiceModels.SubscriptionState.Active, Models.SubscriptionState.Active);
            BidirectionalMappingHelper.Register(ServiceModels.SubscriptionState.Expired, Models.SubscriptionState.Expired);
            BidirectionalMappingHelper.Register(ServiceModels.SubscriptionState.Paused, Models.SubscriptionState.Paused);

            // No Unspecified driver value appears on this layer. The three service driver types
            // pair one to one with the UI ones.
            BidirectionalMappingHelper.Register(ServiceModels.DriverType.Auto, Models.DriverType.Auto);
            BidirectionalMappingHelper.Register(ServiceModels.DriverType.Tdi, Models.DriverType.Tdi);
            BidirectionalMappingHelper.Register(ServiceModels.DriverType.Ndis, Models.DriverType.Ndis);

            BidirectionalMappingHelper.Register(ServiceModels.ProxySettingsType.SystemDefault, Models.ProxySettingsType.SystemDefault);
            BidirectionalMappingHelper.Register(ServiceModels.ProxySettingsType.NoProxy, Models.ProxySettingsType.NoProxy);
            BidirectionalMappingHelper.Register(ServiceModels.ProxySettingsType.Manual, Models.ProxySettingsType.Manual);

            BidirectionalMappingHelper.Register(ServiceModels.ProxyType.Http, Models.ProxyType.Http);
            BidirectionalMappingHelper.Register(ServiceModels.ProxyType.Socks4, Models.ProxyType.Socks4);
            BidirectionalMappingHelper.Register(ServiceModels.ProxyType.Socks5, Models.ProxyType.Socks5);

            BidirectionalMappingHelper.Register(ServiceModels.FilterType.Custom, Models.FilterType.Custom);
            BidirectionalMappingHelper.Register(ServiceModels.FilterType.Standard, Models.FilterType.Standard);

            BidirectionalMappingHelper.Register(ServiceModels.ExtensionType.SollenixUserscript, Models.ExtensionType.SollenixUserscript);
            BidirectionalMappingHelper.Register(ServiceModels.ExtensionType.CustomUserscript, Models.ExtensionType.CustomUserscript);

            BidirectionalMappingHelper.Register(ServiceModels.BrowserApplicationState.NotInstalled, Models.BrowserApplicationState.NotInstalled);
            BidirectionalMappingHelper.Register(ServiceModels.BrowserApplicationState.WindowsStore, Models.BrowserApplicationState.WindowsStore);
            BidirectionalMappingHelper.Register(ServiceModels.BrowserApplicationState.Installed, Models.BrowserApplicationState.Installed);
            BidirectionalMappingHelper.Register(ServiceModels.BrowserApplicationState.UnknownToken, Models.BrowserApplicationState.UnknownToken);

            // Only the Error and Trace log levels are paired. No other LogLevel member is
            // registered in this method.
            BidirectionalMappingHelper.Register(ServiceModels.LogLevel.Error, Models.LogLevel.Error);
            BidirectionalMappingHelper.Register(ServiceModels.LogLevel.Trace, Models.LogLevel.Trace);

            // Filter update intervals are paired member by member, eight values from a one-time
            // update up to thirty days.
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.OneTimeUpdate, Models.FilterUpdateInterval.OneTimeUpdate);
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.Hour1, Models.FilterUpdateInterval.Hour1);
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.Hour6, Models.FilterUpdateInterval.Hour6);
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.Hour12, Models.FilterUpdateInterval.Hour12);
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.Hour24, Models.FilterUpdateInterval.Hour24);
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.FiveDays, Models.FilterUpdateInterval.FiveDays);
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.TenDays, Models.FilterUpdateInterval.TenDays);
            BidirectionalMappingHelper.Register(ServiceModels.FilterUpdateInterval.ThirtyDays, Models.FilterUpdateInterval.ThirtyDays);

            BidirectionalMappingHelper.Register(ServiceModels.UpdateChannel.Release, Models.UpdateChannel.Release);
            BidirectionalMappingHelper.Register(ServiceModels.UpdateChannel.Beta, Models.UpdateChannel.Beta);
            BidirectionalMappingHelper.Register(ServiceModels.UpdateChannel.Fast, Models.UpdateChannel.Fast);
        }

        /// <summary>
        /// Register service UI mappers
        /// </summary>
        internal static void RegisterServiceUiMappers()
        {
            // Most pairs in this method are AutoMap property copies. Eleven use hand-written
            // service mapper classes registered with IoC.Register directly, such as
            // AntiDpiConfigurationServiceMapper and EntitiesUpdateResultServiceMapper.
            AutoMap<ServiceModels.BooleanAdvancedSetting, Models.BooleanAdvancedSetting>();
            AutoMap<ServiceModels.StringAdvancedSetting, Models.StringAdvancedSetting>();
            AutoMap<ServiceModels.Uint32AdvancedSetting, Models.Uint32AdvancedSetting>();
            AutoMap<ServiceModels.BlockingModeAdvancedSetting, Models.BlockingModeAdvancedSetting>();
            AutoMap<ServiceModels.DnsFallbackModeAdvancedSetting, Models.DnsFallbackModeAdvancedSetting>();
            AutoMap<ServiceModels.SecureDnsFilteringMethodAdvancedSetting, Models.SecureDnsFilteringMethodAdvancedSetting>();
            AutoMap<ServiceModels.AnnoyancesBlockingSettings, Models.AnnoyancesBlockingSettings>();
            AutoMap<ServiceModels.BrowsingSecuritySettings, Models.BrowsingSecuritySettings>();
            AutoMap<ServiceModels.Company, Models.Company>();
            AutoMap<ServiceModels.Domain, Models.Domain>();
            AutoMap<ServiceModels.RegionalFiltersSettings, Models.RegionalFiltersSettings>();
            AutoMap<ServiceModels.StatisticsSettings, Models.StatisticsSettings>();
            AutoMap<ServiceModels.Timestamp, Models.Timestamp>();
            AutoMap<ServiceModels.WizardSettings, Models.WizardSettings>();
            AutoMap<ServiceModels.UserRule, Models.UserRule>();
            IoC.Register<IMapper<ServiceModels.AntiDpiConfiguration, Models.AntiDpiConfiguration>, AntiDpiConfigurationServiceMapper>();
            AutoMap<ServiceModels.SelfDestructionOfThirdPartyCookiesSettings, Models.SelfDestructionOfThirdPartyCookiesSettings>();
            AutoMap<ServiceModels.SelfDestructionOfFirstPartyCookiesSettings, Models.SelfDestructionOfFirstPartyCookiesSettings>();
            AutoMap<ServiceModels.HideRefererSettings, Models.HideRefererSettings>();
            AutoMap<ServiceModels.HideUserAgentSettings, Models.HideUserAgentSettings>();
            AutoMap<ServiceModels.MaskIpAddressSettings, Models.MaskIpAddressSettings>();
            AutoMap<ServiceModels.TrackingSettingsLevelValue, Models.TrackingSettingsLevelValue>();
            AutoMap<ServiceModels.ManualProxyConfiguration, Models.ManualProxyConfiguration>();
            AutoMap<ServiceModels.ProtectionStateResult, Models.ProtectionStateResult>();
            AutoMap<ServiceModels.StatisticsTraffic, Models.StatisticsTraffic>();
            AutoMap<ServiceModels.StatisticsDataUsage, Models.StatisticsDataUsage>();
            AutoMap<ServiceModels.ApplicationSettings, Models.ApplicationSettings>();
            AutoMap<ServiceModels.User, Models.User>();
            AutoMap<ServiceModels.RegionalFilter, Models.RegionalFilter>();
            AutoMap<ServiceModels.DnsServer, Models.DnsServer>();
            IoC.Register<IMapper<ServiceModels.RepeatedStringAdvancedSetting, Models.RepeatedStringAdvancedSetting>, RepeatedStringAdvancedSettingServiceMapper>();
            IoC.Register<IMapper<ServiceModels.SettingsFromImportUrl, Models.SettingsFromImportUrl>, SettingsFromImportUrlServiceMapper>();
            AutoMap<ServiceModels.TcpKeepaliveForOutgoingSockets, Models.TcpKeepaliveForOutgoingSockets>();
            AutoMap<ServiceModels.BlockingModeForDnsRules, Models.BlockingModeForDnsRules>();
            AutoMap<ServiceModels.FilterSecureDns, Models.FilterSecureDns>();
            AutoMap<ServiceModels.ExcludeAppsFromFiltering, Models.ExcludeAppsFromFiltering>();
            AutoMap<ServiceModels.ExcludeIpRangesFromFiltering, Models.ExcludeIpRangesFromFiltering>();
            AutoMap<ServiceModels.DnsFallbackSettings, Models.DnsFallbackSettings>();
            // Each pair in this method is bound once, so reordering these lines would not change
            // which mapper any Resolve returns.
            AutoMap<ServiceModels.WindowsAdvancedSettings, Models.WindowsAdvancedSettings>();
            AutoMap<ServiceModels.MacOsAdvancedSettings, Models.MacOsAdvancedSettings>();
            AutoMap<ServiceModels.AdvancedSettings, Models.AdvancedSettings>();
            AutoMap<ServiceModels.Application, Models.Application>();
            AutoMap<ServiceModels.MultiApplication, Models.MultiApplication>();
            IoC.Register<IMapper<ServiceModels.DnsProtectionSettings, Models.DnsProtectionSettings>, DnsProtectionSettingsServiceMapper>();
            IoC.Register<IMapper<ServiceModels.DomainsList, Models.DomainsList>, DomainsListServiceMapper>();
            AutoMap<ServiceModels.Filter, Models.Filter>();
            IoC.Register<IMapper<ServiceModels.FilterRules, Models.FilterRules>, FilterRulesServiceMapper>();
            IoC.Register<IMapper<ServiceModels.RegionalFiltersList, Models.RegionalFiltersList>, RegionalFiltersListServiceMapper>();
            AutoMap<ServiceModels.TrialInfo, Models.TrialInfo>();
            AutoMap<ServiceModels.SubscriptionInfo, Models.SubscriptionInfo>();
            AutoMap<ServiceModels.LicenseInfo, Models.LicenseInfo>();
            AutoMap<ServiceModels.License, Models.License>();
            AutoMap<ServiceModels.ProxySettings, Models.ProxySettings>();
            IoC.Register<IMapper<ServiceModels.HttpsSettings, Models.HttpsSettings>, HttpsSettingsServiceMapper>();
            AutoMap<ServiceModels.NetworkSettings, Models.NetworkSettings>();
            IoC.Register<IMapper<ServiceModels.ParentalControlSettings, Models.ParentalControlSettings>, ParentalControlSettingsServiceMapper>();
            AutoMap<ServiceModels.GeneralTrackingProtectionSettings, Models.GeneralTrackingProtectionSettings>();
            AutoMap<ServiceModels.CustomTrackingProtectionSettingsGeneral, Models.CustomTrackingProtectionSettingsGeneral>();
            AutoMap<ServiceModels.CustomTrackingProtectionSettingsTrackingMethods, Models.CustomTrackingProtectionSettingsTrackingMethods>();
            IoC.Register<IMapper<ServiceModels.CustomTrackingProtectionSettingsBrowserAPI, Models.CustomTrackingProtectionSettingsBrowserAPI>, CustomTrackingProtectionSettingsBrowserAPIServiceMapper>();
            AutoMap<ServiceModels.CustomTrackingProtectionSettingsWindowsTracking, Models.CustomTrackingProtectionSettingsWindowsTracking>();
            AutoMap<ServiceModels.CustomTrackingProtectionSettingsMiscellaneous, Models.CustomTrackingProtectionSettingsMiscellaneous>();
            AutoMap<ServiceModels.CustomTrackingProtectionSettings, Models.CustomTrackingProtectionSettings>();
            AutoMap<ServiceModels.ApplicationUpdateResult, Models.ApplicationUpdateResult>();
            AutoMap<ServiceModels.EntityUpdateResult, Models.EntityUpdateResult>();
            IoC.Register<IMapper<ServiceModels.EntitiesUpdateResult, Models.EntitiesUpdateResult>, EntitiesUpdateResultServiceMapper>();
            AutoMap<ServiceModels.EntityUpdateRequest, Models.EntityUpdateRequest>();
            AutoMap<ServiceModels.StatisticsForApplication, Models.StatisticsForApplication>();
            AutoMap<ServiceModels.StatisticsForMultiApplication, Models.StatisticsForMultiApplication>();
            AutoMap<ServiceModels.StatisticsForCompany, Models.StatisticsForCompany>();
            AutoMap<ServiceModels.StatisticsForDomain, Models.StatisticsForDomain>();
            AutoMap<ServiceModels.ExtensionsSettings, Models.ExtensionsSettings>();
            AutoMap<ServiceModels.AdblockingSettings, Models.AdblockingSettings>();
            AutoMap<ServiceModels.EntireSettings, Models.EntireSettings>();
        }

        /// <summary>
        /// Register client service
        /// </summary>
        internal static void RegisterClientWindowsService()
        {
            // Only the interface is bound here. StartServiceIfNeededInternal and the background
            // start task resolve the concrete ClientWindowsService, which has no registration in
            // this file, so TinyIoC builds that class directly.
            IoC.Register<IClientWindowsService, ClientWindowsService>();
        }

        /// <summary>
        /// Register all services
        /// </summary>
        /// <param name="initKey">The unique token of the current client session  for service authorization.</param>
        internal static void RegisterServices(string initKey)
        {
            // The start of registration is logged here, and a second log call closes the method.
            Logger.Info(va.vb.aR());
            // The API client is registered as a ready-made instance, so every Resolve returns this
            // one object. Reading Hub here resolves ITinyMessengerHub from the container, so that
            // hub must already be registered before this method is called.
            IoC.Register<IUiApplicationApiClient>(new UiApplicationApiClient(va.vb.ar(), Hub, initKey));
            IoC.Register<IClientSettingsService, ClientSettingsService>();
            // The reloadable storages, one per settings area plus the applications list, are
            // interface keys. Each is created on first Resolve and shared after that.
            IoC.Register<IReloadableStorage<DnsSettings>, DnsSettingsStorage>();
            IoC.Register<IReloadableStorage<GeneralSettings>, GeneralSettingsStorage>();
            IoC.Register<IReloadableStorage<NetworkSettings>, NetworkSettingsStorage>();
            IoC.Register<IReloadableStorage<ProtectionSettings>, ProtectionSettingsStorage>();
            IoC.Register<IReloadableStorage<UserscriptSettings>, UserscriptSettingsStorage>();
            IoC.Register<IReloadableStorage<WindowsAdvancedSettings>, WindowsAdvancedSettingsStorage>();
            IoC.Register<IReloadableStorage<StatisticsSettings>, StatisticsSettingsStorage>();
            IoC.Register<IClientRegionsListService, ClientRegionsListService>();
            IoC.Register<IClientExtensionService, ClientExtensionService>();
            IoC.Register<IReloadableStorage<List<Application>>, ApplicationsStorage>();
            IoC.Register<IReloadableStorage<AnnoyancesSettings>, AnnoyancesSettingsStorage>();
            IoC.Register<IClientAnnoyancesConsentDialogService, ClientAnnoyancesConsentDialogService>();
            // The concrete ClientFilterSubscriptionService is resolved once, and that object is
            // registered under its own class. Its constructor can only rely on bindings made above
            // this line.
            IoC.Register<ClientFilterSubscriptionService>(IoC.Resolve<ClientFilterSubscriptionService>());
            // Resolving the class again now returns the instance just registered, so that same
            // object also answers for IClientFilterSubscriptionService.
            IoC.Register<IClientFilterSubscriptionService>(IoC.Resolve<ClientFilterSubscriptionService>());
            var filterRuleService = IoC.Resolve<ClientFilterSubscriptionService>();
            // A third resolve returns the same object again. Filter subscription requests and
            // filter rule requests therefore share one instance and its state.
            IoC.Register<IClientFilterRuleService>(filterRuleService);
            // This adds the Sciter mapping provider and the installed-application comparer with
            // explicit lifetimes before any service that might use them is built.
            RegisterSciterClientUtils();
            IoC.Register<IClientLicenseService, ClientLicenseService>();
            IoC.Register<IClientAuthenticationStateService, ClientAuthenticationStateService>();
            IoC.Register<IClientStatisticService, ClientStatisticService>();
            IoC.Register<IBackendClient, BackendClient>();
            IoC.Register<IClientTelemetryService, ClientTelemetryService>();
            IoC.Register<IClientPageViewTelemetryService, ClientPageViewTelemetryService>();
            IoC.Register<IClientNavigationStateService, ClientNavigationStateService>();
            IoC.Register<IClientProtectionService, ClientProtectionService>();
            IoC.Register<IClientSupportService, ClientSupportService>();
            IoC.Register<IClientWindowsManagementService, ClientWindowsManagementService>();
            IoC.Register<IApplicationMetaService, ClientApplicationMetaService>();
            IoC.Register<IClientAppsManagementService, ClientAppsManagementService>();
            IoC.Register<IClientVpnPromoService, ClientVpnPromoService>();
            // Construction of the apps management service is forced now, during registration.
            // Anything its constructor resolves must already be bound above, because later
            // bindings are not yet present.
            IoC.Resolve<IClientAppsManagementService>();

            // Crash reporting is bound to the client implementations: configuration first, then
            // the report service under its fully qualified name.
            IoC.Register<IProgramConfigurationService, ClientCrashReportConfiguration>();
            IoC.Register<ICrashReportService, SolleNix.UI.Service.Impl.ClientProgramCrashReportService>();

            // ClientDomainsListService is bound under two interfaces. As separate registrations
            // they produce two separate shared instances, not one object in two roles as with the
            // filter subscription service.
            IoC.Register<IClientDomainsListService, ClientDomainsListService>();
            IoC.Register<SciterMapping.Helpers.DomainsListObserver.IDomainsListObservable, ClientDomainsListService>();
            // Observers are multi-instance. Each Resolve of IDomainsListObserver returns a new
            // DomainsListObserver, overriding the shared default for interface keys.
            IoC.Register<SciterMapping.Helpers.DomainsListObserver.IDomainsListObserver, SciterMapping.Helpers.DomainsListObserver.DomainsListObserver>().AsMultiInstance();

            // IClientHttpsExclusionsService is bound again near the end of this method. The later
            // call replaces this binding, so the difference only matters to a Resolve that happens
            // in between, such as one from the eager resolves below.
            IoC.Register<IClientHttpsExclusionsService, ClientHttpsExclusionsService>();

            IoC.Register<IClientEvExclusionsService, ClientEvExclusionsService>();
            IoC.Register<IClientRateUsService, ClientRateUsService>();

            // Mappers and mediator types are bound here, before the eager resolves, so any service
            // built in ResolveServices can already resolve them.
            RegisterMappers();
            RegisterMediatorTypes();
            Sollenix.Commons.DeveloperConfigUtils.Register(IoC);
            // AsSingleton gives one shared ClientUpdateConfiguration whether UpdateConfiguration
            // is an interface or a class, since for a class TinyIoC would otherwise build a new
            // object on each Resolve.
            IoC.Register<UpdateConfiguration, ClientUpdateConfiguration>().AsSingleton();
            IoC.Register<IClientUpdateServiceLocal, ClientUpdateServiceLocal>();
            IoC.Register<IClientFilteringLogService, ClientFilteringLogService>();
            IoC.Register<IClientAccessService, ClientAccessService>();
            IoC.Register<IClientBrowserService, ClientBrowserService>();
            IoC.Register<IClientBrowserAssistantService, ClientBrowserAssistantService>();
            IoC.Register<IClientExpiredSalesScreenService, ClientExpiredSalesScreenService>();
            IoC.Register<IClientIpcSinkService, ClientIpcSinkService>();
            IoC.Register<IErrorHandlerService, ErrorHandlerService>();

            // A handful of services are built right away. Services built here cannot depend on the
            // four bindings that follow this call.
            ResolveServices();

            IoC.Register<IClientUserConfigurationService, ClientUserConfigurationService>();
            IoC.Register<IClientCustomProtocolCommandService, ClientCustomProtocolCommandService>();
            IoC.Register<IClientUserRuleService, ClientUserRuleService>();
            IoC.Register<IClientHttpsExclusionsService, ClientHttpsExclusionsService>();
            Logger.Info(va.vb.aS());
        }

        /// <summary>
        /// Resolves four services only to construct them, and the return values are dropped.
        /// ClientPushNotificationService has no registration in this file, so TinyIoC builds the
        /// class directly, while the three interfaces yield the shared instances that later Resolve
        /// calls also receive.
        /// </summary>
        private static void ResolveServices()
        {
            IoC.Resolve<ClientPushNotificationService>();

            IoC.Resolve<IClientBrowserService>();
            IoC.Resolve<IClientStatisticService>();
            IoC.Resolve<IErrorHandlerService>();
        }

        /// <summary>
        /// IMappingProvider and MappingProvider are the aliases at the top of the file for the
        /// FilterSubscriptionRuleUI-to-string provider. It is made multi-instance so each consumer
        /// gets its own, while the concrete equality comparer is a single shared instance.
        /// </summary>
        private static void RegisterSciterClientUtils()
        {
            IoC.Register<IMappingProvider, MappingProvider>().AsMultiInstance();
            IoC.Register<Sollenix.Commons.Utils.InstalledApplicationIdEqualityComparer>().AsSingleton();
        }

        /// <summary>
        /// Registers a connection to the service.
        /// </summary>
        public static void Connect()
        {
            // The sequence is: return if already connected, announce the attempt on the Hub, make
            // sure the service process is up, check again, then connect and announce success.
            try
            {
                var clientApi = IoC.Resolve<IUiApplicationApiClient>();
                // When already connected, nothing is published, so a repeated call returns quietly
                // without sending any Hub message.
                if (clientApi.IsConnected)
                    return;

                Hub.Publish(new ClientConnectionInProgressMessage());

                // This call can block for a long time. Under the shared lock it waits up to 90
                // seconds, or 30 seconds to five minutes when no process was running, for the
                // singleton mutex, and it throws if that wait fails.
                StartServiceIfNeeded();

                // The check is repeated because the client may have connected while
                // StartServiceIfNeeded was waiting, possibly through another thread calling
                // Connect.
                if (clientApi.IsConnected)
                    return;

                // Any exception from here or above skips the success message and goes to the
                // catches. That includes the InvalidOperationException thrown when the mutex wait
                // fails.
                clientApi.Connect();

                var successMessage = new ClientConnectionSuccessMessage();
                Hub.Publish(successMessage);
            }
            catch (ObjectDisposedException)
            {
                // A disposed object ends the attempt with only an info log entry. Unlike other
                // failures, no message is published on the Hub in this case.
                Logger.Info(va.vb.al());
            }
            catch (Exception ex)
            {
                // Subscribers hear about the failure before it is logged. The message is built
                // with no arguments, so the exception does not travel with it.
                var errorMessage = new ClientConnectionErrorMessage();

                Hub.Publish(errorMessage);

                Logger.Error(va.vb.aM(), ex);
            }
        }

        /// <summary>
        /// Registers a connection to the service with start service if this necessary
        /// </summary>
        public static void StartServiceIfNeeded()
        {
            // Every caller takes m_SyncRoot, so only one thread at a time checks and starts the
            // service. A second caller waits here, possibly through the first caller's entire
            // mutex wait.
            lock (m_SyncRoot)
                StartServiceIfNeededInternal();
        }

        /// <summary>
        /// Registers a connection to the service with start service if this necessary
        /// </summary>
        private static void StartServiceIfNeededInternal()
        {
            // This resolves the concrete ClientWindowsService rather than IClientWindowsService,
            // so it is not the shared instance bound to that interface.
            var windowsSvc = IoC.Resolve<ClientWindowsService>();
            // Each branch below sets this value, and the final mutex wait uses it.
            TimeSpan timeoutForWaitingMutex;

            // The branch depends on whether ProcessUtils reports the watched process as running.
            // In the running case, the code must first decide whether an earlier instance is still
            // shutting down before it schedules a new start.
            if (ProcessUtils.IsProcessRunning(va.vb.am(), false))
            {
                // This stays true unless a branch below decides against a new start. The
                // background start is scheduled only when it is true.
                var servicePreviousSucceeded = true;

                // If the singleton mutex already exists, the pending flag file is deleted and no
                // new start is scheduled. The code then only waits for that mutex.
                if (TryCleanupStalePendingFlag())
                {
                    Logger.Info(va.vb.aN());
                    servicePreviousSucceeded = false;
                }
                else
                {
                    // Otherwise, a pending flag file together with a running process counts as a
                    // stop in progress. ThreadingUtils.WaitFor waits at most 30 seconds for
                    // IsServiceStopping to turn false.
                    if (IsServiceStopping())
                    {
                        Logger.Info(va.vb.an());
                        servicePreviousSucceeded = ThreadingUtils.WaitFor(() => !IsServiceStopping(), SERVICE_STOP_WAIT_TIMEOUT);
                        if (servicePreviousSucceeded)
                            Logger.Info(va.vb.aO());
                        else
                        {
                            // The stop did not finish in time, so a further stop is requested. The
                            // result is then taken from a fresh IsServiceStopping check.
                            Logger.Warn(va.vb.ao());
                            // isWaitForRun false means this call does not block. Whether the
                            // stop has taken effect is re-read from the flag file and the
                            // process right after.
                            windowsSvc.StopWindowsService(isWaitForRun: false, waitTimeout: TimeSpan.Zero);
                            servicePreviousSucceeded = IsServiceStopping();
                        }
                    }
                }

                // In this branch the wait is 60 + 30 = 90 seconds. That covers up to 30 seconds
                // for the old process to exit plus one minute for the new one to become ready.
                timeoutForWaitingMutex = SERVICE_READY_WAIT_TIMEOUT + SERVICE_STOP_WAIT_TIMEOUT;

                // The start runs on a background task. This method goes straight on to the mutex
                // wait while that task waits for the old process.
                if (servicePreviousSucceeded)
                    StartNewOrFollowExistingService();
            }
            else
            {
                // When no process is running, the wait length depends on system uptime: five
                // minutes within the first fifteen minutes after boot, thirty seconds otherwise.
                timeoutForWaitingMutex = GetTimeoutForWaitingMutex();
                // The process is not running, so a start is issued without blocking.
                // Readiness is detected only through the singleton mutex wait below.
                windowsSvc.StartWindowsService(isWaitForRun: false, waitTimeout: TimeSpan.Zero);
            }

            // Both branches end here. A false result raises InvalidOperationException, which
            // Connect turns into an error message on the Hub. The mutex name is the same
            // va.vb.aP() value that TryCleanupStalePendingFlag checks.
            if (!IpcUtils.WaitForSingletonMutex(timeoutForWaitingMutex, va.vb.aP()))
            {
                throw new InvalidOperationException(va.vb.ap());
            }
        }

        /// <summary>
        /// Returns false, doing nothing, when the singleton mutex is absent. When the mutex exists,
        /// it logs a warning, deletes the pending flag file through FileUtils.DeleteQuietly and
        /// returns true, which makes the caller skip a new start.
        /// </summary>
        private static bool TryCleanupStalePendingFlag()
        {
            if (!IpcUtils.IsSingletonMutexExists(va.vb.aP()))
                return false;
            Logger.Warn(va.vb.aQ());
            FileUtils.DeleteQuietly(Sollenix.Commons.Settings.Locations.PendingFlagFile);
            return true;
        }

        /// <summary>
        /// Detects that service still in closing process
        /// </summary>
        /// <returns><c>true</c> when these conditions are met: pending flag still exists and service monitor still running</returns>
        private static bool IsServiceStopping()
        {
            // Both conditions must hold. A flag file left behind after the process exited does not
            // count as stopping, and neither does a running process without the flag. Both are
            // read fresh on every call, so repeated checks see changes.
            return File.Exists(Sollenix.Commons.Settings.Locations.PendingFlagFile) && ProcessUtils.IsProcessRunning(va.vb.am(), false);
        }

        /// <summary>
        /// Try to start new service instance and wait for ready state. Follows for existing service instance waiting for a singleton mutex.
        /// </summary>
        private static void StartNewOrFollowExistingService()
        {
            // This local function runs on the thread pool. It waits up to 30 seconds for the
            // process to be gone, returns without starting anything if it is still running, and
            // otherwise issues a non-blocking start.
            void startNewOrFollowExsistingService()
            {
                Logger.Info(va.vb.ql());

                // On timeout nothing is started, and the outcome rests entirely on the caller's
                // mutex wait.
                if (!ThreadingUtils.WaitFor(() => !ProcessUtils.IsProcessRunning(va.vb.am(), false), SERVICE_STOP_WAIT_TIMEOUT))
                {
                    return;
                }

                Logger.Info(va.vb.qM());

                // Resolved inside the task, so the task uses its own ClientWindowsService object
                // rather than the one the caller resolved.
                var windowsSvc = IoC.Resolve<ClientWindowsService>();
                // The old process has already exited by this point; the start does not block,
                // the caller waits for the singleton mutex.
                windowsSvc.StartWindowsService(isWaitForRun: false, waitTimeout: TimeSpan.Zero);
            }

            // Submitting returns at once, and nothing here waits for or inspects the task.
            // StartServiceIfNeeded can therefore release its lock while the task is still running.
            FastThreadPool.SubmitTask(startNewOrFollowExsistingService);
        }

        /// <summary>
        /// Registers a IPC messages Hub
        /// </summary>
        public static ITinyMessengerHub Hub
        {
            // The messenger hub is resolved from the container on first use and cached in
            // m_MessengerHub. Later reads return the cached object even if the container's binding
            // changes afterwards.
            get
            {
                if (m_MessengerHub != null)
                    return m_MessengerHub;

                m_MessengerHub = IoC.Resolve<ITinyMessengerHub>();
                return m_MessengerHub;
            }
        }

        /// <summary>
        /// Environment.TickCount counts milliseconds since system start, and 900000 ms is fifteen
        /// minutes. For example, 120000 (two minutes after boot) gives five minutes, while 3600000
        /// gives thirty seconds. TickCount is a 32-bit value that turns negative after about 24.9
        /// days of uptime, and the &gt; 0 test sends such readings to the thirty-second branch.
        /// </summary>
        private static TimeSpan GetTimeoutForWaitingMutex()
        {
            // Если время работы системы меньше 15 минут, то это компьютер только-только включили
            return Environment.TickCount > 0 && Environment.TickCount < 900000
                ? TimeSpan.FromMinutes(5)
                : TimeSpan.FromSeconds(30);
        }

        #endregion
    }
}
