using System;
using Sollenix.Commons.Model.Application;
using Sollenix.Service.Models.Model.Application;

namespace Sollenix.Service.Application
{
    /// <summary>
    /// Provides access common service methods.
    /// </summary>
    public interface IApplicationService : IDisposable
    {
        /// <summary>
        /// Gets the current fake application state. This state depends only on client requests.
        /// (When client requested Start the state will be changed to Started even if real started events weren't fired yet
        /// or some error has occurred in process, or Client requested Pause - the state will be RequestedPause even if someone starts the service manually with the correct configuration)
        /// </summary>
        /// <value>
        /// The application state.
        /// </value>
        ProtectionState ApplicationState { get; }

        /// <summary>
        /// Returns info about current state
        /// </summary>
        /// <returns>State info object</returns>
        ProtectionStateInfo GetProtectionStateInfo();

        /// <summary>
        /// Starts the service.
        /// </summary>
        void Start();

        /// <summary>
        /// Starts SolleNix automatically, even if Start option is not checked
        /// </summary>
        void StartAutomaticallyIfNeeded();

        /// <summary>
        /// Stops the SolleNix.
        /// </summary>
        /// <param name="ignoreClients">If true - we ignore clients - for example, when uninstalling</param>
        void Stop(bool ignoreClients);
    }
}
