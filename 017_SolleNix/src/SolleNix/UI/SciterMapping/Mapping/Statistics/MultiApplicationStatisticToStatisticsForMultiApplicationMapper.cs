/*
 * Converts statistics for a group of applications between the service MultiApplicationStatistic
 * and the Sciter StatisticsForMultiApplication in both directions. Traffic goes through the
 * injected traffic mapper, the group goes through the injected multi-application mapper, and the
 * application count is copied directly. The class derives from AutoMapper, but both overrides
 * assign their fields without calling base.MapInternal.
 */
namespace Sollenix.UI.SciterMapping.Mapping.Statistics
{
    using Commons.Mapping;
    using Sollenix.Service.Models.Model.Statistics;
    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    /// <summary>
    /// Map statistics UI model to Sciter browser model 
    /// </summary>
    [CreatesMappingFor(typeof(StatisticsForMultiApplication))]
    [SupportedVersionHash(-127968011)]
    public class MultiApplicationStatisticToStatisticsForMultiApplicationMapper : AutoMapper<MultiApplicationStatistic, StatisticsForMultiApplication>
    {
        /// <summary>
        /// Multi application mapper
        /// </summary>
        private readonly IMapper<Sollenix.Service.Models.Model.Statistics.MultiApplication, global::SolleNix.Sciter.Types.MultiApplication> m_MultiApplicationMapper;

        /// <summary>
        /// Traffic mapper
        /// </summary>
        private readonly IMapper<Traffic, StatisticsTraffic> m_TrafficMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiApplicationStatisticToStatisticsForMultiApplicationMapper"/> class.
        /// </summary>
        /// <param name="multiApplicationMapper">Multi application mapper</param>
        /// <param name="trafficMapper">Traffic mapper</param>
        public MultiApplicationStatisticToStatisticsForMultiApplicationMapper(
            IMapper<Sollenix.Service.Models.Model.Statistics.MultiApplication, global::SolleNix.Sciter.Types.MultiApplication> multiApplicationMapper, IMapper<Traffic,
                StatisticsTraffic> trafficMapper)
        {
            // Stored as given and used on every mapping call in both directions.
            m_MultiApplicationMapper = multiApplicationMapper;
            m_TrafficMapper = trafficMapper;
        }

        /// <inheritdoc />
        protected override void MapInternal(MultiApplicationStatistic source, StatisticsForMultiApplication target)
        {
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
            // The group of applications fills the generic Entity slot, and the reverse method
            // reads it back into MultiApplication.
            target.Entity = m_MultiApplicationMapper.Map(source.MultiApplication);
            // ApplicationsCount becomes the generic Count, which here means how many applications
            // the group holds.
            target.Count = source.ApplicationsCount;
        }

        /// <inheritdoc />
        protected override void MapInternal(StatisticsForMultiApplication source, MultiApplicationStatistic target)
        {
            target.Traffic = m_TrafficMapper.Map(source.Traffic);
            target.MultiApplication = m_MultiApplicationMapper.Map(source.Entity);
            target.ApplicationsCount = source.Count;
        }
    }
}
