/*
 * Handles the UI's app-control and app-settings requests by forwarding each one to the client apps
 * management service. Reads return the mapping service's current applications response. Each
 * change runs inside OperationHelper.Run and returns its OperationResult. Filtering-status values
 * from the UI pass through a mapper that converts between the Sciter type and the aliased protobuf
 * type before they reach the service.
 */
using Sollenix.Global.Model.Protobuf;
using SolleNix.Sciter.Types;
using static Sollenix.UI.ClientServiceLocator;
using Sollenix.UI.Service;
using AppsManagementSettings = SolleNix.Sciter.Types.GetApplicationsResponse;
using ApplicationFilteringStatus = Sollenix.Global.Model.Protobuf.ApplicationFilteringStatus;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.Commons.Mapping;
using Sollenix.UI.SciterMapping;

namespace SolleNix.Sciter
{
    #region Using Directives

    #endregion

    public class AppsManagementService : IAppsManagementService
    {
        #region

        private IClientAppsManagementService m_ClientAppsManagementService;
        /// <summary>
        /// In this file the unqualified ApplicationFilteringStatus is the protobuf type, through
        /// the using alias. Types.ApplicationFilteringStatus is the Sciter type.
        /// </summary>
        private IMapper<ApplicationFilteringStatus, SolleNix.Sciter.Types.ApplicationFilteringStatus> m_FilteringStatusMapper;
        /// <summary>
        /// AppsManagementSettings is an alias for GetApplicationsResponse, so this is the mapping
        /// service for that response type.
        /// </summary>
        private IMappingService<AppsManagementSettings> m_GetApplicationsResponseMappingService;
        #endregion

        #region App Control screen methods

        public AppsManagementSettings GetApplications(EmptyValue obj)
        {
            return this.m_GetApplicationsResponseMappingService.GetValue();
        }

        public OperationResult SetFilteringStatus(SetFilteringStatusRequest obj)
        {
            // Mapping happens before, and outside, OperationHelper.Run; only the service call is
            // wrapped.
            var filteringStatus = this.m_FilteringStatusMapper.Map(obj.FilteringStatus);
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.SetFilteringStatus(obj.ApplicationUid, filteringStatus));
        }

        public OperationResult SetFilterAllStatus(SetFilterAllStatusRequest obj)
        {
            // Both flags from the request are passed straight through, including the one that
            // ignores filtering problems.
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.SetFilterAllStatus(obj.FilterTraffic, obj.IgnoreFilterProblem));
        }

        public OperationResult SetRouteAllStatus(SetRouteAllStatusRequest obj)
        {
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.SetRouteAllStatus(obj.RouteTraffic, obj.IgnoreRouteProblem));
        }

        public OperationResult AddApplication(StringValue obj)
        {
            // The string value is passed unchanged as the application identifier; this class does
            // no validation.
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.AddApplication(obj.Value));
        }

        public OperationResult RemoveApplication(StringValue obj)
        {
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.RemoveApplication(obj.Value));
        }

        #endregion

        #region App Settings screen methods

        public OperationResult ResetAllToDefaults(Types.ApplicationFilteringStatus obj)
        {
            // The UI's status object is mapped into reset options before the call, again outside
            // OperationHelper.Run.
            var resetOptions = this.m_FilteringStatusMapper.Map(obj);
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.ResetAllToDefaults(resetOptions));
        }

        public OperationResult ResetAppToDefaults(StringValue obj)
        {
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.ResetAppToDefaults(obj.Value));
        }

        public OperationResult SetFilterUnknownApps(BoolValue obj)
        {
            // The boolean sets the default filtering for unknown applications through
            // SetFilterUnknownAppsByDefault.
            return OperationHelper.Run(() => this.m_ClientAppsManagementService.SetFilterUnknownAppsByDefault(obj.Value));
        }

        #endregion

        public AppsManagementService()
        {
            // All three dependencies are resolved here, so every request method expects them to be
            // set.
            this.ResolveServices();
        }

        #region Resolve dependencies

        private void ResolveServices()
        {
            this.m_ClientAppsManagementService = IoC.Resolve<IClientAppsManagementService>();
            this.m_FilteringStatusMapper = IoC.Resolve<IMapper<ApplicationFilteringStatus, SolleNix.Sciter.Types.ApplicationFilteringStatus>>();
            this.m_GetApplicationsResponseMappingService = IoC.Resolve<IMappingService<AppsManagementSettings>>();
        }

        #endregion
    }
}
