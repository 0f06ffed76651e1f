using System;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Starts and stops the IPC sink services that receive messages from other processes.
    /// </summary>
    public interface IClientIpcSinkService : IDisposable
    {
        /// <summary>
        /// Tries to start sink services
        /// </summary>
        void Start();

        /// <summary>
        /// Stops corresponding services
        /// </summary>
        void Stop();

        /// <summary>
        /// Sets the action run when a request comes in to show the main window.
        /// </summary>
        void SetShowSolleNixWindowAction(Action showSolleNixWindowAction);
    }
}
