/*
 * Collects the native API service instances that will be registered with Sciter into one list. The
 * constructor takes 31 service interfaces and stores them as plain objects, so the list can hold
 * services of unrelated types. The list is built once at construction and is not changed by this
 * class afterwards. Anything that reads ApiServices sees the services in the same order as the
 * constructor parameters.
 */
namespace SolleNix.Sciter
{
    using System.Collections.Generic;

    /// <summary>
    /// Provide list ApiServices for register native methods in Sciter
    /// </summary>
    public class SciterServicesProvider
    {
        /// <summary>
        /// List of services with attribute SciterMethodName
        /// </summary>
        public List<object> ApiServices { get; private set; }

        /// <summary>
        /// None of the 31 arguments is checked for null, so a null argument is stored as a null
        /// entry in ApiServices. A new service needs both a new parameter here and a matching entry
        /// in the list below.
        /// </summary>
        public SciterServicesProvider(IAdblockingFilterService adblockingFilterService,
            IAdblockingSettingsService adblockingSettingsService,
            ISollenixVpnSettingsService sollenixVpnSettingsService,
            IAdvancedSettingsService advancedSettingsService,
            IAnnoyancesBlockingSettingsService annoyancesBlockingSettingsService,
            IAppInfoService appInfoService,
            IApplicationSettingsService applicationSettingsService,
            IAppsManagementService appsManagementService,
            IAuthenticationService authenticationService,
            IBrowserAssistantSettingsService browserAssistantSettingsService,
            IBrowsingSecuritySettingsService browsingSecuritySettingsService,
            IDnsProtectionSettingsService dnsProtectionSettingsService,
            IExtensionsSettingsService extensionsSettingsService,
            IFilteringLogService filteringLogService,
            IFilterService filterService,
            IHttpsFilteringService httpsFilteringService,
            IInternalService internalService,
            ILicenseService licenseService,
            INetworkSettingsService networkSettingsService,
            INotifyShownService notifyShownService,
            IParentalControlSettingsService parentalControlSettingsService,
            IProtectionService protectionService,
            IRateUsService rateUsService,
            IRegionalFiltersSettingsService regionalFiltersSettingsService,
            IStatisticsService statisticsService,
            ISupportService supportService,
            ITelemetryService telemetryService,
            ITrackingProtectionSettingsService trackingProtectionSettingsService,
            IUpdateService updateService,
            IUserRuleService userRuleService,
            IWizardService wizardService)
        {
            // The private setter stops the property from being pointed at another list from
            // outside, but the returned list is still mutable, so callers can add or remove
            // services.
            ApiServices = new List<object>()
            {
                adblockingFilterService,
                adblockingSettingsService,
                sollenixVpnSettingsService,
                advancedSettingsService,
                annoyancesBlockingSettingsService,
                appInfoService,
                applicationSettingsService,
                appsManagementService,
                authenticationService,
                browserAssistantSettingsService,
                browsingSecuritySettingsService,
                dnsProtectionSettingsService,
                extensionsSettingsService,
                filteringLogService,
                filterService,
                httpsFilteringService,
                internalService,
                licenseService,
                networkSettingsService,
                notifyShownService,
                parentalControlSettingsService,
                protectionService,
                rateUsService,
                regionalFiltersSettingsService,
                statisticsService,
                supportService,
                telemetryService,
                trackingProtectionSettingsService,
                updateService,
                userRuleService,
                wizardService
            };
        }
    }
}
