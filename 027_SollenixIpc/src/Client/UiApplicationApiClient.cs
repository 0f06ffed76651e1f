using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.Settings;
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
using Sollenix.Ipc.Contract;
using Sollenix.Service.Models.Model.Application;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.Service.Models.Model.Statistics;
using Sollenix.Service.Models.Model.Update;
using SolleNix.Updater;
using SolleNix.Utils;
using SolleNix.Utils.Network;
using SolleNix.Utils.Telemetry;
using TinyMessenger;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Browsers;
using Sollenix.Commons.Model.Statistics;
using StatisticsSettings_Proto = Sollenix.Service.Models.StatisticsSettings;
using SolleNix.Utils.Base.Logging;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// UI side IPC client
    /// </summary>
    public sealed class UiApplicationApiClient : BasicApplicationApiClient<IUiApplicationApi>, IUiApplicationApiClient
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceEndPoint">Base service point</param>
        /// <param name="hub">Special instance of tiny messenger</param>
        /// <param name="key">Key</param>
        public UiApplicationApiClient(string serviceEndPoint, ITinyMessengerHub hub, string key)
            : base(serviceEndPoint, hub, key)
        {
            // ClientId comes from the base class and is logged together with the endpoint so that
            // this client can be matched with service-side logs.
            Logger.Info("[ui.ipc]UiApplicationApiClient(): Created, ServiceEndPoint: {0}, clientId {1}", serviceEndPoint, ClientId);
        }

        /// <summary>
        /// Gets application state
        /// </summary>
        /// <returns>
        /// Application state
        /// </returns>
        public ProtectionState GetApplicationState()
        {
            // Every getter in this class uses the same pattern: a local holds the value to return
            // if the service call never assigns it, and the lambda overwrites it only when the
            // call returns. Here a failed call yields ProtectionState.Undefined, so callers must
            // treat Undefined as "unknown", not as a real state.
            ProtectionState applicationState = ProtectionState.Undefined;
            // The assignment happens inside the lambda, so the method only sees the service's
            // answer after CallServiceMethod has run the lambda synchronously.
            CallServiceMethod(api => applicationState = api.GetApplicationState());
            return applicationState;
        }

        /// <summary>
        /// Starts filtering
        /// </summary>
        public void StartProtection()
        {
            // Void calls give the caller no sign of failure. Anything the UI shows afterwards
            // should be read back from the service.
            CallServiceMethod(api => api.StartProtection());
        }

        /// <summary>
        /// Stops filtering
        /// </summary>
        public void StopProtection()
        {
            CallServiceMethod(api => api.StopProtection());
        }

        /// <summary>
        /// Request safebrowsing filter update
        /// </summary>
        /// <returns>
        /// Update filter result
        /// </returns>
        public EntityUpdateStatus PerformSafebrowsingUpdate()
        {
            // A failed call yields EntityUpdateStatus.Unknown, which is distinct from any status
            // the service reports.
            EntityUpdateStatus result = EntityUpdateStatus.Unknown;
            CallServiceMethod(api => result = api.PerformSafebrowsingUpdate());
            return result;
        }

        /// <summary>
        /// Request crlite filter update
        /// </summary>
        /// <returns>
        /// Update filter result
        /// </returns>
        public EntityUpdateStatus PerformCrliteUpdate()
        {
            // A failed call yields EntityUpdateStatus.Unknown.
            EntityUpdateStatus result = EntityUpdateStatus.Unknown;
            CallServiceMethod(api => result = api.PerformCrliteUpdate());
            return result;
        }

        /// <summary>
        /// Reload metadata and localization
        /// </summary>
        public void ReloadMetaData()
        {
            CallServiceMethod(api => api.ReloadMetaData());
        }

        /// <summary>
        /// Determines whether filter with same Id is installed.
        /// </summary>
        public bool IsFilterInstalled(int filterId, FilterSubscriptionType filterType)
        {
            // A failed call reports the filter as not installed.
            bool result = false;
            CallServiceMethod(api => result = api.IsFilterInstalled(filterId, filterType));

            return result;
        }

        /// <summary>
        /// Determines whether filter with same id installed and enabled.
        /// </summary>
        public bool IsFilterEnabled(int filterId, FilterSubscriptionType filterType)
        {
            // A failed call reports the filter as not enabled, whether or not it is installed.
            bool result = false;
            CallServiceMethod(api => result = api.IsFilterEnabled(filterId, filterType));

            return result;
        }

        /// <summary>
        /// Gets installed in service filter ids
        /// </summary>
        /// <param name="isEnabled">Enabled or disabled filters, null for both</param>
        /// <param name="types">Filter types, default all</param>
        /// <returns>Installed filter ids</returns>
        public List<FilterSubscription> GetInstalledFilterSubscriptions(bool? isEnabled, params FilterSubscriptionType[] types)
        {
            // isEnabled set to null asks for both enabled and disabled filters. An empty types
            // array is forwarded as is, and the service reads it as all types.
            List<FilterSubscription> result = null;
            // The call goes through IUiApplicationApiFacade rather than IUiApplicationApi, so the
            // proxy handed to the lambda must also implement that interface. If it does not, the
            // cast throws inside the lambda and the method returns the null it started with.
            CallServiceMethod(api => result = ((IUiApplicationApiFacade)api).GetInstalledFilterSubscriptions(isEnabled, types));
            return result;
        }

        /// <summary>
        /// Gets all installed filters
        /// </summary>
        /// <returns>Filter list</returns>
        public List<FilterSubscription> GetAllFilterSubscriptions()
        {
            // Null is returned when the call fails. Callers must check for null before
            // enumerating.
            List<FilterSubscription> collection = null;
            CallServiceMethod(api => collection = api.GetAllFilterSubscriptions());
            return collection;
        }

        public List<FilterSubscriptionGroup> GetFilterSubscriptionGroups()
        {
            // Unlike most getters here, the fallback is an empty list, so a failed call gives
            // callers something they can enumerate without a null check. A successful call that
            // returns null still replaces it with null.
            List<FilterSubscriptionGroup> collection = new List<FilterSubscriptionGroup>();
            CallServiceMethod(api => collection = api.GetFilterSubscriptionGroups());
            return collection;
        }

        /// <summary>
        /// Update subscription filter state
        /// </summary>
        /// <param name="filtersIds">Filter ids</param>
        /// <param name="enabled">Enabled/Disabled</param>
        /// <param name="trusted">Trusted flag</param>
        /// <param name="installIfMissing">Install the filter if it is missing</param>
        /// <param name="type">Filter type</param>
        public void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type)
        {
            // The list and flags are forwarded unchanged. A null trusted is passed through as is.
            CallServiceMethod(api => api.UpdateFilterSubscriptionState(filtersIds, enabled, trusted, installIfMissing, type));
        }

        /// <summary>
        /// Subscribe to filter
        /// </summary>
        /// <param name="filterIds">Filter ids</param>
        /// <param name="type">Filter type</param>
        /// <param name="isUserConsentNecessary">Is User Consent Necessary flag</param>
        public void InstallFilterSubscription(List<int> filterIds, FilterSubscriptionType type, bool isUserConsentNecessary)
        {
            // isUserConsentNecessary is forwarded unchanged. Use SetFilterUserConsent to record
            // consent.
            CallServiceMethod(api => api.InstallFilterSubscription(filterIds, type, isUserConsentNecessary));
        }

        /// <summary>
        /// Reads filter meta from file
        /// </summary>
        /// <param name="path">path to file</param>
        /// <returns>All filters defined in file</returns>
        public FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path)
        {
            // Null means the call failed or the service parsed nothing from the file.
            FilterSubscriptionMetaSet result = null;
            CallServiceMethod(api => result = api.GetSubscriptionsMetaSet(path));

            return result;
        }

        /// <summary>
        /// Install custom filter
        /// </summary>
        /// <param name="subscriptionMetaSet">Subscription meta set</param>
        /// <param name="type">Filter type</param>
        public void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet, FilterSubscriptionType type)
        {
            CallServiceMethod(api => api.InstallCustomFilter(subscriptionMetaSet, type));
        }

        /// <summary>
        /// Install custom user filter
        /// </summary>
        /// <param name="filterName">Custom filter name</param>
        /// <param name="filterDescription">Custom filter description</param>
        /// <param name="type">Filter type</param>
        public void InstallCustomUserFilter(string filterName, string filterDescription, FilterSubscriptionType type)
        {
            CallServiceMethod(api => api.InstallCustomUserFilter(filterName, filterDescription, type));
        }

        /// <summary>
        /// Unsubscribe from filter
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <param name="isDns">Filter type</param>
        public void RemoveFilterSubscription(int filterId, FilterSubscriptionType isDns)
        {
            // The second argument is a FilterSubscriptionType despite its name.
            CallServiceMethod(api => api.RemoveFilterSubscription(filterId, isDns));
        }

        /// <summary>
        /// Checks for filters update
        /// </summary>
        /// <param name="forced">Is it needed to perform forced update</param>
        public List<UpdateResult<FilterSubscription>> CheckForFilterSubscriptionsUpdate(bool forced)
        {
            // Null means the call failed. Check this before iterating.
            List<UpdateResult<FilterSubscription>> result = null;
            CallServiceMethod(api => result = api.CheckForFilterSubscriptionsUpdate(forced));
            return result;
        }

        /// <summary>
        /// Sets filter user consent items
        /// </summary>
        /// <param name="filterUserConsentItems">Filters user consent</param>
        public void SetFilterUserConsent(List<FilterUserConsent> filterUserConsentItems)
        {
            CallServiceMethod(api => api.SetFilterUserConsent(filterUserConsentItems));
        }

        /// <summary>
        /// Gets filter user consent items
        /// </summary>
        /// <returns>Filters user consent</returns>
        public List<FilterUserConsent> GetFilterUserConsentItems()
        {
            // Null is returned when the call fails.
            List<FilterUserConsent> result = null;
            CallServiceMethod(api => result = api.GetFilterUserConsentItems());
            return result;
        }

        /// <summary>
        /// Installs filters by languages codes
        /// </summary>
        /// <param name="languageCodes">Languages codes</param>
        public void InstallFiltersByLanguagesCodes(List<string> languageCodes)
        {
            CallServiceMethod(api => api.InstallFiltersByLanguagesCodes(languageCodes));
        }

        /// <summary>
        /// Clears all rules from user filter
        /// </summary>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void ClearUserFilterRules(int userFilterId, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.ClearUserFilterRules(userFilterId, filterType));
        }

        public void SaveUserRules(FilterSubscriptionRules filterSubscriptionRules)
        {
            CallServiceMethod(api => api.SaveUserRules(filterSubscriptionRules));
        }

        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
        {
            // The fallback is a fresh empty FilterSubscriptionRules rather than null. Callers
            // cannot tell a failed call from a filter that has no rules.
            var result = new FilterSubscriptionRules();

            CallServiceMethod(api => result = api.GetFilterSubscriptionRules(filterId, filterType));
            return result;
        }

        /// <summary>
        /// Add new user rules to user filter
        /// </summary>
        /// <param name="rules">New user rules</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.AddUserFilterRules(rules, userFilterId, filterType));
        }

        /// <summary>
        /// Update user filter rule text
        /// </summary>
        /// <param name="ruleId">Rule id</param>
        /// <param name="newRuleText">New rule text</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.UpdateUserFilterRuleText(ruleId, newRuleText, userFilterId, filterType));
        }

        /// <summary>
        /// Remove user filter rules
        /// </summary>
        /// <param name="ruleIds">Rule ids</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.RemoveUserFilterRules(ruleIds, userFilterId, filterType));
        }

        /// <summary>
        /// Disable filter rules
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <param name="rulesIds">Rule ids</param>
        /// <param name="filterType">Filter type</param>
        public void DisableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.DisableFilterRules(filterId, rulesIds, filterType));
        }

        /// <summary>
        /// Enable filter rules
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <param name="rulesIds">Rule ids</param>
        /// <param name="filterType">Filter type</param>
        public void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.EnableFilterRules(filterId, rulesIds, filterType));
        }

        /// <summary>
        /// Export filter to the specified file
        /// </summary>
        /// <param name="filePath">File where to export user filter</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.ExportUserFilter(filePath, userFilterId, filterType));
        }

        /// <summary>
        /// Import filter rules to filter from the specified file
        /// </summary>
        /// <param name="filePath">File which we should import rules</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            CallServiceMethod(api => api.ImportUserFilter(filePath, userFilterId, filterType));
        }

        /// <summary>
        /// Gets protection settings
        /// </summary>
        /// <returns>Protection settings copy.</returns>
        public ProtectionSettings GetProtectionSettings()
        {
            // Null is returned when the call fails. Passing that null back to
            // SaveProtectionSettings would forward a null to the service.
            ProtectionSettings result = null;
            CallServiceMethod(api => result = api.GetProtectionSettings());
            return result;
        }

        /// <summary>
        /// Saves protection settings
        /// </summary>
        /// <param name="protectionSettings">Protection settings</param>
        public void SaveProtectionSettings(ProtectionSettings protectionSettings)
        {
            CallServiceMethod(api => api.SaveProtectionSettings(protectionSettings));
        }

        /// <summary>
        /// Gets network settings
        /// </summary>
        /// <returns>Network settings copy.</returns>
        public NetworkSettings GetNetworkSettings()
        {
            // Null is returned when the call fails.
            NetworkSettings result = null;
            CallServiceMethod(api => result = api.GetNetworkSettings());
            return result;
        }

        /// <summary>
        /// Saves network settings
        /// </summary>
        /// <param name="networkSettings">network settings</param>
        public void SaveNetworkSettings(NetworkSettings networkSettings)
        {
            CallServiceMethod(api => api.SaveNetworkSettings(networkSettings));
        }

        /// <summary>
        /// Gets general settings
        /// </summary>
        /// <returns>General settings copy.</returns>
        public GeneralSettings GetGeneralSettings()
        {
            // Null is returned when the call fails.
            GeneralSettings result = null;
            CallServiceMethod(api => result = api.GetGeneralSettings());
            return result;
        }

        /// <summary>
        /// Saves general settings
        /// </summary>
        /// <param name="generalSettings">General settings</param>
        public void SaveGeneralSettings(GeneralSettings generalSettings)
        {
            CallServiceMethod(api => api.SaveGeneralSettings(generalSettings));
        }

        /// <summary>
        /// Gets userscript settings
        /// </summary>
        /// <returns>Userscript settings copy.</returns>
        public UserscriptSettings GetUserscriptSettings()
        {
            // Null is returned when the call fails.
            UserscriptSettings result = null;
            CallServiceMethod(api => result = api.GetUserscriptSettings());
            return result;
        }

        /// <summary>
        /// Saves userscript settings
        /// </summary>
        /// <param name="userscriptSettings">Userscript settings</param>
        public void SaveUserscriptSettings(UserscriptSettings userscriptSettings)
        {
            CallServiceMethod(api => api.SaveUserscriptSettings(userscriptSettings));
        }

        /// <summary>
        /// Gets annoyances settings
        /// </summary>
        /// <returns>Annoyances settings copy.</returns>
        public AnnoyancesSettings GetAnnoyancesSettings()
        {
            // Null is returned when the call fails.
            AnnoyancesSettings result = null;
            CallServiceMethod(api => result = api.GetAnnoyancesSettings());
            return result;
        }

        /// <summary> 
        /// Saves annoyances settings
        /// </summary>
        /// <param name="annoyancesSettings">Annoyances settings</param>
        public void SaveAnnoyancesSettings(AnnoyancesSettings annoyancesSettings)
        {
            CallServiceMethod(api => api.SaveAnnoyancesSettings(annoyancesSettings));
        }

        /// <summary>
        /// Gets all windows users
        /// </summary>
        /// <returns>All windows users settings</returns>
        public List<WindowsUser> GetAllWindowsUsers()
        {
            // Null is returned when the call fails.
            List<WindowsUser> result = null;
            this.CallServiceMethod(api => result = api.GetAllWindowsUsers());
            return result;
        }

        /// <summary>
        /// Gets proxy status
        /// </summary>
        /// <returns>Proxy status</returns>
        public bool CheckProxyConfiguration()
        {
            // A failed call reports false, the same answer as a failed proxy check, so the two
            // cases cannot be told apart here.
            bool result = false;
            this.CallServiceMethod(api => result = api.CheckProxyConfiguration());
            return result;
        }

        /// <summary>
        /// Reset settings to defaults
        /// </summary>
        public void ResetSettingsToDefaults()
        {
            this.CallServiceMethod(api => api.ResetSettingsToDefaults());
        }

        /// <summary>
        /// Sign all filters data
        /// </summary>
        public void SignAllFilterData()
        {
            this.CallServiceMethod(api => api.SignAllFilterData());
        }

        /// <summary>
        /// Export service settings
        /// </summary>
        /// <param name="exportPath">Settings export file path</param>
        public void ExportSettings(string exportPath)
        {
            this.CallServiceMethod(api => api.ExportSettings(exportPath));
        }

        /// <summary>
        /// Imports service settings from file
        /// </summary>
        /// <param name="importPath">Settings import file path</param>
        public void ImportSettings(string importPath)
        {
            this.CallServiceMethod(api => api.ImportSettings(importPath));
        }

        /// <summary>
        /// Checks access by password
        /// </summary>
        /// <param name="password">User password</param>
        /// <returns>True if access granted</returns>
        public bool CheckAccess(string password)
        {
            // The fallback false means a failed call reads as access denied, never as granted.
            bool result = false;
            this.CallServiceMethod(api => result = api.CheckAccess(password));
            return result;
        }

        /// <summary>
        /// Changes service access status
        /// </summary>
        /// <param name="value">is locked</param>
        public void ChangeAccess(bool value)
        {
            this.CallServiceMethod(api => api.ChangeAccess(value));
        }

        /// <summary>
        /// Set service startup parameters
        /// </summary>
        public void SetApplicationStartupParameters()
        {
            this.CallServiceMethod(api => api.SetApplicationStartupParameters());
        }

        /// <summary>
        /// Gets information about preset standard levels and presets paths
        /// </summary>
        /// <returns>TrackingProtectionDefaults</returns>
        public TrackingProtectionDefaults GetTrackingProtectionDefaults()
        {
            // Null is returned when the call fails.
            TrackingProtectionDefaults result = null;
            this.CallServiceMethod(api => result = api.GetTrackingProtectionDefaults());

            return result;
        }

        /// <summary>
        /// Gets all installed userscripts
        /// </summary>
        /// <param name="includeContent">Flag indicates if we need load Userscript.Content property</param>
        /// <returns>Userscript info collection</returns>
        public List<UserscriptBaseInfo> GetUserscripts(bool includeContent = false)
        {
            // With includeContent false by default, the userscripts come back without their
            // Content loaded.
            List<UserscriptBaseInfo> result = null;
            // This goes through IUiApplicationApiFacade, like GetInstalledFilterSubscriptions, and
            // needs the proxy to implement that interface. If the cast fails, the result stays
            // null.
            CallServiceMethod(api => result = ((IUiApplicationApiFacade)api).GetUserscripts(includeContent));
            return result;
        }

        public UserscriptInfo InstallUserscriptFromMeta(UserscriptMeta userscriptMeta)
        {
            UserscriptInfo result = null;
            // Null is returned when the install call fails, so no UserscriptInfo does not by
            // itself mean that nothing was installed on the service side.
            CallServiceMethod(api => result = api.InstallUserscriptFromMeta(userscriptMeta));
            return result;
        }

        /// <summary>
        /// Parses given file for userscript metadata block
        /// </summary>
        /// <param name="path">Path to input script file</param>
        /// <returns>Parsed metadata from file</returns>
        public UserscriptMeta GetUserscriptMeta(string path)
        {
            // Null means the call failed or no metadata was returned.
            UserscriptMeta result = null;
            CallServiceMethod(api => result = api.GetUserscriptMeta(path));
            return result;
        }

        /// <summary>
        /// Gets userscript meta from source (link/file path)
        /// </summary>
        /// <param name="path">Input import path - link to file/local path</param>
        /// <param name="source">Userscript source string</param>
        /// <param name="downloadResources">Getting UserscriptMeta first step before installing</param>
        /// <returns>UserscriptMeta if parsed successfully</returns>
        public UserscriptMeta GetUserscriptMetaFromSource(string path, string source, bool downloadResources)
        {
            UserscriptMeta result = null;
            // downloadResources is forwarded unchanged. Null is returned when the call fails.
            CallServiceMethod(api => result = api.GetUserscriptMetaFromSource(path, source, downloadResources));
            return result;
        }

        /// <summary>
        /// Removes userscript
        /// </summary>
        /// <param name="name">Filename</param>
        public void RemoveUserscript(string name)
        {
            CallServiceMethod(api => api.RemoveUserscript(name));
        }

        /// <summary>
        /// Reinstalls userscript
        /// </summary>
        /// <param name="name">Filename</param>
        public void ReinstallUserscript(string name)
        {
            CallServiceMethod(api => api.ReinstallUserscript(name));
        }

        /// <summary>
        /// Reset userscripts to defaults
        /// </summary>
        public void ResetUserscriptsToDefaults()
        {
            CallServiceMethod(api => api.ResetUserscriptsToDefaults());
        }

        /// <summary>
        /// Gets all userscripts that has update
        /// </summary>
        /// <returns>Userscripts</returns>
        public List<UserscriptInfo> CheckForUserscriptsUpdates()
        {
            // Null means the call failed, not that no updates exist, which the service reports
            // with its own answer.
            List<UserscriptInfo> result = null;
            CallServiceMethod(api => result = api.CheckForUserscriptsUpdates());
            return result;
        }

        /// <summary>
        /// Update userscripts
        /// </summary>
        /// <returns>Userscripts</returns>
        public List<UpdateResult<UserscriptInfo>> UpdateUserscripts()
        {
            // Null is returned when the call fails.
            List<UpdateResult<UserscriptInfo>> result = null;
            CallServiceMethod(api => result = api.UpdateUserscripts());
            return result;
        }

        /// <summary>
        /// Update userscript code
        /// </summary>
        /// <param name="userscriptName">Name of the userscript (file name)</param>
        /// <param name="newContent">New content to save</param>
        public void UpdateUserscriptCode(string userscriptName, string newContent)
        {
            CallServiceMethod(api => api.UpdateUserscriptCode(userscriptName, newContent));
        }

        /// <summary>
        /// Gets userscript code
        /// </summary>
        /// <param name="userscriptName">Name of the userscript (file name)</param>
        /// <param name="thrownIfNotExist">Indicates if error if wanted file not exist in userscript storage</param>
        /// <returns>Userscript code</returns>
        public string GetUserscriptCode(string userscriptName, bool thrownIfNotExist = true)
        {
            string result = null;
            // This goes through IUiApplicationApiFacade. With thrownIfNotExist left at its default
            // of true, the service is asked to fail on a missing file, and the caller then gets
            // null rather than an exception.
            CallServiceMethod(api => result = ((IUiApplicationApiFacade)api).GetUserscriptCode(userscriptName, thrownIfNotExist));
            return result;
        }

        /// <summary>
        /// Updates the userscript GM properties
        /// </summary>
        /// <param name="userscriptName">Name of the userscript (file name)</param>
        /// <param name="sGmProperties">JSON string including updated GM properties</param>
        public void UpdateUserscriptGmProperties(string userscriptName, string sGmProperties)
        {
            CallServiceMethod(api => api.UpdateUserscriptGmProperties(userscriptName, sGmProperties));
        }

        /// <summary>
        /// Gets the GM properties specific for the particular userscript by it's name
        /// </summary>
        /// <param name="userscriptName">Name of the userscript (file name)</param>
        /// <returns>JSON string includes userscript GM properties by userscript name</returns>
        public string GetUserscriptGmProperties(string userscriptName)
        {
            // The result is a JSON string from the service, or null when the call fails.
            string result = null;
            CallServiceMethod(api => result = api.GetUserscriptGmProperties(userscriptName));
            return result;
        }

        /// <summary>
        /// Sets new value for userscripts status
        /// </summary>
        /// <param name="userscriptName">Name of the userscript (file name)</param>
        /// <param name="isEnabled">Userscript status. Can be enabled or disabled</param>
        public void SetUserscriptStatus(string userscriptName, bool isEnabled)
        {
            CallServiceMethod(api => api.SetUserscriptStatus(userscriptName, isEnabled));
        }

        /// <summary>
        /// Get license info
        /// </summary>
        /// <returns>Current license info</returns>
        public LicenseInfo GetLicenseInfo()
        {
            // Null is returned when the call fails.
            LicenseInfo result = null;
            CallServiceMethod(api => result = api.GetLicenseInfo());
            return result;
        }

        /// <summary>
        /// Enters license key
        /// </summary>
        /// <param name="licenseKey">Entered license key</param>
        public void EnterLicenseKey(string licenseKey)
        {
            CallServiceMethod(api => api.EnterLicenseKey(licenseKey));
        }

        /// <summary>
        /// Get application affiliate id
        /// </summary>
        /// <returns>Application affiliate id</returns>
        public string GetAffiliateId()
        {
            // The fallback is string.Empty, so a failed call gives an empty id rather than null.
            // Code that checks only for null will treat the empty id as valid.
            string id = string.Empty;
            CallServiceMethod(api => id = api.GetAffiliateId());
            return id;
        }

        /// <summary>
        /// Gets application id
        /// </summary>
        /// <returns>Returns application id</returns>
        public string GetApplicationId()
        {
            // As with the affiliate id, a failed call yields string.Empty rather than null.
            string id = string.Empty;
            CallServiceMethod(api => id = api.GetApplicationId());
            return id;
        }

        /// <summary>
        /// Resets license
        /// </summary>
        public void ResetLicense()
        {
            CallServiceMethod(api => api.ResetLicense());
        }

        /// <summary>
        /// Checks license status.
        /// </summary>
        public void CheckLicenseStatus()
        {
            CallServiceMethod(api => api.CheckLicenseStatus());
        }

        /// <summary>
        /// Gets user auth state
        /// </summary>
        public UserAuthState GetUserAuthState()
        {
            // Null is returned when the call fails.
            UserAuthState authState = null;
            CallServiceMethod(api => authState = api.GetUserAuthState());
            return authState;
        }

        /// <summary>
        /// Exports whitelist/blacklist as file
        /// </summary>
        /// <param name="path">File path where to export</param>
        /// <param name="domainsListType">Domains list type</param>
        public void ExportDomainsList(string path, DomainsListType domainsListType)
        {
            CallServiceMethod(api => api.ExportDomainsList(path, domainsListType));
        }

        /// <summary>
        /// Imports whitelist/blacklist from file
        /// </summary>
        /// <param name="path">File path from which we should import</param>
        /// <param name="domainsListType">Domains list type</param>
        /// <returns>Imported file representation</returns>
        public DomainsList ImportDomainsList(string path, DomainsListType domainsListType)
        {
            // Null is returned when the import call fails.
            DomainsList result = null;
            CallServiceMethod(api => result = api.ImportDomainsList(path, domainsListType));
            return result;
        }

        /// <summary>
        /// Gets bug report url
        /// </summary>
        /// <returns>Bug report url</returns>
        public string GetReportUrl()
        {
            // Null is returned when the call fails.
            string result = null;
            CallServiceMethod(api => result = api.GetReportUrl());
            return result;
        }

        /// <summary>
        /// Gets info about filters languages groups
        /// </summary>
        /// <returns>Groups with filters languages</returns>
        public FilterLanguageGroup[] GetFiltersLanguageGroups()
        {
            // Null is returned when the call fails.
            FilterLanguageGroup[] result = null;
            CallServiceMethod(api => result = api.GetFiltersLanguageGroups());
            return result;
        }

        public UpdateInfo GetUpdateInfo()
        {
            // Null is returned when the call fails.
            UpdateInfo updateInfo = null;
            CallServiceMethod(api => updateInfo = api.GetUpdateInfo());
            return updateInfo;
        }

        public void SetUpdateInfo(UpdateInfo updateInfo)
        {
            this.CallServiceMethod(api => api.SetUpdateInfo(updateInfo));
        }

        /// <summary>
        /// Start update
        /// </summary>
        public void BeginUpdate()
        {
            this.CallServiceMethod(api => api.BeginUpdate());
        }

        public void CheckForUpdate()
        {
            this.CallServiceMethod(api => api.CheckForUpdate());
        }

        public void NotifyUpgradeReceived()
        {
            this.CallServiceMethod(api => api.NotifyUpgradeReceived());
        }

        /// <summary>
        /// Gets all installed in system applications
        /// </summary>
        /// <returns>All installed applications</returns>
        public List<InstalledApplication> GetInstalledApplications()
        {
            // Null is returned when the call fails.
            List<InstalledApplication> res = null;
            CallServiceMethod(api => res = api.GetInstalledApplications());
            return res;
        }

        /// <summary>
        /// Gets installed application by path
        /// </summary>
        /// <param name="path">Install path</param>
        /// <returns>Installed application</returns>
        public InstalledApplication GetInstalledApplication(string path)
        {
            // Null means the call failed or the service returned nothing for this path.
            InstalledApplication res = null;
            CallServiceMethod(api => res = api.GetInstalledApplication(path));
            return res;
        }

        /// <summary>
        /// Gets https filtered applications
        /// </summary>
        /// <returns>Https filtered applications</returns>
        public List<Application> GetHttpsFilteredApplications()
        {
            // Null is returned when the call fails.
            List<Application> res = null;
            CallServiceMethod(api => res = api.GetHttpsFilteredApplications());
            return res;
        }

        /// <summary>
        /// Gets routed applications
        /// </summary>
        /// <returns>Routed applications</returns>
        public List<Application> GetRoutedApplications()
        {
            // Null is returned when the call fails.
            List<Application> res = null;
            CallServiceMethod(api => res = api.GetRoutedApplications());
            return res;
        }

        /// <summary>
        /// Gets all user applications
        /// </summary>
        /// <returns>Colleciton with all user applications</returns>
        public List<Application> GetApplications()
        {
            // Null is returned when the call fails.
            List<Application> applications = null;
            CallServiceMethod(api => applications = api.GetApplications());
            return applications;
        }

        /// <summary>
        /// Sets application filtering object
        /// </summary>
        /// <param name="appUid">Application path (uid in service)</param>
        /// <param name="filteringStatus">Filtering status</param>
        public void SetApplicationFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus)
        {
            CallServiceMethod(api => api.SetApplicationFilteringStatus(appUid, filteringStatus));
        }

        /// <summary>
        /// Sets filtering status to all user applications
        /// </summary>
        /// <param name="filterTraffic">Filter traffic status</param>
        /// <param name="ignoreFilterProblem">Ignore filter problem status</param>
        public void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem)
        {
            CallServiceMethod(api => api.SetFilterAllStatus(filterTraffic, ignoreFilterProblem));
        }

        /// <summary>
        /// Sets routing status to all user applications
        /// </summary>
        /// <param name="routeTraffic">Routing traffic status</param>
        /// <param name="ignoreRouteProblem">Ignore routing problem status</param>
        public void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem)
        {
            CallServiceMethod(api => api.SetRouteAllStatus(routeTraffic, ignoreRouteProblem));
        }

        /// <summary>
        /// Resets application filtering status to default
        /// </summary>
        /// <param name="appUid">Application path (uid in service)</param>
        public void ResetAppToDefaults(string appUid)
        {
            CallServiceMethod(api => api.ResetAppToDefaults(appUid));
        }

        /// <summary>
        /// Resets all applications to default
        /// </summary>
        /// <param name="resetOptions">Reset options</param>
        public void ResetAllAppsToDefaults(ApplicationFilteringStatus resetOptions)
        {
            CallServiceMethod(api => api.ResetAllAppsToDefaults(resetOptions));
        }

        /// <summary>
        /// Adds application
        /// </summary>
        /// <param name="appPath">Application executable file</param>
        /// <param name="isUserAdded">True if application added by user</param>
        public void AddApplication(string appPath, bool isUserAdded)
        {
            CallServiceMethod(api => api.AddApplication(appPath, isUserAdded));
        }

        /// <summary>
        /// Removes application
        /// </summary>
        /// <param name="appUid">Path to application executable file</param>
        public void RemoveApplication(string appUid)
        {
            CallServiceMethod(api => api.RemoveApplication(appUid));
        }

        /// <summary>
        /// Checks defaults settings that filter unknown apps
        /// </summary>
        public bool IsFilterUnknownAppsByDefault()
        {
            // A failed call reads as "do not filter unknown apps", even if the service has this
            // setting on.
            bool isFilterUnknownAppsByDefault = false;
            CallServiceMethod(api => isFilterUnknownAppsByDefault = api.IsFilterUnknownAppsByDefault());
            return isFilterUnknownAppsByDefault;
        }

        /// <summary>
        /// Filter unknown apps filtering
        /// </summary>
        /// <param name="value">Filter unknown apps value</param>
        public void SetFilterUnknownAppsByDefault(bool value)
        {
            CallServiceMethod(api => api.SetFilterUnknownAppsByDefault(value));
        }

        /// <summary>
        /// Saves tracking protection settings preset (sent as whole object from client)
        /// </summary>
        public void SaveTrackingProtectionSettingsPreset(TrackingProtectionSettingsPreset trackingProtectionSettingsPreset)
        {
            CallServiceMethod(api => api.SaveTrackingProtectionSettingsPreset(trackingProtectionSettingsPreset));
        }

        /// <summary>
        /// Gets tracking protection settings custom preset
        /// </summary>
        /// <returns>TrackingProtectionSettingsPreset</returns>
        public TrackingProtectionSettingsPreset GetTrackingProtectionSettingsCustomPreset()
        {
            // Null is returned when the call fails.
            TrackingProtectionSettingsPreset result = null;
            CallServiceMethod(api => result = api.GetTrackingProtectionSettingsCustomPreset());
            return result;
        }

        /// <summary>
        /// Gets service general tracking protection settings (not by preset)
        /// </summary>
        /// <returns>GeneralTrackingProtectionSettings</returns>
        public GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings()
        {
            // Null is returned when the call fails.
            GeneralTrackingProtectionSettings result = null;
            CallServiceMethod(api => result = api.GetGeneralTrackingProtectionSettings());
            return result;
        }

        /// <summary>
        /// Resets tracking protection settings custom preset to the given level
        /// </summary>
        public void ResetTrackingProtectionSettingsCustomPresetToLevel(TrackingSettingsLevel trackingSettingsLevel)
        {
            CallServiceMethod(api => api.ResetTrackingProtectionSettingsCustomPresetToLevel(trackingSettingsLevel));
        }

        public void SaveGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings generalTrackingProtectionSettings)
        {
            CallServiceMethod(api => api.SaveGeneralTrackingProtectionSettings(generalTrackingProtectionSettings));
        }

        public void ReinstallSslCertificate()
        {
            CallServiceMethod(api => api.ReinstallSslCertificate());
        }

        /// <summary>
        /// Gets application's advanced settings
        /// </summary>
        /// <returns>Advanced settings</returns>
        public WindowsAdvancedSettings GetWindowsAdvancedSettings()
        {
            // Null is returned when the call fails.
            WindowsAdvancedSettings res = null;
            CallServiceMethod(api => res = api.GetWindowsAdvancedSettings());
            return res;
        }

        /// <summary>
        /// Sets application's advanced settings
        /// </summary>
        /// <param name="advancedSettings">Advanced settings</param>
        public void SaveWindowsAdvancedSettings(WindowsAdvancedSettings advancedSettings)
        {
            CallServiceMethod(api => api.SaveWindowsAdvancedSettings(advancedSettings));
        }

        /// <summary>
        /// Resets advanced settings to default
        /// </summary>
        public void ResetAdvancedSettingsToDefaults()
        {
            CallServiceMethod(api => api.ResetAdvancedSettingsToDefaults());
        }

        /// <summary>
        /// Checks if advanced settings can break application compatibility
        /// </summary>
        /// <param name="advancedSettings">Advanced settings entries</param>
        /// <returns>True if the settings can break compatibility</returns>
        public bool CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(List<AdvancedSettingsEntry> advancedSettings)
        {
            // A failed call answers that the settings cannot break compatibility, so false does
            // not prove that they are harmless.
            var result = false;
            CallServiceMethod((api) =>
                {
                    result = api.CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(advancedSettings);
                });
            return result;
        }

        /// <summary>
        /// Gets push notification to show
        /// </summary>
        /// <returns>Push notification</returns>
        public PushNotification GetPushNotificationToShow()
        {
            // Null means there is nothing to show or the call failed.
            PushNotification pushNotification = null;
            CallServiceMethod((api) =>
            {
                pushNotification = api.GetPushNotificationToShow();
            });
            return pushNotification;
        }

        /// <summary>
        /// Turns on/off filtering log
        /// </summary>
        /// <param name="status">True if on</param>
        public void SetFilteringLogStatus(bool status)
        {
            CallServiceMethod((api) =>
            {
                // Filtering log on or off. Nothing confirms that the change took effect.
                api.SetFilteringLogStatus(status);
            });
        }

        /// <summary>
        /// Processes post apply rules for log records
        /// </summary>
        /// <param name="queryRecords">Log records</param>
        /// <param name="ruleText">Post apply rule</param>
        /// <returns>Processed records</returns>
        public List<PostApplyLogRecord> ProcessPostApplyRules(List<PostApplyLogRecord> queryRecords, string ruleText)
        {
            // Null is returned when the call fails. The input records are passed to the service as
            // given.
            List<PostApplyLogRecord> processedRules = null;
            CallServiceMethod(api =>
            {
                processedRules = api.ProcessPostApplyRules(queryRecords, ruleText);
            });
            return processedRules;
        }

        /// <summary>
        /// Gets generated rule templates by request log record
        /// </summary>
        /// <param name="requestId">Row id of the request log record</param>
        /// <param name="requestArgId">Argument id of the request log record</param>
        /// <param name="contentType">Content type of the request log record</param>
        /// <returns>Generated rule templates or null</returns>
        public GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId, ContentType contentType)
        {
            // The ids identify a log record on the service side. Null is returned when none is
            // generated or the call fails.
            GeneratedRuleTemplates result = null;

            this.CallServiceMethod(api => result = api.GetGeneratedRuleTemplates(requestId, requestArgId, contentType));

            return result;
        }

        /// <summary>
        /// Clear the data cache used for displaying log data in the LogForm. 
        /// Intended for use when the log form is closed to free memory.
        /// </summary>
        public void ClearLogRecordsDataCache()
        {
            // This frees the cache on the service side. Records fetched afterwards have to be
            // built again.
            this.CallServiceMethod(api => api.ClearLogRecordsDataCache());
        }

        /// <summary>
        /// Reset saved rule generation state
        /// </summary>
        public void ResetRuleGenerationState()
        {
            this.CallServiceMethod(api => api.ResetRuleGenerationState());
        }

        /// <summary>
        /// Generates blocking rules for provided ruleTemplate and options
        /// </summary>
        /// <param name="ruleTemplateString">Rule template to generate</param>
        /// <param name="ruleGenerationOptions">Rule generation options</param>
        /// <returns>Blocking rules</returns>
        public string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions)
        {
            // Null is returned when the call fails.
            string result = null;
            CallServiceMethod(api => result = api.GetGeneratedRule(ruleTemplateString, ruleGenerationOptions));
            return result;
        }

        /// <summary>
        /// Gets original certificate data
        /// </summary>
        /// <param name="connectionId">Connection id</param>
        /// <returns>Original certificate data</returns>
        public byte[] GetOriginalCertificateData(ulong connectionId)
        {
            // Null is returned when the call fails.
            byte[] result = null;
            CallServiceMethod(api => result = api.GetOriginalCertificateData(connectionId));
            return result;
        }

        public BrowsersList GetActualBrowsersList(List<InstalledApplication> browsersApplications)
        {
            // Null is returned when the call fails.
            BrowsersList result = null;
            CallServiceMethod(api => result = api.GetActualBrowsersList(browsersApplications));
            return result;
        }

        public ExtensionManifest GetDefaultBrowserManifest(string clientDefaultBrowser)
        {
            // Null is returned when the call fails.
            ExtensionManifest result = null;
            CallServiceMethod(api => result = api.GetDefaultBrowserManifest(clientDefaultBrowser));
            return result;
        }

        /// <summary>
        /// Gets browsers installed applications
        /// </summary>
        /// <returns>Browsers installed applications</returns>
        public List<InstalledApplication> GetBrowsersApplications()
        {
            // Null is returned when the call fails.
            List<InstalledApplication> result = null;
            CallServiceMethod(api => result = api.GetBrowsersApplications());
            return result;
        }

        /// <summary>
        /// Gets Dns settings
        /// </summary>
        /// <returns>Dns settings copy</returns>
        public DnsSettings GetDnsSettings()
        {
            // Null is returned when the call fails.
            DnsSettings result = null;
            CallServiceMethod(api => result = api.GetDnsSettings());
            return result;
        }

        /// <summary>
        /// Gets dns providers
        /// </summary>
        /// <returns>Dns providers</returns>
        public List<DnsProvider> GetDnsProviders()
        {
            // Null is returned when the call fails.
            List<DnsProvider> result = null;
            CallServiceMethod(api => result = api.GetDnsProviders());
            return result;
        }

        /// <summary>
        /// Gets dns features
        /// </summary>
        /// <returns>Dns features</returns>
        public List<DnsFeature> GetDnsFeatures()
        {
            // Null is returned when the call fails.
            List<DnsFeature> result = null;
            CallServiceMethod(api => result = api.GetDnsFeatures());
            return result;
        }

        /// <summary>
        /// Saves dns settings
        /// </summary>
        /// <param name="dnsSettings">Dns settings</param>
        public void SaveDnsSettings(DnsSettings dnsSettings)
        {
            CallServiceMethod(api => api.SaveDnsSettings(dnsSettings));
        }

        /// <summary>
        /// Tests dns server availability
        /// </summary>
        /// <param name="dnsServer">Dns server</param>
        /// <returns>True - if the requested dns server is available, otherwise - false</returns>
        public bool TestDnsServerAvailability(DnsServerExt dnsServer)
        {
            // A failed call reports the server as unavailable, the same answer as a real failed
            // test.
            bool result = false;
            CallServiceMethod(api => result = api.TestDnsServerAvailability(dnsServer));
            return result;
        }

        /// <summary>
        /// Validates dns server upstreams settings
        /// </summary>
        /// <param name="dnsServer">Dns server</param>
        /// <returns>True if dns upstreams settings is valid, otherwise - false</returns>
        public bool ValidateDnsServerUpstreams(DnsServerExt dnsServer)
        {
            // A failed call reports the upstreams as invalid.
            bool result = false;
            CallServiceMethod(api => result = api.ValidateDnsServerUpstreams(dnsServer));
            return result;
        }

        public void RemoveCrashReports()
        {
            this.CallServiceMethod(api => api.RemoveCrashReports());
        }

        public string GetCoreVersions()
        {
            // The fallback is String.Empty, while the similar GetLibsVersions falls back to null.
            var result = String.Empty;
            CallServiceMethod(api => result = api.GetCoreVersions());
            return result;
        }

        public LibrariesVersions GetLibsVersions()
        {
            // Null is returned when the call fails.
            LibrariesVersions result = null;
            CallServiceMethod(api => result = api.GetLibsVersions());
            return result;
        }

        /// <summary>
        /// Gets wizard settings
        /// </summary>
        /// <returns>Wizard settings</returns>
        public WizardSettings GetWizardSettings()
        {
            // Null is returned when the call fails.
            WizardSettings result = null;
            CallServiceMethod(api => result = api.GetWizardSettings());
            return result;
        }

        /// <summary>
        /// Saves wizard settings
        /// </summary>
        /// <param name="wizardSettings">Wizard settings</param>
        public void SaveWizardSettings(WizardSettings wizardSettings)
        {
            CallServiceMethod(api => api.SaveWizardSettings(wizardSettings));
        }

        /// <summary>
        /// Saves given domains list
        /// </summary>
        /// <param name="domainsList">Domains list</param>
        /// <param name="domainsListType">Domains list type</param>
        public void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType)
        {
            CallServiceMethod(api => api.SaveDomainsList(domainsList, domainsListType));
        }

        /// <summary>
        /// Gets domains list
        /// </summary>
        /// <param name="domainsListType">Domains list type</param>
        /// <returns>Domains list</returns>
        public DomainsList GetDomainsList(DomainsListType domainsListType)
        {
            // Null is returned when the call fails.
            DomainsList result = null;
            CallServiceMethod(api => result = api.GetDomainsList(domainsListType));
            return result;
        }

        /// <summary>
        /// Gets protection state info, like if tray need some attention
        /// </summary>
        /// <returns>Information about application current state</returns>
        public ProtectionStateInfo GetProtectionState()
        {
            // Null is returned when the call fails. Callers reading the state must check for it.
            ProtectionStateInfo stateInfo = null;
            CallServiceMethod(api => stateInfo = api.GetProtectionState());
            return stateInfo;
        }

        /// <summary>
        /// Creates service minidump in specified path
        /// </summary>
        /// <param name="minidumpPath">Path to create minidump</param>
        /// <returns>True if minidump created successfully</returns>
        public bool CreateAgentDump(string minidumpPath)
        {
            // False covers both a dump that the service failed to create and a call that never
            // completed.
            bool result = false;
            CallServiceMethod(api => result = api.CreateAgentDump(minidumpPath));
            return result;
        }

        /// <summary>
        /// Gets statistics
        /// </summary>
        /// <param name="period">Period</param>
        /// <returns>Statistics for all applications</returns>
        public Statistics GetCommonStatistic(Period period)
        {
            // Null is returned when the call fails. The same fallback applies to the other
            // statistics getters below.
            Statistics result = null;
            CallServiceMethod(api => result = api.GetCommonStatistic(period));
            return result;
        }

        /// <summary>
        /// Gets statistics by application uid and period
        /// </summary>
        /// <param name="applicationUid">Application uid</param>
        /// <param name="period">Period</param>
        /// <returns>Statistics for given application</returns>
        public Statistics GetStatisticForApplication(string applicationUid, Period period)
        {
            Statistics result = null;
            CallServiceMethod(api => result = api.GetStatisticForApplication(applicationUid, period));
            return result;
        }

        /// <summary>
        /// Gets statistics by multi application uid and period
        /// </summary>
        /// <param name="multiApplicationUid">Multi application uid</param>
        /// <param name="period">Period</param>
        /// <returns>Statistics for given multi application</returns>
        public Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period)
        {
            Statistics result = null;
            CallServiceMethod(api => result = api.GetStatisticForMultiApplication(multiApplicationUid, period));
            return result;
        }

        /// <summary>
        /// Gets statistics by company uid and period
        /// </summary>
        /// <param name="companyUid">Company uid</param>
        /// <param name="period">Period</param>
        /// <returns>Statistics for given company</returns>
        public Statistics GetStatisticForCompany(string companyUid, Period period)
        {
            Statistics result = null;
            CallServiceMethod(api => result = api.GetStatisticForCompany(companyUid, period));
            return result;
        }

        /// <summary>
        /// Gets statistics by domain name and period
        /// </summary>
        /// <param name="domainName">Domain name</param>
        /// <param name="period">Period</param>
        /// <returns>Statistics for given domain name</returns>
        public Statistics GetStatisticForDomain(string domainName, Period period)
        {
            Statistics result = null;
            CallServiceMethod(api => result = api.GetStatisticForDomain(domainName, period));
            return result;
        }

        /// <summary>
        /// Gets statistics by subdomain name and period
        /// </summary>
        /// <param name="subdomainName">Subdomain name</param>
        /// <param name="period">Period</param>
        /// <returns>Statistics for given subdomain name</returns>
        public Statistics GetStatisticForSubDomain(string subdomainName, Period period)
        {
            Statistics result = null;
            CallServiceMethod(api => result = api.GetStatisticForSubDomain(subdomainName, period));
            return result;
        }

        /// <summary>
        /// Clears statistics
        /// </summary>
        public void ClearStatistics()
        {
            CallServiceMethod(api => api.ClearStatistics());
        }

        /// <summary>
        /// Gets commutative statistic provider settings
        /// </summary>
        /// <returns>Statistic settings</returns>
        public StatisticsSettings GetStatisticsSettings()
        {
            // This is the non-proto settings type. The proto form is fetched by
            // GetProtoStatisticsSettings.
            StatisticsSettings result = null;
            CallServiceMethod(api => result = api.GetStatisticsSettings());
            return result;
        }

        /// <summary>
        /// Sets commutative statistic provider settings
        /// </summary>
        /// <param name="statisticsSettings">Statistic settings</param>
        public void SetStatisticsSettings(StatisticsSettings statisticsSettings)
        {
            CallServiceMethod(api => api.SetStatisticsSettings(statisticsSettings));
        }

        /// <summary>
        /// Gets statistics settings
        /// </summary>
        /// <returns>Statistics settings</returns>
        public StatisticsSettings_Proto GetProtoStatisticsSettings()
        {
            // This uses the StatisticsSettings_Proto alias to tell the proto type from the other
            // StatisticsSettings. Null is returned when the call fails.
            StatisticsSettings_Proto result = null;
            CallServiceMethod(api => result = api.GetProtoStatisticsSettings());
            return result;
        }

        /// <summary>
        /// Sets statistics settings
        /// </summary>
        /// <param name="statisticsSettings">Statistics settings</param>
        public void SetProtoStatisticsSettings(StatisticsSettings_Proto statisticsSettings)
        {
            CallServiceMethod(api => api.SetProtoStatisticsSettings(statisticsSettings));
        }

        /// <summary>
        /// Gets dns statistics
        /// </summary>
        /// <param name="period">Period</param>
        /// <returns>Dns statistics</returns>
        public Statistics GetDnsStatistics(Period period)
        {
            Statistics result = null;
            CallServiceMethod(api => result = api.GetDnsStatistics(period));
            return result;
        }

        /// <summary>
        /// Adds or updates domains
        /// </summary>
        /// <param name="domainsList">Domains list</param>
        /// <param name="currentPage">Current page</param>
        /// <param name="domainsListType">Domains list type</param>
        /// <returns>Whitelist/Blacklist state</returns>
        public DomainsState AddOrUpdateDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType)
        {
            // currentPage is forwarded so the service can return the state for that page. Null is
            // returned when the call fails.
            DomainsState result = null;
            CallServiceMethod(api => result = api.AddOrUpdateDomains(domainsList, currentPage, domainsListType));
            return result;
        }

        /// <summary>
        /// Deletes domains
        /// </summary>
        /// <param name="domainsList">Domains list</param>
        /// <param name="currentPage">Current page</param>
        /// <param name="domainsListType">Domains list type</param>
        /// <returns>Whitelist/Blacklist state</returns>
        public DomainsState DeleteDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType)
        {
            // Null is returned when the call fails.
            DomainsState result = null;
            CallServiceMethod(api => result = api.DeleteDomains(domainsList, currentPage, domainsListType));
            return result;
        }

        /// <summary>
        /// Gets Domains state
        /// </summary>
        /// <param name="page">Page</param>
        /// <param name="searchQuery">Search query</param>
        /// <param name="domainsListType">Domains list type</param>
        /// <returns>Whitelist/Blacklist state</returns>
        public DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType)
        {
            // Null is returned when the call fails.
            DomainsState result = null;
            CallServiceMethod(api => result = api.GetDomainsState(page, searchQuery, domainsListType));
            return result;
        }

        /// <summary>
        /// Is domain exists
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <param name="domainsListType">Domains list type</param>
        /// <returns>True if the given domain exists in the given domains list</returns>
        public bool IsDomainExists(string domain, DomainsListType domainsListType)
        {
            // A failed call reports the domain as absent from the list.
            bool result = false;
            CallServiceMethod(api => result = api.IsDomainExists(domain, domainsListType));
            return result;
        }

        /// <summary>
        /// Gets filter rules as a list of strings
        /// </summary>
        /// <param name="filterIds">Ids of filters to get rules from</param>
        /// <param name="filterType">Type of filters</param>
        /// <returns>List of strings</returns>
        public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType)
        {
            // Null is returned when the call fails.
            List<FilterSubscriptionRulesRaw> result = null;
            this.CallServiceMethod(api => result = api.GetFilterRulesAsStrings(filterIds, filterType));
            return result;
        }
        /// <summary>
        /// Complements exclusions domain list if needed
        /// </summary>
        /// <param name="domains">Domains list</param>
        /// <param name="domainsListType">Domains list type</param>
        /// <returns>Complemented list</returns>
        public DomainsList ComplementExclusions(DomainsList domains, DomainsListType domainsListType)
        {
            // Null is returned when the call fails.
            DomainsList result = null;
            CallServiceMethod(api => result = api.ComplementExclusions(domains, domainsListType));
            return result;
        }

        /// <summary>
        /// Parses url and returns user configuration
        /// </summary>
        /// <param name="userConfigurationUrl">User configuration url</param>
        /// <returns>User configuration that user intended to import</returns>
        public EntireConfiguration ParseSettingUrl(string userConfigurationUrl)
        {
            // Null is returned when the call fails.
            EntireConfiguration result = null;
            this.CallServiceMethod(api => result = api.ParseSettingUrl(userConfigurationUrl));
            return result;
        }

        /// <summary>
        /// Gets all non default and non user userscripts
        /// </summary>
        /// <returns>Userscripts</returns>
        public List<UserscriptInfo> GetNonDefaultUserscripts()
        {
            // Null is returned when the call fails.
            List<UserscriptInfo> result = null;
            CallServiceMethod(api => result = api.GetNonDefaultUserscripts());
            return result;
        }

        /// <summary>
        /// Creates export url, which can be shared by the user
        /// </summary>
        /// <returns>Export url</returns>
        public string CreateExportUrlForShareSettings()
        {
            // A failed call yields string.Empty, so an empty string means no url was produced.
            string result = string.Empty;
            CallServiceMethod(api => result = api.CreateExportUrlForShareSettings());
            return result;
        }

        /// <summary>
        /// Sends telemetry event
        /// </summary>
        public void SendTelemetryEvent(TelemetryEvent telemetryEvent)
        {
            CallServiceMethod(api => api.SendTelemetryEvent(telemetryEvent));
        }

        public void SetRateUsInfo(RateUsInfo rateUs)
        {
            this.CallServiceMethod(api => api.SetRateUsInfo(rateUs));
        }

        public RateUsInfo GetRateUsInfo()
        {
            // Null is returned when the call fails.
            RateUsInfo res = null;
            this.CallServiceMethod(api => res = api.GetRateUsInfo());
            return res;
        }

        public void InvokeDevNativeCrash()
        {
            // This asks the service to crash natively, so later calls on this client can be
            // expected to fail.
            this.CallServiceMethod(api => api.InvokeDevNativeCrash());
        }
    }
}
