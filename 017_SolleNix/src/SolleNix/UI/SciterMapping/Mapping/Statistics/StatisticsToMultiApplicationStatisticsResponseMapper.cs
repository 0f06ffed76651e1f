/*
 * Maps between the service Statistics model and the response for a multi-application view. The
 * response holds company statistics, traffic, data usage, the multi-application record,
 * per-application statistics and, optionally, one application's data. Each part goes through its
 * own injected mapper, and both directions run base.MapInternal before their own assignments.
 * Collections are appended to in the outbound direction and replaced with new lists in the inbound
 * direction.
 */
using System.Linq;
using SolleNix.Sciter.Types;
using SolleNix.Utils.HashUtils;
using Sollenix.Commons.Mapping;
using Sollenix.Service.Models.Model.Statistics;

namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    [CreatesMappingFor(typeof(MultiApplicationStatisticsResponse))]
    [SupportedVersionHash(222240112)]
    public class StatisticsToMultiApplicationStatisticsResponseMapper : MapperBase<Sollenix.Service.Models.Model.Statistics.Statistics, MultiApplicationStatisticsResponse>
    {
        private readonly IMapper<CompanyStatistics, StatisticsForCompany> m_CompanyStatisticsMapper;
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;
        private readonly IMapper<DataUsage, StatisticsDataUsage> m_DataUsageMapper;
        private readonly IMapper<Global.Model.Protobuf.Application, SolleNix.Sciter.Types.Application> m_ApplicationDataMapper;
        private readonly IMapper<Sollenix.Service.Models.Model.Statistics.MultiApplication, SolleNix.Sciter.Types.MultiApplication> m_MultiApplicationDataMapper;
        private readonly IMapper<ApplicationStatistic, StatisticsForApplication> m_ApplicationStatisticMapper;

        public StatisticsToMultiApplicationStatisticsResponseMapper(IMapper<CompanyStatistics, StatisticsForCompany> companyStatisticsMapper, IMapper<Traffic, StatisticsTraffic> trafficMapper, IMapper<DataUsage, StatisticsDataUsage> dataUsageMapper, IMapper<Global.Model.Protobuf.Application, SolleNix.Sciter.Types.Application> applicationDataMapper, IMapper<Sollenix.Service.Models.Model.Statistics.MultiApplication, SolleNix.Sciter.Types.MultiApplication> multiApplicationDataMapper, IMapper<ApplicationStatistic, StatisticsForApplication> applicationStatisticMapper)
        {
            m_CompanyStatisticsMapper = companyStatisticsMapper;
            m_TrafficMapper = trafficMapper;
            m_DataUsageMapper = dataUsageMapper;
            m_ApplicationDataMapper = applicationDataMapper;
            m_MultiApplicationDataMapper = multiApplicationDataMapper;
            m_ApplicationStatisticMapper = applicationStatisticMapper;
        }

        protected override void MapInternal(Sollenix.Service.Models.Model.Statistics.Statistics source, MultiApplicationStatisticsResponse target)
        {
            // The base mapping runs first, so these assignments override it for any property that
            // both set.
            base.MapInternal(source, target);

            var companyStatistics = m_CompanyStatisticsMapper.Map(source.CompaniesStatistics);
            // AddRange adds to whatever the response list already holds.
            target.CompaniesStatistics.AddRange(companyStatistics);

            // The service's Traffic fills Requests; this class does not map DnsTraffic.
            target.Requests = m_TrafficMapper.Map(source.Traffic);
            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);
            target.MultiApplication = m_MultiApplicationDataMapper.Map(source.MultiApplicationData);

            var appStatistics = m_ApplicationStatisticMapper.Map(source.ApplicationsStatistics);
            target.ApplicationsStatistics.AddRange(appStatistics);

            // When ApplicationData is null, the application mapper is skipped and the response
            // keeps its current Application value.
            if (source.ApplicationData != null)
            target.Application = m_ApplicationDataMapper.Map(source.ApplicationData);
        }

        protected override void MapInternal(MultiApplicationStatisticsResponse source, Sollenix.Service.Models.Model.Statistics.Statistics target)
        {
            // The base mapping runs first here too, so the explicit assignments below take
            // precedence.
            base.MapInternal(source, target);

            var companyStatistics = m_CompanyStatisticsMapper.Map(source.CompaniesStatistics);
            target.CompaniesStatistics = companyStatistics.ToList();

            target.Traffic = m_TrafficMapper.Map(source.Requests);
            target.DataUsage = m_DataUsageMapper.Map(source.DataUsage);
            // Unlike the outbound side, Application is mapped without a null check, so what a null
            // Application produces depends on that mapper.
            target.ApplicationData = m_ApplicationDataMapper.Map(source.Application);
            target.MultiApplicationData = m_MultiApplicationDataMapper.Map(source.MultiApplication);

            var appStatistics = m_ApplicationStatisticMapper.Map(source.ApplicationsStatistics);
            // ToList materialises the mapped sequence into a new List for the service model.
            target.ApplicationsStatistics = appStatistics.ToList();
        }
    }
}
