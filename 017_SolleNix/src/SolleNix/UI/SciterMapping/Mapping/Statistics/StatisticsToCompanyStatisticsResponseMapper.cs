/*
 * Builds the company statistics response for the UI from the service Statistics model, and
 * converts it back. Each part goes to an injected mapper: traffic, multi-application statistics,
 * data usage, domain statistics and company data. The traffic mapper handles both the request
 * counters and the DNS counters. The domain mapper handles both the domain list and the subdomain
 * list. Plain domain and subdomain strings are wrapped in Sciter Domain objects with only Name
 * set, and unwrapped on the way back.
 */
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    [CreatesMappingFor(typeof(CompanyStatisticsResponse))]
    [SupportedVersionHash(420390302)]
    public class StatisticsToCompanyStatisticsResponseMapper : MapperBase<Sollenix.Service.Models.Model.Statistics.Statistics, CompanyStatisticsResponse>
    {
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;
        private readonly IMapper<MultiApplicationStatistic, StatisticsForMultiApplication> m_MultiAppStatisticsMapper;
        private readonly IMapper<DataUsage, StatisticsDataUsage> m_DataUsageMapper;
        private readonly IMapper<DomainStatistics, StatisticsForDomain> m_DomainStatisticsMapper;
        private readonly IMapper<Sollenix.Service.Models.Model.Statistics.Company, SolleNix.Sciter.Types.Company> m_CompanyInfoMapper;

        public StatisticsToCompanyStatisticsResponseMapper(IMapper<Traffic, StatisticsTraffic> trafficMapper, IMapper<MultiApplicationStatistic, StatisticsForMultiApplication> multiAppStatisticsMapper, IMapper<DomainStatistics, StatisticsForDomain> domainStatisticsMapper, IMapper<DataUsage, StatisticsDataUsage> dataUsageMapper, IMapper<Sollenix.Service.Models.Model.Statistics.Company, SolleNix.Sciter.Types.Company> companyInfoMapper)
        {
            m_TrafficMapper = trafficMapper;
            m_MultiAppStatisticsMapper = multiAppStatisticsMapper;
            m_DataUsageMapper = dataUsageMapper;
            m_DomainStatisticsMapper = domainStatisticsMapper;
            m_CompanyInfoMapper = companyInfoMapper;
        }

        protected override void MapInternal(Sollenix.Service.Models.Model.Statistics.Statistics source, CompanyStatisticsResponse target)
        {
            // The base mapping runs first. The assignments below come after it, so for any
            // property that both set, these values win.
            base.MapInternal(source, target);

            target.Requests = m_TrafficMapper.Map(source.Traffic);

            var multiAppStatistics = m_MultiAppStatisticsMapper.Map(source.MultiApplicationsStatistics);
            // AddRange appends to the response's existing collection, so a target that already
            // holds items keeps them. The reverse direction instead replaces whole lists using
            // ToList.
            target.MultiApplicationsStatistics.AddRange(multiAppStatistics);

            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);

            var domainStats = m_DomainStatisticsMapper.Map(source.DomainsStatistics);
            target.DomainsStatistics.AddRange(domainStats);

            var subDomainStats = m_DomainStatisticsMapper.Map(source.SubDomainsStatistics);
            // Uses the same item mapper as the domains; only the source list and the target list
            // differ.
            target.SubdomainsStatistics.AddRange(subDomainStats);

            target.Company = m_CompanyInfoMapper.Map(source.CompanyData);

            // Only Name is filled; any other Domain members keep their defaults.
            target.Domain = new SolleNix.Sciter.Types.Domain{ Name = source.Domain };
            target.Subdomain = new SolleNix.Sciter.Types.Domain{ Name = source.Subdomain };

            // DNS counters go through the same traffic mapper as the request counters.
            target.DnsRequests = m_TrafficMapper.Map(source.DnsTraffic);
        }

        protected override void MapInternal(CompanyStatisticsResponse source, Sollenix.Service.Models.Model.Statistics.Statistics target)
        {
            // As in the forward direction, the base mapping runs before the explicit assignments,
            // so these assignments take precedence.
            base.MapInternal(source, target);

            target.Traffic = m_TrafficMapper.Map(source.Requests);

            var multiAppStatistics = m_MultiAppStatisticsMapper.Map(source.MultiApplicationsStatistics);
            target.MultiApplicationsStatistics = multiAppStatistics.ToList();

            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);

            var domainStats = m_DomainStatisticsMapper.Map(source.DomainsStatistics);
            target.DomainsStatistics = domainStats.ToList();

            var subDomainStats = m_DomainStatisticsMapper.Map(source.SubdomainsStatistics);
            target.SubDomainsStatistics = subDomainStats.ToList();

            target.CompanyData = m_CompanyInfoMapper.Map(source.Company);

            // Reading Name requires Domain and Subdomain on the response to be non-null; otherwise
            // a NullReferenceException is thrown.
            target.Domain = source.Domain.Name;
            target.Subdomain = source.Subdomain.Name;

            target.DnsTraffic = m_TrafficMapper.Map(source.DnsRequests);
        }
    }
}
