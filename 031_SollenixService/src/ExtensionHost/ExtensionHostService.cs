/*
 * Answers requests from browser extensions about the page they show and applies their changes to
 * the filtering engine and the service state. Per-URL queries combine several sources: the core
 * filtering verdict, matches in the HTTPS exclusions list, user-filter rules that apply, and the
 * issuer of the site's original CA certificate (kept in a short-lived cache). Change requests
 * toggle global protection or a browser's traffic routing, add or remove rules, pause a site with
 * a rule that is removed later, and edit the HTTPS exclusions list. Changes that weaken filtering
 * are gated by the access service, and a refusal publishes ServiceBrowserApiNotAuthorizedMessage.
 * Filtering calls and the delayed rule removal serialize on one lock object, and rule changes are
 * announced on the hub as BrowserApiFilterRuleChangedMessage.
 */
using Sollenix.Commons;
using Sollenix.Commons.BrowserExtensionHost;
using Sollenix.Commons.Model.Application;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Utils.ApplicationMeta;
using Sollenix.Core.AGApi;
using Sollenix.CoreApi.Api;
using Sollenix.Global.BrowserExtensionHost;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Events;
using Sollenix.Network.Messages;
using Sollenix.Service.AdBlocker;
using Sollenix.Service.Access;
using Sollenix.Service.Application;
using Sollenix.Service.Applications;
using Sollenix.Service.Configuration;
using Sollenix.Service.DomainModels;
using Sollenix.Service.Settings;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Client;
using SolleNix.Utils.Collections.ExpiringCache;
using SolleNix.Utils.Threading;
using SolleNix.Utils.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using TinyMessenger;
using ProtobufApplication = Sollenix.Global.Model.Protobuf.Application;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using ProcessUtils = SolleNix.Utils.Windows.ProcessUtils;
using StringUtils = SolleNix.Utils.Base.Utils.StringUtils;
using WindowsTools = SolleNix.Utils.Windows.WindowsTools;

namespace Sollenix.Service.ExtensionHost
{
    using Domain = Sollenix.Global.Model.Protobuf.Domain;

    /// <summary>
    /// Extension host service. It used for connections with browsers extensions.
    /// </summary>
    public class ExtensionHostService: IExtensionHostService
    {
        #region Private fields

        /// <summary>
        /// Shared by the filtering and protection methods and by the delayed rule removal, so a
        /// pause timeout cannot remove its rule in the middle of another call; C# locks are
        /// reentrant, so a locked method may call another locked method on the same thread.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly ITinyMessengerHub _hub;
        /// <summary>
        /// Entries are keyed by the formatted OriginalCaCertificateCacheKey string built from
        /// domain, port and browser executable; each value carries its own expiry time.
        /// </summary>
        private readonly SolleNix.Utils.Collections.Cache<string, ExpiringCacheValue<CACertificate>> _caCertificateCache = new SolleNix.Utils.Collections.Cache<string, ExpiringCacheValue<CACertificate>>();
        /// <summary>
        /// Lifetime of a cached certificate; only certificates whose status is valid are stored, so
        /// other statuses are fetched from the core on every call.
        /// </summary>
        private readonly TimeSpan _caCertificateCacheExpiringTime = TimeSpan.FromMinutes(3);
        /// <summary>
        /// Upper bound on how long SetFilteringStatus blocks, while holding the lock, waiting for
        /// the network filtering reload after an HTTPS exclusion change.
        /// </summary>
        private readonly TimeSpan _httpsChangingTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Applied to the issuer distinguished name of the original certificate; the first capture
        /// group becomes OriginalCertIssuer in the state sent to the extension.
        /// </summary>
        private readonly Regex _caIssuerTemplate = new Regex(ParametrizedStrings.CaIssuer, RegexOptions.Compiled);
        private readonly ICoreApi _coreApi;
        private readonly ICommunicationService _communicationService;
        private readonly IApplicationService _applicationService;
        private readonly INetworkConfigurationService _networkConfigurationService;
        private readonly IFilterSubscriptionStateService _filterSubscriptionStateService;
        private readonly IDomainsListService _domainsListService;
        private readonly IAccessService _accessService;
        private readonly IApplicationsManagementService _applicationManagementService;
        private readonly IApplicationMetaService _applicationMetaService;
        private readonly IReportUrlService _reportUrlService;
        private readonly IWindowsAdvancedSettingsService _advancedSettingsService;

        #endregion Private fields

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="coreApi"></param>
        /// <param name="communicationService"></param>
        /// <param name="applicationService"></param>
        /// <param name="networkConfigurationService"></param>
        /// <param name="filterSubscriptionStateService"></param>
        /// <param name="domainsListService"></param>
        /// <param name="accessService"></param>
        /// <param name="advancedSettingsService"></param>
        /// <param name="applicationsManagementService"></param>
        /// <param name="applicationMetaService"></param>
        public ExtensionHostService(ITinyMessengerHub hub, ICoreApi coreApi,
            ICommunicationService communicationService, IApplicationService applicationService,
            INetworkConfigurationService networkConfigurationService, IFilterSubscriptionStateService filterSubscriptionStateService,
            IDomainsListService domainsListService, IAccessService accessService, IReportUrlService reportUrlService,
            IWindowsAdvancedSettingsService advancedSettingsService, IApplicationsManagementService applicationsManagementService,
            IApplicationMetaService applicationMetaService)
        {
            _hub = hub;
            _coreApi = coreApi;
            _communicationService = communicationService;
            _applicationService = applicationService;
            _networkConfigurationService = networkConfigurationService;
            _filterSubscriptionStateService = filterSubscriptionStateService;
            _domainsListService = domainsListService;
            _accessService = accessService;
            _reportUrlService = reportUrlService;
            _advancedSettingsService = advancedSettingsService;
            _applicationManagementService = applicationsManagementService;
            _applicationMetaService = applicationMetaService;

            // The two netsh commands run on a thread-pool thread, so construction does not wait
            // for them and their outcome is not observed here.
            ThreadPool.QueueUserWorkItem(FixIpv6Leak);
        }

        #region IExtensionHostService

        public FilteringStateDto GetCurrentFilteringState(string url, int port, string browserExecutable)
        {
            // GetOriginalCaCertificate below takes this same lock again, which works only because
            // the lock is reentrant for the thread that already holds it.
            lock (_lockObject)
            {
                try
                {
                    Logger.Verbose("ExtensionHostService: GetCurrentFilteringState: Check url {0} for clientPort {1}", url, port, browserExecutable);
                    // Both AGPF_OK and AGPF_BLOCK_RULE count as filtering enabled; every other
                    // verdict, such as a malformed URL, reports it as disabled. The out string is
                    // discarded.
                    var coreFilteringState = _coreApi.IsFiltered(url, browserExecutable, out string _);
                    var isEnabled = coreFilteringState == AGCApi.AGPFIsFilteredResult.AGPF_OK ||
                                    coreFilteringState == AGCApi.AGPFIsFilteredResult.AGPF_BLOCK_RULE;
                    var hostForCheck = UrlUtils.GetHost(url);
                    var domainsList = _domainsListService.GetDomainsList(DomainsListType.HttpsExclusions);
                    // The property pattern gives false when the list or its Domains is null;
                    // otherwise the entries matching the host go to DomainsBlocklist. With global
                    // HTTPS filtering on, no match at all yields true, and one enabled match
                    // yields false; with it off the result is always false.
                    var isInHttpsFilteringDomain =
                        domainsList?.Domains?.Where(d => 
                        CompareUrls(d.Name, hostForCheck)).ToList() is { } httpsFilteringDomains
                        && DomainsBlocklist(httpsFilteringDomains);
                    // Only non-empty user rules that the core reports as applied to this URL
                    // count; comparing with true turns a null Rules collection into false.
                    var isPageFilteredByUserFilter = _filterSubscriptionStateService
                        .GetFilterSubscriptionRules(RustConstants.UserFilterId, FilterSubscriptionType.Standard).Rules
                        ?.Any(rule => !string.IsNullOrEmpty(rule) && _coreApi.IsRuleApplied(url, rule)) == true;

                    var canChangeFilteringStatus = CanChangeFilteringStatus(coreFilteringState);

                    // Certificate fields start as Unknown and null, so every early return below
                    // still sends a complete answer with whatever filtering flags are already
                    // known.
                    var dto = new FilteringStateDto
                    {
                        IsFilteringEnabled = isEnabled,
                        IsHttpsFilteringEnabled = isInHttpsFilteringDomain,
                        IsPageFilteredByUserFilter = isPageFilteredByUserFilter,
                        OriginalCertStatus = CertificateStatus.Unknown,
                        OriginalCertIssuer = null,
                        CanChangeFilteringStatus = canChangeFilteringStatus
                    };

                    // Passed the host rather than the full URL, so all pages of one host on one
                    // port share a cache entry.
                    var originalCaCertificate = GetOriginalCaCertificate(hostForCheck, port, browserExecutable);
                    if (originalCaCertificate == null)
                    {
                        Logger.Verbose("ExtensionHostService: GetCurrentFilteringState: certificate is null.");
                        return dto;
                    }

                    dto.OriginalCertStatus = originalCaCertificate.Status;

                    var data = originalCaCertificate.Data;
                    if (data == null || data.Length == 0)
                    {
                        Logger.Verbose("ExtensionHostService: GetCurrentFilteringState: certificate data is null or empty.");
                        return dto;
                    }

                    // Get CA certificate subject (issuer)
                    var certificate = new X509Certificate2(data);
                    var issuer = certificate.IssuerName.Name;
                    if (string.IsNullOrEmpty(issuer))
                    {
                        Logger.Verbose("ExtensionHostService: GetCurrentFilteringState: certificate subject is null or empty.");
                        return dto;
                    }

                    // When the template captures a first group, its value is reported as the
                    // issuer; otherwise OriginalCertIssuer stays null while the status is still
                    // filled in.
                    var match = _caIssuerTemplate.Match(issuer);
                    if (match.Groups.Count > 1)
                    {
                        dto.OriginalCertIssuer = match.Groups[1].Value;
                    }

                    Logger.Verbose("ExtensionHostService: GetCurrentFilteringState: Success.");
                    return dto;
                }
                catch (Exception ex)
                {
                    // Any failure yields null rather than a partly filled object, so callers must
                    // treat null as unknown state.
                    Logger.QuietWarn(ex, "ExtensionHostService: GetCurrentFilteringState: Error occured when resolving browser filtering state. Url: {0}.", url);
                    return null;
                }
            }
        }

        /// <summary>
        /// Global state decides first; only when protection is on and a pid is given does the
        /// per-browser lookup decide. That lookup returns false only for a browser found in
        /// GetNotFilteredApplications with both FilterTraffic and RouteTraffic true, and true in
        /// every other case, including no match.
        /// </summary>
        public bool GetProtectionStatus(uint? browserPid)
        {
            var protectionEnabled = GetProtectionStatus();
            if (browserPid == null || !protectionEnabled)
            {
                return protectionEnabled;
            }

            return CheckBroweserProtectionFilteringStateIsDissable(browserPid.Value);
        }

        /// <summary>
        /// An unreadable process name falls back to ParametrizedStrings.DefaultProcessName before
        /// the process meta is built.
        /// </summary>
        private ProcessMeta getProcessFromPid(uint pid) =>
            ProcessUtils.GetProcessMeta(Win32Processes.GetProcessName(pid, ParametrizedStrings.DefaultProcessName));

        /// <summary>
        /// Gives the first application whose name or file description matches the process; null
        /// when the meta or the list is null or nothing matches.
        /// </summary>
        private ProtobufApplication GetBrowserFromListicByBrowserMeta(
            List<ProtobufApplication> notFilteringApps, ProcessMeta browserMeta)
        {
            if (browserMeta == null)
            {
                Logger.Verbose("ExtensionHostService: GetBrowserFromListicByBrowserMeta: browser meta is null.");
                return null;
            }

            return notFilteringApps?.FirstOrDefault(app => IsAppProcessMetaMatch(app, browserMeta));
        }

        /// <summary>
        /// Either match is enough; the same false flag is passed to both helpers.
        /// </summary>
        private bool IsAppProcessMetaMatch(ProtobufApplication app, ProcessMeta appMeta) =>
            (ProcessMetaHelper.IsAppProcessMetaNameMatch(appMeta, app.Name, false) 
            || ProcessMetaHelper.IsAppProcessMetaDescriptionMatch(appMeta, app.FileDescription, false));

        /// <summary>
        /// Performs the same lookup as DisableProtectionForSpecificBrowser; any change to how a
        /// browser is found should stay consistent between the two.
        /// </summary>
        private bool CheckBroweserProtectionFilteringStateIsDissable(uint processPid)
        {
            var applications = _applicationManagementService.GetNotFilteredApplications();
            var browserMeta = getProcessFromPid(processPid);
            var foundedBrowser = GetBrowserFromListicByBrowserMeta(applications, browserMeta);

            // Return true if browser protection is off 
            return foundedBrowser == null || foundedBrowser.FilteringStatus.FilterTraffic == false || foundedBrowser.FilteringStatus.RouteTraffic == false;
        }

        /// <summary>
        /// Only ProtectionState.Enabled gives true; paused, stopped, uninitialized, shutting down,
        /// unlisted states and exceptions all give false.
        /// </summary>
        private bool GetProtectionStatus()
        {
            lock (_lockObject)
            {
                try
                {
                    Logger.Verbose("ExtensionHostService: GetProtectionStatus started");

                    var appState = _applicationService.ApplicationState;
                    switch (appState)
                    {
                        case ProtectionState.Enabled:
                            Logger.Verbose("GetProtectionStatus: Running");
                            return true;
                        
                        case ProtectionState.ApplicationNotInitialized:
                        case ProtectionState.Stopped:
                        case ProtectionState.ApplicationIsPaused:
                        case ProtectionState.ApplicationShuttingDown:
                            Logger.Verbose("GetProtectionStatus: Paused.");
                            return false;

                        default:
                            return false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: GetProtectionStatus: Error occured when checking protection getting status.");
                    return false;
                }
            }
        }

        /// <summary>
        /// When enabling for a known browser, the browser's routing is adjusted first and outside
        /// the lock, then the global switch runs under the lock.
        /// </summary>
        public bool SetProtectionStatus(bool isEnabled, string clientId, uint? browserPid)
        {
            if (isEnabled && browserPid != null)
            {
                DisableProtectionForSpecificBrowser(browserPid.Value);
            }

            return SetProtectionStatus(isEnabled, clientId);
        }

        /// <summary>
        /// Disable protection for some of the browser when browser extentions turns on global protection
        /// </summary>
        /// <param name="processPid">browser pid</param>
        private void DisableProtectionForSpecificBrowser(uint processPid)
        {
            var applications = _applicationManagementService.GetNotFilteredApplications();
            var browserMeta = getProcessFromPid(processPid);
            var foundedBrowser = GetBrowserFromListicByBrowserMeta(applications, browserMeta);

            // Only a browser found with both RouteTraffic and FilterTraffic on is changed;
            // anything else is left untouched and just logged.
            if (foundedBrowser is null || foundedBrowser.FilteringStatus.RouteTraffic == false ||
                foundedBrowser.FilteringStatus.FilterTraffic == false)
            {
                Logger.Info($"ExtensionHostService: DisableProtectionForSpecificBrowser: no route for {browserMeta?.FileName}");
                return;
            }

            // Only RouteTraffic is cleared; FilterTraffic keeps its value, and the whole status
            // object is saved back under the application's Uid.
            foundedBrowser.FilteringStatus.RouteTraffic = false; 
            _applicationManagementService.SetFilteringStatus(foundedBrowser.Uid, foundedBrowser.FilteringStatus);

            // The name in the notification falls back to the executable file name, then to an
            // empty string, so the message never gets null.
            var browserName = foundedBrowser.Name ?? browserMeta?.FileName ?? string.Empty;
            _communicationService.Publish(new ServiceFilteredApplicationEnabledMessage(browserName));
        }

        /// <summary>
        /// A request that matches the current state returns true with no action. Example: state
        /// Stopped with isEnabled false returns true at once; state Enabled with isEnabled false
        /// needs authorization, then Stop(true), and true only if the state then reads Stopped.
        /// ApplicationNotInitialized is handled like Enabled.
        /// </summary>
        private bool SetProtectionStatus(bool isEnabled, string clientId)
        {
            lock (_lockObject)
            {
                try
                {
                    Logger.Verbose("ExtensionHostService: SetProtectionStatus: isEnabled: {0}, currentState: {1}",
                        isEnabled, _applicationService.ApplicationState);

                    var appState = _applicationService.ApplicationState;
                    switch (appState)
                    {
                        case ProtectionState.Enabled:
                        case ProtectionState.ApplicationNotInitialized:
                            if (isEnabled)
                            {
                                return true;
                            }

                            // Only turning protection off needs authorization; turning it on never
                            // does.
                            if (!CheckAppApiIsAuthorized(clientId))
                            {
                                _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
                                return false;
                            }

                            _applicationService.Stop(true);

                            // The state is read again after Stop, so true means the service
                            // actually reached Stopped.
                            var stopped = _applicationService.ApplicationState;
                            if (stopped == ProtectionState.Stopped)
                            {
                                return true;
                            }

                            Logger.Info("ExtensionHostService: SetProtectionStatus: isEnabled: {0}, state: {1}", isEnabled, stopped);
                            return false;

                        case ProtectionState.Stopped:
                        case ProtectionState.ApplicationIsPaused:
                            {
                                if (!isEnabled)
                                {
                                    return true;
                                }

                                // Start is called without any authorization check, and success is
                                // judged only by re-reading the state afterwards.
                                _applicationService.Start();

                                // True only when the state reads Enabled right after Start; any
                                // other state is logged and reported as failure.
                                var running = _applicationService.ApplicationState;
                                if (running == ProtectionState.Enabled)
                                {
                                    return true;
                                }

                                Logger.Info("ExtensionHostService: SetProtectionStatus: isEnabled: {0}, state: {1}", isEnabled, running);
                                return false;
                            }

                        // Requests during shutdown are refused in both directions without touching
                        // the service.
                        case ProtectionState.ApplicationShuttingDown:
                            return false;

                        default:
                            return false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: SetProtectionStatus: Error occured when changing protection state. isEnabled: {0}.", isEnabled);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns true even when a step was skipped because the URL cannot change or the client is
        /// not authorized; false comes only from an exception.
        /// </summary>
        public bool SetFilteringStatus(string url, string browserExecutable, bool isEnabled, bool isHttpsEnabled, string clientId)
        {
            lock (_lockObject)
            {
                try
                {
                    Logger.Verbose("ExtensionHostService: SetFilteringStatus: url: {0} isEnabled: {1} isHttpsEnabled: {2}", url, isEnabled, isHttpsEnabled);

                    // canChangeFilteringStatus == false when url is blocked or cannot be processed by core library
                    SetFilteringStatusForUrl(url, browserExecutable, isEnabled, clientId);

                    // The short-circuit runs the exclusion handler only when the change is
                    // allowed; true means the exclusions list was edited and saved.
                    var updateHttps = CanChangeHttpsFilteringStatus(url, isHttpsEnabled, clientId)
                                      && AutoHttpsFilteringStatusHandler(url, isHttpsEnabled);
                    if (updateHttps)
                    {
                        // Blocks up to 30 seconds for NetworkFilteringReloadedMessage while still
                        // holding the lock, so other extension calls wait too; the wait result is
                        // not used.
                        ThreadingUtils.WaitForMessageArrive<NetworkFilteringReloadedMessage>(_hub, _httpsChangingTimeout);
                    }

                    Logger.Verbose("ExtensionHostService: SetFilteringStatus. Success.");
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: SetFilteringStatus: Error occured when setting filtering state. IsEnabled {0}.", isEnabled);
                    return false;
                }
            }
        }

        /// <summary>
        /// Enabling HTTPS filtering, or having it off globally, needs no check. Otherwise
        /// authorization is needed only for a real change: for example, a host with no matching
        /// exclusion resolves to true, which differs from the wanted false, so the client must be
        /// authorized.
        /// </summary>
        private bool CanChangeHttpsFilteringStatus(string url, bool wantedHttpsFilteringStatus, string clientId)
        {
            if (wantedHttpsFilteringStatus || !_networkConfigurationService.NetworkSettings.IsFilterHttpsEnabled)
            {
                return true;
            }

            var hostForCheck = UrlUtils.GetHost(url);
            var domainsList = _domainsListService.GetDomainsList(DomainsListType.HttpsExclusions);
            var foundDomains = domainsList.Domains.Where(d => CompareUrls(d.Name, hostForCheck)).ToList();
            if (DomainsBlocklist(foundDomains) == wantedHttpsFilteringStatus || CheckAppApiIsAuthorized(clientId))
            {
                return true;
            }

            _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
            Logger.Info("ExtensionHostService.SetFilteringStatus: Https filtering can't be disabled, not authorized. Url {0}", url);
            return false;
        }

        /// <summary>
        /// The result is exactly the access service's answer for this client id with a null second
        /// argument.
        /// </summary>
        private bool CheckAppApiIsAuthorized(string clientId)
        {
            if (_accessService.CheckAccess(clientId, null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Authorization comes first; then an allowlist rule for the URL's host is added to the
        /// core and a removal is scheduled after the given number of seconds. No rule-changed
        /// message is published for this temporary rule.
        /// </summary>
        public bool PauseFiltering(string url, int timeout, string clientId)
        {
            lock (_lockObject)
            {
                try
                {
                    if (!CheckAppApiIsAuthorized(clientId))
                    {
                        _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
                        Logger.Info("ExtensionHostService: PauseFiltering: Rule not added to the core. Url {0}", url);
                        return false;
                    }

                    Logger.Verbose("ExtensionHostService: PauseFiltering: url: {0} timeout: {1}", url, timeout);

                    var domainForRule = UrlUtils.GetHost(url);
                    var ruleThatDisablesCurrentSite = _coreApi.BasicWhitelistRuleWithDomain(domainForRule);
                    _coreApi.AddRule(ruleThatDisablesCurrentSite);

                    Logger.Verbose("ExtensionHostService: PauseFiltering: Added new rule");
                    RemoveRuleWithTimeOut(ruleThatDisablesCurrentSite, timeout);

                    return true;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: PauseFiltering: Error occured when executing rule.");
                    return false;
                }
            }
        }

        /// <summary>
        /// The rule goes into the core first; the hub message carries it in the added position and
        /// is published asynchronously, so subscribers may run after this method returns.
        /// </summary>
        public bool AddRule(string ruleText, string clientId)
        {
            lock (_lockObject)
            {
                try
                {
                    if (!CheckAppApiIsAuthorized(clientId))
                    {
                        _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
                        Logger.Info("ExtensionHostService: AddRule: Rule not added to the core. Rule {0}", ruleText);
                        return false;
                    }

                    Logger.Verbose("ExtensionHostService: AddRule: ruleText: {0}", ruleText);
                    _coreApi.AddRule(ruleText);

                    var message = new BrowserApiFilterRuleChangedMessage(this, ruleText, null, null);
                    _hub.PublishAsync(message);

                    Logger.Verbose("ExtensionHostService: AddRule: Success.");
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: AddRule: Error occured when executing rule.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Mirrors AddRule, with the rule text in the removed position of the message.
        /// </summary>
        public bool RemoveRule(string ruleText, string clientId)
        {
            lock (_lockObject)
            {
                try
                {
                    if (!CheckAppApiIsAuthorized(clientId))
                    {
                        _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
                        Logger.Info("ExtensionHostService: RemoveRule: Rule not added to the core. Rule {0}", ruleText);
                        return false;
                    }

                    Logger.Verbose("ExtensionHostService: RemoveRule: ruleText: {0}", ruleText);
                    _coreApi.RemoveRule(ruleText);

                    var message = new BrowserApiFilterRuleChangedMessage(this, null, ruleText, null);
                    _hub.PublishAsync(message);

                    Logger.Verbose("ExtensionHostService: RemoveRule: Success.");
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: RemoveRule: Error occured when executing rule.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Removes from the core each non-empty user-filter rule that the core reports as applied
        /// to the URL, then publishes one message listing them; the message is sent even when the
        /// list is empty.
        /// </summary>
        public bool RemoveCustomRules(string url, string clientId)
        {
            lock (_lockObject)
            {
                try
                {
                    if (!CheckAppApiIsAuthorized(clientId))
                    {
                        _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
                        Logger.Info("ExtensionHostService: RemoveCustomRules: Rule not added to the core. Url {0}", url);
                        return false;
                    }

                    Logger.Verbose("ExtensionHostService: RemoveCustomRules: url: {0}", url);

                    var userFilter = _filterSubscriptionStateService.GetFilterSubscriptionRules(RustConstants.UserFilterId, FilterSubscriptionType.Standard);
                    var removedRules = new List<string>();
                    foreach (var rule in userFilter.Rules)
                    {
                        if (string.IsNullOrEmpty(rule) || !_coreApi.IsRuleApplied(url, rule))
                        {
                            continue;
                        }

                        removedRules.Add(rule);
                        _coreApi.RemoveRule(rule);
                    }

                    var message = new BrowserApiFilterRuleChangedMessage(this, removedRules, url);
                    _hub.PublishAsync(message);

                    Logger.Verbose("ExtensionHostService: RemoveCustomRules: Success.");
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: RemoveRule: Error occured when executing rule.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Fetches from the core when the key is missing, expired or holds a null payload. Example:
        /// a first call for one domain, port and browser queries the core; if the status is valid,
        /// calls within the next three minutes return the cached object without a core call.
        /// </summary>
        public CACertificate GetOriginalCaCertificate(string domain, int port, string browserExecutable)
        {
            lock (_lockObject)
            {
                try
                {
                    Logger.Verbose("ExtensionHostService: GetOriginalCaCertificate: Domain: {0}; Port: {1}; Extension: {2}", domain, port, browserExecutable);

                    var cacheKey = string.Format(ParametrizedStrings.OriginalCaCertificateCacheKey, domain, port, browserExecutable);
                    CACertificate result;
                    ExpiringCacheValue<CACertificate> cacheValue;
                    // Expiry is compared with DateTimeUtils.Now, so an entry is used until the
                    // moment its stored expiry time is passed.
                    if (!_caCertificateCache.TryGetValue(cacheKey, out cacheValue)
                        || cacheValue.Expired < DateTimeUtils.Now
                        || cacheValue.CachedPayload == null)
                    {
                        // A null from the core is returned as null and nothing is cached, so the
                        // next call asks the core again.
                        var originalCaCertificate = _coreApi.GetOriginalCaCertificate(domain, port, browserExecutable);
                        if (originalCaCertificate == null)
                        {
                            Logger.Info("ExtensionHostService: GetOriginalCaCertificate: Cert not found");
                            return null;
                        }

                        result = new CACertificate
                        {
                            Data = originalCaCertificate.RootCertificate,
                            Status = (CertificateStatus)originalCaCertificate.CertStatus,
                        };

                        if (result.Status == CertificateStatus.valid)
                        {
                            cacheValue = new ExpiringCacheValue<CACertificate>(result, _caCertificateCacheExpiringTime);
                            _caCertificateCache.Add(cacheKey, cacheValue);
                        }
                    }
                    else
                    {
                        result = cacheValue.CachedPayload;
                    }

                    Logger.Verbose("ExtensionHostService: GetOriginalCaCertificate: Success.");
                    return result;
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "ExtensionHostService: GetOriginalCaCertificate: Error occured when getting root cert.");
                    return null;
                }
            }
        }

        /// <summary>
        /// The browser process id is only written to the log; the report URL is built from page
        /// URL, referrer and user agent, and null is returned on failure.
        /// </summary>
        public string ReportSite(string url, string referrer, string userAgent, int browserProcessId)
        {
            try
            {
                var message = new BrowserApiSendWebsiteReportMessage(this)
                {
                    PageUrl = url,
                    Referrer = referrer,
                    UserAgent = userAgent,
                };

                return _reportUrlService.CreateReportUrl(message);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "ExtensionHostService: ReportSite: Error occured when getting report site url. Url: {0}; Referrer: {1}; UserAgent: {2}; BrowserProcessId: {3}.", url, referrer, userAgent, browserProcessId);
                return null;
            }
        }

        /// <summary>
        /// True means only that Schedule did not throw; nothing here confirms the log view was
        /// opened.
        /// </summary>
        public bool OpenFilteringLog()
        {
            try
            {
                _communicationService.Schedule(new ServiceOpenFilteringLogMessage());
                return true;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "ExtensionHostService: OpenFilteringLog: Error occured when opening fltering log.");
                return false;
            }
        }

        /// <summary>
        /// Same contract as OpenFilteringLog: true only means the message was handed to Schedule
        /// without an exception.
        /// </summary>
        public bool OpenSettings()
        {
            try
            {
                _communicationService.Schedule(new ServiceOpenSettingsMessage());
                return true;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "ExtensionHostService: OpenSettings: Error occured when opening settings.");
                return false;
            }
        }

        /// <summary>
        /// Publishes a request to open the About tab and returns; the update check itself is not
        /// performed in this method.
        /// </summary>
        public bool UpdateApp()
        {
            try
            {
                _communicationService.Publish(new ServiceOpenAboutTabMessage());
                return true;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "ExtensionHostService: UpdateApp: Error occured when checking updates.");
                return false;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The object argument exists only to fit the thread-pool callback signature; both netsh
        /// commands are passed in a single ExecuteCommand call.
        /// </summary>
        private void FixIpv6Leak(object dummy)
        {
            const string IpV6RandomIdentifiersCommand = "netsh int ipv6 set global randomizeidentifiers=disabled";
            const string IpV6TemporaryIpAddressesCommand = "netsh int ipv6 set privacy state=disabled";

            WindowsTools.ExecuteCommand(IpV6RandomIdentifiersCommand, IpV6TemporaryIpAddressesCommand, false);
        }


        /// <summary>
        /// Blocklist - domains from the black list.
        /// </summary>
        /// <param name="domains"></param>
        private bool DomainsBlocklist(List<Domain> domains)
        {
            if (!_networkConfigurationService.NetworkSettings.IsFilterHttpsEnabled)
            {
                Logger.Trace("ExtensionHostService.DomainsBlocklist: HTTPs filtering is not enabled. So all domains are working");
                return false;
            }

            foreach (var domain in domains)
            {
                if (domain.Enabled)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A host matches when it equals the list entry or ends with
        /// ParametrizedStrings.OriginalDomain followed by the entry, as compared by StringUtils.
        /// </summary>
        private static bool CompareUrls(string domainOnTheList, string urlForCheck)
        {
            var getOriginalDomain = ParametrizedStrings.OriginalDomain + domainOnTheList;
            var result =
                StringUtils.Equals(urlForCheck, domainOnTheList) ||
                StringUtils.EndsWith(urlForCheck, getOriginalDomain);

            if (result)
            {
                Logger.Trace("ExtensionHostService.CompareUrls: url {0} matched the pattern {1}", domainOnTheList, urlForCheck, getOriginalDomain);
            }

            return result;
        }

        /// <summary>
        /// Remove rule with time out
        /// </summary>
        /// <param name="rule">Rule text</param>
        /// <param name="msec">Timeout in seconds</param>
        private void RemoveRuleWithTimeOut(string rule, int msec)
        {
            var synchronousRemovingActionDelegate = new Action(() =>
            {
                lock (_lockObject)
                {
                    try
                    {
                        Logger.Info("Filtering.RemoveRuleWithTimeOut: Disabling current site for {1} seconds. Rule: {0}", rule, msec);

                        _coreApi.RemoveRule(rule);

                        Logger.Info("Filtering.RemoveRuleWithTimeOut: Rule removed");
                    }
                    catch (Exception ex)
                    {
                        Logger.QuietWarn(ex, "Filtering.RemoveRuleWithTimeOut: Error occured when removing rule.");
                    }
                }
            });

            var timeSpan = TimeSpan.FromSeconds(msec);
            ThreadingUtils.Delay(synchronousRemovingActionDelegate, timeSpan);
        }

        /// <summary>
        /// BLOCK_RULE, MALFORMED_URL and INVALID_ARGUMENT freeze the status; AGPF_OK and every
        /// other verdict, including any added later, allow a change.
        /// </summary>
        private bool CanChangeFilteringStatus(AGCApi.AGPFIsFilteredResult response)
        {
            Logger.Verbose("ExtensionHostService.CanChangeFilteringStatus: Start");

            switch(response)
            {
                case AGCApi.AGPFIsFilteredResult.AGPF_BLOCK_RULE:
                case AGCApi.AGPFIsFilteredResult.AGPF_MALFORMED_URL:
                case AGCApi.AGPFIsFilteredResult.AGPF_INVALID_ARGUMENT:
                    Logger.Verbose("ExtensionHostService.CanChangeFilteringStatus: Browser icon will be greyed out if extension asks to change the status. Pre-saved response: {0}", response);
                    return false;

                case AGCApi.AGPFIsFilteredResult.AGPF_OK:
                default:
                    Logger.Verbose("ExtensionHostService.CanChangeFilteringStatus: User can change filtering status for this website. Pre-saved response: {0}", response);
                    return true;
            }
        }

        private void SetFilteringStatusForUrl(string url, string browserExecutable, bool isEnabled, string clientId)
        {
            // Queries the core again instead of reusing an earlier verdict, so the decision uses
            // the state at the time of the change.
            var preSavedResponse = _coreApi.IsFiltered(url, browserExecutable, out string _);
            if (!CanChangeFilteringStatus(preSavedResponse))
            {
                Logger.Info("ExtensionHostService.SetFilteringStatus: url with non-changable filtering status. Url {0}; Pre-saved response {1};.", url, preSavedResponse);
                return;
            }

            // AGPF_OK counts as currently enabled. Example: AGPF_OK with isEnabled true returns
            // with no change, and another changeable verdict with isEnabled false also returns
            // unchanged.
            if ((preSavedResponse == AGCApi.AGPFIsFilteredResult.AGPF_OK) == isEnabled)
            {
                return;
            }

            // Only disabling needs authorization; re-enabling filtering on a URL proceeds for any
            // client.
            if (!isEnabled && !CheckAppApiIsAuthorized(clientId))
            {
                _communicationService.Publish(new ServiceBrowserApiNotAuthorizedMessage());
                Logger.Info("ExtensionHostService.SetFilteringStatus: Url can't be disabled, not authorized. Url {0}", url);
                return;
            }

            // Despite its name, this call both enables and disables, depending on the flag passed
            // through.
            DisableFilteringOnUrl(url, isEnabled);
        }

        /// <summary>
        /// Disable filtering on specific url
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="enableFiltering">Filtering state</param>
        private void DisableFilteringOnUrl(string url, bool enableFiltering)
        {
            // Works on the host, so the change applies to the whole host rather than the single
            // URL.
            var host = UrlUtils.GetHost(url);
            var ruleText = _coreApi.ChangeFilteringState(host, enableFiltering);

            // The rule text from the core is reported as removed when filtering is re-enabled and
            // as added when it is disabled, together with the URL.
            var message = enableFiltering
                ? new BrowserApiFilterRuleChangedMessage(this, null, ruleText, url)
                : new BrowserApiFilterRuleChangedMessage(this, ruleText, null, url);
            _hub.PublishAsync(message);
        }

        /// <summary>
        /// Handler for https filtering status auto changing.
        /// </summary>
        /// <param name="url">URL for check</param>
        /// <param name="wantedHttpsFilteringStatus">Wanted https filtering status</param>
        /// <returns>True if filtering was changed; otherwise false</returns>
        private bool AutoHttpsFilteringStatusHandler(string url, bool wantedHttpsFilteringStatus)
        {
            // Returns false whenever global HTTPS filtering is off, so callers then skip waiting
            // for a network reload.
            if (!_networkConfigurationService.NetworkSettings.IsFilterHttpsEnabled)
            {
                Logger.Verbose("ExtensionHostService.AutoHttpsFilteringStatusHandler: Filtering is disabled.");
                return false;
            }

            var hostForCheck = UrlUtils.GetHost(url);
            // This settings object is captured before the list is edited and is assigned back
            // after saving in the branch with existing entries.
            var networkSettings = _networkConfigurationService.NetworkSettings;
            var domainsList = _domainsListService.GetDomainsList(DomainsListType.HttpsExclusions);
            var foundDomains = domainsList.Domains.Where(d =>
                CompareUrls(d.Name, hostForCheck)).ToList();

            // When the current resolved state already equals the wanted one, nothing is edited and
            // false tells the caller not to wait.
            var resolvedHttpsState = DomainsBlocklist(foundDomains);
            if (resolvedHttpsState == wantedHttpsFilteringStatus)
                return false;

            var hasFoundDomains = foundDomains.Any();
            if (!hasFoundDomains && wantedHttpsFilteringStatus) // when filtering on website 
            {
                Logger.Verbose("ExtensionHostService.AutoHttpsFilteringStatusHandler: Strange result");
                return false;
            }

            // The same message, carrying the host and the wanted state, is published by both
            // branches below after the list has been saved.
            var message = new ServiceHttpsFilteringStatusChangedMessage(hostForCheck, wantedHttpsFilteringStatus);
            // With no matching entries and the wanted state false, an enabled entry for the host
            // is added. Example: for an unlisted host this makes DomainsBlocklist return false,
            // which matches the wanted state.
            if (!hasFoundDomains)
            {
                //Create domain object
                var wwwDomainObject = new Domain()
                {
                    Uid = Guid.NewGuid().ToString(),
                    Name = hostForCheck,
                    Enabled = true,
                };

                //Add this domain to bl list in gui
                domainsList.Domains.Add(wwwDomainObject);
                // The list is saved before the message is published, so subscribers see the
                // updated exclusions.
                _domainsListService.SaveDomainsList(domainsList, DomainsListType.HttpsExclusions);

                //Add this domain to bl in engine
                _communicationService.Publish(message);

                // True makes SetFilteringStatus wait for NetworkFilteringReloadedMessage.
                return true;
            }
            else
            {
                // в блоклисте убрали данный домен
                foreach (var domain in foundDomains)
                {
                    // When HTTPS filtering is wanted, every matching entry, including
                    // parent-domain matches, is removed from the list.
                    if (wantedHttpsFilteringStatus)
                    {
                        domainsList.Domains.Remove(domain);
                        continue;
                    }

                    // Либо поставить работать для найденного домена владельца фильтра, так как он добавился.
                    var host = domainsList.Domains.FirstOrDefault(d => d.Equals(domain));
                    // Entries are looked up in the list with Equals and then switched on; when
                    // disabling HTTPS, every matching entry ends up enabled.
                    host.Enabled = true;
                }


                // The list is saved once after all matching entries are handled.
                _domainsListService.SaveDomainsList(domainsList, DomainsListType.HttpsExclusions);
                // And return settings anywhere which it was
                _networkConfigurationService.NetworkSettings = networkSettings;

                _communicationService.Publish(message);

                // True in this branch as well, so the caller waits for the network reload.
                return true;
            }
        }

        #endregion Private methods
    }
}
