/*
 * Assembles a SettingsConfiguration from the settings services' current objects and from values
 * read through the preferences service. Create treats the store as populated when a stored
 * application or schema version is present. In that case it loads the userscripts once and derives
 * the disabled-path list and the per-script GM properties from that same list. With
 * isOnlyUserscriptNeeded set, the protection, network, DNS, filter, domains-list and application
 * sections are left unset, and only the userscripts plus the statistics, public-suffix, annoyances
 * and wizard sections are filled. On an empty store the result only gets one empty DomainsList per
 * DomainsListType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Settings;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Enums;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Global.Settings;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Database;
using Sollenix.Service.Feedback;
using Sollenix.Service.Models.Models.Obsolete.Settings;
using Sollenix.Service.Userscripts;

namespace Sollenix.Service.Settings.SettingConfigurationHelpers.Impl
{
    /// <inheritdoc />
    public class SettingsConfigurationCreateHelper : ISettingsConfigurationCreateHelper
    {
        private readonly IDnsSettingsService _dnsSettingsService;
        private readonly IGeneralSettingsService _generalSettingsService;
        private readonly IAppManagementSettingsService _appManagementSettingsService;
        /// <summary>
        /// Source of per-userscript GM key/value properties; the GM-properties helper tolerates a
        /// null value here and then returns an empty map.
        /// </summary>
        private readonly IGmStorage _gmStorage;
        private readonly INetworkConfigurationService _networkConfigurationService;
        private readonly IPreferencesService _preferencesService;
        private readonly IProtectionSettingsService _protectionSettingsService;
        private readonly IUserscriptSettingsService _userscriptSettingsService;
        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;
        private readonly IWindowsAdvancedSettingsService _windowsAdvancedSettingsService;
        private readonly IAdvancedSettingsService _advancedSettingsService;
        /// <summary>
        /// Supplies RateUsInfo; like the other settings services above, it is read only on the
        /// desktop path of Create.
        /// </summary>
        private readonly IRateUsServiceState _rateUsServiceState;

        /// <summary>
        /// SetSettings helper constructor
        /// </summary>
        public SettingsConfigurationCreateHelper(
            IPreferencesService preferencesService,
            IGmStorage gmStorage,
            IProtectionSettingsService protectionSettingsService,
            INetworkConfigurationService networkConfigurationService,
            IGeneralSettingsService generalSettingsService, 
            IAppManagementSettingsService appManagementSettingsService,
            IDnsSettingsService dnsSettingsService,
            IUserscriptSettingsService userscriptSettingsService,
            IFilterSubscriptionStateService filterSubscriptionStateService,
            IWindowsAdvancedSettingsService windowsAdvancedSettingsService,
            IAdvancedSettingsService advancedSettingsService, IRateUsServiceState rateUsServiceState)
        {
            // The constructor only stores the dependencies and checks none for null, so a null
            // service shows up later when Create reads it; the exception is _gmStorage, which the
            // GM-properties helper checks.
            _preferencesService = preferencesService;
            _gmStorage = gmStorage;
            _windowsAdvancedSettingsService = windowsAdvancedSettingsService;
            _networkConfigurationService = networkConfigurationService;
            _protectionSettingsService = protectionSettingsService;
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _generalSettingsService = generalSettingsService;
            _appManagementSettingsService = appManagementSettingsService;
            _dnsSettingsService = dnsSettingsService;
            _userscriptSettingsService = userscriptSettingsService;
            _advancedSettingsService = advancedSettingsService;
            _rateUsServiceState = rateUsServiceState;
        }

        /// <summary>
        /// Creates settings configuration
        /// </summary>
        /// <param name="protocolVersion"></param>
        /// <param name="isOnlyUserscriptNeeded"></param>
        /// <returns></returns>
        public SettingsConfiguration Create(string protocolVersion, bool isOnlyUserscriptNeeded)
        {
            // Local alias used for every store read below; it is also passed to the two initialize
            // helpers, which query the store only when they receive it.
            var preferencesService = _preferencesService;

            // Creating new cause it's reference type
            var settingsConfiguration = new SettingsConfiguration();

            // Try to load existing values
            var applicationVersion = preferencesService.GetApplicationVersion();
            var wizardVersion = preferencesService.GetWizardVersion();
            // Only the application and schema versions decide whether the store is populated; the
            // wizard version is just carried into the result. An empty application version with a
            // non-empty schema version still takes the populated path.
            var schemeVersion = preferencesService.GetSchemaVersion();

            // Is database is not empty
            if (!string.IsNullOrEmpty(applicationVersion) || !string.IsNullOrEmpty(schemeVersion))
            {
                // Userscripts are read before the branch because both the desktop result and the
                // userscript-only result need them, and the same list feeds both derived
                // collections below.
                var userscripts = preferencesService.GetUserscripts();

                // Things related only to desktop app will go in if block
                if (!isOnlyUserscriptNeeded)
                {
                    // The settings objects come straight from the services' properties, so the
                    // result reflects whatever state those services hold at the moment of the
                    // call.
                    settingsConfiguration.ProtocolVersion = protocolVersion;
                    settingsConfiguration.ProtectionSettings = _protectionSettingsService.ProtectionSettings;
                    settingsConfiguration.UserscriptSettings = _userscriptSettingsService.UserscriptSettings;
                    settingsConfiguration.GeneralSettings = _generalSettingsService.GeneralSettings;
                    settingsConfiguration.AppManagementSettings = _appManagementSettingsService.AppManagementSettings;
                    settingsConfiguration.NetworkSettings = _networkConfigurationService.NetworkSettings;
                    settingsConfiguration.RateUsInfo = _rateUsServiceState.RateUsInfo;

                    // Features and providers should always be taken from database
                    settingsConfiguration.DnsFeatures = preferencesService.GetDnsFeatures();

                    settingsConfiguration.DnsSettings = _dnsSettingsService.DnsSettings;
                    settingsConfiguration.DnsProviders = preferencesService.GetDnsProviders();
                    settingsConfiguration.WindowsAdvancedSettings = _windowsAdvancedSettingsService.GetWindowsAdvancedSettings();
                    settingsConfiguration.AdvancedSettings = _advancedSettingsService.GetAdvancedSettings();
                    settingsConfiguration.SchemeVersion = schemeVersion;
                    settingsConfiguration.WizardVersion = wizardVersion;
                    settingsConfiguration.ApplicationVersion = preferencesService.GetApplicationVersion();
                    ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptionGroups = preferencesService.GetFilterGroups();
                    ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptions = _filterSubscriptionStateService.GetAllFilterSubscriptions();
                    ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptionSettings = new Dictionary<FilterSubscriptionType, FilterSubscriptionSettings>()
                    {
                        { FilterSubscriptionType.Ads, preferencesService.GetFilterSubscriptionSettings(FilterSubscriptionType.Ads) },
                        { FilterSubscriptionType.Privacy, preferencesService.GetFilterSubscriptionSettings(FilterSubscriptionType.Privacy) },
                    };
                    ((OldSettingsConfiguration)settingsConfiguration).FilterSubscriptionRules = new List<FilterSubscriptionRules>(); //List will be empty. We migrate custom rules from it in the FilterListsManager
                    settingsConfiguration.TrackingProtectionSettingsPreset = preferencesService.GetTrackingProtectionSettingsCustomPreset();
                    settingsConfiguration.GeneralTrackingProtectionSettings = preferencesService.GetGeneralTrackingProtectionSettings();

                    // Passing the store means that missing or null domains-list entries are filled
                    // from stored lists first, with a fallback to an empty DomainsList per type.
                    InitializeDomainsListsIfNeeded(settingsConfiguration, preferencesService);

                    // Applications are set only when the store returns a non-empty list; otherwise
                    // the property keeps whatever a new SettingsConfiguration gave it.
                    InitializeApplicationsIfNeeded(settingsConfiguration, preferencesService);
                }

                // These userscript assignments run for both desktop callers and userscript-only
                // callers.
                settingsConfiguration.Userscripts = userscripts;
                settingsConfiguration.DisabledUserscriptsPaths = GetDisabledUserscriptsPaths(userscripts);
                // Maps each script name to its stored GM key/value pairs; the map is empty when no
                // GM storage is available.
                settingsConfiguration.UserscriptGmProperties = GetUserscriptGmProperties(_gmStorage, userscripts);

                // Statistics, public suffixes, annoyances and wizard settings are also needed by
                // userscript-only callers, so they sit outside the desktop-only block.
                settingsConfiguration.StatisticsSettings = preferencesService.GetStatisticsSettings();
                settingsConfiguration.PublicSuffixes = preferencesService.GetPublicSuffixes();
                settingsConfiguration.AnnoyancesSettings = preferencesService.GetAnnoyancesSettings();
                settingsConfiguration.WizardSettings = preferencesService.GetWizardSettings();

                return settingsConfiguration;
            }

            // Empty store: no preferences service is passed, so every DomainsListType gets a fresh
            // empty DomainsList and applications are left untouched. Versions and all other
            // sections stay at their defaults.
            InitializeDomainsListsIfNeeded(settingsConfiguration);
            InitializeApplicationsIfNeeded(settingsConfiguration);

            return settingsConfiguration;
        }

        /// <summary>
        /// Create config from List of applications
        /// </summary>
        /// <param name="settingsConfiguration"></param>
        /// <param name="preferencesService"></param>
        private static void InitializeApplicationsIfNeeded(SettingsConfiguration settingsConfiguration, IPreferencesService preferencesService = null)
        {
            // Without a preferences service the null-conditional yields null, and the method
            // returns without touching the configuration.
            var applications = preferencesService?.GetApplications();
            
            // An empty list is treated like null, so an empty stored list never replaces the
            // current value.
            if (applications == null || !applications.Any())
            {
                return;
            }

            settingsConfiguration.Applications = applications;
        }

        /// <summary>
        /// We need to initialize domainsLists with an empty DomainsList if it's not done yet
        /// </summary>
        /// <param name="settingsConfiguration"></param>
        /// <param name="preferencesService"></param>
        public static void InitializeDomainsListsIfNeeded(SettingsConfiguration settingsConfiguration, IPreferencesService preferencesService = null)
        {
            // Creates the dictionary on demand so the loop below can index into it; an existing
            // dictionary keeps its non-null entries.
            if (settingsConfiguration.DomainsLists == null)
            {
                settingsConfiguration.DomainsLists = new Dictionary<DomainsListType, DomainsList>();
            }

            // Walks every declared DomainsListType, so afterwards each type maps to a non-null
            // list.
            foreach (var domainsListType in (DomainsListType[])Enum.GetValues(typeof(DomainsListType)))
            {
                if (!settingsConfiguration.DomainsLists.TryGetValue(domainsListType, out var domainsList) || domainsList == null)
                {
                    // A stored list is preferred; a null service or a null stored value both fall
                    // back to a new empty DomainsList. For example, if one type already has a list
                    // and another maps to null, only the second is looked up and replaced.
                    var newSettingsConfigurationList = preferencesService?.GetDomainsList(domainsListType);

                    settingsConfiguration.DomainsLists[domainsListType] = newSettingsConfigurationList ?? new DomainsList();
                }
            }
        }

        /// <summary>
        /// Returns gm properties for specified userscripts
        /// </summary>
        /// <param name="gmStorage"></param>
        /// <param name="userscripts"></param>
        private static Dictionary<string, Dictionary<string, string>> GetUserscriptGmProperties(IGmStorage gmStorage, List<UserscriptInfo> userscripts)
        {
            var result = new Dictionary<string, Dictionary<string, string>>();

            // Without GM storage the scripts are absent from the map, rather than mapped to empty
            // entries.
            if (gmStorage == null)
            {
                return result;
            }

            foreach (var userscriptInfo in userscripts)
            {
                var gmProperties = gmStorage.GetUserscriptProperties(userscriptInfo.Meta.Name);
                // Entries are keyed by Meta.Name, so a later script with the same name overwrites
                // the earlier entry.
                result[userscriptInfo.Meta.Name] = gmProperties;
            }

            return result;
        }

        /// <summary>
        /// Gets disabled userscripts paths from userscripts list
        /// </summary>
        /// <param name="userscripts"></param>
        private static List<string> GetDisabledUserscriptsPaths(List<UserscriptInfo> userscripts)
        {
            // Enabled scripts add nothing, so the result is empty when every script is enabled or
            // the list is empty.
            var result = new List<string>();

            foreach (var userscriptInfo in userscripts)
            {
                if (!userscriptInfo.IsEnabled)
                {
                    // Disabled scripts are identified by their DownloadUrl, which is what the
                    // returned path list holds.
                    result.Add(userscriptInfo.Meta.DownloadUrl);
                }
            }

            return result;
        }
    }
}
