using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using static Sollenix.Core.AGApi.AGCApi;
using Sollenix.Core.Api.ProxyServer.EventArgs;
using Sollenix.Dns.Api.DnsProxyServer.EventArgs;
using Sollenix.Network.Messages;
using Sollenix.Service.Companies;
using Sollenix.Service.DomainModels;
using Sollenix.Service.Models.Model.Statistics;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Network;
using TinyMessenger;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Statistic.StatisticsCollectors.Implementations
{
    /// <summary>
    /// The DNS statistics collector service.
    /// </summary>
    public class DnsStatisticsCollectorService : StatisticsCollectorServiceBase<DnsRequestFilteredMessage>, IDnsStatisticsCollectorService
    {
        /// <summary>
        /// The message hub subscription
        /// </summary>
        private readonly TinyMessageSubscriptionToken m_SubscriptionToken;

        /// <summary>
        /// The trackers service.
        /// </summary>
        private readonly ITrackersService m_TrackersService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DnsStatisticsCollectorService" /> class.
        /// </summary>
        /// <param name="hub">The message hub used to communicate with app.</param>
        /// <param name="statisticsPreferencesService">The statistics preferences service.</param>
        /// <param name="statisticsSettingsService">The statistics settings service.</param>
        /// <param name="collectedStatisticsRuntimeBuffer">The collected statistics runtime buffer.</param>
        /// <param name="trackersService">The trackers service.</param>
        /// <param name="companiesService">The companies service.</param>
        /// <param name="complementDomainService">The complement domain service.</param>
        public DnsStatisticsCollectorService(
            ITinyMessengerHub hub,
            IStatisticsPreferencesService statisticsPreferencesService,
            IStatisticsSettingsService statisticsSettingsService,
            ICollectedStatisticsRuntimeBuffer collectedStatisticsRuntimeBuffer,
            ITrackersService trackersService,
            ICompaniesService companiesService,
            IComplementDomainService complementDomainService)
            : base(companiesService, complementDomainService, statisticsPreferencesService, statisticsSettingsService, collectedStatisticsRuntimeBuffer)
        {
            Logger.InfoStartCreating(this);

            m_TrackersService = trackersService;

            m_SubscriptionToken = hub.Subscribe<DnsRequestFilteredMessage>(OnDnsRequestFiltered);

            Logger.InfoCompleteCreating(this);
        }

        /// <summary>
        /// Disposes the entity.
        /// </summary>
        public void Dispose()
        {
            m_SubscriptionToken?.Dispose();
        }

        /// <summary>
        /// Occurs when [request filtered].
        /// </summary>
        /// <param name="message">The request message.</param>
        private void OnDnsRequestFiltered(DnsRequestFilteredMessage message)
        {
            // DNS requests can't be related to application.
            AddStatisticsOrEnqueueData(message, StatisticsHelper.DNS_STATISTICS_APP_UID);
        }

        /// <inheritdoc />
        protected override DataUsage CalculateDataUsage(DnsRequestFilteredMessage requestFilteredMessage)
        {
            // Usually blocked DNS requests return bytes, just to calculate banned bytes.
            var savedBytes = requestFilteredMessage.CalculateBlockedBytes();
            var bytesReceived = requestFilteredMessage.DnsRequestProcessedEventArgs.BytesReceived;
            var bytesSent = requestFilteredMessage.DnsRequestProcessedEventArgs.BytesSent;

            var dataUsage = new DataUsage
            {
                SavedBytes = (ulong)savedBytes,
                DownloadedBytes = (ulong)bytesReceived,
                UploadedBytes = (ulong)bytesSent
            };

            return dataUsage;
        }

        /// <inheritdoc />
        protected override Traffic CalculateTraffic(DnsRequestFilteredMessage requestFilteredMessage)
        {
            var isAdsRequest = IsAdsRequest(requestFilteredMessage.DnsRequestProcessedEventArgs);

            var traffic = new Traffic
            {
                AdsRequests = (ulong)(isAdsRequest ? 1 : 0),
                TotalRequests = 1,
                TrackersRequests = CountTrackerRequests(requestFilteredMessage)
            };

            return traffic;
        }

        /// <summary>
        /// Check if request is ad or not.
        /// </summary>
        /// <param name="requestProcessed">The request.</param>
        /// <returns>True if request is ad, false if not.</returns>
        private static bool IsAdsRequest(DnsRequestProcessedEventArgs requestProcessed)
        {
            // A request counts as an ad when any rule matched and it was not whitelisted; Rules
            // must not be null.
            return requestProcessed.Rules.Any() && !requestProcessed.Whitelist;
        }

        /// <summary>
        /// Counts the tracker requests of the DNS request.
        /// </summary>
        private ulong CountTrackerRequests(DnsRequestFilteredMessage message)
        {
            ulong trackerCount = 0;
            if (message == null)
            {
                return trackerCount;
            }

            var host = GetDomain(message);
            // DNS has no rule-based tracker split, so only the tracker domain list decides, giving
            // 0 or 1.
            if (m_TrackersService.IsDomainBelongToTracker(host))
            {
                trackerCount++;
            }

            return trackerCount;
        }

        /// <inheritdoc />
        protected override string GetDomain(DnsRequestFilteredMessage requestFilteredMessage)
        {
            // In fact we can store null in requestProcessed.Hostname, but it will be with assert fail.
            // So, query can be only empty.
            return requestFilteredMessage.DnsRequestProcessedEventArgs.Domain.TrimEnd('.');
        }

        /// <inheritdoc />
        protected override bool IsPossibleToExtractStatisticsData(DnsRequestFilteredMessage requestFilteredMessage)
        {
            // A null or empty domain is skipped, which keeps GetDomain from being reached with a
            // null Domain.
            return !string.IsNullOrEmpty(requestFilteredMessage.DnsRequestProcessedEventArgs.Domain);
        }
    }
}
