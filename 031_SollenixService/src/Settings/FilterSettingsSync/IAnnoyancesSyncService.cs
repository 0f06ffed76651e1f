using System;

namespace Sollenix.Service.Settings.FilterSettingsSync
{
    /// <summary>
    /// Service for controlling the synchronization between general mode and annoyances mode
    /// </summary>
    public interface IAnnoyancesSyncService : IDisposable
    {
        /// <summary>
        /// Temporarily stop the two-way synchronization of settings between general mode and annoyances mode
        /// </summary>
        void PauseBidirectionalSync();

        /// <summary>
        /// Resume the two-way synchronization of settings from general mode to annoyances mode
        /// </summary>
        void ResumeBidirectionalSync();
    }
}
