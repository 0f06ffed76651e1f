/*
 * Persists the service's settings, versions, filter data, applications, DNS, tracker and registry
 * data by forwarding every call to an injected IPreferencesMapper. Each value is addressed by a
 * type argument plus a key. Single-instance settings all share DEF_DATA_KEY and are told apart
 * only by their type. Plain strings use their own named keys. Collection items are keyed by one of
 * their own properties, such as an id, name, path or enum value. Most methods are one-line reads,
 * writes or removals, and a few batch their saves or loop over enum values or loaded lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Core.Api.Certificate;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Feedback;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Protobuf;
using UserAuthState = Sollenix.Service.Models.UserAuthState;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Statistics;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Global.Model.WindowsRegistry;
using Sollenix.Service.FilterListManager.Migrated;
using SolleNix.Updater;
using SolleNix.Utils.Annotations;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Orm;
using Sollenix.Service.Database;

namespace Sollenix.Service.DataServices
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    public class PreferencesService : IPreferencesService, IOldFiltersPreferencesService
    {
        /// <summary>
        /// Single backend for every read, write and removal; it is set once in the constructor and
        /// never replaced.
        /// </summary>
        private readonly IPreferencesMapper preferencesMapper;
        #region data keys
        /// <summary>
        /// Shared key for every single-instance settings object (network, protection, general, DNS,
        /// license and others); because many types use it, a GetValue&lt;T&gt; call with this key
        /// relies on T to pick the right object.
        /// </summary>
        private const string DEF_DATA_KEY = "default_key";
        /// <summary>
        /// APP_VERSION, SCHEME_VERSION, WIZARD_VERSION and FLM_INTEGRITY_KEY are all read as
        /// string, so these distinct keys are what keep them apart.
        /// </summary>
        private const string APP_VERSION  = "application_version";
        private const string SCHEME_VERSION = "scheme_version";
        private const string WIZARD_VERSION = "wizard_version";
        private const string USER_AUTH_STATE_KEY = "user_auth_state";
        /// <summary>
        /// Key for the single List&lt;string&gt; of public suffixes.
        /// </summary>
        private const string PUBLIC_SUFFIXES_KEY = "public_suffixes";
        private const string FLM_INTEGRITY_KEY = "flm_integrity_key";
        #endregion

        public PreferencesService(IPreferencesMapper preferencesMapper)
        {
            // The two log calls bracket the assignment, so both the start and the end of
            // construction appear in the log.
            Logger.InfoStartCreating(this);

            this.preferencesMapper = preferencesMapper;

            Logger.InfoCompleteCreating(this);
        }

        public string GetApplicationVersion()
        {
            return preferencesMapper.GetValue<string>(APP_VERSION);
        }

        public void SaveApplicationVersion(string version)
        {
            preferencesMapper.SetValue(APP_VERSION, version);
        }

        public string GetSchemaVersion()
        {
            return preferencesMapper.GetValue<string>(SCHEME_VERSION);
        }

        public void SaveSchemaVersion(string version)
        {
            preferencesMapper.SetValue(SCHEME_VERSION, version);
        }

        public string GetWizardVersion()
        {
            return preferencesMapper.GetValue<string>(WIZARD_VERSION);
        }

        public void SaveWizardVersion(string version)
        {
            preferencesMapper.SetValue(WIZARD_VERSION, version);
        }

        /// <summary>
        /// Reads one subscription by its integer filter id, the same key SaveFilterSubscription
        /// writes with, after logging that id.
        /// </summary>
        public FilterSubscription GetFilterSubscription(int filterId)
        {
            Logger.Info("[PreferencesService.GetFilterSubscription] Call. FilterId: '{0}'", filterId);
            
            return preferencesMapper.GetValue<FilterSubscription>(filterId);
        }

        public List<FilterSubscription> GetFilterSubscriptions()
        {
            Logger.Info("[PreferencesService.GetFilterSubscriptions]");

            return preferencesMapper.GetValues<FilterSubscription>();
        }

        public void DeleteFilterSubscription(int filterId)
        {
            preferencesMapper.Remove<FilterSubscription>(filterId);
        }

        /// <summary>
        /// Keys the entry by filterSubscription.FilterId, so saving another subscription with the
        /// same id targets the same key; isSilent is passed to the mapper unchanged.
        /// </summary>
        public void SaveFilterSubscription(FilterSubscription filterSubscription, bool isSilent)
        {
            preferencesMapper.SetValue(filterSubscription.FilterId, filterSubscription, isSilent);
        }

        /// <summary>
        /// Settings are keyed by the FilterSubscriptionType enum value, giving one settings object
        /// per subscription type.
        /// </summary>
        public FilterSubscriptionSettings GetFilterSubscriptionSettings(FilterSubscriptionType filterSubscriptionType)
        {
            return preferencesMapper.GetValue<FilterSubscriptionSettings>(filterSubscriptionType);
        }

        public void SaveFilterSubscriptionSettings(FilterSubscriptionSettings settings, FilterSubscriptionType filterSubscriptionType)
        {
            preferencesMapper.SetValue(filterSubscriptionType, settings);
        }

        public List<PushNotification> GetPushNotifications()
        {
            return preferencesMapper.GetValues<PushNotification>();
        }

        public void SavePushNotification(PushNotification pushNotification)
        {
            // Keyed by NotificationId, the same string that DeletePushNotification takes.
            preferencesMapper.SetValue(pushNotification.NotificationId, pushNotification);
        }

        public void DeletePushNotification(string notificationId)
        {
            preferencesMapper.Remove<PushNotification>(notificationId);
        }

        public List<FilterUserConsent> GetFilterUserConsents()
        {
            return preferencesMapper.GetValues<FilterUserConsent>();
        }

        public void SaveFilterUserConsent(FilterUserConsent consentItem)
        {
            // Consents are keyed by FilterId, one per filter; GetFilterUserConsent reads by the
            // same id.
            preferencesMapper.SetValue(consentItem.FilterId, consentItem);
        }

        public FilterUserConsent GetFilterUserConsent(int filterId)
        {
            return preferencesMapper.GetValue<FilterUserConsent>(filterId);
        }

        public List<UserscriptInfo> GetUserscripts()
        {
            return preferencesMapper.GetValues<UserscriptInfo>();
        }

        public UserscriptInfo GetUserscriptByName(string name)
        {
            return preferencesMapper.GetValue<UserscriptInfo>(name);
        }

        public void SaveUserscript(UserscriptInfo userscript, bool isSilent)
        {
            // Keyed by the script's Meta.Name, so GetUserscriptByName and DeleteUserscript must be
            // given that same name; a null Meta throws before the mapper is reached.
            preferencesMapper.SetValue(userscript.Meta.Name, userscript, isSilent);
        }

        public void DeleteUserscript(string name)
        {
            preferencesMapper.Remove<UserscriptInfo>(name);
        }

        /// <summary>
        /// Like the other settings pairs below, this reads the single NetworkSettings object stored
        /// under the shared default key.
        /// </summary>
        public NetworkSettings GetNetworkSettings()
        {
            return preferencesMapper.GetValue<NetworkSettings>(DEF_DATA_KEY);
        }

        public void SaveNetworkSettings(NetworkSettings networkSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, networkSettings);
        }

        public ProtectionSettings GetProtectionSettings()
        {
            return preferencesMapper.GetValue<ProtectionSettings>(DEF_DATA_KEY);
        }

        public void SaveProtectionSettings(ProtectionSettings protectionSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, protectionSettings);
        }
        
        public void SaveUpdateInfo(UpdateInfo updateInfo)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, updateInfo);
        }

        public UpdateInfo GetUpdateInfo()
        {
            return preferencesMapper.GetValue<UpdateInfo>(DEF_DATA_KEY);
        }

        /// <summary>
        /// Removes only the UpdateInfo stored under the default key; other types under that key are
        /// addressed by their own type argument.
        /// </summary>
        public void DeleteUpdateInfo()
        {
            preferencesMapper.Remove<UpdateInfo>(DEF_DATA_KEY);
        }

        public GeneralSettings GetGeneralSettings()
        {
            return preferencesMapper.GetValue<GeneralSettings>(DEF_DATA_KEY);
        }

        public void SaveUserscriptSettings(UserscriptSettings userscriptSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, userscriptSettings);
        }

        public UserscriptSettings GetUserscriptSettings()
        {
            return preferencesMapper.GetValue<UserscriptSettings>(DEF_DATA_KEY);
        }

        public void SaveGeneralSettings(GeneralSettings generalSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, generalSettings);
        }

        public LicenseInfo GetLicenseInfo()
        {
            return preferencesMapper.GetValue<LicenseInfo>(DEF_DATA_KEY);
        }

        public void SaveLicenseInfo(LicenseInfo info)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, info);
        }

        [Obsolete("Sollenix.Global.Model.Settings.AdvancedSettings is obsolete")]
        public AdvancedSettings GetAdvancedSettings()
        {
            return preferencesMapper.GetValue<AdvancedSettings>(DEF_DATA_KEY);
        }

        [Obsolete("Sollenix.Global.Model.Settings.AdvancedSettings is obsolete")]
        public void SaveAdvancedSettings(AdvancedSettings advancedSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, advancedSettings);
        }

        public WindowsAdvancedSettings GetWindowsAdvancedSettings()
        {
            return preferencesMapper.GetValue<WindowsAdvancedSettings>(DEF_DATA_KEY);
        }

        public void SaveWindowsAdvancedSettings(WindowsAdvancedSettings windowsAdvancedSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, windowsAdvancedSettings);
        }

        public StatisticsSettings GetStatisticsSettings()
        {
            return preferencesMapper.GetValue<StatisticsSettings>(DEF_DATA_KEY);
        }

        public void SaveStatisticsSettings(StatisticsSettings statisticsSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, statisticsSettings);
        }

        /// <summary>
        /// Applications are keyed by their Path string; here Application is the Protobuf model type
        /// named by the alias at the top of the namespace.
        /// </summary>
        public Application GetApplication(string applicationPath)
        {
            return preferencesMapper.GetValue<Application>(applicationPath);
        }

        public List<Application> GetApplications()
        {
            return preferencesMapper.GetValues<Application>();
        }
        
        public void SaveApplication(Application application, bool isSilent = true)
        {
            // The path is the key, so two applications with the same path share one entry.
            var applicationPath = application.Path;
            preferencesMapper.SetValue(applicationPath, application, isSilent);
        }

        /// <summary>
        /// Loads every stored application and scans the list with List.Find, returning the first
        /// one with a matching Uid, or null when none match; the cost grows with the number of
        /// stored applications.
        /// </summary>
        public Application GetApplicationByUid(string applicationUid)
        {
            return preferencesMapper.GetValues<Application>().Find(application => application.Uid == applicationUid);
        }

        public void RemoveApplication(string applicationPath)
        {
            // Null or empty paths are logged and skipped, so the mapper is never asked to remove
            // an entry under such a key.
            if (string.IsNullOrEmpty(applicationPath))
            {
                Logger.Warn("PreferencesService.RemoveApplication can't process null or empty parameter");
                return;
            }

            preferencesMapper.Remove<Application>(applicationPath);
        }

        /// <summary>
        /// Known-application lists are stored whole, one List&lt;KnownApplication&gt; per
        /// ApplicationsListType value.
        /// </summary>
        public List<KnownApplication> GetApplicationsList(ApplicationsListType applicationsListType)
        {
            return preferencesMapper.GetValue<List<KnownApplication>>(applicationsListType);
        }

        public void SaveApplicationsList(List<KnownApplication> applicationsList, ApplicationsListType applicationsListType)
        {
            preferencesMapper.SetValue(applicationsListType, applicationsList);
        }

        public void RemoveAllApplicationsLists()
        {
            // Removes the list for every value the enum defines, including values for which no
            // list was ever saved; for example, three enum values give three Remove calls.
            foreach (ApplicationsListType type in Enum.GetValues(typeof (ApplicationsListType)))
            {
                preferencesMapper.Remove<List<KnownApplication>>(type);
            }
        }
        
        public List<string> GetPublicSuffixes()
        {
            return preferencesMapper.GetValue<List<string>>(PUBLIC_SUFFIXES_KEY);
        }

        public void SavePublicSuffixes(List<string> publicSuffixes)
        {
            preferencesMapper.SetValue(PUBLIC_SUFFIXES_KEY, publicSuffixes);
        }

        public AnnoyancesSettings GetAnnoyancesSettings()
        {
            return preferencesMapper.GetValue<AnnoyancesSettings>(DEF_DATA_KEY);
        }

        public void SaveAnnoyancesSettings(AnnoyancesSettings annoyancesSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, annoyancesSettings);
        }

        public CACertificate GetCaCertificate()
        {
            return preferencesMapper.GetValue<CACertificate>(DEF_DATA_KEY);
        }

        public void SaveCaCertificate(CACertificate certificate)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, certificate);
        }

        public DnsSettings GetDnsSettings()
        {
            return preferencesMapper.GetValue<DnsSettings>(DEF_DATA_KEY);
        }

        public void SaveDnsSettings(DnsSettings dnsSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, dnsSettings);
        }

        /// <summary>
        /// DNS providers are keyed by their integer Id; GetDnsProvider and DeleteDnsProvider use
        /// the same id.
        /// </summary>
        public void SaveDnsProvider(DnsProvider dnsProvider)
        {
            preferencesMapper.SetValue(dnsProvider.Id, dnsProvider);
        }

        public DnsProvider GetDnsProvider(int dnsProviderId)
        {
            return preferencesMapper.GetValue<DnsProvider>(dnsProviderId);
        }

        public void DeleteDnsProvider(int dnsProviderId)
        {
            preferencesMapper.Remove<DnsProvider>(dnsProviderId);
        }

        public List<DnsProvider> GetDnsProviders()
        {
            return preferencesMapper.GetValues<DnsProvider>();
        }

        public List<DnsFeature> GetDnsFeatures()
        {
            return preferencesMapper.GetValues<DnsFeature>();
        }

        public void SaveDnsFeature(DnsFeature dnsFeature)
        {
            // Keyed by the feature's Type, so one feature is kept per type.
            preferencesMapper.SetValue(dnsFeature.Type, dnsFeature);
        }

        /// <summary>
        /// One DomainsList per DomainsListType value, saved and read under that enum key.
        /// </summary>
        public DomainsList GetDomainsList(DomainsListType domainsListType)
        {
            return preferencesMapper.GetValue<DomainsList>(domainsListType);
        }

        public void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType)
        {
            preferencesMapper.SetValue(domainsListType, domainsList);
        }

        public UserAuthState GetUserAuthState()
        {
            return preferencesMapper.GetValue<UserAuthState>(USER_AUTH_STATE_KEY);
        }

        /// <summary>
        /// [NotNull] marks that callers must supply a state object; it is saved under its own key
        /// rather than the shared default key.
        /// </summary>
        public void SaveUserAuthState([NotNull] UserAuthState userAuthState)
        {
            preferencesMapper.SetValue(USER_AUTH_STATE_KEY, userAuthState);
        }

        public List<Company> GetCompanies()
        {
            return preferencesMapper.GetValues<Company>();
        }

        public void RemoveAllCompanies()
        {
            preferencesMapper.RemoveAll<Company>();
        }

        public List<Tracker> GetTrackers()
        {
            return preferencesMapper.GetValues<Tracker>();
        }

        public WizardSettings GetWizardSettings()
        {
            return preferencesMapper.GetValue<WizardSettings>(DEF_DATA_KEY);
        }

        public void SaveWizardSettings(WizardSettings wizardSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, wizardSettings);
        }

        public void SaveTrackers(IEnumerable<Tracker> trackers)
        {
            // Each tracker becomes an (Id, tracker) pair so the whole set goes through one
            // SetValues call; Select is deferred, so trackers is enumerated only when the mapper
            // reads the pairs.
            var ids = trackers.Select(d => new KeyValuePair<object, object>(d.Id, d));
            preferencesMapper.SetValues(ids, false);
        }

        public void SaveTracker(Tracker tracker)
        {
            preferencesMapper.SetValue(tracker.Id, tracker);
        }

        public Tracker GetTracker(string trackerName)
        {
            return preferencesMapper.GetValue<Tracker>(trackerName);
        }

        public void RemoveAllTrackers()
        {
            preferencesMapper.RemoveAll<Tracker>();
        }

        /// <summary>
        /// Clears consents in two passes: RemoveAll&lt;FilterUserConsent&gt; runs first, then a
        /// fresh read returns any consents that remain, and each is removed by its FilterId.
        /// </summary>
        public void RemoveAllUserConsents()
        {
            preferencesMapper.RemoveAll<FilterUserConsent>();

            var oldUserConsents = GetFilterUserConsents();

            // A null list from the read is treated as nothing left to remove, so the method logs
            // at verbose level and returns.
            if (oldUserConsents == null)
            {
                Logger.Verbose("[RemoveAllUserConsents] preferencesMapper.GetValues<FilterUserConsent> returned null");
                return;
            }

            foreach (var userConsent in oldUserConsents)
            {
                preferencesMapper.Remove<FilterUserConsent>(userConsent.FilterId);
            }
        }

        #region TrackingProtectionSettings

        /// <summary>
        /// The custom preset is a single object under the default key, kept apart from
        /// GeneralTrackingProtectionSettings by its type.
        /// </summary>
        public void SaveTrackingProtectionSettingsCustomPreset(TrackingProtectionSettingsPreset trackingProtectionSettingsPreset)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, trackingProtectionSettingsPreset);
        }

        public TrackingProtectionSettingsPreset GetTrackingProtectionSettingsCustomPreset()
        {
            return preferencesMapper.GetValue<TrackingProtectionSettingsPreset>(DEF_DATA_KEY);
        }

        public GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings()
        {
            return preferencesMapper.GetValue<GeneralTrackingProtectionSettings>(DEF_DATA_KEY);
        }

        public void SaveGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings generalTrackingProtectionSettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, generalTrackingProtectionSettings);
        }

        #endregion

        public void SaveCompany(Company company)
        {
            preferencesMapper.SetValue(company.Id, company);
        }

        public void SaveCompanies(IEnumerable<Company> companies)
        {
            // Same batching as SaveTrackers: each company becomes an (Id, company) pair, and all
            // pairs are written in one SetValues call with false as the second argument.
            var ids = companies.Select(d => new KeyValuePair<object, object>(d.Id, d));

            preferencesMapper.SetValues(ids, false);
        }

        public Company GetCompany(string companyId)
        {
            return preferencesMapper.GetValue<Company>(companyId);
        }

        /// <summary>
        /// Rules share the integer filter id key with FilterSubscription but are removed
        /// separately, under their own type.
        /// </summary>
        public void DeleteFilterSubscriptionRules(int filterId)
        {
            preferencesMapper.Remove<FilterSubscriptionRules>(filterId);
        }

        public void DeleteFilterSubscriptionSettings(FilterSubscriptionType filterSubscriptionType)
        {
            preferencesMapper.Remove<FilterSubscriptionSettings>(filterSubscriptionType);
        }

        public List<FilterSubscriptionGroup> GetFilterGroups()
        {
            return preferencesMapper.GetValues<FilterSubscriptionGroup>();
        }

        public void DeleteFilterGroup(int groupId)
        {
            preferencesMapper.Remove<FilterSubscriptionGroup>(groupId);
        }

        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId)
        {
            return preferencesMapper.GetValue<FilterSubscriptionRules>(filterId);
        }

        #region Telemetry

        public TelemetrySettings GetTelemetrySettings()
        {
            return preferencesMapper.GetValue<TelemetrySettings>(DEF_DATA_KEY);
        }

        public void SaveTelemetrySettings(TelemetrySettings telemetrySettings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, telemetrySettings);
        }
        #endregion

        #region CRI

        /// <summary>
        /// Registry snapshots are keyed by Id; RemoveRegistrySnapshot uses only the Id of the
        /// snapshot passed in.
        /// </summary>
        public void SaveRegistrySnapshot(RegistryValueSnapshot snapshot)
        {
            preferencesMapper.SetValue(snapshot.Id, snapshot);
        }

        public void RemoveRegistrySnapshot(RegistryValueSnapshot snapshot)
        {
            preferencesMapper.Remove<RegistryValueSnapshot>(snapshot.Id);
        }

        public List<RegistryValueSnapshot> GetRegistrySnapshots()
        {
            return preferencesMapper.GetValues<RegistryValueSnapshot>();
        }

        #endregion

        public void SaveRateUsInfo(RateUsInfo rateUsInfo)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, rateUsInfo);
        }

        public RateUsInfo GetRateUsInfo()
        {
            return preferencesMapper.GetValue<RateUsInfo>(DEF_DATA_KEY);
        }

        /// <summary>
        /// The integrity key is stored as a plain string under its own key, not under the default
        /// key.
        /// </summary>
        public string GetFlmIntegrityKey()
        {
            return preferencesMapper.GetValue<string>(FLM_INTEGRITY_KEY);
        }

        public void SaveFlmIntegrityKey(string integrityKey)
        {
            preferencesMapper.SetValue(FLM_INTEGRITY_KEY, integrityKey);
        }

        public AppManagementSettings GetAppManagementSettings()
        {
            return preferencesMapper.GetValue<AppManagementSettings>(DEF_DATA_KEY);
        }

        public void SaveAppManagementSettings(AppManagementSettings settings)
        {
            preferencesMapper.SetValue(DEF_DATA_KEY, settings);
        }
    }
}
