/*
 * Maps between the service Statistics model and the general statistics response. The response
 * holds ad-blocking and DNS traffic, multi-application statistics, per-company statistics and data
 * usage, each handled by an injected mapper. Unlike the company and multi-application response
 * mappers, neither direction here calls base.MapInternal before its own assignments.
 */
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    [CreatesMappingFor(typeof(GeneralStatisticsResponse))]
    [SupportedVersionHash(-778286524)]
    public class StatisticsToGeneralStatisticsResponseMapper : MapperBase<Sollenix.Service.Models.Model.Statistics.Statistics, GeneralStatisticsResponse>
    {
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;
        private readonly IMapper<MultiApplicationStatistic, StatisticsForMultiApplication> m_MultiAppStatisticsMapper;
        private readonly IMapper<CompanyStatistics, StatisticsForCompany> m_CompanyStatisticsMapper;
        private readonly IMapper<DataUsage, StatisticsDataUsage> m_DataUsageMapper;

        public StatisticsToGeneralStatisticsResponseMapper(IMapper<MultiApplicationStatistic, StatisticsForMultiApplication> multiAppStatisticsMapper, IMapper<CompanyStatistics, StatisticsForCompany> companyStatisticsMapper, IMapper<DataUsage, StatisticsDataUsage> dataUsageMapper, IMapper<Traffic, StatisticsTraffic> trafficMapper)
        {
            m_MultiAppStatisticsMapper = multiAppStatisticsMapper;
            m_CompanyStatisticsMapper = companyStatisticsMapper;
            m_DataUsageMapper = dataUsageMapper;
            m_TrafficMapper = trafficMapper;
        }

        protected override void MapInternal(Sollenix.Service.Models.Model.Statistics.Statistics source, GeneralStatisticsResponse target)
        {
            // The service's general Traffic becomes AdblockingRequests. DnsTraffic below uses the
            // same traffic mapper to fill DnsRequests.
            target.AdblockingRequests = m_TrafficMapper.Map(source.Traffic);

            var multiApp = m_MultiAppStatisticsMapper.Map(source.MultiApplicationsStatistics);
            // Appends to the response's existing list, so a target reused across calls keeps its
            // earlier items.
            target.MultiApplicationsStatistics.AddRange(multiApp);

            var companies = m_CompanyStatisticsMapper.Map(source.CompaniesStatistics);
            // Only per-company statistics are mapped. Company details and domain fields are left
            // to the company response mapper.
            target.CompaniesStatistics.AddRange(companies);

            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);

            target.DnsRequests = m_TrafficMapper.Map(source.DnsTraffic);
        }

        protected override void MapInternal(GeneralStatisticsResponse source, Sollenix.Service.Models.Model.Statistics.Statistics target)
        {
            target.Traffic = m_TrafficMapper.Map(source.AdblockingRequests);

            var multiApp = m_MultiAppStatisticsMapper.Map(source.MultiApplicationsStatistics);
            // The reverse direction replaces each service list with a new one built by ToList,
            // rather than appending.
            target.MultiApplicationsStatistics = multiApp.ToList();

            var companies = m_CompanyStatisticsMapper.Map(source.CompaniesStatistics);
            target.CompaniesStatistics = companies.ToList();

            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);

            target.DnsTraffic = m_TrafficMapper.Map(source.DnsRequests);
        }
    }
}
