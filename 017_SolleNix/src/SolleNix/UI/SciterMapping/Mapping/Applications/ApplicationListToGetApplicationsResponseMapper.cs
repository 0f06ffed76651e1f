namespace Sollenix.UI.SciterMapping.Mapping.Applications
{
    using System.Collections.Generic;

    using Sollenix.Commons.Mapping;
    using Sollenix.UI.Service;

    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    using G = Sollenix.Global.Model.Protobuf;

    /// <summary>
    /// The mapper to get <see cref="GetApplicationsResponse" /> from the list with <see cref="G.Application" />.
    /// </summary>
    [CreatesMappingFor(typeof(GetApplicationsResponse))]
    [SupportedVersionHash(-1182800505)]
    public class ApplicationListToGetApplicationsResponseMapper
        : MapperBase<List<G.Application>, GetApplicationsResponse>
    {
        /// <summary>
        /// Mapper to map <see cref="G.Application" /> to <see cref="ApplicationManagementData" />.
        /// </summary>
        private readonly IMapper<G.Application, ApplicationManagementData> m_ApplicationManagementMapper;

        /// <summary>
        /// Application management service.
        /// </summary>
        private readonly IClientAppsManagementService m_ClientAppsManagementService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationListToGetApplicationsResponseMapper" /> class.
        /// </summary>
        /// <param name="applicationManagementMapper">Mapper to map <see cref="G.Application" /> to <see cref="ApplicationManagementData" />.</param>
        /// <param name="clientAppsManagementService">Application management service.</param>
        public ApplicationListToGetApplicationsResponseMapper(
            IMapper<G.Application, ApplicationManagementData> applicationManagementMapper,
            IClientAppsManagementService clientAppsManagementService)
        {
            // The element mapper works in both directions and is used for the response and for the
            // way back.
            this.m_ApplicationManagementMapper = applicationManagementMapper;
            this.m_ClientAppsManagementService = clientAppsManagementService;
        }

        /// <summary>
        /// Maps the source collection of <see cref="G.Application" /> to <see cref="GetApplicationsResponse" />.
        /// </summary>
        /// <param name="source">The source object to map.</param>
        /// <param name="target">The destination object to map.</param>
        protected override void MapInternal(List<G.Application> source, GetApplicationsResponse target)
        {
            // We create special object from collection
            target.ApplicationsManagement = new ApplicationsManagement();
            // The whole source list is mapped and appended in one call, in source order; an empty
            // source list gives an empty but non-null ApplicationsManagement.
            target.ApplicationsManagement.ApplicationsManagement_.AddRange(this.m_ApplicationManagementMapper.Map(source));
            // This flag is not carried by the application list, so it is read from the service
            // each time the response is built, not kept from earlier mappings.
            target.FilterUnknownApps = this.m_ClientAppsManagementService.IsFilterUnknownAppsByDefault();
        }

        /// <summary>
        /// Maps the source <see cref="GetApplicationsResponse" /> to collection of <see cref="G.Application" />.
        /// </summary>
        /// <param name="source">The source object to map.</param>
        /// <param name="target">The destination object to map.</param>
        protected override void MapInternal(GetApplicationsResponse source, List<G.Application> target)
        {
            // Results are appended, so anything already in the target list stays and is followed
            // by the mapped applications. This reads ApplicationsManagement without a null check,
            // so the response must have it set.
            target.AddRange(this.m_ApplicationManagementMapper.Map(source.ApplicationsManagement.ApplicationsManagement_));
        }
    }
}
