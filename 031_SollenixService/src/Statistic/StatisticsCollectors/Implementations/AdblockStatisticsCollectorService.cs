using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.AGApi.urlfilter;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Network.Messages;
using Sollenix.Service.Applications;
using Sollenix.Service.Applications.ApplicationsMonitoring;
using Sollenix.Service.Companies;
using Sollenix.Service.DomainModels;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Models.Model.Statistics;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using TinyMessenger;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Statistic.StatisticsCollectors.Implementations
{
    using Application = Sollenix.Global.Model.Protobuf.Application;
    /// <summary>
    /// The statistic collector service.
    /// </summary>
    public class AdblockStatisticsCollectorService : StatisticsCollectorServiceBase<RequestFilteredMessage>, IAdblockStatisticsCollectorService
    {
        /// <summary>
        /// The applications state service.
        /// </summary>
        private readonly IApplicationsStateService m_ApplicationsStateService;

        /// <summary>
        /// The applications management service
        /// </summary>
        private readonly IApplicationsManagementService m_ApplicationsManagementService;

        /// <summary>
        /// The process path service
        /// </summary>
        private readonly IProcessPathService m_ProcessPathService;

        /// <summary>
        /// The message hub subscription
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_SubscriptionToken;

        /// <summary>
        /// The synchronization object.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// The trackers service.
        /// </summary>
        private readonly ITrackersService m_TrackersService;

        /// <summary>
        /// The synchronization object for filter ids.
        /// </summary>
        private readonly object m_FilterIdsSyncRoot;

        /// <summary>
        /// The filter manager state service.
        /// </summary>
        private readonly IFilterManagerStateService m_FilterManagerStateService;

        /// <summary>
        /// The filter ids loaded from the filter subscriptions.
        /// </summary>
        private volatile HashSet<int> m_FilterIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdblockStatisticsCollectorService"/> class.
        /// </summary>
        /// <param name="hub">The message hub used to communicate with app.</param>
        /// <param name="statisticsPreferencesService">The statistics preferences service.</param>
        /// <param name="statisticsSettingsService">The statistics settings service.</param>
        /// <param name="applicationsStateService">The applications state service.</param>
        /// <param name="collectedStatisticsRuntimeBuffer">The collected statistics runtime buffer.</param>
        /// <param name="trackersService">The trackers service.</param>
        /// <param name="companiesService">The companies service.</param>
        /// <param name="complementDomainService">The complement domain service.</param>
        /// <param name="applicationsManagementService">The applications management service</param>
        /// <param name="processPathService">The process path service</param>
        /// <param name="filterManagerStateService">The filter manager state service.</param>
        public AdblockStatisticsCollectorService(
            ITinyMessengerHub hub,
            IStatisticsPreferencesService statisticsPreferencesService,
            IStatisticsSettingsService statisticsSettingsService,
            IApplicationsStateService applicationsStateService,
            ICollectedStatisticsRuntimeBuffer collectedStatisticsRuntimeBuffer,
            ITrackersService trackersService,
            ICompaniesService companiesService,
            IComplementDomainService complementDomainService,
            IApplicationsManagementService applicationsManagementService,
            IProcessPathService processPathService,
            IFilterManagerStateService filterManagerStateService)
            : base(companiesService, complementDomainService, statisticsPreferencesService, statisticsSettingsService, collectedStatisticsRuntimeBuffer)
        {
            Logger.InfoStartCreating(this);

            m_ApplicationsStateService = applicationsStateService;
            m_TrackersService = trackersService;
            m_ApplicationsManagementService = applicationsManagementService;
            m_ProcessPathService = processPathService;
            m_FilterManagerStateService = filterManagerStateService;

            m_FilterIdsSyncRoot = new object();
            // The subscription is made before the filter ids are loaded, so an early message may
            // find m_FilterIds still null; GetFilterIds then loads them on first use.
            m_SubscriptionToken = hub.Subscribe<RequestFilteredMessage>(OnRequestFiltered);

            // If loading fails, m_FilterIds stays null and every later lookup retries the load
            // under m_FilterIdsSyncRoot.
            LoadFilterIds();

            Logger.InfoCompleteCreating(this);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            try
            {
                m_SubscriptionToken.Dispose();
            }
            catch (Exception e)
            {
                Logger.Error(SollenixServiceResources.StatisticCollectorService_Dispose_, e);
            }
        }

        /// <summary>
        /// Called when [request filtered].
        /// </summary>
        /// <param name="message">The requestProcessed.</param>
        private void OnRequestFiltered(RequestFilteredMessage message)
        {
            // A null application means the process id was zero or its path or application could
            // not be resolved; such requests are dropped rather than counted under another
            // application.
            var application = GetApplication(message);
            if (application == null)
            {
                Logger.Verbose(SollenixServiceResources.StatisticCollectorService_A_Application_is_null_Statistics_are_not_collected);
                return;
            }

            RefreshApplicationStateIfRequired(application);
            AddStatisticsOrEnqueueData(message, application.Uid);
        }

        /// <summary>
        /// Refreshes state of application if it is required
        /// </summary>
        private void RefreshApplicationStateIfRequired(Application application)
        {
            // Only applications marked as removed are refreshed, so the common path costs no extra
            // service calls.
            if (!application.Removed)
            {
                return;
            }

            // The removed state is updated before the version, and monitoring is only requested
            // afterwards, so an application that reappeared at the same path is first marked
            // present again.
            m_ApplicationsManagementService.UpdateRemovedStateIfChanged(application.Path);
            m_ApplicationsManagementService.UpdateVersionIfChanged(application.Path);

            AddApplicationToMonitoringIfNeeded(application);
        }

        /// <inheritdoc />
        protected override DataUsage CalculateDataUsage(RequestFilteredMessage requestFilteredMessage)
        {
            // Saved bytes come from the message and are cast to ulong; a negative value from
            // CalculateBlockedBytes would wrap to a very large count.
            var savedBytes = requestFilteredMessage.CalculateBlockedBytes();
            var bytesReceived = requestFilteredMessage.RequestProcessedEventArgsWithId.Value.BytesReceived;
            var bytesSent = requestFilteredMessage.RequestProcessedEventArgsWithId.Value.BytesSent;

            var dataUsage = new DataUsage
            {
                SavedBytes = (ulong)savedBytes,
                DownloadedBytes = bytesReceived,
                UploadedBytes = bytesSent
            };

            return dataUsage;
        }

        /// <inheritdoc />
        protected override Traffic CalculateTraffic(RequestFilteredMessage requestFilteredMessage)
        {
            var domain = GetDomain(requestFilteredMessage);
            var adsRequests = 0;
            // Tracker counting runs first because a request counted as a tracker must not also be
            // counted as an ad; ads are only counted when the tracker count is zero.
            var trackersRequest = CountTrackerRequests(requestFilteredMessage, domain);

            // Checks if it is not tracker and not element hiding rules
            if (trackersRequest == 0)
            {
                adsRequests = CountAdsRequests(requestFilteredMessage);
            }

            var traffic = new Traffic
            {
                AdsRequests = (ulong)adsRequests,
                TotalRequests = 1,
                TrackersRequests = (ulong)trackersRequest
            };

            return traffic;
        }

        /// <inheritdoc />
        protected override string GetDomain(RequestFilteredMessage requestFilteredMessage)
        {
            var url = requestFilteredMessage.RequestProcessedEventArgsWithId.Value.RequestUrl;
            var host = requestFilteredMessage.RequestProcessedEventArgsWithId.Value.Host;
            // Some events carry only a URL, so the host is derived from it when Host is missing.
            if (string.IsNullOrEmpty(host))
            {
                host = UrlUtils.GetDomainName(url);
            }

            return host;
        }

        /// <inheritdoc />
        protected override bool IsPossibleToExtractStatisticsData(RequestFilteredMessage requestFilteredMessage)
        {
            var url = requestFilteredMessage.RequestProcessedEventArgsWithId.Value.RequestUrl;
            var host = requestFilteredMessage.RequestProcessedEventArgsWithId.Value.Host;

            // Either a URL or a host is enough, since GetDomain can fall back from one to the
            // other.
            return !string.IsNullOrEmpty(url) ||
                   !string.IsNullOrEmpty(host);
        }

        /// <summary>
        /// Gets application information from incoming message.
        /// </summary>
        /// <param name="message">The incoming message.</param>
        /// <returns>The application information.</returns>
        private Application GetApplication(RequestFilteredMessage message)
        {
            var processId = message.RequestProcessedEventArgsWithId.Value.ProcessId;

            if (processId == 0)
            {
                Logger.Verbose(SollenixServiceResources.StatisticCollectorService_A_Process_id_is_equal_to_zero);
                return null;
            }

            Application application;

            // Path and application lookup for a pid is serialized so that concurrent messages
            // resolve applications one at a time.
            lock (m_SyncRoot)
            {
                application = GetApplicationByPid(processId);

                if (application == null)
                {
                    var appPath = message.RequestProcessedEventArgsWithId.Value.AppPath;
                    Logger.Warn(SollenixServiceResources.StatisticCollectorService_A_Application_having_id_, processId, appPath);
                    return null;
                }
            }

            return application;
        }

        /// <summary>
        /// Try to add application to monitoring if it is needed
        /// </summary>
        /// <param name="application">The application.</param>
        private void AddApplicationToMonitoringIfNeeded(Application application)
        {
            if (StatisticsHelper.IsSystemApplicationPath(application.Path))
            {
                return;
            }

            m_ApplicationsStateService.AddApplicationToMonitoringIfNeeded(application.Path);
        }

        /// <summary>
        /// Gets application using its pid.
        /// </summary>
        /// <param name="pid">The pid.</param>
        /// <returns>Application model.</returns>
        private Application GetApplicationByPid(ulong pid)
        {
            // The pid is ulong in the event but the path service takes int; a pid above
            // int.MaxValue would wrap.
            var appPath = m_ProcessPathService.GetPathByPid((int)pid);

            if (string.IsNullOrEmpty(appPath))
            {
                Logger.Warn(SollenixServiceResources.StatisticCollectorService_GetApplicationPathByPid_, pid);
                return null;
            }

            var application = m_ApplicationsManagementService.GetApplication(appPath);

            return application;
        }

        /// <summary>
        /// Increases counter if requestProcessed
        /// is blocked by any anonymity-related rule.
        /// </summary>
        /// <param name="requestFilteredMessage">The request filtered message with potential tracker rule</param>
        /// <param name="domain">Domain name which is used for trackers information retrieving</param>
        /// <returns>New trackerCount</returns>
        private int CountTrackerRequests(RequestFilteredMessage requestFilteredMessage, string domain)
        {
            var result = 0;
            if (requestFilteredMessage == null)
            {
                return result;
            }

            // HTML element trackers are counted even when the main request itself was not
            // filtered, so the result may be non-zero before the status check.
            result += CountHtmlElementTrackers(requestFilteredMessage);
            // If we do not have an attribute "this request has been filtered"
            // then tracker counter shouldn't be increased.
            if ((AGRequestStatus.AGRS_MASK_FILTERED & requestFilteredMessage.RequestProcessedEventArgsWithId.Value.MainRequestStatus) == 0)
            {
                return result;
            }

            var rule = GetMainOrReferrerRule(requestFilteredMessage);
            // The request is counted as a tracker when
            // its rule is not an exception rule
            // and
            // the rule comes from one of the loaded filters.
            if (rule != null &&
                !IsExceptionRule(rule) &&
                IsFromLoadedFilters(rule))
            {
                result++;
                return result;
            }

            if (m_TrackersService.IsDomainBelongToTracker(domain))
            {
                result++;
            }

            return result;
        }

        /// <summary>
        /// Counts the removed HTML elements which belong to trackers.
        /// </summary>
        /// <param name="requestFilteredMessage">The request filtered message.</param>
        /// <returns>The number of tracker HTML elements.</returns>
        private int CountHtmlElementTrackers(RequestFilteredMessage requestFilteredMessage)
        {
            var result = 0;
            if (requestFilteredMessage.HtmlElementRemovedEventArgsWithId == null)
            {
                return result;
            }

            // Each removed element is judged separately: a non-exception rule from the loaded
            // filters counts, otherwise the element's own blocked URL host is checked against the
            // tracker list.
            foreach (var removedEventArgs in requestFilteredMessage.HtmlElementRemovedEventArgsWithId.Values)
            {
                var rule = GetHtmlElementRule(removedEventArgs);

                // Checks if rule exception
                if (rule == null || IsExceptionRule(rule))
                {
                    continue;
                }

                if (IsFromLoadedFilters(rule))
                {
                    result++;
                }
                else
                {
                    var htmlElementHost = UrlUtils.GetDomainName(removedEventArgs.BlockedUrl);
                    if (m_TrackersService.IsDomainBelongToTracker(htmlElementHost))
                    {
                        result++;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the ads requests.
        /// </summary>
        /// <param name="requestFilteredMessage">The request filtered message.</param>
        /// <returns>The number of ads requests.</returns>
        private int CountAdsRequests(RequestFilteredMessage requestFilteredMessage)
        {
            var result = 0;

            // This is an equality test, not a mask test, so a status carrying the whitelisted bit
            // together with other bits is not treated as whitelisted here.
            if (requestFilteredMessage?.RequestProcessedEventArgsWithId.Value?.MainRequestStatus == AGRequestStatus.AGRS_MASK_WHITELISTED)
            {
                return result;
            }

            if (requestFilteredMessage?.HtmlElementRemovedEventArgsWithId != null && requestFilteredMessage.HtmlElementRemovedEventArgsWithId.Any())
            {
                // Ad elements are those whose first content rule is neither an exception nor from
                // the loaded filters, the opposite split to the tracker count.
                result = requestFilteredMessage.HtmlElementRemovedEventArgsWithId.Count(IsAdsHtmlElement);
            }

            var rule = GetMainOrReferrerRule(requestFilteredMessage);

            if (rule == null)
            {
                return result;
            }

            // It may be an exception rule
            if (IsExceptionRule(rule))
            {
                return result;
            }

            // Rules from the loaded filters are the ones treated as tracker rules, so they are not
            // added as ads.
            if (IsFromLoadedFilters(rule))
            {
                return result;
            }

            result++;

            return result;
        }

        /// <summary>
        /// Gets its main or referrer rule.
        /// </summary>
        private static FilterRule GetMainOrReferrerRule(RequestFilteredMessage requestFilteredMessage)
        {
            if (requestFilteredMessage.RequestProcessedEventArgsWithId.Value == null ||
                requestFilteredMessage.RequestProcessedEventArgsWithId.Value.AppliedRules == null)
            {
                return null;
            }

            // The basic URL rule wins; the referrer rule is used only when no basic rule was
            // applied.
            return requestFilteredMessage.RequestProcessedEventArgsWithId.Value.AppliedRules.BasicUrl ??
                   requestFilteredMessage.RequestProcessedEventArgsWithId.Value.AppliedRules.ReferrerUrl;
        }

        /// <summary>
        /// Gets html element rule.
        /// </summary>
        private static FilterRule GetHtmlElementRule(HtmlElementRemovedEventArgs requestFilteredMessage)
        {
            if (requestFilteredMessage?.ContentRules == null || requestFilteredMessage.ContentRules.Count == 0)
            {
                return null;
            }

            // Only the first content rule is considered; further rules on the same element are
            // ignored.
            return requestFilteredMessage.ContentRules[0];
        }

        /// <summary>
        /// Checks that html element removal rule
        /// is neither an exception rule nor a rule from the loaded filters.
        /// </summary>
        /// <param name="htmlRemovedEventArgs">HTML removal args</param>
        /// <returns>True if the rule is neither an exception rule nor a rule from the loaded filters.</returns>
        private bool IsAdsHtmlElement(HtmlElementRemovedEventArgs htmlRemovedEventArgs)
        {
            var rule = GetHtmlElementRule(htmlRemovedEventArgs);
            if (rule == null)
            {
                // It can't be exception rule if rule == null;
                return false;
            }

            return !IsExceptionRule(rule) &&
                   !IsFromLoadedFilters(rule);
        }

        /// <summary>
        /// Checks that rule is exception rule or not.
        /// </summary>
        private static bool IsExceptionRule(FilterRule rule)
        {
            if (rule == null)
            {
                return false;
            }
            // Flags is a bit field; any rule with the exception bit set counts as an exception
            // regardless of other flags.
            return (rule.Flags & RuleFlag.FR_FLAG_EXCEPTION) != 0;
        }

        /// <summary>
        /// Checks if the rule comes from one of the loaded filters.
        /// </summary>
        private bool IsFromLoadedFilters(FilterRule rule)
        {
            if (rule == null)
            {
                return false;
            }

            return GetFilterIds().Contains(rule.FilterId);
        }

        /// <summary>
        /// Gets the loaded filter identifiers.
        /// </summary>
        /// <returns>HashSet of filter identifiers.</returns>
        private HashSet<int> GetFilterIds()
        {
            // Double-checked read: the volatile field is copied once so a concurrent reload cannot
            // swap the set between the null check and the return.
            var localFilterIds = m_FilterIds;
            if (localFilterIds != null)
            {
                return localFilterIds;
            }

            lock (m_FilterIdsSyncRoot)
            {
                if (m_FilterIds != null)
                {
                    return m_FilterIds;
                }

                LoadFilterIds();
                return m_FilterIds;
            }
        }

        /// <summary>
        /// Loads the filter subscriptions and retrieves the filter identifiers of group 2.
        /// </summary>
        private void LoadFilterIds()
        {
            try
            {
                var filters = m_FilterManagerStateService.GetFilterSubscriptions();
                // Only subscriptions in group 2 form the set used to tell tracker rules apart from
                // ad rules; Distinct is applied to the subscriptions before ids are taken, and the
                // HashSet removes any repeated ids.
                m_FilterIds = new HashSet<int>(filters.Where(d => d.GroupId == 2).Distinct().Select(d => d.FilterId));
                Logger.Info(SollenixServiceResources.StatisticCollectorService_Loaded_filters, m_FilterIds.Count);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, leaving m_FilterIds as it was, so
                // construction never fails because of the filter manager.
                Logger.Error(SollenixServiceResources.StatisticCollectorService_FailedToLoadFilters, e);
            }
        }

        /// <summary>
        /// Checks the HTML element removed event args of the pair.
        /// </summary>
        private bool IsAdsHtmlElement(KeyValuePair<Guid, HtmlElementRemovedEventArgs> keyValuePair)
        {
            // Adapter so Count can be called directly on the dictionary of removed elements.
            return IsAdsHtmlElement(keyValuePair.Value);
        }
    }
}
