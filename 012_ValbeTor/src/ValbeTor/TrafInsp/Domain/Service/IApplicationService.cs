using System;
using ValbeTor.TrafInsp.Domain.Model;

namespace ValbeTor.TrafInsp.Domain.Service
{
    /// <summary>
    /// Plugin application service
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>
        /// Event fires when filter version changed
        /// </summary>
        event EventHandler<FilterVersionChangedEventArgs> FilterVersionChanged;

        /// <summary>
        /// Configuration changed event
        /// </summary>
        event EventHandler<EventArgs> ConfigurationChanged;

        /// <summary>
        /// This event fires when maintenance exception occurred
        /// </summary>
        event EventHandler<UnhandledExceptionEventArgs> MaintenanceException;

        /// <summary>
        /// Plugin configuration
        /// </summary>
        Configuration PluginConfiguration { get; set; }

        /// <summary>
        /// Starts background worker for maintenance actions
        /// </summary>
        void StartMaintenanceWorker();

        /// <summary>
        /// Stops background worker for maintenance actions
        /// </summary>
        void StopMaintenanceWorker();

    }
}
