using System;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Starts and stops protection.
    /// </summary>
    public interface IClientProtectionService : IDisposable
    {
        /// <summary>
        /// Starts protection
        /// </summary>
        void StartProtection();

        /// <summary>
        /// Starts protection after a delay
        /// </summary>
        void DelayedStart(TimeSpan delay);

        /// <summary>
        /// Stops protection
        /// </summary>
        void StopProtection();

        /// <summary>
        /// Manual attempt to fix connection
        /// </summary>
        void FixConnection();
    }
}
