/*
 * Acts as the UI-side front for per-application filtering and routing settings. Nearly every
 * method passes its arguments directly to the IPC API client, and any exception from that client
 * reaches the caller unchanged. Only the unknown-apps default also announces a change on the hub.
 */
namespace Sollenix.UI.Service.Impl
{
    using System.Collections.Generic;
    using Sollenix.Global.Model.Protobuf;
    using Sollenix.Ipc.Client;
    using Sollenix.Ipc.Events;
    using TinyMessenger;
    using ProtoApp = Sollenix.Global.Model.Protobuf.Application;

    public class ClientAppsManagementService : IClientAppsManagementService
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly ITinyMessengerHub m_Hub;

        public ClientAppsManagementService(IUiApplicationApiClient apiClient, ITinyMessengerHub hub)
        {
            m_ApiClient = apiClient;
            m_Hub = hub;
        }

        /// <summary>
        /// Returns the list exactly as the API client produced it.
        /// </summary>
        public List<ProtoApp> GetApplications()
        {
            return this.m_ApiClient.GetApplications();
        }

        public void SetFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus)
        {
            this.m_ApiClient.SetApplicationFilteringStatus(appUid, filteringStatus);
        }

        public void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem)
        {
            this.m_ApiClient.SetFilterAllStatus(filterTraffic, ignoreFilterProblem);
        }

        public void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem)
        {
            this.m_ApiClient.SetRouteAllStatus(routeTraffic, ignoreRouteProblem);
        }

        public void ResetAllToDefaults(ApplicationFilteringStatus resetOptions)
        {
            this.m_ApiClient.ResetAllAppsToDefaults(resetOptions);
        }

        public void ResetAppToDefaults(string appUid)
        {
            this.m_ApiClient.ResetAppToDefaults(appUid);
        }

        public void AddApplication(string appPath)
        {
            // Always passes true as the second argument. Callers cannot choose that flag.
            this.m_ApiClient.AddApplication(appPath, true);
        }

        public void RemoveApplication(string appPath)
        {
            this.m_ApiClient.RemoveApplication(appPath);
        }

        public bool IsFilterUnknownAppsByDefault()
        {
            return this.m_ApiClient.IsFilterUnknownAppsByDefault();
        }

        /// <summary>
        /// The order matters: the setting is sent to the service first, then an
        /// applications-changed message is published asynchronously. Subscribers therefore refresh
        /// after the value has been written.
        /// </summary>
        public void SetFilterUnknownAppsByDefault(bool value)
        {
            this.m_ApiClient.SetFilterUnknownAppsByDefault(value);
            this.m_Hub.PublishAsync(new ServiceApplicationsChangedMessage());
        }
    }
}
