/*
 * Converts one application's traffic statistics between the service ApplicationStatistic and the
 * Sciter StatisticsForApplication in both directions. It has no field logic of its own for the
 * nested parts. Traffic goes through the injected traffic mapper and the application goes through
 * the injected application mapper. Both mappers are supplied once by the constructor and used on
 * every call.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Protobuf;
    using Sollenix.Service.Models.Model.Statistics;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;
    using UI.Model;

    /// <summary>
    /// Map statistics UI model to Sciter browser model 
    /// </summary>
    [CreatesMappingFor(typeof(StatisticsForApplication))]
    [SupportedVersionHash(1814040291)]
    public class ApplicationStatisticToStatisticsForApplicationMapper : AutoMapper<ApplicationStatistic, StatisticsForApplication>
    {
        /// <summary>
        /// Application mapper
        /// </summary>
        private readonly IMapper<Global.Model.Protobuf.Application, global::SolleNix.Sciter.Types.Application> m_ApplicationMapper;

        /// <summary>
        /// Traffic mapper
        /// </summary>
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationStatisticToStatisticsForApplicationMapper"/> class.
        /// </summary>
        /// <param name="applicationMapper">Application mapper</param>
        /// <param name="trafficMapper">Traffic mapper</param>
        public ApplicationStatisticToStatisticsForApplicationMapper(IMapper<Global.Model.Protobuf.Application, global::SolleNix.Sciter.Types.Application> applicationMapper, IMapper<Traffic, StatisticsTraffic> trafficMapper)
        {
            // No null check is made here. Both mappers are stored as given and then called by each
            // MapInternal run.
            m_ApplicationMapper = applicationMapper;
            m_TrafficMapper = trafficMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(ApplicationStatistic source, StatisticsForApplication target)
        {
            // The Sciter type keeps the application in the generic Entity slot, while
            // ApplicationStatistic calls it Application. The reverse method maps between the two
            // names again.
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
            target.Entity = m_ApplicationMapper.Map(source.Application);
        }

        /// <inheritdoc />
        protected override void MapInternal(StatisticsForApplication source, ApplicationStatistic target)
        {
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
            target.Application = m_ApplicationMapper.Map(source.Entity);
        }
    }
}
