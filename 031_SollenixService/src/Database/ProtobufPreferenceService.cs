/*
 * Stores the service's settings and records through one IPreferencesMapper, in two patterns.
 * Single-record settings types are read and written under one shared constant key, and only the
 * generic type argument tells those calls apart. Collection types are stored one record per key:
 * on save the key comes from a property of the record, and on get and delete the caller passes it
 * in. GetValues takes only a type argument and returns whatever list the mapper holds for that
 * type. Apart from the mapper reference no state is kept here, so every call goes straight to the
 * mapper.
 */
using System.Collections.Generic;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Orm;
using Sollenix.Service.Models;

namespace Sollenix.Service.Database
{
    using Application = Sollenix.Service.Models.Application;
    using Domain = Sollenix.Service.Models.Domain;
    using Filter = Sollenix.Service.Models.Filter;
    using License = Sollenix.Service.Models.License;
    public class ProtobufPreferenceService : IProtobufPreferenceService
    {
        /// <summary>
        /// Shared by every single-record getter and setter below, so changing it moves the key for
        /// all of those types at once.
        /// </summary>
        private const string DefaultKey = "default_key";
        private readonly IPreferencesMapper _preferencesMapper;

        /// <summary>
        /// The mapper is stored without a null check, so a null mapper only shows up as a
        /// NullReferenceException on the first get or save.
        /// </summary>
        public ProtobufPreferenceService(IPreferencesMapper preferencesMapper)
        {
            Logger.InfoStartCreating(this);
            _preferencesMapper = preferencesMapper;
            Logger.InfoCompleteCreating(this);
        }

        // AdblockingSettings

        public AdblockingSettings GetAdblockingSettings()
        {
            // Reads under the shared key with the settings type as the type argument; what comes
            // back before anything was saved is up to the mapper, not this method.
            return _preferencesMapper.GetValue<AdblockingSettings>(DefaultKey);
        }

        public void SaveAdblockingSettings(AdblockingSettings settings)
        {
            // Writes under the same key and type that GetAdblockingSettings reads, so a save
            // followed by a get reaches one entry; each single-record pair below follows this
            // pattern.
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // AnnoyancesBlockingSettings

        public AnnoyancesBlockingSettings GetAnnoyancesBlockingSettings()
        {
            return _preferencesMapper.GetValue<AnnoyancesBlockingSettings>(DefaultKey);
        }

        public void SaveAnnoyancesBlockingSettings(AnnoyancesBlockingSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // ApplicationSettings

        public ApplicationSettings GetApplicationSettings()
        {
            return _preferencesMapper.GetValue<ApplicationSettings>(DefaultKey);
        }

        public void SaveApplicationSettings(ApplicationSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // BrowsingSecuritySettings

        public BrowsingSecuritySettings GetBrowsingSecuritySettings()
        {
            return _preferencesMapper.GetValue<BrowsingSecuritySettings>(DefaultKey);
        }

        public void SaveBrowsingSecuritySettings(BrowsingSecuritySettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // DnsProtectionSettings

        public DnsProtectionSettings GetDnsProtectionSettings()
        {
            return _preferencesMapper.GetValue<DnsProtectionSettings>(DefaultKey);
        }

        public void SaveDnsProtectionSettings(DnsProtectionSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // ExtensionsSettings

        public ExtensionsSettings GetExtensionsSettings()
        {
            return _preferencesMapper.GetValue<ExtensionsSettings>(DefaultKey);
        }

        public void SaveExtensionsSettings(ExtensionsSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // NetworkSettings

        public NetworkSettings GetNetworkSettings()
        {
            return _preferencesMapper.GetValue<NetworkSettings>(DefaultKey);
        }

        public void SaveNetworkSettings(NetworkSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // ParentalControlSettings

        public ParentalControlSettings GetParentalControlSettings()
        {
            return _preferencesMapper.GetValue<ParentalControlSettings>(DefaultKey);
        }

        public void SaveParentalControlSettings(ParentalControlSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // ProtectionStateResult

        public ProtectionStateResult GetProtectionStateResult()
        {
            return _preferencesMapper.GetValue<ProtectionStateResult>(DefaultKey);
        }

        public void SaveProtectionStateResult(ProtectionStateResult protectionStateResult)
        {
            // Follows the same single-record pattern even though it holds a result rather than
            // settings: the record is stored under the shared key, typed by ProtectionStateResult.
            _preferencesMapper.SetValue(DefaultKey, protectionStateResult);
        }

        // RegionalFiltersSettings

        public RegionalFiltersSettings GetRegionalFiltersSettings()
        {
            return _preferencesMapper.GetValue<RegionalFiltersSettings>(DefaultKey);
        }

        public void SaveRegionalFiltersSettings(RegionalFiltersSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // StatisticsSettings

        public StatisticsSettings GetStatisticsSettings()
        {
            return _preferencesMapper.GetValue<StatisticsSettings>(DefaultKey);
        }

        public void SaveStatisticsSettings(StatisticsSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // GeneralTrackingProtectionSettings

        public GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings()
        {
            return _preferencesMapper.GetValue<GeneralTrackingProtectionSettings>(DefaultKey);
        }

        public void SaveGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // CustomTrackingProtectionSettings

        public CustomTrackingProtectionSettings GetCustomTrackingProtectionSettings()
        {
            return _preferencesMapper.GetValue<CustomTrackingProtectionSettings>(DefaultKey);
        }

        public void SaveCustomTrackingProtectionSettings(CustomTrackingProtectionSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // WizardSettings

        public WizardSettings GetWizardSettings()
        {
            return _preferencesMapper.GetValue<WizardSettings>(DefaultKey);
        }

        public void SaveWizardSettings(WizardSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // AdvancedSettings

        public AdvancedSettings GetAdvancedSettings()
        {
            return _preferencesMapper.GetValue<AdvancedSettings>(DefaultKey);
        }

        public void SaveAdvancedSettings(AdvancedSettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // TelemetrySettings

        public TelemetrySettings GetTelemetrySettings()
        {
            return _preferencesMapper.GetValue<TelemetrySettings>(DefaultKey);
        }

        public void SaveTelemetrySettings(TelemetrySettings settings)
        {
            _preferencesMapper.SetValue(DefaultKey, settings);
        }

        // UserAuthState    

        public UserAuthState GetUserAuthState()
        {
            return _preferencesMapper.GetValue<UserAuthState>(DefaultKey);
        }

        public void SaveUserAuthState(UserAuthState userAuthState)
        {
            // Same shared key as every other single-record type here; only the UserAuthState type
            // argument separates it from them.
            _preferencesMapper.SetValue(DefaultKey, userAuthState);
        }

        // License

        public License GetLicense()
        {
            return _preferencesMapper.GetValue<License>(DefaultKey);
        }

        public void SaveLicense(License license)
        {
            _preferencesMapper.SetValue(DefaultKey, license);
        }

        // LibrariesVersions

        public LibrariesVersions GetLibrariesVersions()
        {
            return _preferencesMapper.GetValue<LibrariesVersions>(DefaultKey);
        }

        public void SaveLibrariesVersions(LibrariesVersions librariesVersions)
        {
            _preferencesMapper.SetValue(DefaultKey, librariesVersions);
        }

        // Timestamp

        public Timestamp GetTimestamp()
        {
            return _preferencesMapper.GetValue<Timestamp>(DefaultKey);
        }

        public void SaveTimestamp(Timestamp timestamp)
        {
            _preferencesMapper.SetValue(DefaultKey, timestamp);
        }

        // UpdateInfo

        public UpdateInfo GetUpdateInfo()
        {
            return _preferencesMapper.GetValue<UpdateInfo>(DefaultKey);
        }

        public void SaveUpdateInfo(UpdateInfo updateInfo)
        {
            // A null argument becomes a removal instead of being passed to SetValue, so
            // SaveUpdateInfo(null) and DeleteUpdateInfo end in the same Remove call; no other
            // single-record setter here checks for null.
            if (updateInfo == null)
            {
                _preferencesMapper.Remove<UpdateInfo>(DefaultKey);
            }
            else
            {
                _preferencesMapper.SetValue(DefaultKey, updateInfo);
            }
        }
        /// <summary>
        /// Same removal as the null branch of SaveUpdateInfo, under the shared key with UpdateInfo
        /// as the type argument.
        /// </summary>
        public void DeleteUpdateInfo()
        {
            _preferencesMapper.Remove<UpdateInfo>(DefaultKey);
        }

        // Application

        public Application GetApplication(string path)
        {
            // The path is the key, matching the Path property SaveApplication uses, so a lookup
            // only finds an application by the same path string it was saved under.
            return _preferencesMapper.GetValue<Application>(path);
        }

        public List<Application> GetApplications()
        {
            return _preferencesMapper.GetValues<Application>();
        }

        public void SaveApplication(Application application)
        {
            // The key is read from application.Path, so a null application throws before the
            // mapper is reached, and two applications with the same Path target one key.
            _preferencesMapper.SetValue(application.Path, application);
        }

        /// <summary>
        /// Removes by the same path key that SaveApplication takes from the record.
        /// </summary>
        public void DeleteApplication(string path)
        {
            _preferencesMapper.Remove<Application>(path);
        }

        // Company

        public Company GetCompany(string uid)
        {
            return _preferencesMapper.GetValue<Company>(uid);
        }

        public List<Company> GetCompanies()
        {
            return _preferencesMapper.GetValues<Company>();
        }

        public void SaveCompany(Company company)
        {
            // Companies are keyed by Uid, but there is no delete by Uid here; RemoveAllCompanies
            // is the only way to clear them.
            _preferencesMapper.SetValue(company.Uid, company);
        }

        public void RemoveAllCompanies()
        {
            // Removes Company records by type through RemoveAll rather than one Uid at a time.
            _preferencesMapper.RemoveAll<Company>();
        }

        // Domain

        public Domain GetDomain(string uid)
        {
            return _preferencesMapper.GetValue<Domain>(uid);
        }

        public List<Domain> GetDomains()
        {
            return _preferencesMapper.GetValues<Domain>();
        }

        public void SaveDomain(Domain domain)
        {
            // Keyed by Uid like Company, but unlike Company a single domain can be deleted by that
            // same Uid.
            _preferencesMapper.SetValue(domain.Uid, domain);
        }

        public void DeleteDomain(string uid)
        {
            _preferencesMapper.Remove<Domain>(uid);
        }

        // Filter

        public Filter GetFilter(string uid)
        {
            return _preferencesMapper.GetValue<Filter>(uid);
        }

        public List<Filter> GetFilters()
        {
            return _preferencesMapper.GetValues<Filter>();
        }

        public void SaveFilter(Filter filter)
        {
            // Keyed by Uid; GetFilter and DeleteFilter must be passed the same Uid for the same
            // record.
            _preferencesMapper.SetValue(filter.Uid, filter);
        }

        public void DeleteFilter(string uid)
        {
            _preferencesMapper.Remove<Filter>(uid);
        }

        // KnownApplication

        public KnownApplication GetKnownApplication(string name)
        {
            return _preferencesMapper.GetValue<KnownApplication>(name);
        }

        public List<KnownApplication> GetKnownApplications()
        {
            return _preferencesMapper.GetValues<KnownApplication>();
        }

        public void SaveKnownApplication(KnownApplication knownApplication)
        {
            // Keyed by Name, so two known applications with the same name share one key.
            _preferencesMapper.SetValue(knownApplication.Name, knownApplication);
        }

        public void DeleteKnownApplication(string name)
        {
            _preferencesMapper.Remove<KnownApplication>(name);
        }

        // PushNotification

        public PushNotification GetPushNotification(string notificationId)
        {
            return _preferencesMapper.GetValue<PushNotification>(notificationId);
        }

        public List<PushNotification> GetPushNotifications()
        {
            return _preferencesMapper.GetValues<PushNotification>();
        }

        public void SavePushNotification(PushNotification pushNotification)
        {
            // Keyed by NotificationId, the same value GetPushNotification and
            // DeletePushNotification take.
            _preferencesMapper.SetValue(pushNotification.NotificationId, pushNotification);
        }

        public void DeletePushNotification(string notificationId)
        {
            _preferencesMapper.Remove<PushNotification>(notificationId);
        }

        // RegistryValueSnapshot

        public RegistryValueSnapshot GetRegistryValueSnapshot(string id)
        {
            return _preferencesMapper.GetValue<RegistryValueSnapshot>(id);
        }

        public List<RegistryValueSnapshot> GetRegistryValueSnapshots()
        {
            return _preferencesMapper.GetValues<RegistryValueSnapshot>();
        }

        public void SaveRegistryValueSnapshot(RegistryValueSnapshot snapshot)
        {
            // Keyed by Id; like Company and Tracker, snapshots have no single delete, only removal
            // of the whole type.
            _preferencesMapper.SetValue(snapshot.Id, snapshot);
        }

        public void RemoveAllRegistryValueSnapshots()
        {
            // Removes RegistryValueSnapshot records by type in one call instead of by Id.
            _preferencesMapper.RemoveAll<RegistryValueSnapshot>();
        }

        // Tracker

        public Tracker GetTracker(string id)
        {
            return _preferencesMapper.GetValue<Tracker>(id);
        }

        public List<Tracker> GetTrackers()
        {
            return _preferencesMapper.GetValues<Tracker>();
        }

        public void SaveTracker(Tracker tracker)
        {
            // Keyed by Id; RemoveAllTrackers is the only removal provided.
            _preferencesMapper.SetValue(tracker.Id, tracker);
        }

        public void RemoveAllTrackers()
        {
            _preferencesMapper.RemoveAll<Tracker>();
        }

        // UserRule

        public UserRule GetUserRule(long id)
        {
            // The numeric id becomes a string key via ToString, for example 42 becomes "42", the
            // same conversion SaveUserRule and DeleteUserRule use, so all three have to keep
            // formatting the id identically.
            return _preferencesMapper.GetValue<UserRule>(id.ToString());
        }

        public List<UserRule> GetUserRules()
        {
            return _preferencesMapper.GetValues<UserRule>();
        }

        public void SaveUserRule(UserRule userRule)
        {
            // Converts Id the same way as GetUserRule and DeleteUserRule so the stored key matches
            // their lookups.
            _preferencesMapper.SetValue(userRule.Id.ToString(), userRule);
        }

        public void DeleteUserRule(long id)
        {
            // Removes under the same string form of the id that SaveUserRule wrote.
            _preferencesMapper.Remove<UserRule>(id.ToString());
        }
    }
}
