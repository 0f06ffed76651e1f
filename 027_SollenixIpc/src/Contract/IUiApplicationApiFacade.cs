using System.Collections.Generic;
using System.ServiceModel;
using SolleNix.Updater;
using SolleNix.Utils.Network;
using SolleNix.Utils.Telemetry;
using SolleNix.Utils;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Browsers;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Commons.Model.Statistics;
using Sollenix.Commons.Utils;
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
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.Application;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.Service.Models.Model.Statistics;
using Sollenix.Service.Models.Model.Update;
using StatisticsSettings_Proto = Sollenix.Service.Models.StatisticsSettings;
using System;

namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// Operations the service offers to the UI (UiApplicationApiClient calls them, ApplicationApiServer serves them).
    /// </summary>
    [NetDataContractFormat]
    [ServiceContract]
    public interface IUiApplicationApiFacade : IApplicationApiFacade
    {
        /// <summary>Gets application state</summary>
        [OperationContract]
        ProtectionState GetApplicationState();

        /// <summary>Starts filtering</summary>
        [OperationContract]
        void StartProtection();

        /// <summary>Stops filtering</summary>
        [OperationContract]
        void StopProtection();

        /// <summary>Request safebrowsing filter update</summary>
        [OperationContract]
        EntityUpdateStatus PerformSafebrowsingUpdate();

        /// <summary>Request crlite filter update</summary>
        [OperationContract]
        EntityUpdateStatus PerformCrliteUpdate();

        /// <summary>Reload metadata and localization</summary>
        [OperationContract]
        void ReloadMetaData();

        /// <summary>Determines whether filter with same Id is installed.</summary>
        [OperationContract]
        bool IsFilterInstalled(int filterId, FilterSubscriptionType filterType);

        /// <summary>Determines whether filter with same id installed and enabled.</summary>
        [OperationContract]
        bool IsFilterEnabled(int filterId, FilterSubscriptionType filterType);

        /// <summary>Gets installed in service filter ids</summary>
        [OperationContract]
        List<FilterSubscription> GetInstalledFilterSubscriptions(bool? isEnabled, params FilterSubscriptionType[] types);

        /// <summary>Gets all installed filters</summary>
        [OperationContract]
        List<FilterSubscription> GetAllFilterSubscriptions();

        [OperationContract]
        List<FilterSubscriptionGroup> GetFilterSubscriptionGroups();

        /// <summary>Update subscription filter state</summary>
        [OperationContract]
        void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type);

        /// <summary>Subscribe to filter</summary>
        [OperationContract]
        void InstallFilterSubscription(List<int> filterIds, FilterSubscriptionType type, bool isUserConsentNecessary);

        /// <summary>Reads filter meta from file</summary>
        [OperationContract]
        FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path);

        /// <summary>Install custom filter</summary>
        [OperationContract]
        void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet, FilterSubscriptionType type);

        /// <summary>Install custom user filter</summary>
        [OperationContract]
        void InstallCustomUserFilter(string filterName, string filterDescription, FilterSubscriptionType type);

        /// <summary>Unsubscribe from filter</summary>
        [OperationContract]
        void RemoveFilterSubscription(int filterId, FilterSubscriptionType type);

        /// <summary>Checks for filters update</summary>
        [OperationContract]
        List<UpdateResult<FilterSubscription>> CheckForFilterSubscriptionsUpdate(bool ignoreFiltersExpiration);

        /// <summary>Sets filter user consent items</summary>
        [OperationContract]
        void SetFilterUserConsent(List<FilterUserConsent> filterUserConsentItems);

        /// <summary>Gets filter user consent items</summary>
        [OperationContract]
        List<FilterUserConsent> GetFilterUserConsentItems();

        /// <summary>Installs filters by languages codes</summary>
        [OperationContract]
        void InstallFiltersByLanguagesCodes(List<string> languageCodes);

        /// <summary>Clears all rules from user filter</summary>
        [OperationContract]
        void ClearUserFilterRules(int userFilterId, FilterSubscriptionType filterType);

        [OperationContract]
        void SaveUserRules(FilterSubscriptionRules filterSubscriptionRules);

        [OperationContract]
        FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType);

        /// <summary>Add new user rules to user filter</summary>
        [OperationContract]
        void AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>Update user filter rule text</summary>
        [OperationContract]
        void UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>Remove user filter rules</summary>
        [OperationContract]
        void RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>Disable filter rules</summary>
        [OperationContract]
        void DisableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType);

        /// <summary>Enable filter rules</summary>
        [OperationContract]
        void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType);

        /// <summary>Export filter to the specified file</summary>
        [OperationContract]
        void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>Import filter rules to filter from the specified file</summary>
        [OperationContract]
        void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType);

        /// <summary>Gets protection settings</summary>
        [OperationContract]
        ProtectionSettings GetProtectionSettings();

        /// <summary>Saves protection settings</summary>
        [OperationContract]
        void SaveProtectionSettings(ProtectionSettings protectionSettings);

        /// <summary>Gets network settings</summary>
        [OperationContract]
        NetworkSettings GetNetworkSettings();

        /// <summary>Saves network settings</summary>
        [OperationContract]
        void SaveNetworkSettings(NetworkSettings networkSettings);

        /// <summary>Gets general settings</summary>
        [OperationContract]
        GeneralSettings GetGeneralSettings();

        /// <summary>Saves general settings</summary>
        [OperationContract]
        void SaveGeneralSettings(GeneralSettings generalSettings);

        /// <summary>Gets userscript settings</summary>
        [OperationContract]
        UserscriptSettings GetUserscriptSettings();

        /// <summary>Saves userscript settings</summary>
        [OperationContract]
        void SaveUserscriptSettings(UserscriptSettings userscriptSettings);

        /// <summary>Gets annoyances settings</summary>
        [OperationContract]
        AnnoyancesSettings GetAnnoyancesSettings();

        /// <summary>Saves annoyances settings</summary>
        [OperationContract]
        void SaveAnnoyancesSettings(AnnoyancesSettings annoyancesSettings);

        /// <summary>Gets all windows users</summary>
        [OperationContract]
        List<WindowsUser> GetAllWindowsUsers();

        /// <summary>Gets proxy status</summary>
        [OperationContract]
        bool CheckProxyConfiguration();

        /// <summary>Reset settings to defaults</summary>
        [OperationContract]
        void ResetSettingsToDefaults();

        /// <summary>Sign all filters data</summary>
        [OperationContract]
        void SignAllFilterData();

        /// <summary>Export service settings</summary>
        [OperationContract]
        void ExportSettings(string exportPath);

        /// <summary>Imports service settings from file</summary>
        [OperationContract]
        void ImportSettings(string importPath);

        /// <summary>Checks access by password</summary>
        [OperationContract]
        bool CheckAccess(string password);

        [OperationContract]
        string GetApplicationId();

        [OperationContract]
        LicenseInfo GetLicenseInfo();

        /// <summary>Changes service access status</summary>
        [OperationContract]
        void ChangeAccess(bool value);

        /// <summary>Set service startup parameters</summary>
        [OperationContract]
        void SetApplicationStartupParameters();

        /// <summary>Gets information about preset standard levels and presets paths</summary>
        [OperationContract]
        TrackingProtectionDefaults GetTrackingProtectionDefaults();

        /// <summary>Gets all installed userscripts</summary>
        [OperationContract]
        List<UserscriptBaseInfo> GetUserscripts(bool includeContent = false);

        [OperationContract]
        UserscriptInfo InstallUserscriptFromMeta(UserscriptMeta userscriptMeta);

        /// <summary>Parses given file for userscript metadata block</summary>
        [OperationContract]
        UserscriptMeta GetUserscriptMeta(string path);

        /// <summary>Gets userscript meta from source (link/file path)</summary>
        [OperationContract]
        UserscriptMeta GetUserscriptMetaFromSource(string path, string source, bool downloadResources);

        /// <summary>Removes userscript</summary>
        [OperationContract]
        void RemoveUserscript(string name);

        /// <summary>Reinstalls userscript</summary>
        [OperationContract]
        void ReinstallUserscript(string name);

        /// <summary>Reset userscripts to defaults</summary>
        [OperationContract]
        void ResetUserscriptsToDefaults();

        /// <summary>Gets all userscripts that has update</summary>
        [OperationContract]
        List<UserscriptInfo> CheckForUserscriptsUpdates();

        /// <summary>Update userscripts</summary>
        [OperationContract]
        List<UpdateResult<UserscriptInfo>> UpdateUserscripts();

        /// <summary>Update userscript code</summary>
        [OperationContract]
        void UpdateUserscriptCode(string userscriptName, string newContent);

        /// <summary>Gets userscript code</summary>
        [OperationContract]
        string GetUserscriptCode(string userscriptName, bool thrownIfNotExist = true);

        /// <summary>Updates the userscript GM properties</summary>
        [OperationContract]
        void UpdateUserscriptGmProperties(string userscriptName, string sGmProperties);

        /// <summary>Gets the GM properties specific for the particular userscript by it's name</summary>
        [OperationContract]
        string GetUserscriptGmProperties(string userscriptName);

        /// <summary>Sets new value for userscripts status</summary>
        [OperationContract]
        void SetUserscriptStatus(string userscriptName, bool isEnabled);

        /// <summary>Enters license key</summary>
        [OperationContract]
        void EnterLicenseKey(string licenseKey);

        /// <summary>Get application affiliate id</summary>
        [OperationContract]
        string GetAffiliateId();

        /// <summary>Resets license</summary>
        [OperationContract]
        void ResetLicense();

        /// <summary>Checks license status.</summary>
        [OperationContract]
        void CheckLicenseStatus();

        /// <summary>Gets user auth state</summary>
        [OperationContract]
        UserAuthState GetUserAuthState();

        /// <summary>Exports whitelist/blacklist as file</summary>
        [OperationContract]
        void ExportDomainsList(string path, DomainsListType domainsListType);

        /// <summary>Imports whitelist/blacklist from file</summary>
        [OperationContract]
        DomainsList ImportDomainsList(string path, DomainsListType domainsListType);

        /// <summary>Gets bug report url</summary>
        [OperationContract]
        string GetReportUrl();

        /// <summary>Gets info about filters languages groups</summary>
        [OperationContract]
        FilterLanguageGroup[] GetFiltersLanguageGroups();

        [OperationContract]
        UpdateInfo GetUpdateInfo();

        [OperationContract]
        void SetUpdateInfo(UpdateInfo updateInfo);

        /// <summary>Start update</summary>
        [OperationContract]
        void BeginUpdate();

        [OperationContract]
        void CheckForUpdate();

        [OperationContract]
        void NotifyUpgradeReceived();

        /// <summary>Gets all installed in system applications</summary>
        [OperationContract]
        List<InstalledApplication> GetInstalledApplications();

        /// <summary>Gets installed application by path</summary>
        [OperationContract]
        InstalledApplication GetInstalledApplication(string path);

        /// <summary>Gets https filtered applications</summary>
        [OperationContract]
        List<Sollenix.Global.Model.Protobuf.Application> GetHttpsFilteredApplications();

        /// <summary>Gets routed applications</summary>
        [OperationContract]
        List<Sollenix.Global.Model.Protobuf.Application> GetRoutedApplications();

        /// <summary>Gets all user applications</summary>
        [OperationContract]
        List<Sollenix.Global.Model.Protobuf.Application> GetApplications();

        /// <summary>Sets application filtering object</summary>
        [OperationContract]
        void SetApplicationFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus);

        /// <summary>Sets filtering status to all user applications</summary>
        [OperationContract]
        void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem);

        /// <summary>Sets routing status to all user applications</summary>
        [OperationContract]
        void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem);

        /// <summary>Resets application filtering status to default</summary>
        [OperationContract]
        void ResetAppToDefaults(string appUid);

        /// <summary>Resets all applications to default</summary>
        [OperationContract]
        void ResetAllAppsToDefaults(ApplicationFilteringStatus resetOptions);

        /// <summary>Adds application</summary>
        [OperationContract]
        void AddApplication(string appPath, bool isUserAdded);

        /// <summary>Removes application</summary>
        [OperationContract]
        void RemoveApplication(string appUid);

        /// <summary>Checks defaults settings that filter unknown apps</summary>
        [OperationContract]
        bool IsFilterUnknownAppsByDefault();

        /// <summary>Filter unknown apps filtering</summary>
        [OperationContract]
        void SetFilterUnknownAppsByDefault(bool value);

        /// <summary>Saves tracking protection settings preset (sent as whole object from client)</summary>
        [OperationContract]
        void SaveTrackingProtectionSettingsPreset(TrackingProtectionSettingsPreset trackingProtectionSettingsPreset);

        /// <summary>Gets tracking protection settings custom preset</summary>
        [OperationContract]
        TrackingProtectionSettingsPreset GetTrackingProtectionSettingsCustomPreset();

        /// <summary>Gets service general tracking protection settings (not by preset)</summary>
        [OperationContract]
        GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings();

        /// <summary>Resets tracking protection settings custom preset to the given level</summary>
        [OperationContract]
        void ResetTrackingProtectionSettingsCustomPresetToLevel(TrackingSettingsLevel trackingSettingsLevel);

        [OperationContract]
        void SaveGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings generalTrackingProtectionSettings);

        [OperationContract]
        void ReinstallSslCertificate();

        /// <summary>Gets application's advanced settings</summary>
        [OperationContract]
        WindowsAdvancedSettings GetWindowsAdvancedSettings();

        /// <summary>Sets application's advanced settings</summary>
        [OperationContract]
        void SaveWindowsAdvancedSettings(WindowsAdvancedSettings advancedSettings);

        /// <summary>Resets advanced settings to default</summary>
        [OperationContract]
        void ResetAdvancedSettingsToDefaults();

        /// <summary>Checks if advanced settings can break application compatibility</summary>
        [OperationContract]
        bool CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(List<AdvancedSettingsEntry> advancedSettings);

        /// <summary>Gets push notification to show</summary>
        [OperationContract]
        PushNotification GetPushNotificationToShow();

        /// <summary>Turns on/off filtering log</summary>
        [OperationContract]
        void SetFilteringLogStatus(bool status);

        /// <summary>Processes post apply rules for log records</summary>
        [OperationContract]
        List<PostApplyLogRecord> ProcessPostApplyRules(List<PostApplyLogRecord> queryRecords, string ruleText);

        /// <summary>Gets generated rule templates by request log record</summary>
        [OperationContract]
        GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId, ContentType contentType);

        /// <summary>Clear the data cache used for displaying log data in the LogForm. Intended for use when the log form is closed to free memory.</summary>
        [OperationContract]
        void ClearLogRecordsDataCache();

        /// <summary>Reset saved rule generation state</summary>
        [OperationContract]
        void ResetRuleGenerationState();

        /// <summary>Generates blocking rules for provided ruleTemplate and options</summary>
        [OperationContract]
        string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions);

        /// <summary>Gets original certificate data</summary>
        [OperationContract]
        byte[] GetOriginalCertificateData(ulong connectionId);

        [OperationContract]
        BrowsersList GetActualBrowsersList(List<InstalledApplication> browsersApplications);

        [OperationContract]
        ExtensionManifest GetDefaultBrowserManifest(string clientDefaultBrowser);

        /// <summary>Gets browsers installed applications</summary>
        [OperationContract]
        List<InstalledApplication> GetBrowsersApplications();

        /// <summary>Gets Dns settings</summary>
        [OperationContract]
        DnsSettings GetDnsSettings();

        /// <summary>Gets dns providers</summary>
        [OperationContract]
        List<DnsProvider> GetDnsProviders();

        /// <summary>Gets dns features</summary>
        [OperationContract]
        List<DnsFeature> GetDnsFeatures();

        /// <summary>Saves dns settings</summary>
        [OperationContract]
        void SaveDnsSettings(DnsSettings dnsSettings);

        /// <summary>Tests dns server availability</summary>
        [OperationContract]
        bool TestDnsServerAvailability(DnsServerExt dnsServer);

        /// <summary>Validates dns server upstreams settings</summary>
        [OperationContract]
        bool ValidateDnsServerUpstreams(DnsServerExt dnsServer);

        [OperationContract]
        void RemoveCrashReports();

        [OperationContract]
        string GetCoreVersions();

        [OperationContract]
        LibrariesVersions GetLibsVersions();

        /// <summary>Gets wizard settings</summary>
        [OperationContract]
        WizardSettings GetWizardSettings();

        /// <summary>Saves wizard settings</summary>
        [OperationContract]
        void SaveWizardSettings(WizardSettings wizardSettings);

        /// <summary>Saves given domains list</summary>
        [OperationContract]
        void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType);

        /// <summary>Gets domains list</summary>
        [OperationContract]
        DomainsList GetDomainsList(DomainsListType domainsListType);

        /// <summary>Gets protection state info, like if tray need some attention</summary>
        [OperationContract]
        ProtectionStateInfo GetProtectionState();

        /// <summary>Creates service minidump in specified path</summary>
        [OperationContract]
        bool CreateAgentDump(string minidumpPath);

        /// <summary>Gets statistics</summary>
        [OperationContract]
        Statistics GetCommonStatistic(Period period);

        /// <summary>Gets statistics by application uid and period</summary>
        [OperationContract]
        Statistics GetStatisticForApplication(string applicationUid, Period period);

        /// <summary>Gets statistics by multi application uid and period</summary>
        [OperationContract]
        Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period);

        /// <summary>Gets statistics by company uid and period</summary>
        [OperationContract]
        Statistics GetStatisticForCompany(string companyUid, Period period);

        /// <summary>Gets statistics by domain name and period</summary>
        [OperationContract]
        Statistics GetStatisticForDomain(string domainName, Period period);

        /// <summary>Gets statistics by subdomain name and period</summary>
        [OperationContract]
        Statistics GetStatisticForSubDomain(string subdomainName, Period period);

        /// <summary>Clears statistics</summary>
        [OperationContract]
        void ClearStatistics();

        /// <summary>Gets commutative statistic provider settings</summary>
        [OperationContract]
        StatisticsSettings GetStatisticsSettings();

        /// <summary>Sets commutative statistic provider settings</summary>
        [OperationContract]
        void SetStatisticsSettings(StatisticsSettings statisticsSettings);

        /// <summary>Gets statistics settings</summary>
        [OperationContract]
        StatisticsSettings_Proto GetProtoStatisticsSettings();

        /// <summary>Sets statistics settings</summary>
        [OperationContract]
        void SetProtoStatisticsSettings(StatisticsSettings_Proto statisticsSettings);

        /// <summary>Gets dns statistics</summary>
        [OperationContract]
        Statistics GetDnsStatistics(Period period);

        /// <summary>Adds or updates domains</summary>
        [OperationContract]
        DomainsState AddOrUpdateDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType);

        /// <summary>Deletes domains</summary>
        [OperationContract]
        DomainsState DeleteDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType);

        /// <summary>Gets Domains state</summary>
        [OperationContract]
        DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType);

        /// <summary>Is domain exists</summary>
        [OperationContract]
        bool IsDomainExists(string domain, DomainsListType domainsListType);

        /// <summary>Gets filter rules as a list of strings</summary>
        [OperationContract]
        List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType);

        /// <summary>Complements exclusions domain list if needed</summary>
        [OperationContract]
        DomainsList ComplementExclusions(DomainsList domains, DomainsListType domainsListType);

        /// <summary>Parses url and returns user configuration</summary>
        [OperationContract]
        EntireConfiguration ParseSettingUrl(string userConfigurationUrl);

        /// <summary>Gets all non default and non user userscripts</summary>
        [OperationContract]
        List<UserscriptInfo> GetNonDefaultUserscripts();

        /// <summary>Creates export url, which can be shared by the user</summary>
        [OperationContract]
        string CreateExportUrlForShareSettings();

        /// <summary>Sends telemetry event</summary>
        [OperationContract]
        void SendTelemetryEvent(TelemetryEvent telemetryEvent);

        [OperationContract]
        void SetRateUsInfo(RateUsInfo rateUs);

        [OperationContract]
        RateUsInfo GetRateUsInfo();

        [OperationContract]
        void InvokeDevNativeCrash();
    }
}
