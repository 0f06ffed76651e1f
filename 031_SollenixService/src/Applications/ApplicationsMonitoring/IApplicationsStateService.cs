using System;

namespace Sollenix.Service.Applications.ApplicationsMonitoring
{
    /// <summary>
    /// Service for monitoring state of applications, their installed and removed state, version changes
    /// </summary>
    public interface IApplicationsStateService : IDisposable
    {
        /// <summary>
        /// Starts the monitoring.
        /// </summary>
        void StartMonitoring();

        /// <summary>
        /// Adds application to monitoring if needed.
        /// </summary>
        /// <param name="appPath">The application path.</param>
        void AddApplicationToMonitoringIfNeeded(string appPath);
    }
}
