// The service's log texts and throttle keys that AdblockingSyncService and SettingsConfigurationSaveHelper read
// through LogMessages; the resource is not in the first commit, so each text is written from its accessor's name
// (each {n} is filled by the caller's arguments in order).
namespace Sollenix.Service
{
    internal static partial class LogMessages
    {
        /// <summary>
        /// These two are throttle keys, not log texts. Their values differ, so anything keyed on
        /// them keeps settings-change work and filter-change work apart.
        /// </summary>
        internal static string Adblockingonsettingschangedthrottlekey() => "AdblockingOnSettingsChangedThrottleKey";

        internal static string Adblockingonfilterschangedthrottlekey() => "AdblockingOnFiltersChangedThrottleKey";

        internal static string Methodnamereconcilesettings() => "ReconcileSettings: protection settings are null";

        /// <summary>
        /// With 42 as the single argument this reads "ReconcileSettings: filter 42 is not
        /// installed, it is added".
        /// </summary>
        internal static string Methodnameaddafterill() => "ReconcileSettings: filter {0} is not installed, it is added";

        internal static string Methodnameskippingilluid() => "ReconcileSettings: skipping filter {0}, it is already in the wanted state";

        /// <summary>
        /// Enable and Disable return the verb that fills the {0} of
        /// methodname_enable_disablingilluid below.
        /// </summary>
        internal static string Enable() => "enabling";

        internal static string Disable() => "disabling";

        /// <summary>
        /// It takes two arguments in order, the verb and then the filter; Enable() and 7 give
        /// "ReconcileSettings: enabling filter 7".
        /// </summary>
        internal static string methodname_enable_disablingilluid() => "ReconcileSettings: {0} filter {1}";

        internal static string Protectionsettingsisnull() => "SyncFilters2Settings: protection settings are null";

        internal static string NotSavingCompaniesAndTrackersWhileNotAnUpdate() => "Not saving companies and trackers while not an update";

        /// <summary>
        /// It holds no placeholder, so it reads the same with or without arguments.
        /// </summary>
        internal static string Methodnamesavednsfeaturesanddnsproviders() => "SaveDnsFeaturesAndDnsProviders";

        internal static string Dnsfeaturesisnull() => "SaveDnsFeaturesAndDnsProviders: DNS features are null";

        internal static string Savedfeature() => "SaveDnsFeaturesAndDnsProviders: saved {0} features";

        internal static string Dnsprovidersisnull() => "SaveDnsFeaturesAndDnsProviders: DNS providers are null";

        /// <summary>
        /// {0} takes the number of providers saved; with 3 it reads
        /// "SaveDnsFeaturesAndDnsProviders: saved 3 DNS providers".
        /// </summary>
        internal static string methodname_savednsfeaturesanddnsproviders_s_savednsproviders() => "SaveDnsFeaturesAndDnsProviders: saved {0} DNS providers";

        internal static string Settingsconfigurationrateusinfoisnull() => "Settings configuration: rate-us info is null";

        internal static string Methodnamesaveuserscripts() => "SaveUserscripts: userscripts are null";

        internal static string Methodnamesavecompanies() => "SaveCompanies: companies are null";

        internal static string Methodnamesavecompanies_start() => "SaveCompanies: start";

        internal static string Methodnamesavecompanies_save() => "SaveCompanies: saved";

        internal static string Methodnamesavetrackers() => "SaveTrackers: trackers are null";

        internal static string Methodnamesavetrackers_start() => "SaveTrackers: start";

        internal static string Methodnamesaveapplicationslists() => "SaveApplicationsLists: applications lists are null";

        /// <summary>
        /// {0} is the list and {1} its count; a list named ads with 12 entries reads
        /// "SaveApplicationsLists: applications list ads saved (12 applications)".
        /// </summary>
        internal static string Methodnamesaveapplicationslists_applicationslistsaved() => "SaveApplicationsLists: applications list {0} saved ({1} applications)";

        internal static string Settingsconfigurationforapplicationisnulltrysavesettingswoapplications() => "Settings configuration for applications is null, saving the settings without applications";

        internal static string Methodnamesavesettings() => "SaveSettings: start";

        internal static string Methodnamesavesettings_success() => "SaveSettings: success";

        internal static string Methodnamesavepublicsuffixes() => "SavePublicSuffixes: start";

        /// <summary>
        /// With 1500 as its argument this reads "SavePublicSuffixes: 1500 TLDs".
        /// </summary>
        internal static string MethodnameSavepublicsuffixes0tlds() => "SavePublicSuffixes: {0} TLDs";

        /// <summary>
        /// Each method builds nothing and returns the same literal on every call. C# interns
        /// literals, so repeated calls give the same string instance.
        /// </summary>
        internal static string Appidalreadysentbyserverusingit() => "App id already sent by the server, using it";
    }
}
