/*
 * Builds the Sciter DnsStatisticsResponse from overall statistics, and back, by composing three
 * injected mappers for traffic, data usage and per-company statistics. Each direction first lets
 * the base mapper run. It then maps the single traffic and data usage parts, and finally maps the
 * company collection.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using System.Linq;
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Statistics;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Map statistics UI model to Sciter browser model 
    /// </summary>
    [CreatesMappingFor(typeof(DnsStatisticsResponse))]
    [SupportedVersionHash(-1836771125)]
    public class StatisticsToDnsStatisticsResponseMapper : MapperBase<Statistics, DnsStatisticsResponse>
    {
        /// <summary>
        /// Traffic mapper
        /// </summary>
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;

        /// <summary>
        /// Data usage mapper
        /// </summary>
        private readonly IMapper<DataUsage, StatisticsDataUsage> m_DataUsageMapper;

        /// <summary>
        /// Company statistics mapper
        /// </summary>
        private readonly IMapper<CompanyStatistics, StatisticsForCompany> m_CompanyStatisticsMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsToDnsStatisticsResponseMapper"/> class.
        /// </summary>
        /// <param name="trafficMapper">Traffic mapper</param>
        /// <param name="dataUsageMapper">Data Usage mapper</param>
        /// <param name="companyStatisticsMapper">Company statistics Usage mapper</param>
        public StatisticsToDnsStatisticsResponseMapper(
            IMapper<Traffic, StatisticsTraffic> trafficMapper,
            IMapper<DataUsage, StatisticsDataUsage> dataUsageMapper,
            IMapper<CompanyStatistics, StatisticsForCompany> companyStatisticsMapper)
        {
            // All three mappers are stored as given, with no null check, and are used in both
            // directions.
            m_TrafficMapper = trafficMapper;
            m_DataUsageMapper = dataUsageMapper;
            m_CompanyStatisticsMapper = companyStatisticsMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(Statistics source, DnsStatisticsResponse target)
        {
            // The base mapper runs before the explicit assignments, so the parts set below are
            // what remain in target.
            base.MapInternal(source, target);
            // On the Sciter side the service Traffic is exposed as Requests, and the reverse
            // method reads it back from Requests.
            target.Requests = m_TrafficMapper.Map(source.Traffic);
            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);
            // Map is given the whole CompaniesStatistics collection rather than a single item, and
            // the resulting collection is added to target on the next line.
            var statisticsForCompanies = m_CompanyStatisticsMapper.Map(source.CompaniesStatistics);
            // AddRange appends to whatever the target's CompaniesStatistics already holds rather
            // than replacing it.
            target.CompaniesStatistics.AddRange(statisticsForCompanies);
        }

        /// <inheritdoc />
        protected override void MapInternal(DnsStatisticsResponse source, Statistics target)
        {
            base.MapInternal(source, target);
            target.Traffic = m_TrafficMapper.Map(source.Requests);
            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);
            var companyStatistics = m_CompanyStatisticsMapper.Map(source.CompaniesStatistics);
            // In this direction the target's list is replaced outright by a new List built with
            // ToList, not appended to.
            target.CompaniesStatistics = companyStatistics.ToList();
        }
    }
}
