namespace Sollenix.Service
{
    /// <summary>
    /// Log message templates that the service reads by name from a LogMessages class the first commit does not
    /// hold; written in plain form from the names and the arguments the callers pass ({n} in their order).
    /// Partial, so that each part's callers can add the names they read.
    /// </summary>
    internal static partial class LogMessages
    {
        // SettingsConfigurationSaveHelper
        internal static string NotSavingCompaniesAndTrackersWhileNotAnUpdate() => "Not saving companies and trackers while not an update";
        internal static string Methodnamesavednsfeaturesanddnsproviders() => "[SaveDnsFeaturesAndDnsProviders]";
        internal static string Dnsfeaturesisnull() => "Dns features is null";
        internal static string Savedfeature() => "Saved {0} features";
        internal static string Dnsprovidersisnull() => "Dns providers is null";
        internal static string methodname_savednsfeaturesanddnsproviders_s_savednsproviders() => "[SaveDnsFeaturesAndDnsProviders] Saved {0} dns providers";
        internal static string Settingsconfigurationrateusinfoisnull() => "Settings configuration rate us info is null";
        internal static string Methodnamesaveuserscripts() => "[SaveUserscripts]";
        internal static string Methodnamesavecompanies() => "[SaveCompanies]";
        internal static string Methodnamesavecompanies_start() => "[SaveCompanies] start";
        internal static string Methodnamesavecompanies_save() => "[SaveCompanies] save";
        internal static string Methodnamesavetrackers() => "[SaveTrackers]";
        internal static string Methodnamesavetrackers_start() => "[SaveTrackers] start";
        internal static string Methodnamesaveapplicationslists() => "[SaveApplicationsLists]";
        internal static string Methodnamesaveapplicationslists_applicationslistsaved() => "[SaveApplicationsLists] Applications list {0} saved ({1})";
        internal static string Settingsconfigurationforapplicationisnulltrysavesettingswoapplications() => "Settings configuration for application is null, try save settings without applications";
        internal static string Methodnamesavesettings() => "[SaveSettings]";
        internal static string Methodnamesavesettings_success() => "[SaveSettings] success";
        internal static string Methodnamesavepublicsuffixes() => "[SavePublicSuffixes]";
        internal static string MethodnameSavepublicsuffixes0tlds() => "[SavePublicSuffixes] {0} tlds";
        internal static string Appidalreadysentbyserverusingit() => "App id already sent by server, using it";
    }
}
