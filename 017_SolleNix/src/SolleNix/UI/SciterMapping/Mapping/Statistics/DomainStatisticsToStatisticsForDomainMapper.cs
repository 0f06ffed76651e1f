namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Statistics;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Map statistics UI model to Sciter browser model 
    /// </summary>
    [CreatesMappingFor(typeof(StatisticsForDomain))]
    [SupportedVersionHash(-320282212)]
    public class DomainStatisticsToStatisticsForDomainMapper : MapperBase<DomainStatistics, StatisticsForDomain>
    {
        /// <summary>
        /// Traffic mapper
        /// </summary>
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainStatisticsToStatisticsForDomainMapper"/> class.
        /// </summary>
        /// <param name="trafficMapper">Traffic mapper</param>
        public DomainStatisticsToStatisticsForDomainMapper(IMapper<Traffic, StatisticsTraffic> trafficMapper)
        {
            m_TrafficMapper = trafficMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(DomainStatistics source, StatisticsForDomain target)
        {
            // A new domain object is created on each call, so the mapper never writes into a
            // domain the target already held.
            target.Entity = new global::SolleNix.Sciter.Types.Domain();
            target.Entity.Name = source.DomainName;
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
        }

        /// <inheritdoc />
        protected override void MapInternal(StatisticsForDomain source, DomainStatistics target)
        {
            // The entity must be non-null, since its name is read directly.
            target.DomainName = source.Entity.Name;
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
        }
    }
}
