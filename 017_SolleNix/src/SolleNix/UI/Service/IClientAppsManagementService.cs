using System.Collections.Generic;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Per-application filtering and routing management.
    /// </summary>
    public interface IClientAppsManagementService
    {
        /// <summary>
        /// Gets list of running applications.
        /// </summary>
        /// <returns>Collection of Applications.</returns>
        List<Application> GetApplications();

        /// <summary>
        /// Sets current filtering status for specific application.
        /// </summary>
        /// <param name="appUid">Application Uid.</param>
        /// <param name="filteringStatus"> Application filtering status. </param>
        void SetFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus);

        /// <summary>
        /// Sets new SystemRoutingStatus for all applications.
        /// </summary>
        /// <param name="filterTraffic">Should be filter traffic or not.</param>
        /// <param name="ignoreFilterProblem">Should application ignore Filter Problem window.</param>
        void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem);

        /// <summary>
        /// Sets new SystemRoutingStatus for all applications.
        /// </summary>
        /// <param name="routeTraffic">Should be route traffic or not.</param>
        /// <param name="ignoreRouteProblem">Should application ignore Route Problem window.</param>
        void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem);

        /// <summary>
        /// Resets all applications to defaults
        /// </summary>
        void ResetAllToDefaults(ApplicationFilteringStatus resetOptions);

        /// <summary>
        /// Resets one application to defaults
        /// </summary>
        void ResetAppToDefaults(string appUid);

        /// <summary>
        /// Add and remove take a file path, unlike the other calls, which take an application uid.
        /// </summary>
        void AddApplication(string appPath);

        void RemoveApplication(string appPath);

        /// <summary>
        /// Whether applications not yet known are filtered by default.
        /// </summary>
        bool IsFilterUnknownAppsByDefault();

        void SetFilterUnknownAppsByDefault(bool value);
    }
}
