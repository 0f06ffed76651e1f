/*
 * Declares the persisted-preferences contract for the service. Most settings types get a matching
 * Get and Save pair, and collections such as push notifications, userscripts, companies, trackers,
 * applications and registry snapshots add lookup by key, removal and, in some cases, bulk save or
 * remove-all. Because it extends IOldFiltersPreferencesService, any implementation must also serve
 * the older filter-subscription, group and rule reads and deletes. The aliases at the top make
 * Application the protobuf model and UserAuthState the Sollenix.Service.Models type, so callers
 * must pass those exact types.
 */
using System.Collections.Generic;
using Sollenix.Core.Api.Certificate;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Dns;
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

namespace Sollenix.Service.Database
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    /// <summary>
    /// Implementing this interface also requires every member of IOldFiltersPreferencesService, so
    /// filter subscriptions can be read and deleted through the same object as the settings below.
    /// </summary>
    public interface IPreferencesService : IOldFiltersPreferencesService
    {
        /// <summary>
        /// Application, schema and wizard versions are stored as plain strings. Any parsing or
        /// comparison between versions is left to callers.
        /// </summary>
        string GetApplicationVersion();

        void SaveApplicationVersion(string version);

        string GetSchemaVersion();

        void SaveSchemaVersion(string version);

        string GetWizardVersion();

        void SaveWizardVersion(string version);

        List<PushNotification> GetPushNotifications();

        void SavePushNotification(PushNotification pushNotification);

        /// <summary>
        /// Notifications are saved as whole objects but deleted by their string id alone.
        /// </summary>
        void DeletePushNotification(string notificationId);

        List<FilterUserConsent> GetFilterUserConsents();

        void SaveFilterUserConsent(FilterUserConsent consentItem);

        /// <summary>
        /// Consents are looked up by the int filter id, while GetFilterUserConsents returns all of
        /// them.
        /// </summary>
        FilterUserConsent GetFilterUserConsent(int filterId);

        List<UserscriptInfo> GetUserscripts();

        UserscriptInfo GetUserscriptByName(string name);

        /// <summary>
        /// isSilent defaults to false here but to true in SaveApplication, so callers that omit it
        /// get opposite defaults between the two.
        /// </summary>
        void SaveUserscript(UserscriptInfo userscript, bool isSilent = false);

        /// <summary>
        /// Userscripts use the name as their key for both single lookup and deletion.
        /// </summary>
        void DeleteUserscript(string name);

        NetworkSettings GetNetworkSettings();

        void SaveNetworkSettings(NetworkSettings networkSettings);

        ProtectionSettings GetProtectionSettings();

        void SaveProtectionSettings(ProtectionSettings protectionSettings);

        void SaveUpdateInfo(UpdateInfo updateInfo);

        UpdateInfo GetUpdateInfo();

        /// <summary>
        /// Takes no key, so update info is handled as one stored record that is cleared as a whole.
        /// </summary>
        void DeleteUpdateInfo();

        GeneralSettings GetGeneralSettings();

        void SaveGeneralSettings(GeneralSettings generalSettings);

        UserscriptSettings GetUserscriptSettings();

        void SaveUserscriptSettings(UserscriptSettings userscriptSettings);

        LicenseInfo GetLicenseInfo();

        void SaveLicenseInfo(LicenseInfo info);

        AdvancedSettings GetAdvancedSettings();

        void SaveAdvancedSettings(AdvancedSettings advancedSetting);

        void SaveWizardSettings(WizardSettings wizardSettings);

        WizardSettings GetWizardSettings();

        CACertificate GetCaCertificate();

        void SaveCaCertificate(CACertificate certificate);

        DnsSettings GetDnsSettings();

        void SaveDnsSettings(DnsSettings dnsSettings);

        /// <summary>
        /// All six DNS provider and feature members are marked obsolete. Each call produces a
        /// compiler warning pointing to SciterTypes.DnsServer, and providers are addressed by int
        /// id.
        /// </summary>
        [System.Obsolete("Use SciterTypes.DnsServer instead")]
        void SaveDnsProvider(DnsProvider dnsProvider);

        [System.Obsolete("Use SciterTypes.DnsServer instead")]
        DnsProvider GetDnsProvider(int dnsProviderId);

        [System.Obsolete("Use SciterTypes.DnsServer")]
        void DeleteDnsProvider(int dnsProviderId);

        [System.Obsolete("Use SciterTypes.DnsServer")]
        List<DnsProvider> GetDnsProviders();

        [System.Obsolete("Use SciterTypes.DnsServer")]
        List<DnsFeature> GetDnsFeatures();

        [System.Obsolete("Use SciterTypes.DnsServer")]
        void SaveDnsFeature(DnsFeature dnsFeature);

        /// <summary>
        /// The DomainsListType argument picks which list is read. Saving with the same type value
        /// targets the same list.
        /// </summary>
        DomainsList GetDomainsList(DomainsListType domainsListType);

        void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType);

        /// <summary>
        /// UserAuthState resolves through the alias to Sollenix.Service.Models.UserAuthState, not
        /// to a Global model type.
        /// </summary>
        UserAuthState GetUserAuthState();

        void SaveUserAuthState(UserAuthState userAuthState);

        List<Company> GetCompanies();

        void SaveCompany(Company company);

        /// <summary>
        /// A bulk save from any IEnumerable sits alongside single saves. Companies can only be
        /// removed all at once through RemoveAllCompanies.
        /// </summary>
        void SaveCompanies(IEnumerable<Company> companies);

        Company GetCompany(string companyId);

        void RemoveAllCompanies();

        List<Tracker> GetTrackers();

        void SaveTracker(Tracker tracker);

        /// <summary>
        /// Trackers mirror companies: single and bulk save, lookup by name, and only a remove-all
        /// for deletion.
        /// </summary>
        void SaveTrackers(IEnumerable<Tracker> trackers);

        Tracker GetTracker(string trackerName);

        void RemoveAllTrackers();

        void RemoveAllUserConsents();

        /// <summary>
        /// NotNull only marks that a preset must be supplied; the attribute itself adds no check.
        /// </summary>
        void SaveTrackingProtectionSettingsCustomPreset([NotNull] TrackingProtectionSettingsPreset trackingProtectionSettingsPreset);

        TrackingProtectionSettingsPreset GetTrackingProtectionSettingsCustomPreset();

        GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings();

        void SaveGeneralTrackingProtectionSettings([NotNull] GeneralTrackingProtectionSettings generalTrackingProtectionSettings);

        WindowsAdvancedSettings GetWindowsAdvancedSettings();

        void SaveWindowsAdvancedSettings(WindowsAdvancedSettings windowsAdvancedSettings);

        StatisticsSettings GetStatisticsSettings();

        void SaveStatisticsSettings(StatisticsSettings statisticsSettings);

        /// <summary>
        /// Applications are read and removed by path but can also be found by uid through
        /// GetApplicationByUid.
        /// </summary>
        Application GetApplication(string applicationPath);

        List<Application> GetApplications();

        void SaveApplication(Application application, bool isSilent = true);

        Application GetApplicationByUid(string applicationUid);

        void RemoveApplication(string applicationPath);

        List<KnownApplication> GetApplicationsList(ApplicationsListType applicationsListType);

        /// <summary>
        /// Each ApplicationsListType has its own stored list, and RemoveAllApplicationsLists clears
        /// them all.
        /// </summary>
        void SaveApplicationsList(List<KnownApplication> applicationsList, ApplicationsListType applicationsListType);

        void RemoveAllApplicationsLists();

        List<string> GetPublicSuffixes();

        void SavePublicSuffixes(List<string> publicSuffixes);

        AnnoyancesSettings GetAnnoyancesSettings();

        void SaveAnnoyancesSettings(AnnoyancesSettings annoyancesSettings);

        TelemetrySettings GetTelemetrySettings();

        void SaveTelemetrySettings(TelemetrySettings telemetrySettings);

        void SaveRegistrySnapshot(RegistryValueSnapshot snapshot);

        /// <summary>
        /// A snapshot is removed by passing the snapshot object itself, not an id.
        /// </summary>
        void RemoveRegistrySnapshot(RegistryValueSnapshot snapshot);

        List<RegistryValueSnapshot> GetRegistrySnapshots();

        void SaveRateUsInfo(RateUsInfo rateUsInfo);

        RateUsInfo GetRateUsInfo();

        /// <summary>
        /// The filter list manager's integrity key is kept as a plain string alongside the other
        /// preferences.
        /// </summary>
        string GetFlmIntegrityKey();

        void SaveFlmIntegrityKey(string integrityKey);

        AppManagementSettings GetAppManagementSettings();

        void SaveAppManagementSettings(AppManagementSettings settings);
    }
}
