/*
 * Converts per-company statistics between the service CompanyStatistics and the Sciter
 * StatisticsForCompany in both directions. Traffic and company parts are handed to the two
 * injected mappers, and the domain count is copied directly. Unlike the AutoMapper-based mappers,
 * every field here is assigned explicitly.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Statistics;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Mapping companies statistics service model to Sciter models 
    /// </summary>
    [CreatesMappingFor(typeof(StatisticsForCompany))]
    [SupportedVersionHash(-1004416070)]
    public class CompanyStatisticsToStatisticsForCompanyMapper : MapperBase<CompanyStatistics, StatisticsForCompany>
    {
        /// <summary>
        /// Traffic mapper
        /// </summary>
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;

        /// <summary>
        /// Company mapper
        /// </summary>
        private readonly IMapper<Sollenix.Service.Models.Model.Statistics.Company, SolleNix.Sciter.Types.Company> m_CompanyMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompanyStatisticsToStatisticsForCompanyMapper"/> class.
        /// </summary>
        /// <param name="trafficMapper">Traffic mapper</param>
        /// <param name="companyMapper">Company mapper</param>
        public CompanyStatisticsToStatisticsForCompanyMapper(IMapper<Traffic, StatisticsTraffic> trafficMapper, IMapper<Sollenix.Service.Models.Model.Statistics.Company, SolleNix.Sciter.Types.Company> companyMapper)
        {
            // Stored as given, with no null check, and used by both MapInternal methods.
            m_TrafficMapper = trafficMapper;
            m_CompanyMapper = companyMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(CompanyStatistics source, StatisticsForCompany target)
        {
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
            // The company goes into the generic Entity slot of the Sciter type.
            target.Entity = m_CompanyMapper.Map(source.Company);
            // DomainsCount becomes the generic Count, so on the Sciter side Count means the number
            // of domains for this company. The reverse method maps it back to DomainsCount.
            target.Count = source.DomainsCount;
        }

        /// <inheritdoc />
        protected override void MapInternal(StatisticsForCompany source, CompanyStatistics target)
        {
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
            target.Company = m_CompanyMapper.Map(source.Entity);
            target.DomainsCount = source.Count;
        }
    }
}
