/*
 * Forwards each service operation to an inner IApplicationApiServer and runs it inside a helper
 * that turns exceptions into faults. The constructor stores the inner server and an error handler,
 * then registers on the static FaultExceptionHelper a map that first publishes an exception to the
 * UI and then converts it to a fault. Every operation except Dispose and the two Start overloads
 * casts the inner server to IUiApplicationApiFacade, IHostApplicationApiFacade or
 * ICommunicationApi inside a lambda. That lambda goes to Func, which returns its value, or to
 * Action; both open a ServiceOperationContext around FaultExceptionHelper.ExceptionToFaultWrapper.
 * The ServiceBehavior attribute has one instance serve all calls concurrently, and the only state
 * is the two read-only fields set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using SolleNix.Utils.Base;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Network;
using SolleNix.Utils.Telemetry;
using Sollenix.Commons.BrowserExtensionHost;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.Browsers;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.Settings;
using Sollenix.Commons.Model.Statistics;
using Sollenix.Commons.Utils;
using Sollenix.Ipc.Contract;
using Sollenix.Service.Filtering;
using Sollenix.Service.Models.Model;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.Service.Models.Model.Application;
using Sollenix.Service.Models.Model.FilteringLog;
using Sollenix.Service.Models.Model.Statistics;
using Sollenix.Service.Models.Model.Update;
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
using SolleNix.Updater;

namespace Sollenix.Service.Facade
{
    /// <summary>
    /// It's a decorator of IApplicationApi that wraps all exceptions as FaultExceptions.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        IncludeExceptionDetailInFaults = true)]
    public class ApplicationApiServerWithWrappedExceptions :
        IApplicationApiServerDecorator
    {
        #region fields

        /// <summary>
        /// The inner server that every forwarding lambda casts to the interface it needs. It is
        /// assigned once in the constructor and exposed through DecoratedApplicationApiServer.
        /// Being readonly matters because the single service instance is entered by many threads at
        /// once.
        /// </summary>
        readonly IApplicationApiServer _decoratedApplicationApi;

        /// <summary>
        /// Read only by the fault map that the constructor registers, where each exception is
        /// published to the UI before it is turned into a fault.
        /// </summary>
        readonly IErrorHandlerService _errorHandlerService;

        #endregion

        #region properties

        #region public IApplicationApiServer DecoratedApplicationApiServer

        /// <inheritdoc />
        public IApplicationApiServer DecoratedApplicationApiServer
        {
            // The forwarding methods reach the inner server through this getter rather than
            // through the field. Both give the same object, since the field never changes after
            // construction.
            get { return _decoratedApplicationApi; }
        }

        #endregion

        #endregion

        #region .ctor

        /// <summary>
        /// Creates a new instance of ApplicationApiServerWithWrappedExceptions.
        /// </summary>
        /// <param name="decoratedApplicationApi">Instance of IApplicationApi. That this class decorates.</param>
        /// <param name="errorHandlerService">Error handler service.</param>
        public ApplicationApiServerWithWrappedExceptions(
            IApplicationApiServer decoratedApplicationApi,
            IErrorHandlerService errorHandlerService)
        {
            // No null check is made here. A null inner server would only show up later, when a
            // forwarding lambda dereferences it inside the wrapper.
            _decoratedApplicationApi = decoratedApplicationApi;

            // This must be assigned before the map below can run, because the lambda reads the
            // field rather than the constructor parameter.
            _errorHandlerService = errorHandlerService;

            // The map goes to a static helper rather than onto this instance. Its lambda captures
            // this object, so whatever the helper keeps refers back to this instance's error
            // handler. Constructing a second decorator calls the same static setter again with a
            // new lambda.
            FaultExceptionHelper.SetExceptionToFaultMap(exception =>
            {
                // Publishing comes before conversion, so the UI is told of the error even if the
                // conversion below throws.
                _errorHandlerService.PublishErrorToUi(exception);
                // The fault returned here is the map's result. Which fault fits which exception is
                // decided entirely by ExceptionToFaultConverter.
                return Sollenix.Ipc.Faults.ExceptionToFaultConverter
                    .GetFaultFromException(exception);
            });
        }

        #endregion
        #region IApplicationApi: basic protection operations

        /// <inheritdoc />
        public ProtectionState GetApplicationState()
        {
            // Func infers its type parameter from the lambda, here ProtectionState. When no
            // exception occurs, the inner result comes back unchanged.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetApplicationState());
        }

        /// <inheritdoc />
        public void StartProtection()
        {
            // Action is the void counterpart of Func: it opens the same context and applies the
            // same exception wrapping, but returns nothing.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).StartProtection());
        }

        /// <inheritdoc />
        public void StopProtection()
        {
            // The cast to IUiApplicationApiFacade is evaluated inside the lambda. An inner server
            // that lacks this interface therefore fails within the wrapper rather than before it.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).StopProtection());
        }

        /// <inheritdoc />
        public EntityUpdateStatus PerformSafebrowsingUpdate()
        {
            // This layer adds no timeout or retry, so the caller waits as long as the inner update
            // takes and receives its EntityUpdateStatus as is.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).PerformSafebrowsingUpdate());
        }

        /// <inheritdoc />
        public EntityUpdateStatus PerformCrliteUpdate()
        {
            // Same shape as the safebrowsing update; only the inner method differs.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).PerformCrliteUpdate());
        }

        /// <inheritdoc />
        public void ReloadMetaData()
        {
            // Returns nothing, so a failure reaches the caller only as whatever the wrapper
            // raises.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ReloadMetaData());
        }

        #endregion

        #region IApplicationApi: filter subscriptions

        /// <inheritdoc />
        public bool IsFilterInstalled(int filterId, FilterSubscriptionType filterType)
        {
            // Both arguments are captured by the lambda and read when the wrapper invokes it,
            // which happens synchronously inside Func before this method returns.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).IsFilterInstalled(filterId, filterType));
        }

        /// <inheritdoc />
        public bool IsFilterEnabled(int filterId, FilterSubscriptionType filterType)
        {
            // Takes the same id and type pair as IsFilterInstalled and forwards it unchanged.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).IsFilterEnabled(filterId, filterType));
        }

        /// <inheritdoc />
        public List<FilterSubscription> GetInstalledFilterSubscriptions(bool? isEnabled, params FilterSubscriptionType[] types)
        {
            // isEnabled is forwarded as is, null included. Because types is a params array, a call
            // that gives no types forwards an empty array, and an explicit null forwards null.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetInstalledFilterSubscriptions(isEnabled, types));
        }

        /// <inheritdoc />
        public List<FilterSubscription> GetAllFilterSubscriptions()
        {
            // The list returned is the one the inner server produced; nothing is filtered or
            // rebuilt here.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetAllFilterSubscriptions());
        }

        /// <inheritdoc />
        public List<FilterSubscriptionGroup> GetFilterSubscriptionGroups()
        {
            // The groups come straight from the inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetFilterSubscriptionGroups());
        }

        /// <inheritdoc />
        public void UpdateFilterSubscriptionState(
            List<int> filtersIds,
            bool enabled,
            bool? trusted,
            bool installedIfMissing,
            FilterSubscriptionType type)
        {
            // All five arguments pass through untouched, including the nullable trusted flag, so
            // any meaning given to null is left to the inner server.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).UpdateFilterSubscriptionState(filtersIds, enabled, trusted, installedIfMissing, type));
        }

        /// <inheritdoc />
        public void InstallFilterSubscription(List<int> filterIds, FilterSubscriptionType type, bool isUserConsentNecessary)
        {
            // isUserConsentNecessary is not acted on here; it is handed to the inner call together
            // with the ids and the type.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).InstallFilterSubscription(filterIds, type, isUserConsentNecessary));
        }

        /// <inheritdoc />
        public FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path)
        {
            // The path goes to the inner server without validation, so a missing or bad path fails
            // inside the wrapper.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetSubscriptionsMetaSet(path));
        }
        /// <inheritdoc />
        public void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet, FilterSubscriptionType type)
        {
            // The parameter has the type that GetSubscriptionsMetaSet returns, but this layer does
            // not require that call to come first.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).InstallCustomFilter(subscriptionMetaSet, type));
        }

        /// <inheritdoc />
        public void InstallCustomUserFilter(string filterName, string filterDescription, FilterSubscriptionType type)
        {
            // The call spans two lines but is still one inner call within one operation context.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).
                InstallCustomUserFilter(filterName, filterDescription, type));
        }

        /// <inheritdoc />
        public void RemoveFilterSubscription(int filterId, FilterSubscriptionType type)
        {
            // What happens for an id that is not installed is decided only by the inner server.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).RemoveFilterSubscription(filterId, type));
        }

        /// <inheritdoc />
        public List<UpdateResult<FilterSubscription>> CheckForFilterSubscriptionsUpdate(bool forced)
        {
            // forced is passed on unchanged, and each UpdateResult in the list comes from the
            // inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CheckForFilterSubscriptionsUpdate(forced));
        }

        /// <inheritdoc />
        public void SetFilterUserConsent(List<FilterUserConsent> filterUserConsentItems)
        {
            // The list of consent items is handed on as the same reference that was received.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetFilterUserConsent(filterUserConsentItems));
        }

        /// <inheritdoc />
        public List<FilterUserConsent> GetFilterUserConsentItems()
        {
            // This read pairs with SetFilterUserConsent; both go through the UI facade.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetFilterUserConsentItems());
        }

        /// <inheritdoc />
        public void SaveUserRules(FilterSubscriptionRules filterSubscriptionRules)
        {
            // Saving is one inner call, so this decorator keeps no partial state of its own if it
            // fails.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveUserRules(filterSubscriptionRules));
        }

        /// <inheritdoc />
        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId, FilterSubscriptionType filterType)
        {
            // Rules are looked up by filter id together with subscription type, as in
            // IsFilterInstalled.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetFilterSubscriptionRules(filterId, filterType));
        }

        /// <inheritdoc />
        public void AddUserFilterRules(List<string> rules, int userFilterId, FilterSubscriptionType filterType)
        {
            // userFilterId and filterType choose the target filter, and the rules list is
            // forwarded as received.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).AddUserFilterRules(rules, userFilterId, filterType));
        }

        /// <inheritdoc />
        public void UpdateUserFilterRuleText(long ruleId, string newRuleText, int userFilterId, FilterSubscriptionType filterType)
        {
            // ruleId is a long, like the ids in RemoveUserFilterRules, while filter ids are int.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .UpdateUserFilterRuleText(ruleId, newRuleText, userFilterId, filterType));
        }

        /// <inheritdoc />
        public void RemoveUserFilterRules(List<long> ruleIds, int userFilterId, FilterSubscriptionType filterType)
        {
            // The list of long rule ids is forwarded together with the filter id and type.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).RemoveUserFilterRules(ruleIds, userFilterId, filterType));
        }

        /// <inheritdoc />
        public void ClearUserFilterRules(int userFilterId, FilterSubscriptionType filterType)
        {
            // Unlike RemoveUserFilterRules, this takes no rule ids; what is cleared is left to the
            // inner server.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ClearUserFilterRules(userFilterId, filterType));
        }

        /// <inheritdoc />
        public void DisableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            // The filter id comes first here, whereas the user-filter methods above put the rule
            // data before the filter id.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).DisableFilterRules(filterId, rulesIds, filterType));
        }

        /// <inheritdoc />
        public void EnableFilterRules(int filterId, List<long> rulesIds, FilterSubscriptionType filterType)
        {
            // Mirrors DisableFilterRules, with the same argument order.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).EnableFilterRules(filterId, rulesIds, filterType));
        }

        /// <inheritdoc />
        public void ExportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            // Writing the file happens in the inner server, and any I/O exception raised there
            // goes through the wrapper.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ExportUserFilter(filePath, userFilterId, filterType));
        }

        /// <inheritdoc />
        public void ImportUserFilter(string filePath, int userFilterId, FilterSubscriptionType filterType)
        {
            // Handles the file path as ExportUserFilter does, only for reading instead of writing.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ImportUserFilter(filePath, userFilterId, filterType));
        }

        #endregion

        #region IApplicationApi: traffic operations

        /// <inheritdoc />
        public string GetAffiliateId()
        {
            // This method sits among the host operations but is reached through
            // IUiApplicationApiFacade, not IHostApplicationApiFacade.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetAffiliateId());
        }

        /// <inheritdoc />
        public Sollenix.Commons.BrowserExtensionHost.FilteringStateDto GetCurrentFilteringState(string url, int port, string browserExecutable)
        {
            // This is the first call routed through IHostApplicationApiFacade. The return type is
            // fully qualified to pick the BrowserExtensionHost FilteringStateDto.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).GetCurrentFilteringState(url, port, browserExecutable));
        }

        /// <inheritdoc />
        public bool GetProtectionStatus(uint? browserPid)
        {
            // browserPid is a nullable uint and is forwarded as is, so null reaches the inner
            // server unchanged.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).GetProtectionStatus(browserPid));
        }

        /// <inheritdoc />
        public bool SetProtectionStatus(bool isEnabled, uint? browserPid)
        {
            // The bool returned is the inner server's, and this layer does not check it.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).SetProtectionStatus(isEnabled, browserPid));
        }

        /// <inheritdoc />
        public bool SetFilteringStatus(string url, string browserExecutable, bool isEnabled, bool isHttpsEnabled)
        {
            // The four arguments are forwarded in their original order, two strings followed by
            // two flags.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).SetFilteringStatus(url, browserExecutable, isEnabled, isHttpsEnabled));
        }

        /// <inheritdoc />
        public bool PauseFiltering(string url, int timeout)
        {
            // timeout is passed without a range check; how zero or negative values are handled is
            // up to the inner server.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).PauseFiltering(url, timeout));
        }

        /// <inheritdoc />
        public bool AddRule(string ruleText)
        {
            // The rule text goes on unparsed, and the bool result comes from the inner server.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).AddRule(ruleText));
        }

        /// <inheritdoc />
        public bool RemoveRule(string ruleText)
        {
            // Counterpart of AddRule, taking the same single string argument.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).RemoveRule(ruleText));
        }

        /// <inheritdoc />
        public bool RemoveCustomRules(string url)
        {
            // Rules are selected by url here rather than by rule text.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).RemoveCustomRules(url));
        }

        /// <inheritdoc />
        public Sollenix.Global.BrowserExtensionHost.CACertificate GetOriginalCaCertificate(string domain, int port, string browserExecutable)
        {
            // The return type is spelled out in full to name the BrowserExtensionHost certificate
            // type.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).GetOriginalCaCertificate(domain, port, browserExecutable));
        }

        /// <inheritdoc />
        public string ReportSite(string url, string referrer, string userAgent, int browserProcessId)
        {
            // The string returned is whatever the inner server produces for the report.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).ReportSite(url, referrer, userAgent, browserProcessId));
        }

        /// <inheritdoc />
        public bool OpenFilteringLog()
        {
            // The inner server's bool is returned unchanged.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).OpenFilteringLog());
        }

        /// <inheritdoc />
        public bool OpenSettings()
        {
            // Same shape as OpenFilteringLog.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).OpenSettings());
        }

        /// <inheritdoc />
        public bool UpdateApp()
        {
            // Returns the inner server's bool result through the host facade.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).UpdateApp());
        }

        /// <inheritdoc />
        string IHostApplicationApiFacade.GetApplicationId()
        {
            // This is an explicit implementation, because both facades declare GetApplicationId.
            // It answers calls made through IHostApplicationApiFacade by forwarding to the inner
            // server's host version, so the two facades can reach different inner methods.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).GetApplicationId());
        }

        /// <inheritdoc />
        public string GetApplicationLocale()
        {
            // Forwarded through the host facade, like the other host operations.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).GetApplicationLocale());
        }

        /// <inheritdoc />
        public bool CheckAccess()
        {
            // This parameterless overload goes through the host facade, while CheckAccess(string)
            // further down goes through the UI facade. The two are overloads, not explicit
            // implementations.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).CheckAccess());
        }

        /// <inheritdoc />
        LicenseInfo IHostApplicationApiFacade.GetLicenseInfo()
        {
            // Explicit implementation, paired with IUiApplicationApiFacade.GetLicenseInfo further
            // down. Each one forwards through its own interface on the inner server.
            return Func(() => ((IHostApplicationApiFacade)DecoratedApplicationApiServer).GetLicenseInfo());
        }

        /// <inheritdoc />
        string IUiApplicationApiFacade.GetApplicationId()
        {
            // UI-facade twin of the explicit host implementation above. It can only be reached
            // through a reference typed as IUiApplicationApiFacade.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetApplicationId());
        }

        #endregion

        #region IApplicationApi: settings
        /// <inheritdoc />
        public ProtectionSettings GetProtectionSettings()
        {
            // The settings methods below come in Get/Save pairs. Each half is a separate wrapped
            // call with its own operation context, so a read and a later save are not atomic
            // together.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetProtectionSettings());
        }

        /// <inheritdoc />
        public void SaveProtectionSettings(ProtectionSettings protectionSettings)
        {
            // The settings object is handed on exactly as received.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveProtectionSettings(protectionSettings));
        }

        /// <inheritdoc />
        public NetworkSettings GetNetworkSettings()
        {
            // Returns the inner server's network settings object.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetNetworkSettings());
        }

        /// <inheritdoc />
        public void SaveNetworkSettings(NetworkSettings networkSettings)
        {
            // Save half of the network settings pair.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveNetworkSettings(networkSettings));
        }

        /// <inheritdoc />
        public GeneralSettings GetGeneralSettings()
        {
            // Read half of the general settings pair.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetGeneralSettings());
        }

        /// <inheritdoc />
        public void SaveGeneralSettings(GeneralSettings generalSettings)
        {
            // Nothing is merged here; the object that arrives is the one the inner server gets.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveGeneralSettings(generalSettings));
        }

        /// <inheritdoc />
        public UserscriptSettings GetUserscriptSettings()
        {
            // Read half of the userscript settings pair.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetUserscriptSettings());
        }

        /// <inheritdoc />
        public void SaveUserscriptSettings(UserscriptSettings userscriptSettings)
        {
            // Save half of the userscript settings pair.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveUserscriptSettings(userscriptSettings));
        }

        /// <inheritdoc />
        public AnnoyancesSettings GetAnnoyancesSettings()
        {
            // Read half of the annoyances settings pair.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetAnnoyancesSettings());
        }

        /// <inheritdoc />
        public void SaveAnnoyancesSettings(AnnoyancesSettings annoyancesSettings)
        {
            // Save half of the annoyances settings pair.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveAnnoyancesSettings(annoyancesSettings));
        }

        /// <inheritdoc />
        public List<WindowsUser> GetAllWindowsUsers()
        {
            // Returns the inner server's list of users.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetAllWindowsUsers());
        }

        /// <inheritdoc />
        public bool CheckProxyConfiguration()
        {
            // The check runs in the inner server, and only its bool result comes back.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CheckProxyConfiguration());
        }

        /// <inheritdoc />
        public void ResetSettingsToDefaults()
        {
            // Takes no arguments; what counts as a default is defined by the inner server.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ResetSettingsToDefaults());
        }

        /// <inheritdoc />
        public void SignAllFilterData()
        {
            // A void operation forwarded with no arguments.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SignAllFilterData());
        }

        /// <inheritdoc />
        public void ExportSettings(string exportPath)
        {
            // The export path is forwarded without checks.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ExportSettings(exportPath));
        }

        /// <inheritdoc />
        public void ImportSettings(string importPath)
        {
            // The import path is forwarded without checks, as in ExportSettings.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ImportSettings(importPath));
        }

        /// <inheritdoc />
        public bool CheckAccess(string password)
        {
            // The password string is passed straight on; the comparison happens in the inner
            // server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CheckAccess(password));
        }

        /// <inheritdoc />
        public void ChangeAccess(bool value)
        {
            // The flag is forwarded unchanged.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ChangeAccess(value));
        }

        /// <inheritdoc />
        public void SetApplicationStartupParameters()
        {
            // Takes no arguments and returns nothing.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetApplicationStartupParameters());
        }

        /// <inheritdoc />
        public TrackingProtectionDefaults GetTrackingProtectionDefaults()
        {
            // Returns the inner server's defaults object.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetTrackingProtectionDefaults());
        }
        #endregion

        #region IApplicationApi: userscripts

        /// <inheritdoc />
        public List<UserscriptBaseInfo> GetUserscripts(bool includeContent = false)
        {
            // This default value applies only to callers using this class type. Callers going
            // through an interface get that interface's default, and the value is then forwarded
            // as received.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetUserscripts(includeContent));
        }

        /// <inheritdoc />
        public UserscriptInfo InstallUserscriptFromMeta(UserscriptMeta userscriptMeta)
        {
            // Takes a meta object of the type that GetUserscriptMeta returns and forwards it.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).InstallUserscriptFromMeta(userscriptMeta));
        }

        /// <inheritdoc />
        public UserscriptMeta GetUserscriptMeta(string path)
        {
            // Reads userscript meta from a path, which the inner server interprets.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetUserscriptMeta(path));
        }

        /// <inheritdoc />
        public UserscriptMeta GetUserscriptMetaFromSource(string path, string source, bool downloadResources)
        {
            // downloadResources is forwarded unchanged; any downloading happens in the inner
            // server, inside this call's operation context.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetUserscriptMetaFromSource(path, source, downloadResources));
        }

        /// <inheritdoc />
        public void RemoveUserscript(string name)
        {
            // Userscripts are identified by name here.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).RemoveUserscript(name));
        }

        /// <inheritdoc />
        public void ReinstallUserscript(string name)
        {
            // Reinstalls by name through one inner call.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ReinstallUserscript(name));
        }

        /// <inheritdoc />
        public void ResetUserscriptsToDefaults()
        {
            // A void operation with no arguments.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ResetUserscriptsToDefaults());
        }

        /// <inheritdoc />
        public List<UserscriptInfo> CheckForUserscriptsUpdates()
        {
            // Returns the inner server's list of userscript info objects.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CheckForUserscriptsUpdates());
        }

        /// <inheritdoc />
        public List<UpdateResult<UserscriptInfo>> UpdateUserscripts()
        {
            // Each UpdateResult in the list comes from the inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).UpdateUserscripts());
        }

        /// <inheritdoc />
        public void UpdateUserscriptCode(string userscriptName, string newContent)
        {
            // The new content is forwarded as a plain string.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).UpdateUserscriptCode(userscriptName, newContent));
        }

        /// <inheritdoc />
        public string GetUserscriptCode(string userscriptName, bool thrownIfNotExist = true)
        {
            // As with includeContent above, the default of true applies only when this class type
            // is used directly. The flag is forwarded unchanged either way.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetUserscriptCode(userscriptName, thrownIfNotExist));
        }

        /// <inheritdoc />
        public void UpdateUserscriptGmProperties(string userscriptName, string sGmProperties)
        {
            // The properties are passed as one string and are not parsed here.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).UpdateUserscriptGmProperties(userscriptName, sGmProperties));
        }

        /// <inheritdoc />
        public string GetUserscriptGmProperties(string userscriptName)
        {
            // Read counterpart of UpdateUserscriptGmProperties.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetUserscriptGmProperties(userscriptName));
        }

        /// <inheritdoc />
        public void SetUserscriptStatus(string userscriptName, bool isEnabled)
        {
            // Forwards the name and the enabled flag.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetUserscriptStatus(userscriptName, isEnabled));
        }

        #endregion

        #region IApplicationApi: license and update

        /// <inheritdoc />
        LicenseInfo IUiApplicationApiFacade.GetLicenseInfo()
        {
            // Explicit UI-facade implementation that pairs with the host one above.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetLicenseInfo());
        }

        /// <inheritdoc />
        public void EnterLicenseKey(string licenseKey)
        {
            // The license key string is forwarded without validation.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).EnterLicenseKey(licenseKey));
        }

        /// <inheritdoc />
        public void ResetLicense()
        {
            // Takes no arguments and returns nothing.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ResetLicense());
        }

        /// <inheritdoc />
        public void CheckLicenseStatus()
        {
            // Void: any result of the status check is not returned through this method.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CheckLicenseStatus());
        }

        /// <inheritdoc />
        public UserAuthState GetUserAuthState()
        {
            // UserAuthState here is the alias from the using directives, bound to
            // Sollenix.Service.Models.UserAuthState.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetUserAuthState());
        }

        /// <inheritdoc />
        public UpdateInfo GetUpdateInfo()
        {
            // Read half of the update info pair.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetUpdateInfo());
        }

        /// <inheritdoc />
        public void SetUpdateInfo(UpdateInfo updateInfo)
        {
            // Write half of the update info pair.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetUpdateInfo(updateInfo));
        }

        /// <inheritdoc />
        public void BeginUpdate()
        {
            // Returns when the inner call returns; this layer does not track any further progress.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).BeginUpdate());
        }

        /// <inheritdoc />
        public void CheckForUpdate()
        {
            // Void, like BeginUpdate; no update info is returned here.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CheckForUpdate());
        }

        /// <inheritdoc />
        public void NotifyUpgradeReceived()
        {
            // A void notification with no arguments.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).NotifyUpgradeReceived());
        }
        #endregion

        #region IApplicationApi: application filtering

        /// <inheritdoc />
        public List<InstalledApplication> GetInstalledApplications()
        {
            // Returns the inner server's list.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetInstalledApplications());
        }

        /// <inheritdoc />
        public InstalledApplication GetInstalledApplication(string path)
        {
            // Looks up a single application by path through the inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetInstalledApplication(path));
        }

        /// <inheritdoc />
        public List<Sollenix.Global.Model.Protobuf.Application> GetHttpsFilteredApplications()
        {
            // The element type is fully qualified to pick the Protobuf Application model.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetHttpsFilteredApplications());
        }

        /// <inheritdoc />
        public List<Sollenix.Global.Model.Protobuf.Application> GetRoutedApplications()
        {
            // Same element type as GetHttpsFilteredApplications.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetRoutedApplications());
        }

        /// <inheritdoc />
        public List<Sollenix.Global.Model.Protobuf.Application> GetApplications()
        {
            // Same element type as the two methods above.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetApplications());
        }

        /// <inheritdoc />
        public void SetApplicationFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus)
        {
            // The application is identified by its appUid string, and the status enum is forwarded
            // unchanged.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetApplicationFilteringStatus(appUid, filteringStatus));
        }

        /// <inheritdoc />
        public void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem)
        {
            // Both flags are forwarded; ignoreFilterProblem is not acted on in this layer.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetFilterAllStatus(filterTraffic, ignoreFilterProblem));
        }

        /// <inheritdoc />
        public void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem)
        {
            // Same pattern as SetFilterAllStatus.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetRouteAllStatus(routeTraffic, ignoreRouteProblem));
        }

        /// <inheritdoc />
        public void ResetAppToDefaults(string appUid)
        {
            // Resets a single application, identified by appUid.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ResetAppToDefaults(appUid));
        }

        /// <inheritdoc />
        public void ResetAllAppsToDefaults(ApplicationFilteringStatus resetOptions)
        {
            // The resetOptions value reuses the ApplicationFilteringStatus enum.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ResetAllAppsToDefaults(resetOptions));
        }

        /// <inheritdoc />
        public void AddApplication(string appUid, bool isUserAdded)
        {
            // isUserAdded is forwarded together with the uid.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).AddApplication(appUid, isUserAdded));
        }

        /// <inheritdoc />
        public void RemoveApplication(string appUid)
        {
            // Removes by uid through one inner call.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).RemoveApplication(appUid));
        }

        /// <inheritdoc />
        public bool IsFilterUnknownAppsByDefault()
        {
            // Read half of the unknown-apps default pair.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).IsFilterUnknownAppsByDefault());
        }

        /// <inheritdoc />
        public void SetFilterUnknownAppsByDefault(bool value)
        {
            // Write half of the unknown-apps default pair.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetFilterUnknownAppsByDefault(value));
        }
        #endregion

        #region IApplicationApi: advanced settings and miscellaneous

        /// <inheritdoc />
        public void SaveTrackingProtectionSettingsPreset(TrackingProtectionSettingsPreset trackingProtectionSettingsPreset)
        {
            // The preset object is handed on as received.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveTrackingProtectionSettingsPreset(trackingProtectionSettingsPreset));
        }

        /// <inheritdoc />
        public TrackingProtectionSettingsPreset GetTrackingProtectionSettingsCustomPreset()
        {
            // Read counterpart of the preset save above.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetTrackingProtectionSettingsCustomPreset());
        }

        /// <inheritdoc />
        public GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings()
        {
            // Returns the inner server's general tracking protection settings.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetGeneralTrackingProtectionSettings());
        }

        /// <inheritdoc />
        public void ResetTrackingProtectionSettingsCustomPresetToLevel(TrackingSettingsLevel trackingSettingsLevel)
        {
            // The level enum is forwarded unchanged.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ResetTrackingProtectionSettingsCustomPresetToLevel(trackingSettingsLevel));
        }

        /// <inheritdoc />
        public void SaveGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings generalTrackingProtectionSettings)
        {
            // Save counterpart of GetGeneralTrackingProtectionSettings.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveGeneralTrackingProtectionSettings(generalTrackingProtectionSettings));
        }

        /// <inheritdoc />
        public void ReinstallSslCertificate()
        {
            // Void and without arguments; any certificate work is done by the inner server.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ReinstallSslCertificate());
        }

        /// <inheritdoc />
        public WindowsAdvancedSettings GetWindowsAdvancedSettings()
        {
            // Read half of the advanced settings pair.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetWindowsAdvancedSettings());
        }

        /// <inheritdoc />
        public void SaveWindowsAdvancedSettings(WindowsAdvancedSettings advancedSettings)
        {
            // Save half of the advanced settings pair.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveWindowsAdvancedSettings(advancedSettings));
        }

        /// <inheritdoc />
        public void ResetAdvancedSettingsToDefaults()
        {
            // Takes no arguments and returns nothing.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ResetAdvancedSettingsToDefaults());
        }

        /// <inheritdoc />
        public bool CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(List<AdvancedSettingsEntry> advancedSettings)
        {
            // Only the inner server's bool verdict comes back, and the list is forwarded as
            // received.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CheckIfAdvancedSettingsCanBreakApplicationsCompatibility(advancedSettings));
        }

        /// <inheritdoc />
        public PushNotification GetPushNotificationToShow()
        {
            // May return whatever the inner server returns, null included.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetPushNotificationToShow());
        }

        /// <inheritdoc />
        public void SetFilteringLogStatus(bool status)
        {
            // The status flag is forwarded unchanged.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetFilteringLogStatus(status));
        }

        /// <inheritdoc />
        public List<PostApplyLogRecord> ProcessPostApplyRules(List<PostApplyLogRecord> queryRecords, string ruleText)
        {
            // Both the record list and the rule text go to the inner server, and the list it
            // returns is passed back.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .ProcessPostApplyRules(queryRecords, ruleText));
        }

        /// <inheritdoc />
        public GeneratedRuleTemplates GetGeneratedRuleTemplates(ulong requestId, Guid requestArgId, ContentType contentType)
        {
            // The three identifiers are forwarded in order: a ulong request id, a Guid argument id
            // and the content type.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetGeneratedRuleTemplates(requestId, requestArgId, contentType));
        }

        /// <inheritdoc />
        public void ClearLogRecordsDataCache()
        {
            // Void and without arguments, split over two lines.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .ClearLogRecordsDataCache());
        }

        /// <inheritdoc />
        public void ResetRuleGenerationState()
        {
            // Same shape as ClearLogRecordsDataCache.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .ResetRuleGenerationState());
        }

        /// <inheritdoc />
        public string GetGeneratedRule(string ruleTemplateString, RuleGenerationOptions ruleGenerationOptions)
        {
            // The template string and options are forwarded, and the generated rule string is
            // returned.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetGeneratedRule(ruleTemplateString, ruleGenerationOptions));
        }

        /// <summary>
        /// Returns original certificate data.
        /// </summary>
        /// <param name="connectionId">connectionId</param>
        /// <returns>Original certificate data</returns>
        public byte[] GetOriginalCertificateData(ulong connectionId)
        {
            // The byte array is passed through as the inner server returns it, whether null, empty
            // or filled.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetOriginalCertificateData(connectionId));
        }

        /// <inheritdoc />
        public BrowsersList GetActualBrowsersList(List<InstalledApplication> browsersApplications)
        {
            // The list of browser applications is forwarded, and a BrowsersList is returned.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetActualBrowsersList(browsersApplications));
        }

        /// <inheritdoc />
        public ExtensionManifest GetDefaultBrowserManifest(string clientDefaultBrowser)
        {
            // The browser name string is forwarded unchanged.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetDefaultBrowserManifest(clientDefaultBrowser));
        }

        /// <summary>
        /// Unlike its neighbours it has no doc comment, but it follows the same forwarding pattern.
        /// </summary>
        public List<InstalledApplication> GetBrowsersApplications()
        {
            // Its result has the same list type that GetActualBrowsersList takes as input.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetBrowsersApplications());
        }

        /// <inheritdoc />
        public DnsSettings GetDnsSettings()
        {
            // The DNS group below keeps the same pattern: reads through Func and saves through
            // Action.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetDnsSettings());
        }

        /// <inheritdoc />
        public List<DnsProvider> GetDnsProviders()
        {
            // Returns the inner server's list of providers.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetDnsProviders());
        }

        /// <inheritdoc />
        public List<DnsFeature> GetDnsFeatures()
        {
            // Returns the inner server's list of features.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .GetDnsFeatures());
        }

        /// <inheritdoc />
        public void SaveDnsSettings(DnsSettings dnsSettings)
        {
            // The settings object is forwarded as received.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .SaveDnsSettings(dnsSettings));
        }

        /// <inheritdoc />
        public bool TestDnsServerAvailability(DnsServerExt dnsServer)
        {
            // Any network test runs inside the inner call, so the caller blocks until it finishes.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .TestDnsServerAvailability(dnsServer));
        }

        /// <inheritdoc />
        public bool ValidateDnsServerUpstreams(DnsServerExt dnsServer)
        {
            // Takes the same DnsServerExt argument as the availability test.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer)
                .ValidateDnsServerUpstreams(dnsServer));
        }

        /// <inheritdoc />
        public void RemoveCrashReports()
        {
            // A void operation with no arguments.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).RemoveCrashReports());
        }

        /// <inheritdoc />
        public string GetCoreVersions()
        {
            // Returns one string from the inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetCoreVersions());
        }

        /// <inheritdoc />
        public LibrariesVersions GetLibsVersions()
        {
            // Returns a structured LibrariesVersions object rather than a string.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetLibsVersions());
        }

        /// <inheritdoc />
        public void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType)
        {
            // The list type selects which domain list is saved.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveDomainsList(domainsList, domainsListType));
        }

        /// <inheritdoc />
        public DomainsList GetDomainsList(DomainsListType domainsListType)
        {
            // Read counterpart of SaveDomainsList, keyed by the same list type.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetDomainsList(domainsListType));
        }

        /// <inheritdoc />
        public ProtectionStateInfo GetProtectionState()
        {
            // Distinct from GetApplicationState, which returns ProtectionState; this one returns
            // ProtectionStateInfo.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetProtectionState());
        }

        /// <inheritdoc />
        public void ExportDomainsList(string path, DomainsListType domainsListType)
        {
            // The path and list type are forwarded without checks.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ExportDomainsList(path, domainsListType));
        }

        /// <inheritdoc />
        public DomainsList ImportDomainsList(string path, DomainsListType domainsListType)
        {
            // Unlike the void ExportDomainsList, this returns the imported DomainsList.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ImportDomainsList(path, domainsListType));
        }

        /// <inheritdoc />
        public DomainsState AddOrUpdateDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType)
        {
            // currentPage is a uint and is forwarded unchanged; the DomainsState comes from the
            // inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).AddOrUpdateDomains(domainsList, currentPage, domainsListType));
        }

        /// <inheritdoc />
        public DomainsState DeleteDomains(DomainsList domainsList, uint currentPage, DomainsListType domainsListType)
        {
            // Same arguments and result type as AddOrUpdateDomains.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).DeleteDomains(domainsList, currentPage, domainsListType));
        }

        /// <inheritdoc />
        public string GetReportUrl()
        {
            // Returns the url string from the inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetReportUrl());
        }

        /// <inheritdoc />
        public FilterLanguageGroup[] GetFiltersLanguageGroups()
        {
            // This is an array rather than a List, unlike most collection results here.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetFiltersLanguageGroups());
        }

        /// <inheritdoc />
        public void InstallFiltersByLanguagesCodes(List<string> languageCodes)
        {
            // The language codes list is forwarded as received.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).InstallFiltersByLanguagesCodes(languageCodes));
        }

        /// <inheritdoc />
        public EntireConfiguration ParseSettingUrl(string userConfigurationUrl)
        {
            // The url is parsed by the inner server, and a parse failure goes through the wrapper.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ParseSettingUrl(userConfigurationUrl));
        }

        /// <inheritdoc />
        public List<UserscriptInfo> GetNonDefaultUserscripts()
        {
            // Returns a list of the same type as CheckForUserscriptsUpdates.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetNonDefaultUserscripts());
        }

        /// <inheritdoc />
        public bool CreateAgentDump(string minidumpPath)
        {
            // The dump path is forwarded, and the bool result is returned.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CreateAgentDump(minidumpPath));
        }
        #endregion

        #region IApplicationApi: statistics

        /// <inheritdoc />
        public Sollenix.Service.Models.Model.Statistics.Statistics GetCommonStatistic(Period period)
        {
            // The return type is fully qualified to pick the Statistics model from
            // Sollenix.Service.Models.Model.Statistics among the several imported namespaces.
            // period is forwarded unchanged.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetCommonStatistic(period));
        }

        /// <inheritdoc />
        public Sollenix.Service.Models.Model.Statistics.Statistics GetStatisticForApplication(string applicationUid, Period period)
        {
            // Like GetCommonStatistic, with an application uid added.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetStatisticForApplication(applicationUid, period));
        }

        /// <inheritdoc />
        public Sollenix.Service.Models.Model.Statistics.Statistics GetStatisticForMultiApplication(string multiApplicationUid, Period period)
        {
            // Keyed by a multi-application uid string.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetStatisticForMultiApplication(multiApplicationUid, period));
        }

        /// <inheritdoc />
        public Sollenix.Service.Models.Model.Statistics.Statistics GetStatisticForCompany(string companyUid, Period period)
        {
            // Keyed by a company uid string.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetStatisticForCompany(companyUid, period));
        }

        /// <inheritdoc />
        public Sollenix.Service.Models.Model.Statistics.Statistics GetStatisticForDomain(string domainName, Period period)
        {
            // Keyed by a domain name.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetStatisticForDomain(domainName, period));
        }

        /// <inheritdoc />
        public Sollenix.Service.Models.Model.Statistics.Statistics GetStatisticForSubDomain(string subdomainName, Period period)
        {
            // Keyed by a subdomain name.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetStatisticForSubDomain(subdomainName, period));
        }

        /// <inheritdoc />
        public void ClearStatistics()
        {
            // A void operation with no arguments.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ClearStatistics());
        }

        /// <inheritdoc />
        public StatisticsSettings GetStatisticsSettings()
        {
            // This is the unqualified StatisticsSettings from the imported namespaces.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetStatisticsSettings());
        }

        /// <inheritdoc />
        public void SetStatisticsSettings(StatisticsSettings statisticsSettings)
        {
            // Save counterpart of GetStatisticsSettings.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetStatisticsSettings(statisticsSettings));
        }   

        /// <inheritdoc />
        public Service.Models.StatisticsSettings GetProtoStatisticsSettings()
        {
            // Service.Models.StatisticsSettings resolves against the enclosing Sollenix.Service
            // namespace. It therefore names a different type from the unqualified
            // StatisticsSettings used just above.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetProtoStatisticsSettings());
        }

        /// <inheritdoc />
        public void SetProtoStatisticsSettings(Service.Models.StatisticsSettings statisticsSettings)
        {
            // Takes the same Service.Models type as GetProtoStatisticsSettings returns.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetProtoStatisticsSettings(statisticsSettings));
        }

        /// <inheritdoc />
        public Sollenix.Service.Models.Model.Statistics.Statistics GetDnsStatistics(Period period)
        {
            // Takes only a period and returns the same Statistics type as the other statistic
            // reads.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetDnsStatistics(period));
        }
        #endregion

        #region ICommunicationApi


        /// <inheritdoc />
        public void Connect(ClientIdentity clientIdentity)
        {
            // Casts to ICommunicationApi rather than to either facade.
            Action(() => ((ICommunicationApi)DecoratedApplicationApiServer).Connect(clientIdentity));
        }

        /// <inheritdoc />
        public void Disconnect(bool isWantStopFiltering, bool leaveServiceRunning)
        {
            // Both flags are forwarded unchanged.
            Action(() => ((ICommunicationApi)DecoratedApplicationApiServer).Disconnect(isWantStopFiltering, leaveServiceRunning));
        }


        /// <inheritdoc />
        public List<ServiceMessage> GetApplicationMessages()
        {
            // Returns the inner server's message list through the same wrapper.
            return Func(() => ((ICommunicationApi)DecoratedApplicationApiServer).GetApplicationMessages());

        }

        #endregion

        #region Implementation of IDisposable


        /// <inheritdoc />
        public void Dispose()
        {
            ((IDisposable)DecoratedApplicationApiServer).Dispose();
        }

        #endregion

        #region Implementation of IIpcHost

        /// <inheritdoc />
        public void Start(string endPoint)
        {
            // Passes this decorator as the service instance, so the host sends incoming calls to
            // the wrapped methods here instead of straight to the inner server.
            Start(endPoint, (IApplicationApi)this);
        }

        /// <inheritdoc />
        public void Start(string endPoint, IApplicationApi serviceInstance)
        {
            // Not wrapped in Func, so no operation context is opened and exceptions from starting
            // go to the caller as thrown. The inner server receives serviceInstance, which is this
            // decorator when the one-argument overload is used.
            DecoratedApplicationApiServer.Start(endPoint, serviceInstance);
        }

        #endregion
        #region Private static methods

        /// <summary>
        /// The action wrapper that wraps all exceptions to FaultsException.
        /// </summary>
        static void Action(Action action)
        {
            // The context starts before the wrapper runs. The using block disposes it on both
            // normal return and exception, so no operation leaves it open.
            using (ServiceOperationContext.Start())
            {
                // Exceptions from the delegate are handled by ExceptionToFaultWrapper, the same
                // helper on which the constructor sets the map.
                FaultExceptionHelper.ExceptionToFaultWrapper(action);
            }
        }

        /// <summary>
        /// The action wrapper that wraps all exceptions to FaultsException.
        /// </summary>
        static T Func<T>(Func<T> action)
        {
            // Same scope as in Action. The value is computed inside the block, and the context is
            // disposed before the method actually returns.
            using (ServiceOperationContext.Start())
            {
                // T is inferred from the lambda at each call site, so one helper serves every
                // return type.
                return FaultExceptionHelper.ExceptionToFaultWrapper(action);
            }
        }
        #endregion
        #region IApplicationApiFacade


        /// <inheritdoc />
        public string CreateExportUrlForShareSettings()
        {
            // Returns the url string built by the inner server.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).CreateExportUrlForShareSettings());
        }

        /// <inheritdoc />
        public DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType)
        {
            // The page number, search text and list type are forwarded in order.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetDomainsState(page, searchQuery, domainsListType));
        }

        /// <inheritdoc />
        public bool IsDomainExists(string domain, DomainsListType domainsListType)
        {
            // Returns the inner server's bool for the given domain and list type.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).IsDomainExists(domain, domainsListType));
        }

        /// <inheritdoc />
        public List<FilterSubscriptionRulesRaw> GetFilterRulesAsStrings(List<int> filterIds, FilterSubscriptionType filterType)
        {
            // The filter ids list is forwarded with the type, and the raw rules list is returned.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetFilterRulesAsStrings(filterIds, filterType));
        }

        /// <inheritdoc />
        public DomainsList ComplementExclusions(DomainsList domains, DomainsListType domainsListType)
        {
            // The inner server returns a new DomainsList, which is passed back.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).ComplementExclusions(domains, domainsListType));
        }

        /// <inheritdoc />
        public WizardSettings GetWizardSettings()
        {
            // Read half of the wizard settings pair.
            return Func(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetWizardSettings());
        }

        /// <inheritdoc />
        public void SaveWizardSettings(WizardSettings wizardSettings)
        {
            // Save half of the wizard settings pair.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SaveWizardSettings(wizardSettings));
        }

        /// <inheritdoc />
        public void SendTelemetryEvent(TelemetryEvent telemetryEvent)
        {
            // Uses Func with a lambda that returns true instead of using Action. Func's result is
            // discarded here, so the effect matches the other void operations.
            Func(() =>
            {
                ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SendTelemetryEvent(telemetryEvent);
                // This constant only gives the lambda a return type for Func; nothing reads it.
                return true;
            });
        }

        /// <inheritdoc />
        public void SetRateUsInfo(RateUsInfo rateUs)
        {
            // Forwards the info object as received.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).SetRateUsInfo(rateUs));
        }

        /// <inheritdoc />
        public RateUsInfo GetRateUsInfo()
        {
            // Starts as null. If the inner call returns null, null is returned as well.
            RateUsInfo rateUsInfo = null;
            // The lambda assigns the captured local, and Func returns that same assigned value,
            // which is ignored here.
            Func(() => rateUsInfo = ((IUiApplicationApiFacade)DecoratedApplicationApiServer).GetRateUsInfo());
            // Holds the inner result whenever Func returned normally.
            return rateUsInfo;
        }

        /// <inheritdoc />
        public void InvokeDevNativeCrash()
        {
            // Forwards with no check of its own, so whatever the inner call does happens inside
            // this operation's context and wrapper.
            Action(() => ((IUiApplicationApiFacade)DecoratedApplicationApiServer).InvokeDevNativeCrash());
        }
        #endregion
    }
}
