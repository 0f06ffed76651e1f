using System;

namespace Sollenix.Service.Applications.ApplicationsMonitoring
{
    /// <summary>
    /// Common interface for application file monitors
    /// </summary>
    public interface IPathMonitor : IDisposable
    {
        /// <summary>
        /// Gets the path of monitored file.
        /// </summary>
        /// <value>
        /// The path.
        /// </value>
        string Path { get; }

        /// <summary>
        /// Occurs when [deleted].
        /// </summary>
        event EventHandler<string> Deleted;

        /// <summary>
        /// Occurs when [changed].
        /// </summary>
        event EventHandler<string> Changed;

        /// <summary>
        /// Occurs when [error].
        /// </summary>
        event EventHandler<string> Error;
    }
}
