using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using Sollenix.Commons;
using Sollenix.Commons.BrowserExtensionHost;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Browsers;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Commons.Model.Statistics;
using Sollenix.Commons.Settings;
using Sollenix.Commons.Utils;
using Sollenix.CoreApi.Api;
using Sollenix.Global.BrowserExtensionHost;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.Dns;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Feedback;
using Sollenix.Global.Model.FilteringLog;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Protobuf;
using UserAuthState = Sollenix.Service.Models.UserAuthState;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Statistics;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Ipc.Contract;
using Sollenix.Service.Access;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Application;
using Sollenix.Service.Applications;
using Sollenix.Service.Authentication;
using Sollenix.Service.Browsers;
using Sollenix.Service.Configuration;
using Sollenix.Service.Core;
using Sollenix.Service.Database;
using Sollenix.Service.Dns;
using Sollenix.Service.DomainModels;
using Sollenix.Service.ExtensionHost;
using Sollenix.Service.Facade;
using Sollenix.Service.Feedback;
using Sollenix.Service.Filtering;
using Sollenix.Service.FilteringLog;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Helper;
using Sollenix.Service.License;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.Application;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.Service.Models.Model.Statistics;
using Sollenix.Service.Models.Model.Update;
using Sollenix.Service.Push;
using Sollenix.Service.Settings;
using Sollenix.Service.Settings.SettingsTransfer;
using Sollenix.Service.Statistic;
using Sollenix.Service.Telemetry;
using Sollenix.Service.Userscripts;
using SolleNix.Updater;
using SolleNix.Utils.Base.Collections;
using SolleNix.Utils.Base.IoC;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Network;
using SolleNix.Utils.Telemetry;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Facade
{
    /// <summary>
    /// Class ApplicationApiServer
    /// Represents facade interface for solution functionality
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class ApplicationApiServer : IApplicationApiServer
    {
        private Mutex _serviceMutex;

        private ServiceHost _host;

        /// <summary>
        /// Starts the specified end point.
        /// </summary>
        /// <param name="endPoint">The end point.</param>
        public void Start(string endPoint)
        {
            this.Start(endPoint, this);
        }

        /// <summary>
        /// Starts the specified end point.
        /// </summary>
        /// <param name="endPoint">The end point.</param>
        /// <param name="serviceInstance"></param>
        /// <exception cref="System.InvalidOperationException">ApplicationApiServer is already started.</exception>
        public void Start(string endPoint, IApplicationApi serviceInstance)
        {
            if (_host != null)
            {
                throw new InvalidOperationException("Communication api is already started.");
            }

            Logger.InfoBeforeCall();
            _host = IpcUtils.PublishService(endPoint, typeof(IApplicationApi), serviceInstance);
            _serviceMutex = IpcUtils.CreateSingletonMutex(IpcServiceConstants.MutexName);
            Logger.InfoAfterCall();
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Stop()
        {
            if (_host == null)
            {
                return;
            }

            Logger.Info("Stopping Communication Api...");

            if (_serviceMutex.WaitOne(TimeSpan.Zero))
            {
                _serviceMutex.ReleaseMutex();
            }

            _serviceMutex.Dispose();
            _serviceMutex = null;

            _host.Close();
            _host = null;
            ServerServiceLocator.IoC.Resolve<ICommunicationService>().Close();

            Logger.Info("Communication API stopped.");
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.RefreshSessionForReportEvent();
            this.Stop();
        }

        private void RefreshSessionForReportEvent()
        {
            Logger.InfoBeforeCall();
            ServerServiceLocator.IoC.Resolve<IRateUsService>().UpdateElapsedSessionTime();
            Logger.InfoAfterCall();
        }

        #region ICommunicationApi Members

        /// <summary>
        /// Registers the specified UI process with service
        /// </summary>
        /// <param name="clientIdentity">The UI process ID.</param>
        public void Connect(ClientIdentity clientIdentity)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            ServerServiceLocator.IoC.Resolve<ICommunicationService>().Connect(clientId, clientIdentity);
        }

        /// <summary>
        /// Unregisters the calling UI process
        /// </summary>
        /// <param name="isWantStopFiltering">When UI is closing, we have to know, if we need to stop filtering at all</param>
        /// <param name="leaveServiceRunning">Required by agent, when it closes extension host</param>
        public void Disconnect(bool isWantStopFiltering, bool leaveServiceRunning)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            ServerServiceLocator.IoC.Resolve<ICommunicationService>().Disconnect(clientId, isWantStopFiltering, leaveServiceRunning);
        }

        #endregion

        #region IAppApi Members

        /// <summary>
        ///  Gets messages for application
        /// </summary>
        /// <returns></returns>
        public List<ServiceMessage> GetApplicationMessages()
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return
                ServerServiceLocator.IoC.Resolve<ICommunicationService>().GetApplicationMessages(clientId);
        }

        /// <summary>
        /// Gets the state of the application.
        /// </summary>
        public ProtectionState GetApplicationState()
        {
            return ServerServiceLocator.IoC.Resolve<IApplicationService>().ApplicationState;
        }

        /// <summary>
        /// Starts protection.
        /// </summary>
        public void StartProtection()
        {
            ServerServiceLocator.IoC.Resolve<IApplicationService>().Start();
        }

        /// <summary>
        /// Stops protection.
        /// </summary>
        public void StopProtection()
        {
            ServerServiceLocator.IoC.Resolve<IApplicationService>().Stop(true);
        }

        /// <summary>
        /// Performs update the safe browsing filter.
        /// </summary>
        /// <returns>status of update</returns>
        public EntityUpdateStatus PerformSafebrowsingUpdate()
        {
            return ServerServiceLocator.IoC.Resolve<INetworkFilteringService>().PerformSafebrowsingUpdate();
        }

        /// <summary>
        /// Performs the CRLite update operation.
        /// </summary>
        /// <returns>status of update</returns>
        public EntityUpdateStatus PerformCrliteUpdate()
        {
            return ServerServiceLocator.IoC.Resolve<INetworkFilteringService>().PerformCrliteUpdate();
        }

        /// <summary>
        /// Reloads filter metadata
        /// </summary>
        public void ReloadMetaData()
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().ReloadMetaData();
        }

        /// <summary>
        /// Checks if need filter is installed.
        /// </summary>
        /// <param name="filterId">filter id</param>
        /// <param name="filterType">filter type</param>
        /// <returns> true if installed</returns>
        public bool IsFilterInstalled(int filterId, FilterSubscriptionType filterType)
        {
            var subscription = ServerServiceLocator.IoC.Resolve<IFilterManagerStateService>()
                .GetFilterSubscription(filterId, filterType.ToFilterListType());

            return subscription != null && subscription.IsInstalled;
        }

        /// <summary>
        /// Check if filter enabled
        /// </summary>
        /// <param name="filterId">filter id</param>
        /// <param name="filterType">filter type</param>
        /// <returns>true is filter is enabled</returns>
        public bool IsFilterEnabled(int filterId, FilterSubscriptionType filterType)
        {
            var subscription = ServerServiceLocator.IoC.Resolve<IFilterManagerStateService>()
                .GetFilterSubscription(filterId, filterType.ToFilterListType());

            return subscription != null && subscription.IsEnabled;
        }

        /// <summary>
        /// Gets the installed filter subscriptions.
        /// </summary>
        /// <param name="isEnabled">Is enable filter is required. Set null to not filter by IsEnable</param>
        /// <param name="types">The types.</param>
        public List<FilterSubscription> GetInstalledFilterSubscriptions(bool? isEnabled, params FilterSubscriptionType[] types)
        {
            return ServerServiceLocator.IoC.Resolve<IFilterSubscriptionStateService>()
                .GetInstalledFilterSubscriptions(isEnabled, types).ToList();
        }

        /// <summary>
        /// Gets all filter subscriptions.
        /// </summary>
        public List<FilterSubscription> GetAllFilterSubscriptions()
        {
            return ServerServiceLocator.IoC.Resolve<IFilterSubscriptionStateService>().GetAllFilterSubscriptions();
        }

        /// <summary>
        /// Gets the filter subscription groups.
        /// </summary>
        public List<FilterSubscriptionGroup> GetFilterSubscriptionGroups()
        {
            return ServerServiceLocator.IoC.Resolve<IFilterSubscriptionStateService>().GetFilterGroups();
        }

        /// <summary>
        /// Installs the filter subscription.
        /// </summary>
        /// <param name="filterIds">The filter ids.</param>
        /// <param name="type">The type.</param>
        /// <param name="isUserConsentNecessary"></param>
        public void InstallFilterSubscription(List<int> filterIds, FilterSubscriptionType type, bool isUserConsentNecessary)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>()
                .AddFilterSubscription(filterIds, type, isUserConsentNecessary);
        }

        /// <summary>
        /// Gets a meta for custom user filter
        /// </summary>
        /// <param name="path">path to filter</param>
        /// <returns>metadata</returns>
        public FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path)
        {
            return ServerServiceLocator.IoC.Resolve<IFilterSubscriptionStateService>().GetSubscriptionsMetaSet(path);
        }

        /// <summary>
        /// Installs the custom filter subscription.
        /// </summary>
        /// <param name="subscriptionMetaSet">filter metadata</param>
        /// <param name="type">filter type</param>
        public void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet, FilterSubscriptionType type)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>()
                .InstallCustomFilterSubscription(subscriptionMetaSet, type);
        }

        /// <summary>
        /// Installs the custom user filter
        /// </summary>
        /// <param name="filterName">name of custom filter</param>
        /// <param name="filterDescription">custom filter description</param>
        /// <param name="type">custom user filter type</param>
        public void InstallCustomUserFilter(string filterName, string filterDescription, FilterSubscriptionType type)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>()
                .InstallCustomUserFilterSubscription(filterName, filterDescription, type);
        }

        /// <summary>
        /// Removes the filter subscription.
        /// </summary>
        /// <param name="filterId">The filter id.</param>
        /// <param name="type">The type.</param>
        public void RemoveFilterSubscription(int filterId, FilterSubscriptionType type)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().RemoveFilterSubscription(filterId, type);
        }

        /// <summary>
        /// Updates the state of the filter subscription.
        /// </summary>
        /// <param name="filtersIds">filters ids</param>
        /// <param name="enabled">enabled state</param>
        /// <param name="trusted">The trusted state.</param>
        /// <param name="installIfMissing">if set to <c>true</c> it will install filter if missing.</param>
        /// <param name="type">filter's type</param>
        public void UpdateFilterSubscriptionState(List<int> filtersIds, bool enabled, bool? trusted, bool installIfMissing, FilterSubscriptionType type)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>()
                .UpdateFilterSubscriptionState(filtersIds, enabled, trusted, installIfMissing, type, false);
        }

        /// <summary>
        /// Checks the filter subscriptions for updates.
        /// </summary>
        /// <param name="ignoreFiltersExpiration">if set to <c>true</c> [ignore filters expiration].</param>
        /// <returns></returns>
        public List<UpdateResult<FilterSubscription>> CheckForFilterSubscriptionsUpdate(bool ignoreFiltersExpiration)
        {
            return ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>()
                .CheckFilterSubscriptionsUpdates(ignoreFiltersExpiration, Constants.FilterSubscriptionTypes);
        }

        /// <summary>
        /// Saves the user rules.
        /// </summary>
        /// <param name="filterSubscriptionRules">The rules.</param>
        public void SaveUserRules(FilterSubscriptionRules filterSubscriptionRules)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionStateService>()
                .SaveFilterSubscriptionRules(filterSubscriptionRules, false);
        }

        /// <summary>
        /// Removes userFilter rule
        /// </summary>
        /// <param name="ruleIds"></param>
        /// <param name="userFilterId"></param>
        /// <param name="filterType"></param>
        public void RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>()
                .RemoveUserFilterRules(ruleIds, userFilterId, filterType);
        }

        /// <summary>
        /// Removes whole userFilter
        /// </summary>
        /// <param name="userFilterId"></param>
        /// <param name="filterType"></param>
        public void ClearUserFilterRules(int userFilterId, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().ClearUserFilterRules(userFilterId, filterType);
        }

        /// <summary>
        /// Tells service about filters that have user consents to install
        /// </summary>
        /// <param name="filterUserConsentItems"></param>
        public void SetFilterUserConsent(List<FilterUserConsent> filterUserConsentItems)
        {
            var preferencesService = ServerServiceLocator.IoC.Resolve<IPreferencesService>();

            Logger.Info("ApiServer.SetFilterUserConsent: IsUserAgreed {0}", filterUserConsentItems.Count(x => x.IsUserAgreed));
            
            foreach (var filterUserConsent in filterUserConsentItems)
                preferencesService.SaveFilterUserConsent(filterUserConsent);
        }

        /// <summary>
        /// Gets filter user consents
        /// </summary>
        /// <returns></returns>
        public List<FilterUserConsent> GetFilterUserConsentItems()
        {
            var filterUserConsentItems = ServerServiceLocator.IoC.Resolve<IPreferencesService>().GetFilterUserConsents();

            Logger.Info("ApiServer.GetFilterUserConsentItems: IsUserAgreed {0}", filterUserConsentItems.Count(x => x.IsUserAgreed));

            return filterUserConsentItems;
        }

        /// <summary>
        /// Get User authorization state
        /// </summary>
        /// <returns></returns>
        public UserAuthState GetUserAuthState()
        {
            return ServerServiceLocator.IoC.Resolve<IAuthenticationService>().UserAuthState;
        }

        /// <summary>
        /// Exports domains list
        /// </summary>
        /// <param name="path">exported file path</param>
        /// <param name="domainsListType">domains list type</param>
        public void ExportDomainsList(string path, DomainsListType domainsListType)
        {
            ServerServiceLocator.IoC.Resolve<IDomainsListService>().ExportDomainsList(path, domainsListType);
        }

        /// <summary>
        /// Imports domains list from text file
        /// </summary>
        /// <param name="path">import file path</param>
        /// <param name="domainsListType">import domains list type</param>
        public DomainsList ImportDomainsList(string path, DomainsListType domainsListType)
        {
            return ServerServiceLocator.IoC.Resolve<IDomainsListService>().ImportDomainsList(path, domainsListType);
        }

        /// <summary>
        /// Adds new domain
        /// </summary>
        /// <param name="domainsList">domain record</param>
        /// <param name="currentPage"></param>
        /// <param name="domainsListType">domain list type (white list or black list)</param>
        public DomainsState AddOrUpdateDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType)
        {
            return ServerServiceLocator.IoC.Resolve<IDomainsListService>().AddOrUpdateDomains(domainsList, currentPage, domainsListType);
        }

        /// <summary>
        /// Deletes domain
        /// </summary>
        /// <param name="domainsList">incoming domain record</param>
        /// <param name="currentPage"></param>
        /// <param name="domainsListType">domain list type (white list or black list)</param>
        public DomainsState DeleteDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType)
        {
            return ServerServiceLocator.IoC.Resolve<IDomainsListService>().DeleteDomains(domainsList, currentPage, domainsListType);
        }

        /// <summary>
        /// Gets the report url.
        /// </summary>
        public string GetReportUrl()
        {
            return ServerServiceLocator.IoC.Resolve<IReportUrlService>()
                .CreateReportUrl(null);
        }

        /// <summary>
        /// Gets the filters language groups.
        /// </summary>
        /// <returns></returns>
        public FilterLanguageGroup[] GetFiltersLanguageGroups()
        {
            return ServerServiceLocator.IoC.Resolve<IFilterLanguageGroupsService>().FiltersLanguageGroups;
        }

        /// <summary>
        /// Installs the filters by languages codes.
        /// </summary>
        /// <param name="languageCodes">languages codes in ISO 639-1</param>
        public void InstallFiltersByLanguagesCodes(List<string> languageCodes)
        {
            ServerServiceLocator.IoC.Resolve<ILanguageFilterDetectorService>()
                .InstallFiltersByLanguagesCodes(languageCodes);
        }

        #endregion IAppApi Members

        #region IUpdateApi Members

        /// <summary>
        /// Gets update information.
        /// </summary>
        /// <returns>null if there is no update information</returns>
        public UpdateInfo GetUpdateInfo()
        {
            return ServerServiceLocator.IoC.Resolve<IUpdateConfigurationService>().GetUpdateInfo();
        }

        /// <summary>
        /// Installs the provided update information.
        /// Attention: call of this method is allowed for developer mode only.
        /// </summary>
        /// <param name="updateInfo">update information.</param>
        public void SetUpdateInfo(UpdateInfo updateInfo)
        {
            ServerServiceLocator.IoC.Resolve<IUpdateConfigurationService>().SaveUpdateInfo(updateInfo);
        }

        /// <summary>
        /// Downloads the update.
        /// </summary>
        public void BeginUpdate()
        {
            var updateService = ServerServiceLocator.IoC.Resolve<IUpdateService>();
            var updateInfo = updateService.CurrentUpdateInfo;
            if (updateInfo != null)
            {
                updateService.BeginDownloadUpdate(updateInfo, true);
            }
        }

        /// <summary>
        /// Checks the update information.
        /// </summary>
        public void CheckForUpdate()
        {
            DeveloperConfigUtils.Config.Update(true);
            ServerServiceLocator.IoC.Resolve<IUpdateService>().CheckForUpdate(true);
        }

        /// <summary>
        /// Notifies that upgrade received.
        /// </summary>
        public void NotifyUpgradeReceived()
        {
            ServerServiceLocator.IoC.Resolve<IAgentClientService>().ReleaseUpgradeMutex();
        }

        #endregion

        #region IAgentApi

        /// <summary>
        /// Based on the subscription type requests the actual filters
        /// </summary>
        /// <param name="filterId">Filter id</param>
        /// <param name="filterType">The type.</param>
        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
        {
            return ServerServiceLocator.IoC.Resolve<IFilterSubscriptionStateService>().GetFilterSubscriptionRules(filterId, filterType);
        }

        /// <summary>
        /// Adds new rules in user filter
        /// </summary>
        /// <param name="rules">List of rules</param>
        /// <param name="userFilterId">UserFilter id</param>
        /// <param name="filterType">Filter type</param>
        public void AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>()
                .AddUserFilterRules(rules, userFilterId, filterType);
        }

        /// <summary>
        /// Updates rule in user filter
        /// </summary>
        /// <param name="ruleId">Rule id</param>
        /// <param name="newRuleText">New rule text</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().UpdateUserFilterRuleText(ruleId, newRuleText, userFilterId, filterType);
        }

        /// <summary>
        /// disables filter rules
        /// </summary>
        /// <param name="filterId">filter id</param>
        /// <param name="rulesIds">list of rules ids</param>
        /// <param name="filterType">filter type</param>
        public void DisableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().DisableFilterRule(filterId, rulesIds, filterType);
        }

        /// <summary>
        /// enables filter rules
        /// </summary>
        /// <param name="filterId">filter id</param>
        /// <param name="rulesIds">list of rules ids</param>
        /// <param name="filterType">filter type</param>
        public void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().EnableFilterRules(filterId, rulesIds, filterType);
        }

        /// <summary>
        /// Exports user filter rules into file
        /// </summary>
        /// <param name="filePath">Path to file</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().ExportUserFilter(filePath, userFilterId, filterType);
        }

        /// <summary>
        /// Imports user filter from txt file and adds to user filter
        /// </summary>
        /// <param name="filePath">Path to file</param>
        /// <param name="userFilterId">User filter id</param>
        /// <param name="filterType">Filter type</param>
        public void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            ServerServiceLocator.IoC.Resolve<IFilterSubscriptionService>().ImportUserFilter(filePath, userFilterId, filterType);
        }

        /// <summary>
        /// Returns actual protection settings
        /// </summary>
        public ProtectionSettings GetProtectionSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IProtectionSettingsService>().ProtectionSettings;
        }

        /// <summary>
        /// Applies new protection settings
        /// </summary>
        /// <param name="protectionSettings">New protection settings</param>
        public void SaveProtectionSettings(ProtectionSettings protectionSettings)
        {
            ServerServiceLocator.IoC.Resolve<IProtectionSettingsService>().ProtectionSettings = protectionSettings;
        }

        /// <summary>
        /// Returns actual network settings
        /// </summary>
        public NetworkSettings GetNetworkSettings()
        {
            return ServerServiceLocator.IoC.Resolve<INetworkConfigurationService>().NetworkSettings;
        }

        /// <summary>
        /// Applies new network settings
        /// </summary>
        /// <param name="networkSettings">New network settings</param>
        public void SaveNetworkSettings(NetworkSettings networkSettings)
        {
            ServerServiceLocator.IoC.Resolve<INetworkConfigurationService>().NetworkSettings = networkSettings;
        }

        /// <summary>
        /// Returns actual general settings
        /// </summary>
        public GeneralSettings GetGeneralSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IGeneralSettingsService>().GeneralSettings;
        }

        /// <summary>
        /// Applies new general settings
        /// </summary>
        /// <param name="generalSettings">New general settings</param>
        public void SaveGeneralSettings(GeneralSettings generalSettings)
        {
            ServerServiceLocator.IoC.Resolve<IGeneralSettingsService>().GeneralSettings = generalSettings;
        }

        /// <summary>
        /// Returns actual userscript settings
        /// </summary>
        public UserscriptSettings GetUserscriptSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IUserscriptSettingsService>().UserscriptSettings;
        }

        /// <summary>
        /// Applies new userscript settings
        /// </summary>
        /// <param name="userscriptSettings">New userscript settings</param>
        public void SaveUserscriptSettings(UserscriptSettings userscriptSettings)
        {
            ServerServiceLocator.IoC.Resolve<IUserscriptSettingsService>().UserscriptSettings = userscriptSettings;
        }

        /// <summary>
        /// Returns actual annoyances settings
        /// </summary>
        public AnnoyancesSettings GetAnnoyancesSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IAnnoyancesSettingsService>().AnnoyancesSettings;
        }

        /// <summary>
        /// Applies new annoyances settings
        /// </summary>
        /// <param name="annoyancesSettings">New annoyances settings</param>
        public void SaveAnnoyancesSettings(AnnoyancesSettings annoyancesSettings)
        {
            ServerServiceLocator.IoC.Resolve<IAnnoyancesSettingsService>().AnnoyancesSettings = annoyancesSettings;
        }

        /// <summary>
        /// Gets windows user data
        /// </summary>
        public List<WindowsUser> GetAllWindowsUsers()
        {
            var managedUserService = ServerServiceLocator.IoC.Resolve<IManagedUsersService>();

            return managedUserService.WindowsUsers;
        }

        /// <summary>
        /// Check proxy configuration service
        /// </summary>
        /// <returns>True if the proxy settings were set</returns>
        public bool CheckProxyConfiguration()
        {
            var networkConfigurationService = ServerServiceLocator.IoC.Resolve<INetworkConfigurationService>();
            return networkConfigurationService.CheckProxyConfiguration();
        }

        /// <summary>
        /// Reset all settings to defaults
        /// </summary>
        public void ResetSettingsToDefaults()
        {
            var settingsService = ServerServiceLocator.IoC.Resolve<ISettingService>();
            settingsService.ResetToDefaults();
        }

        /// <summary>
        /// sign whole filter
        /// </summary>
        public void SignAllFilterData()
        {
            ServerServiceLocator.IoC.Resolve<IFilterManagerStateNotCachedService>().SignAllData();
        }

        /// <summary>
        /// Exports service settings to specified location
        /// </summary>
        /// <param name="exportPath">destination path</param>
        public void ExportSettings(string exportPath)
        {
            ServerServiceLocator.IoC.Resolve<ISettingsExportService>().ExportSettings(exportPath);
        }

        /// <summary>
        /// Imports service settings from specified location
        /// </summary>
        /// <param name="importPath">source path</param>
        public void ImportSettings(string importPath)
        {
            ServerServiceLocator.IoC.Resolve<ISettingsImportService>().Import(importPath);
        }

        /// <summary>
        /// Checks password for access settings
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool CheckAccess(string password)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IAccessService>().CheckAccess(clientId, password);
        }

        /// <summary>
        /// Changes access to set of value and store result to file.
        /// If no password was setted, service will generate one and return to application.
        /// </summary>
        /// <param name="value"></param>
        public void ChangeAccess(bool value)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            ServerServiceLocator.IoC.Resolve<IAccessService>().ChangeAccess(clientId, value);
        }

        /// <summary>
        /// Service should set start parameters for agent application
        /// </summary>
        public void SetApplicationStartupParameters()
        {
            ServerServiceLocator.IoC.Resolve<IApplicationStartupService>().SetApplicationStartupParameters();
        }

        /// <summary>
        /// Gets TrackingProtection default settings
        /// </summary>
        /// <returns></returns>
        public TrackingProtectionDefaults GetTrackingProtectionDefaults()
        {
            Logger.InfoBeforeCall();
            var coreSettings = CoreApiUtils.Instance.GetDefaultFilteringSettings();
            var trackingProtectionSettings = new TrackingProtectionDefaults(coreSettings.DefaultFirstPartyCookiesTtlMin,
                coreSettings.DefaultThirdPartyCookiesTtlMin,
                coreSettings.DefaultHiddenIp,
                coreSettings.ClientHelloSplitFragmentSize,
                coreSettings.HttpSplitFragmentSize,
                coreSettings.HttpSpaceJugglingEnabled,
                (int)GrpcMappers.ObfuscationSettingsMapper.ToGrpc(coreSettings.ClientHelloSplitStrategy));
            Logger.InfoAfterCall();
            return trackingProtectionSettings;
        }

        #endregion

        #region IAgentApi userscripts

        /// <summary>
        /// Returns userscripts metadata
        /// </summary>
        /// <returns></returns>
        public List<UserscriptBaseInfo> GetUserscripts(bool includeContent = false)
        {
            return ServerServiceLocator.IoC.Resolve<IUserScriptStateService>().GetUserscriptBaseInfoList(includeContent);
        }

        /// <summary>
        /// Installs userscript from its metadata
        /// </summary>
        /// <param name="userscriptMeta"></param>
        public UserscriptInfo InstallUserscriptFromMeta(UserscriptMeta userscriptMeta)
        {
            var installed = ServerServiceLocator.IoC.Resolve<IUserscriptService>()
                .InstallUserscriptsFromMeta(new List<UserscriptMeta> { userscriptMeta });

            if(!installed.IsNullOrEmpty())
                return installed.First();

            return null;
        }

        /// <summary>
        /// Gets userscript metadata from file
        /// </summary>
        /// <param name="path"></param>
        /// <returns>null if file is not a userscript or some error occured</returns>
        public UserscriptMeta GetUserscriptMeta(string path)
        {
            return ServerServiceLocator.IoC.Resolve<IUserScriptStateService>().GetUserscriptMeta(path, null, true);
        }

        /// <summary>
        /// Gets userscript metadata from string
        /// </summary>
        /// <param name="path"></param>
        /// <param name="source"></param>
        /// <param name="downloadResources">Should resources be downloaded</param>
        /// <returns></returns>
        public UserscriptMeta GetUserscriptMetaFromSource(string path, string source, bool downloadResources)
        {
            path = path ?? string.Empty;
            return ServerServiceLocator.IoC.Resolve<IUserScriptStateService>().GetUserscriptMeta(path, source, downloadResources);
        }

        /// <summary>
        /// Removes installed userscript
        /// </summary>
        /// <param name="name">userscript name</param>
        public void RemoveUserscript(string name)
        {
            ServerServiceLocator.IoC.Resolve<IUserscriptService>().Uninstall(new List<string> { name });
        }

        /// <summary>
        /// Reinstalls userscript
        /// </summary>
        /// <param name="name">userscript name</param>
        public void ReinstallUserscript(string name)
        {
            ServerServiceLocator.IoC.Resolve<IUserscriptService>().Reinstall(name);
        }

        /// <summary>
        /// Resets userscripts to defaults
        /// </summary>
        public void ResetUserscriptsToDefaults()
        {
            ServerServiceLocator.IoC.Resolve<ISettingService>().ResetUserscriptsToDefaults();
        }

        /// <summary>
        /// Checks if there is any update on known userscripts
        /// </summary>
        /// <returns></returns>
        public List<UserscriptInfo> CheckForUserscriptsUpdates()
        {
            return ServerServiceLocator.IoC.Resolve<IUserscriptService>().CheckForUserscriptsUpdates();
        }

        /// <summary>
        /// Updates installed userscripts
        /// </summary>
        /// <returns></returns>
        public List<UpdateResult<UserscriptInfo>> UpdateUserscripts()
        {
            return ServerServiceLocator.IoC.Resolve<IUserscriptService>().UpdateUserscripts(forced: true);
        }

        /// <summary>
        /// Update userscript script field
        /// </summary>
        /// <param name="userscriptName"></param>
        /// <param name="newContent"></param>
        public void UpdateUserscriptCode(string userscriptName, string newContent)
        {
            ServerServiceLocator.IoC.Resolve<IUserscriptService>().UpdateUserscriptContent(userscriptName, newContent);
        }

        /// <summary>
        /// Gets userscript script field
        /// </summary>
        /// <param name="userscriptName"></param>
        /// <param name="thrownIfNotExist"></param>
        public string GetUserscriptCode(string userscriptName, bool thrownIfNotExist = true)
        {
            return ServerServiceLocator.IoC.Resolve<IUserScriptStateService>().GetUserscriptContent(userscriptName, thrownIfNotExist);
        }

        /// <summary>
        /// Updates userscript gm properties
        /// </summary>
        /// <param name="userscriptName"></param>
        /// <param name="sGmProperties"></param>
        public void UpdateUserscriptGmProperties(string userscriptName, string sGmProperties)
        {
            ServerServiceLocator.IoC.Resolve<IUserscriptService>().UpdateUserscriptGmProperties(userscriptName, sGmProperties);
        }

        /// <summary>
        /// Gets userscript gm properties
        /// </summary>
        /// <param name="userscriptName"></param>
        /// <returns></returns>
        public string GetUserscriptGmProperties(string userscriptName)
        {
            return ServerServiceLocator.IoC.Resolve<IUserScriptStateService>().GetUserscriptGmProperties(userscriptName);
        }

        /// <summary>
        /// Switches userscript status
        /// </summary>
        /// <param name="userscriptName"></param>
        /// <param name="isEnabled"></param>
        public void SetUserscriptStatus(string userscriptName, bool isEnabled)
        {
            ServerServiceLocator.IoC.Resolve<IUserscriptService>().SetUserscriptStatus(userscriptName, isEnabled);
        }

        #endregion

        #region ILicence API

        /// <summary>
        /// Gets the license information.
        /// </summary>
        public LicenseInfo GetLicenseInfo()
        {
            return ServerServiceLocator.IoC.Resolve<ILicenseService>().LicenseInfo;
        }

        /// <summary>
        ///  Applies a provided license key.
        /// </summary>
        /// <param name="licenseKey">license key</param>
        /// <returns></returns>
        public void EnterLicenseKey(string licenseKey)
        {
            ServerServiceLocator.IoC.Resolve<ILicenseService>().EnterLicenseKey(licenseKey);
        }

        /// <summary>
        /// Gets product id for affiliate
        /// </summary>
        public string GetAffiliateId()
        {
            return ServerServiceLocator.IoC.Resolve<ILicenseService>().GetAffiliateId();
        }

        /// <summary>
        /// Gets product id
        /// </summary>
        public string GetApplicationId()
        {
            return ServerServiceLocator.IoC.Resolve<ILicenseService>().GetApplicationId();
        }

        /// <summary>
        /// Gets service locale
        /// </summary>
        /// <returns></returns>
        public string GetApplicationLocale()
        {
            return ServerServiceLocator.IoC.Resolve<IGeneralSettingsService>().GeneralSettings.ApplicationLanguage;
        }

        /// <summary>
        /// Checks if user has access to admin stuff
        /// </summary>
        /// <returns></returns>
        public bool CheckAccess()
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IAccessService>().CheckAccess(clientId, null);
        }

        /// <summary>
        /// Resets entered license
        /// </summary>
        /// <returns></returns>
        public void ResetLicense()
        {
            ServerServiceLocator.IoC.Resolve<ILicenseService>().ResetLicense();
        }

        /// <summary>
        /// Checks license status
        /// </summary>
        public void CheckLicenseStatus()
        {
            ServerServiceLocator.IoC.Resolve<ILicenseService>().CheckLicenseStatus();
        }

        #endregion

        #region Helper related methods

        /// <summary>
        /// Get list of installed applications
        /// </summary>
        /// <returns></returns>
        public List<InstalledApplication> GetInstalledApplications()
        {
            var helperService = ServerServiceLocator.IoC.Resolve<IWindowsManagementService>();
            return helperService.GetInstalledApplications();
        }

        /// <summary>
        /// Get the name of application by full path( exe )
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public InstalledApplication GetInstalledApplication(string path)
        {
            var helperService = ServerServiceLocator.IoC.Resolve<IWindowsManagementService>();
            return helperService.GetInstalledApplication(path);
        }

        #endregion

        #region Applications Management API

        /// <summary>
        /// Get the list of applications for which https filtering is enabled
        /// </summary>
        /// <returns></returns>
        public List<Global.Model.Protobuf.Application> GetHttpsFilteredApplications()
        {
            var appService = ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>();
            return appService.GetHttpsFilteredApplications();
        }

        /// <summary>
        /// Get routed applications
        /// </summary>
        /// <returns></returns>
        public List<Global.Model.Protobuf.Application> GetRoutedApplications()
        {
            var appService = ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>();
            return appService.GetRoutedApplications();
        }

        /// <summary>
        /// Get all applications and status of filtering for them
        /// </summary>
        public List<Global.Model.Protobuf.Application> GetApplications()
        {
            var appService = ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>();
            return appService.GetApplications();
        }

        /// <summary>
        /// Set application filtering status
        /// </summary>
        /// <param name="appUid"></param>
        /// <param name="filteringStatus"></param>
        public void SetApplicationFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus)
        {
            var appService = ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>();
            appService.SetFilteringStatus(appUid, filteringStatus);
        }

        /// <summary>
        /// Set Filter all status
        /// </summary>
        public void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem)
        {
            ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>().SetFilterAllStatus(filterTraffic, ignoreFilterProblem);
        }

        /// <summary>
        /// Set Route all status
        /// </summary>
        /// <param name="routeTraffic"></param>
        /// <param name="ignoreRouteProblem"></param>
        public void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem)
        {
            ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>().SetRouteAllStatus(routeTraffic, ignoreRouteProblem);
        }

        /// <summary>
        /// Reset filtering status for particular application to defaults
        /// </summary>
        /// <param name="appUid"></param>
        public void ResetAppToDefaults(string appUid)
        {
            var appService = ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>();
            appService.ResetAppToDefaults(appUid);
        }

        /// <summary>
        /// Reset filtering status for all applications to defaults
        /// </summary>       
        public void ResetAllAppsToDefaults(ApplicationFilteringStatus resetOptions)
        {
            ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>().ResetAllToDefaults(resetOptions);
        }

        /// <summary>
        /// Add application to list
        /// </summary>
        /// <param name="appPath"></param>
        /// <param name="isUserAdded"></param>
        public void AddApplication(string appPath, bool isUserAdded)
        {
            var applicationFactory = ServerServiceLocator.IoC.Resolve<IApplicationFactory>();
            applicationFactory.AddApplication(appPath, isUserAdded);
        }

        /// <summary>
        /// Remove application from filtering list
        /// </summary>
        /// <param name="appUid"></param>
        public void RemoveApplication(string appUid)
        {
            var appService = ServerServiceLocator.IoC.Resolve<IApplicationsManagementService>();
            appService.RemoveApplication(appUid);
        }

        /// <summary>
        /// Is unknown apps filtered by default
        /// </summary>
        /// <returns></returns>
        public bool IsFilterUnknownAppsByDefault()
        {
            return ServerServiceLocator.IoC.Resolve<IAppManagementSettingsService>().IsFilterUnknownAppsByDefault();
        }

        /// <summary>
        /// Filter unknown application by default
        /// </summary>
        /// <param name="value"></param>
        public void SetFilterUnknownAppsByDefault(bool value)
        {
            ServerServiceLocator.IoC.Resolve<IAppManagementSettingsService>().SetFilterUnknownAppsByDefault(value);
        }

        #endregion

        #region Tracking protection API

        /// <summary>Saves the tracking protection settings preset.</summary>
        /// <param name="trackingProtectionSettingsPreset">
        /// The tracking protection settings preset.
        /// </param>
        public void SaveTrackingProtectionSettingsPreset(TrackingProtectionSettingsPreset trackingProtectionSettingsPreset)
        {
            ServerServiceLocator.IoC.Resolve<IProtectionSettingsService>().TrackingProtectionSettingsPreset = trackingProtectionSettingsPreset;
        }

        /// <summary>Gets the tracking protection settings custom preset.</summary>
        public TrackingProtectionSettingsPreset GetTrackingProtectionSettingsCustomPreset()
        {
            return ServerServiceLocator.IoC.Resolve<IProtectionSettingsService>().TrackingProtectionSettingsPreset;
        }

        /// <summary>Gets the general tracking protection settings.</summary>
        public GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IProtectionSettingsService>().GeneralTrackingProtectionSettings;
        }

        /// <summary>Resets tracking protection custom preset.</summary>
        /// <param name="trackingSettingsLevel">
        /// Tracking settings level, to which custom settings should be reset.
        /// </param>
        public void ResetTrackingProtectionSettingsCustomPresetToLevel(TrackingSettingsLevel trackingSettingsLevel)
        {
            ServerServiceLocator.IoC.Resolve<IProtectionSettingsService>().ResetTrackingProtectionSettingsCustomPresetToLevel(trackingSettingsLevel);
        }

        /// <summary>Saves the general tracking protection settings.</summary>
        /// <param name="generalTrackingProtectionSettings">The general tracking protection settings.</param>
        public void SaveGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings generalTrackingProtectionSettings)
        {
            ServerServiceLocator.IoC.Resolve<IProtectionSettingsService>().GeneralTrackingProtectionSettings = generalTrackingProtectionSettings;
        }

        #endregion // Tracking protection API

        /// <summary>
        /// Reinstall SSL certificate
        /// </summary>
        public void ReinstallSslCertificate()
        {
            ServerServiceLocator.IoC.Resolve<INetworkFilteringService>().ReinstallSslCertificate();
        }

        /// <summary>Returns current windows advanced settings.</summary>
        /// <returns>
        /// Returns <see cref="WindowsAdvancedSettings"/>.
        /// </returns>
        public WindowsAdvancedSettings GetWindowsAdvancedSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IWindowsAdvancedSettingsService>().GetWindowsAdvancedSettings();
        }

        /// <summary>Saves the windows advanced settings.</summary>
        /// <param name="advancedSettings">The advanced settings.</param>
        public void SaveWindowsAdvancedSettings(WindowsAdvancedSettings advancedSettings)
        {
            ServerServiceLocator.IoC.Resolve<IWindowsAdvancedSettingsService>().SaveWindowsAdvancedSettings(advancedSettings);
        }

        /// <summary>Resets advanced windows settings to defaults.</summary>
        public void ResetAdvancedSettingsToDefaults()
        {
            ServerServiceLocator.IoC.Resolve<IWindowsAdvancedSettingsService>().ResetAdvancedSettingsToDefaults();
        }

        /// <summary>
        /// Checks if advanced settings can break application compatibility
        /// </summary>
        /// <param name="advancedSettings"></param>
        /// <returns></returns>
        public bool CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(List<AdvancedSettingsEntry> advancedSettings)
        {
            return ServerServiceLocator.IoC.Resolve<IAdvancedSettingsService>()
                .CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(advancedSettings);
        }


        /// <summary>
        /// Get push notification to show to user
        /// </summary>
        /// <returns></returns>
        public PushNotification GetPushNotificationToShow()
        {
            return ServerServiceLocator.IoC.Resolve<IPushNotificationService>().PopPushNotificationToShow();
        }

        #region Logging API

        /// <summary>
        /// Enable or disable accumulating of the filtering log on server
        /// </summary>
        /// <param name="status">True: accumulate, False: stop accumulating and discard</param>
        public void SetFilteringLogStatus(bool status)
        {
            ServerServiceLocator.IoC.Resolve<IFilteringLogService>().SetFilteringLogStatus(status);
        }

        /// <summary>
        /// Processes rules by applicator and returns proccessinge result
        /// </summary>
        /// <param name="queryRecords">Records to process</param>
        /// <param name="ruleText">Rule to apply</param>
        /// <returns></returns>
        public List<PostApplyLogRecord> ProcessPostApplyRules(List<PostApplyLogRecord> queryRecords, string ruleText)
        {
            return ServerServiceLocator.IoC.Resolve<IFilteringLogService>()
                .ProcessPostApplyRules(queryRecords, ruleText);
        }

        /// <summary>
        /// Gets generated rule templates
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="requestArgId"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId, ContentType contentType)
        {
            return ServerServiceLocator.IoC.Resolve<IFilteringLogService>()
                .GetGeneratedRuleTemplates(requestId, requestArgId, contentType);
        }

        /// <summary>
        /// Clears cache of records
        /// </summary>
        public void ClearLogRecordsDataCache()
        {
            ServerServiceLocator.IoC.Resolve<IFilteringLogService>().ClearLogRecordsDataCache();
        }

        /// <summary>
        /// Resets rules generation state
        /// </summary>
        public void ResetRuleGenerationState()
        {
            ServerServiceLocator.IoC.Resolve<IFilteringLogService>().ResetRuleGenerationState();
        }

        /// <summary>
        /// Generates rule by specified template and options
        /// </summary>
        /// <param name="ruleTemplateString"></param>
        /// <param name="ruleGenerationOptions"></param>
        /// <returns></returns>
        public string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions)
        {
            return ServerServiceLocator.IoC.Resolve<IFilteringLogService>()
                .GetGeneratedRule(ruleTemplateString, ruleGenerationOptions);
        }

        /// <summary>
        /// Return original certificates in format of DER
        /// </summary>
        /// <param name="connectionId"></param>
        /// <returns></returns>
        public byte[] GetOriginalCertificateData(ulong connectionId)
        {
            return ServerServiceLocator.IoC.Resolve<IOriginalTlsInfoDataCache>().GetOriginalCertificateData(connectionId);
        }

        #endregion

        #region IBrowserApiContract

        /// <summary>
        /// Gets the list of notification-capable browsers
        /// </summary>
        /// <returns></returns>
        public BrowsersList GetActualBrowsersList(List<InstalledApplication> browsersApplications)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IBrowserService>().GetActualBrowsersList(clientId, browsersApplications);
        }

        public ExtensionManifest GetDefaultBrowserManifest(string clientDefaultBrowser)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IBrowserService>().GetDefaultBrowserManifest(clientId, clientDefaultBrowser);
        }

        /// <summary>
        /// Get browsers data
        /// </summary>
        /// <returns></returns>
        public List<InstalledApplication> GetBrowsersApplications()
        {
            var helperService = ServerServiceLocator.IoC.Resolve<IWindowsManagementService>();
            return helperService.Browsers;
        }

        #endregion // IBrowserApiContract

        #region IDns service contract

        /// <summary>
        /// Get Dns settings
        /// </summary>
        /// <returns></returns>
        public DnsSettings GetDnsSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IDnsSettingsService>().DnsSettings;
        }

        /// <summary>
        /// Get Dns providers
        /// </summary>
        /// <returns></returns>
        public List<DnsProvider> GetDnsProviders()
        {
            return ServerServiceLocator.IoC.Resolve<IPreferencesService>().GetDnsProviders();
        }

        /// <summary>
        /// Gets Dns features
        /// </summary>
        /// <returns></returns>
        public List<DnsFeature> GetDnsFeatures()
        {
            return ServerServiceLocator.IoC.Resolve<IPreferencesService>().GetDnsFeatures();
        }

        /// <summary>
        /// Saves Dns settings
        /// </summary>
        public void SaveDnsSettings(DnsSettings dnsSettings)
        {
            ServerServiceLocator.IoC.Resolve<IDnsSettingsService>().DnsSettings = dnsSettings;
        }

        /// <summary>
        /// Test Dns-server availability
        /// </summary>
        /// <returns>
        /// The status of test. True - if no problems during request server. 
        /// False - if end point the dns server empty, if dns server not response.
        /// </returns>
        public bool TestDnsServerAvailability(DnsServerExt dnsServer)
        {
            return ServerServiceLocator.IoC.Resolve<ITestDnsServerService>().TestDnsServerAvailability(dnsServer);
        }

        /// <summary>
        /// Validate of Dns server
        /// </summary>
        /// <returns>
        /// The status of validation. True - if upstreams not contain own addition stamps.
        /// False - if contain.
        /// </returns>
        public bool ValidateDnsServerUpstreams(DnsServerExt dnsServer)
        {
            return ServerServiceLocator.IoC.Resolve<ITestDnsServerService>().ValidateDnsServerUpstreams(dnsServer);
        }

        #endregion

        #region IExtensionHostApiContract

        /// <summary>
        /// Gets the current filtering state for the given site
        /// </summary>
        /// <returns></returns>
        public FilteringStateDto GetCurrentFilteringState(string url, int port, string browserExecutable)
        {
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().GetCurrentFilteringState(url, port, browserExecutable);
        }

        /// <summary>
        /// Get protection status
        /// </summary>
        /// <param name="browserPid"></param>
        /// <returns>True - application protection enabled</returns>
        public bool GetProtectionStatus(uint? browserPid)
        {
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().GetProtectionStatus(browserPid);
        }

        /// <summary>
        /// Set application protection status
        /// <param name="isEnabled"></param>
        /// <param name="browserPid"></param>
        /// </summary>
        /// <returns>True - in case of success</returns>
        public bool SetProtectionStatus(bool isEnabled, uint? browserPid)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().SetProtectionStatus(isEnabled, clientId, browserPid);
        }

        /// <summary>
        /// Set filtering status
        /// isEnabled -  enable or disable filtering for the given url
        /// isHttpsEnabled - use https filtering for the given url
        /// </summary>
        /// <returns></returns>
        public bool SetFilteringStatus(string url, string browserExecutable, bool isEnabled, bool isHttpsEnabled)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().SetFilteringStatus(url, browserExecutable, isEnabled, isHttpsEnabled, clientId);
        }

        /// <summary>
        /// Pause filtering for the given site for a limited time
        /// </summary>
        /// <returns></returns>
        public bool PauseFiltering(string url, int timeout)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().PauseFiltering(url, timeout, clientId);
        }

        /// <summary>
        /// Add the given rule to custom rules
        /// </summary>
        /// <returns></returns>
        public bool AddRule(string ruleText)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().AddRule(ruleText, clientId);
        }

        /// <summary>
        /// Remove rule from custom filter
        /// </summary>
        /// <param name="ruleText"></param>
        /// <returns></returns>
        public bool RemoveRule(string ruleText)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().RemoveRule(ruleText, clientId);
        }

        /// <summary>
        /// Remove all custom rules from custom filter for specified site
        /// </summary>
        public bool RemoveCustomRules(string url)
        {
            var clientId = ServiceOperationContext.Current.ClientId;
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().RemoveCustomRules(url, clientId);
        }
        
        /// <summary>
        /// Get the original CA certificate
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="port"></param>
        /// <param name="browserExecutable"></param>
        /// <returns></returns>
        public CACertificate GetOriginalCaCertificate(string domain, int port, string browserExecutable)
        {
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>()
                .GetOriginalCaCertificate(domain, port, browserExecutable);
        }

        /// <summary>
        /// Report site result as rule exception
        /// </summary>
        /// <returns></returns>
        public string ReportSite(string url, string referrer, string userAgent, int browserProcessId)
        {
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().ReportSite(url, referrer, userAgent, browserProcessId);
        }

        /// <summary>
        /// Opens filtering log
        /// </summary>
        /// <returns></returns>
        public bool OpenFilteringLog()
        {
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().OpenFilteringLog();
        }

        /// <summary>
        /// Opens settings
        /// </summary>
        /// <returns></returns>
        public bool OpenSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().OpenSettings();
        }

        /// <summary>
        /// Checks for updates
        /// </summary>
        /// <returns></returns>
        public bool UpdateApp()
        {
            return ServerServiceLocator.IoC.Resolve<IExtensionHostService>().UpdateApp();
        }

        #endregion

        #region Crash report methods

        /// <summary>
        /// Removes all our application crash reports
        /// </summary>
        public void RemoveCrashReports()
        {
            SolleNix.Utils.Base.Files.FileUtils.DeleteQuietly(Locations.CrashesDirectoryLocation);
        }

        public string GetCoreVersions()
        {
            return Network.Core.CoreUtils.GetVersions().ToString();
        }

        public LibrariesVersions GetLibsVersions()
        {
            var v = CoreApiUtils.Instance.GetVersions();
            var dnsProxyVersion = DnsApi.Api.DnsApiUtils.Instance.GetDnsProxyVersion();

            return new LibrariesVersions
            {
                CorelibsVersion = v.Core,
                ScripletsVersion = v.ScriptletsLibrary,
                DnslibsVersion = dnsProxyVersion,
            };
        }

        #endregion // Crash report methods

        #region Exclusions (domains list) Api

        /// <summary>
        /// Saves domains list
        /// </summary>
        /// <param name="domainsList">domains list</param>
        /// <param name="domainsListType">domain list type</param>
        public void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType)
        {
            ServerServiceLocator.IoC.Resolve<IDomainsListService>().SaveDomainsList(domainsList, domainsListType);
        }

        /// <summary>
        /// Gets domains list
        /// </summary>
        /// <param name="domainsListType">domains list type</param>
        /// <returns></returns>
        public DomainsList GetDomainsList(DomainsListType domainsListType)
        {
            return ServerServiceLocator.IoC.Resolve<IDomainsListService>().GetDomainsList(domainsListType);
        }

        #endregion // Exclusions (domains list) Api

        #region Dump API

        /// <summary>
        /// Gets information about protection state
        /// </summary>
        /// <returns></returns>
        public ProtectionStateInfo GetProtectionState()
        {
            return ServerServiceLocator.IoC.Resolve<IApplicationService>().GetProtectionStateInfo();
        }

        /// <summary>
        /// Creates a dump of the agent application
        /// </summary>
        /// <param name="minidumpPath">path of the dump file</param>
        /// <returns></returns>
        public bool CreateAgentDump(string minidumpPath)
        {
            return ServerServiceLocator.IoC.Resolve<IAgentDumpService>().CreateAgentDump(minidumpPath);
        }

        #endregion // Dump API

        #region Statistics API


        /// <summary>
        /// Get statistic
        /// </summary>
        /// <param name="period">
        /// Need period
        /// </param>
        /// <returns></returns>
        public Statistics GetCommonStatistic(Period period)
        {
            return ServerServiceLocator.IoC.Resolve<IStatisticsService>().GetCommonStatistic(period);
        }


        /// <summary>
        /// Get statistic for application by ApplicationUid
        /// </summary>
        /// <param name="applicationUid">
        /// Application's uid
        /// </param>
        /// <param name="period">
        /// Need period
        /// </param>
        /// <returns></returns>
        public Statistics GetStatisticForApplication(string applicationUid, Period period)
        {
            return
                ServerServiceLocator.IoC.Resolve<IStatisticsService>()
                    .GetStatisticForApplication(applicationUid, period);
        }

        /// <summary>
        /// Get statistic for multiapplication by MultiApplicationUid
        /// </summary>
        /// <param name="multiApplicationUid">
        /// MultiApplication's uid
        /// </param>
        /// <param name="period">
        /// Need period
        /// </param>
        /// <returns></returns>
        public Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period)
        {
            return
                ServerServiceLocator.IoC.Resolve<IStatisticsService>()
                    .GetStatisticForMultiApplication(multiApplicationUid, period);
        }

        /// <summary>
        /// Get statistic for companyUid
        /// </summary>
        /// <param name="companyUid">
        /// Company's uid
        /// </param>
        /// <param name="period">
        /// Need period
        /// </param>
        /// <returns></returns>
        public Statistics GetStatisticForCompany(string companyUid, Period period)
        {
            return
                ServerServiceLocator.IoC.Resolve<IStatisticsService>()
                    .GetStatisticForCompany(companyUid, period);
        }

        /// <summary>
        /// Get stytistic for domain name
        /// </summary>
        /// <param name="domainName">
        /// Domain name
        /// </param>
        /// <param name="period">
        /// Need period
        /// </param>
        /// <returns></returns>
        public Statistics GetStatisticForDomain(string domainName, Period period)
        {
            return
                ServerServiceLocator.IoC.Resolve<IStatisticsService>()
                    .GetStatisticForDomain(domainName, period);
        }

        /// <summary>
        /// Get statistic for subdomain name
        /// </summary>
        /// <param name="subdomainName">
        /// Subdomain name
        /// </param>
        /// <param name="period">
        /// Need period
        /// </param>
        /// <returns></returns>
        public Statistics GetStatisticForSubDomain(string subdomainName, Period period)
        {
            return
                ServerServiceLocator.IoC.Resolve<IStatisticsService>()
                    .GetStatisticForSubDomain(subdomainName, period);
        }

        /// <summary>
        /// Clear all statistic storages
        /// </summary>
        public void ClearStatistics()
        {
            ServerServiceLocator.IoC.Resolve<IStatisticsService>().ClearStatistics();
        }

        /// <summary>
        /// Get statisticsSettings
        /// </summary>
        /// <returns></returns>
        public StatisticsSettings GetStatisticsSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IStatisticsSettingsService>().GetStatisticsSettings();
        }

        /// <summary>
        /// Set statisticsSettings
        /// </summary>
        /// <param name="statisticsSettings"></param>
        public void SetStatisticsSettings(StatisticsSettings statisticsSettings)
        {
            ServerServiceLocator.IoC.Resolve<IStatisticsSettingsService>().SetStatisticsSettings(statisticsSettings);
        }

        /// <summary>
        /// Get protobuf statisticsSettings
        /// </summary>
        /// <returns></returns>
        public Models.StatisticsSettings GetProtoStatisticsSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IProtoStatisticsSettingsService>().GetStatisticsSettings();
        }

        /// <summary>
        /// Set protobuf statisticsSettings
        /// </summary>
        /// <param name="statisticsSettings"></param>
        public void SetProtoStatisticsSettings(Models.StatisticsSettings statisticsSettings)
        {
            ServerServiceLocator.IoC.Resolve<IProtoStatisticsSettingsService>().SetStatisticsSettings(statisticsSettings);
        }

        /// <summary>
        /// Get dns statistic
        /// </summary>
        /// <param name="period">
        /// Need period
        /// </param>
        /// <returns></returns>
        public Statistics GetDnsStatistics(Period period)
        {
            return ServerServiceLocator.IoC.Resolve<IStatisticsService>().GetDnsStatistics(period);
        }

        #endregion // Statistics API

        #region Share Settings

        public EntireConfiguration ParseSettingUrl(string userConfigurationUrl)
        {
            return ServerServiceLocator.IoC.Resolve<ISettingsImportService>().GetEntireConfiguration(userConfigurationUrl);
        }

        public List<UserscriptInfo> GetNonDefaultUserscripts()
        {
            return ServerServiceLocator.IoC.Resolve<ISettingsImportService>().GetNonDefaultUserscripts();
        }

        public string CreateExportUrlForShareSettings()
        {
            return ServerServiceLocator.IoC.Resolve<ISettingsExportService>().ExportSettings(null);
        }
        #endregion // Share Settings

        #region Exclusions (domains list) Api

        /// <summary>
        /// Gets domains state
        /// </summary>
        /// <param name="page"></param>
        /// <param name="searchQuery"></param>
        /// <param name="domainsListType"></param>
        /// <returns></returns>
        public DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType)
        {
            return ServerServiceLocator.IoC.Resolve<IDomainsListService>().GetDomainsState(page, searchQuery, domainsListType);
        }

        /// <summary>
        /// Determines whether the specified domain exists or not
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="domainsListType"></param>
        /// <returns></returns>
        public bool IsDomainExists(string domain, DomainsListType domainsListType)
        {
            return ServerServiceLocator.IoC.Resolve<IDomainsListService>().IsDomainExists(domain, domainsListType);
        }

        #endregion // Exclusions (domains list) Api

        #region Generic filtering rules API

        /// <summary>
        /// Gets rules as strings
        /// </summary>
        /// <param name="filterIds"></param>
        /// <param name="filterType"></param>
        /// <returns></returns>
        public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType)
        {
            return ServerServiceLocator.IoC.Resolve<IFilterSubscriptionStateService>()
                .GetFilterRulesAsStrings(filterIds, filterType);
        }

        #endregion // Generic filtering rules API

        #region ComplementExclusions

        /// <summary>
        /// Complements exclusions recursively with subdomains
        /// </summary>
        /// <param name="domains"></param>
        /// <param name="domainsListType"></param>
        /// <returns></returns>
        public DomainsList ComplementExclusions(DomainsList domains, DomainsListType domainsListType)
        {
            return ServerServiceLocator.IoC.Resolve<IComplementDomainService>().ComplementExclusions(domains, domainsListType);
        }

        #endregion // ComplementExclusions

        #region Wizard API

        /// <summary>
        /// Gets the wizard settings from service.
        /// </summary>
        public WizardSettings GetWizardSettings()
        {
            return ServerServiceLocator.IoC.Resolve<IWizardSettingsService>().WizardSettings;
        }

        /// <summary>
        /// Saves the wizard settings to service.
        /// </summary>
        /// <param name="wizardSettings">Wizard settings.</param>
        public void SaveWizardSettings(WizardSettings wizardSettings)
        {
            ServerServiceLocator.IoC.Resolve<IWizardSettingsService>().WizardSettings = wizardSettings;
        }

        #endregion

        #region Telemetry events API

        /// <summary>
        /// Sends telemetry report
        /// </summary>
        /// <param name="telemetryEvent"></param>
        public void SendTelemetryEvent(TelemetryEvent telemetryEvent)
        {
            ServerServiceLocator.IoC.Resolve<ITelemetryService>().SendTelemetryEvent(telemetryEvent);
        }

        #endregion

        #region Feedback.RateUs

        public void SetRateUsInfo(RateUsInfo rateUs)
        {
            ServerServiceLocator.IoC.Resolve<IRateUsServiceState>().RateUsInfo = rateUs;
        }


        public RateUsInfo GetRateUsInfo()
        {
            return ServerServiceLocator.IoC.Resolve<IRateUsServiceState>().RateUsInfo;
        }

        #endregion

        #region Debug

        public void InvokeDevNativeCrash()
        {
            ServerServiceLocator.IoC.Resolve<IDevCrashService>().InvokeDevNativeCrash();
        }

        #endregion
    }
}
