using System;

namespace Sollenix.Service.Session
{
    /// <summary>
    /// WorkSessionService interface.
    /// </summary>
    public interface IWorkSessionService
    {
        /// <summary>
        /// Starts session
        /// </summary>
        void StartSession();

        /// <summary>
        /// Gets session duration
        /// </summary>
        TimeSpan SessionDuration { get; }

        /// <summary>
        /// Stops session
        /// </summary>
        void StopSession();
    }
}
