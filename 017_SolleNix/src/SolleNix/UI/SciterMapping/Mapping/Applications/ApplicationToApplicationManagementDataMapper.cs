namespace Sollenix.UI.SciterMapping.Mapping.Applications
{
    using Sollenix.Commons.Mapping;

    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    using G = Sollenix.Global.Model.Protobuf;

    /// <summary>
    /// Mapper to get <see cref="ApplicationManagementData" /> from the <see cref="G.Application" />.
    /// </summary>
    [CreatesMappingFor(typeof(ApplicationManagementData))]
    [SupportedVersionHash(893846261)]
    public class ApplicationToApplicationManagementDataMapper : MapperBase<G.Application, ApplicationManagementData>
    {
        /// <summary>
        /// Mapper to get <see cref="Application" /> from the <see cref="G.Application" />.
        /// </summary>
        private readonly IMapper<G.Application, Application> m_ApplicationMapper;

        /// <summary>
        /// Mapper to get <see cref="ApplicationFilteringStatus" /> from the <see cref="G.ApplicationFilteringStatus" />.
        /// </summary>
        private readonly IMapper<G.ApplicationFilteringStatus, ApplicationFilteringStatus>
            m_ApplicationFilteringStatusMapper;

        /// <summary>
        /// Mapper to get <see cref="ApplicationFilteringProblemStatus" /> from the <see cref="G.ApplicationFilteringProblemStatus" />.
        /// </summary>
        private readonly IMapper<G.ApplicationFilteringProblemStatus, ApplicationFilteringProblemStatus>
            m_ApplicationFilteringProblemStatusMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationToApplicationManagementDataMapper" /> class.
        /// </summary>
        /// <param name="applicationMapper">Mapper to get <see cref="Application" /> from the <see cref="G.Application"/>.</param>
        /// <param name="applicationFilteringStatusMapper">Mapper to get <see cref="ApplicationFilteringStatus" /> from the <see cref="G.ApplicationFilteringStatus" />.</param>
        /// <param name="applicationFilteringProblemStatusMapper">Mapper to get <see cref="ApplicationFilteringProblemStatus" /> from the <see cref="G.ApplicationFilteringProblemStatus" />.</param>
        public ApplicationToApplicationManagementDataMapper(
            IMapper<G.Application, Application> applicationMapper,
            IMapper<G.ApplicationFilteringStatus, ApplicationFilteringStatus> applicationFilteringStatusMapper,
            IMapper<G.ApplicationFilteringProblemStatus, ApplicationFilteringProblemStatus>
                applicationFilteringProblemStatusMapper)
        {
            // All three mappers are used in both directions.
            this.m_ApplicationMapper = applicationMapper;
            this.m_ApplicationFilteringStatusMapper = applicationFilteringStatusMapper;
            this.m_ApplicationFilteringProblemStatusMapper = applicationFilteringProblemStatusMapper;
        }

        /// <summary>
        /// Maps the source <see cref="G.Application" /> to <see cref="ApplicationManagementData" />.
        /// </summary>
        /// <param name="source">The source object to map.</param>
        /// <param name="target">The destination object to map.</param>
        protected override void MapInternal(G.Application source, ApplicationManagementData target)
        {
            // The whole application is mapped into a new screen object; the statuses are kept in
            // separate fields of the management data.
            target.Application = this.m_ApplicationMapper.Map(source);
            // Statuses come from the nested fields of the service application, not from the
            // application mapper.
            target.FilteringStatus = this.m_ApplicationFilteringStatusMapper.Map(source.FilteringStatus);
            // The problem status keeps its route and filter parts as they are, including nulls.
            target.FilteringProblemStatus = this.m_ApplicationFilteringProblemStatusMapper.Map(source.FilteringProblemStatus);
        }

        /// <summary>
        /// Maps the source <see cref="ApplicationManagementData" /> to <see cref="G.Application" />.
        /// </summary>
        /// <param name="source">The source object to map.</param>
        /// <param name="target">The destination object to map.</param>
        protected override void MapInternal(ApplicationManagementData source, G.Application target)
        {
            // Partial mapping for application which contains some data not available in client (e.g. files content).
            this.m_ApplicationMapper.Map(source.Application, target);

            // Full mapping for applications statuses.
            target.FilteringStatus = this.m_ApplicationFilteringStatusMapper.Map(source.FilteringStatus);
            // Both statuses are replaced outright on the target, so any status data the target had
            // before is dropped.
            target.FilteringProblemStatus = this.m_ApplicationFilteringProblemStatusMapper.Map(source.FilteringProblemStatus);
        }
    }
}
