using System;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Service receives commands from Custom protocol and handles this commands.
    /// </summary>
    public interface IClientCustomProtocolCommandService : IDisposable
    {
        /// <summary>
        /// Handles command from message and apply all changes that command has.
        /// </summary>
        void HandleCustomProtocolCommand(string message);

        /// <summary>
        /// Starts handling
        /// </summary>
        void StartHandling();
    }
}
