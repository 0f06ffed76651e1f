/*
 * Declares a preference store whose settings and entities all come from Sollenix.Service.Models.
 * The aliases pin Application, Domain and Filter to those models. Settings sections are single
 * records with one Get and one Save each. Entity collections are keyed by a string path, uid, name
 * or id, or by a long for user rules, and offer get-one, get-all, save and either delete-by-key or
 * remove-all. The license type is written as Models.License to reach the same namespace.
 */
using System.Collections.Generic;
using Sollenix.Service.Models;

namespace Sollenix.Service.Database
{
    using Application = Sollenix.Service.Models.Application;
    using Domain = Sollenix.Service.Models.Domain;
    using Filter = Sollenix.Service.Models.Filter;
    /// <summary>
    /// These settings and entity types come from Sollenix.Service.Models. Several of them, such as
    /// NetworkSettings, StatisticsSettings and WizardSettings, share names with types used by
    /// IPreferencesService, so the two must not be mixed.
    /// </summary>
    public interface IProtobufPreferenceService
    {
        /// <summary>
        /// Each Save takes the whole settings object. This contract has no per-field update, so
        /// callers change a section by reading it, editing it and saving it back.
        /// </summary>
        AdblockingSettings GetAdblockingSettings();
        
        void SaveAdblockingSettings(AdblockingSettings settings);
        
        AnnoyancesBlockingSettings GetAnnoyancesBlockingSettings();
        
        void SaveAnnoyancesBlockingSettings(AnnoyancesBlockingSettings settings);
        
        ApplicationSettings GetApplicationSettings();
        
        void SaveApplicationSettings(ApplicationSettings settings);
        
        BrowsingSecuritySettings GetBrowsingSecuritySettings();
        
        void SaveBrowsingSecuritySettings(BrowsingSecuritySettings settings);
        
        DnsProtectionSettings GetDnsProtectionSettings();
        
        void SaveDnsProtectionSettings(DnsProtectionSettings settings);
        
        ExtensionsSettings GetExtensionsSettings();
        
        void SaveExtensionsSettings(ExtensionsSettings settings);
        
        NetworkSettings GetNetworkSettings();
        
        void SaveNetworkSettings(NetworkSettings settings);
        
        ParentalControlSettings GetParentalControlSettings();
        
        void SaveParentalControlSettings(ParentalControlSettings settings);
        
        /// <summary>
        /// The protection state result is stored like a settings section: one record read and
        /// written whole.
        /// </summary>
        ProtectionStateResult GetProtectionStateResult();
        
        void SaveProtectionStateResult(ProtectionStateResult protectionStateResult);
        
        RegionalFiltersSettings GetRegionalFiltersSettings();
        
        void SaveRegionalFiltersSettings(RegionalFiltersSettings settings);
        
        StatisticsSettings GetStatisticsSettings();
        
        void SaveStatisticsSettings(StatisticsSettings settings);
        
        GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings();
        
        void SaveGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings settings);
        
        CustomTrackingProtectionSettings GetCustomTrackingProtectionSettings();
        
        void SaveCustomTrackingProtectionSettings(CustomTrackingProtectionSettings settings);
        
        WizardSettings GetWizardSettings();
        
        void SaveWizardSettings(WizardSettings settings);
        
        AdvancedSettings GetAdvancedSettings();
        
        void SaveAdvancedSettings(AdvancedSettings settings);
        
        TelemetrySettings GetTelemetrySettings();
        
        void SaveTelemetrySettings(TelemetrySettings settings);
        
        UserAuthState GetUserAuthState();
        
        void SaveUserAuthState(UserAuthState userAuthState);
        
        /// <summary>
        /// Qualified as Models.License so that it names the type in Sollenix.Service.Models.
        /// </summary>
        Models.License GetLicense();
        
        void SaveLicense(Models.License license);
        
        LibrariesVersions GetLibrariesVersions();
        
        void SaveLibrariesVersions(LibrariesVersions librariesVersions);
        
        /// <summary>
        /// The timestamp is a single stored record, read and written whole.
        /// </summary>
        Timestamp GetTimestamp();
        
        void SaveTimestamp(Timestamp timestamp);
        
        UpdateInfo GetUpdateInfo();
        
        void SaveUpdateInfo(UpdateInfo updateInfo);
        
        /// <summary>
        /// Takes no key, so only one update info record exists to delete.
        /// </summary>
        void DeleteUpdateInfo();
        
        /// <summary>
        /// Applications are keyed by path here, with no uid lookup, and SaveApplication has no
        /// isSilent flag, unlike in IPreferencesService.
        /// </summary>
        Application GetApplication(string path);
        
        List<Application> GetApplications();
        
        void SaveApplication(Application application);
        
        void DeleteApplication(string path);
        
        /// <summary>
        /// Companies are looked up by uid, and the only removal offered is RemoveAllCompanies.
        /// </summary>
        Company GetCompany(string uid);
        
        List<Company> GetCompanies();
        
        void SaveCompany(Company company);
        
        void RemoveAllCompanies();
        
        /// <summary>
        /// Domain resolves to Sollenix.Service.Models.Domain and is keyed by a string uid.
        /// </summary>
        Domain GetDomain(string uid);
        
        List<Domain> GetDomains();
        
        void SaveDomain(Domain domain);
        
        void DeleteDomain(string uid);
        
        /// <summary>
        /// Filters are keyed by a string uid rather than by the int filter ids used elsewhere for
        /// consents and subscriptions.
        /// </summary>
        Filter GetFilter(string uid);
        
        List<Filter> GetFilters();
        
        void SaveFilter(Filter filter);
        
        void DeleteFilter(string uid);
        
        /// <summary>
        /// Known applications use their name as the key for lookup and deletion.
        /// </summary>
        KnownApplication GetKnownApplication(string name);
        
        List<KnownApplication> GetKnownApplications();
        
        void SaveKnownApplication(KnownApplication knownApplication);
        
        void DeleteKnownApplication(string name);
        
        PushNotification GetPushNotification(string notificationId);
        
        List<PushNotification> GetPushNotifications();
        
        void SavePushNotification(PushNotification pushNotification);
        
        void DeletePushNotification(string notificationId);

        /// <summary>
        /// Snapshots are fetched by string id, but deletion is only available for all of them at
        /// once.
        /// </summary>
        RegistryValueSnapshot GetRegistryValueSnapshot(string id);

        List<RegistryValueSnapshot> GetRegistryValueSnapshots();

        void SaveRegistryValueSnapshot(RegistryValueSnapshot snapshot);

        void RemoveAllRegistryValueSnapshots();

        /// <summary>
        /// Trackers are fetched by string id and, like companies, can only be removed all together.
        /// </summary>
        Tracker GetTracker(string id);

        List<Tracker> GetTrackers();

        void SaveTracker(Tracker tracker);

        void RemoveAllTrackers();

        /// <summary>
        /// User rules are the only entities here keyed by a long, and the same id is used to delete
        /// them.
        /// </summary>
        UserRule GetUserRule(long id);
        List<UserRule> GetUserRules();
        void SaveUserRule(UserRule userRule);
        void DeleteUserRule(long id);
    }
}
