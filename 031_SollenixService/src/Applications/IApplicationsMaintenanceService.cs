using System.Collections.Generic;

namespace Sollenix.Service.Applications
{
    using Sollenix.Global.Model.Protobuf;

    /// <summary>
    /// Service to manage installed applications
    /// </summary>
    public interface IApplicationsManagementService
    {
        /// <summary>
        /// Get list of applications
        /// </summary>
        List<Application> Applications { get; }

        /// <summary>
        /// Get list of routed applications
        /// </summary>
        /// <returns>List of routed applications</returns>
        List<Application> GetRoutedApplications();
        /// <summary>
        /// Get list of not filtered applications
        /// </summary>
        /// <returns>List of not filtered applications</returns>
        List<Application> GetNotFilteredApplications();

        /// <summary>
        /// Get list of not routed applications
        /// </summary>
        /// <returns>List of not routed applications</returns>
        List<Application> GetNotRoutedApplications();

        /// <summary>
        /// Get list of applications with https filtering
        /// </summary>
        /// <returns>List of applications with https filtering</returns>
        List<Application> GetHttpsFilteredApplications();

        /// <summary>
        /// Get list of applications which trusts root certificate
        /// </summary>
        /// <returns>List of applications with trusted root certificate aliases</returns>
        List<Application> GetTrustedRootCertificateAliasesApplications();

        /// <summary>
        /// Sets the application filtering options.
        /// </summary>
        /// <param name="appUid">The application uid.</param>
        /// <param name="filteringStatus">Filtering status.</param>
        void SetFilteringStatus(string appUid, ApplicationFilteringStatus filteringStatus);

        /// <summary>
        /// Gets the list of applications.
        /// </summary>
        /// <returns>
        /// List of applications
        /// </returns>
        List<Application> GetApplications();

        /// <summary>
        /// Sets filter-all status to all applications and exclude some problematic applications
        /// </summary>
        /// <param name="filterTraffic">
        ///     The value of FilterTraffic.
        /// </param>
        /// <param name="ignoreFilterProblem">
        ///     The value of IgnoreFilteringProblem.
        /// </param>
        void SetFilterAllStatus(bool filterTraffic, bool ignoreFilterProblem);

        /// <summary>
        /// Sets route-all status to all applications and exclude some problematic applications
        /// </summary>
        /// <param name="routeTraffic">
        ///     The value of RouteTraffic.
        /// </param>
        /// <param name="ignoreRouteProblem">
        ///     The value of IgnoreRoutingProblem.
        /// </param>
        void SetRouteAllStatus(bool routeTraffic, bool ignoreRouteProblem);

        /// <summary>
        /// Resets application to default.
        /// </summary>
        /// <param name="appUid">
        /// The application uid.
        /// </param>
        void ResetAppToDefaults(string appUid);

        /// <summary>
        /// Resets application to default.
        /// </summary>
        /// <param name="resetOptions">
        /// some options that we should reset.
        /// </param>
        void ResetAllToDefaults(ApplicationFilteringStatus resetOptions);

        /// <summary>
        /// Removes the application.
        /// </summary>
        /// <param name="appUid">Application uid</param>
        void RemoveApplication(string appUid);

        /// <summary>
        /// Update version for application
        /// </summary>
        /// <param name="applicationPath">Path to exe file</param>
        void UpdateVersionIfChanged(string applicationPath);

        /// <summary>
        /// Saves the application with specified path from list of installed if it was changed any property or adds this
        /// application as is to the list of installed applications and saves it
        /// </summary>
        /// <param name="application">Application to save</param>
        /// <param name="isSilent">Do not send notifications to gui</param>
        void SaveApplication(Application application, bool isSilent = true);

        /// <summary>
        /// Update deletion state for application
        /// </summary>
        /// <param name="applicationPath">Path to Application</param>
        /// <returns>True if removal state was actually changed</returns>
        bool UpdateRemovedStateIfChanged(string applicationPath);

        /// <summary>
        /// Get application by 
        /// </summary>
        /// <param name="applicationPath">Path to application exe file</param>
        /// <returns>Return null if not found</returns>
        Application GetApplication(string applicationPath);
    }

    /// <summary>
    /// Types of application lists
    /// </summary>
    public enum KnownApplicationType
    {
        /// <summary>
        /// List of apps that have a problem with Https filtering enabled.
        /// </summary>
        FilterHttps,
        /// <summary>
        /// List of apps that have a problem with Traffic Routing enabled.
        /// </summary>
        RouteProblem,
        /// <summary>
        /// List of apps that have a problem with Traffic Filtering enabled.
        /// </summary>
        FilterProblem,
    }
}
